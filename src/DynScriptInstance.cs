/*
 * Wraps one object of a script class run by the CSLE interpreter so host code can drive it. The
 * constructor searches ForTestScript.envs for the script type by name, with a second name as
 * fallback, and creates a content from the environment that has it. It then defines the
 * behaviour's UI lists in that content, constructs the instance, and copies the lists, the
 * GameObject and the behaviour into the instance's members. The forwarding methods call script
 * member functions through scriptType.function.MemberCall with that content and instance, and most
 * skip the call when the script lacks the method. ScriptLogger sends interpreter warnings and
 * errors to the Unity console and drops ordinary log messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CSLE;


public class DynScriptInstance : IDynScriptInstance
{
    /// <summary>
    /// Script class found by the constructor. Every method dereferences it, so all of them need the
    /// constructor's lookup to have succeeded.
    /// </summary>
    CSLE.ICLS_Type scriptType;
    /// <summary>
    /// Script-side object created by scriptType.function.New. The gameObject and _kXxW properties
    /// keep their values in its member table.
    /// </summary>
    CSLE.SInstance instance;

    public DynScriptInstance(string typeName, DynScirptBehaviour behaviour)
    {
        // Environments are searched in enumeration order and the first one that knows typeName
        // wins. The content is created from that same environment, so the type and the content
        // always come from one environment.
        foreach (CLS_Environment env in ForTestScript.envs)
        {
            scriptType = env.GetTypeByKeywordQuiet(typeName);
            if (scriptType != null)
            {
                ࣇ = env.CreateContent();
                break;
            }
        }
        if (scriptType == null)
        {
            // Fallback: the name returned by Main._8kry._LD3z for typeName goes through the same
            // first-match search. A null or empty result skips the second search.
            string name = Main._8kry._LD3z("ST_SpecialPrefabAndCS", typeName, "dst");
            if (!string.IsNullOrEmpty(name))
            {
                foreach (CLS_Environment env in ForTestScript.envs)
                {
                    scriptType = env.GetTypeByKeywordQuiet(name);
                    if (scriptType != null)
                    {
                        ࣇ = env.CreateContent();
                        break;
                    }
                }
            }
            // If neither name resolves, construction ends here, with a log only when
            // behaviour._czDb is true. The instance and the content stay unset, and gameObject and
            // _kXxW are never written.
            if (scriptType == null)
            {
                if(behaviour._czDb)
                    Logger.LogError("Type:" + typeName);
                return;
            }
        }

        // Each non-null list from the behaviour is defined as a variable in the content before New
        // runs, under the name of the matching script member. Null lists are left undefined.
        if (behaviour.sprites != null)
        {
            ࣇ.DefineAndSet("_pQ6g", typeof(List<UISprite>), behaviour.sprites);
        }
        if (behaviour.labels != null)
        {
            ࣇ.DefineAndSet("_Ww0T", typeof(List<UILabel>), behaviour.labels);
        }
        if (behaviour.texs != null)
        {
            ࣇ.DefineAndSet("_pGYX", typeof(List<UITexture>), behaviour.texs);
        }
        if (behaviour.grids != null)
        {
            ࣇ.DefineAndSet("_PnZn", typeof(List<UIGrid>), behaviour.grids);
        }
        if (behaviour.gameObjects != null)
        {
            ࣇ.DefineAndSet("_zJIX", typeof(List<GameObject>), behaviour.gameObjects);
        }

        // New gets no constructor arguments and its result is cast to SInstance. The content's
        // CallType and CallThis are then pointed at that instance, and every later member call
        // uses this content.
        instance = scriptType.function.New(ࣇ, null).value as CSLE.SInstance;
        ࣇ.CallType = instance.type;
        ࣇ.CallThis = instance;
        // The same non-null lists are also stored in the instance's own members of the same names.
        // The script object therefore holds them directly, apart from the content variables.
        if (behaviour.sprites != null)
        {
            instance.member["_pQ6g"].value = behaviour.sprites;
        }
        if (behaviour.labels != null)
        {
            instance.member["_Ww0T"].value = behaviour.labels;
        }
        if (behaviour.texs != null)
        {
            instance.member["_pGYX"].value = behaviour.texs;
        }
        if (behaviour.grids != null)
        {
            instance.member["_PnZn"].value = behaviour.grids;
        }
        if (behaviour.gameObjects != null)
        {
            instance.member["_zJIX"].value = behaviour.gameObjects;
        }

        // Both assignments go through the property setters below, so they land in the script
        // instance's members, not in C# fields. They must therefore come after instance is
        // created.
        this.gameObject = behaviour.gameObject;
        this._kXxW = behaviour;
    }
    /// <summary>
    /// Reads and writes pass straight through to the instance's gameObject member. The getter
    /// yields null when the stored value is not a GameObject.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UnityEngine.GameObject gameObject
    {
        get
        {
            return instance.member["gameObject"].value as UnityEngine.GameObject;
        }
        set
        {
            instance.member["gameObject"].value = value;
        }
    }
    /// <summary>
    /// Same pass-through as gameObject, stored in the instance's _kXxW member and cast back to
    /// DynScirptBehaviour on read.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public DynScirptBehaviour _kXxW
    {
        get
        {
            return instance.member["_kXxW"].value as DynScirptBehaviour;
        }
        set
        {
            instance.member["_kXxW"].value = value;
        }
    }

    /// <summary>
    /// The list properties _pQ6g through _zJIX are backed by plain C# fields that the constructor
    /// never assigns. They stay null until set through the property and are separate from the
    /// script members with the same names.
    /// </summary>
    List<UISprite> sprites;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public List<UISprite> _pQ6g
    {
        get
        {
            return sprites;
        }
        set
        {
            sprites = value;
        }
    }

    List<UILabel> labels;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public List<UILabel> _Ww0T
    {
        get
        {
            return labels;
        }
        set
        {
            labels = value;
        }
    }

    List<UITexture> textures;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public List<UITexture> _pGYX
    {
        get
        {
            return textures;
        }
        set
        {
            textures = value;
        }
    }

    List<UIGrid> grids;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public List<UIGrid> _PnZn
    {
        get
        {
            return grids;
        }
        set
        {
            grids = value;
        }
    }

    List<UnityEngine.GameObject> gameObjects;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public List<UnityEngine.GameObject> _zJIX
    {
        get
        {
            return gameObjects;
        }
        set
        {
            gameObjects = value;
        }
    }
    #region 函数

    /// <summary>
    /// Execution content created from the environment that supplied scriptType. Every member call
    /// below passes it together with instance.
    /// </summary>
    public CSLE.CLS_Content ࣇ;
    /// <summary>
    /// Parameterless forwarders like this one check hasMemberCall first. A script without the
    /// method is skipped silently, and nothing is reported back.
    /// </summary>
    public void _wDWi()
    {
        if (scriptType.function.hasMemberCall("_wDWi"))
            scriptType.function.MemberCall(ࣇ, instance, "_wDWi", null);
    }
    public void _sWY2()
    {
        if (scriptType.function.hasMemberCall("_sWY2"))
            scriptType.function.MemberCall(ࣇ, instance, "_sWY2", null);
    }
    public void _1Ayc()
    {
        if (scriptType.function.hasMemberCall("_1Ayc"))
            scriptType.function.MemberCall(ࣇ, instance, "_1Ayc", null);
    }
    /// <summary>
    /// Forwards to any parameterless member the caller names. It behaves the same as the
    /// string-only _NLSW overload.
    /// </summary>
    public void _qi6M(string methodName)
    {
        if (scriptType.function.hasMemberCall(methodName))
            scriptType.function.MemberCall(ࣇ, instance, methodName, null);
    }
    /// <summary>
    /// The argument is tagged with its real type, Vector2. For example, (3, 4) reaches the script
    /// as a one-element list holding one Vector2 value.
    /// </summary>
    public void _Xzhg(UnityEngine.Vector2 value)
    {
        if (scriptType.function.hasMemberCall("_Xzhg"))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(UnityEngine.Vector2), value));
            scriptType.function.MemberCall(ࣇ, instance, "_Xzhg", ps);
        }
    }
    public void _ZXR4()
    {
        if (scriptType.function.hasMemberCall("_ZXR4"))
            scriptType.function.MemberCall(ࣇ, instance, "_ZXR4", null);
    }
    /// <summary>
    /// deltaTime is tagged as float. A frame time of 0.016f, for example, becomes a one-element
    /// parameter list with that value.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (scriptType.function.hasMemberCall("Update"))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(float), deltaTime));
            scriptType.function.MemberCall(ࣇ, instance, "Update", ps);
        }
    }
    public void _NLSW(string methodName)
    {
        if (scriptType.function.hasMemberCall(methodName))
            scriptType.function.MemberCall(ࣇ, instance, methodName, null);
    }
    /// <summary>
    /// The generic forwarders _uudu through _eWXo build a list of one to nine arguments in call
    /// order, each tagged as object whatever its runtime type. Null arguments are added too, so the
    /// list length always equals the overload's argument count.
    /// </summary>
    public void _uudu(string methodName, object arg1)
    {
        if (scriptType.function.hasMemberCall(methodName))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(object), arg1));
            scriptType.function.MemberCall(ࣇ, instance, methodName, ps);
        }
    }
    /// <summary>
    /// Two arguments: arg1 becomes the script's first parameter and arg2 its second.
    /// </summary>
    public void _nRLm(string methodName, object arg1, object arg2)
    {
        if (scriptType.function.hasMemberCall(methodName))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(object), arg1));
            ps.Add(new CLS_Content.Value(typeof(object), arg2));
            scriptType.function.MemberCall(ࣇ, instance, methodName, ps);
        }
    }
    /// <summary>
    /// Three object-tagged arguments, kept in the order given.
    /// </summary>
    public void _dfcI(string methodName, object arg1, object arg2, object arg3)
    {
        if (scriptType.function.hasMemberCall(methodName))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(object), arg1));
            ps.Add(new CLS_Content.Value(typeof(object), arg2));
            ps.Add(new CLS_Content.Value(typeof(object), arg3));
            scriptType.function.MemberCall(ࣇ, instance, methodName, ps);
        }
    }
    public void _uJ2i(string methodName, object arg1, object arg2, object arg3, object arg4)
    {
        if (scriptType.function.hasMemberCall(methodName))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(object), arg1));
            ps.Add(new CLS_Content.Value(typeof(object), arg2));
            ps.Add(new CLS_Content.Value(typeof(object), arg3));
            ps.Add(new CLS_Content.Value(typeof(object), arg4));
            scriptType.function.MemberCall(ࣇ, instance, methodName, ps);
        }
    }
    /// <summary>
    /// Five arguments, otherwise the same scheme as the shorter overloads.
    /// </summary>
    public void _XyJc(string methodName, object arg1, object arg2, object arg3, object arg4, object arg5)
    {
        if (scriptType.function.hasMemberCall(methodName))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(object), arg1));
            ps.Add(new CLS_Content.Value(typeof(object), arg2));
            ps.Add(new CLS_Content.Value(typeof(object), arg3));
            ps.Add(new CLS_Content.Value(typeof(object), arg4));
            ps.Add(new CLS_Content.Value(typeof(object), arg5));
            scriptType.function.MemberCall(ࣇ, instance, methodName, ps);
        }
    }
    public void _uCqN(string methodName, object arg1, object arg2, object arg3, object arg4, object arg5, object arg6)
    {
        if (scriptType.function.hasMemberCall(methodName))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(object), arg1));
            ps.Add(new CLS_Content.Value(typeof(object), arg2));
            ps.Add(new CLS_Content.Value(typeof(object), arg3));
            ps.Add(new CLS_Content.Value(typeof(object), arg4));
            ps.Add(new CLS_Content.Value(typeof(object), arg5));
            ps.Add(new CLS_Content.Value(typeof(object), arg6));
            scriptType.function.MemberCall(ࣇ, instance, methodName, ps);
        }
    }
    public void _B4fL(string methodName, object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7)
    {
        if (scriptType.function.hasMemberCall(methodName))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(object), arg1));
            ps.Add(new CLS_Content.Value(typeof(object), arg2));
            ps.Add(new CLS_Content.Value(typeof(object), arg3));
            ps.Add(new CLS_Content.Value(typeof(object), arg4));
            ps.Add(new CLS_Content.Value(typeof(object), arg5));
            ps.Add(new CLS_Content.Value(typeof(object), arg6));
            ps.Add(new CLS_Content.Value(typeof(object), arg7));
            scriptType.function.MemberCall(ࣇ, instance, methodName, ps);
        }
    }
    public void _qpl5(string methodName, object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7, object arg8)
    {
        if (scriptType.function.hasMemberCall(methodName))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(object), arg1));
            ps.Add(new CLS_Content.Value(typeof(object), arg2));
            ps.Add(new CLS_Content.Value(typeof(object), arg3));
            ps.Add(new CLS_Content.Value(typeof(object), arg4));
            ps.Add(new CLS_Content.Value(typeof(object), arg5));
            ps.Add(new CLS_Content.Value(typeof(object), arg6));
            ps.Add(new CLS_Content.Value(typeof(object), arg7));
            ps.Add(new CLS_Content.Value(typeof(object), arg8));
            scriptType.function.MemberCall(ࣇ, instance, methodName, ps);
        }
    }
    /// <summary>
    /// Nine arguments, the largest fixed-arity forwarder shown. Longer calls need the list-taking
    /// _NLSW overload.
    /// </summary>
    public void _eWXo(string methodName, object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7, object arg8, object arg9)
    {
        if (scriptType.function.hasMemberCall(methodName))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(object), arg1));
            ps.Add(new CLS_Content.Value(typeof(object), arg2));
            ps.Add(new CLS_Content.Value(typeof(object), arg3));
            ps.Add(new CLS_Content.Value(typeof(object), arg4));
            ps.Add(new CLS_Content.Value(typeof(object), arg5));
            ps.Add(new CLS_Content.Value(typeof(object), arg6));
            ps.Add(new CLS_Content.Value(typeof(object), arg7));
            ps.Add(new CLS_Content.Value(typeof(object), arg8));
            ps.Add(new CLS_Content.Value(typeof(object), arg9));
            scriptType.function.MemberCall(ࣇ, instance, methodName, ps);
        }
    }
    /// <summary>
    /// Lets the caller pass a prebuilt parameter list, which may be null, and returns what
    /// MemberCall returns. When the script lacks the method the result is null.
    /// </summary>
    public CLS_Content.Value _NLSW(string methodName, List<CLS_Content.Value> parameters)
    {
        if (scriptType.function.hasMemberCall(methodName))
        {
            return scriptType.function.MemberCall(ࣇ, instance, methodName, parameters);
        }
        return null;
    }
    /// <summary>
    /// flag is tagged as bool, so the script receives a typed boolean parameter.
    /// </summary>
    public void _mZv4(bool flag)
    {
        if (scriptType.function.hasMemberCall("_mZv4"))
        {
            List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
            ps.Add(new CLS_Content.Value(typeof(bool), flag));
            scriptType.function.MemberCall(ࣇ, instance, "_mZv4", ps);
        }
    }
    /// <summary>
    /// Another parameterless forwarder, skipped when the script has no _zuF0.
    /// </summary>
    public void _zuF0()
    {
        if (scriptType.function.hasMemberCall("_zuF0"))
            scriptType.function.MemberCall(ࣇ, instance, "_zuF0", null);
    }
    /// <summary>
    /// Unlike the other forwarders, this one has no hasMemberCall check, so MemberCall runs even
    /// when the script does not define _ny8d. The table is tagged as Hashtable.
    /// </summary>
    public void _ny8d(Hashtable table)
    {
        List<CLS_Content.Value> ps = new List<CLS_Content.Value>();
        ps.Add(new CLS_Content.Value(typeof(Hashtable), table));
        scriptType.function.MemberCall(ࣇ, instance, "_ny8d", ps);
    }
    #endregion
}
/// <summary>
/// Implements CSLE.ICLS_Logger by mapping the interpreter's three severities onto the Unity
/// console.
/// </summary>
[System.Reflection.ObfuscationAttribute(Exclude = true)]
class ScriptLogger : CSLE.ICLS_Logger
{
    /// <summary>
    /// Ordinary messages are discarded.
    /// </summary>
    public void Log(string str)
    {
      
    }

    /// <summary>
    /// Errors are written with Debug.LogError, so they appear at error severity in the Unity
    /// console.
    /// </summary>
    public void Log_Error(string str)
    {
        Debug.LogError(str);
    }

    /// <summary>
    /// Warnings use Debug.LogWarning, keeping the same severity in the console.
    /// </summary>
    public void Log_Warn(string str)
    {
        Debug.LogWarning(str);
    }
}
