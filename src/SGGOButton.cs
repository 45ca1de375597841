/*
 * Passes the OnClick message on to an optional delegate, and exposes the collider's enabled flag
 * as isEnable.
 */
using UnityEngine;
using System.Reflection;

public class SGGOButton : MonoBehaviour
{
    /// <summary>
    /// 事件执行，如果赋值了，则发送消息，否则不动。
    /// </summary>
    public OnButtonClick onButtonClick = null;
    public delegate void OnButtonClick();
    [Obfuscation(Exclude = true)]
    public bool isEnable
    {
        // Reads and writes the collider on this object, so one must be attached.
        get { return this.collider.enabled; }
        set { this.collider.enabled = value; }
    }
    [Obfuscation(Exclude = true)]
    void OnClick()
    {
        if (onButtonClick != null)
        {
            onButtonClick();
        }
    }
}
