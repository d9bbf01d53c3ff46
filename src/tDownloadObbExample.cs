/*
 * Shows the app version and, for split builds on Android, the state of the expansion files,
 * offering a fetch button while the main file is missing. Start decides split mode once from the
 * last underscore-separated part of the version, and OnGUI redraws every frame. Once the main file
 * exists, it loads shop rows for one market and creates a fader material the first time the shader
 * is found.
 */
using UnityEngine;

public class tDownloadObbExample : MonoBehaviour
{
    void Start()
    {
        string app_ver = Application.version;
        string[] ver_arr = app_ver.Split('_');
        // Split always returns at least one element. For example, "1.0_split" sets isSplit true
        // and "1.0" sets it false, with case ignored.
        if( ver_arr.Length > 0 )
            isSplit = ver_arr[ver_arr.Length - 1].Equals("split", System.StringComparison.OrdinalIgnoreCase);
    }

    bool isSplit;

    void OnGUI()
    {
        string app_ver = Application.version;
        // Both suffixes are removed only for the label.
        app_ver = app_ver.Replace("_full", string.Empty);
        app_ver = app_ver.Replace("_split", string.Empty);
        GUI.Label(new Rect(900, 10, Screen.width - 10, 20), "AppVersion : " + app_ver + " isSplit : " + isSplit);

        if ( isSplit ) {
            if (!GooglePlayDownloader.RunningOnAndroid())
            {
                GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Use GooglePlayDownloader only on Android device!");
                return;
            }

            string expPath = GooglePlayDownloader.GetExpansionFilePath();
            if (expPath == null)
            {
                GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "External storage is not available!");
            }
            else
            {
                string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
                string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

                // Paths are shown relative to the expansion directory by cutting off its prefix,
                // or as NOT AVAILABLE when null.
                GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Main = ..." +
                        ((mainPath == null) ? " NOT AVAILABLE" : mainPath.Substring(expPath.Length)));
                GUI.Label(new Rect(10, 25, Screen.width - 10, 20), "Patch = ..." +
                        ((patchPath == null) ? " NOT AVAILABLE" : patchPath.Substring(expPath.Length)));

                if (mainPath == null)
                {
                    if (GUI.Button(new Rect(10, 100, 100, 100), "Fetch OBBs"))
                    {
                        GooglePlayDownloader.FetchOBB();
                    }
                }
                else
                {
                    const string app_market = "G";
                    var shop_infos = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.app_market.Equals(app_market, System.StringComparison.OrdinalIgnoreCase));
                    // A null table becomes an empty list so ForEach can run.
                    if (null == shop_infos) shop_infos = new System.Collections.Generic.List<Data_ShopInfo>();
                    shop_infos.ForEach(x => { });

                    // UiPak.unity3d 가 설정될 Material.
                    if (null == m_material)
                    {
                        // The material is made only when the shader is found; otherwise the next
                        // frame tries again.
                        string shader_path = "effectScreen/ScreenFader";
                        Shader shader = Shader.Find(shader_path);
                        if (!shader)
                        {
                        }
                        else
                        {
                            m_material = new Material(shader);
                        }
                    }
                    else
                    {

                    }
                }
            }
        }
    }
    Material m_material;
}
