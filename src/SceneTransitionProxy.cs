/*
 * Lets a scene change be triggered with one string argument, forwarding to the shared
 * SceneTransitionManager with the second argument fixed to false or true.
 */
using UnityEngine;

public class SceneTransitionProxy : MonoBehaviour
{
    public void ChangeSceneSync(string scene)
    {
        SceneTransitionManager.Instance.ChangeScene(scene, false);
    }

    public void ChangeSceneAsync(string scene)
    {
        SceneTransitionManager.Instance.ChangeScene(scene, true);
    }
}
