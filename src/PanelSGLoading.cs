/*
 * Drives a single loading screen whose bar eases toward a target progress that callers raise.
 * ShowLoading creates or reuses the one instance and resets progress. Callers add to the target
 * through loadingStepIn, and LateUpdate lerps loadingStep toward it each frame, then hides the
 * panel and zeroes the statics once the bar is nearly full. Whenever the panel is disabled, or
 * ForceChangeBg is called, the background switches to a random LoginBg image different from the
 * last one shown.
 */
using UnityEngine;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class PanelSGLoading : MonoBehaviour
{
    [Obfuscation(Exclude = true)]
    public UITexture texBg;
    [Obfuscation(Exclude = true)]
    public UISprite processBarFront;
    public static float loadingStep = 0f;
    public static float speed = 1;
    [Obfuscation(Exclude = true)]
    public static string strPercent
    {
        get
        {
            // Shows current and target progress with two decimals, for example "0.42/0.60".
            return loadingStep.ToString("F2") + "/" + loadingStepLimit.ToString("F2");
        }
    }
    public static float loadingStepLimit = 0;
    [Obfuscation(Exclude = true)]
    public static float loadingStepIn
    {
        set 
        {
            // Increments accumulate and are capped at 1, so adding 0.6 twice gives 1, not 1.2.
            loadingStepLimit += value;
            if (loadingStepLimit > 1)
            {
                loadingStepLimit = 1;
            }
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (loadingStep <= loadingStepLimit)
        {
            // The lerp factor is the frame time capped at 0.05 s and scaled by speed, so a long
            // frame cannot jump far. At speed 1 and 0.02 s per frame, each frame closes 2% of the
            // remaining gap.
            loadingStep = Mathf.Lerp(loadingStep, loadingStepLimit, (Time.deltaTime < 0.05f ? Time.deltaTime : 0.05f) * speed);
            processBarFront.fillAmount = loadingStep;
            // A lerp only approaches its target, so 0.99 counts as finished. This can only trigger
            // once the target itself has reached at least 0.99.
            if (loadingStep >= 0.99f) {
                this.gameObject.SetActive(false);
                loadingStep = 0f;
                loadingStepLimit = 0;
                processBarFront.fillAmount = 0f ;
            }
        }
        else
        {
            // A step above the target is treated as finished and reset the same way.
            this.gameObject.SetActive(false);
            loadingStep = 0f;
            loadingStepLimit = 0;
            processBarFront.fillAmount = 0f;
        }
    }
    public static int lastRandomIndex = -1;
    void OnDisable()
    {
        int random = -1;
        while (true)
        {
            // Random.Range with int arguments excludes the upper bound, so picks run from 0 to 4.
            // The loop retries until the pick differs from lastRandomIndex.
            random = Random.Range(0, 5);
            if (random != lastRandomIndex)
            {
                lastRandomIndex = random;
                break;
            }
        }
        ResourceManager.LoadImage("Login", "LoginBg" + random + ".jpg", texBg);
    }

    public static void ForceChangeBg()
    {
        int random = -1;
        while (true)
        {
            random = Random.Range(0, 5);
            if (random != lastRandomIndex)
            {
                lastRandomIndex = random;
                break;
            }
        }
        // Uses the cached instance, so ShowLoading must have created it first.
        ResourceManager.LoadImage("Login", "LoginBg" + random + ".jpg", mSelfInstance.texBg);
    }

    static PanelSGLoading mSelfInstance;
    public static void ShowLoading()
    {
        if (mSelfInstance == null)
        {
            Object obj = Resources.Load("Prefab/UI/PanelSGLoading") as GameObject;
            GameObject go = (GameObject)Object.Instantiate(obj, new Vector3(0, 0, -5), Quaternion.identity);
            go.transform.localPosition = new Vector3(0f, 0f, -1.1f);
            mSelfInstance = go.GetComponent<PanelSGLoading>();
        }
        // Progress statics are reset on every show, including when the existing instance is
        // reused.
        loadingStep = 0;
        loadingStepLimit = 0f;
        speed = 1;
        mSelfInstance.processBarFront.fillAmount = 0;
        mSelfInstance.gameObject.SetActive(true);
      
    }

    [Obfuscation(Exclude=true)]
    public static bool activeSelf
    {
        get
        {
            return mSelfInstance != null && mSelfInstance.gameObject.activeSelf;
        }
    }

    public static void HideLoading()
    {
        if (mSelfInstance != null)
        {
            mSelfInstance.gameObject.SetActive(false);
        }
    }

}
