/*
 * Starts an asynchronous change to the configured next scene on any key press or external call.
 */
using UnityEngine;

public class Intro_GameZ : MonoBehaviour
{
    bool hasTriggeredLoad = false;

    [SerializeField] SceneTransitionProxy sceneTransitionProxy;
    [SerializeField] string nextScene;

    void Update()
    {
        if(Input.anyKeyDown) { TriggerLoadNextScene(); }
    }

    public void TriggerLoadNextScene()
    {
        // Keeps repeated key presses from requesting the change again.
        if(hasTriggeredLoad) { return; }

        hasTriggeredLoad = true;
        sceneTransitionProxy.ChangeSceneAsync(nextScene);
    }
}
