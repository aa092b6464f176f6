/*
 * Readiness flag that LoadingHandler polls, plus a one-time contribution to the handler's total
 * element count.
 */
using UnityEngine;

public class LoadableObject : MonoBehaviour
{
    public bool itemReady;
    private bool alreadySetMaxObjects;

    public void SetItemReady()
    {
        itemReady = true;
    }

    public void SetMaxObjAmount(int amount){
        // Only the first call per instance adds to the total, so a reload after a retry does not
        // count the same items twice.
        if(alreadySetMaxObjects) return;
        alreadySetMaxObjects=true;
        LoadingHandler.Instance.IncrementMaxElements(amount);
    }

    public void RevertItemReady()
    {
        itemReady = false;
    }
}
