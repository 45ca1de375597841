/*
 * Checks the script runtime from the outside: compiling sources into the per-core environments of
 * ForTestScript, DynScirptBehaviour panels hosting a script class, named and delayed calls, script
 * threads, and the NetDataObject and DynamicObject stores. Each test gets a freshly started Login
 * scene from its constructor and records every log line from then on. Scripts report what happened
 * by logging lines that begin with "note ", and Notes() reads that ordered trace back so a test
 * can compare it with the expected sequence. Compile is synchronous: a test can read the compiled
 * type right after the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CSLE;
using UnityEngine;
using Xunit;

/// <summary>
/// Sharing the "Engine" collection with StartTests keeps these tests from running alongside ones
/// that touch the same process-wide world.
/// </summary>
[Collection("Engine")]
public class ScriptTests : IDisposable
{
    // A panel script as the game's scripts write one: the members DynScirptBehaviour hands over,
    // the forwarded messages and named calls. Each call it receives is logged as "script ...".
    const string PanelScript = @"
class ScriptTestPanel
{
    public GameObject gameObject;
    public DynScirptBehaviour _kXxW;
    public List<UISprite> _pQ6g;
    public List<UILabel> _Ww0T;
    public List<UITexture> _pGYX;
    public List<UIGrid> _PnZn;
    public List<GameObject> _zJIX;
    int tries;

    void Note(string s) { Debug.Log(""note "" + s); }
    ScriptTestPanel() { Note(""new""); }
    void _ZXR4() { Note(""start "" + gameObject.name + "" "" + (_kXxW.gameObject == gameObject)); }
    void _wDWi() { Note(""enable""); }
    void _sWY2() { Note(""disable""); }
    void _zuF0() { Note(""destroy""); }
    void Update(float t) { Note(""update""); }
    void _1Ayc() { Note(""click""); }
    void _mZv4(bool down) { Note(""press "" + down); }
    void _Xzhg(Vector2 d) { Note(""drag "" + d.x); }
    void Lists() { Note(""lists "" + _pQ6g[0].name + _Ww0T[0].name + _pGYX.Count + _PnZn.Count + _zJIX.Count); }
    void Keep()
    {
        _kXxW._46Qc(""o"", gameObject); _kXxW._asYv(""i"", 1); _kXxW._asYv(""i"", 2);
        _kXxW._BZDG(""s"", ""x""); _kXxW._WMjQ(""f"", 1.5f); _kXxW._MSLO(""b"", true);
    }
    void Show()
    {
        Note(""store "" + (_kXxW._401g(""o"") == gameObject) + _kXxW._KQ0G(""i"") + _kXxW._nRWe(""s"") + _kXxW._NrRx(""f"") + _kXxW._kzcE(""b"")
            + "" "" + _kXxW._KQ0G(""no"", 7) + _kXxW._nRWe(""no"", ""d"") + _kXxW._NrRx(""no"") + _kXxW._kzcE(""no"") + (_kXxW._401g(""no"") == null));
    }
    void Run(object fails, object count, object sleep)
    {
        DynScriptThread t = new DynScriptThread();
        t.iCount = (int)count;
        t.doValue = new DynamicObject();
        t.doValue.SetInt(""sleep"", (int)sleep);
        t.onEvenDynObject += d => { if (++tries <= (int)fails) throw new Exception(""try "" + tries); };
        Thread th = DynScriptThread.NewThread(t);
        _kXxW._46Qc(""thread"", t);
        _kXxW._46Qc(""th"", th);
        th.Start();
    }
    void Call() { Note(""call""); }
    void Call(object a) { Note(""call "" + a); }
    void Call(object a, object b) { Note(""call "" + a + b); }
    void Call(object a, object b, object c) { Note(""call "" + a + b + c); }
    void Call(object a, object b, object c, object d) { Note(""call "" + a + b + c + d); }
    void Call(object a, object b, object c, object d, object e) { Note(""call "" + a + b + c + d + e); }
    void Call(object a, object b, object c, object d, object e, object f) { Note(""call "" + a + b + c + d + e + f); }
    void Call(object a, object b, object c, object d, object e, object f, object g) { Note(""call "" + a + b + c + d + e + f + g); }
    void Call(object a, object b, object c, object d, object e, object f, object g, object h) { Note(""call "" + a + b + c + d + e + f + g + h); }
    void Call(object a, object b, object c, object d, object e, object f, object g, object h, object i) { Note(""call "" + a + b + c + d + e + f + g + h + i); }
}
";

    // The network script that DynScirptBehaviour._intF drives (prefab ProcessNetwork).
    const string NetworkScript = @"
class ProcessNetwork
{
    public GameObject gameObject;
    public DynScirptBehaviour _kXxW;
    void _ny8d(Hashtable reply) { Debug.Log(""note reply "" + reply[""id""]); }
    void OnEnterMainSence(float rate) { Debug.Log(""note rate "" + rate); }
}
";

    /// <summary>
    /// Filled by the static log event, which can also fire on a script thread
    /// (ScriptThreadRetriesThenIsDone); Notes, ClearLog and OnLog take the lock for that reason.
    /// </summary>
    readonly List<string> log = new List<string>();

    /// <summary>
    /// xUnit builds one instance per test, so each test starts a new world and an empty log;
    /// subscribing after StartLogin leaves the first two boot frames out of the log.
    /// </summary>
    public ScriptTests()
    {
        Engine.StartLogin();
        Application.logMessageReceived += OnLog;
    }

    /// <summary>
    /// logMessageReceived is static, so without this a finished test's handler would keep filling
    /// its old list during later tests.
    /// </summary>
    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
    }

    void OnLog(string text, string stack, LogType type)
    {
        lock (log) log.Add(text);
    }

    /// <summary>
    /// Keeps only the script's own trace with the prefix cut off; "note call 12" comes back as
    /// "call 12".
    /// </summary>
    string[] Notes()
    {
        lock (log) return log.Where(l => l.StartsWith("note ")).Select(l => l.Substring(5)).ToArray();
    }

    /// <summary>
    /// Called after setup so the "new" and "enable" notes of opening a panel do not count against a
    /// test's expectation.
    /// </summary>
    void ClearLog()
    {
        lock (log) log.Clear();
    }

    /// <summary>
    /// Goes through the testClass message of the ForTestScript object;
    /// TestClassCompilesAndSetsCompileDone shows the result lands in envs[0] and compileDone is set
    /// even on error.
    /// </summary>
    static void Compile(string source)
    {
        ForTestScript.gGo.SendMessage("testClass", source);
    }

    /// <summary>
    /// Compiles before opening so ScriptTestPanel resolves; a second open of the same name returns
    /// the existing panel (RegistryOpensQueriesAndClears).
    /// </summary>
    static DynScirptBehaviour OpenPanel()
    {
        Compile(PanelScript);
        return DynScirptBehaviour._6bpG("ScriptTestPanel", Main.instance.transform.parent);
    }

    // One environment per core, each with every registration; NewEnv swaps one.
    [Fact]
    public void EnvironmentsArePerCoreAndNewEnvSwapsOne()
    {
        Assert.Equal(SystemInfo.processorCount, ForTestScript.envs.Count);
        CLS_Environment old = ForTestScript.envs[0];

        // NewEnv takes the environment to drop: it leaves the list, the new one is appended, and
        // the count stays at one per core.
        CLS_Environment made = ForTestScript.NewEnv(old);

        Assert.DoesNotContain(old, ForTestScript.envs);
        Assert.Same(made, ForTestScript.envs.Last());
        Assert.Equal(SystemInfo.processorCount, ForTestScript.envs.Count);
        // The dropped environment is included to show it carries the same keyword list as its
        // replacement.
        Assert.All(ForTestScript.envs.Append(old), e => Assert.Equal(made.tokenParser.types, e.tokenParser.types));
        // A nested delegate type resolves through its dotted keyword.
        Assert.Equal(typeof(DynScirptBehaviour.OnEvenDynObject), (Type)made.GetTypeByKeywordQuiet("DynScirptBehaviour.OnEvenDynObject").type);
    }

    // A script names each registered type by its keyword and gets that type.
    [Fact]
    public void ScriptsNameEveryRegisteredType()
    {
        CLS_Environment env = ForTestScript.envs[0];
        // Open generic definitions are filtered out; every remaining keyword goes into one typeof
        // expression.
        List<string> keywords = env.tokenParser.types.Where(k => !((Type)env.GetTypeByKeywordQuiet(k).type).IsGenericTypeDefinition).ToList();
        Compile("class AllTypes { public static Type[] All() { return new Type[] { "
            + string.Join(", ", keywords.Select(k => "typeof(" + k + ")")) + " }; } }");

        ICLS_Type all = env.GetTypeByKeywordQuiet("AllTypes");
        // The whole log is the failure message, so a compile error in the generated class shows
        // its cause.
        Assert.True(all != null, string.Join("\n", log));
        // The static All is called with no content and no instance; its array must match the
        // keyword order exactly.
        Assert.Equal(keywords.Select(k => (Type)env.GetTypeByKeywordQuiet(k).type), (Type[])all.function.MemberCall(null, null, "All", null).value);
    }

    // testClass compiles into envs[0] and sets compileDone, also after a compile error, which is logged.
    [Fact]
    public void TestClassCompilesAndSetsCompileDone()
    {
        Compile(PanelScript);
        Assert.True(ForTestScript.compileDone);
        Assert.NotNull(ForTestScript.envs[0].GetTypeByKeywordQuiet("ScriptTestPanel"));

        ForTestScript.compileDone = false;
        // Assigning a string to an int fails with the C# error CS0029, which the next asserts
        // expect in the log.
        Compile("class Broken { void F() { int x = \"text\"; } }");

        Assert.True(ForTestScript.compileDone);
        Assert.Null(ForTestScript.envs[0].GetTypeByKeywordQuiet("Broken"));
        Assert.Contains(log, l => l.Contains("CS0029"));
    }

    // Main._uTxc marks the registered type names and compiles each file into the env passed in.
    [Fact]
    public void UTxcMarksTypeNamesAndCompilesEachFile()
    {
        CLS_Environment env = ForTestScript.envs[0];
        // Helper goes into envs[0] only, so the environment created next does not know it.
        Compile("class Helper { public static int Twice(int x) { return 2 * x; } }");
        // Tokens from an environment that does not know Helper: it stays an identifier there.
        IList<Token> tokens = ForTestScript.NewEnv(ForTestScript.envs.Last()).tokenParser.Parse(
            "class UsesHelper { public int Run() { return Helper.Twice(21); } }");
        int helper = tokens.ToList().FindIndex(t => t.text == "Helper");
        // Before _uTxc the token list still reads Helper as a plain identifier.
        Assert.Equal(TokenType.IDENTIFIER, tokens[helper].type);

        Main._uTxc(new Dictionary<string, IList<Token>> { { "UsesHelper", tokens } }, false, env);

        // The same token object is retagged, so _uTxc changes the caller's token list in place.
        Assert.Equal(TokenType.TYPE, tokens[helper].type);
        ICLS_Type type = env.GetTypeByKeywordQuiet("UsesHelper");
        CLS_Content.Value made = type.function.New(env.CreateContent(), null);
        // Run returns Helper.Twice(21), that is 2 * 21 = 42.
        Assert.Equal(42, type.function.MemberCall(env.CreateContent(), made.value, "Run", null).value);
    }

    // testExpression evaluates; a failing expression is logged with the content dump.
    [Theory]
    [InlineData("Debug.Log(\"note \" + (6 * 7))", "42", false)]
    [InlineData("Debug.Log(\"note \" + nothing)", null, true)]
    public void TestExpressionEvaluatesOrLogsWithDump(string expression, string note, bool fails)
    {
        // The second case names an undefined variable, so no note is logged and the failure line
        // carries DumpValue and DumpStack.
        ForTestScript.gGo.GetComponent<ForTestScript>().testExpression(expression);

        Assert.Equal(note == null ? new string[0] : new[] { note }, Notes());
        Assert.Equal(fails, log.Any(l => l.Contains("DumpValue") && l.Contains("DumpStack")));
    }

    // The panel's script gets gameObject, itself and its lists, and every forwarded message.
    [Fact]
    public void PanelScriptReceivesMembersAndMessages()
    {
        DynScirptBehaviour panel = OpenPanel();
        Engine.Frames(1);
        GameObject go = panel.gameObject;
        // Each forwarded message maps to one script method: OnClick to _1Ayc, OnPress to _mZv4,
        // OnDrag to _Xzhg, whose note prints only d.x.
        go.SendMessage("OnClick");
        go.SendMessage("OnPress", true);
        go.SendMessage("OnDrag", new Vector2(3, 0));
        panel.OnClickMessage("Call");
        panel._NLSW("Lists");
        go.SetActive(false);
        go.SetActive(true);
        UnityEngine.Object.Destroy(go);
        Engine.Frames(1);

        // "new" and "enable" come at creation, "start" only after a frame; the lists note
        // concatenates "Icon", "Title" and the counts 0, 0 and 2. Destroy disables first, then
        // calls _zuF0.
        Assert.Equal(new[] { "new", "enable", "start ScriptTestPanel(Clone) True", "click", "press True", "drag 3", "call",
            "lists IconTitle002", "disable", "enable", "disable", "destroy" }, Notes());
    }

    // Update reaches the script at scriptUpdateFPS (never when not positive, every frame from 100).
    [Theory]
    [InlineData(-1f, 0, 0)]
    [InlineData(10f, 8, 10)]
    [InlineData(100f, 30, 30)]
    public void UpdateReachesScriptAtItsRate(float fps, int least, int most)
    {
        DynScirptBehaviour panel = OpenPanel();
        panel.scriptUpdateFPS = fps;
        // Thirty frames of 1/30 s make one second: at 10 fps that is about ten updates (8 to 10
        // are accepted), at 100 fps every frame, and at -1 none.
        Engine.Frames(30);

        int updates = Notes().Count(n => n == "update");
        Assert.InRange(updates, least, most);
    }

    // Named calls with 0-9 arguments (_NLSW), and with up to 8 as Main._mxel (script last) and
    // MemberCallEx ("f+a+b") pass them.
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    public void NamedCallsPassTheirArguments(int count)
    {
        DynScirptBehaviour panel = OpenPanel();
        List<object> param = new List<object> { "Call" };
        // For count 3, param is "Call", 1, 2, 3 and args is "123", so the expected note is "call
        // 123".
        param.AddRange(Enumerable.Range(1, count).Select(i => (object)i));
        string args = string.Concat(param.Skip(1));
        ClearLog();

        // Picks the void _NLSW overload whose parameter count is the name plus the arguments.
        typeof(DynScirptBehaviour).GetMethods().Single(m => m.Name == "_NLSW" && m.GetParameters().Length == param.Count
            && m.ReturnType == typeof(void)).Invoke(panel, param.ToArray());
        // _mxel takes the same list with the panel as its last element.
        Main.instance._mxel(new List<object>(param) { panel });
        // MemberCallEx gets "Call+1+2+3" for count 3.
        panel.MemberCallEx(string.Join("+", param));

        string expected = count == 0 ? "call" : "call " + args;
        // Nine arguments only reach the script through _NLSW, so that case expects one note and
        // the others three.
        Assert.Equal(Enumerable.Repeat(expected, count < 9 ? 3 : 1), Notes());
    }

    // The script is found by name, else through ST_SpecialPrefabAndCS; an unknown name is
    // logged only once the network script exists.
    [Theory]
    [InlineData("ScriptTestAlias", false, true, false)]
    [InlineData("NoSuchScript", false, false, false)]
    [InlineData("NoSuchScript", true, false, true)]
    public void ScriptIsFoundByNameOrTable(string name, bool network, bool created, bool logged)
    {
        // The table maps the name ScriptTestAlias to ScriptTestPanel, which is how the first case
        // finds a script that has no class of that name.
        System.IO.File.WriteAllText(System.IO.Path.Combine(Application.dataPath, "Resources/CSV/ST_SpecialPrefabAndCS.csv"), "id,dst\nScriptTestAlias,ScriptTestPanel\n");
        Compile(PanelScript);
        Compile(NetworkScript);
        if (network)
        {
            // Only this case reads _intF, which NetworkScriptIsOneProcessNetworkInstance shows
            // making the ProcessNetwork instance; the other cases add the panel without reading
            // it.
            Assert.NotNull(DynScirptBehaviour._intF);
        }
        GameObject go = new GameObject("Added");
        // The object is added inactive so scriptFileName is set before the component first sees
        // activation.
        go.SetActive(false);
        go.AddComponent<DynScirptBehaviour>().scriptFileName = name;
        go.SetActive(true);

        Assert.Equal(created, Notes().Contains("new"));
        // An unresolved name shows as a log line starting with "Type:" and the name.
        Assert.Equal(logged, log.Any(l => l.StartsWith("Type:" + name)));
    }

    // _intF makes the one ProcessNetwork instance, and its script gets replies and typed calls.
    [Fact]
    public void NetworkScriptIsOneProcessNetworkInstance()
    {
        Compile(NetworkScript);

        DynScirptBehaviour net = DynScirptBehaviour._intF;
        // _ny8d passes the table to the script's _ny8d, which notes its "id" value.
        net._ny8d(new Hashtable { { "id", 7 } });
        net._NLSW("OnEnterMainSence", (object)1.5f);

        // Reading _intF again gives the same instance, and its object is the clone of the
        // ProcessNetwork prefab.
        Assert.Same(net, DynScirptBehaviour._intF);
        Assert.Same(net.gameObject, GameObject.Find("ProcessNetwork(Clone)"));
        Assert.True(net._czDb);
        Assert.Equal(new[] { "reply 7", "rate 1.5" }, Notes());
    }

    // _6bpG opens once and shows again; queries; immediate destroy; a missing prefab; Init clears all.
    [Fact]
    public void RegistryOpensQueriesAndClears()
    {
        Transform parent = Main.instance.transform.parent;
        DynScirptBehaviour panel = OpenPanel();

        Assert.Same(panel, DynScirptBehaviour._6bpG("ScriptTestPanel", parent));
        // One "new" note shows the second open reused the panel rather than constructing the
        // script again.
        Assert.Single(Notes(), "new");
        Assert.Same(panel, DynScirptBehaviour._Txfa("ScriptTestPanel"));
        // For an open panel _6nUC and _DD7S read true, _1qPB and isNotExist false.
        Assert.Equal((true, true, false, false), (DynScirptBehaviour._6nUC("ScriptTestPanel"), DynScirptBehaviour._DD7S("ScriptTestPanel"),
            DynScirptBehaviour._1qPB("ScriptTestPanel"), DynScirptBehaviour.isNotExist("ScriptTestPanel")));
        Assert.Null(DynScirptBehaviour._6bpG("NoSuchPanel", parent));
        // A name with no prefab returns null and logs "can't load" followed by the name.
        Assert.Contains(log, l => l.StartsWith("can't loadNoSuchPanel"));

        // With true the panel is destroyed at once rather than after its tweens; the frame lets
        // the destroy take effect.
        DynScirptBehaviour._W_27("ScriptTestPanel", true);
        Engine.Frames(1);
        // Unity's == treats a destroyed object as null, which is why this compares with == rather
        // than Assert.Null.
        Assert.True(panel == null);
        Assert.True(DynScirptBehaviour.isNotExist("ScriptTestPanel"));

        DynScirptBehaviour again = OpenPanel();
        // Puts a net object in the cache before Init runs.
        NetDataObject.GetOrCreate(new Hashtable { { "RPCNetID", "1,2" }, { "ClassID", 3 } });
        DynScirptBehaviour.Init();
        Engine.Frames(1);
        Assert.True(again == null);
        Assert.True(DynScirptBehaviour.isNotExist("ScriptTestPanel"));
        Assert.NotSame(NetDataObject.GetOrCreate(new Hashtable { { "RPCNetID", "1,2" }, { "ClassID", 3 } }),
            NetDataObject.GetOrCreate(new Hashtable { { "RPCNetID", "1,2" }, { "ClassID", 4 } }));
    }

    // _W_27 plays the open tweens backwards, waits for them, then hides (keepInMemory) or
    // destroys; a hidden panel shows again with its tweens forward.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ClosePlaysTweensBackThenHidesOrDestroys(bool keep)
    {
        DynScirptBehaviour panel = OpenPanel();
        panel.keepInMemory = keep;
        TweenScale tween = panel.GetComponent<TweenScale>();
        // Fifteen frames (0.5 s) let the open tween finish, after which it is disabled.
        Engine.Frames(15);
        Assert.False(tween.enabled);

        DynScirptBehaviour._W_27("ScriptTestPanel");
        // Four frames after _W_27 the panel is still active with its tween playing backwards.
        Engine.Frames(4);
        Assert.True(panel.gameObject.activeSelf && tween.enabled);
        Engine.Frames(15);

        // Whether the panel still counts as existing follows keepInMemory, while _1qPB reads true
        // either way.
        Assert.Equal(keep, DynScirptBehaviour._6nUC("ScriptTestPanel"));
        Assert.True(DynScirptBehaviour._1qPB("ScriptTestPanel"));
        if (keep)
        {
            Assert.False(panel.gameObject.activeSelf);
            // Opening a kept panel returns the same instance, active again with its tween running
            // forward; 15 more frames bring it back to full scale.
            Assert.Same(panel, DynScirptBehaviour._6bpG("ScriptTestPanel", Main.instance.transform.parent));
            Assert.True(panel.gameObject.activeSelf && tween.enabled);
            Engine.Frames(15);
            Assert.Equal(Vector3.one, panel.transform.localScale);
        }
        else
        {
            Assert.True(panel == null);
        }
    }

    // _2HR6 waits on scaled time, Main._KqXj on real time; both call with the arguments.
    [Fact]
    public void DelayedCallsRunAfterTheirDelay()
    {
        DynScirptBehaviour panel = OpenPanel();
        Engine.Frames(1);
        // At half time scale the 0.5 s scaled wait of _2HR6 takes 1 s, that is 30 frames, while
        // _KqXj waits 0.5 s of real time, that is 15 frames.
        Time.timeScale = 0.5f;
        ClearLog();

        panel._2HR6("Call", "a", 0.5f);
        // The arguments "b" and 1 are concatenated by the script, giving the note "call b1".
        Main._KqXj(panel, "Call", "b", 1, 0.5f);
        Engine.Frames(12);
        Assert.Empty(Notes());
        Engine.Frames(6);
        // After 18 frames only the real-time call is due; "call a" follows by frame 33.
        Assert.Equal(new[] { "call b1" }, Notes());
        Engine.Frames(15);
        Assert.Equal(new[] { "call b1", "call a" }, Notes());
    }

    // A delayed call on an inactive panel (Main._M7Ww, Main._KqXj) runs only if the panel is
    // active when it is due; otherwise it is dropped.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DelayedCallsOnInactivePanelNeedItActiveWhenDue(bool activate)
    {
        DynScirptBehaviour panel = OpenPanel();
        Engine.Frames(1);
        panel.gameObject.SetActive(false);
        ClearLog();

        panel._2HR6("Call", 0.3f);
        Main._KqXj(panel, "Call", "k", 0.3f);
        // Both calls are due after 0.3 s, that is 9 frames; after 3 frames the panel is made
        // active or left inactive for the next 10.
        Engine.Frames(3);
        panel.gameObject.SetActive(activate);
        Engine.Frames(10);
        // Activating it afterwards shows that a call dropped while inactive does not run later.
        panel.gameObject.SetActive(true);
        Engine.Frames(10);

        // Sorting removes the dependence on which call runs first.
        Assert.Equal(activate ? new[] { "call", "call k" } : new string[0], Notes().Where(n => n.StartsWith("call")).OrderBy(n => n));
    }

    // Each panel has its own store; a set overwrites, a get falls back to its default.
    [Fact]
    public void PanelStoreKeepsValuesPerPanel()
    {
        DynScirptBehaviour panel = OpenPanel();
        // NewInstance makes a second panel of the same script, with a separate store.
        DynScirptBehaviour other = DynScirptBehaviour.NewInstance("ScriptTestPanel", Main.instance.transform.parent);
        ClearLog();

        panel._NLSW("Keep");
        panel._NLSW("Show");
        other._NLSW("Show");

        // The panel's note reads True, 2 (the second set of "i" overwrote 1), "x", 1.5 and True,
        // then the defaults 7, "d", 0, False and True; the other panel set nothing, so it gets
        // only defaults.
        Assert.Equal(new[] { "store True2x1.5True 7d0FalseTrue", "store False00False 7d0FalseTrue" }, Notes());
    }

    // DynScriptThread retries a failing callback (after the "sleep" half-seconds of its
    // object), then isDone; after the last failed try it logs and isDone stays false.
    [Theory]
    [InlineData(2, 5, 0, true)]
    [InlineData(2, 2, 0, false)]
    [InlineData(0, 1, 1, true)]
    public void ScriptThreadRetriesThenIsDone(int fails, int count, int sleep, bool done)
    {
        DynScirptBehaviour panel = OpenPanel();
        DateTime start = DateTime.Now;

        // The thread's callback throws while the script's try count is at most fails.
        panel._NLSW("Run", fails, count, sleep);
        ((System.Threading.Thread)panel._401g("th")).Join();

        Assert.Equal(done, ((DynScriptThread)panel._401g("thread")).isDone);
        // Two fails in five tries log two retries and then succeed; two fails in two tries leave
        // isDone false and log the max-retry line.
        Assert.Equal(Math.Min(fails, count), log.Count(l => l.StartsWith("crack in thread.check")));
        Assert.Equal(!done, log.Any(l => l.StartsWith("crack in thread.and reach max retry")));
        // Each retry after the first adds at least 200 ms and each sleep step 500 ms: two fails
        // give 200 ms, and sleep 1 with no fail gives -200 + 500 = 300 ms.
        Assert.True(DateTime.Now - start >= TimeSpan.FromMilliseconds(200 * (Math.Min(fails, count) - 1) + 500 * sleep));
    }

    // The NetDataObject (script keyword _QM4u): cached by net id (merged, rebuilt on a new class id),
    // 63-bit large flags, tables with time left, the mask compared as text, a clone sharing tables.
    [Fact]
    public void NetObjectCachesFlagsTablesMasksAndClones()
    {
        NetDataObject first = NetDataObject.GetOrCreate(new Hashtable { { "RPCNetID", "5,1" }, { "ClassID", 2 }, { "a", 1 } });
        NetDataObject merged = NetDataObject.GetOrCreate(new Hashtable { { "RPCNetID", "5,1" }, { "ClassID", 2 }, { "b", 2 } });
        Assert.Same(first, merged);
        // A second table with the same net id and class id merges into the cached object, so both
        // "a" and "b" are present.
        Assert.Equal((1, 2), (merged._KQ0G("a"), merged._KQ0G("b")));
        // A table without RPCNetID gives no object.
        Assert.Null(NetDataObject.GetOrCreate(new Hashtable { { "ClassID", 2 } }));
        NetDataObject rebuilt = NetDataObject.GetOrCreate(new Hashtable { { "RPCNetID", "5,1" }, { "ClassID", 3 } });
        Assert.NotSame(first, rebuilt);
        // A new class id under the same net id builds a new object, so "a" is gone and reads 0.
        Assert.Equal(0, rebuilt._KQ0G("a"));

        rebuilt.SetLargeFlag("f", 130, true);
        rebuilt.SetFlag32("g", 5, false);
        // Bit 130 is 2 * 63 + 4, so it lands in key "f3" at bit 4.
        Assert.True(rebuilt.GetFlag64("f3", 4) && rebuilt.GetLargeFlag("f", 130) && !rebuilt.GetLargeFlag("f", 129));
        Assert.True(rebuilt.GetFlag32("g", 5, true));

        rebuilt.SetTableInt("t", "end", (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 100));
        rebuilt.SetObject("PRCMask", "1,07,3");
        // The end time is 100 s ahead; 98 to 100 allows for seconds passing.
        Assert.InRange(rebuilt.GetTableTimeLeft("t", "end"), 98, 100);
        Assert.Equal(new[] { 1, 7, 3 }, rebuilt.GetRpcMask());
        // The mask parses to 1, 7, 3, yet 7 is not found because the entry is compared as the text
        // "07".
        Assert.False(rebuilt.HasRpcMask(7));

        NetDataObject copy = rebuilt.Clone();
        copy.SetTableInt("t", "x", 9);
        // The clone's NetId is "clone", and a table written through it is seen by the source.
        Assert.Equal(("clone", 9), (copy.NetId, rebuilt.GetTableInt("t", "x")));
    }

    // The DynamicObject (script keyword _hx4i) keeps one store per type; getMask tests bits; a clone copies every store.
    [Fact]
    public void DynamicObjectKeepsTypedStoresAndClones()
    {
        DynamicObject dyn = DynamicObject.NewInstance();
        dyn.SetInt("k", 6);
        dyn.SetString("k", "six");
        dyn.SetFloat("k", 0.5f);
        // One key "k" holds a value in each of four stores, and SetObject stores the object
        // itself.
        dyn.SetObject("k", dyn);

        DynamicObject copy = dyn.Clone();
        // Changing the source after cloning leaves the copy's int at 6.
        dyn.SetInt("k", 1);

        Assert.Equal((6, "six", 0.5f, (object)dyn), (copy.GetInt("k"), copy.GetString("k"), copy.GetFloat("k"), copy.GetObject("k")));
        // The int 6 is binary 110: bit 2 reads true, bit 9 false, and a missing key false.
        Assert.True(copy.getMask("k", 2) && !copy.getMask("k", 9) && !copy.getMask("none", 1));
    }

    // With no Login/MainScene.jpg the boot goes on without compiling, past the script load.
    [Fact]
    public void BootWithoutScriptFileGoesOn()
    {
        // The condition never holds, so this always runs the full two game-seconds, 60 frames.
        Engine.RunUntil(() => false, 2f);

        // Boot reached the main login panel without opening TestBgMap and without logging an
        // exception.
        Assert.True(Main.panelSGLogin.panelMainGo.activeSelf);
        Assert.True(DynScirptBehaviour.isNotExist("TestBgMap"));
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }
}
