// Stand-in for the CSLE script library, handing on to Roslyn: the environment (type table,
// tokenizer, compile entry points) and the token parser built on SyntaxFactory.ParseTokens.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Text;

namespace CSLE
{
    public class CLS_Environment
    {
        public ICLS_Logger logger { get; private set; }
        public ICLS_TokenParser tokenParser { get; private set; }
        internal readonly Dictionary<string, ICLS_Type> byKeyword = new Dictionary<string, ICLS_Type>();
        internal readonly List<ScriptImage> images = new List<ScriptImage>();

        public CLS_Environment(ICLS_Logger logger)
        {
            this.logger = logger;
            tokenParser = new CLS_TokenParser();
        }

        public void RegType(ICLS_Type type)
        {
            if (type == null || type.keyword == null) return;
            lock (byKeyword) byKeyword[type.keyword] = type;
            if (!tokenParser.types.Contains(type.keyword)) tokenParser.types.Add(type.keyword);
        }

        public ICLS_Type GetTypeByKeywordQuiet(string keyword)
        {
            ICLS_Type t;
            return keyword != null && byKeyword.TryGetValue(keyword, out t) ? t : null;
        }

        public CLS_Content CreateContent() { return new CLS_Content(this); }

        public IList<Token> ParserToken(string code) { return tokenParser.Parse(code); }

        /// <summary>
        /// SimpleExpression is ignored in this stub. The code is treated as one returned expression
        /// whenever it parses as one, and as a statement list otherwise; CSLE instead uses this
        /// flag to pick how the tokens are compiled.
        /// </summary>
        public ICLS_Expression Expr_CompilerToken(IList<Token> tlist, bool SimpleExpression = false)
        {
            return new ScriptExpression(this, CLS_TokenParser.Join(tlist));
        }

        /// <summary>
        /// embDebugToken is ignored in this stub, so no tokens are kept for error dumps; CSLE uses
        /// the flag to keep them.
        /// </summary>
        public void Project_Compile(Dictionary<string, IList<Token>> project, bool embDebugToken)
        {
            ScriptCompiler.CompileClasses(this, project.Select(p => new KeyValuePair<string, string>(p.Key, CLS_TokenParser.Join(p.Value))).ToList());
        }

        /// <summary>
        /// As in Project_Compile, embDebugToken has no effect in this stub.
        /// </summary>
        public void File_CompileToken(string filename, IList<Token> listToken, bool embDebugToken)
        {
            ScriptCompiler.CompileClasses(this, new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(filename, CLS_TokenParser.Join(listToken)) });
        }
    }

    public class CLS_TokenParser : ICLS_TokenParser
    {
        public List<string> types { get; private set; }

        public CLS_TokenParser() { types = new List<string>(); }

        public IList<Token> Parse(string lines)
        {
            var result = new List<Token>();
            if (string.IsNullOrEmpty(lines)) return result;
            SourceText text = SourceText.From(lines);
            foreach (SyntaxToken st in SyntaxFactory.ParseTokens(lines))
            {
                if (st.IsKind(SyntaxKind.EndOfFileToken)) break;
                var t = new Token { text = st.Text, pos = st.SpanStart, line = text.Lines.GetLineFromPosition(st.SpanStart).LineNumber + 1 };
                t.type = Classify(st.Kind(), t.text);
                result.Add(t);
            }
            return result;
        }

        TokenType Classify(SyntaxKind k, string text)
        {
            switch (k)
            {
                case SyntaxKind.IdentifierToken: return types.Contains(text) ? TokenType.TYPE : TokenType.IDENTIFIER;
                case SyntaxKind.NumericLiteralToken:
                case SyntaxKind.TrueKeyword:
                case SyntaxKind.FalseKeyword:
                case SyntaxKind.NullKeyword: return TokenType.VALUE;
                case SyntaxKind.StringLiteralToken:
                case SyntaxKind.CharacterLiteralToken:
                case SyntaxKind.InterpolatedStringToken:
                case SyntaxKind.SingleLineRawStringLiteralToken:
                case SyntaxKind.MultiLineRawStringLiteralToken:
                case SyntaxKind.Utf8StringLiteralToken: return TokenType.STRING;
            }
            if (SyntaxFacts.IsPredefinedType(k) && types.Contains(text)) return TokenType.TYPE;
            if (SyntaxFacts.IsKeywordKind(k)) return TokenType.KEYWORD;
            if (SyntaxFacts.IsPunctuation(k)) return TokenType.PUNCTUATION;
            return TokenType.UNKNOWN;
        }

        // Rebuilds source from tokens: original lines are kept (so diagnostics point at the script's
        // own lines) and tokens that were adjacent stay adjacent (so "> >" does not split a ">>").
        internal static string Join(IList<Token> tokens)
        {
            var sb = new System.Text.StringBuilder();
            if (tokens == null) return "";
            int line = 1, end = -1;
            foreach (Token t in tokens)
            {
                if (t.text == null) continue;
                if (t.line > line) { sb.Append('\n', t.line - line); line = t.line; }
                else if (sb.Length > 0 && t.pos != end) sb.Append(' ');
                sb.Append(t.text);
                line += t.text.Count(c => c == '\n');
                end = t.pos + t.text.Length;
            }
            return sb.ToString();
        }
    }
}
