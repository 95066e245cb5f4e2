// Stand-in for the analyzer platform: namespace Keysight.Ccl.Api.UI.Scpi (the SCPI command tree, commands, queries, parameters, the extender that binds platform parameters to headers).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.UIAdapters;

namespace Keysight.Ccl.Api.UI.Scpi
{
    #region tree
    public class ScpiNodeCollection : Collection<ScpiNode> { }

    // One header keyword. Its name may carry "[...]" (optional keyword), a leading ':' and a
    // literal numeric suffix ("WINDow2"); NumericSuffix, when set, receives the suffix a header gives.
    public class ScpiNode
    {
        public ScpiNode(string name) : this(name, null, null) { }
        public ScpiNode(string name, ScpiCommand command) : this(name, command, null) { }

        public ScpiNode(string name, ScpiCommand command, ScpiQuery query)
        {
            Name = name ?? "";
            Command = command;
            Query = query;
            bool optional;
            string mnemonic, digits;
            ScpiUtil.SplitHeader(Name, out mnemonic, out digits, out optional);
            Mnemonic = mnemonic;
            LiteralSuffix = digits;
            IsOptional = optional;
            ShortForm = ScpiUtil.ShortForm(mnemonic);
        }

        public string Name { get; }
        public string Mnemonic { get; }
        public string ShortForm { get; }
        public string LiteralSuffix { get; }
        public bool IsOptional { get; set; }
        public ScpiNode Parent { get; internal set; }
        public ScpiNodeCollection Children { get; } = new ScpiNodeCollection();
        public ScpiCommand Command { get; set; }
        public ScpiQuery Query { get; set; }
        public NumericSuffixDataElement NumericSuffix { get; set; }

        // True when a header keyword (short or long form, any case, with an optional numeric
        // suffix) names this node; suffix is the number given, 1 when none.
        public bool Matches(string header, out int suffix)
        {
            suffix = 1;
            string mnemonic, digits;
            bool optional;
            ScpiUtil.SplitHeader(header, out mnemonic, out digits, out optional);
            if (!string.Equals(mnemonic, Mnemonic, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(mnemonic, ShortForm, StringComparison.OrdinalIgnoreCase))
                return false;
            if (LiteralSuffix.Length > 0)
                return digits == LiteralSuffix || (digits.Length == 0 && LiteralSuffix == "1");
            if (digits.Length == 0) return true;
            if (!int.TryParse(digits, out suffix)) return false;
            return NumericSuffix != null || suffix == 1;
        }

        // The children a header keyword names, literal-suffix matches first.
        public IEnumerable<ScpiNode> FindChildren(string header)
        {
            var rest = new List<ScpiNode>();
            foreach (ScpiNode child in Children)
            {
                int suffix;
                if (!child.Matches(header, out suffix)) continue;
                if (child.LiteralSuffix.Length > 0) yield return child;
                else rest.Add(child);
            }
            foreach (ScpiNode child in rest) yield return child;
        }

        public ScpiNode FindChild(string name)
        {
            foreach (ScpiNode child in FindChildren(name)) return child;
            return null;
        }

        public ScpiNode AddChild(string name) => AddChild(new ScpiNode(name));

        public ScpiNode AddChild(ScpiNode child)
        {
            if (child == null) return null;
            child.Parent = this;
            Children.Add(child);
            return child;
        }

        // A copy of this node and its subtree; commands, queries and suffix elements are shared.
        public ScpiNode DeepCopy()
        {
            var copy = new ScpiNode(Name, Command, Query) { IsOptional = IsOptional, NumericSuffix = NumericSuffix };
            foreach (ScpiNode child in Children) copy.AddChild(child.DeepCopy());
            return copy;
        }

        public override string ToString() => Name;
    }

    public class ScpiTree
    {
        public ScpiTree()
        {
            Root = new ScpiNode("");
        }

        public ScpiNode Root { get; }
        public ScpiStatusSystem StatusSystem { get; } = new ScpiStatusSystem();

        // A root keyword ("CALCulate", "[:SENSe]", ":INITiate") or a whole path.
        public ScpiNode FindNode(string name) => ScpiUtil.FindChildNoCreate(this, name);

        public ScpiNode AddNodeToRoot(string name) => Root.AddChild(name);

        public ScpiNode AddNodeToRoot(ScpiNode node) => Root.AddChild(node);

        // Detaches the node from its parent; null when it is not in a tree.
        public ScpiNode RemoveNode(ScpiNode node)
        {
            ScpiNode parent = node?.Parent;
            if (parent == null || !parent.Children.Remove(node)) return null;
            node.Parent = null;
            return node;
        }
    }

    public class ScpiStatusSystem
    {
        public ScpiErrorQueue ScpiErrorQueue { get; } = new ScpiErrorQueue();
    }

    // The SCPI error queue; disabled error numbers are not queued.
    public class ScpiErrorQueue
    {
        private readonly Queue<KeyValuePair<int, string>> _errors = new Queue<KeyValuePair<int, string>>();
        private readonly HashSet<int> _disabled = new HashSet<int>();

        public void SADisableEvent(ScpiStatusNumber number) { _disabled.Add((int)number); }
        public void SAEnableEvent(ScpiStatusNumber number) { _disabled.Remove((int)number); }
        public bool IsEnabled(ScpiStatusNumber number) => !_disabled.Contains((int)number);
        public int Count => _errors.Count;

        public void Post(ScpiStatusNumber number, string message)
        {
            if (IsEnabled(number)) _errors.Enqueue(new KeyValuePair<int, string>((int)number, message ?? ""));
        }

        // The oldest entry as SYST:ERR? answers it: <number>,"<message>".
        public string Next()
        {
            if (_errors.Count == 0) return "0,\"No error\"";
            var e = _errors.Dequeue();
            return e.Key.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"" + e.Value + "\"";
        }

        public void Clear() { _errors.Clear(); }
    }
    #endregion

    #region commands, queries and their parameters
    // What a header executes: parameters parsed into their data elements, then the action; or,
    // when bound through ScpiExtender, the platform parameter (or array element, or action) itself.
    public class ScpiCommand
    {
        public ScpiCommand(ScpiParameter[] parameters, UIAction action)
        {
            Parameters = parameters ?? new ScpiParameter[0];
            Action = action;
        }

        internal ScpiCommand(ScpiBinding binding) : this(null, null) { Binding = binding; }

        public ScpiParameter[] Parameters { get; }
        public UIAction Action { get; }
        public ScpiBinding Binding { get; }
    }

    // A query: input parameters parsed, the action run (its result stored in its backing element),
    // then the response parameters formatted from their elements.
    public class ScpiQuery
    {
        public ScpiQuery(ScpiParameter[] parameters, QueryUIAction action, params ScpiParameter[] responses)
        {
            Parameters = parameters ?? new ScpiParameter[0];
            Action = action;
            Responses = responses ?? new ScpiParameter[0];
        }

        internal ScpiQuery(ScpiBinding binding) : this(null, null) { Binding = binding; }

        public ScpiParameter[] Parameters { get; }
        public QueryUIAction Action { get; }
        public ScpiParameter[] Responses { get; }
        public ScpiBinding Binding { get; }
    }

    // A platform parameter, parameter array or immediate action bound to a header.
    public class ScpiBinding
    {
        internal ScpiBinding(object target, bool isArray, int suffixLevelsUp)
        {
            Target = target;
            IsArray = isArray;
            SuffixLevelsUp = suffixLevelsUp;
        }

        public object Target { get; }
        public bool IsArray { get; }
        // Which header keyword's suffix selects the array element: 0 the bound keyword, 1 its
        // parent, and so on; -1 when none does.
        public int SuffixLevelsUp { get; }
    }

    public interface IScpiBoolean : IScpiSetting { }

    public abstract class ScpiParameter
    {
        protected ScpiParameter(DataElement dataElement) { DataElement = dataElement; }
        public DataElement DataElement { get; }
    }

    public class ScpiNumericParameter : ScpiParameter
    {
        public ScpiNumericParameter(DataElement dataElement) : base(dataElement) { }
    }

    public class DecimalNumericParameter : ScpiNumericParameter
    {
        public DecimalNumericParameter(DataElement dataElement) : base(dataElement) { }
    }

    public class DecimalNumericParameter<T> : ScpiNumericParameter
    {
        public DecimalNumericParameter(DataElement dataElement) : base(dataElement) { }
    }

    public class BoolParameter : ScpiParameter
    {
        public BoolParameter(IScpiBoolean dataElement) : base(dataElement as DataElement) { }
    }

    public class EnumParameter : ScpiParameter
    {
        public EnumParameter(EnumDataElement dataElement) : base(dataElement) { }
    }

    // A response written as the bare text of its string element.
    public class ArbitraryAsciiResponse : ScpiParameter
    {
        public ArbitraryAsciiResponse(StringDataElement dataElement) : base(dataElement) { }
    }

    public enum ListResponseFormat { Csv, RealString, SingleLine, Unembellished, AsciiOnly }

    // A list: entries parsed by InputParameter, written by OutputParameter in OutputFormat. Built
    // without an element it is a stored list setting (IListParameter), as CCDFMeasStateFactory uses it.
    public class ListParameter : Keysight.SA.Data.Parameter<ListValue>, Keysight.SA.Data.IListParameter
    {
        public ListParameter() : base(new ListDataElement(new double[0])) { }
        public ListParameter(ListDataElement dataElement) : base(dataElement) { }

        public object ElementType { get; set; }
        public ListResponseFormat OutputFormat { get; set; } = ListResponseFormat.Csv;
        public ScpiParameter OutputParameter { get; set; }
        public ScpiParameter InputParameter { get; set; }
        public bool DoLittleEndian { get; set; } = true;
        public bool EnableAsciiListInput { get; set; } = true;
        public bool EnableBlockInput { get; set; }
        public Type BlockElementType { get; set; } = typeof(double);
    }
    #endregion

    #region extender: platform parameters bound to headers
    public class ScpiTableEntry
    {
        public object Target { get; set; }
        public string Path { get; set; }
        public bool IsArray { get; set; }
        public bool Command { get; set; }
        public bool Query { get; set; }
    }

    // Collects bindings (parameter or array -> header path); ScpiUtil.AddScpiExtender puts them in a tree.
    // Path syntax: ":A:B<6>:C[:D]", "[:SENSe]:X", "<N>" = array element by suffix 1..N, "<>" = suffix accepted.
    // Array bindings always take their element from the header suffix (generateSuffixes is accepted, not used).
    public class ScpiExtender
    {
        public List<ScpiTableEntry> ScpiTable { get; } = new List<ScpiTableEntry>();

        // The bindings of the state factories registered through a StateFactoryManager: installed with
        // this extender's own, and kept when the mode clears ScpiTable to rebuild its own entries.
        internal List<ScpiExtender> Registered { get; } = new List<ScpiExtender>();

        public void SetScpiCommand(object parameter, string path = null) => Add(parameter, path, false, true, false);
        public void SetScpiQuery(object parameter, string path = null) => Add(parameter, path, false, false, true);

        public void SetArrayScpiCommand(object parameterArray, string path = null, bool generateSuffixes = true)
            => Add(parameterArray, path, true, true, false);

        public void SetArrayScpiQuery(object parameterArray, string path = null, bool generateSuffixes = true)
            => Add(parameterArray, path, true, false, true);

        public void SetImmediateActionCommand(Keysight.SA.Data.ImmediateAction action, string path)
            => Add(action, path, false, true, false);

        public void SetScpiAlias(object parameter, string path, bool command, bool query)
            => Add(parameter, path, false, command, query);

        // The stand-in reports no mnemonic collisions, so there is no warning to suppress.
        public void SuppressAmbiguousMnemonicCollisionWarning(object parameter) { }

        private void Add(object target, string path, bool isArray, bool command, bool query)
        {
            ScpiTable.Add(new ScpiTableEntry { Target = target, Path = path, IsArray = isArray, Command = command, Query = query });
        }
    }

    public class SAScpiFactory
    {
        public string GroupName { get; set; }
        public ScpiTree ScpiTree { get; set; }
    }

    public static class ScpiUtil
    {
        // Puts every table entry that has a path into the factory's tree.
        public static void AddScpiExtender(SAScpiFactory factory, ScpiExtender extender, string name, string groupName)
        {
            if (factory?.ScpiTree == null || extender == null) return;
            foreach (ScpiTableEntry entry in extender.Registered.SelectMany(r => r.ScpiTable).Concat(extender.ScpiTable))
            {
                if (string.IsNullOrWhiteSpace(entry.Path) || entry.Target == null) continue;
                List<PathSegment> segments = ParsePath(entry.Path);
                if (segments.Count == 0) continue;
                ScpiNode node = Walk(factory.ScpiTree, segments, true);
                bool addressed = entry.IsArray || (entry.Target as Keysight.SA.Data.ImmediateAction)?.IsArray == true;
                var binding = new ScpiBinding(entry.Target, entry.IsArray, SuffixLevelsUp(segments, addressed));
                if (entry.Command) node.Command = new ScpiCommand(binding);
                if (entry.Query) node.Query = new ScpiQuery(binding);
            }
        }

        public static ScpiNode FindChildNoCreate(ScpiTree tree, string path) => Walk(tree, ParsePath(path), false);

        public static ScpiNode FindOrCreateChildNode(ScpiTree tree, string path) => Walk(tree, ParsePath(path), true);

        internal sealed class PathSegment
        {
            public string Name;       // node name, "[X]" when optional
            public bool HasSuffix;    // "<...>" given
            public int SuffixCount;   // N of "<N>", 0 for "<>"
        }

        // ":A:B<6>[:C]" -> A, B (suffix 1..6), [C].
        internal static List<PathSegment> ParsePath(string path)
        {
            var segments = new List<PathSegment>();
            if (string.IsNullOrWhiteSpace(path)) return segments;
            string p = path.Trim();
            while (p.IndexOf("[:", StringComparison.Ordinal) >= 0) p = p.Replace("[:", ":[");
            foreach (string raw in p.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string s = raw.Trim();
                var seg = new PathSegment();
                int lt = s.IndexOf('<');
                if (lt >= 0)
                {
                    int gt = s.IndexOf('>', lt);
                    string count = gt > lt ? s.Substring(lt + 1, gt - lt - 1) : "";
                    seg.HasSuffix = true;
                    int n;
                    seg.SuffixCount = int.TryParse(count, out n) ? n : 0;
                    s = s.Remove(lt, (gt > lt ? gt + 1 : s.Length) - lt);
                }
                if (s.Length == 0) continue;
                seg.Name = s;
                segments.Add(seg);
            }
            return segments;
        }

        private static ScpiNode Walk(ScpiTree tree, List<PathSegment> segments, bool create)
        {
            if (tree == null || segments.Count == 0) return null;
            ScpiNode node = tree.Root;
            foreach (PathSegment seg in segments)
            {
                ScpiNode child = node.FindChild(seg.Name);
                if (child == null)
                {
                    if (!create) return null;
                    child = node.AddChild(seg.Name);
                }
                if (create)
                {
                    if (seg.Name.StartsWith("[", StringComparison.Ordinal)) child.IsOptional = true;
                    if (seg.HasSuffix && child.NumericSuffix == null)
                        child.NumericSuffix = new NumericSuffixDataElement(seg.SuffixCount);
                }
                node = child;
            }
            return node;
        }

        // For an array, the last "<N>" keyword (else the last "<>") picks the element.
        private static int SuffixLevelsUp(List<PathSegment> segments, bool isArray)
        {
            if (!isArray) return -1;
            int last = segments.Count - 1;
            for (int i = last; i >= 0; i--)
                if (segments[i].HasSuffix && segments[i].SuffixCount > 0) return last - i;
            for (int i = last; i >= 0; i--)
                if (segments[i].HasSuffix) return last - i;
            return -1;
        }

        // "[:SENSe]" -> SENSe, optional; "WINDow2" -> WINDow + "2"; "*CLS" -> *CLS.
        internal static void SplitHeader(string header, out string mnemonic, out string digits, out bool optional)
        {
            string s = (header ?? "").Trim();
            optional = s.IndexOf('[') >= 0;
            s = s.Replace("[", "").Replace("]", "").Replace(":", "").Trim();
            if (s.EndsWith("?", StringComparison.Ordinal)) s = s.Substring(0, s.Length - 1);
            int end = s.Length;
            while (end > 0 && char.IsDigit(s[end - 1])) end--;
            if (end == 0) end = s.Length; // all digits: keep as the mnemonic
            mnemonic = s.Substring(0, end);
            digits = s.Substring(end);
        }

        // The short form is the mnemonic without its lower-case letters ("SENSe" -> "SENS").
        internal static string ShortForm(string mnemonic)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char c in mnemonic)
                if (!char.IsLower(c)) sb.Append(c);
            return sb.Length == 0 ? mnemonic : sb.ToString();
        }
    }
    #endregion

    #region binary list byte order
    // The byte order binary list replies use (FORMat:BORDer).
    public static class ScpiListQuery
    {
        public static Agilent.SA.Types.ByteOrderType ByteOrder { get; private set; } = Agilent.SA.Types.ByteOrderType.LittleEndian;

        public static void SetByteOrder(Agilent.SA.Types.ByteOrderType byteOrder) { ByteOrder = byteOrder; }
    }
    #endregion
}
