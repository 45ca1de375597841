using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CSLE;
using UnityEngine;
using Xunit;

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

    readonly List<string> log = new List<string>();

    public ScriptTests()
    {
        Application.logMessageReceived += OnLog;
        Engine.StartLogin();
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
    }

    void OnLog(string text, string stack, LogType type)
    {
        lock (log) log.Add(text);
    }

    string[] Notes()
    {
        lock (log) return log.Where(l => l.StartsWith("note ")).Select(l => l.Substring(5)).ToArray();
    }

    void ClearLog()
    {
        lock (log) log.Clear();
    }

    static void Compile(string source)
    {
        ForTestScript.gGo.SendMessage("testClass", source);
    }

    static DynScirptBehaviour OpenPanel()
    {
        Compile(PanelScript);
        return DynScirptBehaviour._6bpG("ScriptTestPanel", Main.instance.transform.parent);
    }

    // Job 1: one environment per core, each with every registration; NewEnv swaps one.
    [Fact]
    public void EnvironmentsArePerCoreAndNewEnvSwapsOne()
    {
        Assert.Equal(SystemInfo.processorCount, ForTestScript.envs.Count);
        Assert.All(ForTestScript.envs, e => Assert.NotNull(e.GetTypeByKeywordQuiet("DynScirptBehaviour.OnEvenDynObject")));
        CLS_Environment old = ForTestScript.envs[0];

        CLS_Environment made = ForTestScript.NewEnv(old);

        Assert.DoesNotContain(old, ForTestScript.envs);
        Assert.Same(made, ForTestScript.envs.Last());
        Assert.Equal(SystemInfo.processorCount, ForTestScript.envs.Count);
        Assert.Equal(typeof(_hx4i), (Type)made.GetTypeByKeywordQuiet("_hx4i").type);
    }

    // Job 2: testClass compiles into envs[0] and sets compileDone, also after a compile error, which is logged.
    [Fact]
    public void TestClassCompilesAndSetsCompileDone()
    {
        Compile(PanelScript);
        Assert.True(ForTestScript.compileDone);
        Assert.NotNull(ForTestScript.envs[0].GetTypeByKeywordQuiet("ScriptTestPanel"));

        ForTestScript.compileDone = false;
        Compile("class Broken { void F() { int x = \"text\"; } }");

        Assert.True(ForTestScript.compileDone);
        Assert.Null(ForTestScript.envs[0].GetTypeByKeywordQuiet("Broken"));
        Assert.Contains(log, l => l.Contains("CS0029"));
    }

    // Job 2: Main._uTxc marks the registered type names and compiles each file into the env passed in.
    [Fact]
    public void UTxcMarksTypeNamesAndCompilesEachFile()
    {
        CLS_Environment env = ForTestScript.envs[0];
        Compile("class Helper { public static int Twice(int x) { return 2 * x; } }");
        // Tokens from an environment that does not know Helper: it stays an identifier there.
        IList<Token> tokens = ForTestScript.NewEnv(ForTestScript.envs.Last()).tokenParser.Parse(
            "class UsesHelper { public int Run() { return Helper.Twice(21); } }");
        int helper = tokens.ToList().FindIndex(t => t.text == "Helper");
        Assert.Equal(TokenType.IDENTIFIER, tokens[helper].type);

        Main._uTxc(new Dictionary<string, IList<Token>> { { "UsesHelper", tokens } }, false, env);

        Assert.Equal(TokenType.TYPE, tokens[helper].type);
        ICLS_Type type = env.GetTypeByKeywordQuiet("UsesHelper");
        CLS_Content.Value made = type.function.New(env.CreateContent(), null);
        Assert.Equal(42, type.function.MemberCall(env.CreateContent(), made.value, "Run", null).value);
    }

    // Job 2: testExpression evaluates; a failing expression is logged with the content dump.
    [Theory]
    [InlineData("Debug.Log(\"note \" + (6 * 7))", "42", false)]
    [InlineData("Debug.Log(\"note \" + int.Parse(\"x\"))", null, true)]
    [InlineData("Debug.Log(\"note \" + nothing)", null, true)]
    public void TestExpressionEvaluatesOrLogsWithDump(string expression, string note, bool fails)
    {
        ForTestScript.gGo.GetComponent<ForTestScript>().testExpression(expression);

        Assert.Equal(note == null ? new string[0] : new[] { note }, Notes());
        Assert.Equal(fails, log.Any(l => l.Contains("DumpValue") && l.Contains("DumpStack")));
    }

    // Job 3: the panel's script gets gameObject, itself and its lists, and every forwarded message.
    [Fact]
    public void PanelScriptReceivesMembersAndMessages()
    {
        DynScirptBehaviour panel = OpenPanel();
        Engine.Frames(1);
        GameObject go = panel.gameObject;
        go.SendMessage("OnClick");
        go.SendMessage("OnPress", true);
        go.SendMessage("OnDrag", new Vector2(3, 0));
        panel.OnClickMessage("Call");
        panel._NLSW("Lists");
        go.SetActive(false);
        go.SetActive(true);
        UnityEngine.Object.Destroy(go);
        Engine.Frames(1);

        Assert.Equal(new[] { "new", "enable", "start ScriptTestPanel(Clone) True", "click", "press True", "drag 3", "call",
            "lists IconTitle002", "disable", "enable", "disable", "destroy" }, Notes());
    }
}
