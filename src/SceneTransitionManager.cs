using UnityEngine.SceneManagement;

/// <summary>
/// Kept across scenes; loads a scene by name, at once or asynchronously.
/// </summary>
public class SceneTransitionManager : PersistentSingleton<SceneTransitionManager>
{
    public void ChangeScene(string scene, bool async)
    {
        if (async)
        {
            SceneManager.LoadSceneAsync(scene);
        }
        else
        {
            SceneManager.LoadScene(scene);
        }
    }
}
