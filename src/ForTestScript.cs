/*
 * Keeps a static pool of CSLE script environments, one per processor core, each loaded with the
 * same long list of host types paired with the names scripts use for them. Init replaces any
 * earlier host object with a fresh one that survives scene loads. That object's Start then clears
 * the shared envs list and refills it, passing every new environment through init before adding
 * it. NewEnv swaps one pooled environment for a freshly initialized one at the end of the list.
 * The two test methods run expression or class source through envs[0] and log failures, and
 * testClass toggles the static compileDone flag around its compile.
 */
using UnityEngine;
using System.Collections;
using CSLE;
using System;
using Dradenia.Math;
using Dradenia.Network;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Text;
using Spine;

/// <summary>
/// A Unity component whose state lives mostly in static fields, so the pool and flags outlive any
/// one instance. Only Init creates an instance here. The environments are built in Start, not in
/// Init, so the pool is ready only after Unity has started the new component.
/// </summary>
public class ForTestScript : MonoBehaviour
{
	
	/// <summary>
	/// The component last created by Init. Init uses it to queue the previous host object for
	/// destruction before making a new one, so repeated Init calls do not pile up host objects that
	/// survive scene loads.
	/// </summary>
	static ForTestScript instance=null;
	/// <summary>
	/// Set in Start to this component's GameObject. It stays null until the first host created by
	/// Init has had Start called. Init does not clear it, so after a second Init it keeps pointing
	/// at the old, destroyed object until the new host's Start runs.
	/// </summary>
	public static GameObject gGo=null;
	/// <summary>
	/// Shared by every instance and by the static methods. Start clears and refills it, and NewEnv
	/// removes and appends entries in place. Index 0 is the environment both test methods use, so
	/// any reordering by NewEnv changes which environment they run on.
	/// </summary>
	public static List<CLS_Environment>envs=new List<CLS_Environment>();
	/// <summary>
	/// Starts false and is only written by testClass, which sets it false on entry and true on
	/// exit. Until the first testClass call it reads false, even though nothing is compiling.
	/// </summary>
	public static bool compileDone=false;
	
	/// <summary>
	/// 100 is only the field initializer. Start overwrites it with the processor count before the
	/// loop reads it, so this value never decides the pool size.
	/// </summary>
	private int coreCount=100;
	
	
	/// <summary>
	/// Makes a new host object and component every time it is called, even when one already exists.
	/// The old object is destroyed, not reused, so its coroutines end with it. The pool itself is
	/// rebuilt later, by the new component's Start.
	/// </summary>
	public static void Init()
	{
		// Unity's Destroy takes effect at the end of the frame, so for the rest of this frame the
		// old object and the new one both exist. The instance field is cleared at once so it never
		// refers to the object being torn down.
		if (instance!=null) {
			Destroy(instance.gameObject);
			instance=null;
		}
		// DontDestroyOnLoad keeps the host object, and with it the component holding the pool,
		// alive across scene loads. Without it the pool would only last until the next scene
		// change, even though the static list would still hold the environments.
		GameObject go=new GameObject("ForTestScript");
		instance=go.AddComponent<ForTestScript>();
		DontDestroyOnLoad(go);
	}
	
	/// <summary>
	/// Unity calls this once, before the component's first Update. The pool is built here rather
	/// than inside Init, so right after Init returns envs still holds whatever the previous host
	/// left in it.
	/// </summary>
	void Start()
	{
		gGo = gameObject;

		// Sets the pool size to the number of logical processors Unity reports. For example, on a
		// device reporting 4, the loop below builds four environments, at indices 0 to 3.
		coreCount = SystemInfo.processorCount;
		// Drops the environments built by any earlier host before refilling. Without this, each
		// Init followed by Start would append another full set, and envs[0] would stay an
		// environment from the first host.
		envs.Clear();
		
		for(int i=0;i<coreCount;++i)
		{
			// Each environment gets its own ScriptLogger instance rather than sharing one.
			CLS_Environment env=new CLS_Environment(new ScriptLogger()); 
			// Registration happens before Add, so every entry in envs has already been passed
			// through init when it becomes visible in the list.
			init(env);
			envs.Add(env);
			
		}
	}

	
	/// <summary>
	/// Replaces one pooled environment with a freshly built one and returns the new one. The
	/// argument is only used to find what to remove.
	/// </summary>
	public static CLS_Environment NewEnv(CLS_Environment env)
	{
		// If the given environment is not in the list, null included, nothing is removed and the
		// pool grows by one.
		if (envs.Contains(env))
		{
			envs.Remove(env);
		}
		
		// Reassigning the parameter does not change the caller's variable. A caller must use the
		// return value to reach the new environment.
		env=new CLS_Environment(new ScriptLogger());
		init(env);
		// The new environment is appended, not put back in the old slot. For example, with envs
		// holding A, B, C, calling NewEnv(A) leaves B, C, D, so envs[0] is now B and every
		// remaining index shifts down by one.
		envs.Add(env);
		return env;
	}
	
	/// <summary>
	/// Hands the environment every host type scripts may use. Each call pairs a CLR type with the
	/// name string it is registered under. Every pooled environment runs this same list, so any
	/// pooled environment is set up with the same types as the others.
	/// </summary>
	private static void init(CLS_Environment env)
	{
		// Closed generic types are registered one by one, with their type arguments spelled out in
		// the name. The argument names follow the aliases given further down. For example,
		// NetDataObject is registered at the entry below under a name that differs from its CLR
		// name, and the pair name here reuses that alias.
		env.RegType( RegHelper_Type.MakeType(typeof(System.Collections.Generic.KeyValuePair<int,NetDataObject>),"System.Collections.Generic.KeyValuePair<int,_QM4u>") );
		env.RegType( RegHelper_Type.MakeType(typeof(System.Collections.Generic.KeyValuePair<int,DynamicObject>),"System.Collections.Generic.KeyValuePair<int,_hx4i>") );
		env.RegType( RegHelper_Type.MakeType(typeof(System.Collections.Generic.KeyValuePair<string,System.Collections.Hashtable>),"System.Collections.Generic.KeyValuePair<string,Hashtable>") );
		 
		 
		// Plain pairs over int and over string to token lists. The token-list pair matches the
		// element type of the file map that testClass hands to Project_Compile.
		env.RegType(RegHelper_Type.MakeType(typeof(System.Collections.Generic.KeyValuePair<int , int>),"System.Collections.Generic.KeyValuePair<int,int>"));
		env.RegType(RegHelper_Type.MakeType(typeof(System.Collections.Generic.KeyValuePair<string , System.Collections.Generic.IList<CSLE.Token>>),"System.Collections.Generic.KeyValuePair<string,IList<Token>>"));
		
		
		env.RegType(RegHelper_Type.MakeType(typeof(_qFlT),"_qFlT"));
		// Registers the threading and Spine runtime types, so script code can name them directly.
		env.RegType(RegHelper_Type.MakeType(typeof(Thread), "Thread"));
		
		env.RegType(RegHelper_Type.MakeType(typeof(TrackEntry), "TrackEntry"));
		env.RegType(RegHelper_Type.MakeType(typeof(Spine.AnimationState), "Spine.AnimationState"));
		env.RegType(RegHelper_Type.MakeType(typeof(AtlasAsset), "AtlasAsset"));

		

		// The Spine Unity components, plus an array form of SkeletonAnimation. An array type needs
		// its own entry beside its element type, a pattern repeated throughout this method.
		env.RegType(RegHelper_Type.MakeType(typeof(BoneFollower), "BoneFollower"));
		env.RegType(RegHelper_Type.MakeType(typeof(SkeletonUtility), "SkeletonUtility"));
		env.RegType(RegHelper_Type.MakeType(typeof(SkeletonUtilityBone), "SkeletonUtilityBone"));
		env.RegType(RegHelper_Type.MakeType(typeof(SkeletonRenderer), "SkeletonRenderer"));
		env.RegType(RegHelper_Type.MakeType(typeof(SkeletonAnimation), "SkeletonAnimation"));
		env.RegType(RegHelper_Type.MakeType(typeof(SkeletonAnimation[]), "SkeletonAnimation[]"));
		env.RegType(RegHelper_Type.MakeType(typeof(SkeletonAnimationColor), "SkeletonAnimationColor"));
		env.RegType(RegHelper_Type.MakeType(typeof(UserSystem), "UserSystem"));
		
		// Common Unity value and engine types. Static-only classes such as Time are registered the
		// same way as instantiable ones.
		env.RegType(RegHelper_Type.MakeType(typeof(System.Collections.ArrayList), "ArrayList"));
		env.RegType(RegHelper_Type.MakeType(typeof(UnityEngine.Vector2), "Vector2"));
		env.RegType(RegHelper_Type.MakeType(typeof(UnityEngine.Vector3), "Vector3"));
		env.RegType(RegHelper_Type.MakeType(typeof(UnityEngine.Vector4), "Vector4"));
		env.RegType(RegHelper_Type.MakeType(typeof(UnityEngine.Renderer), "Renderer"));
		env.RegType(RegHelper_Type.MakeType(typeof(UnityEngine.Time), "Time"));
		
		// Together with the ForTestScript entry further down, this lets script code name the
		// environment type and the type of the static envs list.
		env.RegType(RegHelper_Type.MakeType(typeof(CLS_Environment), "CLS_Environment"));
		env.RegType(RegHelper_Type.MakeType(typeof(List<CLS_Environment>), "List<CLS_Environment>"));
		env.RegType(RegHelper_Type.MakeType(typeof(Hashtable), "Hashtable"));
		
		
		// Maps the lowercase keyword object to System.Object. The Unity base class is registered
		// separately under its qualified name below, so the two stay apart.
		env.RegType(RegHelper_Type.MakeType(typeof(System.Object),"object"));
		// NetDataObject is registered under a name that differs from its CLR name. Script source
		// has to use the name string, not the class name. The same applies to the other entries
		// below whose name string differs from the type.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(NetDataObject)
				,"_QM4u"
				)
			);
		// Int-keyed dictionaries of several value types. Each closed form is its own entry, so a
		// dictionary with a value type not listed here has no entry of its own.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<int,NetDataObject>)
				,"Dictionary<int,_QM4u>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<int,DynamicObject>)
				,"Dictionary<int,_hx4i>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<int,DynScirptBehaviour>)
				,"Dictionary<int,DynScirptBehaviour>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<int,UnityEngine.GameObject>)
				,"Dictionary<int,GameObject>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<NetDataObject>)
				,"List<_QM4u>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(NetDataObject[])
				,"_QM4u[]"
				)
			);
		// Registered under its own name, as is, with list forms of the alias types following.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(_vgcq)
				,"_vgcq"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(DynamicObject)
				,"_hx4i"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<DynamicObject>)
				,"List<_hx4i>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(DynObjectDataType)
				,"DynObjectDataType"
				)
			);
		// Game-side manager and panel classes registered under their own names.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(BgTheadManager)
				,"BgTheadManager"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelDownloadAndLoading)
				,"PanelDownloadAndLoading"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelSelectLanguage)
				,"PanelSelectLanguage"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<string,System.Collections.Hashtable>)
				,"Dictionary<string,Hashtable>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<string,string>)
				,"Dictionary<string,string>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Logger)
				,"Logger"
				)
			);
		// The core Unity object hierarchy, from GameObject down through Component, Object and
		// Transform. Each base type needs its own entry for script code to name it.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.GameObject)
				,"GameObject"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Component)
				,"Component"
				)
			);
		// Given its qualified name because the plain word object is already paired with
		// System.Object above.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Object)
				,"UnityEngine.Object"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Transform)
				,"Transform"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIEventListener)
				,"UIEventListener"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<_vgcq>)
				,"List<_vgcq>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Behaviour)
				,"Behaviour"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(AnimationPerfabScript)
				,"AnimationPerfabScript"
				)
			);
		 
		// Character, buffer and file stream types along with the FileMode and FileAccess enums
		// that FileStream constructors take.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Char)
				,"char"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Buffer)
				,"Buffer"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.IO.FileStream)
				,"FileStream"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.IO.FileMode)
				,"FileMode"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.IO.FileAccess)
				,"FileAccess"
				)
			);
		// Registers this class itself, which with the CLS_Environment entries above lets script
		// code name this host class and, through it, its static fields.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ForTestScript)
				,"ForTestScript"
				)
			);
		// Math and network library types. Several use a name string different from the CLR type
		// name, and script source must use the name string.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Math._CZ6l)
				,"_CZ6l"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Math.PacketCipher)
				,"_VJgY"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Math.CRC)
				,"CRC"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(_vGqg)
				,"_vGqg"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Math.AHuffman)
				,"AHuffman"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.AudioSource)
				,"AudioSource"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.DayOfWeek)
				,"DayOfWeek"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.MiddleFilter)
				,"MiddleFilter"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.RPCNetMgr)
				,"_p2dJ"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.PacketBuff)
				,"PacketBuff"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.RPCHeader)
				,"RPCHeader"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.RPCContext)
				,"RPCContext"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.SessionID)
				,"SessionID"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.RPCNetID)
				,"RPCNetID"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.RPCMask)
				,"RPCMask"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.TcpManager)
				,"_CTcn"
				)
			);
		// TextAsset and its array form, each registered separately.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.TextAsset)
				,"TextAsset"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.TextAsset[])
				,"TextAsset[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(DiversePlatformPath)
				,"DiversePlatformPath"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(BratavanSDK)
				,"BratavanSDK"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(IAPApple)
				,"IAPApple"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(AnimationIgronTime)
				,"AnimationIgronTime"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.ScreenOrientation)
				,"ScreenOrientation"
				)
			);
		 
		// Multidimensional and one-dimensional arrays. The name string for each is stored exactly
		// as written here, spacing included.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(int[,])
				,"int [,]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(int[])
				,"int[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(string[])
				,"string[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Vector2[])
				,"Vector2[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Vector3[])
				,"Vector3[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(object[])
				,"object[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.AudioSource[])
				,"AudioSource[]"
				)
			);
		// List forms of Unity vectors. As with arrays, each element type gets its own closed list
		// entry.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<UnityEngine.Vector2>)
				,"List<Vector2>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<UnityEngine.Vector3>)
				,"List<Vector3>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Byte[])
				,"byte[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Char[])
				,"char[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<int>)
				,"List<int>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<UnityEngine.Vector3>)
				,"List<Vector3>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Single[])
				,"float[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Single[,])
				,"float [,]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<UnityEngine.GameObject>)
				,"List<GameObject>"
				)
			);
		// System.String is registered under both the capitalized and the keyword spelling, so
		// either name maps to the same type. List<string> below likewise appears under both
		// spellings.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.String)
				,"String"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.String)
				,"string"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<string>)
				,"List<String>"
				)
			);
		// Keyword aliases for primitive types are spelled out here because only the names
		// registered in this method are paired with types.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Boolean)
				,"bool"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.UInt16)
				,"UInt16"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<UInt16>)
				,"List<UInt16>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<string>)
				,"List<string>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<float>)
				,"List<float>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<bool>)
				,"List<bool>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<UnityEngine.Transform>)
				,"List<Transform>"
				)
			);
		// Int-keyed dictionaries whose values are primitives or lists of int.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<int,bool>)
				,"Dictionary<int,bool>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<int,int>)
				,"Dictionary<int,int>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<int,float>)
				,"Dictionary<int,float>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<int>>)
				,"Dictionary<int,List<int>>"
				)
			);
		// SortedDictionary forms mirroring several of the Dictionary entries above, each as its
		// own closed generic.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.SortedDictionary<int,NetDataObject>)
				,"SortedDictionary<int,_QM4u>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.SortedDictionary<int,DynamicObject>)
				,"SortedDictionary<int,_hx4i>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.SortedDictionary<int,int>)
				,"SortedDictionary<int,int>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.SortedDictionary<int,bool>)
				,"SortedDictionary<int,bool>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.SortedDictionary<int,float>)
				,"SortedDictionary<int,float>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.SortedDictionary<int,DynScirptBehaviour>)
				,"SortedDictionary<int,DynScirptBehaviour>"
				)
			);
		 
		 
		// CSLE's own parsing and compiling types. With IList<Token> and the string-to-token-list
		// dictionary, scripts can name the same kinds of objects that testClass builds and passes
		// to Project_Compile.
		env.RegType(RegHelper_Type.MakeType(
			typeof(CSLE.ICLS_Type)
			,"ICLS_Type"
			));
		env.RegType(RegHelper_Type.MakeType(
			typeof(CSLE.TokenType)
			,"TokenType"
			));
		env.RegType(RegHelper_Type.MakeType(
			typeof(CSLE.ICLS_TokenParser)
			,"ICLS_TokenParser"
			));
		env.RegType(RegHelper_Type.MakeType(
			typeof(CSLE.ICLS_Expression_Compiler)
			,"ICLS_Expression_Compiler"
			));
		env.RegType(RegHelper_Type.MakeType(
			typeof(CSLE.Token)
			,"Token"
			));
		env.RegType(RegHelper_Type.MakeType(
			typeof(System.Collections.Generic.IList<ICLS_Type>)
			,"IList<ICLS_Type>"
			));
		env.RegType(RegHelper_Type.MakeType(
			typeof(System.Collections.Generic.IList<Token>)
			,"IList<Token>"
			));
		env.RegType(RegHelper_Type.MakeType(
			typeof(System.Collections.Generic.Dictionary<string,System.Collections.Generic.IList<CSLE.Token>>)
			,"Dictionary<string,IList<Token>>"
			));
		// A SortedDictionary of int lists, matching the plain Dictionary form registered above.
		env.RegType(RegHelper_Type.MakeType(
			typeof(System.Collections.Generic.SortedDictionary<int , System.Collections.Generic.List<int>>)
			,"SortedDictionary<int,List<int>>"
			));
		 
		// Render-texture, effect and music components.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(RenderTextureRoot)
				,"RenderTextureRoot"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.RenderTexture)
				,"RenderTexture"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(LoadEffect)
				,"LoadEffect"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(MusicControl)
				,"MusicControl"
				)
			);
		// Input event types and the WWW request classes.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Event)
				,"Event"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.EventType)
				,"EventType"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.WWW)
				,"WWW"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.WWWForm)
				,"WWWForm"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Touch)
				,"Touch"
				)
			);
		// Sprite, shader, debug and audio types.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Sprite)
				,"Sprite"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Shader)
				,"Shader"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Debug)
				,"Debug"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.AudioClip)
				,"AudioClip"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.AudioListener)
				,"AudioListener"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.AsyncOperation)
				,"AsyncOperation"
				)
			);
		// Application and device information types along with the enums their members use, such as
		// RuntimePlatform and NetworkReachability.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Application)
				,"Application"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.RuntimePlatform)
				,"RuntimePlatform"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.SystemLanguage)
				,"SystemLanguage"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.NetworkReachability)
				,"NetworkReachability"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.SystemInfo)
				,"SystemInfo"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Quaternion)
				,"Quaternion"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.DateTime)
				,"DateTime"
				)
			);
		// The coroutine building blocks: IEnumerator, MonoBehaviour, the script behaviour class
		// and WaitForSeconds. Together they are the types a script needs to write an
		// enumerator-based routine for Unity.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.IEnumerator)
				,"IEnumerator"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.MonoBehaviour)
				,"MonoBehaviour"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(DynScirptBehaviour)
				,"DynScirptBehaviour"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.WaitForSeconds)
				,"WaitForSeconds"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Rect)
				,"Rect"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ParabolaScript)
				,"ParabolaScript"
				)
			);
		// Color and its array, screen, camera, preference storage and material types.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Color)
				,"Color"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Color[])
				,"Color[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Screen)
				,"Screen"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Camera)
				,"Camera"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.PlayerPrefs)
				,"PlayerPrefs"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Material)
				,"Material"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Material[])
				,"Material[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(playAnimSE)
				,"playAnimSE"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Matrix4x4)
				,"Matrix4x4"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Caching)
				,"Caching"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITextureEnableUV)
				,"UITextureEnableUV"
				)
			);
		// Texture classes with the format and wrap-mode enums used when creating or configuring
		// them.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Texture2D)
				,"Texture2D"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Texture3D)
				,"Texture3D"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Texture)
				,"Texture"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.TextureFormat)
				,"TextureFormat"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.TextureWrapMode)
				,"TextureWrapMode"
				)
			);
		// Nested types are registered with a dotted name, outer class first, as with these two
		// tweener enums.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITweener.Method)
				,"UITweener.Method"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITweener.Style)
				,"UITweener.Style"
				)
			);
		// NGUI widget types, each with array and list forms where scripts deal with several at
		// once.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIPanel)
				,"UIPanel"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIPanel[])
				,"UIPanel[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UILabel)
				,"UILabel"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UILabel[])
				,"UILabel[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.List<UILabel>)
				,"List<UILabel>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISprite)
				,"UISprite"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISlicedSprite)
				,"UISlicedSprite"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(List<UISprite>)
				,"List<UISprite>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITexture)
				,"UITexture"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITexture[])
				,"UITexture[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.List<UITexture>)
				,"List<UITexture>"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Resources)
				,"Resources"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIDrawCall)
				,"UIDrawCall"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIWidget)
				,"UIWidget"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UICheckbox)
				,"UICheckbox"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UICheckbox[])
				,"UICheckbox[]"
				)
			);
		// Tween components registered in pairs, the single type and its array form.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(IgnoreTimeScale)
				,"IgnoreTimeScale"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITweener)
				,"UITweener"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITweener[])
				,"UITweener[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenPosition)
				,"TweenPosition"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenScale)
				,"TweenScale"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenScale[])
				,"TweenScale[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenTransform)
				,"TweenTransform"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenTransform[])
				,"TweenTransform[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenVolume)
				,"TweenVolume"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenVolume[])
				,"TweenVolume[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenRotation)
				,"TweenRotation"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenRotation[])
				,"TweenRotation[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenAlpha)
				,"TweenAlpha"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenCirclePosition)
				,"TweenCirclePosition"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenCirclePosition[])
				,"TweenCirclePosition[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenActorAlpha)
				,"TweenActorAlpha"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenEulerAngle)
				,"TweenEulerAngle"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenEulerAngle[])
				,"TweenEulerAngle[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenPosition[])
				,"TweenPosition[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenAlpha[])
				,"TweenAlpha[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenFOV)
				,"TweenFOV"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenFOV[])
				,"TweenFOV[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenNumber)
				,"TweenNumber"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenNumber[])
				,"TweenNumber[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenFillAmount)
				,"TweenFillAmount"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenFillAmount[])
				,"TweenFillAmount[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenColor)
				,"TweenColor"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenColor[])
				,"TweenColor[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenScrollBar)
				,"TweenScrollBar"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenScrollBar[])
				,"TweenScrollBar[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(SpringPosition)
				,"SpringPosition"
				)
			);
		// Atlas types, including the nested Coordinates enum under its dotted name.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIAtlas)
				,"UIAtlas"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIAtlas.Coordinates)
				,"UIAtlas.Coordinates"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIInput)
				,"UIInput"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIGrid)
				,"UIGrid"
				)
			);
		// Further NGUI interaction components, interleaved with one game class.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(MiPush)
				,"MiPush"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISlider)
				,"UISlider"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIDraggablePanel)
				,"UIDraggablePanel"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonMessage)
				,"UIButtonMessage"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonMessageEx)
				,"UIButtonMessageEx"
				)
			);
		// Static NGUI helper class and Unity's Input class, registered like any other type.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(NGUITools)
				,"NGUITools"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Input)
				,"Input"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(SpringPanel)
				,"SpringPanel"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIScrollBar)
				,"UIScrollBar"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenOrthoSize)
				,"TweenOrthoSize"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenNumberSprite)
				,"TweenNumberSprite"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(TweenNumberSprite[])
				,"TweenNumberSprite[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISavedOption)
				,"UISavedOption"
				)
			);
		// The legacy Animation component, followed by the button behaviour components.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Animation)
				,"Animation"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonScale)
				,"UIButtonScale"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonSound)
				,"UIButtonSound"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonTween)
				,"UIButtonTween"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UICenterOnChild)
				,"UICenterOnChild"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIDragCamera)
				,"UIDragCamera"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIDraggableCamera)
				,"UIDraggableCamera"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIDragObject)
				,"UIDragObject"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIDragPanelContents)
				,"UIDragPanelContents"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIForwardEvents)
				,"UIForwardEvents"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIImageButton)
				,"UIImageButton"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIInputValidator)
				,"UIInputValidator"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIPanelAlpha)
				,"UIPanelAlpha"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIPopupList)
				,"UIPopupList"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISliderColors)
				,"UISliderColors"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISoundVolume)
				,"UISoundVolume"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITable)
				,"UITable"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonActivate)
				,"UIButtonActivate"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonColor)
				,"UIButtonColor"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonKeyBinding)
				,"UIButtonKeyBinding"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonKeys)
				,"UIButtonKeys"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonPlayAnimation)
				,"UIButtonPlayAnimation"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonPressColor)
				,"UIButtonPressColor"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIButtonRotation)
				,"UIButtonRotation"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ActiveAnimation)
				,"ActiveAnimation"
				)
			);
		// Enums from the AnimationOrTween namespace, registered with the namespace in the name
		// string.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(AnimationOrTween.Trigger)
				,"AnimationOrTween.Trigger"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(AnimationOrTween.Direction)
				,"AnimationOrTween.Direction"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(AnimationOrTween.EnableCondition)
				,"AnimationOrTween.EnableCondition"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(AnimationOrTween.DisableCondition)
				,"AnimationOrTween.DisableCondition"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(AnimationOrTween.Trigger)
				,"AnimationOrTween.Trigger"
				)
			);
		// Bitmap font and localization helpers.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(BMFont)
				,"BMFont"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(BMGlyph)
				,"BMGlyph"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(BMSymbol)
				,"BMSymbol"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ByteReader)
				,"ByteReader"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Localization)
				,"Localization"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(NGUIDebug)
				,"NGUIDebug"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(NGUIMath)
				,"NGUIMath"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIGeometry)
				,"UIGeometry"
				)
			);
		// Nested enum registered under its dotted name.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIWidget.Pivot)
				,"UIWidget.Pivot"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(AnimatedAlpha)
				,"AnimatedAlpha"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(AnimatedColor)
				,"AnimatedColor"
				)
			);
		// Another class whose name string differs from its CLR name. Scripts must use the name
		// string.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(JsonParser)
				,"_jWV9"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIAnchor)
				,"UIAnchor"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIAnchor.Side)
				,"UIAnchor.Side"
				)
			);
		// Camera event types, with nested classes registered under dotted names.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UICamera)
				,"UICamera"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UICamera.ClickNotification)
				,"UICamera.ClickNotification"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UICamera.MouseOrTouch)
				,"UICamera.MouseOrTouch"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIFont)
				,"UIFont"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIFont.Alignment)
				,"UIFont.Alignment"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIFont.SymbolStyle)
				,"UIFont.SymbolStyle"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIInput.KeyboardType)
				,"UIInput.KeyboardType"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIInputSaved)
				,"UIInputSaved"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UILabel.Effect)
				,"UILabel.Effect"
				)
			);
		// The Pivot enum belongs to UIWidget but is also registered under a UILabel-qualified
		// name, so scripts that write it either way get the same enum.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIWidget.Pivot)
				,"UILabel.Pivot"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UILocalize)
				,"UILocalize"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIOrthoCamera)
				,"UIOrthoCamera"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIPanel.DebugInfo)
				,"UIPanel.DebugInfo"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIRoot)
				,"UIRoot"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIRoot.Scaling)
				,"UIRoot.Scaling"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISprite.Type)
				,"UISprite.Type"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISprite.FillDirection)
				,"UISprite.FillDirection"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISpriteAnimation)
				,"UISpriteAnimation"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIStretch)
				,"UIStretch"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITextList)
				,"UITextList"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITextList.Style)
				,"UITextList.Style"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UITooltip)
				,"UITooltip"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIViewport)
				,"UIViewport"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(OneLoadingSkill)
				,"OneLoadingSkill"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(OneLoadingSkill[])
				,"OneLoadingSkill[]"
				)
			);
		// ResourceManager and one of its nested types, registered under its dotted name.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ResourceManager)
				,"ResourceManager"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ResourceManager._IAKv)
				,"ResourceManager._IAKv"
				)
			);
		// Game-level classes. GameData and DynScriptInstance below are registered under name
		// strings that differ from their CLR names.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Main)
				,"Main"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(GameData)
				,"_L4iz"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.NetGroup)
				,"NetGroup"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Dradenia.Network.NetObject)
				,"NetObject"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(_f5ff)
				,"_f5ff"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(_9O2G)
				,"_9O2G"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(DynScriptInstance)
				,"_sIQM"
				)
			);
		// PrimitiveType enum.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.PrimitiveType)
				,"PrimitiveType"
				)
			);
		// Delegate types use RegHelper_DeleAction instead of MakeType. The generic argument is the
		// parameter type paired with the delegate, here GameObject for the listener callback.
		env.RegType(new RegHelper_DeleAction<UnityEngine.GameObject>(
				typeof(UIEventListener.VoidDelegate)
				,"UIEventListener.VoidDelegate"
		));
		// UI manager and its nested panel-type enum.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIManager)
				,"UIManager"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIManager.PanelType)
				,"UIManager.PanelType"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISprite[])
				,"UISprite[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UIWidget[] )
				,"UIWidget[]"
				)
			);
		// Math helpers from both Unity and the base library, along with Convert.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Mathf)
				,"Mathf"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Math)
				,"Math"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Mesh)
				,"Mesh"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Convert)
				,"Convert"
				)
			);
		// The open generic definitions List<> and Dictionary<,> are registered under bare names,
		// separate from every closed form listed elsewhere in this method.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.List<>)
				,"List"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Transform[] )
				,"Transform[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(System.Collections.Generic.Dictionary<,>)
				,"Dictionary"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(DynScirptBehaviour[] )
				,"DynScirptBehaviour[]"
				)
			);
		// Panel layout helpers and collider types used by them.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(HidePopup)
				,"HidePopup"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.AssetBundle)
				,"AssetBundle"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelOffset)
				,"PanelOffset"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelDragScroll)
				,"PanelDragScroll"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(OneTipsBox)
				,"OneTipsBox"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(OneTipsTop)
				,"OneTipsTop"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.BoxCollider)
				,"BoxCollider"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.BoxCollider[] )
				,"BoxCollider[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelOffsetBoxCollider)
				,"PanelOffsetBoxCollider"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(OffsetScaleType)
				,"OffsetScaleType"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelOffsetDrag)
				,"PanelOffsetDrag"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelOffsetGrid)
				,"PanelOffsetGrid"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelOffsetSize)
				,"PanelOffsetSize"
				)
			);
		// Particle helpers, server list and tip components.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ParticleSystemScale)
				,"ParticleSystemScale"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ParticleSystemIgnoreTime)
				,"ParticleSystemIgnoreTime"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ServerList)
				,"ServerList"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ShowClickEffect)
				,"ShowClickEffect"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(ShowTips)
				,"ShowTips"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UISpriteAnimationIgnoreTime)
				,"UISpriteAnimationIgnoreTime"
				)
			);
		// Login and notification panel classes, with nested types under dotted names.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelConfrimUpdate)
				,"PanelConfrimUpdate"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelDownloadAndLoading)
				,"PanelDownloadAndLoading"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelSGLogin)
				,"PanelSGLogin"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelSGLogin.AssetContent)
				,"PanelSGLogin.AssetContent"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelSGHorseLight)
				,"PanelSGHorseLight"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelSGHorseLight.OneHorseLight)
				,"PanelSGHorseLight.OneHorseLight"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelSGWorldHorseLight)
				,"PanelSGWorldHorseLight"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(PanelUser)
				,"PanelUser"
				)
			);
		// Spine runtime data classes, registered with the Spine prefix in each name string.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.Animation)
				,"Spine.Animation"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.AnimationStateData)
				,"Spine.AnimationStateData"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.AttachmentType)
				,"Spine.AttachmentType"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.Event)
				,"Spine.Event"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.EventData)
				,"Spine.EventData"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.Bone)
				,"Spine.Bone"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.EventData)
				,"Spine.EventData"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.Format)
				,"Spine.Format"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.Skeleton)
				,"Spine.Skeleton"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.Slot)
				,"Spine.Slot"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.SlotData)
				,"Spine.SlotData"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.Skin)
				,"Spine.Skin"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(Spine.SkeletonData)
				,"Spine.SkeletonData"
				)
			);
		// Panel switching class and its nested types.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(SwitchPanel)
				,"SwitchPanel"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(SwitchPanel.MoveEff)
				,"SwitchPanel.MoveEff"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(SwitchPanel.parentTransform)
				,"SwitchPanel.parentTransform"
				)
			);
		// Both particle APIs are registered: ParticleSystem and its renderer, and the older
		// Particle, ParticleEmitter and ParticleRenderer types.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.ParticleSystem)
				,"ParticleSystem"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.ParticleSystem[] )
				,"ParticleSystem[]"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Particle)
				,"Particle"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.ParticleRenderer)
				,"ParticleRenderer"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.ParticleEmitter)
				,"ParticleEmitter"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.ParticleRenderMode)
				,"ParticleRenderMode"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.ParticleSystemRenderer)
				,"ParticleSystemRenderer"
				)
			);
		// Ray and raycast result types in their 3D and 2D forms.
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Ray)
				,"Ray"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.Ray2D)
				,"Ray2D"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.RaycastHit)
				,"RaycastHit"
				)
			);
		env.RegType(	RegHelper_Type.MakeType(
				typeof(UnityEngine.RaycastHit2D)
				,"RaycastHit2D"
				)
			);
		// The Spine start/end callback is paired with Int32 as its parameter type, following the
		// same pattern as the listener delegate above.
		env.RegType(new RegHelper_DeleAction<System.Int32>(
				typeof(Spine.AnimationState.StartEndDelegate)
				,"Spine.AnimationState.StartEndDelegate"
		));
		// The tween-finished callback is paired with UITweener and the submit callback with
		// String.
		env.RegType(new RegHelper_DeleAction<UITweener>(
				typeof(UITweener.OnFinished)
				,"UITweener.OnFinished"
		));
		env.RegType(new RegHelper_DeleAction<System.String>(
				typeof(UIInput.OnSubmit)
				,"UIInput.OnSubmit"
		));
		// The non-generic RegHelper_DeleAction form is used for delegates paired with no parameter
		// type, as for these panel and message-box callbacks.
		env.RegType(new RegHelper_DeleAction(
				typeof(UIPanel.OnChangeDelegate)
				,"UIPanel.OnChangeDelegate"
		));
		env.RegType(new RegHelper_DeleAction(
				typeof(MessageBox2.OnConfirm)
				,"MessageBox2.OnConfirm"
		));
		env.RegType(new RegHelper_DeleAction(
				typeof(MessageBox2.OnCancel)
				,"MessageBox2.OnCancel"
		));
		env.RegType(new RegHelper_DeleAction(
				typeof(MessageBox.OnPopupConfirm)
				,"MessageBox.OnPopupConfirm"
		));
		// One delegate type is registered for each event payload shape: int, float, bool, string,
		// lists, maps, none and DynamicObject. Scripts can hook only the shapes listed here.
		env.RegType(new RegHelper_DeleAction<System.Int32>(
				typeof(DynScirptBehaviour.OnEvenInt)
				,"DynScirptBehaviour.OnEvenInt"
		));
		env.RegType(new RegHelper_DeleAction<System.Single>(
				typeof(DynScirptBehaviour.OnEvenFloat)
				,"DynScirptBehaviour.OnEvenFloat"
		));
		env.RegType(new RegHelper_DeleAction<System.Boolean>(
				typeof(DynScirptBehaviour.OnEvenBool)
				,"DynScirptBehaviour.OnEvenBool"
		));
		env.RegType(new RegHelper_DeleAction<System.String>(
				typeof(DynScirptBehaviour.OnEvenString)
				,"DynScirptBehaviour.OnEvenString"
		));
		env.RegType(new RegHelper_DeleAction<List<System.Int32>>(
				typeof(DynScirptBehaviour.OnEvenIntList)
				,"DynScirptBehaviour.OnEvenIntList"
		));
		env.RegType(new RegHelper_DeleAction<List<System.String>>(
				typeof(DynScirptBehaviour.OnEvenStringList)
				,"DynScirptBehaviour.OnEvenStringList"
		));
		env.RegType(new RegHelper_DeleAction<Dictionary<System.Int32,System.Int32>>(
				typeof(DynScirptBehaviour.OnEvenIntMap)
				,"DynScirptBehaviour.OnEvenIntMap"
		));
		env.RegType(new RegHelper_DeleAction<Dictionary<System.String,System.String>>(
				typeof(DynScirptBehaviour.OnEvenStringMap)
				,"DynScirptBehaviour.OnEvenStringMap"
		));
		env.RegType(new RegHelper_DeleAction(
				typeof(DynScirptBehaviour.OnEvenVoid)
				,"DynScirptBehaviour.OnEvenVoid"
		));
		// The last event shape pairs the callback with DynamicObject, the class registered earlier
		// under an alias name.
		env.RegType(new RegHelper_DeleAction<DynamicObject>(
				typeof(DynScirptBehaviour.OnEvenDynObject)
				,"DynScirptBehaviour.OnEvenDynObject"
		));
 

        
    }


    /// <summary>
    /// Starts the coroutine on this component, so it stops if this host object is destroyed, for
    /// example by a later Init call.
    /// </summary>
    void DebugAssetBundle(AssetBundle assetBundle)
    {
        StartCoroutine(ForDebugAssetBundle(assetBundle));
    }
	/// <summary>
	/// Waits one second of Unity's scaled game time, then finishes.
	/// </summary>
	protected IEnumerator ForDebugAssetBundle(AssetBundle assetBundle)
	{
		
		yield return new WaitForSeconds(1);
		
	}
	
	
	
	
	
	#region test
	/// <summary>
	/// Parses, compiles and runs one expression in envs[0], throwing away the computed value. Only
	/// side effects and exceptions matter. The content is made before the try so the catch can dump
	/// its variables and stack. Because of that, an empty pool makes the envs[0] access throw
	/// outside the try, so that exception is not caught and logged here.
	/// </summary>
	public void testExpression(String exp)
	{
		CLS_Content ct= envs[0].CreateContent();
		try
		{	
			// Source goes through two steps in order: text to tokens, then tokens to an expression
			// tree. Any failure in either step lands in the catch below.
			var parsed=envs[0].ParserToken(exp);
			ICLS_Expression expr=envs[0].Expr_CompilerToken(parsed);
			// Variables the expression creates live in ct, which is discarded when the method
			// returns, so nothing carries over between calls.
			expr.ComputeValue(ct);
			
		}
		catch(Exception e)
		{
			// The log entry joins the value dump, the stack dump and the exception text with no
			// separators, in that order.
			string tvl=ct.DumpValue();
			string tstack=ct.DumpStack(null);
			string str=e.ToString();
			Debug.LogError(tvl+tstack+str);
		}
	}
	
	
	/// <summary>
	/// Compiles one source text as a single-file project in envs[0]. It runs synchronously on the
	/// calling thread, so the flag below reads false only while this method is executing.
	/// </summary>
	public void testClass(String exp)
	{


		compileDone = false;
		try
		{
			// Maps a file name to its token list. This is the same dictionary shape registered for
			// scripts in init.
			Dictionary<string,IList<Token>> argv=new Dictionary<string, IList<Token>>();
			
			// The text is tokenized here, before it is added to the file map, so a tokenizer
			// exception skips the compile but is logged, and still ends with compileDone set to true.
			var parsed=envs[0].tokenParser.Parse(exp);

			
			// The file name is fixed. Since the dictionary is new on every call, Add never meets
			// an existing key.
			argv.Add("testClass",parsed);
			// Only envs[0] receives this source. The other pooled environments are not given it by
			// this method.
			envs[0].Project_Compile(argv, false);
			
		}
		catch(Exception e)
		{
			// Only the exception text is logged, since no content exists to dump.
			Debug.LogError(e.ToString());
		}
		// compileDone is set back to true even when compilation threw, after the error is logged.
		// A caller polling this flag learns only that the attempt has ended, not that it succeeded.
		compileDone = true;
		
	}
	#endregion
}
