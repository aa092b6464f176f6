// Stands in for the Android runtime-permissions and iOS camera-permission native plugins; the user's answer is host-set.
using UnityEngine;

/// <summary>Host-facing: the answer the user gives to permission prompts.</summary>
public static class PermissionHost
{
    /// <summary>The answer to the next prompt (true = allow).</summary>
    public static bool Granted = true;
}

public static class AndroidRuntimePermissions
{
    public enum Permission { Denied = 0, Granted = 1 }

    /// <summary>Shows the prompt and returns the answer at once.</summary>
    public static Permission RequestPermission(string permission)
    {
        return PermissionHost.Granted ? Permission.Granted : Permission.Denied;
    }
}

public static class iOSCameraPermission
{
    /// <summary>Asks for the camera and answers "true"/"false" by SendMessage to the named active GameObject.</summary>
    public static void VerifyPermission(string gameObjectName, string callbackMethod)
    {
        GameObject receiver = GameObject.Find(gameObjectName);
        if (receiver != null)
        {
            receiver.SendMessage(callbackMethod, PermissionHost.Granted ? "true" : "false");
        }
    }
}
