// Stand-in for the analyzer platform: namespace Keysight.SA.Data (data dictionary, parameters and parameter arrays, save/recall settings).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    // ---- delegates and units the mode names from this namespace ----
    public delegate ListValue ListParamQueryDelegate(ListValue value);
    public delegate ListValue ListQueryDelegate();
    public enum PowerSpectralDensityUnit { DBMHZ, WHZ, WatthzAdB, dBm }

    // ---- enums ----
    public enum EnumLogLin { LOG, Log = LOG, LIN }
    public enum TimeFrequencyUnit { Default, Hertz, Hz = Hertz }
    public enum AntennaAmplitudeUnit { DBM, Dbm = DBM, dBm = DBM, DBMV, DBUV, DBUA, DBPW, [ScpiName("V")] Volt, [ScpiName("W")] Watt, [ScpiName("A")] Ampere }
    public enum OnOffValue { OFF, ON }
    [Flags]
    public enum SaveRecallType
    {
        None = 0, Immediate = 1, Always = 2, CurrentValue = 4, Factory = 8, StateFile = 16, FactoryColdStart = 32,
        SweepRecallOnly = 64, Recallable = 128, Instrument = 256, State = 512, Trace = 1024, Window = 2048,
        ExecuteCommand = 4096, ForApplication = 8192, MeasurementLocalState = 16384, DerivedState = 32768,
        TypeT = 65536, TypeU = 131072, StateParameter = 262144, MultipleMeasurement = 524288, MultipleChannel = 1048576
    }
    public enum SaveRecallTypes { None, SrMeasState, InstrumentState }
    public enum SaverRecaller { BooleanEnumNumeric, Numeric, Int16 }
    public enum RecallFlags { SystemState }
    public enum SaveRecallTag { None, SpecificApp }

    // The value of a parameter's SaveRecallType: the code assigns it from many save/recall enums and plain ints.
    public struct SaveRecallSetting
    {
        readonly object _v;
        SaveRecallSetting(object v) { _v = v; }
        public static implicit operator SaveRecallSetting(Enum e) => new SaveRecallSetting(e);
        public static implicit operator SaveRecallSetting(int i) => new SaveRecallSetting(i);
        public static implicit operator int(SaveRecallSetting s) => s._v == null ? 0 : Convert.ToInt32(s._v);
        public override string ToString() => _v?.ToString() ?? "0";
        // The same kind, in whichever of the platform's same-named save/recall enums the mode names it.
        internal bool Is(Enum e) => _v is Enum v && v.GetType().Name == e.GetType().Name && Convert.ToInt64(v) == Convert.ToInt64(e);
    }

    // The value of an enum parameter seen through IEnumParameter: compares with any enum member or int,
    // casts to the wanted enum, switches as an int.
    public struct EnumParamValue
    {
        enum RawEnum { }
        readonly object _v;
        public EnumParamValue(object v) { _v = v is EnumParamValue e ? e._v : v; }
        public object Boxed => _v;
        public long ToInt64() => _v == null ? 0 : Convert.ToInt64(_v, CultureInfo.InvariantCulture);
        public static implicit operator EnumParamValue(Enum e) => new EnumParamValue(e);
        public static implicit operator EnumParamValue(int i) => new EnumParamValue(i);
        public static implicit operator int(EnumParamValue v) => (int)v.ToInt64();
        public static explicit operator Enum(EnumParamValue v) => v._v as Enum ?? (Enum)Enum.ToObject(typeof(RawEnum), (int)v.ToInt64());
        public static bool operator ==(EnumParamValue a, EnumParamValue b) => a.ToInt64() == b.ToInt64();
        public static bool operator !=(EnumParamValue a, EnumParamValue b) => a.ToInt64() != b.ToInt64();
        public static bool operator ==(EnumParamValue a, int b) => a.ToInt64() == b;
        public static bool operator !=(EnumParamValue a, int b) => a.ToInt64() != b;
        public static bool operator ==(int a, EnumParamValue b) => a == b.ToInt64();
        public static bool operator !=(int a, EnumParamValue b) => a != b.ToInt64();
        public override bool Equals(object o)
        {
            if (o is EnumParamValue e) return e.ToInt64() == ToInt64();
            return (o is Enum || o is IConvertible) && !(o is string) && Convert.ToInt64(o, CultureInfo.InvariantCulture) == ToInt64();
        }
        public override int GetHashCode() => ToInt64().GetHashCode();
        public override string ToString() => _v?.ToString() ?? "";
    }

    // ---- data dictionary ----
    public static class DataObject { public static readonly object SyncRoot = new object(); }

    public partial class DataDictionary : IDataDictionary
    {
        readonly Dictionary<string, object> _items = new Dictionary<string, object>();
        readonly object _sync = new object();
        public event EventHandler Presetting;
        public object this[string key]
        {
            get { lock (_sync) return key != null && _items.TryGetValue(key, out object v) ? v : null; }
            set { lock (_sync) _items[key] = value; }
        }
        public void Add(string key, object value) { lock (_sync) _items[key] = value; }
        public bool Contains(string key) { lock (_sync) return key != null && _items.ContainsKey(key); }
        public bool Remove(string key) { lock (_sync) return _items.Remove(key); }
        public string[] Keys { get { lock (_sync) return _items.Keys.ToArray(); } }
        public object SafeGet(string key) => this[key];
        public T SafeGet<T>(string key)
        {
            if (!Contains(key)) throw new KeyNotFoundException("The data dictionary has no key '" + key + "'.");
            return DictUtil.As<T>(this[key], key);
        }
        public T SafeGetIfExists<T>(string key)
        {
            object v = this[key];
            return v is T t ? t : default(T);
        }
        // Presetting is raised first, then every parameter and array returns to its default, except the mode
        // setup's: the settings saved as derived state (model, IDN mode and strings) or as Int16 preferences.
        public void Preset()
        {
            Presetting?.Invoke(this, EventArgs.Empty);
            object[] values;
            lock (_sync) values = _items.Values.ToArray();
            foreach (object v in values)
            {
                if (v is ISetting s && (s.SaveRecallType.Is(SaveRecallType.DerivedState) || s.SaveRecallType.Is(SaverRecaller.Int16))) continue;
                (v as IParameter)?.Preset();
                (v as IParameterArray)?.Preset();
            }
        }
        public int Count { get { lock (_sync) return _items.Count; } }
        public object SyncRoot => _sync;
        public bool IsSynchronized => true;
        public void CopyTo(Array array, int index) { lock (_sync) ((ICollection)_items.ToArray()).CopyTo(array, index); }
        public IEnumerator GetEnumerator() { lock (_sync) return _items.ToArray().GetEnumerator(); }
    }

    static class DictUtil
    {
        internal static T As<T>(object v, string key)
        {
            if (v is T t) return t;
            if (v == null) return default(T);
            if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)) && !typeof(T).IsEnum)
                return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
            throw new InvalidCastException("Entry '" + key + "' is a " + v.GetType().Name + ", not a " + typeof(T).Name + ".");
        }
    }

    public static class HashtableExtensions
    {
        public static T SafeGet<T>(this Hashtable table, string key)
        {
            if (!table.ContainsKey(key)) throw new KeyNotFoundException("The table has no key '" + key + "'.");
            return DictUtil.As<T>(table[key], key);
        }
    }

    // ---- parameter interfaces ----
    public interface IDataObject
    {
        object Value { get; set; }
        event EventHandler ValueChanged;
    }

    public interface ISetting
    {
        string Key { get; set; }
        SaveRecallSetting SaveRecallType { get; set; }
    }

    public interface IParameter : IDataObject, ISetting
    {
        string DisplayName { get; set; }
        bool CustomerVisible { get; set; }
        bool Enabled { get; set; }
        string DisabledErrorMessage { get; set; }
        string FormatString { get; set; }
        string FormattedValue { get; set; }
        string FormattedValueSuffix { get; set; }
        object FormatProvider { get; set; }
        bool WrapAround { get; set; }
        bool AllowReentrantCalls { get; set; }
        object Accuracy { get; set; }
        object StepProvider { get; set; }
        object RpgProvider { get; set; }
        object EntryQuantizer { get; set; }
        int RpgTicksPerRevolution { get; set; }
        Type ValueType { get; }
        int Index { get; }
        event EventHandler AfterValueChanged;
        event EventHandler DataTouched;
        event EventHandler DefaultValueChanged;
        void Preset();
    }

    public interface IParameter<T> : IParameter
    {
        new T Value { get; set; }
        T DefaultValue { get; set; }
        T PreviousValue { get; }
    }

    public interface INumericParameter<T> : IParameter<T>
    {
        T MinValue { get; set; }
        T MaxValue { get; set; }
        IParameter DynamicMin { get; set; }
        IParameter DynamicMax { get; set; }
        bool NanAllowed { get; set; }
        event EventHandler MaxValueChanged;
    }

    public interface IFloatingPointParameter<T> : INumericParameter<T> { }
    public interface IDoubleParameter : IFloatingPointParameter<double> { }
    public interface IFrequencyParameter : IDoubleParameter { }
    public interface ITimeParameter : IDoubleParameter { }
    public interface IImpedanceParameter : IDoubleParameter { }
    public interface IRelativeAmplitudeParameter : IDoubleParameter
    {
        AntennaAmplitudeUnit InternalUnit { get; set; }
    }
    public interface IAmplitudeParameter : IRelativeAmplitudeParameter
    {
        IAmplitudeUnitParameter AmplitudeUnit { get; set; }
        IImpedanceParameter Impedance { get; set; }
        bool NoUnitTranslation { get; set; }
    }
    public interface IMarkerYParameter : IAmplitudeParameter { }
    public interface ITimeFreqParameter : IDoubleParameter
    {
        TimeFrequencyUnit InternalUnit { get; set; }
        object FrequencyAccuracy { get; set; }
        object FrequencyPrecision { get; set; }
        object TimeAccuracy { get; set; }
    }
    public interface IIntParameter : INumericParameter<int> { }
    public interface IBooleanParameter : IParameter<bool> { }
    public interface IStringParameter : IParameter<string> { }
    public interface IListParameter : IParameter<ListValue>
    {
        object ElementType { get; set; }
    }

    public interface IEnumParameter : IParameter
    {
        new EnumParamValue Value { get; set; }
        EnumParamValue DefaultValue { get; set; }
        EnumParamValue PreviousValue { get; }
        EnumMemberInfoHashtable Members { get; }
    }
    public interface IEnumParameter<T> : IEnumParameter
    {
        new T Value { get; set; }
        new T DefaultValue { get; set; }
        new T PreviousValue { get; }
    }
    public interface IAmplitudeUnitParameter : IEnumParameter<AntennaAmplitudeUnit> { }
    public interface IOnOffParameter : IEnumParameter<OnOffValue> { }
    public class OnOffParameter : EnumParameter<OnOffValue>, IOnOffParameter { }
    public interface IExpRepeatParameter : IEnumParameter<Agilent.SA.Measurements.ExpRepeatParameter.ExpRepeat> { }

    // ---- parameter classes ----
    // Every parameter is also a SCPI parameter, so that ListParameter and StringParameter serve both
    // roles the code gives them (stored setting, and SCPI list/string parameter built on a data element).
    public abstract class ParameterBase : ScpiParameter, IParameter
    {
        protected ParameterBase() : base(null) { }
        protected ParameterBase(DataElement dataElement) : base(dataElement) { }
        // Hears every number a numeric parameter clips to its limits (set by the SCPI engine around an action).
        internal static Action<double> Clipped;
        public string Key { get; set; }
        public SaveRecallSetting SaveRecallType { get; set; }
        public string DisplayName { get; set; }
        public bool CustomerVisible { get; set; }
        public bool Enabled { get; set; } = true;
        public string DisabledErrorMessage { get; set; }
        public string FormatString { get; set; }
        public string FormattedValueSuffix { get; set; }
        public object FormatProvider { get; set; }
        public bool WrapAround { get; set; }
        public bool AllowReentrantCalls { get; set; }
        public object Accuracy { get; set; }
        public object StepProvider { get; set; }
        public object RpgProvider { get; set; }
        public object EntryQuantizer { get; set; }
        public int RpgTicksPerRevolution { get; set; }
        public int Index { get; internal set; } = -1;
        internal IArrayOwner Owner;
        public abstract Type ValueType { get; }
        public event EventHandler ValueChanged;
        public event EventHandler AfterValueChanged;
        public event EventHandler DataTouched;
        public event EventHandler DefaultValueChanged;
        protected abstract object BoxedValue { get; set; }
        object IDataObject.Value { get => BoxedValue; set => BoxedValue = value; }
        public abstract void Preset();

        public virtual string FormattedValue
        {
            get => ValueFormat.Format(BoxedValue, FormatString, FormatProvider as IFormatProvider);
            set { try { BoxedValue = value; } catch (Exception) { } }
        }

        protected void OnValueSet(bool changed)
        {
            if (changed)
            {
                ValueChanged?.Invoke(this, EventArgs.Empty);
                AfterValueChanged?.Invoke(this, EventArgs.Empty);
                Owner?.ElementChanged(Index);
            }
            DataTouched?.Invoke(this, EventArgs.Empty);
            Owner?.ElementTouched(Index);
        }
        protected void OnDefaultValueChanged() => DefaultValueChanged?.Invoke(this, EventArgs.Empty);
        public override string ToString() => Key + "=" + BoxedValue;
    }

    public class Parameter<T> : ParameterBase, IParameter<T>
    {
        T _value, _default, _previous;
        public Parameter() { }
        public Parameter(DataElement dataElement) : base(dataElement) { }
        public override Type ValueType => typeof(T);
        public T Value { get => _value; set => SetValue(value); }
        public T PreviousValue => _previous;
        public T DefaultValue
        {
            get => _default;
            set { bool changed = !EqualityComparer<T>.Default.Equals(_default, value); _default = value; if (changed) OnDefaultValueChanged(); }
        }
        protected virtual T Coerce(T v) => v;
        protected void SetValue(T v)
        {
            v = Coerce(v);
            bool changed = !EqualityComparer<T>.Default.Equals(_value, v);
            if (changed) { _previous = _value; _value = v; }
            OnValueSet(changed);
        }
        protected override object BoxedValue { get => Value; set => Value = ValueConvert.To<T>(value); }
        // A setting with no default (a list the mode fills itself) keeps its value.
        public override void Preset() { if (DefaultValue != null) Value = DefaultValue; }
    }

    public class NumericParameter<T> : Parameter<T>, INumericParameter<T> where T : struct, IComparable<T>
    {
        T _min, _max;
        public NumericParameter(T min, T max) { _min = min; _max = max; }
        public T MinValue { get => _min; set { _min = value; Value = Value; } }
        public T MaxValue { get => _max; set { bool changed = _max.CompareTo(value) != 0; _max = value; if (changed) MaxValueChanged?.Invoke(this, EventArgs.Empty); Value = Value; } }
        public IParameter DynamicMin { get; set; }
        public IParameter DynamicMax { get; set; }
        public bool NanAllowed { get; set; }
        public event EventHandler MaxValueChanged;
        protected override T Coerce(T v)
        {
            if (v is double d && double.IsNaN(d)) return v;
            // A value set goes through the entry quantizer first (e.g. onto a bandwidth table).
            if (v is double entry && EntryQuantizer is INumericQuantizationProvider quantizer) v = (T)(object)quantizer.AdjustValue(entry);
            T hi = Limit(DynamicMax, _max, true), lo = Limit(DynamicMin, _min, false);
            T entered = v;
            if (v.CompareTo(hi) > 0) v = hi;
            if (v.CompareTo(lo) < 0) v = lo;
            if (v.CompareTo(entered) != 0) Clipped?.Invoke(Convert.ToDouble(entered, CultureInfo.InvariantCulture));
            return v;
        }
        // A dynamic limit, when given, takes the place of the fixed one (e.g. the reference carrier's
        // maximum is the carrier count).
        static T Limit(IParameter dyn, T fixedLimit, bool upper)
        {
            if (dyn == null) return fixedLimit;
            try { return ValueConvert.To<T>(((IDataObject)dyn).Value); }
            catch (Exception) { return fixedLimit; }
        }
    }

    public class DoubleParameter : NumericParameter<double>, IDoubleParameter
    {
        public DoubleParameter() : base(double.MinValue, double.MaxValue) { }
    }
    public class FrequencyParameter : DoubleParameter, IFrequencyParameter { }
    public class TimeParameter : DoubleParameter, ITimeParameter { }
    public class ImpedanceParameter : DoubleParameter, IImpedanceParameter { }
    public class RelativeAmplitudeParameter : DoubleParameter, IRelativeAmplitudeParameter
    {
        public AntennaAmplitudeUnit InternalUnit { get; set; }
    }
    public class AmplitudeParameter : RelativeAmplitudeParameter, IAmplitudeParameter
    {
        public IAmplitudeUnitParameter AmplitudeUnit { get; set; }
        public IImpedanceParameter Impedance { get; set; }
        public bool NoUnitTranslation { get; set; }
    }
    public class MarkerYParameter : AmplitudeParameter, IMarkerYParameter { }
    public class TimeFreqParameter : DoubleParameter, ITimeFreqParameter
    {
        public TimeFrequencyUnit InternalUnit { get; set; }
        public object FrequencyAccuracy { get; set; }
        public object FrequencyPrecision { get; set; }
        public object TimeAccuracy { get; set; }
    }
    public class IntParameter : NumericParameter<int>, IIntParameter
    {
        public IntParameter() : base(int.MinValue, int.MaxValue) { }
    }
    public class BooleanParameter : Parameter<bool>, IBooleanParameter { }
    public class StringParameter : Parameter<string>, IStringParameter
    {
        public StringParameter() { DefaultValue = ""; Value = ""; }
        public StringParameter(StringDataElement dataElement) : base(dataElement) { DefaultValue = ""; Value = ""; }
    }
    // A stored list setting, and (built on a list data element) the SCPI list parameter: entries parsed
    // by InputParameter, written by OutputParameter in OutputFormat.
    public class SAListValue<T> : ListValue
    {
        readonly T[] _items;
        public SAListValue(T[] values) : base(values ?? new T[0]) { _items = values ?? new T[0]; }
        public new T[] ToArray() => (T[])_items.Clone();
    }
    public class SAListParameter<T> : Parameter<SAListValue<T>> { }

    public class EnumMemberInfo
    {
        public EnumMemberInfo(object value, string guiName, string scpiName, int order, bool visible, bool enabled)
        { Value = value; GuiName = guiName; ScpiName = scpiName; Order = order; Visible = visible; Enabled = enabled; }
        public object Value { get; }
        public string GuiName { get; }
        public string ScpiName { get; }
        public int Order { get; }
        public bool Visible { get; }
        public bool Enabled { get; }
    }

    // Member infos keyed by value.
    public class EnumMemberInfoHashtable : Hashtable
    {
        public void Add(EnumMemberInfo info) => this[info.Value] = info;
    }

    public class EnumParameter<T> : ParameterBase, IEnumParameter<T> where T : struct, Enum
    {
        T _value, _default, _previous;
        public EnumParameter() { }
        public EnumParameter(bool bUsePresentationNames) { }
        public EnumParameter(bool bUsePresentationNames, object memberInfos)
        {
            if (memberInfos is EnumMemberInfoHashtable h) foreach (EnumMemberInfo m in h.Values) Members.Add(m);
        }
        public EnumMemberInfoHashtable Members { get; } = new EnumMemberInfoHashtable();
        public override Type ValueType => typeof(T);
        public T Value
        {
            get => _value;
            set
            {
                bool changed = !EqualityComparer<T>.Default.Equals(_value, value);
                if (changed) { _previous = _value; _value = value; }
                OnValueSet(changed);
            }
        }
        public T DefaultValue
        {
            get => _default;
            set { bool changed = !EqualityComparer<T>.Default.Equals(_default, value); _default = value; if (changed) OnDefaultValueChanged(); }
        }
        public T PreviousValue => _previous;
        EnumParamValue IEnumParameter.Value { get => _value; set => Value = ValueConvert.To<T>(value.Boxed); }
        EnumParamValue IEnumParameter.DefaultValue { get => _default; set => DefaultValue = ValueConvert.To<T>(value.Boxed); }
        EnumParamValue IEnumParameter.PreviousValue => _previous;
        protected override object BoxedValue { get => _value; set => Value = ValueConvert.To<T>(value); }
        public override void Preset() => Value = DefaultValue;
    }

    public class AmplitudeUnitParameter : EnumParameter<AntennaAmplitudeUnit>, IAmplitudeUnitParameter { }
    public class PreampModeEnumParam : EnumParameter<PreampMode> { }
    public class SweepTypeUIEnumParam : EnumParameter<SweepTypeUI> { }

    // Converts a value given as object (string, number, enum, boxed list) to T.
    static class ValueConvert
    {
        internal static T To<T>(object v)
        {
            if (v is EnumParamValue ev) v = ev.Boxed;
            if (v is T t) return t;
            Type ty = typeof(T);
            if (v == null) return default(T);
            if (ty.IsEnum)
            {
                if (v is string s)
                {
                    foreach (string n in Enum.GetNames(ty))
                        if (string.Equals(n, s, StringComparison.OrdinalIgnoreCase)) return (T)Enum.Parse(ty, n);
                    return (T)Enum.ToObject(ty, long.Parse(s, CultureInfo.InvariantCulture));
                }
                return (T)Enum.ToObject(ty, Convert.ToInt64(v, CultureInfo.InvariantCulture));
            }
            if (ty == typeof(bool) && v is string b)
            {
                string u = b.Trim().ToUpperInvariant();
                return (T)(object)(u == "1" || u == "ON" || u == "TRUE");
            }
            return (T)Convert.ChangeType(v, ty, CultureInfo.InvariantCulture);
        }
    }

    // Formats a value with a .NET format string; "{0:A<n>}unit" means n significant digits with an SI prefix.
    static class ValueFormat
    {
        static readonly Regex s_auto = new Regex(@"\{0:A(\d+)\}\s*(.*)");
        internal static string Format(object v, string fmt, IFormatProvider fp)
        {
            fp = fp ?? CultureInfo.InvariantCulture;
            if (v == null) return "";
            if (string.IsNullOrEmpty(fmt)) return Convert.ToString(v, fp);
            Match m = s_auto.Match(fmt);
            try
            {
                if (!m.Success) return string.Format(fp, fmt, v);
                double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                int digits = Math.Max(1, int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture));
                string unit = m.Groups[2].Value, prefix = "";
                bool si = unit.StartsWith("Hz") || unit.StartsWith("s") || unit.StartsWith("Ω") || unit.StartsWith("V") || unit.StartsWith("W");
                if (si && d != 0 && !double.IsNaN(d) && !double.IsInfinity(d))
                {
                    string[] p = { "p", "n", "u", "m", "", "k", "M", "G", "T" };
                    int e3 = Math.Max(-4, Math.Min(4, (int)Math.Floor(Math.Log10(Math.Abs(d)) / 3)));
                    d /= Math.Pow(1000, e3); prefix = p[e3 + 4];
                }
                int intDigits = d == 0 || double.IsNaN(d) || double.IsInfinity(d) ? 1 : Math.Max(1, (int)Math.Floor(Math.Log10(Math.Abs(d))) + 1);
                string num = d.ToString("F" + Math.Max(0, digits - intDigits), CultureInfo.InvariantCulture);
                return (num + " " + prefix + unit).TrimEnd();
            }
            catch (FormatException) { return Convert.ToString(v, CultureInfo.InvariantCulture); }
        }
    }

    // ---- parameter arrays ----
    // Element changes reach the array, which raises its own events with the element index.
    public class ArrayElementEventArgs : EventArgs
    {
        public ArrayElementEventArgs(int index) { Index = index; }
        public int Index { get; }
    }

    interface IArrayOwner
    {
        void ElementChanged(int index);
        void ElementTouched(int index);
    }

    public interface IParameterArray : ISetting, IEnumerable
    {
        int Size { get; set; }
        IParameter this[int index] { get; }
        string DisplayName { get; set; }
        bool CustomerVisible { get; set; }
        string DisabledErrorMessage { get; set; }
        int FindIndex(object element);
        event EventHandler ValueChanged;
        event EventHandler DataTouched;
        void Preset();
    }

    public abstract class ParameterArrayBase<TI> : IParameterArray, IEnumerable<TI>, IArrayOwner where TI : class, IParameter
    {
        protected readonly List<TI> Items = new List<TI>();
        public string Key { get; set; }
        public SaveRecallSetting SaveRecallType { get; set; }
        public string DisplayName { get; set; }
        public bool CustomerVisible { get; set; }
        public string DisabledErrorMessage { get; set; }
        public event EventHandler ValueChanged;
        public event EventHandler DataTouched;
        protected abstract TI CreateElement();
        protected virtual void InitElement(TI element) { }
        public int Size
        {
            get => Items.Count;
            set
            {
                while (Items.Count < value)
                {
                    TI e = CreateElement();
                    if (e is ParameterBase pb) { pb.Index = Items.Count; pb.Owner = this; }
                    InitElement(e);
                    Items.Add(e);
                }
                if (Items.Count > value) Items.RemoveRange(value, Items.Count - value);
            }
        }
        public TI this[int index] => Items[index];
        IParameter IParameterArray.this[int index] => Items[index];
        public int FindIndex(object element) => Items.IndexOf(element as TI);
        public void Preset() { foreach (TI e in Items.ToArray()) e.Preset(); }
        public IEnumerator<TI> GetEnumerator() => Items.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        void IArrayOwner.ElementChanged(int index) => ValueChanged?.Invoke(this, new ArrayElementEventArgs(index));
        void IArrayOwner.ElementTouched(int index) => DataTouched?.Invoke(this, new ArrayElementEventArgs(index));
    }

    // An array whose DefaultValue applies to every element (existing and later ones).
    public abstract class ValueArray<TI, TV> : ParameterArrayBase<TI> where TI : class, IParameter<TV>
    {
        TV _default; bool _hasDefault;
        public TV DefaultValue
        {
            get => _default;
            set { _default = value; _hasDefault = true; foreach (TI e in Items) { e.DefaultValue = value; e.Value = value; } }
        }
        protected override void InitElement(TI e) { if (_hasDefault) { e.DefaultValue = _default; e.Value = _default; } }
    }

    public abstract class NumericArray<TI, TV> : ValueArray<TI, TV> where TI : class, INumericParameter<TV>
    {
        TV _min, _max; bool _hasMin, _hasMax;
        public TV MinimumValue { get => _min; set { _min = value; _hasMin = true; foreach (TI e in Items) e.MinValue = value; } }
        public TV MaximumValue { get => _max; set { _max = value; _hasMax = true; foreach (TI e in Items) e.MaxValue = value; } }
        protected override void InitElement(TI e)
        {
            if (_hasMin) e.MinValue = _min;
            if (_hasMax) e.MaxValue = _max;
            base.InitElement(e);
        }
    }

    // The double-valued arrays of every unit are also plain double arrays.
    public abstract class DoubleArray<TI> : NumericArray<TI, double>, IDoubleParameterArray where TI : class, IDoubleParameter
    {
        IDoubleParameter IDoubleParameterArray.this[int index] => this[index];
        IEnumerator<IDoubleParameter> IEnumerable<IDoubleParameter>.GetEnumerator() => Items.Cast<IDoubleParameter>().ToList().GetEnumerator();
    }

    public interface IBooleanParameterArray : IParameterArray, IEnumerable<IBooleanParameter> { new IBooleanParameter this[int index] { get; } bool DefaultValue { get; set; } }
    public interface IStringParameterArray : IParameterArray, IEnumerable<IStringParameter> { new IStringParameter this[int index] { get; } string DefaultValue { get; set; } }
    public interface IListParameterArray : IParameterArray, IEnumerable<IListParameter> { new IListParameter this[int index] { get; } ListValue DefaultValue { get; set; } }
    public interface IIntParameterArray : IParameterArray, IEnumerable<IIntParameter> { new IIntParameter this[int index] { get; } int DefaultValue { get; set; } int MinimumValue { get; set; } int MaximumValue { get; set; } }
    public interface IDoubleParameterArray : IParameterArray, IEnumerable<IDoubleParameter> { new IDoubleParameter this[int index] { get; } double DefaultValue { get; set; } double MinimumValue { get; set; } double MaximumValue { get; set; } }
    public interface IFrequencyParameterArray : IDoubleParameterArray, IEnumerable<IFrequencyParameter> { new IFrequencyParameter this[int index] { get; } new IEnumerator<IFrequencyParameter> GetEnumerator(); }
    public interface ITimeParameterArray : IDoubleParameterArray, IEnumerable<ITimeParameter> { new ITimeParameter this[int index] { get; } new IEnumerator<ITimeParameter> GetEnumerator(); }
    public interface IAmplitudeParameterArray : IDoubleParameterArray, IEnumerable<IAmplitudeParameter> { new IAmplitudeParameter this[int index] { get; } new IEnumerator<IAmplitudeParameter> GetEnumerator(); }
    public interface IRelativeAmplitudeParameterArray : IDoubleParameterArray, IEnumerable<IRelativeAmplitudeParameter> { new IRelativeAmplitudeParameter this[int index] { get; } new IEnumerator<IRelativeAmplitudeParameter> GetEnumerator(); }
    public interface IMarkerYParameterArray : IDoubleParameterArray, IEnumerable<IMarkerYParameter> { new IMarkerYParameter this[int index] { get; } new IEnumerator<IMarkerYParameter> GetEnumerator(); }
    public interface ITimeFreqParameterArray : IDoubleParameterArray, IEnumerable<ITimeFreqParameter> { new ITimeFreqParameter this[int index] { get; } new IEnumerator<ITimeFreqParameter> GetEnumerator(); }
    public interface IEnumParameterArray : IParameterArray, IEnumerable<IEnumParameter> { new IEnumParameter this[int index] { get; } EnumParamValue DefaultValue { get; set; } }

    public class BooleanParameterArray : ValueArray<IBooleanParameter, bool>, IBooleanParameterArray { protected override IBooleanParameter CreateElement() => new BooleanParameter(); }
    public class StringParameterArray : ValueArray<IStringParameter, string>, IStringParameterArray { protected override IStringParameter CreateElement() => new StringParameter(); }
    public class ListParameterArray : ValueArray<IListParameter, ListValue>, IListParameterArray { protected override IListParameter CreateElement() => new Keysight.Ccl.Api.UI.Scpi.ListParameter(); }
    public class IntParameterArray : NumericArray<IIntParameter, int>, IIntParameterArray { protected override IIntParameter CreateElement() => new IntParameter(); }
    public class DoubleParameterArray : NumericArray<IDoubleParameter, double>, IDoubleParameterArray { protected override IDoubleParameter CreateElement() => new DoubleParameter(); }
    public class FrequencyParameterArray : DoubleArray<IFrequencyParameter>, IFrequencyParameterArray { protected override IFrequencyParameter CreateElement() => new FrequencyParameter(); }
    public class TimeParameterArray : DoubleArray<ITimeParameter>, ITimeParameterArray { protected override ITimeParameter CreateElement() => new TimeParameter(); }
    public class AmplitudeParameterArray : DoubleArray<IAmplitudeParameter>, IAmplitudeParameterArray { protected override IAmplitudeParameter CreateElement() => new AmplitudeParameter(); }
    public class RelativeAmplitudeParameterArray : DoubleArray<IRelativeAmplitudeParameter>, IRelativeAmplitudeParameterArray { protected override IRelativeAmplitudeParameter CreateElement() => new RelativeAmplitudeParameter(); }
    public class MarkerYParameterArray : DoubleArray<IMarkerYParameter>, IMarkerYParameterArray { protected override IMarkerYParameter CreateElement() => new MarkerYParameter(); }
    public class TimeFreqParameterArray : DoubleArray<ITimeFreqParameter>, ITimeFreqParameterArray { protected override ITimeFreqParameter CreateElement() => new TimeFreqParameter(); }
    public class SAListParameterArray<T> : ValueArray<SAListParameter<T>, SAListValue<T>> { protected override SAListParameter<T> CreateElement() => new SAListParameter<T>(); }

    // Elements are EnumParameter<EnumType>; the generic form fixes the enum type.
    public class EnumParameterArray : ParameterArrayBase<IEnumParameter>, IEnumParameterArray
    {
        enum NoEnum { }
        EnumParamValue _default; bool _hasDefault;
        readonly EnumMemberInfoHashtable _members;
        public EnumParameterArray() : this(typeof(NoEnum), null) { }
        protected EnumParameterArray(Type enumType, EnumMemberInfoHashtable members) { EnumType = enumType; _members = members; }
        public Type EnumType { get; }
        public EnumParamValue DefaultValue
        {
            get => _default;
            set { _default = value; _hasDefault = true; foreach (IEnumParameter e in Items) { e.DefaultValue = value; e.Value = value; } }
        }
        protected override IEnumParameter CreateElement()
        {
            var e = (IEnumParameter)Activator.CreateInstance(typeof(EnumParameter<>).MakeGenericType(EnumType));
            if (_members != null) foreach (EnumMemberInfo m in _members.Values) e.Members.Add(m);
            return e;
        }
        protected override void InitElement(IEnumParameter e) { if (_hasDefault) { e.DefaultValue = _default; e.Value = _default; } }
    }

    public class EnumParameterArray<T> : EnumParameterArray where T : struct, Enum
    {
        public EnumParameterArray() : base(typeof(T), null) { }
        public EnumParameterArray(EnumMemberInfoHashtable members, bool bUsePresentationNames) : base(typeof(T), members) { }
        public static EnumParameterArray<T> EasyCreateEnumParameterArray(T defaultValue, bool bUsePresentationNames)
            => new EnumParameterArray<T> { DefaultValue = defaultValue };
    }

    // ---- actions ----
    // A command without a stored value: CallbackDelegate runs with the given arguments (a suffix when IsArray).
    public class ImmediateAction : ISetting
    {
        public string Key { get; set; }
        public SaveRecallSetting SaveRecallType { get; set; }
        public bool IsArray { get; set; }
        public Delegate CallbackDelegate { get; set; }
        public DataElement[] MethodParameters { get; set; }
        public object Invoke(params object[] args)
        {
            if (CallbackDelegate == null) return null;
            var ps = CallbackDelegate.Method.GetParameters();
            object[] a = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                object v = args != null && i < args.Length ? args[i] : null;
                a[i] = v == null || ps[i].ParameterType.IsInstanceOfType(v) ? v : Convert.ChangeType(v, ps[i].ParameterType, CultureInfo.InvariantCulture);
            }
            return CallbackDelegate.DynamicInvoke(a);
        }
    }

    // ---- step providers ----
    // Steps and knob turns leave the value unchanged.
    public class DeniedStepProvider : INumericStepProvider { public double GetNextValue(double currentValue, int steps) => currentValue; }
    public class DeniedRpgProvider : DeniedStepProvider { }

    // Steps through 1, 2, 5 per decade.
    public class ThreePPDStepProvider : LegacyLogarithmicSequenceProvider, INumericStepProvider<double>
    {
        public ThreePPDStepProvider() : base(new double[] { 1.0, 2.0, 5.0 }) { }
    }

    // The explicit sequence and its provider under the names the mode's sense settings use.
    public class ExplicitSequenceNH : ExplicitSequence
    {
        public ExplicitSequenceNH(double[] values) : base(values) { }
    }

    public class ExplicitSequenceProviderNH : ExplicitSequenceProvider, INumericStepProvider<double>
    {
        public ExplicitSequenceProviderNH(ExplicitSequenceNH sequence) : base(sequence) { }
    }
}
