// Stand-in for the analyzer platform: the SCPI parser and executor that runs program messages on the command tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data;

namespace Keysight.Ccl.Api.UI.Scpi
{
    // Runs one line of SCPI (units separated by ';') and returns the replies of its queries.
    public partial class ScpiEngine
    {
        private readonly ScpiTree _tree;

        public ScpiEngine(ScpiTree tree) { _tree = tree; }

        public Func<string> Identity { get; set; }
        public Action Reset { get; set; }
        public Action Wait { get; set; }
        public TextWriter Trace { get; set; }
        public ScpiErrorQueue Errors => _tree.StatusSystem.ScpiErrorQueue;

        public IList<string> Execute(string line)
        {
            var replies = new List<string>();
            ScpiNode context = _tree.Root;
            foreach (string unit in Split(line ?? "", ';'))
            {
                string u = unit.Trim();
                if (u.Length == 0) continue;
                if (HasInvalidCharacter(u)) { Errors.Post(ScpiStatusNumber.InvalidCharacter, "Invalid character"); continue; }
                int sp = 0;
                while (sp < u.Length && !char.IsWhiteSpace(u[sp])) sp++;
                string header = u.Substring(0, sp);
                List<string> args = Split(u.Substring(sp), ',').Select(a => a.Trim()).Where(a => a.Length > 0).ToList();
                try
                {
                    string reply = header.StartsWith("*") && _tree.FindNode(header) == null ? Common(header.ToUpperInvariant()) : Run(header, args, ref context);
                    if (reply != null) replies.Add(reply);
                }
                catch (Exception e) { Report(e); }
            }
            return replies;
        }

        // An error as the queue holds it; an action called by reflection reports the exception inside.
        private void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            if (e is InstrumentException ie) { Errors.Post(ie.StatusNumber, ie.Message); return; }
            if (e is ScpiError se) { Errors.Post((ScpiStatusNumber)se.Number, se.Message); return; }
            Trace?.WriteLine(e);
            Errors.Post((ScpiStatusNumber)(-200), "Execution error;" + string.Join(" ", e.Message.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)));
        }

        // A character that no header, number, enum or separator may hold (outside strings and block data).
        private static bool HasInvalidCharacter(string unit)
        {
            char quote = '\0';
            foreach (char ch in unit)
            {
                if (quote != '\0') { if (ch == quote) quote = '\0'; continue; }
                if (ch == '"' || ch == '\'') { quote = ch; continue; }
                if (ch == '#') return false;
                if (char.IsLetterOrDigit(ch) || char.IsWhiteSpace(ch) || ":*?,.+-_()[]<>=/".IndexOf(ch) >= 0) continue;
                return true;
            }
            return false;
        }

        private string Common(string header)
        {
            switch (header)
            {
                case "*IDN?": return Identity?.Invoke() ?? "";
                case "*RST": Reset?.Invoke(); return null;
                case "*CLS": Errors.Clear(); return null;
                case "*WAI": Wait?.Invoke(); return null;
                // *OPC only returns here. Under IEEE 488.2 it sets the Operation Complete bit of
                // the Standard Event Status Register once pending operations finish, and this stub
                // never sets it.
                case "*OPC": return null;
                case "*OPC?": Wait?.Invoke(); return "1";
                // Only these six common commands are handled outside the tree. Other common
                // commands that IEEE 488.2 requires of every instrument, such as *ESR?, *STB?,
                // *SRE or *TST?, give error -113 here unless the tree holds them.
                default: throw new ScpiError(-113, "Undefined header");
            }
        }

        private string Run(string header, List<string> args, ref ScpiNode context)
        {
            bool query = header.EndsWith("?");
            string h = query ? header.Substring(0, header.Length - 1) : header;
            ScpiNode start = context;
            if (h.StartsWith(":")) { start = _tree.Root; h = h.Substring(1); }
            string[] keywords = h.Split(':');
            var path = new List<KeyValuePair<ScpiNode, int>>();
            var written = new List<bool>();
            bool found = Walk(start, keywords, 0, path, written, query);
            if (!found && start != _tree.Root) { start = _tree.Root; path.Clear(); written.Clear(); found = Walk(start, keywords, 0, path, written, query); }
            if (!found && IsSystemError(keywords) && query) return Errors.Next();
            if (!found) throw new ScpiError(-113, "Undefined header");

            foreach (var step in path)
            {
                NumericSuffixDataElement suffix = step.Key.NumericSuffix;
                if (suffix == null) continue;
                if (step.Value < 1 || (suffix.MaxSuffix > 0 && step.Value > suffix.MaxSuffix)) throw new ScpiError(-114, "Header suffix out of range");
                suffix.Value = step.Value;
            }
            ScpiNode leaf = path[path.Count - 1].Key;
            // The next header is relative to the parent of the last keyword written, as written: the keyword
            // written before it (optional ones left out do not count); with one keyword written, where it was found.
            int last = written.LastIndexOf(true);
            int before = last > 0 ? written.LastIndexOf(true, last - 1) : -1;
            context = before >= 0 ? path[before].Key : start;

            if (query)
            {
                ScpiQuery q = leaf.Query;
                if (q.Binding != null) return Reply(q.Binding, leaf, path);
                Fill(q.Parameters, args, out _);
                q.Action?.Execute();
                if (q.Responses.Length == 0) return q.Action?.BackingData == null ? null : Format(q.Action.BackingData.Value);
                return string.Join(",", q.Responses.Select(r => r is ArbitraryAsciiResponse ? r.DataElement?.Value?.ToString() : Format(r.DataElement?.Value ?? (r as IDataObject)?.Value)));
            }
            ScpiCommand c = leaf.Command;
            if (c.Binding != null) { Write(c.Binding, leaf, path, args); return null; }
            bool clippedArgument;
            List<double> given = Fill(c.Parameters, args, out clippedArgument);
            ClipReported(given, () => c.Action?.Invoke(), clippedArgument);
            return null;
        }

        // Runs an action given numbers; an argument already clipped, or a setting that clips one of them,
        // is reported once as for a bound parameter (the mode's data-out-of-range switch mutes the report);
        // the action's own report of an argument already clipped is muted.
        private void ClipReported(List<double> given, Action action, bool clipped = false)
        {
            bool mute = clipped && Errors.IsEnabled(ScpiStatusNumber.DataOutOfRange);
            if (mute) Errors.SADisableEvent(ScpiStatusNumber.DataOutOfRange);
            ParameterBase.Clipped = v => clipped |= given.Contains(v);
            try { action(); }
            finally { ParameterBase.Clipped = null; if (mute) Errors.SAEnableEvent(ScpiStatusNumber.DataOutOfRange); }
            if (clipped) Errors.Post(ScpiStatusNumber.DataOutOfRange, "Data out of range");
        }

        private static bool IsSystemError(string[] k) =>
            k.Length >= 2 && Is(k[0], "SYSTem") && Is(k[1], "ERRor") && (k.Length == 2 || (k.Length == 3 && Is(k[2], "NEXT")));

        private static bool Is(string keyword, string longForm) =>
            string.Equals(keyword, longForm, StringComparison.OrdinalIgnoreCase) || string.Equals(keyword, ScpiUtil.ShortForm(longForm), StringComparison.OrdinalIgnoreCase);

        // Depth-first match of the keywords; optional nodes may be skipped in the header. written tells,
        // for each node of the path, whether a keyword of the header named it.
        private static bool Walk(ScpiNode node, string[] k, int i, List<KeyValuePair<ScpiNode, int>> path, List<bool> written, bool query)
        {
            if (i == k.Length)
            {
                if (query ? node.Query != null : node.Command != null) return true;
                foreach (ScpiNode child in node.Children)
                    if (child.IsOptional && Try(child, 1, false, k, i, path, written, query)) return true;
                return false;
            }
            foreach (ScpiNode child in node.FindChildren(k[i]))
            {
                int suffix;
                child.Matches(k[i], out suffix);
                if (Try(child, suffix, true, k, i + 1, path, written, query)) return true;
            }
            foreach (ScpiNode child in node.Children)
                if (child.IsOptional && Try(child, 1, false, k, i, path, written, query)) return true;
            return false;
        }

        private static bool Try(ScpiNode child, int suffix, bool named, string[] k, int i, List<KeyValuePair<ScpiNode, int>> path, List<bool> written, bool query)
        {
            path.Add(new KeyValuePair<ScpiNode, int>(child, suffix));
            written.Add(named);
            if (Walk(child, k, i, path, written, query)) return true;
            path.RemoveAt(path.Count - 1);
            written.RemoveAt(written.Count - 1);
            return false;
        }

        // The bound setting: the parameter itself, or the array element the header's suffix selects.
        private static object Target(ScpiBinding b, ScpiNode leaf, List<KeyValuePair<ScpiNode, int>> path)
        {
            if (!b.IsArray) return b.Target;
            int index = Suffix(b, leaf, path) - 1;
            var array = (IParameterArray)b.Target;
            if (index < 0 || index >= array.Size) throw new ScpiError(-114, "Header suffix out of range");
            return array[index];
        }

        // The numeric suffix of the header keyword the binding names (1 when none).
        private static int Suffix(ScpiBinding b, ScpiNode leaf, List<KeyValuePair<ScpiNode, int>> path)
        {
            ScpiNode n = leaf;
            for (int up = 0; up < b.SuffixLevelsUp && n != null; up++) n = n.Parent;
            foreach (var step in path) if (b.SuffixLevelsUp >= 0 && step.Key == n) return step.Value;
            return 1;
        }

        // An enum parameter answers its value by the choice names its members give.
        private static string Reply(ScpiBinding b, ScpiNode leaf, List<KeyValuePair<ScpiNode, int>> path)
        {
            object t = Target(b, leaf, path);
            if (t is IEnumParameter e) return EnumName(e.Value.Boxed, e.Members);
            return Format(t is IDataObject d ? d.Value : t);
        }

        private void Write(ScpiBinding b, ScpiNode leaf, List<KeyValuePair<ScpiNode, int>> path, List<string> args)
        {
            object t = Target(b, leaf, path);
            if (t is ImmediateAction action)
            {
                DataElement[] ps = action.MethodParameters ?? new DataElement[0];
                object[] values = new object[ps.Length];
                // An arrayed action gets the header's numeric suffix as its first argument.
                int first = action.IsArray && ps.Length > 0 ? 1 : 0;
                if (first == 1) values[0] = Suffix(b, leaf, path);
                for (int i = first; i < ps.Length && i - first < args.Count; i++) values[i] = Parse(args[i - first], ps[i].ValueType, null);
                ClipReported(values.Skip(first).Where(IsNumber).Select(ToDouble).ToList(), () => action.Invoke(values));
                return;
            }
            var p = t as IParameter;
            if (p == null) throw new ScpiError(-200, "Execution error");
            if (args.Count == 0) throw new ScpiError(-109, "Missing parameter");
            bool list = typeof(ListValue).IsAssignableFrom(p.ValueType);
            if (!list && args.Count > 1) throw new ScpiError(-108, "Parameter not allowed");
            object value = list ? ParseList(p, args) : Parse(args[0], p.ValueType, p);
            p.Value = value;
            // A number outside the parameter's limits is clipped by it and reported; a value that a
            // rule changes afterwards is not.
            double requested = IsNumber(value) ? ToDouble(value) : double.NaN;
            if (!double.IsNaN(requested)
                && (requested < Bound(p, "MinValue", double.MinValue) || requested > Bound(p, "MaxValue", double.MaxValue)))
                Errors.Post(ScpiStatusNumber.DataOutOfRange, "Data out of range");
        }

        private static bool IsNumber(object v) => v is double || v is int || v is long || v is short;
        private static double ToDouble(object v) => Convert.ToDouble(v, CultureInfo.InvariantCulture);

        // Parses the arguments into the parameters' elements; returns the single numbers given. A number
        // outside the limits its element declares is clipped to them (clipped tells).
        private static List<double> Fill(ScpiParameter[] ps, List<string> args, out bool clipped)
        {
            var numbers = new List<double>();
            clipped = false;
            int i = 0;
            foreach (ScpiParameter p in ps)
            {
                DataElement e = p.DataElement;
                if (e == null) { i++; continue; }
                if (e is ListDataElement list)
                {
                    Type et = list.ElementType ?? typeof(double);
                    Array values = Array.CreateInstance(et, Math.Max(0, args.Count - i));
                    for (int j = 0; i < args.Count; i++, j++) values.SetValue(Parse(args[i], et, null), j);
                    e.Value = new ListValue(values);
                    continue;
                }
                if (i >= args.Count) continue;
                object value = Parse(args[i++], e.ValueType, null);
                if (e is DoubleDataElement d && IsNumber(value))
                {
                    double v = ToDouble(value);
                    double limited = Math.Min(Math.Max(v, d.DomainLowLimit?.Limit ?? v), d.DomainHighLimit?.Limit ?? v);
                    if (limited != v) { clipped = true; value = limited; }
                }
                if (IsNumber(value)) numbers.Add(ToDouble(value));
                e.Value = value;
            }
            if (i < args.Count) throw new ScpiError(-108, "Parameter not allowed");
            return numbers;
        }

        // A list setting's entries parse as the setting they stand for (its ElementType), or as the T of
        // an SAListValue<T>, else as numbers.
        private static ListValue ParseList(IParameter p, List<string> args)
        {
            IParameter element = (p as IListParameter)?.ElementType as IParameter;
            Type et = element?.ValueType ?? (p.ValueType.IsGenericType ? p.ValueType.GetGenericArguments()[0] : typeof(double));
            Array values = Array.CreateInstance(et, args.Count);
            for (int i = 0; i < args.Count; i++) values.SetValue(Parse(args[i], et, element), i);
            return p.ValueType == typeof(ListValue) ? new ListValue(values) : (ListValue)Activator.CreateInstance(p.ValueType, values);
        }

        // One argument token as the type it fills.
        public static object Parse(string token, Type type, IParameter target)
        {
            string s = token.Trim();
            if (type == typeof(string)) return Unquote(s);
            if (type == typeof(bool))
            {
                // Boolean arguments here accept only ON, OFF, 1, 0 and the words TRUE and FALSE.
                // SCPI instead rounds a numeric argument to an integer and takes any nonzero
                // result as ON, so 2 or 0.7 means ON there but gives -224 here, and SCPI defines
                // no TRUE or FALSE.
                switch (s.ToUpperInvariant())
                {
                    case "ON": case "1": case "TRUE": return true;
                    case "OFF": case "0": case "FALSE": return false;
                }
                throw new ScpiError(-224, "Illegal parameter value");
            }
            if (type != null && type.IsEnum) return ParseEnum(s, type, (target as IEnumParameter)?.Members);
            if (type == typeof(int) || type == typeof(long) || type == typeof(short))
                return Convert.ChangeType(Math.Round(ParseNumber(s, target)), type, CultureInfo.InvariantCulture);
            if (type == typeof(double) || type == typeof(float) || type == null) return ParseNumber(s, target);
            if (type == typeof(ListValue)) return new ListValue(new[] { ParseNumber(s, target) });
            return Unquote(s);
        }

        private static readonly string[] Units =
            { "GHZ", "MHZ", "KHZ", "HZ", "DBM", "DBUV", "DB", "PCT", "KS", "MS", "US", "NS", "PS", "S", "MV", "UV", "V", "MW", "UW", "W", "OHM", "DEG" };

        private static double ParseNumber(string s, IParameter target)
        {
            string u = s.ToUpperInvariant().Replace(" ", "");
            if (u == "MAX" || u == "MAXIMUM") return Bound(target, "MaxValue", double.MaxValue);
            if (u == "MIN" || u == "MINIMUM") return Bound(target, "MinValue", double.MinValue);
            if (u == "DEF" || u == "DEFAULT") return Bound(target, "DefaultValue", 0);
            // UP and DOWN step the setting as its arrow keys do.
            if ((u == "UP" || u == "DOWN") && target?.StepProvider is INumericStepProvider step)
                return step.GetNextValue(ToDouble(target.Value), u == "UP" ? 1 : -1);
            int power = 0;
            foreach (string unit in Units)
            {
                if (!u.EndsWith(unit) || u.Length == unit.Length) continue;
                char before = u[u.Length - unit.Length - 1];
                if (!(char.IsDigit(before) || before == '.')) continue;
                u = u.Substring(0, u.Length - unit.Length);
                switch (unit)
                {
                    case "GHZ": power = 9; break;
                    case "MHZ": power = 6; break;
                    case "KHZ": case "KS": power = 3; break;
                    case "MS": case "MV": case "MW": power = -3; break;
                    case "US": case "UV": case "UW": power = -6; break;
                    case "NS": power = -9; break;
                    case "PS": power = -12; break;
                }
                break;
            }
            // The multiplier shifts the exponent in the text, so the number read is the one written.
            if (power != 0)
            {
                int e = u.IndexOf('E'), exponent = 0;
                if (e >= 0 && !int.TryParse(u.Substring(e + 1), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out exponent))
                    throw new ScpiError(-104, "Data type error");
                u = (e >= 0 ? u.Substring(0, e) : u) + "E" + (exponent + power).ToString(CultureInfo.InvariantCulture);
            }
            double v;
            // A suffix not in Units, such as dBmV or mA, leaves text that does not parse. "10
            // dBmV" becomes "10DBMV", no listed unit strips cleanly, and the result is -104 Data
            // type error here, where SCPI lists -131 Invalid suffix for an unknown suffix.
            if (!double.TryParse(u, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                throw new ScpiError(-104, "Data type error");
            return v;
        }

        private static double Bound(IParameter target, string property, double fallback)
        {
            object v = target?.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance)?.GetValue(target, null);
            return v is IConvertible c ? c.ToDouble(CultureInfo.InvariantCulture) : fallback;
        }

        // A choice named by the parameter's members, or by the enum's own SCPI and member names.
        private static object ParseEnum(string s, Type type, EnumMemberInfoHashtable members)
        {
            string u = Unquote(s);
            int n;
            if (int.TryParse(u, out n)) return Enum.ToObject(type, n);
            if (members != null)
                foreach (EnumMemberInfo m in members.Values)
                    if (m.Value != null && !string.IsNullOrEmpty(m.ScpiName)
                        && (string.Equals(u, m.ScpiName, StringComparison.OrdinalIgnoreCase) || string.Equals(u, ScpiUtil.ShortForm(m.ScpiName), StringComparison.OrdinalIgnoreCase)))
                        return Enum.ToObject(type, Convert.ToInt64(m.Value, CultureInfo.InvariantCulture));
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var scpi = f.GetCustomAttributes(typeof(ScpiNameAttribute), false).Cast<ScpiNameAttribute>().Select(a => a.Name);
                foreach (string name in scpi.Concat(new[] { f.Name }))
                    if (string.Equals(u, name, StringComparison.OrdinalIgnoreCase) || string.Equals(u, ScpiUtil.ShortForm(name), StringComparison.OrdinalIgnoreCase))
                        return f.GetValue(null);
            }
            throw new ScpiError(-224, "Illegal parameter value");
        }

        /// <summary>
        /// Only the outer quotes are removed. A doubled quote inside, which SCPI string data reads
        /// as one quote character, stays doubled here: 'It''s' becomes It''s.
        /// </summary>
        private static string Unquote(string s) =>
            s.Length >= 2 && (s[0] == '\'' || s[0] == '"') && s[s.Length - 1] == s[0] ? s.Substring(1, s.Length - 2) : s;

        // A value as a query answers it.
        public static string Format(object v)
        {
            switch (v)
            {
                case null: return "";
                case bool b: return b ? "1" : "0";
                case double d: return double.IsNaN(d) ? "9.91E+37" : d.ToString("R", CultureInfo.InvariantCulture);
                case float f: return ((double)f).ToString("R", CultureInfo.InvariantCulture);
                // Quotes inside the string are sent as they are, not doubled as SCPI string
                // response data requires.
                case string s: return "\"" + s + "\"";
                case EnumParamValue e: return Format(e.Boxed);
                case Enum e: return EnumName(e, null);
                case ListValue l: return string.Join(",", l.ToArray().Cast<object>().Select(Format));
                case IConvertible c: return c.ToString(CultureInfo.InvariantCulture);
                case IEnumerable list: return string.Join(",", list.Cast<object>().Select(Format));
                default: return v.ToString();
            }
        }

        // An enum value as its SCPI choice: the name the parameter's members give it, else the SCPI name
        // or, failing that, the first-declared name among the enum's spellings of that value.
        private static string EnumName(object value, EnumMemberInfoHashtable members)
        {
            if (!(value is Enum e)) return Format(value);
            long n = Convert.ToInt64(e, CultureInfo.InvariantCulture);
            if (members != null)
                foreach (EnumMemberInfo m in members.Values)
                    if (m.Value != null && !string.IsNullOrEmpty(m.ScpiName) && Convert.ToInt64(m.Value, CultureInfo.InvariantCulture) == n)
                        return ScpiUtil.ShortForm(m.ScpiName);
            FieldInfo[] spellings = e.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => Convert.ToInt64(f.GetValue(null), CultureInfo.InvariantCulture) == n).ToArray();
            var scpi = spellings.SelectMany(f => f.GetCustomAttributes(typeof(ScpiNameAttribute), false).Cast<ScpiNameAttribute>()).FirstOrDefault();
            if (scpi != null) return ScpiUtil.ShortForm(scpi.Name);
            return spellings.Length > 0 ? spellings[0].Name : e.ToString();
        }

        // Splits at the separator outside quotes and block data.
        private static IEnumerable<string> Split(string s, char separator)
        {
            var sb = new StringBuilder();
            char quote = '\0';
            foreach (char ch in s)
            {
                if (quote != '\0') { if (ch == quote) quote = '\0'; }
                else if (ch == '"' || ch == '\'') quote = ch;
                else if (ch == separator) { yield return sb.ToString(); sb.Clear(); continue; }
                sb.Append(ch);
            }
            yield return sb.ToString();
        }

        private class ScpiError : Exception
        {
            public ScpiError(int number, string message) : base(message) { Number = number; }
            public int Number { get; }
        }
    }
}
