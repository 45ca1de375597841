/*
 * Generic base for UI panels that keeps one instance per derived type T in a static field. Show
 * loads the prefab from Prefab/UI/ on first use, parents it to the UI manager's main panel root
 * and caches its T component; later calls only reactivate it. Hide either deactivates the cached
 * panel or destroys it and clears the cache, depending on keepInMemory, so the next Show reloads
 * it.
 */
using UnityEngine;
using System.Reflection;

public class PanelSG<T> : MonoBehaviour where T : PanelSG<T>
{
    /// <summary>
    /// keepInMemory 不设false 谨慎
    /// </summary>
    public bool keepInMemory = false;

    /// <summary>
    /// Because the field is static in a generic class, each T gets its own slot.
    /// </summary>
    private static T mSelfInstance;
    [Obfuscation(Exclude = true)]
    public static T instance
    {
        get
        {
             return mSelfInstance;
        }
    }
    [Obfuscation(Exclude = true)]
    public static bool isActived
    {
        get
        {
            return mSelfInstance != null && mSelfInstance.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// 真 显示
    /// 不能在Awake中调用
    /// </summary>
    /// <param name="objName">对象文件名</param>
    public static GameObject Show(string objName, Vector3 offset)
    {
        if (mSelfInstance == null)
        {
            Object obj = Resources.Load("Prefab/UI/" + objName) as GameObject;
            GameObject go = (GameObject)Object.Instantiate(obj, new Vector3(0, 0, -5), Quaternion.identity);
            
            go.transform.parent = UIManager.instance.goAllMainPanel.transform;
            go.transform.localPosition = offset;
            go.transform.localScale = Vector3.one;

            // If the prefab has no T component, this stays null. Show then returns null, and the
            // next call instantiates the prefab again.
            mSelfInstance = go.GetComponent<T>();
        }
        else
        {
            if (!mSelfInstance.gameObject.activeSelf)
            {
                mSelfInstance.gameObject.SetActive(true);
            }
        }
        if (mSelfInstance != null)
        {
            return mSelfInstance.gameObject;
        }
        else
        {
            return null;
        }
    }
    public static GameObject Show(string objName)
    {
        return Show(objName, new Vector3(0, 0, -5));
    }
    /// <summary>
    /// 假 隐藏：不销毁 不重读
    /// </summary>
    public static void Hide()
    {
        if (mSelfInstance != null)
        {
            // With keepInMemory set, the panel and its state survive between Show calls. Otherwise
            // the object is destroyed and the slot cleared, so the next Show builds a fresh copy
            // from the prefab.
            if (mSelfInstance.keepInMemory)
            {
                if (mSelfInstance.gameObject.activeSelf)
                {
                    mSelfInstance.gameObject.SetActive(false);
                }
            }
            else
            {
                Object.Destroy(mSelfInstance.gameObject);
                mSelfInstance = null;
            }
        }
    }
}
