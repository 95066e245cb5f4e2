// Stand-in for the analyzer platform: namespace Keysight.Ccl.Api.UI (UI attributes, list values, SCPI data elements, accuracy, step/sequence providers).
using System;
using System.Globalization;

namespace Keysight.Ccl.Api.UI
{
    #region attributes on enum members
    [AttributeUsage(AttributeTargets.All)]
    public class GuiNameAttribute : Attribute
    {
        public GuiNameAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ScpiNameAttribute : Attribute
    {
        public ScpiNameAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ScpiNameAliasAttribute : Attribute
    {
        public ScpiNameAliasAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    // Marks an enum whose members are unit names (ScpiName = unit suffix accepted by SCPI).
    [AttributeUsage(AttributeTargets.Enum)]
    public class UnitListAttribute : Attribute { }

    // Units of a relative amplitude (a FixedUnitDataElement's unit type).
    [UnitList]
    public enum RelativeAmplitudeUnit
    {
        [ScpiName("DB")] DB
    }
    #endregion

    // A list value: a typed array (double[], string[], enum[] ...) read by index.
    public class ListValue
    {
        private readonly Array _values;

        public ListValue(Array values) { _values = values ?? new double[0]; }

        public int Length => _values.Length;

        public object this[int index]
        {
            get => _values.GetValue(index);
            set => _values.SetValue(value, index);
        }

        public Type ElementType => _values.GetType().GetElementType();

        public Array ToArray() => (Array)_values.Clone();
    }

    #region accuracy
    public enum AccuracyKind { Fixed, Relative, Complex }

    // How many digits a value keeps: Fixed(n) decimals, Relative(n) significant digits.
    public class Accuracy
    {
        public Accuracy(AccuracyKind kind, int digits, int digits2 = 0) { Kind = kind; Digits = digits; Digits2 = digits2; }
        public AccuracyKind Kind { get; }
        public int Digits { get; }
        public int Digits2 { get; }

        public string Format(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value)) return value.ToString(CultureInfo.InvariantCulture);
            switch (Kind)
            {
                case AccuracyKind.Relative:
                    return value.ToString("G" + Math.Max(1, Digits), CultureInfo.InvariantCulture);
                case AccuracyKind.Complex:
                    return Math.Round(value, Math.Max(0, Math.Min(15, Digits2))).ToString("R", CultureInfo.InvariantCulture);
                default:
                    return Math.Round(value, Math.Max(0, Math.Min(15, Digits))).ToString("R", CultureInfo.InvariantCulture);
            }
        }
    }

    public static class AccuracyFactory
    {
        public static Accuracy Fixed(int decimals) => new Accuracy(AccuracyKind.Fixed, decimals);
        public static Accuracy Relative(int significantDigits) => new Accuracy(AccuracyKind.Relative, significantDigits);
        public static Accuracy Complex(int digits, int decimals) => new Accuracy(AccuracyKind.Complex, digits, decimals);
    }

    public class Precision
    {
        public Precision(int significantDigits, int decimals) { SignificantDigits = significantDigits; Decimals = decimals; }
        public int SignificantDigits { get; }
        public int Decimals { get; }
    }
    #endregion

    #region data elements (the values a SCPI command parses into and a query answers from)
    public interface IScpiSetting
    {
        object Value { get; set; }
    }

    public abstract class DataElement : IScpiSetting
    {
        protected DataElement(Accuracy accuracy) { Accuracy = accuracy; }
        public Accuracy Accuracy { get; }
        public abstract object Value { get; set; }
        public abstract Type ValueType { get; }
    }

    public class NumericConstraint
    {
        public NumericConstraint(double limit) { Limit = limit; }
        public double Limit { get; }
    }

    public class DoubleDataElement : DataElement
    {
        private double _value;

        public DoubleDataElement(double defaultValue, Accuracy accuracy)
            : this(defaultValue, accuracy, false, null, null) { }

        public DoubleDataElement(double defaultValue, Accuracy accuracy, bool writeOnly,
            NumericConstraint domainLowLimit, NumericConstraint domainHighLimit)
            : base(accuracy)
        {
            _value = defaultValue;
            DefaultValue = defaultValue;
            WriteOnly = writeOnly;
            DomainLowLimit = domainLowLimit;
            DomainHighLimit = domainHighLimit;
        }

        public double DefaultValue { get; }
        public bool WriteOnly { get; }
        public NumericConstraint DomainLowLimit { get; protected set; }
        public NumericConstraint DomainHighLimit { get; protected set; }

        public override object Value
        {
            get => _value;
            set => _value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public override Type ValueType => typeof(double);
    }

    public class FrequencyDataElement : DoubleDataElement
    {
        public FrequencyDataElement(double defaultValue, Accuracy accuracy) : base(defaultValue, accuracy) { }
        public FrequencyDataElement(double defaultValue, Accuracy accuracy, bool writeOnly,
            NumericConstraint domainLowLimit, NumericConstraint domainHighLimit)
            : base(defaultValue, accuracy, writeOnly, domainLowLimit, domainHighLimit) { }
    }

    public class TimeDataElement : DoubleDataElement
    {
        public TimeDataElement(double defaultValue, Accuracy accuracy) : base(defaultValue, accuracy) { }
    }

    public class DecibelDataElement : DoubleDataElement
    {
        public DecibelDataElement(double defaultValue) : base(defaultValue, null) { }
    }

    public class ImpedanceDataElement : DoubleDataElement
    {
        public ImpedanceDataElement(double defaultValue, Accuracy accuracy) : base(defaultValue, accuracy) { }
    }

    // An absolute power in dBm; the impedance converts volt units, the reference element relative ones.
    public class DbmDataElement : DoubleDataElement
    {
        public DbmDataElement(double defaultValue, Accuracy accuracy, ImpedanceDataElement impedance)
            : this(defaultValue, accuracy, impedance, null) { }

        public DbmDataElement(double defaultValue, Accuracy accuracy, ImpedanceDataElement impedance, DbmDataElement reference)
            : base(defaultValue, accuracy)
        {
            Impedance = impedance;
            Reference = reference;
        }

        public DbmDataElement(double defaultValue, Accuracy accuracy, NumericConstraint domainLowLimit, NumericConstraint domainHighLimit)
            : base(defaultValue, accuracy, false, domainLowLimit, domainHighLimit) { }

        public DbmDataElement(double defaultValue, Accuracy accuracy, double domainLowLimit, double domainHighLimit)
            : this(defaultValue, accuracy, new NumericConstraint(domainLowLimit), new NumericConstraint(domainHighLimit)) { }

        public DbmDataElement(double defaultValue, Accuracy accuracy, double domainLowLimit, double domainHighLimit,
            ImpedanceDataElement impedance, DbmDataElement reference)
            : this(defaultValue, accuracy, domainLowLimit, domainHighLimit)
        {
            Impedance = impedance;
            Reference = reference;
        }

        public ImpedanceDataElement Impedance { get; }
        public DbmDataElement Reference { get; }
    }

    // A number whose unit suffixes come from an enum of unit names (FSPPctUnitCategory, ...).
    public class FixedUnitDataElement : DoubleDataElement
    {
        public FixedUnitDataElement(double defaultValue, Type unitType, Accuracy accuracy, bool writeOnly,
            NumericConstraint domainLowLimit, NumericConstraint domainHighLimit)
            : base(defaultValue, accuracy, writeOnly, domainLowLimit, domainHighLimit) { }
    }

    public class IntDataElement : DataElement
    {
        private int _value;

        public IntDataElement(int defaultValue) : base(AccuracyFactory.Fixed(0)) { _value = defaultValue; }

        public override object Value
        {
            get => _value;
            set => _value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public override Type ValueType => typeof(int);
    }

    // The numeric suffix of a header node (MARKer3 -> 3). The count given is the highest suffix.
    public class NumericSuffixDataElement : IntDataElement
    {
        public NumericSuffixDataElement(int maxSuffix) : base(1) { MaxSuffix = maxSuffix; }
        public int MaxSuffix { get; }
    }

    public class SANumericSuffixDataElement : NumericSuffixDataElement
    {
        public SANumericSuffixDataElement(bool first, int maxSuffix, bool second) : base(maxSuffix) { }
    }

    public class BooleanDataElement : DataElement, Keysight.Ccl.Api.UI.Scpi.IScpiBoolean
    {
        private bool _value;

        public BooleanDataElement(bool defaultValue) : base(null) { _value = defaultValue; }

        public override object Value
        {
            get => _value;
            set => _value = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public override Type ValueType => typeof(bool);
    }

    public class EnumDataElement : DataElement
    {
        private object _value;

        public EnumDataElement(Enum defaultValue) : base(null)
        {
            EnumType = defaultValue.GetType();
            _value = defaultValue;
        }

        public Type EnumType { get; }

        public override object Value
        {
            get => _value;
            set => _value = value is string s ? Enum.Parse(EnumType, s, true) : Enum.ToObject(EnumType, value);
        }

        public override Type ValueType => EnumType;
    }

    public class StringDataElement : DataElement
    {
        private string _value;

        public StringDataElement(string defaultValue) : base(null) { _value = defaultValue; }

        public override object Value
        {
            get => _value;
            set => _value = value?.ToString();
        }

        public override Type ValueType => typeof(string);
    }

    // A list of values; ElementType tells how each list entry is parsed.
    public class ListDataElement : DataElement
    {
        private ListValue _value;

        public ListDataElement(Array defaultValue) : this(new ListValue(defaultValue)) { }

        public ListDataElement(ListValue defaultValue) : base(null)
        {
            _value = defaultValue ?? new ListValue(new double[0]);
            ElementType = _value.ElementType;
        }

        public Type ElementType { get; }

        public override object Value
        {
            get => _value;
            set => _value = value as ListValue ?? new ListValue((Array)value);
        }

        public override Type ValueType => typeof(ListValue);
    }

    // Set by an overlapped command's delegate when the command may return while the delegate goes on.
    public class OverlappedOperationEvent
    {
        private readonly System.Threading.ManualResetEvent _event = new System.Threading.ManualResetEvent(false);
        public void Set() { _event.Set(); }
        internal void Wait() { _event.WaitOne(); }
    }

    // The setting an overlapped command's delegate receives: the event it sets when it may return.
    public class OverlappedOperationEventDataElement : DataElement
    {
        private OverlappedOperationEventDataElement() : base(null) { }
        public static OverlappedOperationEventDataElement Instance { get; } = new OverlappedOperationEventDataElement();
        public override object Value { get; set; }
        public override Type ValueType => typeof(object);
    }
    #endregion

    #region step, sequence and quantization providers
    public interface INumericStepProvider
    {
        double GetNextValue(double currentValue, int stepCount);
    }

    public interface INumericStepProvider<T>
    {
        T GetNextValue(T currentValue, int stepCount);
    }

    public interface INumericSequenceProvider : INumericStepProvider { }

    public interface INumericQuantizationProvider
    {
        double AdjustValue(double candidate);
    }

    public class ConstantStepProvider : INumericStepProvider
    {
        private readonly double _step;
        public ConstantStepProvider(double step) { _step = step; }
        public double GetNextValue(double currentValue, int stepCount) => currentValue + stepCount * _step;
    }

    // The same constant step, as a sequence provider.
    public class LinearSequenceProvider : ConstantStepProvider, INumericSequenceProvider
    {
        public LinearSequenceProvider(double step) : base(step) { }
    }

    // Steps by a factor of 10^(1/pointsPerDecade), rounded to the given accuracy.
    public class LogarithmicSequenceProvider : INumericSequenceProvider
    {
        private readonly int _pointsPerDecade;
        private readonly Accuracy _accuracy;

        public LogarithmicSequenceProvider(int pointsPerDecade, Accuracy accuracy)
        {
            _pointsPerDecade = Math.Max(1, pointsPerDecade);
            _accuracy = accuracy;
        }

        public double GetNextValue(double currentValue, int stepCount)
        {
            if (currentValue <= 0 || double.IsNaN(currentValue)) return currentValue;
            double next = currentValue * Math.Pow(10, (double)stepCount / _pointsPerDecade);
            return _accuracy == null ? next : double.Parse(_accuracy.Format(next), CultureInfo.InvariantCulture);
        }
    }

    // Steps the given digit (1 = most significant) of the current value.
    public class DigitStepProvider : INumericStepProvider
    {
        private readonly int _digit;
        public DigitStepProvider(int digit) { _digit = Math.Max(1, digit); }

        public double GetNextValue(double currentValue, int stepCount)
        {
            double magnitude = currentValue == 0 ? 1 : Math.Floor(Math.Log10(Math.Abs(currentValue)));
            return currentValue + stepCount * Math.Pow(10, magnitude - (_digit - 1));
        }
    }

    // Steps through the mantissas of a decade (1, 1.5, 2, 3, 5, 7.5 for Keysight6).
    public class LegacyLogarithmicSequenceProvider : INumericSequenceProvider
    {
        private readonly double[] _mantissas;

        public LegacyLogarithmicSequenceProvider(double[] mantissas)
        {
            _mantissas = mantissas != null && mantissas.Length > 0 ? mantissas : new double[] { 1 };
        }

        public double GetNextValue(double currentValue, int stepCount)
        {
            if (currentValue <= 0 || double.IsNaN(currentValue)) return currentValue;
            int n = _mantissas.Length;
            int decade = (int)Math.Floor(Math.Log10(currentValue));
            double mantissa = currentValue / Math.Pow(10, decade);
            int index = 0;
            for (int i = 0; i < n; i++)
                if (mantissa >= _mantissas[i] * (1 - 1e-9)) index = i;
            bool onGrid = Math.Abs(mantissa - _mantissas[index]) < 1e-9 * mantissa;
            int position = decade * n + index;
            if (stepCount < 0 && !onGrid) position++;
            position += stepCount;
            int d = (int)Math.Floor((double)position / n);
            int k = position - d * n;
            return _mantissas[k] * Math.Pow(10, d);
        }
    }

    public static class LegacyLogarithmicSequenceProvider<T>
    {
        public static readonly double[] Keysight6 = { 1.0, 1.5, 2.0, 3.0, 5.0, 7.5 };
    }

    public class ExplicitSequence
    {
        public ExplicitSequence(double[] values)
        {
            Values = values == null ? new double[0] : (double[])values.Clone();
            Array.Sort(Values);
        }

        public double[] Values { get; }
    }

    // Steps through an explicit list and snaps entries to its nearest member.
    public class ExplicitSequenceProvider : INumericSequenceProvider, INumericQuantizationProvider
    {
        private readonly ExplicitSequence _sequence;
        public ExplicitSequenceProvider(ExplicitSequence sequence) { _sequence = sequence; }

        public double GetNextValue(double currentValue, int stepCount)
        {
            double[] v = _sequence.Values;
            if (v.Length == 0) return currentValue;
            int index = Array.IndexOf(v, AdjustValue(currentValue));
            index = Math.Max(0, Math.Min(v.Length - 1, index + stepCount));
            return v[index];
        }

        public double AdjustValue(double candidate)
        {
            double[] v = _sequence.Values;
            if (v.Length == 0) return candidate;
            double best = v[0];
            foreach (double x in v)
                if (Math.Abs(x - candidate) < Math.Abs(best - candidate)) best = x;
            return best;
        }
    }

    public enum SequenceTypeEnum { Logarithmic, Decade }

    public enum StepDirection { Up, Down }

    // The "points per decade" sequences the arrow keys step through.
    public static class CommonPPDSequence
    {
        public static readonly double[] sixPPD = LegacyLogarithmicSequenceProvider<double>.Keysight6;

        // The next value of the sequence above or below current, never below minimum.
        public static double NextVal(double current, double minimum, double[] sequence, StepDirection direction)
        {
            double next = new LegacyLogarithmicSequenceProvider(sequence)
                .GetNextValue(Math.Max(current, minimum), direction == StepDirection.Up ? 1 : -1);
            return Math.Max(next, minimum);
        }
    }

    // Resolution-bandwidth arrow steps: 1-3-10.
    public class RbwStepProvider : INumericSequenceProvider
    {
        private readonly LegacyLogarithmicSequenceProvider _sequence = new LegacyLogarithmicSequenceProvider(new double[] { 1.0, 3.0 });
        public RbwStepProvider(Agilent.SA.InstInterfaces.IDataDictionary data) { }
        public double GetNextValue(double currentValue, int stepCount) => _sequence.GetNextValue(currentValue, stepCount);
    }

    public static class StepFactory
    {
        // A step of fraction times the value of the parameter stored under key.
        public static INumericStepProvider Param(Agilent.SA.InstInterfaces.IDataDictionary dataDictionary, string key, double fraction)
            => new ParamStepProvider(dataDictionary, key, fraction);

        public static INumericStepProvider PPD(SequenceTypeEnum type)
            => new LegacyLogarithmicSequenceProvider(type == SequenceTypeEnum.Decade
                ? new double[] { 1.0 }
                : new double[] { 1.0, 2.0, 5.0 });

        public static INumericStepProvider Fixed(double step) => new ConstantStepProvider(step);

        private class ParamStepProvider : INumericStepProvider
        {
            private readonly Agilent.SA.InstInterfaces.IDataDictionary _data;
            private readonly string _key;
            private readonly double _fraction;

            public ParamStepProvider(Agilent.SA.InstInterfaces.IDataDictionary data, string key, double fraction) { _data = data; _key = key; _fraction = fraction; }

            public double GetNextValue(double currentValue, int stepCount)
            {
                // The parameter stored under the key gives the reference value.
                object parameter = _data != null && _data.Contains(_key) ? _data[_key] : null;
                object value = parameter?.GetType().GetProperty("Value")?.GetValue(parameter);
                double reference = value == null ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return currentValue + stepCount * _fraction * reference;
            }
        }
    }
    #endregion
}
