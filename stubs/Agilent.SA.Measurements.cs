// Stand-in for the analyzer platform: application and measurement framework, limits, platform rules (namespace Agilent.SA.Measurements).
using System;
using System.Collections;
using System.Collections.Generic;
using Agilent.Common.MemoryManager;
using Agilent.Physics;
using Agilent.SA.Application;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data;
using Xsa.Measurement.Core;

namespace Agilent.SA.Measurements
{
    public enum LimitUpperLower { Upper, Lower, UPPer = Upper }
    public enum EnumFreqTime { [ScpiName("FREQuency")] Frequency, [ScpiName("TIME")] Time }
    public enum GateDelayCompensation { Off, On, Compensate = On }

    // Average mode parameter: its value is an ExpRepeat.
    public class ExpRepeatParameter : EnumParameter<ExpRepeatParameter.ExpRepeat>, IExpRepeatParameter
    {
        public enum ExpRepeat { AUTO, Exponential, Repeat, EXPonential = Exponential, INFinite = Exponential, FINite = Repeat }
    }

    // Y scale type (log/lin) parameter of the amplitude group.
    public class ScaleTypeEnumParam : EnumParameter<Agilent.SA.Types.ScaleType> { }

    // Swept trace result handed to views (built from an engine trace).
    public class Spectrum : ISpectrum
    {
        public Spectrum(TraceResult result) { Result = result; }
        public TraceResult Result { get; }
    }

    public class MeasStateMachine
    {
        public enum MeasState { Acquisition }
    }

    // ---- application ----
    public partial class ApplicationBase : IApplication
    {
        public IMeasurement CurrentMeasurement { get; protected set; }
        public bool IsStateRecalling { get; protected set; }
        public event EventHandler Presetting;
        public event EventHandler Presetted;
        public virtual void InitRestart(object sender) { (CurrentMeasurement as GPSAMeasurement)?.AbortAndRestart(true); }
        protected void RaisePresetting() { Presetting?.Invoke(this, EventArgs.Empty); }
        protected void RaisePresetted() { Presetted?.Invoke(this, EventArgs.Empty); }
    }

    // The swept-analyzer application (base of the mode's application).
    public partial class GPSAApplication : ApplicationBase, IDisposable
    {
        protected Type[] m_measList = new Type[0];
        protected Hashtable m_db = new Hashtable();
        protected PhysicsRequestFactory m_phys;
        protected IMessageService m_msgService;
        protected string m_appVer = "1.0";
        protected GPSAMeasurement m_GPSAMeasurement;
        protected object m_calcClimitsFail = new BooleanParameter { Key = "Calculate Climits Fail" };
        protected ScpiExtender _scpiExtender;
        protected ScpiTree _scpiTree;
        protected IApplicationInfo _appInfo;
        private readonly Dictionary<string, GPSAMeasurement> _measurements = new Dictionary<string, GPSAMeasurement>();

        public string ApplicationName { get; set; }
        public int HelpContext { get; set; }
        public string Name { get; set; }
        public IDataDictionary DataDictionary { get; protected set; }
        public ScpiExtender ScpiExtender { get { return _scpiExtender; } }
        public bool HasCustomIdn { get; set; }
        public string CustomIdn { get; set; }

        // Order: global parameters, mode setup (mode state factories), measurements.
        public virtual void Initialize(IApplicationInfo appInfo, string measName)
        {
            _appInfo = appInfo;
            if (Name == null) Name = ApplicationName;
            if (DataDictionary == null) DataDictionary = new DataDictionary();
            if (!m_db.ContainsKey("FreqMax")) m_db["FreqMax"] = 26.5e9;
            if (!m_db.ContainsKey("MaxIFBW")) m_db["MaxIFBW"] = 40e6;
            if (!m_db.ContainsKey("FftWidths")) m_db["FftWidths"] = new List<double> { 4010, 28810, 167400, 411900, 7.99e6, 10e6, 25e6, 40e6 };
            if (!m_db.ContainsKey("PrefilterAvail")) m_db["PrefilterAvail"] = true;
            if (!m_db.ContainsKey("MaxMechAttenuation")) m_db["MaxMechAttenuation"] = 70.0;
            if (!DataDictionary.Contains("PlatformDatabase")) DataDictionary.Add("PlatformDatabase", m_db);
            if (!DataDictionary.Contains("MaxPoints")) DataDictionary.Add("MaxPoints", 40001);
            if (!m_db.ContainsKey("FreqMin")) m_db["FreqMin"] = 2.0;
            if (!m_db.ContainsKey("LOMapping")) m_db["LOMapping"] = new Agilent.SA.PlatformDatabase.LoMapping();
            if (!m_db.ContainsKey("CFDefault")) m_db["CFDefault"] = 1e9;
            if (!m_db.ContainsKey("MaxIfGainInDb")) m_db["MaxIfGainInDb"] = 24.0;
            if (!m_db.ContainsKey("RbwSixdBTable")) m_db["RbwSixdBTable"] = new[] { 200.0, 9e3, 120e3, 1e6 };
            if (!m_db.ContainsKey("RbwFlattopTable")) m_db["RbwFlattopTable"] = new[] { 1e3, 10e3, 100e3, 1e6, 3e6 };
            if (!m_db.ContainsKey("RbwSetTenPercent")) m_db["RbwSetTenPercent"] = TenPercentTable((double[])m_db["RbwSixdBTable"], 4e6, 5e6, 6e6, 8e6);
            if (!m_db.ContainsKey("VbwSetRpgTenPercent")) m_db["VbwSetRpgTenPercent"] = TenPercentTable(new double[0], 4e6, 5e6, 6e6, 8e6, 50e6);
            if (!m_db.ContainsKey("RbwFlattopNoiseBwRatio")) m_db["RbwFlattopNoiseBwRatio"] = new Hashtable();
            if (!m_db.ContainsKey("RbwGaussianNoiseBwFactor")) m_db["RbwGaussianNoiseBwFactor"] = new Hashtable();
            if (_scpiExtender == null) _scpiExtender = new ScpiExtender();
            if (m_msgService == null) m_msgService = new MessageService();
            InstrumentServiceProvider.AddService<IMessageService>(m_msgService);
            InstrumentServiceProvider.AddService<IDataDictionary>(DataDictionary); // the instrument settings the hardware (sweep MAC) sees
            InitializeGlobalParameters();
            InitializeModeSetup();
            InitializeMeasurements(measName);
        }

        public virtual void InitializeMeasurements(string measName) { }
        protected virtual void InitializeModeSetup() { }
        protected virtual void InitializeGlobalParameters() { }
        protected virtual void InitializeDataObjectByMode() { }
        protected virtual void InitializeParameterSharing() { }
        protected virtual void InitializeEvents() { }
        protected virtual bool SupportsNfe() { return true; }
        protected virtual void OnCustomizeDeps(object sender, EventArgs e) { }

        protected void AddMeasurement(string name, GPSAMeasurement meas) { _measurements[name] = meas; if (CurrentMeasurement == null) CurrentMeasurement = meas; }

        protected void SetDefaultOrSelectedMeasurement(GPSAMeasurement meas, string measName) { CurrentMeasurement = meas; }

        // The platform's calls into a mode: its commands into the tree, start and stop.
        public void InstallScpi(ScpiTree theTree) { AddScpi(theTree); }
        public void Start() { DoStart(); }
        public void Stop() { DoStop(); }

        // The platform's own nodes that the mode's commands hang on or reuse.
        private static readonly string[] PlatformNodes =
        {
            "STATus", "UNIT", "TRACe:IQ", "HCOPy", "DISPlay", "INPut2", "MMEMory:LOAD", "MMEMory:CLEar",
            "INPut:ATTenuation", "INPut:XA:ATTenuation:TOTal", "INPut:XA:ATTenuation:PROTection", "INPut:XA:ATTenuation:AUTO",
            "TRIGger[:SEQuence]:LEVel", "[:SENSe]:BANDwidth:RESolution", "[:SENSe]:BWIDth:RESolution",
            "CALCulate:MARKer<12>:FUNCtion:SUMMary:RMS", "CALCulate:MARKer<12>:FUNCtion:NOISe", "CALCulate:MARKer<12>:FUNCtion:POWer",
            "CALCulate:LIMit<6>:CONTrol:DATA", "CALCulate:LIMit<6>:CONTrol:OFFSet", "CALCulate:LIMit<6>:CONTrol:SHIFt",
            "CALCulate:LIMit<6>:LOWer:DATA", "CALCulate:LIMit<6>:UPPer:DATA", "CALCulate:LIMit<6>:ACPower",
            "CALCulate:STATistics:CCDF", "CALCulate:DELTamarker<12>:X",
        };

        private void AddPlatformScpi(ScpiTree tree)
        {
            foreach (string path in PlatformNodes) ScpiUtil.FindOrCreateChildNode(tree, path);
            ScpiErrorQueue errors = tree.StatusSystem.ScpiErrorQueue;
            tree.AddNodeToRoot(new ScpiNode("*CLS", new ScpiCommand(null, new CommandUIAction(new Action(errors.Clear), null))));
            var next = new StringDataElement("");
            ScpiUtil.FindOrCreateChildNode(tree, "SYSTem:ERRor[:NEXT]").Query =
                new ScpiQuery(null, new QueryUIAction(new Func<string>(errors.Next), next), new ArbitraryAsciiResponse(next));
            ScpiNode init = ScpiUtil.FindOrCreateChildNode(tree, ":INITiate[:IMMediate]");
            init.Command = new ScpiCommand(null, new CommandUIAction(new Action(() => (CurrentMeasurement as GPSAMeasurement)?.InitiateMeasurement()), null));
            (CurrentMeasurement as GPSAMeasurement)?.LimitFunctionality?.AddScpi(tree);
            var marker = (CurrentMeasurement as GPSAMeasurement)?.MarkerUI;
            if (marker == null) return;
            var platform = new ScpiExtender();
            marker.AddScpi(platform);
            platform.SetArrayScpiQuery(marker.MarkerXPos, "CALCulate:MARKer<12>:X");
            platform.SetArrayScpiCommand(marker.MarkerYPos, "CALCulate:MARKer<12>:Y");
            platform.SetArrayScpiQuery(marker.MarkerYPos, "CALCulate:MARKer<12>:Y");
            platform.SetScpiCommand(((GPSAMeasurement)CurrentMeasurement).ContinuousMode, ":INITiate:CONTinuous");
            platform.SetScpiQuery(((GPSAMeasurement)CurrentMeasurement).ContinuousMode, ":INITiate:CONTinuous");
            // The platform settings the mode reacts to: the byte order of binary lists and the trigger holdoff.
            foreach (var setting in new[] { new[] { "ByteOrder", ":FORMat:BORDer" }, new[] { "Trigger Holdoff", ":TRIGger[:SEQuence]:HOLDoff" } })
            {
                platform.SetScpiCommand(DataDictionary[setting[0]], setting[1]);
                platform.SetScpiQuery(DataDictionary[setting[0]], setting[1]);
            }
            ScpiUtil.AddScpiExtender(new SAScpiFactory { ScpiTree = tree }, platform, Name, "Platform SCPI");
        }

        protected virtual void AddScpi(ScpiTree theTree)
        {
            _scpiTree = theTree;
            AddPlatformScpi(theTree);
            ScpiUtil.AddScpiExtender(new SAScpiFactory { ScpiTree = theTree }, _scpiExtender, Name, "App SCPI");
            if (m_msgService is MessageService messages) messages.MessagePosted += (s, e) => ForwardMessages(messages, theTree);
            foreach (GPSAMeasurement m in _measurements.Values) m.AddScpi(theTree);
        }

        private static void ForwardMessages(MessageService messages, ScpiTree tree)
        {
            lock (messages.Errors)
            {
                foreach (var error in messages.Errors) tree.StatusSystem.ScpiErrorQueue.Post(error.Key, error.Value);
                messages.Errors.Clear();
            }
        }

        public virtual void Preset(bool ieee)
        {
            RaisePresetting();
            foreach (GPSAMeasurement m in _measurements.Values) m.Preset();
            RaisePresetted();
        }

        protected virtual void DoStart() { foreach (GPSAMeasurement m in _measurements.Values) m.PrepareResources(); }
        protected virtual void DoStop() { foreach (GPSAMeasurement m in _measurements.Values) m.ReleaseResources(); }

        public virtual void RecallState(IDataDictionary dictionary, Hashtable data)
        {
            IsStateRecalling = true;
            try { foreach (GPSAMeasurement m in _measurements.Values) m.RecallingState(data); }
            finally { IsStateRecalling = false; }
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    // ---- measurement ----
    public partial class MeasurementBase : IMeasurement, IDataContainer, IDisposable
    {
        protected IApplication _parentApp;
        protected IDataDictionary _dataDictionary;

        public static bool IsWpfPresentation() { return false; }
        public IDataDictionary DataDictionary { get { return _dataDictionary; } }
        public GPSAApplication ParentApplication { get { return _parentApp as GPSAApplication; } }

        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string ScpiName { get; set; }
        public int HelpContext { get; set; }
        public virtual void AbortAndRestart() { AbortAndRestart(false); }
        public virtual void AbortAndRestart(bool forceRestart) { }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    // The swept measurement: UI groups, dependencies and the measurement cycle.
    public partial class GPSAMeasurement : MeasurementBase
    {
        protected Hashtable _platformDatabase;
        protected IMessageService _messageServiceRef;
        protected IMeasConfig _measConfig;
        protected PhysicsRequestFactory _phys;
        protected IIntParameter _averageCounter;
        protected IIntParameter _averageNumber;
        protected ExpRepeatParameter _averageMode;
        protected IBooleanParameter _dirtyMarker;
        protected IBooleanParameter _measResultReady;
        protected MeasReadFetch _measReadFetch;
        protected MeasSetupParamGroup _measSetupGroup;
        protected TriggerParamEvents _triggerParamEvents = new TriggerParamEvents();
        protected LimitUiFunctionality _limitFuncs;

        public GPSAMeasurement(PhysicsRequestFactory phys, IApplication parentApp, Hashtable platformConfig, IMessageService msgService,
            IMeasConfig measConfig, string scpiName, bool arg1, bool arg2)
        {
            _phys = phys;
            _parentApp = parentApp;
            _platformDatabase = platformConfig ?? new Hashtable();
            _messageServiceRef = msgService;
            _measConfig = measConfig;
            ScpiName = scpiName;
            if (parentApp is GPSAApplication app) _dataDictionary = app.DataDictionary;
        }

        public event EventHandler CustomizeDepsEvent;

        public DependencyResolver DependencyResolver { get; } = new DependencyResolver();
        public ScpiExtender ScpiExtender { get; } = new ScpiExtender();
        public Hashtable Platform { get { return _platformDatabase; } }
        public ArrayManagerObserver ArrayManagerObserver { get; } = new ArrayManagerObserver();
        public object StateLock { get; } = new object();
        public object MeasurementInfo { get; set; }
        public string CurrentMeasurementName { get; set; }
        public double MinAtten { get; set; }
        public bool Is3GPPMode { get; set; }
        public bool ConfigureSweep { get; set; }
        public Keysight.Ccl.Api.UI.Scpi.ListParameter ListQueryParameter { get; } = new Keysight.Ccl.Api.UI.Scpi.ListParameter();

        public GpsaEngine GpsaEngine { get; } = new GpsaEngine();
        public MarkerGroup MarkerUI { get; protected set; }
        public ParamGroupDiagAcq DiagAcqUI { get; protected set; }
        public BandGroup BandUI { get; } = new BandGroup();
        public SpanGroup SpanUI { get; } = new SpanGroup();
        public SweepTimePtsGroup SweepTimePtsUI { get; } = new SweepTimePtsGroup();
        public SweepTypeGroup SweepTypeUI { get; } = new SweepTypeGroup();
        public AmplitudeGroup AmplitudeFunctionality { get; } = new AmplitudeGroup();
        public PeakSearchGroup PeakSearchUI { get; private set; }
        public DetectorGroup DetectorUI { get; } = new DetectorGroup();
        public UserTraceGroup UserTraceUI { get; } = new UserTraceGroup();
        public MarkerFuncGroup MarkerFuncUI { get; } = new MarkerFuncGroup();
        public MarkerToGroup MarkerToUI { get; private set; }
        public GateGroup GateFunctionality { get; } = new GateGroup();
        public LimitUiFunctionality LimitFunctionality { get { return _limitFuncs; } }

        public IBooleanParameter ContinuousMode { get; protected set; }
        public IBooleanParameter AverageState { get; protected set; }
        public ExpRepeatParameter AverageMode { get { return _averageMode; } }
        public IIntParameter AverageNumber { get { return _averageNumber; } }
        public IIntParameter AverageCounter { get { return _averageCounter; } }

        // Creation order: parameter groups (which add the specific state factories and display
        // lines), then the dependencies, then the customize-deps event.
        public void Init()
        {
            if (_dataDictionary == null && ParentApplication != null) _dataDictionary = ParentApplication.DataDictionary;
            PeakSearchUI = new PeakSearchGroup(this, GpsaEngine);
            MarkerToUI = new MarkerToGroup(this);
            CreateParameterGroups();
            GpsaEngine.Attach(this);
            CreateDependencies();
            CustomizeDepsEvent?.Invoke(this, EventArgs.Empty);
        }

        protected internal T Reg<T>(string key, Func<T> make) where T : class { return Reg(_dataDictionary, key, make); }

        // Returns the entry under key when it has type T; otherwise makes it, names it and adds it.
        internal static T Reg<T>(IDataDictionary dict, string key, Func<T> make) where T : class
        {
            if (dict != null && dict[key] is T old) return old;
            T p = make();
            if (p is ISetting s) s.Key = key;
            dict?.Add(key, p);
            return p;
        }

        private static T D<T>(T p, double min, double max, double def) where T : NumericParameter<double> { p.MinValue = min; p.MaxValue = max; p.DefaultValue = def; p.Value = def; return p; }
        private static IntParameter I(IntParameter p, int min, int max, int def) { p.MinValue = min; p.MaxValue = max; p.DefaultValue = def; p.Value = def; return p; }
        private static TA Sized<TA>(TA a, int size) where TA : IParameterArray { a.Size = size; return a; }

        // The platform groups and their dictionary keys; then the mode's factories and display lines.
        protected virtual void CreateParameterGroups()
        {
            RegisterPlatformSettings();
            // UP and DOWN step the centre by the centre-frequency step the mode sets.
            Reg("Center Frequency", () => D(new FrequencyParameter { StepProvider = StepFactory.Param(_dataDictionary, "Center Frequency Step", 1) }, -80e6, 50e9, 1.5e9));
            Reg("Center Frequency UI", () => D(new FrequencyParameter(), -80e6, 50e9, 1.5e9));
            Reg("Center Frequency Step", () => D(new FrequencyParameter(), 1, 50e9, 300e6));
            Reg("ZeroSpanBoolean", () => new BooleanParameter());
            BandUI.Rbw = Reg("Resolution Band Width", () => D(new FrequencyParameter(), 1, 8e6, 3e6));
            BandUI.RbwFilterBw = Reg("Resolution Bandwidth Filter Bandwidth", () => new EnumParameter<RbwFilterBw>());
            BandUI.RbwMode = Reg("Resolution Band Width Auto", () => new BooleanParameter { DefaultValue = true, Value = true });
            BandUI.Vbw = Reg("Video Band Width", () => D(new FrequencyParameter(), 1, 50e6, 3e6));
            BandUI.VbwMode = Reg("Video Band Width Auto", () => new BooleanParameter { DefaultValue = true, Value = true });
            BandUI.VbwRbwMode = Reg("VBW RBW Ratio Auto", () => new BooleanParameter { DefaultValue = true, Value = true });
            BandUI.VbwRbwRatio = Reg("VBW RBW Ratio", () => D(new DoubleParameter(), 1e-5, 3e6, 1));
            MarkerUI = new MarkerGroup(_dataDictionary);
            DiagAcqUI = new ParamGroupDiagAcq(ScpiName);
            SpanUI.Span = Reg("Span", () => D(new FrequencyParameter(), 0, 50e9, 3e9));
            SpanUI.SpanRbwRatio = Reg("Span Rbw Ratio", () => D(new DoubleParameter(), 2, 10000, 106));
            SpanUI.SpanRbwRatioMode = Reg("Span Rbw Ratio Auto", () => new BooleanParameter { DefaultValue = true, Value = true });
            SweepTimePtsUI.SweepTime = Reg("Sweep Time", () => D(new TimeParameter(), 1e-6, 4000, 0.01));
            SweepTimePtsUI.SweepTimeAuto = Reg("Sweep Time Auto", () => new BooleanParameter { DefaultValue = true, Value = true });
            SweepTimePtsUI.SweepPoints = Reg("Sweep Points", () => I(new IntParameter(), 1, 100001, 1001));
            SweepTypeUI.SweepTypeUI = Reg("SweepTypeUI", () => new SweepTypeUIEnumParam());
            SweepTypeUI.SweepTypeMode = Reg("SweepTypeMode", () => new BooleanParameter());
            // The display's reference level and scale are the Y scale settings the mode's application holds.
            AmplitudeFunctionality.RefLevelUI = Reg("YRefValue", () => D(new AmplitudeParameter(), -170, 30, 0));
            AmplitudeFunctionality.ScalePdiv = Reg("YScalePerDiv", () => D(new RelativeAmplitudeParameter(), 0.1, 20, 10));
            AmplitudeFunctionality.YScaleType = Reg("Y Scale Type", () => new ScaleTypeEnumParam());
            AmplitudeFunctionality.PreampMode = Reg("Preamp Mode", () => new PreampModeEnumParam());
            AmplitudeFunctionality.MechAttenAuto = Reg("Mechanical Atten Auto", () => new BooleanParameter { DefaultValue = true, Value = true });
            AmplitudeFunctionality.ElecAttenuation = Reg("Electrical Atten", () => D(new RelativeAmplitudeParameter(), 0, 24, 0));
            AmplitudeFunctionality.ElecAttenOn = Reg("Electrical Atten State", () => new BooleanParameter());
            PeakSearchUI.Threshold = Reg("Peak Threshold", () => D(new AmplitudeParameter(), -200, 100, -90));
            PeakSearchUI.ThresholdOn = Reg("PeakThresholdOn", () => new BooleanParameter());
            PeakSearchUI.Excursion = Reg("Peak Excursion", () => D(new RelativeAmplitudeParameter(), 0, 100, 6));
            PeakSearchUI.ExcursionOn = Reg("PeakExcursionOn", () => new BooleanParameter { DefaultValue = true, Value = true });
            PeakSearchUI.PeakSearchCriteria = Reg("Peak Search Criteria", () => new EnumParameter<PeakCriteriaType>());
            DetectorUI.DetectorFunction = Reg("Detector", () => Sized(new EnumParameterArray<Agilent.SA.Types.Detector>(), 6));
            DetectorUI.DetectorAuto = Reg("Detector Auto", () => Sized(new BooleanParameterArray { DefaultValue = true }, 6));
            UserTraceUI.TraceTypes = Reg("Trace Type", () => Sized(new EnumParameterArray<TraceType>(), 6));
            UserTraceUI.TraceUpdates = Reg("Trace Update", () => Sized(new BooleanParameterArray { DefaultValue = true }, 6));
            UserTraceUI.TraceDisplays = Reg("Trace Display", () => Sized(new BooleanParameterArray { DefaultValue = true }, 6));
            UserTraceUI.SelectedTrace = Reg("Selected Trace", () => I(new IntParameter(), 1, 6, 1));
            UserTraceUI.UserTraceResults = Reg("User Trace Results", () => Sized(new ListParameterArray(), 6));
            MarkerFuncUI.MarkerFuncMode = Reg("MarkerFunction", () => Sized(new EnumParameterArray<BandFunctionMode>(), 12));
            MarkerFuncUI.MarkerWidth = Reg("MarkerFunctionBandSpan", () => Sized(new DoubleParameterArray(), 12));
            GateFunctionality.GateView = Reg("Gate View", () => new BooleanParameter());
            ContinuousMode = Reg("Continuous Mode", () => new BooleanParameter { DefaultValue = true, Value = true });
            AverageState = Reg("Average State", () => new BooleanParameter());
            _averageNumber = Reg("Average Number", () => I(new IntParameter(), 1, 10000, 10));
            _averageCounter = Reg("Average Counter", () => I(new IntParameter(), 0, 100000, 0));
            _averageMode = Reg("Average Mode", () => new ExpRepeatParameter());
            Reg("Average Type", () => new EnumParameter<Agilent.SA.Types.AverageType>());
            _dirtyMarker = Reg("Dirty Marker", () => new BooleanParameter());
            _measResultReady = Reg("Meas Result Ready", () => new BooleanParameter());

            _limitFuncs = Reg("LimitFunctionality", () => new LimitUiFunctionality(_dataDictionary));
            _limitFuncs.CreateParameters(this);

            AddSpecificStateFactories();
            using (StateFactoryManager m = new StateFactoryManager(_dataDictionary, ScpiExtender))
                m.Add(CreateDisplayLinesFactory(), true);
        }

        // The instrument settings outside the groups that the mode reads by key.
        private void RegisterPlatformSettings()
        {
            foreach (var count in new[] { new KeyValuePair<string, int>("NumMarkers", MarkerGroup.Count), new KeyValuePair<string, int>("NUM_TRACES", 6) })
                if (!_dataDictionary.Contains(count.Key)) _dataDictionary.Add(count.Key, count.Value);
            Reg("Start Frequency", () => D(new FrequencyParameter(), -80e6, 50e9, 0));
            Reg("Start Frequency UI", () => D(new FrequencyParameter(), -80e6, 50e9, 0));
            Reg("Stop Frequency", () => D(new FrequencyParameter(), -80e6, 50e9, 3e9));
            Reg("Stop Frequency UI", () => D(new FrequencyParameter(), -80e6, 50e9, 3e9));
            Reg("Video Bandwidth", () => D(new FrequencyParameter(), 1, 50e6, 3e6));
            Reg("Ext. FreqRef", () => D(new FrequencyParameter(), 1e6, 50e6, 10e6));
            Reg("Preselector Adjust", () => D(new FrequencyParameter(), -500e6, 500e6, 0));
            Reg("FftWidth", () => D(new FrequencyParameter(), 0, 40e6, 4.01e6));
            Reg("Impedance", () => D(new ImpedanceParameter(), 50, 75, 50));
            Reg("ReferenceLevelOffset", () => D(new RelativeAmplitudeParameter(), -327.6, 327.6, 0));
            Reg("ExtGainPreampDb", () => D(new RelativeAmplitudeParameter(), -100, 100, 0));
            Reg("ExtGainBtsDb", () => D(new RelativeAmplitudeParameter(), -100, 100, 0));
            Reg("ExtGainMsDb", () => D(new RelativeAmplitudeParameter(), -100, 100, 0));
            Reg("ExternalGainValueSelection", () => new EnumParameter<ExtGain>());
            Reg("RFBurst Trigger Level Abs", () => D(new AmplitudeParameter(), -200, 30, -20));
            Reg("Video Trigger Level", () => D(new AmplitudeParameter(), -200, 30, -25));
            Reg("Video Trigger Level HW", () => D(new AmplitudeParameter(), -200, 30, -25));
            foreach (string slope in new[] { "Trigger Slope", "Video Trigger Slope", "External1 Trigger Slope", "External2 Trigger Slope", "Line Trigger Slope", "RFBurst Trigger Slope" })
                Reg(slope, () => new EnumParameter<Slope>());
            Reg("Trigger Delay", () => D(new TimeParameter(), -150e-3, 500, 0));
            Reg("Trigger Delay State", () => new BooleanParameter());
            Reg("Trigger Holdoff", () => D(new TimeParameter(), 0, 10, 0));
            Reg("GateState", () => new BooleanParameter());
            Reg("GateView", () => new BooleanParameter());
            Reg("GateSource", () => new EnumParameter<TriggerSource>());
            Reg("GateControl", () => new EnumParameter<GateControl>());
            Reg("GatePolarity", () => new EnumParameter<Slope>());
            Reg("GateDelay", () => D(new TimeParameter(), 0, 100, 0));
            Reg("GateLength", () => D(new TimeParameter(), 0, 100, 1e-3));
            Reg("GateHoldoff", () => D(new TimeParameter(), 0, 10, 0));
            Reg("GateHoldoffAuto", () => new BooleanParameter { DefaultValue = true, Value = true });
            Reg("GateViewSweepTime", () => D(new TimeParameter(), 1e-6, 4000, 1e-3));
            Reg("Resolution Bandwidth Shape", () => new EnumParameter<FilterType>());
            Reg("Input Coupling", () => new EnumParameter<InputCoupling>());
            Reg("RF Signal Input", () => new EnumParameter<RfInput>());
            Reg("Reference Oscillator", () => new EnumParameter<ReferenceOscillator>());
            Reg("Auto Align Type", () => new EnumParameter<AutoAlignType> { DefaultValue = AutoAlignType.On, Value = AutoAlignType.On });
            Reg("ByteOrder", () => new EnumParameter<ByteOrderType>());
            Reg("FormatData", () => new EnumParameter<DataFormatType>());
            Reg("FormatDataBits", () => I(new IntParameter(), 0, 64, 32));
            Reg("NoiseCorrections", () => new OnOffParameter());
            Reg("Phase Noise Opt", () => I(new IntParameter(), 0, 10, 0));
            Reg("LegacyModel", () => new EnumParameter<LegacyEmulationMode>());
            Reg("LegacyModelString", () => new StringParameter { DefaultValue = "", Value = "" });
            Reg("LegacyUseDefaultString", () => new BooleanParameter { DefaultValue = true, Value = true });
            Reg("DisplayEnable", () => new BooleanParameter { DefaultValue = true, Value = true });
            Reg("KeyboardLockout", () => new BooleanParameter());
            Reg("PeakThreshLineState", () => new BooleanParameter());
            Reg("DirtyMarker", () => new BooleanParameter());
            Reg("MarkerCountResults", () => Sized(new FrequencyParameterArray(), MarkerGroup.Count));
            Reg("LimitMarginState", () => Sized(new BooleanParameterArray(), 6));
            Reg("AmpcorApplyCorrections", () => new BooleanParameter { DefaultValue = true, Value = true });
            Reg("AmpcorTableEditorState", () => new BooleanParameter());
            Reg("AmpcorSelected", () => I(new IntParameter(), 1, 6, 1));
            Reg("AmpcorSelected2", () => new EnumParameter<AmpcorTable>());
            Reg("AmpcorState", () => Sized(new BooleanParameterArray(), 6));
            Reg("AmpcorFrequencyInterpolation", () => Sized(new EnumParameterArray<ScaleType>(), 6));
            Reg("AmpcorComment", () => AmpcorComments(6));
            Reg("AmpcorX", () => AmpcorPoints(6));
            Reg("AmpcorY", () => AmpcorPoints(6));
            Reg("Y Axis Unit", () => new AmplitudeUnitParameter());
            Reg(Agilent.SA.Names.EmcStandard, () => new EnumParameter<EmcStandard>());
            Reg("TriggerSource", () => new EnumParameter<TriggerSource>());
        }

        protected virtual void AddSpecificStateFactories() { }
        protected virtual StateFactoryBase CreateDisplayLinesFactory() { return new DisplayLinesStateFactory(_dataDictionary, true); }
        protected virtual void CreateDependencies() { CreatePlatformDependencies(); }

        public virtual void AddScpi(ScpiTree theTree) { AddPlatformMeasScpi(theTree); }
        public virtual void RecallingState(Hashtable data) { }
        public virtual void PrepareResources() { }
        public virtual void ReleaseResources() { }
        // The measurement's preset: the dictionary's settings back to their defaults (Presetting first). The
        // platform writes them itself, so the rules adjust to the defaults and take none for a user change.
        public virtual void Preset() { DependencyResolver.RunInternal(() => (_dataDictionary as DataDictionary)?.Preset()); }

        // ---- measurement cycle: Agilent.SA.Measurements.Sweep.cs ----
        protected virtual ListValue UpdateMeasReadFetchData(int index) { return null; }

        // The stand-in's cycle is synchronous (Agilent.SA.Measurements.Sweep.cs); nothing waits for these events.
        protected void SignalMeasControlEv(object ev) { }

        protected void AllocSegment<T>(ArraySegmentEx<T> segment, int size) { }

        protected void SubscribeToFrequencyChangeEvents(IFrequencyParameter center, IFrequencyParameter span) { }

    }

    public class TriggerParamEvents { public void PrepareResources() { } }

    public class MeasReadFetch
    {
        public delegate ListValue ListValueQueryDelagate(int index);
        public MeasReadFetch(string scpiName, int count, bool flag, ListValueQueryDelagate query) { ScpiName = scpiName; Count = count; Query = query; }
        public string ScpiName { get; }
        public int Count { get; }
        public ListValueQueryDelagate Query { get; }
    }

    public class MeasSetupParamGroup { public MeasSetupParamGroup(GPSAMeasurement meas) { Measurement = meas; } public GPSAMeasurement Measurement { get; } }

    public class MeasSetupParamFactory : StateFactoryBase
    {
        public MeasSetupParamFactory(IDataDictionary dict, string scpiName, bool flag) : base("MeasSetupParamFactory") { }
    }

    // The display lines: four defined (amplitude), frequency and time lines, the peak-search limits, the phase-noise lines.
    public partial class DisplayLinesStateFactory : StateFactoryBase
    {
        private readonly AmplitudeParameterArray _definedLines = Lines(new AmplitudeParameterArray { MinimumValue = -400, MaximumValue = 400, DefaultValue = -50 }, DisplayLinesNameStrings.DefinedLineArray);
        private readonly BooleanParameterArray _definedLineStates = Lines(new BooleanParameterArray(), DisplayLinesNameStrings.DefinedLineStateArray);
        private readonly FrequencyParameterArray _frequencyLines = Lines(new FrequencyParameterArray { MinimumValue = -80e6, MaximumValue = 50e9, DefaultValue = 1e9 }, DisplayLinesNameStrings.FrequencyLineArray);
        private readonly BooleanParameterArray _frequencyLineStates = Lines(new BooleanParameterArray(), DisplayLinesNameStrings.FrequencyLineStateArray);
        private readonly TimeParameterArray _timeLines = Lines(new TimeParameterArray { MinimumValue = 0, MaximumValue = 4000, DefaultValue = 1e-3 }, DisplayLinesNameStrings.TimeLineArray);
        private readonly BooleanParameterArray _timeLineStates = Lines(new BooleanParameterArray(), DisplayLinesNameStrings.TimeLineStateArray);
        private readonly BooleanParameter _peakSearchLimitState = new BooleanParameter { Key = DisplayLinesNameStrings.PeakSearchLimitState };
        private readonly TimeFreqParameter _peakSearchLimitLeft = new TimeFreqParameter { Key = DisplayLinesNameStrings.PeakSearchLimitLeft, MinValue = double.MinValue, MaxValue = double.MaxValue, DefaultValue = 0 };
        private readonly TimeFreqParameter _peakSearchLimitRight = new TimeFreqParameter { Key = DisplayLinesNameStrings.PeakSearchLimitRight, MinValue = double.MinValue, MaxValue = double.MaxValue, DefaultValue = 3e9, Value = 3e9 };
        private readonly BooleanParameterArray _pnoiseStates = Lines(new BooleanParameterArray(), DisplayLinesNameStrings.PnoiseHorzVertStates, 2);
        private readonly FrequencyParameter _pnoiseVertLine = new FrequencyParameter { Key = DisplayLinesNameStrings.PnoiseVertLine, MinValue = double.MinValue, MaxValue = double.MaxValue };
        private readonly AmplitudeParameter _pnoiseHorzLine = new AmplitudeParameter { Key = DisplayLinesNameStrings.PnoiseHorzLine, MinValue = -400, MaxValue = 400 };

        public DisplayLinesStateFactory(IDataDictionary dict, bool flag) : base("DisplayLinesStateFactory") { }

        private static T Lines<T>(T array, string key, int size = 4) where T : IParameterArray { array.Size = size; array.Key = key; return array; }
    }

    public class PreselectorParamStateFactory : StateFactoryBase
    {
        public PreselectorParamStateFactory(IDataDictionary dict) : base("PreselectorParamStateFactory") { }
    }

    public class MicrowavePathStateFactory : StateFactoryBase
    {
        public MicrowavePathStateFactory(IDataDictionary dict) : base("MicrowavePathStateFactory") { }
    }

    // ---- limit lines (six) ----
    public partial class LimitUiFunctionality
    {
        private readonly IDataDictionary _dict;
        public LimitUiFunctionality(IDataDictionary dict) { _dict = dict; }

        public IBooleanParameterArray LimitDisplay { get; set; }
        public IListParameterArray ControlLimit { get; set; }
        public IListParameterArray UpperLimit { get; set; }
        public IListParameterArray LowerLimit { get; set; }
        public IEnumParameter<EnumFreqTime> XUnits { get; set; }
        public IDoubleParameterArray XOffset { get; set; }
        public IRelativeAmplitudeParameterArray YOffset { get; set; }
        public IBooleanParameterArray RelativeToCF { get; set; }
        public IBooleanParameterArray RelativeToRL { get; set; }
        public IBooleanParameterArray LimitThresholdState { get; set; }
        public IAmplitudeParameterArray LimitThreshold { get; set; }
        public IIntParameterArray LimitTrace { get; set; }
        public LimitTypeArray LimitType { get; set; }
        public IListParameter Comment { get; set; }
        public IListParameter Description { get; set; }
        public IRelativeAmplitudeParameterArray MarginVal { get; set; }
        public IBooleanParameterArray MarginState { get; set; }
        public IEnumParameterArray AmplitudeInterpolate { get; set; }
        public IEnumParameterArray ControlInterpolate { get; set; }
        public ImmediateAction DeleteLimitImmAction { get; set; }

        internal void CreateParameters(GPSAMeasurement m)
        {
            LimitDisplay = m.Reg("LimitDisplay", () => Six(new BooleanParameterArray()));
            ControlLimit = m.Reg("LimitControl", () => Six(new ListParameterArray { DefaultValue = new ListValue(new double[0]) }));
            UpperLimit = m.Reg("LimitUpper", () => Six(new ListParameterArray { DefaultValue = new ListValue(new double[0]) }));
            LowerLimit = m.Reg("LimitLower", () => Six(new ListParameterArray { DefaultValue = new ListValue(new double[0]) }));
            XUnits = m.Reg("LimitXUnits", () => new EnumParameter<EnumFreqTime>());
            XOffset = m.Reg("LimitXOffset", () => Six(new DoubleParameterArray()));
            YOffset = m.Reg("LimitYOffsetBase", () => Six(new RelativeAmplitudeParameterArray()));
            RelativeToCF = m.Reg("LimitRelToCF", () => Six(new BooleanParameterArray()));
            RelativeToRL = m.Reg("LimitRelToRL", () => Six(new BooleanParameterArray()));
            LimitThresholdState = m.Reg("LimitThresholdState", () => Six(new BooleanParameterArray()));
            LimitThreshold = m.Reg("LimitThreshold", () => Six(new AmplitudeParameterArray { MinimumValue = -200, MaximumValue = 200, DefaultValue = -200 }));
            LimitTrace = m.Reg("LimitTrace", () => Six(new IntParameterArray { MinimumValue = 1, MaximumValue = 6, DefaultValue = 1 }));
            LimitType = m.Reg("LimitType", () => Six(new LimitTypeArray()));
            Comment = m.Reg("LimitMxaComment", SixTexts);
            Description = m.Reg("LimitMxaDescription", SixTexts);
            MarginVal = m.Reg("LimitMargin", () => Six(new RelativeAmplitudeParameterArray()));
            MarginState = m.Reg("LimitMarginStateBase", () => Six(new BooleanParameterArray()));
            AmplitudeInterpolate = m.Reg("LimitAmplitudeInterpolate", () => Six(new EnumParameterArray<EnumLogLin>()));
            ControlInterpolate = m.Reg("LimitControlInterpolate", () => Six(new EnumParameterArray<EnumLogLin> { DefaultValue = EnumLogLin.LIN }));
            m.Reg("LimitRelAmpls", () => Six(new RelativeAmplitudeParameterArray()));
            m.Reg("LimitAbsAmpls", () => Six(new AmplitudeParameterArray()));
            DeleteLimitImmAction = m.Reg("LimitDeleteAll", () => new ImmediateAction { IsArray = true, CallbackDelegate = new Action<int>(n => { for (int i = 1; i <= 6; i++) DeleteLimit(i); }) });
            Attach(m);
        }

        private static TA Six<TA>(TA a) where TA : IParameterArray { a.Size = 6; return a; }
        // A text per limit line, empty by default.
        private static Keysight.Ccl.Api.UI.Scpi.ListParameter SixTexts()
        {
            var texts = new ListValue(new[] { "", "", "", "", "", "" });
            return new Keysight.Ccl.Api.UI.Scpi.ListParameter { DefaultValue = texts, Value = texts };
        }

    }

    // Limit types with typed elements (also an enum array under "LimitType").
    public class LimitTypeArray : EnumParameterArray<LimitUpperLower>
    {
        public new IEnumParameter<LimitUpperLower> this[int index] { get { return (IEnumParameter<LimitUpperLower>)base[index]; } }
    }

    // ---- platform rules that the mode's rules name as superiors ----
    public class SpanDepInfo : DataObjDepInfo { public SpanDepInfo(IDataDictionary dict) : base(dict.SafeGet("Span"), dict) { } }
    public class RbwDepInfo : DataObjDepInfo { public RbwDepInfo(IDataDictionary dict) : base(dict.SafeGet("Resolution Band Width"), dict) { } }
    public class SpanRbwRatioDepInfo : DataObjDepInfo { public SpanRbwRatioDepInfo(IDataDictionary dict) : base(dict.SafeGet("Span Rbw Ratio"), dict) { } }
    public class TraceTypeDepInfo : ParameterArrayDepInfo { public TraceTypeDepInfo(IDataDictionary dict) : base(dict.SafeGet("Trace Type"), dict) { } }
    public class DetectorDepInfo : ParameterArrayDepInfo { public DetectorDepInfo(IDataDictionary dict) : base(dict.SafeGet("Detector"), dict) { } }
    public class TriggerSourceDepInfo : DataObjDepInfo { public TriggerSourceDepInfo(IDataDictionary dict) : base(dict.SafeGet("TriggerSource"), dict) { } }
    public class IfGainAutoManDepInfo : DataObjDepInfo { public IfGainAutoManDepInfo(IBooleanParameter ifGainAuto) : base(ifGainAuto, null) { } }
    public class IfGainStateDepInfo : DataObjDepInfo
    {
        public IfGainStateDepInfo(IBooleanParameter ifGainState, IBooleanParameter ifGainAuto, IRelativeAmplitudeParameter totalAtten,
            IBooleanParameter internalPreamp, IDoubleParameter centerFrequency, IDoubleParameter infoBw)
            : base(ifGainState, null, new[] { typeof(IfGainAutoManDepInfo) }) { }
    }
    public class YAxisUnitAntennaDepInfo : DataObjDepInfo { public YAxisUnitAntennaDepInfo(IDataDictionary dict) : base(dict.SafeGet("Y Axis Unit"), dict) { } }

    // Rule that switches the active result view by name.
    public class WpfViewSwitchDepInfoBase : DependencyInfo
    {
        protected IDataDictionary _data;
        public WpfViewSwitchDepInfoBase(IDataDictionary dict, string[] superiors) : base(superiors) { _data = dict; }
        public object Measinfo { get; set; }
        public string ViewName { get; private set; }
        public bool UserChoseView { get; set; }
        protected bool IsActiveViewAUserView() { return UserChoseView; }
        protected void SetViewName(string name) { ViewName = name; }
    }

    // ---- ACP setting enums ----
    public enum FilterBW { [ScpiName("DB3")] Minus3dB, [ScpiName("DB6")] Minus6dB, TenPercent }
    public enum CarrierMethod { IBW, RRC }
    // The analyzer the mode runs on ("CurrentPlatform").
    public enum CurrentPlatformEnum { PXA, MXE }
    public enum MeasMode { ACP, CDMA1xEVDO, WCDMA_3GPP }

    // Wraps a MAC event handler; the stand-in raises MAC events on the caller's thread, so the handler itself
    // is returned (and a second Create of the same method removes it again).
    public static class EventHandlerFactory
    {
        public static EventHandler Create(EventHandler handler, bool synchronize) { return handler; }
    }

    // The zero-span (gate) trace as the views draw it: Trace over the time positions TraceIndex.
    public class ZeroSpanTraceHolder
    {
        public double[] Trace { get; set; }
        public double[] UnseenTrace { get; set; }
        public bool EnableUnseenTrace { get; set; }
        public double[] TraceIndex { get; set; }
        public int DataAmount { get; set; }
        public int NumberOfValidPoints { get; set; }
        public double SweepTime { get; set; }
    }

    // Where the hardware data comes from (DIAG): the group's own properties, and the same settings as parameters.
    // A change of any parameter raises UpdateDiagAcqData.
    public class ParamGroupDiagAcq
    {
        public ParamGroupDiagAcq(string scpiName)
        {
            PhysicsSourceLocationTypeEnum = new EnumParameter<Agilent.SA.MAC.PhysicsEnums.LocationType>();
            LanSourceLocation = new StringParameter();
            SimulationTypeEnum = new EnumParameter<Agilent.SA.MAC.PhysicsEnums.SimulationType>();
            SignalInputEnum = new EnumParameter<Agilent.SA.MAC.PhysicsEnums.SignalInput>();
            EventHandler changed = (s, e) => UpdateDiagAcqData?.Invoke(this, EventArgs.Empty);
            PhysicsSourceLocationTypeEnum.ValueChanged += changed;
            LanSourceLocation.ValueChanged += changed;
            SimulationTypeEnum.ValueChanged += changed;
            SignalInputEnum.ValueChanged += changed;
        }

        public event EventHandler UpdateDiagAcqData;

        public Agilent.SA.MAC.PhysicsEnums.LocationType PhysicsSourceLocationType { get; set; }
        public string PhysicsSourceLocation { get; set; } = "";
        public Agilent.SA.MAC.PhysicsEnums.SimulationType SimulationType { get; set; }
        public Agilent.SA.MAC.PhysicsEnums.SignalInput SignalInput { get; set; }
        public EnumParameter<Agilent.SA.MAC.PhysicsEnums.LocationType> PhysicsSourceLocationTypeEnum { get; }
        public StringParameter LanSourceLocation { get; }
        public EnumParameter<Agilent.SA.MAC.PhysicsEnums.SimulationType> SimulationTypeEnum { get; }
        public EnumParameter<Agilent.SA.MAC.PhysicsEnums.SignalInput> SignalInputEnum { get; }

        // The stand-in has no DIAG commands to bind.
        public void ConnectScpi(ScpiExtender scpi) { }
    }

    // ---- attenuation (application factories) ----
    // The attenuation settings the measurement reads, registered under their platform keys. TotalAtten follows
    // mechanical plus (when on) electrical attenuation, and the bypass follows the electrical state.
    public class AttenParamFactory : StateFactoryBase
    {
        private enum OptimizeAttenRange { Off, On }

        private const double DefaultMechAtten = 10.0;
        private readonly RelativeAmplitudeParameter m_mechAtten;
        private readonly RelativeAmplitudeParameter m_totalAtten;
        private readonly BooleanParameter m_useMechAttenAuto;
        private readonly BooleanParameter m_elecAttenAvailable;
        private readonly BooleanParameter m_elecAttenBypass;
        private readonly EnumParameter<Agilent.SA.Types.PreAdjustAttenMethod> m_preAdjustAtten;
        private readonly BooleanParameter m_enforceAutoAtten;
        private readonly BooleanParameter m_isAutoAttenEnabled;
        private readonly DoubleParameter m_autoCalcElecAtten;
        private readonly DoubleParameter m_autoCalcMechAtten;
        private readonly EnumParameter<OptimizeAttenRange> m_optAttenRange;
        private readonly DoubleParameter m_peakToMeanRatio;
        private readonly EnumParameter<Agilent.SA.Types.PreampBand> m_internalPreampBand;

        public AttenParamFactory(IDataDictionary dict) : base("AttenParamFactory")
        {
            double maxMech = 70.0;
            if (dict?["PlatformDatabase"] is Hashtable db && db["MaxMechAttenuation"] is double m) maxMech = m;
            m_mechAtten = Num(new RelativeAmplitudeParameter(), "Mechanical Atten", 0, maxMech, DefaultMechAtten);
            m_totalAtten = Num(new RelativeAmplitudeParameter(), "TotalAtten", 0, 200, DefaultMechAtten);
            m_useMechAttenAuto = Bool("UseMechAttenAuto", true);
            m_elecAttenAvailable = Bool("ElecAttenuationAvailable", true);
            m_elecAttenBypass = Bool("Electrical Atten Bypass", true);
            m_preAdjustAtten = new EnumParameter<Agilent.SA.Types.PreAdjustAttenMethod> { Key = "Pre-Adjust Atten" };
            m_enforceAutoAtten = Bool("_EnforceAutoAtten", false);
            m_isAutoAttenEnabled = Bool("_IsAutoAttenEnabled", false);
            m_autoCalcElecAtten = Num(new DoubleParameter(), "AutoCalcElecAttenValue", 0, 50, 0);
            m_autoCalcMechAtten = Num(new DoubleParameter(), "AutoCalcMechAttenValue", 0, maxMech, DefaultMechAtten);
            m_optAttenRange = new EnumParameter<OptimizeAttenRange> { Key = "Optimize Mechanical Atten Range" };
            m_peakToMeanRatio = Num(new DoubleParameter(), "Peak To Mean Ratio For Standard", 0, 100, 10);
            m_internalPreampBand = new EnumParameter<Agilent.SA.Types.PreampBand> { Key = "Internal Preamp Band" };
        }

        private static T Num<T>(T p, string key, double min, double max, double def) where T : DoubleParameter
        {
            p.Key = key; p.MinValue = min; p.MaxValue = max; p.DefaultValue = def; p.Value = def; return p;
        }
        private static BooleanParameter Bool(string key, bool def) { return new BooleanParameter { Key = key, DefaultValue = def, Value = def }; }

        // Raised when a setting that changes the attenuation path changes; the measurement restarts.
        public static event EventHandler RestartAttenParameterValueChanged;

        private static readonly string[] RestartKeys = { "Mechanical Atten", "Electrical Atten", "Electrical Atten State", "Pre-Adjust Atten", "UseMechAttenAuto" };
        private static readonly string[] TotalKeys = { "Mechanical Atten", "Electrical Atten", "Electrical Atten State" };
        private static IDataDictionary s_data;

        // The SA measurements start with the attenuation settings at their defaults.
        public static void SetDefaultValuesForSAMS(IDataDictionary dict)
        {
            foreach (string key in new[] { "Mechanical Atten", "Pre-Adjust Atten", "_EnforceAutoAtten", "AutoCalcElecAttenValue", "AutoCalcMechAttenValue" })
                (dict?[key] as IParameter)?.Preset();
            UpdateTotal(dict);
        }

        public static void InitializeEvents(GPSAMeasurement meas)
        {
            IDataDictionary dict = meas?.DataDictionary;
            if (dict == null) return;
            s_data = dict;
            foreach (string key in RestartKeys)
                if (dict[key] is IDataObject p) { p.ValueChanged -= OnRestartParameterChanged; p.ValueChanged += OnRestartParameterChanged; }
            foreach (string key in TotalKeys)
                if (dict[key] is IDataObject p) { p.ValueChanged -= OnTotalParameterChanged; p.ValueChanged += OnTotalParameterChanged; }
            UpdateTotal(dict);
        }

        private static void OnRestartParameterChanged(object sender, EventArgs e) { RestartAttenParameterValueChanged?.Invoke(sender, e); }
        private static void OnTotalParameterChanged(object sender, EventArgs e) { UpdateTotal(s_data); }

        private static void UpdateTotal(IDataDictionary dict)
        {
            if (dict == null) return;
            double mech = (dict["Mechanical Atten"] as IDoubleParameter)?.Value ?? 0;
            bool elecOn = (dict["Electrical Atten State"] as IBooleanParameter)?.Value ?? false;
            double elec = elecOn ? (dict["Electrical Atten"] as IDoubleParameter)?.Value ?? 0 : 0;
            if (dict["TotalAtten"] is IDoubleParameter total) total.Value = mech + elec;
            if (dict["Electrical Atten Bypass"] is IBooleanParameter bypass) bypass.Value = !elecOn;
        }

        // Auto attenuation runs when it is enabled and either enforced or a pre-adjust method is chosen.
        public static bool AutoAttenRequired(Hashtable platform, bool elecAttenAvailable, bool elecAttenState, bool enforceAutoAtten,
            Agilent.SA.Types.PreAdjustAttenMethod preAdjust, bool internalPreampOn, bool isAutoAttenEnabled)
        {
            return isAutoAttenEnabled && (enforceAutoAtten || preAdjust != Agilent.SA.Types.PreAdjustAttenMethod.Off);
        }

        // Electrical attenuation joins the search when the instrument has it and it is switched on.
        public static Agilent.SA.MAC.MeasurementOperation.AttenCombinationType GetAttenCombinationType(bool elecAttenAvailable, bool elecAttenState,
            bool enforceAutoAtten, Agilent.SA.Types.PreAdjustAttenMethod preAdjust)
        {
            return elecAttenAvailable && elecAttenState
                ? Agilent.SA.MAC.MeasurementOperation.AttenCombinationType.MechAndElec
                : Agilent.SA.MAC.MeasurementOperation.AttenCombinationType.MechOnly;
        }
    }

    // The baseband IQ input ranges ("BBIQ I Range", "BBIQ Q Range").
    public class BBIQRangeParamFactory : StateFactoryBase
    {
        private readonly EnumParameter<Agilent.SA.MAC.PhysicsEnums.BbiqGainRange> m_iRange;
        private readonly EnumParameter<Agilent.SA.MAC.PhysicsEnums.BbiqGainRange> m_qRange;

        public BBIQRangeParamFactory(IDataDictionary dict, bool flag1, string name, bool flag2) : base("BBIQRangeParamFactory")
        {
            m_iRange = new EnumParameter<Agilent.SA.MAC.PhysicsEnums.BbiqGainRange> { Key = "BBIQ I Range" };
            m_qRange = new EnumParameter<Agilent.SA.MAC.PhysicsEnums.BbiqGainRange> { Key = "BBIQ Q Range" };
        }
    }
}
