using UnityEngine.SceneManagement;

/// <summary>
/// Changes scenes. With isFade the screen fades out through EffectScreenController, the scene is
/// loaded, and the screen fades in again. With isRefreshUi the UIManager forgets the screens of the
/// scene that was left.
/// </summary>
public class SceneLoadingManager : Singleton<SceneLoadingManager>
{
    private const float FADE_TIME = 0.5f;

    /// <summary>
    /// The scene last asked for; it stays set while a fade is still running before the load.
    /// </summary>
    private string _currSceneId;

    public void LoadScene(string sceneName, bool isFade = false, bool isRefreshUi = false)
    {
        _currSceneId = sceneName;

        if (!isFade)
        {
            Load(sceneName, isRefreshUi);
            return;
        }

        EffectScreenController screen = EffectScreenController.instance;
        screen.SingleTonInit();
        screen.StartFadeOut(FADE_TIME, () =>
        {
            Load(sceneName, isRefreshUi);
            screen.StartFadeIn(FADE_TIME);
        });
    }

    private void Load(string sceneName, bool isRefreshUi)
    {
        SceneManager.LoadScene(sceneName);
        if (isRefreshUi)
        {
            UIManager.instance.SingleTonInit();
        }
    }

    /// <summary>
    /// The scene last asked for through LoadScene, or the active scene before any was asked for.
    /// </summary>
    public string GetCurrSceneId()
    {
        return string.IsNullOrEmpty(_currSceneId) ? GetLoadedSceneName() : _currSceneId;
    }

    /// <summary>
    /// The scene that is loaded and active now.
    /// </summary>
    public string GetLoadedSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }
}
