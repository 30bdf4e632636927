// Stand-in for SQL Server Compact (System.Data.SqlServerCe): the T-SQL forms SQL CE accepts,
// carried over to SQLite. Functions become SQLite functions (SqlCeFunctions.cs); what SQLite
// cannot express as a function gets a small rewrite here. What SQL CE itself refuses (stored
// procedures, DECLARE, IF ... BEGIN, three-part names) is refused with an SqlCeException.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeDialect
    {
        private enum K { Word, Str, Num, Punct, Space }

        private sealed class Tok
        {
            public K Kind;
            public string Text;
            public Tok(K kind, string text) { Kind = kind; Text = text; }
            public bool Is(string w) { return (Kind == K.Word || Kind == K.Punct) && string.Equals(Text, w, StringComparison.OrdinalIgnoreCase); }
        }

        private static readonly HashSet<string> StringFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SUBSTRING", "SQLCE_LEFT", "SQLCE_RIGHT", "LTRIM", "RTRIM", "UPPER", "LOWER", "REPLACE", "SQLCE_CONVERT_STR"
        };

        private static readonly HashSet<string> Delimiters = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "FROM", "WHERE", "AND", "OR", "AS", "THEN", "ELSE", "WHEN", "END", "CASE", "ON", "SET",
            "VALUES", "ORDER", "GROUP", "BY", "HAVING", "LIKE", "IN", "NOT", "IS", "UNION", "JOIN", "INTO",
            "BETWEEN", "ASC", "DESC", "DISTINCT", "EXISTS", "ESCAPE", "INNER", "OUTER", "CROSS", "FULL", "LEFT", "RIGHT",
            "WITH", "DEFAULT", "ALL", "ANY", "SOME", "EXCEPT", "INTERSECT", "LIMIT",
            ",", "=", "<", ">", "<=", ">=", "<>", "!=", ";"
        };

        public static string Translate(string sql)
        {
            List<Tok> t = Tokenize(sql ?? string.Empty);
            Refuse(t);
            StripDbo(t);
            Functions(t);
            DateArithmetic(t);
            DeleteFrom(t);
            TableHints(t);
            Top(t);
            OffsetFetch(t);
            Concatenation(t);
            StringBuilder sb = new StringBuilder();
            foreach (Tok x in t)
                sb.Append(x.Text);
            string text = sb.ToString();
            int first = Next(t, -1);
            // An IDENTITY(seed, increment) clause loses its seed and increment in this rewrite, so
            // keys start at 1 and step by 1 in this stub, unlike SQL Server Compact, which honours
            // them: with IDENTITY(100, 5) the first row gets 100 there but 1 here.
            if (first >= 0 && (t[first].Is("CREATE") || t[first].Is("ALTER")))
            {
                // IDENTITY columns are SQLite's autoincrement key; a DEFAULT expression needs
                // parentheses in SQLite.
                text = Identity.Replace(text, "INTEGER PRIMARY KEY AUTOINCREMENT");
                text = DefaultCall.Replace(text, "DEFAULT ($1)");
            }
            return text;
        }

        private static readonly Regex Identity = new Regex(@"\b(?:int|integer|bigint)\s+IDENTITY\s*(?:\(\s*\d+\s*,\s*\d+\s*\))?(?:\s+NOT\s+NULL)?(?:\s+PRIMARY\s+KEY)?", RegexOptions.IgnoreCase);
        private static readonly Regex DefaultCall = new Regex(@"\bDEFAULT\s+(\w+\s*\([^()]*\))", RegexOptions.IgnoreCase);

        private static List<Tok> Tokenize(string s)
        {
            List<Tok> list = new List<Tok>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                    list.Add(new Tok(K.Space, s.Substring(start, i - start)));
                }
                else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
                {
                    while (i < s.Length && s[i] != '\n') i++;
                    list.Add(new Tok(K.Space, " "));
                }
                else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
                {
                    int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = e < 0 ? s.Length : e + 2;
                    list.Add(new Tok(K.Space, " "));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\''))
                {
                    if (c != '\'') { i++; start = i; }
                    i++;
                    while (i < s.Length)
                    {
                        if (s[i] == '\'')
                        {
                            if (i + 1 < s.Length && s[i + 1] == '\'') { i += 2; continue; }
                            i++;
                            break;
                        }
                        i++;
                    }
                    list.Add(new Tok(K.Str, s.Substring(start, i - start)));
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    i++;
                    while (i < s.Length)
                    {
                        if (s[i] == close)
                        {
                            if (i + 1 < s.Length && s[i + 1] == close) { i += 2; continue; }
                            i++;
                            break;
                        }
                        i++;
                    }
                    list.Add(new Tok(K.Word, s.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++;
                    list.Add(new Tok(K.Num, s.Substring(start, i - start)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#' || c == '$' || c > 127)
                {
                    i++;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$' || s[i] > 127)) i++;
                    list.Add(new Tok(K.Word, s.Substring(start, i - start)));
                }
                else
                {
                    if ((c == '<' || c == '>' || c == '!' || c == '|') && i + 1 < s.Length && (s[i + 1] == '=' || s[i + 1] == '>' || s[i + 1] == '|'))
                        i += 2;
                    else
                        i++;
                    list.Add(new Tok(K.Punct, s.Substring(start, i - start)));
                }
            }
            return list;
        }

        private static int Next(List<Tok> t, int i)
        {
            for (int j = i + 1; j < t.Count; j++)
                if (t[j].Kind != K.Space)
                    return j;
            return -1;
        }

        private static int Prev(List<Tok> t, int i)
        {
            for (int j = i - 1; j >= 0; j--)
                if (t[j].Kind != K.Space)
                    return j;
            return -1;
        }

        private static bool IsCall(List<Tok> t, int i)
        {
            int n = Next(t, i);
            return t[i].Kind == K.Word && n >= 0 && t[n].Is("(");
        }

        private static int Close(List<Tok> t, int open)
        {
            int depth = 0;
            for (int j = open; j < t.Count; j++)
            {
                if (t[j].Is("(")) depth++;
                else if (t[j].Is(")")) { depth--; if (depth == 0) return j; }
            }
            throw new SqlCeException("There was an error parsing the query. [ Token in error = ( ]", null);
        }

        private static int Open(List<Tok> t, int close)
        {
            int depth = 0;
            for (int j = close; j >= 0; j--)
            {
                if (t[j].Is(")")) depth++;
                else if (t[j].Is("(")) { depth--; if (depth == 0) return j; }
            }
            return -1;
        }

        private static string Bare(string word)
        {
            if (word.Length > 1 && (word[0] == '[' || word[0] == '"'))
                return word.Substring(1, word.Length - 2);
            return word;
        }

        private static void Refuse(List<Tok> t)
        {
            int first = Next(t, -1);
            if (first < 0)
                return;
            string w = t[first].Text.ToUpperInvariant();
            if (w == "EXEC" || w == "EXECUTE" || w == "DECLARE" || w == "IF" || w == "BEGIN" || w == "WHILE" || w == "PRINT")
                throw new SqlCeException("There was an error parsing the query. [ Token in error = " + t[first].Text + " ]", null);
            if (t[first].Kind == K.Word && w != "SELECT" && w != "INSERT" && w != "UPDATE" && w != "DELETE" && w != "CREATE"
                && w != "ALTER" && w != "DROP" && w != "(")
                throw new SqlCeException("There was an error parsing the query. [ Token in error = " + t[first].Text + " ]", null);
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Kind != K.Word || string.Equals(Bare(t[i].Text), "dbo", StringComparison.OrdinalIgnoreCase))
                    continue;
                int p0 = Prev(t, i);
                if (p0 >= 0 && t[p0].Is("."))
                    continue;
                int d1 = Next(t, i);
                if (d1 < 0 || !t[d1].Is(".")) continue;
                int w2 = Next(t, d1);
                if (w2 < 0 || t[w2].Kind != K.Word) continue;
                int d2 = Next(t, w2);
                if (d2 < 0 || !t[d2].Is(".")) continue;
                int w3 = Next(t, d2);
                if (w3 >= 0 && (t[w3].Kind == K.Word || t[w3].Is("*")))
                    throw new SqlCeException("There was an error parsing the query. [ Token in error = " + t[i].Text + " ]", null);
            }
        }

        private static void StripDbo(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Kind == K.Word && string.Equals(Bare(t[i].Text), "dbo", StringComparison.OrdinalIgnoreCase))
                {
                    int d = Next(t, i);
                    int p = Prev(t, i);
                    if (d >= 0 && t[d].Is(".") && !(p >= 0 && t[p].Is(".")))
                    {
                        t[i].Text = string.Empty;
                        t[d].Text = string.Empty;
                    }
                }
            }
        }

        // Function names SQLite lacks or reads as keywords; date parts and CONVERT/CAST types
        // become string arguments.
        private static void Functions(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!IsCall(t, i))
                    continue;
                int p = Prev(t, i);
                if (p >= 0 && t[p].Is("."))
                    continue;
                string name = t[i].Text.ToUpperInvariant();
                int open = Next(t, i);
                switch (name)
                {
                    case "ISNULL": t[i].Text = "IFNULL"; break;
                    case "LEFT": t[i].Text = "SQLCE_LEFT"; break;
                    case "RIGHT": t[i].Text = "SQLCE_RIGHT"; break;
                    case "DATEADD":
                    case "DATEDIFF":
                    case "DATEPART":
                    case "DATENAME":
                        {
                            int part = Next(t, open);
                            if (part >= 0 && t[part].Kind == K.Word)
                            {
                                t[part].Kind = K.Str;
                                t[part].Text = "'" + Bare(t[part].Text) + "'";
                            }
                            break;
                        }
                    case "CONVERT":
                        {
                            int close = Close(t, open);
                            int comma = -1;
                            for (int j = open + 1, depth = 0; j < close; j++)
                            {
                                if (t[j].Is("(")) depth++;
                                else if (t[j].Is(")")) depth--;
                                else if (depth == 0 && t[j].Is(",")) { comma = j; break; }
                            }
                            if (comma < 0)
                                break;
                            string type = Join(t, open + 1, comma).Trim();
                            for (int j = open + 1; j < comma; j++)
                                t[j].Text = string.Empty;
                            t[open + 1] = new Tok(K.Str, "'" + type + "'");
                            t[i].Text = IsCharType(type) ? "SQLCE_CONVERT_STR" : "SQLCE_CONVERT";
                            break;
                        }
                    case "CAST":
                        {
                            int close = Close(t, open);
                            int asTok = -1;
                            for (int j = open + 1, depth = 0; j < close; j++)
                            {
                                if (t[j].Is("(")) depth++;
                                else if (t[j].Is(")")) depth--;
                                else if (depth == 0 && t[j].Is("AS")) asTok = j;
                            }
                            if (asTok < 0)
                                break;
                            string type = Join(t, asTok + 1, close).Trim();
                            // CAST(expr AS type) -> SQLCE_CONVERT('type', expr)
                            List<Tok> expr = t.GetRange(open + 1, asTok - open - 1);
                            t.RemoveRange(open + 1, close - open - 1);
                            t.Insert(open + 1, new Tok(K.Str, "'" + type + "'"));
                            t.Insert(open + 2, new Tok(K.Punct, ","));
                            t.InsertRange(open + 3, expr);
                            t[i].Text = IsCharType(type) ? "SQLCE_CONVERT_STR" : "SQLCE_CONVERT";
                            break;
                        }
                }
            }
        }

        private static bool IsCharType(string type)
        {
            string u = type.ToUpperInvariant();
            return u.StartsWith("VARCHAR") || u.StartsWith("NVARCHAR") || u.StartsWith("CHAR") || u.StartsWith("NCHAR")
                || u.StartsWith("NTEXT") || u.StartsWith("TEXT");
        }

        private static string Join(List<Tok> t, int from, int to)
        {
            StringBuilder sb = new StringBuilder();
            for (int j = from; j < to; j++)
                sb.Append(t[j].Text);
            return sb.ToString();
        }

        // GETDATE() + n / GETDATE() - n counts days, as datetime arithmetic does in T-SQL.
        private static void DateArithmetic(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!(t[i].Kind == K.Word && t[i].Text.Equals("GETDATE", StringComparison.OrdinalIgnoreCase) && IsCall(t, i)))
                    continue;
                int open = Next(t, i);
                int close = Close(t, open);
                int op = Next(t, close);
                if (op < 0 || !(t[op].Is("+") || t[op].Is("-")))
                    continue;
                int operand = Next(t, op);
                if (operand < 0)
                    continue;
                int end = operand;
                if (t[operand].Is("("))
                    end = Close(t, operand);
                else if (IsCall(t, operand))
                    end = Close(t, Next(t, operand));
                else if (t[operand].Kind == K.Word)
                {
                    int d = Next(t, operand);
                    if (d >= 0 && t[d].Is(".") && Next(t, d) >= 0)
                        end = Next(t, d);
                }
                string sign = t[op].Text == "-" ? "-1" : "1";
                string operandText = Join(t, operand, end + 1);
                for (int j = i; j <= end; j++)
                    t[j].Text = string.Empty;
                t[i] = new Tok(K.Word, "SQLCE_ADDDAYS(GETDATE()," + sign + ",(" + operandText + "))");
            }
        }

        // DELETE without FROM, INSERT without INTO
        private static void DeleteFrom(List<Tok> t)
        {
            int first = Next(t, -1);
            if (first < 0)
                return;
            int n = Next(t, first);
            if (n < 0)
                return;
            if (t[first].Is("DELETE") && !t[n].Is("FROM"))
                t[first].Text = "DELETE FROM";
            else if (t[first].Is("INSERT") && !t[n].Is("INTO"))
                t[first].Text = "INSERT INTO";
        }

        private static readonly HashSet<string> LockHints = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "NOLOCK", "HOLDLOCK", "PAGLOCK", "ROWLOCK", "TABLOCK", "UPDLOCK", "XLOCK", ","
        };

        // table lock hints: WITH (NOLOCK) etc. have no meaning for SQLite
        private static void TableHints(List<Tok> t)
        {
            // Lock hints are removed without any effect in this stub, so WITH (UPDLOCK) or WITH
            // (TABLOCK) takes no lock, unlike SQL Server Compact, which applies the hinted lock.
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("WITH"))
                    continue;
                int open = Next(t, i);
                if (open < 0 || !t[open].Is("("))
                    continue;
                int close = Close(t, open);
                bool hints = close > open + 1;
                for (int j = open + 1; j < close; j++)
                    if (t[j].Kind != K.Space && !LockHints.Contains(t[j].Text))
                        hints = false;
                if (hints)
                    for (int j = i; j <= close; j++)
                        t[j].Text = string.Empty;
            }
        }

        // TOP n / TOP (n) becomes LIMIT n at the end of the same query block.
        private static void Top(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("TOP"))
                    continue;
                int p = Prev(t, i);
                if (p < 0)
                    continue;
                if (t[p].Is("DISTINCT") || t[p].Is("ALL"))
                    p = Prev(t, p);
                if (p < 0 || !t[p].Is("SELECT"))
                    continue;
                int n = Next(t, i);
                if (n < 0)
                    continue;
                string count;
                int last;
                if (t[n].Is("("))
                {
                    last = Close(t, n);
                    count = Join(t, n, last + 1);
                }
                else
                {
                    last = n;
                    count = t[n].Text;
                }
                for (int j = i; j <= last; j++)
                    t[j].Text = string.Empty;
                int depth = 0;
                int at = t.Count;
                for (int j = last + 1; j < t.Count; j++)
                {
                    if (t[j].Is("(")) depth++;
                    else if (t[j].Is(")"))
                    {
                        if (depth == 0) { at = j; break; }
                        depth--;
                    }
                    else if (depth == 0 && t[j].Is(";")) { at = j; break; }
                }
                t.Insert(at, new Tok(K.Space, " LIMIT " + count + " "));
            }
        }

        // ORDER BY … OFFSET n ROW[S] [FETCH FIRST|NEXT m ROW[S] ONLY] becomes LIMIT m OFFSET n.
        private static void OffsetFetch(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                int rows = t[i].Is("OFFSET") ? RowsAfter(t, i) : -1;
                if (rows < 0)
                    continue;
                string limit = "-1";
                int end = rows;
                int fetch = Next(t, rows);
                int only = fetch >= 0 && t[fetch].Is("FETCH") ? Next(t, RowsAfter(t, Next(t, fetch))) : -1;
                if (only >= 0 && t[only].Is("ONLY"))
                {
                    limit = Join(t, Next(t, fetch) + 1, Prev(t, only));
                    end = only;
                }
                string offset = Join(t, i + 1, rows);
                for (int j = i; j <= end; j++)
                    t[j].Text = string.Empty;
                t[i] = new Tok(K.Space, " LIMIT " + limit + " OFFSET " + offset + " ");
            }
        }

        // the ROW or ROWS that ends the count expression after token i, or -1
        private static int RowsAfter(List<Tok> t, int i)
        {
            for (int j = Next(t, i); j >= 0; j = Next(t, j))
            {
                if (t[j].Is("ROW") || t[j].Is("ROWS"))
                    return j;
                if (t[j].Is("("))
                    j = Close(t, j);
                else if (t[j].Is(")") || (t[j].Kind != K.Str && Delimiters.Contains(t[j].Text)))
                    return -1;
            }
            return -1;
        }

        // '+' adds numbers and joins strings in T-SQL, chosen by the operands' types at run time:
        // a run of '+' (and '-') becomes SQLCE_ADD(...) calls, left to right. A run with an
        // operand this cannot isolate (e.g. a CASE expression) keeps '+', turned into '||' when one
        // operand is a string literal or a string function.
        private static void Concatenation(List<Tok> t)
        {
            int runStart = 0;
            Stack<int> starts = new Stack<int>();
            for (int i = 0; i <= t.Count; i++)
            {
                bool end = i == t.Count;
                if (!end && t[i].Is("("))
                {
                    starts.Push(runStart);
                    runStart = i + 1;
                    continue;
                }
                if (end || t[i].Is(")") || (t[i].Kind != K.Str && Delimiters.Contains(t[i].Text)))
                {
                    FixRun(t, runStart, i);
                    if (!end && t[i].Is(")") && starts.Count > 0)
                    {
                        runStart = starts.Pop();
                        continue;
                    }
                    runStart = i + 1;
                }
            }
        }

        private static bool EndsOperand(Tok x)
        {
            return x.Kind == K.Word || x.Kind == K.Num || x.Kind == K.Str || x.Is(")");
        }

        private static void FixRun(List<Tok> t, int from, int to)
        {
            List<int> ops = new List<int>();
            bool plus = false;
            int depth = 0;
            Tok last = null;
            for (int j = from; j < to; j++)
            {
                if (t[j].Kind == K.Space || t[j].Text.Length == 0)
                    continue;
                if (t[j].Is("(")) depth++;
                else if (t[j].Is(")")) depth--;
                else if (depth == 0 && (t[j].Is("+") || t[j].Is("-")) && last != null && EndsOperand(last))
                {
                    ops.Add(j);
                    plus |= t[j].Is("+");
                }
                last = t[j];
            }
            if (!plus)
                return;
            // operand bounds: first and last significant token of each operand
            List<int[]> operands = new List<int[]>();
            int a = from;
            for (int k = 0; k <= ops.Count; k++)
            {
                int b = k < ops.Count ? ops[k] : to;
                int f = -1, l = -1;
                for (int j = a; j < b; j++)
                    if (t[j].Kind != K.Space && t[j].Text.Length > 0) { if (f < 0) f = j; l = j; }
                if (f < 0 || (k < ops.Count && Delimiters.Contains(t[l].Text)))
                {
                    // In this fallback, a '+' whose neighbours are not a string literal or a
                    // listed string function stays '+', and SQLite's '+' is always numeric
                    // addition. So a + b on two nvarchar columns gives a number in this stub,
                    // unlike SQL Server Compact, which joins the two strings.
                    Literal(t, ops);
                    return;
                }
                if (k == ops.Count && l > f && ((t[l].Kind == K.Word && !IsCall(t, l)) || t[l].Kind == K.Str))
                {
                    int p = Prev(t, l);
                    if (p >= f && EndsOperand(t[p]))
                        l = p; // a trailing alias without AS, a name or a quoted one
                }
                operands.Add(new int[] { f, l });
                a = b + 1;
            }
            StringBuilder prefix = new StringBuilder();
            for (int k = ops.Count - 1; k >= 0; k--)
                prefix.Append(t[ops[k]].Is("+") ? "SQLCE_ADD(" : "(");
            t[operands[0][0]].Text = prefix + t[operands[0][0]].Text;
            for (int k = 0; k < ops.Count; k++)
            {
                t[ops[k]].Text = t[ops[k]].Is("+") ? "," : "-";
                t[operands[k + 1][1]].Text = t[operands[k + 1][1]].Text + ")";
            }
        }

        private static void Literal(List<Tok> t, List<int> ops)
        {
            bool stringy = false;
            foreach (int j in ops)
                if (t[j].Is("+") && (IsStringOperand(t, Prev(t, j), true) || IsStringOperand(t, Next(t, j), false)))
                    stringy = true;
            if (stringy)
                foreach (int j in ops)
                    if (t[j].Is("+"))
                        t[j].Text = "||";
        }

        private static bool IsStringOperand(List<Tok> t, int j, bool left)
        {
            if (j < 0)
                return false;
            if (t[j].Kind == K.Str)
                return true;
            if (left && t[j].Is(")"))
            {
                int open = Open(t, j);
                int f = Prev(t, open);
                return f >= 0 && t[f].Kind == K.Word && StringFunctions.Contains(t[f].Text);
            }
            if (!left && t[j].Kind == K.Word && IsCall(t, j))
                return StringFunctions.Contains(t[j].Text);
            return false;
        }
    }
}
