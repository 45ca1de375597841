/*
 * Connects a Unity GameObject to a DynScriptInstance built from scriptFileName, forwarding Unity
 * and NGUI messages (lifecycle, click, press, drag) and named calls with up to nine arguments to
 * that instance. Awake must create the instance before the other forwards run, because most of
 * them use m_scriptInstance without a null check. A named call can arrive directly, as an object
 * list, as a '+'-joined string, or after a delay. A delayed call runs as a coroutine while the
 * object is active and otherwise goes to Main.instance. Separate dictionaries, each created on
 * first use, give the script per-component name/value storage for objects, ints, strings, floats
 * and bools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DynScirptBehaviour : MonoBehaviour
{
	/// <summary>
	/// Callback signatures that each take one argument, one for each parameter type listed.
	/// </summary>
	public delegate void OnEvenInt(int    p0);
	public delegate void OnEvenString(string p0);
	public delegate void OnEvenVoid();
	public delegate void OnEvenStringList(List<string> p0);
	public delegate void OnEvenStringMap(Dictionary<string,string> p0);
	public delegate void OnEvenIntMap(Dictionary<int,int> p0);
	public delegate void OnEvenIntList(List<int> p0);
	public delegate void OnEvenFloat(float    p0);
	public delegate void OnEvenBool(bool     p0);

	public delegate void OnEvenDynObject(DynamicObject p0);

	#region 成员变量

    [System.Reflection.Obfuscation(Exclude = true)]
	public List<UISprite>      sprites;

    [System.Reflection.Obfuscation(Exclude = true)]
	public List<UILabel>       labels;

    [System.Reflection.Obfuscation(Exclude = true)]
	public List<UITexture>     texs;

    [System.Reflection.Obfuscation(Exclude = true)]
	public List<UIGrid>        grids;

    [System.Reflection.Obfuscation(Exclude = true)]
	public string              scriptFileName;

    [System.Reflection.Obfuscation(Exclude = true)]
	public bool                keepInMemory = false;

    [System.Reflection.Obfuscation(Exclude = true)]
	public float               scriptUpdateFPS = -1.0f;

    [System.Reflection.Obfuscation(Exclude = true)]
	public List<GameObject> gameObjects;

	/// <summary>
	/// Store for object-valued pairs, created on first use by either accessor, like the four typed
	/// maps below.
	/// </summary>
	private Dictionary<string, object> m_mapDynObject = null;

	Dictionary<string, int> m_mapInt = null;

	Dictionary<string, string> m_mapString = null;

	Dictionary<string, float> m_mapFloat = null;

	Dictionary<string, bool> m_mapBool = null;

	/// <summary>
	/// Created in Awake and used by every forwarding method; most of them assume it is non-null.
	/// </summary>
	private DynScriptInstance m_scriptInstance = null;


	/// <summary>
	/// Seconds accumulated since the last script Update call; reset to zero after each call.
	/// </summary>
	private float m_fTime      = 0.0f;
	/// <summary>
	/// Minimum interval in seconds between script Update calls, derived in Start from
	/// scriptUpdateFPS; -1 means every frame.
	/// </summary>
	private float m_fUpdateFPS = 0.0f;

    [System.Reflection.Obfuscation(Exclude = true)]
	public bool                enableOnDrag = false;

    #endregion
    /// <summary>
    /// Hands the raw table straight to the script instance's _ny8d without checking that the
    /// instance exists.
    /// </summary>
    public  void _ny8d        (Hashtable rawData) { m_scriptInstance._ny8d        (rawData); }
}


//脚本行为组件，模拟脚本的生命周期
public partial class DynScirptBehaviour : MonoBehaviour
{
    #region 成员变量

    /// <summary>
    /// Stores or replaces an object under name. The ContainsKey branch makes a repeated name
    /// overwrite the value instead of throwing as Dictionary.Add would. A null name throws
    /// ArgumentNullException from the dictionary.
    /// </summary>
    public   void _46Qc(string name,object value)
	{
		if(m_mapDynObject == null)
		{
			m_mapDynObject = new Dictionary<string, object>();
		}

        if(m_mapDynObject.ContainsKey(name))
		{
			m_mapDynObject[name] = value;
		}
		else
		{
            m_mapDynObject.Add(name,value);
		}
	}

	/// <summary>
	/// Returns the stored object, or defaultValue when name was never set; a stored null comes back
	/// as null, not as the default. It creates the empty map if needed, so it works before any set.
	/// </summary>
	public object _401g(string name, object defaultValue = null)
	{
		if(m_mapDynObject == null)
		{
			m_mapDynObject = new Dictionary<string, object>();
		}
		
		if(m_mapDynObject.ContainsKey(name))
		{
			return m_mapDynObject[name];
		}
		
		return defaultValue;
	}

    /// <summary>
    /// Int counterpart of _46Qc: a repeated name overwrites the earlier value.
    /// </summary>
    public void _asYv(string name,int value)
    {
        if (m_mapInt == null)
        {
            m_mapInt = new Dictionary<string, int>();
        }

        if (m_mapInt.ContainsKey(name))
        {
            m_mapInt[name] = value;
        }
        else
        {
            m_mapInt.Add(name, value);
        }
    }
    /// <summary>
    /// Returns 0, or the given default, for a name never stored through _asYv. The object, int,
    /// string, float and bool maps are separate, so one name can hold a value of each type at once.
    /// </summary>
    public int _KQ0G(string name, int defaultValue = 0)
    {
        if (m_mapInt == null)
        {
            m_mapInt = new Dictionary<string, int>();
        }

        if (m_mapInt.ContainsKey(name))
        {
            return m_mapInt[name];
        }

        return defaultValue;
    }

    public void _BZDG(string name,string value)
    {
        if (m_mapString == null)
        {
			m_mapString = new Dictionary<string, string>();
        }

        if (m_mapString.ContainsKey(name))
        {
			m_mapString[name] = value;
        }
        else
        {
			m_mapString.Add(name, value);
        }
    }
    /// <summary>
    /// A missing name yields the empty string by default rather than null.
    /// </summary>
    public string _nRWe(string name, string defaultValue = "")
    {
        if (m_mapString == null)
        {
			m_mapString = new Dictionary<string, string>();
        }

        if (m_mapString.ContainsKey(name))
        {
			return m_mapString[name];
        }

        return defaultValue;
    }

    public void _WMjQ(string name,float value)
    {
        if (m_mapFloat == null)
        {
            m_mapFloat = new Dictionary<string, float>();
        }

        if (m_mapFloat.ContainsKey(name))
        {
            m_mapFloat[name] = value;
        }
        else
        {
            m_mapFloat.Add(name, value);
        }
    }

    /// <summary>
    /// Missing names read as 0.0 unless a default is given.
    /// </summary>
    public float _NrRx(string name, float defaultValue = 0.0f)
    {
		if(m_mapFloat == null)
		{
			m_mapFloat = new Dictionary<string, float>();
		}
		
		if(m_mapFloat.ContainsKey(name))
		{
			return m_mapFloat[name];
		}
		
		return defaultValue;
    }


    public void _MSLO(string name,bool value)
    {
        if (m_mapBool == null)
        {
            m_mapBool = new Dictionary<string, bool>();
        }

        if (m_mapBool.ContainsKey(name))
        {
            m_mapBool[name] = value;
        }
        else
        {
            m_mapBool.Add(name, value);
        }
    }

    /// <summary>
    /// Missing names read as false unless a default is given.
    /// </summary>
    public bool _kzcE(string name, bool defaultValue = false)
    {
        if (m_mapBool == null)
        {
            m_mapBool = new Dictionary<string, bool>();
        }

        if (m_mapBool.ContainsKey(name))
        {
            return m_mapBool[name];
        }

        return defaultValue;
    }


    #endregion
}


//脚本行为组件，模拟脚本的生命周期
public partial class DynScirptBehaviour : MonoBehaviour
{
    //<-----------------------------------------------------------------------

    #region Unity内置消息

    //************************************************************************
    void Start()
    {
        // Converts the rate to an interval, e.g. 30 gives about 0.033 s. With the default -1 this
        // is also -1, but Update never uses it because Update requires scriptUpdateFPS > 0.
        m_fUpdateFPS = 1.0f / scriptUpdateFPS;

        // At 100 or more the interval becomes -1, so the m_fTime > m_fUpdateFPS test in Update
        // passes on every frame.
        if (scriptUpdateFPS >= 100)
		{
            m_fUpdateFPS = -1.0f;
		}

		// Awake normally creates m_scriptInstance first; this check covers the case where it is missing.
		if(m_scriptInstance != null)
			{
                // Unity runs Start after Awake and the first OnEnable, so the script's _ZXR4
                // follows its first _wDWi.
                m_scriptInstance._ZXR4 ();
			}
		}

    /// <summary>
    /// Creates the script instance from the serialized scriptFileName. Unity runs Awake before
    /// OnEnable and Start, which is why those can rely on the instance.
    /// </summary>
    void Awake()
    {
		if(m_scriptInstance == null)
		{
			m_scriptInstance = new DynScriptInstance(scriptFileName, this);
		}
	}

    void OnDestroy()
    {
		if(m_scriptInstance != null)
		{
			// Lets the script react when the GameObject is destroyed, whether by _W_27,
			// HideWhenCloseTweensDone or Init.
			m_scriptInstance._zuF0();
		}
	}

    void Update()
    {
        // The rate is checked on every frame, so changing scriptUpdateFPS at runtime turns
        // forwarding on or off. The interval itself is computed only once, in Start.
        if(scriptUpdateFPS > 0.0f)
        {
            m_fTime += UnityEngine.Time.deltaTime;
            // The script receives the accumulated time, not the target interval. At 10 fps
            // (interval 0.1) with 0.016 s frames, the seventh frame reaches 0.112 and the script
            // gets 0.112; the overshoot is dropped when m_fTime resets.
            if(m_fTime > m_fUpdateFPS)
            {
				m_scriptInstance.Update(m_fTime);
				m_fTime = 0.0f;
            }
		}
	}
	
	//当界面打开后进行拖拽
    [System.Reflection.Obfuscation(Exclude = true)]
	void OnDrag(Vector2 delta)
	{
		// NGUI sends OnDrag with the pointer delta while this object's collider is dragged.
		if(enableOnDrag)
		{
			m_scriptInstance._Xzhg(delta);
		}
	}

    [System.Reflection.Obfuscation(Exclude = true)]
	public void OnClickMessage(string strFuncName)
	{			
        // Lets a message sender pass the function name as a single string; the script's _qi6M
        // receives it unchanged.
        m_scriptInstance._qi6M(strFuncName);		
	}

    void OnEnable()
    {
		if(m_scriptInstance != null)
		{
			// OnEnable also runs each time a kept-in-memory panel is reactivated, so _wDWi can be
			// called many times on one instance.
			m_scriptInstance._wDWi();
		}
	}
    /// <summary>
    /// Runs on each deactivation, including the one HideWhenCloseTweensDone performs for kept
    /// panels, and also just before OnDestroy.
    /// </summary>
    void OnDisable()
    {
        // No null check, unlike OnEnable: m_scriptInstance is expected to exist from Awake.
        m_scriptInstance._sWY2();
    }


	#endregion

	//<-----------------------------------------------------------------------

	#region 控件事件

    [System.Reflection.Obfuscation(Exclude = true)]
    void OnClick()
    {
		// NGUI sends OnClick when this object's collider is clicked; the script's _1Ayc receives
		// no arguments.
		m_scriptInstance._1Ayc();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    public void _mxel(List<object> param)
    {
        // Dispatches on list length. Element 0 must be the function name (anything other than a
        // string or null throws InvalidCastException), and the rest become arguments, e.g.
        // ["Show", 3] calls _NLSW("Show", 3). An empty list or one longer than nine items reaches
        // default and calls nothing.
        switch (param.Count)
        {
            case 1:
                _NLSW((string)param[0]);
                break;
            case 2:
                _NLSW((string)param[0], param[1]);
                break;
            case 3:
                _NLSW((string)param[0], param[1], param[2]);
                break;
            case 4:
                _NLSW((string)param[0], param[1], param[2], param[3]);
                break;
            case 5:
                _NLSW((string)param[0], param[1], param[2], param[3], param[4]);
                break;
            case 6:
                _NLSW((string)param[0], param[1], param[2], param[3], param[4], param[5]);
                break;
            case 7:
                _NLSW((string)param[0], param[1], param[2], param[3], param[4], param[5], param[6]);
                break;
            case 8:
                _NLSW((string)param[0], param[1], param[2], param[3], param[4], param[5], param[6], param[7]);
                break;
            case 9:
                _NLSW((string)param[0], param[1], param[2], param[3], param[4], param[5], param[6], param[7], param[8]);
                break;
            default:
                break;
        }
               
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    public void MemberCallEx(string strSplit)
    {
		Logger.LogWarning("MemberCallEx:" + strSplit);
        // Arguments arrive as one '+'-separated string, so every argument reaches the script as a
        // string and none can contain '+'. E.g. "SetTab+2" calls _NLSW("SetTab", "2") with the
        // string "2"; more than nine parts call nothing.
        string[] strSub = strSplit.Split('+');
        switch (strSub.Length)
		{
			case 1:
				_NLSW(strSub[0]);
				break;
			case 2:
				_NLSW(strSub[0], strSub[1]);
				break;
			case 3:
				_NLSW(strSub[0], strSub[1], strSub[2]);
				break;
			case 4:
				_NLSW(strSub[0], strSub[1], strSub[2], strSub[3]);
				break;
			case 5:
				_NLSW(strSub[0], strSub[1], strSub[2], strSub[3], strSub[4]);
				break;
			case 6:
				_NLSW(strSub[0], strSub[1], strSub[2], strSub[3], strSub[4], strSub[5]);
                break;
			case 7:
                _NLSW(strSub[0], strSub[1], strSub[2], strSub[3], strSub[4], strSub[5], strSub[6]);
                break;
            case 8:
                _NLSW(strSub[0], strSub[1], strSub[2], strSub[3], strSub[4], strSub[5], strSub[6], strSub[7]);
                break;
            case 9:
                _NLSW(strSub[0], strSub[1], strSub[2], strSub[3], strSub[4], strSub[5], strSub[6], strSub[7], strSub[8]);
                break;
            default:
                break;
        }
	}

	/// <summary>
	/// The overloads for zero to nine arguments each map to a differently named method on the
	/// script instance, so the argument count selects the target there.
	/// </summary>
	public void _NLSW(string strFuncName)
	{
		m_scriptInstance._NLSW(strFuncName);
	}

    public void _NLSW(string funcName, object par0)
    {
        m_scriptInstance._uudu(funcName, par0);
    }
    
    
    public void _NLSW(string funcName, object par0, object par1)
    {
        m_scriptInstance._nRLm(funcName, par0, par1);
    }

    public void _NLSW(string funcName, object par0, object par1, object par2)
    {
        m_scriptInstance._dfcI(funcName, par0, par1, par2);
    }

    public void _NLSW(string funcName, object par0, object par1, object par2, object par3)
    {
        m_scriptInstance._uJ2i(funcName, par0, par1, par2, par3);
    }

    public void _NLSW(string funcName, object par0, object par1, object par2, object par3, object par4)
    {
        m_scriptInstance._XyJc(funcName, par0, par1, par2, par3, par4);
    }

    public void _NLSW(string funcName, object par0, object par1, object par2, object par3, object par4, object par5)
    {
        m_scriptInstance._uCqN(funcName, par0, par1, par2, par3, par4, par5);
    }

    public void _NLSW(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, object par6)
    {
        m_scriptInstance._B4fL(funcName, par0, par1, par2, par3, par4, par5, par6);
    }

    public void _NLSW(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, object par6, object par7)
    {
        m_scriptInstance._qpl5(funcName, par0, par1, par2, par3, par4, par5, par6, par7);
    }

    public void _NLSW(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, object par6, object par7, object par8)
    {
        m_scriptInstance._eWXo(funcName, par0, par1, par2, par3, par4, par5, par6, par7, par8);
    }

    /// <summary>
    /// Unity will not start a coroutine on an inactive GameObject, so while this one is inactive
    /// the request goes to Main.instance._M7Ww with this component, the name and the delay. Every
    /// _2HR6 overload below follows this pattern with one more argument.
    /// </summary>
    public void _2HR6(string strFuncName, float time = 0.0f)
    {
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(CallAfterDelay(strFuncName, time));
		}
		else
		{
			Main.instance._M7Ww(this, strFuncName, time);
		}
	}
    
    /// <summary>
    /// WaitForSeconds uses scaled time, so a time scale of zero holds the call indefinitely. If
    /// this GameObject is deactivated or destroyed before the wait ends, the coroutine stops and
    /// the call never happens.
    /// </summary>
    protected IEnumerator CallAfterDelay(string strFuncName, float time)
    {
        yield return new WaitForSeconds(time);
        // m_scriptInstance is read when the wait ends, not when the call was scheduled.
        m_scriptInstance._NLSW(strFuncName);
    }

    /// <summary>
    /// Time comes last here. _2HR6("f", 1.5f) resolves to the overload above and means a 1.5 s
    /// delay with no argument; to pass 1.5f as an argument, give the delay too: _2HR6("f", 1.5f,
    /// 0f).
    /// </summary>
    public void _2HR6(string funcName, object par0, float time)
    {
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(CallAfterDelay(funcName, par0, time));
		}
		else
		{
			Main.instance._M7Ww(this, funcName, par0, time);
		}
    }
    
    protected IEnumerator CallAfterDelay(string funcName, object par0, float time)
    {
        yield return new WaitForSeconds(time);
        m_scriptInstance._uudu(funcName, par0);
    }

    public void _2HR6(string funcName, object par0, object par1, float time)
    {
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(CallAfterDelay(funcName, par0, par1, time));
		}
		else
		{
			Main.instance._M7Ww(this, funcName, par0, par1, time);
		}
    }
    
    protected IEnumerator CallAfterDelay(string funcName, object par0, object par1, float time)
    {
        yield return new WaitForSeconds(time);
        m_scriptInstance._nRLm(funcName, par0, par1);
    }

    public void _2HR6(string funcName, object par0, object par1, object par2, float time)
    {
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(CallAfterDelay(funcName, par0, par1, par2, time));
		}
		else
		{
			Main.instance._M7Ww(this, funcName, par0, par1, par2, time);
		}
    }
    
    protected IEnumerator CallAfterDelay(string funcName, object par0, object par1, object par2, float time)
    {
        yield return new WaitForSeconds(time);
        m_scriptInstance._dfcI(funcName, par0, par1, par2);
    }

    public void _2HR6(string funcName, object par0, object par1, object par2, object par3, float time)
    {
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(CallAfterDelay(funcName, par0, par1, par2, par3, time));
		}
		else
		{
			Main.instance._M7Ww(this, funcName, par0, par1, par2, par3, time);
		}
    }
    
    protected IEnumerator CallAfterDelay(string funcName, object par0, object par1, object par2, object par3, float time)
    {
        yield return new WaitForSeconds(time);
        m_scriptInstance._uJ2i(funcName, par0, par1, par2, par3);
    }

    public void _2HR6(string funcName, object par0, object par1, object par2, object par3, object par4, float time)
    {
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(CallAfterDelay(funcName, par0, par1, par2, par3, par4, time));
		}
		else
		{
			Main.instance._M7Ww(this, funcName, par0, par1, par2, par3, par4, time);
		}
    }
    
    protected IEnumerator CallAfterDelay(string funcName, object par0, object par1, object par2, object par3, object par4, float time)
    {
        yield return new WaitForSeconds(time);
        m_scriptInstance._XyJc(funcName, par0, par1, par2, par3, par4);
    }

    public void _2HR6(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, float time)
    {
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(CallAfterDelay(funcName, par0, par1, par2, par3, par4, par5, time));
		}
		else
		{
			Main.instance._M7Ww(this, funcName, par0, par1, par2, par3, par4, par5, time);
		}
    }
    
    protected IEnumerator CallAfterDelay(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, float time)
    {
        yield return new WaitForSeconds(time);
        m_scriptInstance._uCqN(funcName, par0, par1, par2, par3, par4, par5);
    }

    public void _2HR6(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, object par6, float time)
    {
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(CallAfterDelay(funcName, par0, par1, par2, par3, par4, par5, par6, time));
		}
		else
		{
			Main.instance._M7Ww(this, funcName, par0, par1, par2, par3, par4, par5, par6, time);
		}
    }
    
    protected IEnumerator CallAfterDelay(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, object par6, float time)
    {
        yield return new WaitForSeconds(time);
        m_scriptInstance._B4fL(funcName, par0, par1, par2, par3, par4, par5, par6);
    }

    public void _2HR6(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, object par6, object par7, float time)
    {
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(CallAfterDelay(funcName, par0, par1, par2, par3, par4, par5, par6, par7, time));
		}
		else
		{
			Main.instance._M7Ww(this, funcName, par0, par1, par2, par3, par4, par5, par6, par7, time);
		}
    }
    
    protected IEnumerator CallAfterDelay(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, object par6, object par7, float time)
    {
        yield return new WaitForSeconds(time);
        m_scriptInstance._qpl5(funcName, par0, par1, par2, par3, par4, par5, par6, par7);
    }

    /// <summary>
    /// The nine-argument form is the largest; neither the delayed nor the immediate calls have an
    /// overload for more arguments.
    /// </summary>
    public void _2HR6(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, object par6, object par7, object par8, float time)
    {
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(CallAfterDelay(funcName, par0, par1, par2, par3, par4, par5, par6, par7, par8, time));
		}
		else
		{
			Main.instance._M7Ww(this, funcName, par0, par1, par2, par3, par4, par5, par6, par7, par8, time);
		}
    }
    
    protected IEnumerator CallAfterDelay(string funcName, object par0, object par1, object par2, object par3, object par4, object par5, object par6, object par7, object par8, float time)
    {
        yield return new WaitForSeconds(time);
        m_scriptInstance._eWXo(funcName, par0, par1, par2, par3, par4, par5, par6, par7, par8);
    }

	#endregion
	//NGUI inherits
	public void OnPress(bool isPressed)
	{
		// NGUI sends OnPress with true on press and false on release; both go to the script's
		// _mZv4.
		m_scriptInstance._mZv4 (isPressed);
	}
}
