/*
 * Static wrappers over Unity's Debug log; warnings and errors get the local time appended, info
 * messages do not.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Reflection;
 [Obfuscation(Exclude=true)]public class Logger : MonoBehaviour {

    public const int LOG_LEVEL = 3;

    public static void LogInfo(String msg)
    {
        Debug.Log(msg);
    }

    public static void LogWarning(String msg)
    {
        // A warning "X" is logged as "X at " followed by the long time string.
        Debug.LogWarning(msg + " at " + DateTime.Now.ToLongTimeString());
    }
	
    public static void LogError(String msg)
    {
        Debug.LogError(msg + " at " + DateTime.Now.ToLongTimeString());
    }
    
}
