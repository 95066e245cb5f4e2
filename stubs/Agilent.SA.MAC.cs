// Stand-in for the analyzer platform: namespace Agilent.SA.MAC (measurement-algorithm components: ACP, channel power, OBW, IQ and sweep MACs, setup assistant).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Agilent.Common.MemoryManager;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MAC.PhysicsEnums;

namespace Agilent.SA.MAC
{
    #region Factories and bases

    // The MACs live in this assembly; the mode loads them from "MeasScience", so that name resolves here.
    public static class MacMetaFactory
    {
        static MacMetaFactory()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                new AssemblyName(e.Name).Name == "MeasScience" ? typeof(MacMetaFactory).Assembly : null;
        }

        public static MacFactory Create() { return new MacFactory(); }
    }

    public class MacFactory
    {
        private static Type Find(string typeName, Assembly assembly)
        {
            return (assembly != null ? assembly.GetType(typeName) : null) ?? typeof(MacFactory).Assembly.GetType(typeName);
        }

        public object CreateMeasurement(string typeName, string appName, Assembly assembly)
        {
            Type t = Find(typeName, assembly);
            return t == null ? null : Activator.CreateInstance(t);
        }

        public object CreateSyncMeasurement(string typeName, string appName, string assemblyName, object[] args)
        {
            Assembly assembly = null;
            try { assembly = Assembly.Load(assemblyName); } catch (Exception) { }
            Type t = Find(typeName, assembly);
            return t == null ? null : Activator.CreateInstance(t, args);
        }
    }

    // What every engine shares: the array-manager chain and disposal.
    public abstract class MacComponent : IDisposable
    {
        internal readonly ArrayManagerObserver ArrayObserver = new ArrayManagerObserver();

        public void AddParentArrayManagerObserver(IArrayManagerObserver parentArrManObserver)
        {
            ArrayObserver.AddParentArrayManagerObserver(parentArrManObserver);
        }

        public virtual void Dispose() { }
    }

    // A MAC that runs a measurement cycle against the physics server.
    public abstract partial class MacMeasurement : MacComponent
    {
        internal readonly MacVariableCollection Variables;

        protected MacMeasurement(params string[] variableNames)
        {
            Variables = new MacVariableCollection(variableNames);
        }

        public event EventHandler Completed;

        public string PhysicsServerLocation { get; set; }
        public bool Enabled { get; set; }

        public virtual void Initialize(object owner) { }
        public virtual void Setup() { }
        public virtual void Execute() { Raise(Completed); }
        public virtual void Abort() { }

        protected void Raise(EventHandler handler) { handler?.Invoke(this, EventArgs.Empty); }
    }

    public interface IMacSyncEngine : IDisposable
    {
        void AddParentArrayManagerObserver(IArrayManagerObserver parentArrManObserver);
    }

    // The common IQ acquisition the auto attenuator uses; created by name with the physics host.
    public partial class IQAcqHandler : MacComponent, IMacSyncEngine
    {
        public IQAcqHandler(string hostName) { HostName = hostName; }
        internal string HostName { get; private set; }
    }

    public partial class HwDataHandler : IDisposable
    {
        public HwDataHandler(string hostName) { }
        public void Setup() { }
        public void Execute() { }
        public void Dispose() { }
    }

    public static class MacEnumConverter
    {
        public static LOMode ToMacEnum(Agilent.Physics.LOMode mode)
        {
            return (LOMode)(int)mode;
        }
    }

    public class AmpcorHandler
    {
        public bool ApplyCorrections { get; set; }
    }

    #endregion

    #region Setup assistant

    public class MacVariable
    {
        public MacVariable(string name) { Name = name; }
        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class MacVariableCollection
    {
        private readonly Dictionary<string, MacVariable> _vars = new Dictionary<string, MacVariable>();

        public MacVariableCollection(IEnumerable<string> names)
        {
            foreach (string n in names) _vars[n] = new MacVariable(n);
        }

        public bool Contains(string name) { return _vars.ContainsKey(name); }

        public MacVariable this[string name]
        {
            get
            {
                MacVariable v;
                if (!_vars.TryGetValue(name, out v)) _vars[name] = v = new MacVariable(name);
                return v;
            }
        }
    }

    // Copies dictionary values into the engine's MAC variables through the operations' key tables.
    public partial class SetupAssistant
    {
        private readonly Agilent.SA.Measurements.GPSAMeasurement _measurement;
        private readonly List<AssignOperationBase> _operations = new List<AssignOperationBase>();
        internal readonly List<KeyValuePair<string, string>> Table = new List<KeyValuePair<string, string>>();

        public SetupAssistant(Agilent.SA.Measurements.GPSAMeasurement measurement, MacMeasurement engine)
        {
            _measurement = measurement;
            MacVariables = engine.Variables;
        }

        public IDataDictionary DataDictionary { get { return _measurement.DataDictionary; } }
        public MacVariableCollection MacVariables { get; private set; }

        public void AddOperation(AssignOperationBase operation) { _operations.Add(operation); }

        public void AddTableEntries(string[,] entries)
        {
            for (int i = 0; i < entries.GetLength(0); i++)
                Table.Add(new KeyValuePair<string, string>(entries[i, 0], entries[i, 1]));
        }

        public void Run()
        {
            Table.Clear();
            foreach (AssignOperationBase op in _operations) op.SetupKeyPairTable(this);
            foreach (AssignOperationBase op in _operations) op.Execute(this);
        }

        // Value of the parameter stored under key, or null when the dictionary lacks it.
        internal object ParameterValue(string key)
        {
            IDataDictionary dict = DataDictionary;
            if (dict == null || !dict.Contains(key)) return null;
            object p = dict[key];
            PropertyInfo pi = p == null ? null : p.GetType().GetProperty("Value");
            return pi == null ? null : pi.GetValue(p, null);
        }
    }

    public abstract class AssignOperationBase
    {
        public virtual void SetupKeyPairTable(SetupAssistant setupAssistant) { }

        public virtual void Execute(SetupAssistant setupAssistant)
        {
            foreach (KeyValuePair<string, string> row in setupAssistant.Table)
            {
                if (!setupAssistant.MacVariables.Contains(row.Key)) continue;
                object value = setupAssistant.ParameterValue(row.Value);
                if (value != null) setupAssistant.MacVariables[row.Key].Value = value;
            }
        }
    }

    public static class AssignOperationUtility
    {
        public static void SetupCenterFrequency(SetupAssistant setupAssistant)
        {
            object cf = setupAssistant.ParameterValue("Center Frequency");
            if (cf != null && setupAssistant.MacVariables.Contains("CenterFrequency"))
                setupAssistant.MacVariables["CenterFrequency"].Value = cf;
        }

        public static void AssignPreAmpMode(SetupAssistant setupAssistant)
        {
            if (!setupAssistant.MacVariables.Contains("PreAmpMode")) return;
            object on = setupAssistant.ParameterValue("Internal Preamp");
            object band = setupAssistant.ParameterValue("Internal Preamp Band");
            PreAmpMode mode = PreAmpMode.Off;
            if (on is bool && (bool)on)
                mode = band != null && band.ToString() == "PreampBandLow" ? PreAmpMode.Low : PreAmpMode.High;
            setupAssistant.MacVariables["PreAmpMode"].Value = mode;
        }
    }

    public class SystemParameterAssignOperation : AssignOperationBase { }
    public class GateParameterAssignOperation : AssignOperationBase { }
    public class PathControlParameterAssignOperation : AssignOperationBase { }

    public class DiagAcqParameterAssignOperation : AssignOperationBase
    {
        public DiagAcqParameterAssignOperation(object diagAcqParamGroup) { }
    }

    public class AmpcorAssignOperation : AssignOperationBase
    {
        public AmpcorAssignOperation(SetupAssistant setupAssistant, AmpcorHandler handler) { }
    }

    #endregion

    #region ACP

    public static class AclrEnum
    {
        public enum FilterType { Gaussian = 0, FlatTop = 1, Flatten = FlatTop }

        // Normal is the IBW method and HSPeed the fast one (src: "Normal ... should be 0", "HSPeed ... should be 2").
        public enum MeasurementMethod
        {
            IBW = 0, Normal = IBW,
            IbwRange = 1,
            FAST = 2, HSPeed = FAST,
            RBW = 3,
            LOW_NOISE = 4,
            MODULATED = 5,
            MODULATED_HIGH_SWEEPTIME = 6,
            Zero = 7,
            Multi = 8,
        }
    }

    // The HSP averaging names FSPMeasurement.MeasurementCycle.cs uses for Aclr.AverageMode.
    public static class AverageModeSelection
    {
        public const Aclr.AverageModeSelection Exponential = Aclr.AverageModeSelection.Infinite;
        public const Aclr.AverageModeSelection Average = Aclr.AverageModeSelection.Finite;
    }

    public class AcpChannelParameters
    {
        public string Name { get; set; }
        public bool IsEnable { get; set; }
        public bool IsCarrier { get; set; }
        public int CarrierIndex { get; set; }
        public bool IsReference { get; set; }
        public bool IsCarrierPowerPresent { get; set; }
        public double CenterFrequency { get; set; }
        public double IntegBW { get; set; }
        public bool InfoBwMode { get; set; }
        public double InfoBW { get; set; }
        public double VideoBW { get; set; }
        public AclrEnum.FilterType FilterType { get; set; }
        public bool RrcFilterState { get; set; }
        public double RrcFilterAlpha { get; set; }
    }

    public class AcpChannelResults
    {
        public string Name { get; set; }
        public double AbsolutePower { get; set; }
        public double RelativePower { get; set; }
        public double AbsolutePsd { get; set; }
        public double RelativePsd { get; set; }
    }

    // Adjacent channel power engine: takes channel and trace settings, returns channel results.
    public partial class Aclr : MacMeasurement
    {
        public enum AverageModeSelection { Finite, Infinite }
        public enum AverageTypeSelection { Rms, MaxHold, MinHold, Off }

        private const int TraceCount = 6;

        public Aclr()
            : base("Span", "ResolutionBW", "VideoBW", "ResolutionBw_IbwSpeed", "VideoBw_IbwSpeed", "Average State",
                   "PreSelectorOffset", "DataAmount", "SweepTime", "ElecAttBypass", "MechAttenuation", "ElecAttenuation",
                   "DetectorMode", "ResolutionBWType", "ResolutionBwType", "SweepTimeAutoRule", "CenterFrequency", "PreAmpMode")
        {
            AmpcorHandler = new AmpcorHandler();
            AverageType = new AverageTypeSelection[TraceCount];
            TraceUpdateOn = new bool[TraceCount];
            ChannelParametersTable = new ArrayList();
            ChannelResultsTable = new ArrayList();
            BoundaryFrequencyArray = new double[0];
            SyncTrace = new double[0];
            SpectrumTrace = new double[0];
        }

        public event EventHandler NewNoiseData;
        public event EventHandler NewData;
        public event EventHandler SyncTraceReady;
        public event EventHandler ZeroSpanTraceReady;

        public Hashtable PlatformDatabase { get; set; }
        public AmpcorHandler AmpcorHandler { get; private set; }

        public double NoiseBandwidth { get; set; }
        public double AmplitudeAdjustment { get; set; }
        public double ExternalAtten { get; set; }
        public int AverageNumber { get; set; }
        public int AverageCounter { get; set; }
        public AverageModeSelection AverageMode { get; set; }
        public AverageTypeSelection[] AverageType { get; private set; }
        public bool[] TraceUpdateOn { get; private set; }
        public bool ReferenceAutoMode { get; set; }
        public double PowerReference { get; set; }
        public double PsdReference { get; set; }
        public AclrEnum.MeasurementMethod MeasurementMethod { get; set; }
        public int PhaseNoiseOpt { get; set; }
        public LOMode LOMode { get; set; }
        public bool NoiseCorrection { get; set; }
        public bool NoisePowAcqNeeded { get; set; }
        public bool NoiseCorrections { get; set; }
        public double[] BoundaryFrequencyArray { get; set; }
        public ArrayList ChannelParametersTable { get; set; }
        public bool ElectricalAttenuationBypass { get; set; }

        public ArraySegmentEx<float> RawData { get; set; }
        public bool ExecutePostProcessOnly { get; set; }

        public double[] SyncTrace { get; private set; }
        public double[] SpectrumTrace { get; private set; }
        public int DataAmount { get; private set; }
        public int NumberOfValidPoints { get; private set; }
        public double ZeroSpanSweepTime { get; private set; }
        public double TotalCarrierPower { get; private set; }
        public double ReferenceCarrierPower { get; private set; }
        public double TotalCarrierPSD { get; private set; }
        public double ReferenceCarrierPSD { get; private set; }
        public ArrayList ChannelResultsTable { get; private set; }

        public override void Execute()
        {
            if (!ExecutePostProcessOnly)
            {
                Acquire();
                Raise(SyncTraceReady);
                Raise(ZeroSpanTraceReady);
            }
            Calculate();
            Raise(NewData);
            base.Execute();
        }
    }

    #endregion

    #region Channel power and OBW

    public partial class ChannelPowerEngine : MacComponent
    {
        public double TraceStartFrequency { get; set; }
        public double TraceStopFrequency { get; set; }
        public double IbwCenterFrequency { get; set; }
        public double IntegrationBW { get; set; }
        public double PsdBW { get; set; }
        public double[] TraceData { get; set; }
        public double ResolutionBW { get; set; }
        public double NoiseBW { get; set; }

        public double ChannelPower { get; private set; }
        public double PowerSpectralDensity { get; private set; }
    }

    public partial class OccupiedBWCalcEngine : MacComponent
    {
        public enum AverageTypeSelection { NONE, RMS, MAX, MIN }

        public double[] TraceData { get; set; }
        public double TraceStartFrequency { get; set; }
        public double TraceStopFrequency { get; set; }
        public double OBWPercentagePwr { get; set; }
        public double Xdb { get; set; }
        public double NoiseBW { get; set; }
        public bool AverageStateOn { get; set; }
        public AverageTypeSelection AverageType { get; set; }
        public int AverageCount { get; set; }

        public double OccupiedBW { get; private set; }
        public double TotalPower { get; private set; }
        public double TransmitFreqError { get; private set; }
        public double XdbBandwidth { get; private set; }
        public double CenterOfOBWRange { get; private set; }
    }

    public partial class Obw : MacComponent
    {
        public OccupiedBWCalcEngine OBWEngine { get; set; }
        public OccupiedBWCalcEngine.AverageTypeSelection AverageType { get; set; }
    }

    #endregion

    #region IQ and sweep MACs

    // The IQ engine state the MAC works on; also the lock readers take while copying results.
    public partial class FspIqEngine
    {
        public double[] Data { get; internal set; } = new double[0];
        public int CurrentCounts { get; internal set; }
        public int TargetCounts { get; internal set; }
    }

    public partial class FSPIqMac : MacMeasurement
    {
        public enum CurrentMeasCategory { Zero_Span_Trace, IQCAPTURE }

        public FSPIqMac() { FspIqMacEngine = new FspIqEngine(); }

        public FspIqEngine FspIqMacEngine { get; private set; }
        public object BebopServer { get; set; }
        public LocationType DataSourceLocationType { get; set; }
        public string DataSourceLocation { get; set; }
        public SimulationType DataSourceSimulationType { get; set; }

        public CurrentMeasCategory CurrentMeasurement { get; set; }
        public int TargetCounts { get; set; }
        public bool SaveData { get; set; }
        public double IFBW { get; set; }
        public double FspSampleRate { get; set; }
        public double AcquisitionTime { get; set; }
        public double CenterFrequency { get; set; }
        public TriggerSource TriggerSource { get; set; }
        public bool TriggerDelayState { get; set; }
        public double TriggerDelay { get; set; }
        public int PreTriggerSamples { get; set; }
        public int AftTriggerSamples { get; set; }
        public double MechAttenuation { get; set; }
        public bool ElecAttBypass { get; set; }
        public double ElecAttenuation { get; set; }
        public double PreSelectorOffset { get; set; }
        public double ExternalAtten { get; set; }
        public BbiqGainRange BbiqIRange { get; set; }
        public BbiqGainRange BbiqQRange { get; set; }
        public double IFGain { get; set; }
        public PreAmpMode PreAmpMode { get; set; }

        public int AcquisitionPoints { get; private set; }
        public int ActualAcquisitionPoints { get; private set; }
        public double ActualAcqTime { get; private set; }
        public double SampleInterval { get; private set; }
        public double ActualIFBw { get; private set; }
        public double MinCurRfEnvPwr { get; private set; }
        public double MaxCurRfEnvPwr { get; private set; }
        public double MaxCurIQPwr { get; private set; }
        public double MeanCurPwr { get; private set; }
        public double MeanAvgPwr { get; private set; }
        public double PeakToMeanRatio { get; private set; }

        public float[] IQ_Volts { get; private set; } = new float[0];
        public float[] IQ_dBm_Avg { get; private set; } = new float[0];
        public float[] ResampledV { get; private set; } = new float[0];
        public float[] RawData { get; private set; } = new float[0];
        public float[] RawIQData { get; private set; } = new float[0];
        public float[] RawIQDataMagSqr { get; private set; } = new float[0];
        public double[] CcdfTrace { get; private set; } = new double[0];

        public double AveragePower { get; private set; }
        public double AveragePowerPercent { get; private set; }
        public double TenPercentPower { get; private set; }
        public double OnePercentPower { get; private set; }
        public double OneTenthPercentPower { get; private set; }
        public double OneHundredthPercetPower { get; private set; }
        public double OneThousandthPercentPower { get; private set; }
        public double TenThousandthPercentPower { get; private set; }
        public double PeakResPower { get; private set; }

        public void PrepareResources() { }
        public void ReleaseResources() { }
    }

    public partial class FSPSweepMac : MacMeasurement
    {
        public event EventHandler SyncTraceReady;
        public event EventHandler ZeroSpanTraceReady;

        public double FrameTrigSyncHoldoff { get; set; }
        public double FrameTriggerPeriod { get; set; }
        public double FrameTriggerOffsetOnce { get; set; }
        public double TriggerHoldoff { get; set; }
        public bool TriggerHoldoffMode { get; set; }

        public double[] SyncTrace { get; private set; } = new double[0];
        public double[] ZeroSpanTrace { get; private set; } = new double[0];
        public int DataAmount { get; private set; }
        public double ZeroSpanSweepTime { get; private set; }

        public override void Execute()
        {
            SweepZeroSpan();
            Raise(SyncTraceReady);
            Raise(ZeroSpanTraceReady);
            base.Execute();
        }
    }

    #endregion

    #region Auto attenuation

    // Auto attenuation over the common IQ acquisition; the mode builds it as MeasurementOperation.AutoAttenuator.
    public partial class AutoAttenuator
    {
        public class AttenAndMaxPowerValueResult
        {
            public double EAttenValue { get; set; }
            public double MAttenValue { get; set; }
            public double PeakPower { get; set; }
        }

        private readonly IMacSyncEngine _acquisition;
        private readonly IDataDictionary _data;

        public AutoAttenuator(IMacSyncEngine acquisition, IDataDictionary data)
        {
            _acquisition = acquisition;
            _data = data;
        }

        public double CentFreq { get; set; }
        public double MAttenInitValue { get; set; }
        public bool IfGainHigh { get; set; }
        public double InfoBw { get; set; }
        public double PeakToMeanRatio { get; set; }
        public double AmplitudeAdjustment { get; set; }
        public MeasurementOperation.AcquisitionDataType AcqDataType { get; set; }
        public MeasurementOperation.PowerSearchModeType PowerSearchMode { get; set; }
        public double IfBw { get; set; }
        public double IqAcqTime { get; set; }
        public MeasurementOperation.AttenCombinationType AttenCombination { get; set; }
        public bool IsDitherOn { get; set; }
        public double ExtAttenValue { get; set; }
        public bool IsPartialCalc { get; set; }
        public double CalcTimeOffset { get; set; }
        public double CalcTimeInterval { get; set; }
        public MeasurementOperation.PeakToMeanType PeakToMeanMode { get; set; }

        public AttenAndMaxPowerValueResult Operate() { return MeasureAndChoose(); }
    }

    public static class MeasurementOperation
    {
        public enum AttenCombinationType { MechOnly, MechAndElec }
        public enum AcquisitionDataType { IF }
        public enum PowerSearchModeType { PeakPlus }
        public enum PeakToMeanType { PeakPlus }

        public partial class AutoAttenuator : Agilent.SA.MAC.AutoAttenuator
        {
            public AutoAttenuator(IMacSyncEngine acquisition, IDataDictionary data) : base(acquisition, data) { }
        }
    }

    #endregion
}
