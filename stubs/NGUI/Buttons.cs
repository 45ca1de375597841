// Stand-in for NGUI 2.x: the event-driven components (UIButtonMessage, UIEventListener, UIButtonTween,
// UIButtonActivate, UICheckbox, UIInput, ...). They react to the messages UICamera would send
// (OnClick, OnPress, OnHover, ...), which the host or a test sends with SendMessage.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren = false;

    protected void OnHover(bool isOver)
    {
        if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
    }

    protected void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
    }

    protected void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
    protected void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

    protected void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;
        if (includeChildren)
        {
            foreach (Transform t in target.GetComponentsInChildren<Transform>())
                t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
        else target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIButtonMessageEx : UIButtonMessage { }

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void StringDelegate(GameObject go, string text);
    public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);

    public object parameter;
    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public FloatDelegate onScroll;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;
    public StringDelegate onInput;

    void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }
    void OnInput(string text) { if (onInput != null) onInput(gameObject, text); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UIButtonTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay = false;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren = false;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public UITweener.OnFinished onFinished;

    UITweener[] mTweens;

    void Start() { if (tweenTarget == null) tweenTarget = gameObject; }

    void OnHover(bool isOver)
    {
        if (enabled && (trigger == Trigger.OnHover || (trigger == Trigger.OnHoverTrue && isOver) || (trigger == Trigger.OnHoverFalse && !isOver))) Play(isOver);
    }

    void OnPress(bool isPressed)
    {
        if (enabled && (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed))) Play(isPressed);
    }

    void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }
    void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Play(true); }

    void OnSelect(bool isSelected)
    {
        if (enabled && (trigger == Trigger.OnSelect || (trigger == Trigger.OnSelectTrue && isSelected) || (trigger == Trigger.OnSelectFalse && !isSelected))) Play(true);
    }

    void OnActivate(bool isActive)
    {
        if (enabled && (trigger == Trigger.OnActivate || (trigger == Trigger.OnActivateTrue && isActive) || (trigger == Trigger.OnActivateFalse && !isActive))) Play(isActive);
    }

    void Update()
    {
        if (disableWhenFinished == DisableCondition.DoNotDisable || mTweens == null) return;
        bool isFinished = true, properDirection = true;
        foreach (UITweener tw in mTweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (tw.enabled) { isFinished = false; break; }
            if ((int)tw.direction != (int)disableWhenFinished) properDirection = false;
        }
        if (isFinished)
        {
            if (properDirection) NGUITools.SetActive(tweenTarget, false);
            mTweens = null;
        }
    }

    public void Play(bool forward)
    {
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        if (!NGUITools.GetActive(go))
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            NGUITools.SetActive(go, true);
        }
        mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        if (mTweens.Length == 0)
        {
            if (disableWhenFinished != DisableCondition.DoNotDisable) NGUITools.SetActive(tweenTarget, false);
            return;
        }
        if (playDirection == Direction.Reverse) forward = !forward;
        foreach (UITweener tw in mTweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (playDirection == Direction.Toggle) tw.Toggle(); else tw.Play(forward);
            if (resetOnPlay) tw.Reset();
            tw.onFinished = onFinished;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                tw.eventReceiver = eventReceiver;
                tw.callWhenFinished = callWhenFinished;
            }
        }
    }
}

public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick() { if (enabled && target != null) NGUITools.SetActive(target, state); }
}

public class UIButtonPlayAnimation : MonoBehaviour { }

public class UIButtonSound : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }

    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    public float volume = 1f;
    public float pitch = 1f;

    void OnClick() { if (enabled && trigger == Trigger.OnClick) NGUITools.PlaySound(audioClip, volume, pitch); }
}

public class UICheckbox : MonoBehaviour
{
    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public bool optionCanBeNone = false;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    bool mChecked = true;
    bool mStarted;

    public bool isChecked
    {
        get { return mChecked; }
        set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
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
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public delegate char Validator(string currentText, char nextChar);
    public delegate void OnSubmit(string inputString);

    public static UIInput current;

    public UILabel label;
    public int maxChars = 0;
    public Validator validator;
    public KeyboardType type = KeyboardType.Default;
    public bool isPassword = false;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    public OnSubmit onSubmit;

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
        if (mText.Length == 0) label.text = mDefaultText;
        else label.text = isPassword ? new string('*', mText.Length) : mText;
    }

    // Project-added: shows the hint again when nothing has been typed.
    public void CheckIsEmpty() { if (string.IsNullOrEmpty(mText)) UpdateLabel(); }

    // Test hook (what typing does): each character goes through the validator; '\b' deletes,
    // '\n' or '\r' submits.
    public void Insert(string input)
    {
        foreach (char ch in input)
        {
            if (ch == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); }
            else if (ch == '\n' || ch == '\r') { UpdateLabel(); Submit(); return; }
            else if (ch >= ' ')
            {
                if (maxChars > 0 && mText.Length >= maxChars) break;
                char c = validator != null ? validator(mText, ch) : ch;
                if (c != '\0') mText += c;
            }
        }
        UpdateLabel();
    }

    // Test hook (what the return key does): onSubmit, then functionName(text) to the receiver.
    public void Submit()
    {
        current = this;
        if (onSubmit != null) onSubmit(mText);
        GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
        if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
        current = null;
    }

    // NGUI's UICamera sends typed text to the selected input as OnInput.
    void OnInput(string input) { if (enabled) Insert(input); }
}

public class UIInputSaved : UIInput { }

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public string selection;
}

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
