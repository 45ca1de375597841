/*
 * Reports screen size from Unity's Screen and a fixed points height of 1, and prefixes
 * streaming-asset paths with an Android asset file URL.
 */
using UnityEngine;
public class UniWebViewHelper
{
    public static int screenHeight
    {
        get { return Screen.height; }
    }

    public static int screenWidth
    {
        get { return Screen.width; }
    }

    public static int screenHeightInPoints
    {
        get { return 1; }
    }

    public static string streamingAssetURLForPath(string path)
    {
        return "file:///android_asset/" + path;
    }
}
