// Stand-in for the CSLE script library, handing on to Roslyn: script source is compiled by
// CSharpCompilation into an in-memory assembly, and expressions into a small generated method.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace CSLE
{
    class ScriptImage { public Assembly assembly; public MetadataReference reference; }

    static class ScriptCompiler
    {
        // Scripts are wrapped in this namespace, so the header's aliases win over same-named
        // global types (in the global namespace, global types would be looked up first).
        const string Ns = "CSLEScript";
        static readonly string[] Imports = { "System", "System.Collections", "System.Collections.Generic", "System.Threading", "UnityEngine", "CSLE" };
        static readonly object gate = new object();
        static readonly Dictionary<string, MetadataReference> refCache = new Dictionary<string, MetadataReference>();
        static readonly Dictionary<Assembly, HashSet<string>> namespaces = new Dictionary<Assembly, HashSet<string>>();
        static readonly CSharpParseOptions parseOptions = new CSharpParseOptions(LanguageVersion.Latest);
        static readonly CSharpCompilationOptions options = new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
            optimizationLevel: OptimizationLevel.Release, allowUnsafe: true, nullableContextOptions: NullableContextOptions.Disable);
        static readonly Dictionary<string, Assembly> loaded = new Dictionary<string, Assembly>();
        static int serial;

        // Assemblies loaded from bytes are not found by name, so a script using an earlier one needs this.
        static ScriptCompiler()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                Assembly a;
                lock (loaded) return loaded.TryGetValue(new AssemblyName(e.Name).Name, out a) ? a : null;
            };
        }

        internal static void CompileClasses(CLS_Environment env, List<KeyValuePair<string, string>> files)
        {
            var declared = new HashSet<string>();
            var parsed = files.Select(f => Prepare(f.Key, f.Value, declared)).ToList();
            string header = Header(env, declared);
            // "#line 1" after the header, so errors give the script's own line and column.
            header += "\n#line 1\n";
            var trees = parsed.Select(p => CSharpSyntaxTree.ParseText(p.Wrap ? "namespace " + Ns + " { " + header + p.Text + "\n}" : header + p.Text, parseOptions, p.Path ?? "")).ToList();
            string errors;
            ScriptImage image = Emit(env, trees, out errors);
            if (image == null)
            {
                if (env.logger != null) foreach (string e in errors.Split('\n')) env.logger.Log_Error(e);
                return;
            }
            lock (env.images) env.images.Add(image);
            foreach (Type t in image.assembly.GetTypes())
                if (!t.IsNested && !t.IsDefined(typeof(CompilerGeneratedAttribute), false))
                    env.RegType(new SType(t));
        }

        // Parses one file, makes every type declared without an access modifier public (so later
        // compiles and expressions can use it), and notes the names that aliases must not hide.
        static Prepared Prepare(string file, string text, HashSet<string> declared)
        {
            var root = (CompilationUnitSyntax)CSharpSyntaxTree.ParseText(text, parseOptions).GetRoot();
            foreach (var m in root.Members)
            {
                if (m is BaseTypeDeclarationSyntax) declared.Add(((BaseTypeDeclarationSyntax)m).Identifier.Text);
                else if (m is DelegateDeclarationSyntax) declared.Add(((DelegateDeclarationSyntax)m).Identifier.Text);
                else if (m is BaseNamespaceDeclarationSyntax) declared.Add(((BaseNamespaceDeclarationSyntax)m).Name.ToString().Split('.')[0]);
            }
            var inserts = new List<int>();
            foreach (var d in root.DescendantNodes().OfType<MemberDeclarationSyntax>())
            {
                if (!(d is BaseTypeDeclarationSyntax || d is DelegateDeclarationSyntax)) continue;
                if (d.Modifiers.Any(t => t.IsKind(SyntaxKind.PublicKeyword) || t.IsKind(SyntaxKind.PrivateKeyword) || t.IsKind(SyntaxKind.ProtectedKeyword)
                    || t.IsKind(SyntaxKind.InternalKeyword) || t.IsKind(SyntaxKind.FileKeyword))) continue;
                SyntaxToken first = d.AttributeLists.Count == 0 ? d.GetFirstToken() : d.AttributeLists.Last().GetLastToken().GetNextToken();
                inserts.Add(first.SpanStart);
            }
            var sb = new StringBuilder(text);
            foreach (int p in inserts.OrderByDescending(p => p)) sb.Insert(p, "public ");
            bool wrap = root.AttributeLists.Count == 0 && root.Externs.Count == 0 && !root.Usings.Any(u => u.GlobalKeyword.IsKind(SyntaxKind.GlobalKeyword))
                && !root.Members.Any(m => m is FileScopedNamespaceDeclarationSyntax);
            return new Prepared { Text = sb.ToString(), Wrap = wrap, Path = file };
        }

        class Prepared { public string Text; public bool Wrap; public string Path; }

        // Usings for the namespaces that exist, and one alias per registered plain-identifier keyword
        // naming a closed non-generic public type, so each keyword means the type registered under it.
        internal static string Header(CLS_Environment env, HashSet<string> declared)
        {
            var sb = new StringBuilder();
            foreach (string n in Imports) if (NamespaceExists(n)) sb.Append("using ").Append(n).Append("; ");
            KeyValuePair<string, ICLS_Type>[] regs;
            lock (env.byKeyword) regs = env.byKeyword.ToArray();
            foreach (var p in regs)
            {
                string k = p.Key;
                var f = p.Value as TypeFunction;
                Type t = f != null ? f.csType : (Type)p.Value.type;
                if (p.Value is SType || t == null || declared.Contains(k) || k == Ns) continue;
                if (!SyntaxFacts.IsValidIdentifier(k) || SyntaxFacts.GetKeywordKind(k) != SyntaxKind.None || SyntaxFacts.GetContextualKeywordKind(k) != SyntaxKind.None) continue;
                if (!t.IsVisible || t.IsGenericType || t.ContainsGenericParameters || t.IsArray || t.IsPointer || t.IsByRef || t == typeof(void)) continue;
                if (t.Assembly.IsDynamic || string.IsNullOrEmpty(t.Assembly.Location)) continue;
                sb.Append("using ").Append(k).Append(" = ").Append(CsName(t)).Append("; ");
            }
            return sb.ToString();
        }

        internal static string CsName(Type t)
        {
            if (t.IsArray) return CsName(t.GetElementType()) + "[" + new string(',', t.GetArrayRank() - 1) + "]";
            string n = t.Name;
            int tick = n.IndexOf('`');
            if (tick >= 0) n = n.Substring(0, tick);
            if (t.IsGenericType) n += "<" + string.Join(",", t.GetGenericArguments().Select(CsName)) + ">";
            return (t.IsNested ? CsName(t.DeclaringType) + "." : "global::" + (string.IsNullOrEmpty(t.Namespace) ? "" : t.Namespace + ".")) + n;
        }

        // Whether a type can be named in generated source (nested types of generic types cannot here).
        internal static bool Nameable(Type t, CLS_Environment env)
        {
            if (t.IsArray) return Nameable(t.GetElementType(), env);
            if (t.IsPointer || t.IsByRef || t.IsGenericParameter || !t.IsVisible) return false;
            for (Type d = t.DeclaringType; d != null; d = d.DeclaringType) if (d.IsGenericType) return false;
            if (t.IsGenericType && !t.GetGenericArguments().All(a => Nameable(a, env))) return false;
            if (string.IsNullOrEmpty(t.Assembly.Location)) lock (env.images) return env.images.Any(i => i.assembly == t.Assembly);
            return true;
        }

        static bool NamespaceExists(string ns)
        {
            lock (gate)
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a.IsDynamic || string.IsNullOrEmpty(a.Location)) continue;
                    HashSet<string> set;
                    if (!namespaces.TryGetValue(a, out set))
                    {
                        try { set = new HashSet<string>(a.GetExportedTypes().Select(t => t.Namespace).Where(n => n != null)); }
                        catch (Exception) { set = new HashSet<string>(); }
                        namespaces[a] = set;
                    }
                    if (set.Contains(ns)) return true;
                }
            return false;
        }

        // Every loaded assembly with a file, the platform's System.* facades, and earlier scripts of this environment.
        static List<MetadataReference> References(CLS_Environment env)
        {
            var paths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic || string.IsNullOrEmpty(a.Location)) continue;
                string n = Path.GetFileNameWithoutExtension(a.Location);
                if (!paths.ContainsKey(n)) paths[n] = a.Location;
            }
            string tpa = AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES") as string ?? "";
            foreach (string p in tpa.Split(Path.PathSeparator))
            {
                string n = Path.GetFileNameWithoutExtension(p);
                if ((n.StartsWith("System.") || n == "System" || n == "netstandard" || n == "mscorlib" || n == "Microsoft.CSharp") && !paths.ContainsKey(n)) paths[n] = p;
            }
            var refs = new List<MetadataReference>();
            lock (gate)
                foreach (string p in paths.Values)
                {
                    MetadataReference r;
                    if (!refCache.TryGetValue(p, out r)) refCache[p] = r = MetadataReference.CreateFromFile(p);
                    refs.Add(r);
                }
            lock (env.images) refs.AddRange(env.images.Select(i => i.reference));
            return refs;
        }

        internal static ScriptImage Emit(CLS_Environment env, IEnumerable<SyntaxTree> trees, out string errors)
        {
            string name = "CSLEScript" + Interlocked.Increment(ref serial);
            var comp = CSharpCompilation.Create(name, trees, References(env), options);
            using (var ms = new MemoryStream())
            {
                var result = comp.Emit(ms);
                if (!result.Success)
                {
                    errors = string.Join("\n", result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error).Select(d => d.ToString()));
                    return null;
                }
                errors = null;
                byte[] bytes = ms.ToArray();
                Assembly asm = Assembly.Load(bytes);
                lock (loaded) loaded[name] = asm;
                return new ScriptImage { assembly = asm, reference = MetadataReference.CreateFromImage(bytes) };
            }
        }
    }

    // One C# expression (or statement list) run with the content's variables as locals; assignments
    // to them are written back to the content.
    class ScriptExpression : ICLS_Expression
    {
        readonly CLS_Environment env;
        readonly string code;
        readonly bool isExpression;
        readonly Dictionary<string, MethodInfo> compiled = new Dictionary<string, MethodInfo>();

        internal ScriptExpression(CLS_Environment env, string code)
        {
            this.env = env;
            this.code = code;
            isExpression = !SyntaxFactory.ParseExpression(code).ContainsDiagnostics;
        }

        public CLS_Content.Value ComputeValue(CLS_Content content)
        {
            var names = new List<string>();
            var types = new List<Type>();
            var args = new List<object>();
            foreach (var p in content.values)
            {
                if (!SyntaxFacts.IsValidIdentifier(p.Key)) continue;
                object v = p.Value.value;
                if (v is SInstance) v = ((SInstance)v).obj;
                CLType ct = p.Value.type;
                Type t = ct == null ? null : (Type)ct ?? ((SType)ct)?.CsType;
                if ((t == null || t == typeof(object)) && v != null) t = v.GetType();
                if (t == null || !ScriptCompiler.Nameable(t, env)) t = typeof(object);
                names.Add(p.Key);
                types.Add(t);
                args.Add(TypeFunction.ConvertTo(v, t));
            }
            string sig = string.Join(";", names.Select((n, i) => n + ":" + types[i].AssemblyQualifiedName));
            object[] a = args.ToArray();
            return content.Track("expression: " + code, () =>
            {
                MethodInfo run;
                if (!compiled.TryGetValue(sig, out run)) compiled[sig] = run = Compile(names, types);
                object r;
                try { r = run.Invoke(null, new object[] { a }); }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
                finally
                {
                    for (int i = 0; i < names.Count; i++) content.values[names[i]].value = a[i];
                }
                return new CLS_Content.Value(r != null ? r.GetType() : typeof(object), r);
            });
        }

        MethodInfo Compile(List<string> names, List<Type> types)
        {
            var sb = new StringBuilder("namespace CSLEScript { ").Append(ScriptCompiler.Header(env, new HashSet<string>(names)));
            sb.Append("public static class CSLE_Expression { static object W(System.Action a) { a(); return null; } static object W<T>(System.Func<T> f) { return f(); }\n");
            sb.Append("public static object Run(object[] args) {\n");
            for (int i = 0; i < names.Count; i++)
            {
                string tn = ScriptCompiler.CsName(types[i]);
                sb.Append($"{tn} @{names[i]} = args[{i}] is {tn} ? ({tn})args[{i}] : default({tn});\n");
            }
            sb.Append("try {\n").Append(isExpression ? "return W(() => " + code + ");" : code).Append("\n} finally {");
            for (int i = 0; i < names.Count; i++) sb.Append($" args[{i}] = @{names[i]};");
            sb.Append(isExpression ? " }\n} } }" : " }\nreturn null;\n} } }");
            string errors;
            var image = ScriptCompiler.Emit(env, new[] { CSharpSyntaxTree.ParseText(sb.ToString(), path: "expression") }, out errors);
            if (image == null) throw new InvalidOperationException("expression does not compile: " + code + "\n" + errors);
            return image.assembly.GetType("CSLEScript.CSLE_Expression").GetMethod("Run");
        }
    }
}
