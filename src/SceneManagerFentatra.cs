using UnityEngine.SceneManagement;

/// <summary>
/// Changes scenes by name. The managers live under the persistent parent, so they survive.
/// </summary>
public class SceneManagerFentatra : Singleton<SceneManagerFentatra>
{
    /// <summary>
    /// showLoadingTransition asks for a loading screen between the scenes; there is none here, so
    /// it is only logged.
    /// </summary>
    public void ChangeScene(string sceneName, bool showLoadingTransition)
    {
        Session.Log("SceneManagerFentatra.ChangeScene {0} (loading transition: {1})", sceneName, showLoadingTransition);
        SceneManager.LoadScene(sceneName);
    }
}
