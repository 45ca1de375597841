// Stand-in for the CSLE script library, handing on to Roslyn: registered C# types and compiled
// script classes, both driven by reflection (New, MemberCall, live members).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace CSLE
{
    // Reflection calls shared by registered types and script classes.
    public abstract class TypeFunction : ICLS_TypeFunction
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
        internal readonly Type csType;
        Dictionary<string, MethodInfo[]> methods;

        internal TypeFunction(Type t) { csType = t; }

        Dictionary<string, MethodInfo[]> Methods
        {
            get
            {
                if (methods == null)
                {
                    var list = new List<MethodInfo>();
                    for (Type c = csType; c != null; c = c.BaseType) list.AddRange(c.GetMethods(All));
                    if (csType.IsInterface) foreach (Type i in csType.GetInterfaces()) list.AddRange(i.GetMethods());
                    methods = list.GroupBy(m => m.Name).ToDictionary(g => g.Key, g => g.ToArray());
                }
                return methods;
            }
        }

        public bool hasMemberCall(string function) { return function != null && Methods.ContainsKey(function); }

        public CLS_Content.Value New(CLS_Content content, IList<CLS_Content.Value> _params)
        {
            object[] args = Args(_params);
            object o;
            if (args.Length == 0) o = Invoke(() => Activator.CreateInstance(csType, true));
            else
            {
                var ctor = (ConstructorInfo)Pick(csType.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance), args);
                if (ctor == null) throw new MissingMethodException(csType.FullName, ".ctor/" + args.Length);
                o = Invoke(() => ctor.Invoke(Fit(ctor, args)));
            }
            return Wrap(o);
        }

        protected virtual CLS_Content.Value Wrap(object o) { return new CLS_Content.Value(csType, o); }

        public CLS_Content.Value MemberCall(CLS_Content content, object object_this, string function, IList<CLS_Content.Value> _params)
        {
            if (object_this is SInstance) object_this = ((SInstance)object_this).obj;
            else if (object_this is CLS_Content.Value) object_this = ((CLS_Content.Value)object_this).value;
            return Call(content, object_this, function, _params);
        }

        CLS_Content.Value Call(CLS_Content content, object target, string function, IList<CLS_Content.Value> _params)
        {
            MethodInfo[] found;
            object[] args = Args(_params);
            if (!Methods.TryGetValue(function, out found)) throw new MissingMethodException(csType.FullName, function);
            var candidates = target == null ? found.Where(m => m.IsStatic).ToArray() : found.OrderBy(m => m.IsStatic).ToArray();
            var mi = (MethodInfo)Pick(candidates, args);
            if (mi == null) throw new MissingMethodException(csType.FullName, function + "/" + args.Length);
            Func<CLS_Content.Value> call = () =>
            {
                object r = Invoke(() => mi.Invoke(mi.IsStatic ? null : target, Fit(mi, args)));
                return mi.ReturnType == typeof(void) ? new CLS_Content.Value() : new CLS_Content.Value(r != null ? r.GetType() : mi.ReturnType, r);
            };
            return content != null ? content.Track(csType.Name + "." + function, call) : call();
        }

        static object[] Args(IList<CLS_Content.Value> ps)
        {
            if (ps == null) return new object[0];
            var a = new object[ps.Count];
            for (int i = 0; i < a.Length; i++)
            {
                object v = ps[i] == null ? null : ps[i].value;
                a[i] = v is SInstance ? ((SInstance)v).obj : v;
            }
            return a;
        }

        static object Invoke(Func<object> f)
        {
            try { return f(); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Picks by argument count (optional parameters may be left out), then by how well the arguments fit.
        static MethodBase Pick(IEnumerable<MethodBase> ms, object[] args)
        {
            MethodBase best = null;
            int bestScore = int.MinValue;
            foreach (MethodBase m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length < args.Length || (ps.Length > args.Length && !ps[args.Length].IsOptional)) continue;
                int score = -10 * (ps.Length - args.Length);
                for (int i = 0; i < args.Length; i++)
                {
                    Type p = ps[i].ParameterType;
                    if (p.IsByRef) p = p.GetElementType();
                    object a = args[i];
                    if (a == null) score += !p.IsValueType || Nullable.GetUnderlyingType(p) != null ? 1 : 0;
                    else if (a.GetType() == p) score += 3;
                    else if (p.IsInstanceOfType(a)) score += 2;
                    else if (a is IConvertible) score += 1;
                    else score -= 100;
                }
                if (score > bestScore) { best = m; bestScore = score; }
            }
            return best;
        }

        static object[] Fit(MethodBase m, object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            var r = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                r[i] = i < args.Length ? ConvertTo(args[i], ps[i].ParameterType) : Type.Missing;
            return r;
        }

        internal static object ConvertTo(object v, Type p)
        {
            if (v == null || p == null) return v;
            if (p.IsByRef) p = p.GetElementType();
            if (p.IsInstanceOfType(v) || !(v is IConvertible)) return v;
            Type t = Nullable.GetUnderlyingType(p) ?? p;
            try
            {
                if (t.IsEnum) return Enum.ToObject(t, Convert.ChangeType(v, Enum.GetUnderlyingType(t), CultureInfo.InvariantCulture));
                return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException) { return v; }
        }
    }

    public class RegHelper_Type : TypeFunction, ICLS_Type
    {
        CLType cltype;
        public string keyword { get; private set; }
        public CLType type { get { return cltype ?? (cltype = csType); } }
        public ICLS_TypeFunction function { get { return this; } }

        protected RegHelper_Type(Type type, string keyword) : base(type) { this.keyword = keyword; }

        public static ICLS_Type MakeType(Type type, string keyword) { return new RegHelper_Type(type, keyword); }
    }

    // Delegate types: registered by keyword like any other type; scripts build delegates in C#.
    public class RegHelper_DeleAction<T> : RegHelper_Type
    {
        public RegHelper_DeleAction(Type type, string keyword) : base(type, keyword) { }
    }

    public class RegHelper_DeleAction : RegHelper_Type
    {
        public RegHelper_DeleAction(Type type, string keyword) : base(type, keyword) { }
    }

    // A class compiled from script source; it is its own ICLS_Type.
    public class SType : TypeFunction, ICLS_Type
    {
        CLType cltype;
        internal SType(Type t) : base(t) { }
        public string Name { get { return csType.Name; } }
        // The compiler's wrapping namespace is left out: a top-level script class has none.
        public string Namespace
        {
            get
            {
                string ns = csType.Namespace;
                return ns == "CSLEScript" ? null : ns != null && ns.StartsWith("CSLEScript.") ? ns.Substring(11) : ns;
            }
        }
        public Type CsType { get { return csType; } }
        public override string ToString() { return Namespace == null ? Name : Namespace + "." + Name; }

        public string keyword { get { return csType.Name; } }
        public CLType type { get { return cltype ?? (cltype = this); } }
        public ICLS_TypeFunction function { get { return this; } }

        protected override CLS_Content.Value Wrap(object o) { return new CLS_Content.Value(this, new SInstance(this, o)); }

        internal MemberInfo FindMember(string name)
        {
            const BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            for (Type c = csType; c != null; c = c.BaseType)
            {
                MemberInfo m = (MemberInfo)c.GetField(name, f) ?? c.GetProperty(name, f);
                if (m != null) return m;
            }
            return null;
        }
    }

    public class SInstance
    {
        public SType type;
        public readonly object obj;
        public readonly Members member;

        public SInstance(SType type, object obj)
        {
            this.type = type;
            this.obj = obj;
            member = new Members(this);
        }

        public override string ToString() { return obj == null ? "null" : obj.ToString(); }

        public class Members
        {
            readonly SInstance owner;
            readonly Dictionary<string, CLS_Content.Value> cache = new Dictionary<string, CLS_Content.Value>();
            internal Members(SInstance owner) { this.owner = owner; }

            public CLS_Content.Value this[string name]
            {
                get
                {
                    CLS_Content.Value v;
                    if (cache.TryGetValue(name, out v)) return v;
                    MemberInfo m = owner.type.FindMember(name);
                    if (m == null) throw new KeyNotFoundException("member " + name + " not in " + owner.type);
                    return cache[name] = new MemberValue(owner.obj, m);
                }
            }
        }

        // Reads and writes the script object's field or property at each access.
        class MemberValue : CLS_Content.Value
        {
            readonly object target;
            readonly FieldInfo fi;
            readonly PropertyInfo pi;

            internal MemberValue(object target, MemberInfo m)
            {
                this.target = target;
                fi = m as FieldInfo;
                pi = m as PropertyInfo;
                type = fi != null ? fi.FieldType : pi.PropertyType;
            }

            public override object value
            {
                get { return fi != null ? fi.GetValue(fi.IsStatic ? null : target) : pi.GetValue(target); }
                set
                {
                    object v = TypeFunction.ConvertTo(value is SInstance ? ((SInstance)value).obj : value, type);
                    if (fi != null) fi.SetValue(fi.IsStatic ? null : target, v);
                    else pi.SetValue(target, v);
                }
            }
        }
    }
}
