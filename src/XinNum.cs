/*
 * Shows the value of xin by activating that many of the first five sprites in xins and
 * deactivating the rest. Null slots are skipped.
 */
using UnityEngine;
using System.Reflection;

public class XinNum : MonoBehaviour {
    const int XinMax = 5;
    public UISprite[] xins = new UISprite[XinMax];
    /// <summary>
    /// Starts at -1 so the first assignment, even 0, differs and updates the sprites.
    /// </summary>
    int mXinNum = -1;
    [Obfuscation(Exclude = true)]
    public int xin
    {
        get
        {
            return mXinNum;
        }
        set
        {
            // Assigning the current value again does nothing, so sprites toggled elsewhere are not
            // restored.
            if (mXinNum != value)
            {
                mXinNum = value;
                if (mXinNum == 0)
                {
                    for (int i = 0; i < XinMax; ++i)
                    {
                        if (xins[i] != null)
                            xins[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    for (int i = 0; i < XinMax; ++i)
                    {
                        // For example, xin = 3 shows xins[0] to xins[2] and hides xins[3] and
                        // xins[4]. Values above 5 show all five, and negative values hide all.
                        if (i < mXinNum)
                        {
                            if (xins[i] != null)
                                xins[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            if (xins[i] != null)
                                xins[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

    }

}
