// Stand-in for the CSLE script library, handing on to Roslyn: tokens, the small interfaces and the
// run-time content (variables, call stack) that the game passes around.
using System;
using System.Collections.Generic;
using System.Text;

namespace CSLE
{
    public enum TokenType { UNKNOWN, KEYWORD, PUNCTUATION, IDENTIFIER, TYPE, VALUE, STRING }

    public struct Token
    {
        public string text;
        public TokenType type;
        public int pos;
        public int line;
    }

    public interface ICLS_Logger
    {
        void Log(string str);
        void Log_Warn(string str);
        void Log_Error(string str);
    }

    public interface ICLS_TokenParser
    {
        List<string> types { get; }
        IList<Token> Parse(string lines);
    }

    public interface ICLS_Expression
    {
        CLS_Content.Value ComputeValue(CLS_Content content);
    }

    public interface ICLS_Expression_Compiler { }

    public interface ICLS_Type
    {
        string keyword { get; }
        CLType type { get; }
        ICLS_TypeFunction function { get; }
    }

    public interface ICLS_TypeFunction
    {
        CLS_Content.Value New(CLS_Content content, IList<CLS_Content.Value> _params);
        CLS_Content.Value MemberCall(CLS_Content content, object object_this, string function, IList<CLS_Content.Value> _params);
        bool hasMemberCall(string function);
    }

    public class CLS_Content
    {
        public class Value
        {
            public CLType type;
            object v;
            public virtual object value { get { return v; } set { v = value; } }
            public Value() { }
            public Value(CLType type, object value) { this.type = type; v = value; }
            public override string ToString() { return "(" + type + ")" + value; }
        }

        public CLS_Environment environment { get; private set; }
        public SType CallType;
        public SInstance CallThis;
        internal readonly Dictionary<string, Value> values = new Dictionary<string, Value>();
        readonly List<string> stack = new List<string>();
        int depth;

        public CLS_Content(CLS_Environment environment) { this.environment = environment; }

        public void DefineAndSet(string name, CLType type, object value) { values[name] = new Value(type, value); }

        // Runs one call with its name on the stack; a failing call stays on the stack for DumpStack.
        internal Value Track(string what, Func<Value> call)
        {
            if (depth == 0) stack.Clear();
            stack.Add(what);
            depth++;
            try
            {
                Value r = call();
                stack.RemoveAt(stack.Count - 1);
                return r;
            }
            finally { depth--; }
        }

        public string DumpValue()
        {
            var sb = new StringBuilder("DumpValue:\n");
            foreach (var p in values)
                sb.Append("  ").Append(p.Key).Append('=').Append(p.Value.value ?? "null").Append(" (").Append(p.Value.type).Append(")\n");
            return sb.ToString();
        }

        /// <summary>
        /// The tokens argument is ignored in this stub: the stack holds only the descriptive
        /// strings given to Track, so no source text is shown. CSLE uses the tokens to show the
        /// script positions of the calls.
        /// </summary>
        public string DumpStack(IList<Token> tokens)
        {
            var sb = new StringBuilder("DumpStack:\n");
            if (CallType != null) sb.Append("  this: ").Append(CallType).Append('\n');
            for (int i = stack.Count - 1; i >= 0; i--) sb.Append("  at ").Append(stack[i]).Append('\n');
            return sb.ToString();
        }
    }
}
