/*
 * Static helpers that read, test and write text and image files, each path built by joining a
 * folder and a file name with "/". When the file is missing, the two loaders return null instead
 * of throwing.
 */
using UnityEngine;
using System.IO;

public static class ContentIO
{
    /// <summary>
    /// Returns the whole file as text, or null when the file does not exist.
    /// </summary>
    public static string LoadContent(string path, string fileName){
        var fullPath = path + "/" + fileName;
        if (File.Exists(fullPath))
        {
            return File.ReadAllText(fullPath);
        }
        return null;
    }

    public static Texture2D LoadImage(string path, string fileName)
    {
        var fullPath = path + "/" + fileName;
        Texture2D Tex2D = null;
        if (File.Exists(fullPath))
        {
            var fileContent = File.ReadAllBytes(fullPath);
            // The 2x2 size is only a starting point; LoadImage resizes the texture to the decoded
            // image.
            Tex2D = new Texture2D(2,2);
            Tex2D.LoadImage(fileContent);
        }
        return Tex2D;
    }

    public static bool ContentExists(string path, string fileName)
    {
        var fullPath = path + "/" + fileName;
        return File.Exists(fullPath);
    }

    public static void SaveContentFile(string path, string fileName, string content){
        var fullPath = path + "/" + fileName;
        // Creates or overwrites the file but, unlike SaveImage, does not create the folder first.
        File.WriteAllText(fullPath, content);
    }

    public static void SaveImage(string path, string filename, Texture2D imgToSave)
    {
        // The folder is created on demand so the PNG write does not fail on a first save.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
            Debug.Log("created cache/Images folder");
        }

        var fullPath = path + "/" + filename;
        File.WriteAllBytes(fullPath, imgToSave.EncodeToPNG());
    }
}
