using UnityEngine;

[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class DiversePlatformPath
{
    /// <summary>
    /// Every path returned by this class ends with a separator, so callers append bare file names.
    /// </summary>
    public static string GetCustomFacePath()
    {
        string path = Application.dataPath;
        return path + "/";   
    }
    public static string GetPhotoPath()
    {
        string path = Application.dataPath;
        return path + "/";   
    }
    public static string GetLocalDataPath()
    {
        string path = Application.persistentDataPath;
        return path + "/";  
    }

    public static string GetStreamingAssetsPath()
    {
        // Points inside the archive at dataPath rather than at a folder on disk.
        string path = "jar:file://" + Application.dataPath + "!/assets/";
        return path;
    }		
}
