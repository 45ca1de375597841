// Stand-in for NGUI 2.x: the event-driven components the game wires (UIButtonMessage, UIButtonActivate,
// UICheckbox, UIInput). They react to the messages UICamera would send (OnClick), which the host or a
// test sends with SendMessage; the other button types are plain classes the game names.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>
    /// Reacts to every click; NGUI's UIButtonMessage also has a trigger field (hover, press, double
    /// click) and an includeChildren option, which are absent here.
    /// </summary>
    protected void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;
        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIButtonMessageEx : UIButtonMessage { }

/// <summary>
/// Only the delegate type exists here; NGUI's UIEventListener also has Get(gameObject) and the
/// onClick-style delegate fields.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
}

public class UIButtonTween : MonoBehaviour { }

public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;

    /// <summary>
    /// Always activates the target; NGUI's UIButtonActivate sets the target to its state field,
    /// which this stub lacks.
    /// </summary>
    void OnClick() { if (enabled && target != null) NGUITools.SetActive(target, true); }
}

public class UIButtonPlayAnimation : MonoBehaviour { }
public class UIButtonSound : MonoBehaviour { }

public class UICheckbox : MonoBehaviour
{
    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    bool mChecked = true;
    bool mStarted;

    public bool isChecked
    {
        get { return mChecked; }
        // There is no optionCanBeNone here, so a click can't clear a checked radio button; NGUI's
        // setter also allows that when the flag is set.
        set { if (radioButtonRoot == null || value || !mStarted) Set(value); }
    }

    void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick() { if (enabled) isChecked = !isChecked; }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            return;
        }
        if (mChecked == state) return;
        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
        }
        mChecked = state;
        GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
        if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIInput : MonoBehaviour
{
    public enum KeyboardType { }
    public delegate char Validator(string currentText, char nextChar);
    public delegate void OnSubmit(string inputString);

    public UILabel label;
    public Validator validator;

    string mText = "";
    string mDefaultText;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; UpdateLabel(); }
    }

    // The hint the label shows while the text is empty (NGUI 2.x takes the label's initial text).
    public string defaultText
    {
        get { Init(); return mDefaultText; }
        set { Init(); mDefaultText = value ?? ""; if (mText.Length == 0) UpdateLabel(); }
    }

    void Init()
    {
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (mDefaultText == null) mDefaultText = label != null ? label.text : "";
    }

    void Start() { Init(); UpdateLabel(); }

    void UpdateLabel()
    {
        Init();
        if (label == null) return;
        label.text = mText.Length == 0 ? mDefaultText : mText;
    }

    // Project-added: shows the hint again when nothing has been typed.
    public void CheckIsEmpty() { if (string.IsNullOrEmpty(mText)) UpdateLabel(); }

    // Test hook (what typing does): each character goes through the validator; '\b' deletes.
    public void Insert(string input)
    {
        foreach (char ch in input)
        {
            if (ch == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); }
            else if (ch >= ' ')
            {
                char c = validator != null ? validator(mText, ch) : ch;
                if (c != '\0') mText += c;
            }
        }
        UpdateLabel();
    }
}

public class UIInputSaved : UIInput { }

public class UIPopupList : MonoBehaviour { }

public class UIButtonColor : MonoBehaviour { }
public class UIButtonPressColor : MonoBehaviour { }
public class UIButtonScale : MonoBehaviour { }
public class UIButtonRotation : MonoBehaviour { }
public class UIButtonKeys : MonoBehaviour { }
public class UIButtonKeyBinding : MonoBehaviour { }
public class UIImageButton : MonoBehaviour { }
public class UIForwardEvents : MonoBehaviour { }
public class UISavedOption : MonoBehaviour { }
public class UISoundVolume : MonoBehaviour { }
public class UISliderColors : MonoBehaviour { }
