/*
 * Draws a count of all loaded Unity objects per runtime type, most numerous types first; the full
 * scan repeats on each OnGUI call, which can come several times per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class DetectLeaks : MonoBehaviour
{
    void OnGUI()
    {
        UnityEngine.Object[] objs = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Object));
        Dictionary<string, int> typesCounter = new Dictionary<string, int>();

        foreach (UnityEngine.Object obj in objs)
        {
            string objtype = obj.GetType().ToString();

            if (typesCounter.ContainsKey(objtype))
                typesCounter[objtype]++;
            else
                typesCounter[objtype] = 1;
        }

        var sortedList = new List<KeyValuePair<string, int>>(typesCounter);
        // Comparing y to x sorts by descending count.
        sortedList.Sort((x, y) => y.Value.CompareTo(x.Value));

        foreach (KeyValuePair<string, int> pair in sortedList)
        {
            GUILayout.Label(pair.Key + ": " + pair.Value);
        }
    }
}
