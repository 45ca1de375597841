/*
 * Returns base paths built from Unity's Application paths, each ending in a slash so a file name
 * can be appended directly.
 */
using UnityEngine;

[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class DiversePlatformPath
{
    public static string GetCustomFacePath()
    {
        return Application.dataPath + "/";   
    }
    public static string GetPhotoPath()
    {
        return Application.dataPath + "/";   
    }
    public static string GetLocalDataPath()
    {
        return Application.persistentDataPath + "/";  
    }

    public static string GetStreamingAssetsPath()
    {
        // Builds a jar:file URL to the assets folder inside the application archive.
        return "jar:file://" + Application.dataPath + "!/assets/";
    }		
}
