using System.IO;
using UnityEngine;

/// <summary>
/// Android keeps StreamingAssets inside the package; this copies them to a readable folder,
/// temporaryCachePath + "/assets", keeping the folder structure and overwriting older copies.
/// </summary>
public static class AndroidStreamingAssets
{
    public static void Extract()
    {
        string source = Application.streamingAssetsPath;
        string destination = Application.temporaryCachePath + "/assets";
        if (!Directory.Exists(source))
        {
            Debug.LogWarning("No StreamingAssets at " + source);
            return;
        }
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(destination, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
    }
}
