/*
 * Keeps one global popup stack. Push queues the data, instantiates the matching prefab from
 * Resources under a canvas found by tag, and then shows the oldest queued entry through the
 * controller registered for its type. The shown controllers call Regist in their Awake, and
 * Instantiate runs Awake at once, so the controller exists before ShowNext looks it up. Pop may
 * destroy one of the two tracked popup objects, closes the current controller and then shows the
 * next queued entry. Two helpers build common one-button popups and push them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopupManager
{
    /// <summary>
    /// Created by the static initializer, so the Prepare call in the constructor runs while no
    /// controller is registered and closes nothing.
    /// </summary>
    static PopupManager instance = new PopupManager();

    public static PopupManager Instance
    {
        get { return instance; }
    }

    PopupType _type;

    /// <summary>
    /// The object last instantiated by Push and the one it replaced; Pop compares both to choose
    /// what to destroy.
    /// </summary>
    GameObject curPopup;
    GameObject prePopup;

    List<PopupData> _dialogQueue;
    Dictionary<PopupType, PopupController> _dialogMap;

    public PopupController _currentDialog;

    private PopupManager()
    {
        _dialogQueue = new List<PopupData>();
        _dialogMap = new Dictionary<PopupType, PopupController>();
        Prepare();
    }

    public void Prepare()
    {
        foreach (var keyValue in _dialogMap)
        {
            var dialog = keyValue.Value;
            dialog.Close(null);
        }
    }

    public void Regist(PopupType type, PopupController controller)
    {
        _dialogMap[type] = controller;
    }
    
    public void Push(PopupData data, bool isTopHide = true)
    {
        _type = data.Type;
        _dialogQueue.Add(data);

        if (curPopup != null)
        {
            prePopup = curPopup;
            
            // A QuitButton popup is layered over the existing object instead of replacing it.
            if(data.Type != PopupType.QuitButton)
                GameObject.Destroy(curPopup);

            _currentDialog = null;
        }

        // The prefab path comes from the oldest queued entry; for a single queued TwoButton entry
        // it loads Popup/TwoButton.
        curPopup = GameObject.Instantiate(Resources.Load<GameObject>("Popup/" + _dialogQueue[0].Type));

        if (isTopHide)
            curPopup.transform.SetParent(GameObject.FindGameObjectWithTag("PopupCanvas").transform);
        else
            curPopup.transform.SetParent(GameObject.FindGameObjectWithTag("MainCanvas").transform);

        curPopup.transform.localPosition = Vector3.zero;
        curPopup.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        curPopup.transform.localScale = Vector3.one;

        // On the main canvas the popup is moved ahead of _GuideManager in sibling order, so the
        // guide draws over it; if that object is missing or inactive, the popup keeps its place.
        if (!isTopHide)
        {
            GameObject guide = GameObject.Find("_GuideManager");
            Transform tr = guide != null ? guide.transform : null;
            if(tr != null && tr.gameObject.activeInHierarchy)
                curPopup.transform.SetSiblingIndex(tr.GetSiblingIndex() - 1);
        }

        // _currentDialog is null when nothing is showing or a popup was just replaced; otherwise
        // the data waits until the close callback in Pop calls ShowNext.
        if (_currentDialog == null)
            ShowNext();
    }
    
    public void Pop()
    {
        if (prePopup != curPopup)
        {
            // For QuitButton, the newest object is destroyed and the one beneath it is kept; for
            // other types, once a previous object exists, prePopup is the one destroyed.
            if (_type == PopupType.QuitButton)
            {
                if (prePopup == null)
                    GameObject.Destroy(curPopup);
                else if (curPopup == null)
                    GameObject.Destroy(prePopup);
                else
                    GameObject.Destroy(curPopup);
            }
            else
            {
                if (prePopup == null)
                    GameObject.Destroy(curPopup);
                else
                    GameObject.Destroy(prePopup);
            }
        }

        if (_currentDialog != null)
        {
            // OnExit invokes this callback before Close returns, so the next queued popup is shown
            // within this Pop call.
            _currentDialog.Close(() =>
            {
                _currentDialog = null;
                if (_dialogQueue.Count > 0)
                    ShowNext();
            });
        }
    }
    
    private void ShowNext()
    {
        var data = _dialogQueue[0];
        var dialog = _dialogMap[data.Type];
        _currentDialog = dialog;
        _currentDialog.Build(data);
        _currentDialog.Show(() =>
        {
            
        });
        _dialogQueue.RemoveAt(0);
    }

    public bool IsShowing()
    {
        return _currentDialog != null;
    }

    public void OverTimePopup(string content = "GameRestart")
    {
        // Keep-alive checking is switched off here and back on only when confirming leads to
        // loading the launcher scene.
        Singleton<GameManager>.instance.keep_alive_check = false;

        var btn = new Popup.OneButton();
        if (content == "GameRestart")
        {
            btn.Title = "UI_GameRestart";
            btn.Message = "Sys_popup_GameRestart";
        }
        else if (content == "TimeOut")
        {
            btn.Title = "UI_Afk";
            btn.Message = "Sys_popup_Afk";
        }
        btn.Monetary = null;
        btn.FirstBtn_Txt = "UI_Confirm";
        btn.Popup((ok) =>
        {
            if (SceneLoadingManager.instance != null && SceneLoadingManager.instance.GetLoadedSceneName() != "01.Launcher")
            {
                Singleton<GameManager>.instance.keep_alive_check = true;
                SceneLoadingManager.instance.LoadScene("01.Launcher");
            }
        });
        Instance.Push(btn);
    }

    public void ReConnectPopup()
    {
        var btn = new Popup.OneButton();
        btn.Title = "UI_ConnectFail";
        btn.Message = "Sys_popup_ConnectFail";
        btn.Monetary = null;
        btn.FirstBtn_Txt = "UI_Confirm";
        btn.Popup((ok) =>
        {
            Network.NetManager.instance.Reconnect();
        });
        Instance.Push(btn);
    }
}
