/*
 * Hides a panel by playing its tweens of one group in reverse, then turning the panel off once
 * they finish. A click or a direct hide() call plays every UITweener under mainPanel whose
 * tweenGroup matches backward and sets isStart. Update then polls each frame until no matching
 * tween is still enabled, deactivates mainPanel and, if asked, destroys this object.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Reflection;
 [Obfuscation(Exclude=true)]public class HidePopup : MonoBehaviour
{

    
    public GameObject mainPanel;
    public int tweenGroup = 0;
    public bool isTutorialDisableClick;
    public bool isDestoryAfterHide = false;
    public BeginHide beginHide = null;
    public delegate void BeginHide();
    /// <summary>
    /// Filled on the first hide() and reused after that, so tweens added under mainPanel later are
    /// not polled.
    /// </summary>
    UITweener[] mTweens = null;
    private bool isStart = false;
    void OnDisable()
    {
        isStart = false;
    }

    public void ForceDisable()
    {
        isStart = false;
    }

    void Update()
    {

        if (isStart)
        {
            bool ended = true;
            if (mTweens != null)
            {                

                // An enabled tween in the group counts as still playing; with no matching tweens
                // the panel is hidden on the next frame.
                for (int i = 0; i < mTweens.Length; i++)
                {
                    UITweener tween = mTweens[i];
                    if (tween.tweenGroup == tweenGroup && tween.enabled)
                    {
                        ended = false;
                        break;
                    }
                }
            }
            if (ended)
            {
                NGUITools.SetActive(mainPanel, false);
                isStart = false;
                if (isDestoryAfterHide)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    void OnClick()
    {
		if(mainPanel==null)
		{
			return;
		}
		
		// The click is ignored unless Main._1AKF is true; Main._EEGN runs before hiding.
		if ( !Main._1AKF )
		{
			return ;
		}

		Main._EEGN();
		
        hide();
    }
    public void hide()
    {
		if(mainPanel!=null){
	        isStart = true;
	        if (mTweens == null)
	        {
	             mTweens = mainPanel.GetComponentsInChildren<UITweener>();
	        }
	        for (int i = 0; i < mTweens.Length; i++)
	        {
	            UITweener tween = mTweens[i];            
	            if (tween.tweenGroup == tweenGroup)
	            {
	                tween.Play(false);  
	            }
	        }        
		}
        // Runs even when mainPanel is null and nothing is hidden.
        if (beginHide != null)
        {
            beginHide();
        }
    }



}
