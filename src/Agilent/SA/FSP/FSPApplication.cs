/*
 * Sets up a GPSAApplication variant that runs one swept measurement (FSPMeasurement) and makes the
 * instrument accept and answer a selectable legacy SCPI command set. Initialize reads the platform
 * model and maximum frequency, creates and registers the measurement, sets mode-specific defaults
 * and wires change handlers. AddScpi maps many measurement parameters to extra command paths,
 * replaces the DELTamarker X query, and then applies the current ModeSF.CurrentRSRLCMode
 * selection. That selection drives one chain: the legacy model string, the sweep-point range,
 * frequency and bandwidth defaults, the *IDN? string and which stored SCPI nodes sit in the tree.
 * DoStart and DoStop swap the legacy identity and the stored command set in and back out, while
 * Preset and RecallState adjust what the base class does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Agilent.SA.Application;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.FSP;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Agilent.SA.Utils;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Xsa.Measurement.Core;



namespace Agilent.SA.FSP
{
	public class FSPApplication : GPSAApplication
	{
        /// <summary>
        /// Created in AddFSPMeasurement during Initialize; nearly every handler below dereferences
        /// it, so none of them may run before Initialize has reached that call.
        /// </summary>
        protected FSPMeasurement m_FSPMeasurement;
        /// <summary>
        /// The four state factories below are created in InitializeModeSetup and then handed to a
        /// StateFactoryManager; the fields keep references so later code can reach their parameters
        /// directly.
        /// </summary>
        protected FSPModeStateFactory m_modeSF;
        protected FSPMeasSettingsStateFactory m_measSettingsSF;
        protected CCDFMeasStateFactory m_ccdfMeasSF;
        protected FSPMeasYScaleStateFactory m_yScaleSF;
        /// <summary>
        /// Set from the platform database in GetFSPPlatformInformation and read only when choosing
        /// the identity string for the ESU mode.
        /// </summary>
        private double _maxFreq;

        private Queue m_queueStore = new Queue();
        private Queue m_queueStoreLocal = new Queue();

        #region RSRLC
        /// <summary>
        /// Path-and-node pairs for the FSU and FSE command sets. CurrentRSRLCMode_ValueChanged
        /// deletes every listed path from the tree and re-attaches the stored nodes the selected
        /// mode needs.
        /// </summary>
        private List<ScpiNodeMap> m_RSRLCNodesFSU = new List<ScpiNodeMap>();
        private List<ScpiNodeMap> m_RSRLCNodesFSE = new List<ScpiNodeMap>();
        #endregion

        /// <summary>
        /// The accessors below return null until Initialize has built the measurement and
        /// InitializeModeSetup has built the factories.
        /// </summary>
        public FSPMeasurement FSPMeasInstance
        {
            get { return m_FSPMeasurement; }
        }

        public FSPModeStateFactory ModeSF
        {
            get { return m_modeSF; }
        }

        public FSPMeasSettingsStateFactory MeasSettingsSF
        {
            get { return m_measSettingsSF; }
        }

        public CCDFMeasStateFactory CCDFMeasSF
        {
            get { return m_ccdfMeasSF; }
        }

        public FSPMeasYScaleStateFactory YScaleSF
        {
            get { return m_yScaleSF; }
        }

        /// <summary>
        /// Constructor for <tt>FSPApplication</tt> class.
        /// </summary>
        public FSPApplication()
        {
            // The measurement type list holds only FSPMeasurement; the instance itself is built in
            // Initialize, not here.
            m_measList = new Type[1];
            m_measList[0] = typeof(FSPMeasurement);

            ApplicationName = "SCPI Language Compatibility";
            HelpContext = 3585;
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only when DEBUG
        /// is defined. It points TextFileLog at FSP\data under the personal folder and opens it,
        /// then renames any existing FSP_APP.log under FSP\log with a timestamp suffix. Any
        /// exception inside the try block is caught and dropped, so logging setup cannot stop the
        /// caller; creating the data folder runs before the try and is not covered.
        /// </summary>
        [Conditional("DEBUG")]
        private void InitializeDebugLog()
        {
            string directoryPath = SaveRecallHelper.GetPersonalFolder();
            directoryPath = Path.Combine(directoryPath, "FSP\\data");
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            try
            {
                TextFileLog.filePath = Path.Combine(directoryPath, "CommandLog.txt");
                TextFileLog.tempFilePath = Path.Combine(directoryPath, "tmpCommandLog.txt");
                TextFileLog.Open(true);

                TextFileLog.LogDetail = 255;

                #region log file
                directoryPath = SaveRecallHelper.GetPersonalFolder();
                directoryPath = Path.Combine(directoryPath, "FSP\\log");

                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                // The rename gives a fresh run an empty log name while keeping the previous log
                // beside it.
                if (File.Exists(Path.Combine(directoryPath, "FSP_APP.log")))
                {
                    string tmpFilePath = Path.Combine(directoryPath, "FSP_APP.log");
                    File.Move(tmpFilePath, Path.Combine(directoryPath, "FSP_APP.log") + "." +
                        DateTime.Now.Year + " " +
                        DateTime.Now.Month + " " +
                        DateTime.Now.Date + " " +
                        DateTime.Now.Hour + " " +
                        DateTime.Now.Minute + " " +
                        DateTime.Now.Second + " " +
                        DateTime.Now.Millisecond
                        );
                }
                // Runs only if the file is still present after the rename attempt above.
                if (File.Exists(Path.Combine(directoryPath, "FSP_APP.log")))
                {
                    File.Delete(Path.Combine(directoryPath, "FSP_APP.log"));
                }
                #endregion
            }
            catch (Exception)
            {
            }
        }
        
        #region Custom Idn
        public LicenseHandlerInterfaces.ILicenseHandler FSPLicenseHandler { get; set; }

        /// <summary>
        /// Model numbers are trimmed and upper-cased before the prefix test, so leading spaces or
        /// lower case still select MXE; every other model selects PXA. When no license handler is
        /// returned, CurrentPlatform keeps its current value. _maxFreq is read in both cases, and
        /// the cast needs m_db["FreqMax"] to hold a boxed double. ModeSF must already exist,
        /// because its CurrentPlatform is written here.
        /// </summary>
        private void GetFSPPlatformInformation()
        {
            LicenseHandlerInterfaces.ILicenseHandler licenseHandler = LicenseHandlerInterfaces.LicenseHandlerHelper.GetLicenseHandler();

            if (licenseHandler != null)
            {
                string modelNumber = licenseHandler.GetModelNumber();

                if (modelNumber.Trim().ToUpper().StartsWith("N9038"))
                {
                    ModeSF.CurrentPlatform.Value = CurrentPlatformEnum.MXE;
                }
                else
                {
                    ModeSF.CurrentPlatform.Value = CurrentPlatformEnum.PXA;
                }
            }
            _maxFreq = (double)m_db["FreqMax"];
        }

		/// <summary>
		/// Unhooks the handlers that Initialize, InitializeModeSetup and AddScpi attached to the
		/// measurement, ModeSF and the ByteOrder parameter. Removing with a new EventHandler works
		/// because delegates compare equal when target and method match. The null checks let
		/// Dispose run on an application whose initialization stopped early.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
                #region Removing Event Handlers

                if (m_FSPMeasurement != null)
                {
                    m_FSPMeasurement.CustomizeDepsEvent -= OnCustomizeDeps;
                    m_FSPMeasurement.MarkerSF.FspMarkerCountResolution.ValueChanged -= new System.EventHandler(FspMarkerCountResolution_ValueChanged);
                    m_FSPMeasurement.BandUI.Rbw.ValueChanged -= new System.EventHandler(FspBandwidth_ValueChanged);
                    m_FSPMeasurement.AmplitudeFunctionality.RefLevelUI.MaxValueChanged -= new System.EventHandler(FspAmplRefLevel_MaxValueChanged);
                }

                if (ModeSF != null)
                {
                    ModeSF.RSRLCFSEString.ValueChanged -= new System.EventHandler(customIdn_ValueChanged);
                    ModeSF.RSRLCFSPString.ValueChanged -= new System.EventHandler(customIdn_ValueChanged);
                    ModeSF.RSRLCFSUString.ValueChanged -= new System.EventHandler(customIdn_ValueChanged);
                    ModeSF.RSRLCESUString.ValueChanged -= new System.EventHandler(customIdn_ValueChanged);
                    ModeSF.RSRLCFSLString.ValueChanged -= new System.EventHandler(customIdn_ValueChanged);
                    ModeSF.CurrentIDNMode.ValueChanged -= new System.EventHandler(customIdn_ValueChanged);
                    ModeSF.CurrentRSRLCMode.ValueChanged -= new System.EventHandler(CurrentRSRLCMode_ValueChanged);
                }

                if (DataDictionary != null)
                {
                    // The "as" cast yields null instead of throwing if the ByteOrder entry is
                    // missing or has another type, so disposal carries on.
                    IEnumParameter byteOrderObj = DataDictionary["ByteOrder"] as IEnumParameter;

                    if (byteOrderObj != null)
                    {
                        byteOrderObj.ValueChanged -= OnByteOrderChange;
                    }
                }
                #endregion
            }

            // The base class is disposed after the unhooking, whether or not disposing is true.
            base.Dispose(disposing);
		}
        #endregion
        #region OVERRIDE Initialize for app data
        /// <summary>
        /// The order matters. The base sets up the data dictionary and mode state first; the
        /// platform must be known before the measurement and defaults are made; m_GPSAMeasurement
        /// is pointed at the FSP measurement so base-class code that uses it acts on this instance.
        /// Only after that are the default measurement chosen, limits collected, parameter sharing
        /// set up, mode defaults applied and events wired.
        /// </summary>
        public override void Initialize(IApplicationInfo appInfo, string measName)
        {
            base.Initialize(appInfo, measName);
            GetFSPPlatformInformation();
            AddFSPMeasurement();
            this.m_GPSAMeasurement = null;
            this.m_GPSAMeasurement = this.m_FSPMeasurement;

            this.SetDefaultOrSelectedMeasurement(this.m_FSPMeasurement, measName);

            DataCollector.Collect(this.m_calcClimitsFail, this, false, base.ScpiExtender);
            this.InitializeParameterSharing();
			InitializeDataObjectByMode();
            InitializeEvents();
        }
        #endregion
        #region OVERRIDE InitializeMeasurements
        /// <summary>
        /// Left empty so the base version does not run; the only measurement is built and added by
        /// AddFSPMeasurement inside Initialize.
        /// </summary>
        public override void InitializeMeasurements(string measName)
        {
        }
        #endregion
        #region OVERRIDE InitializeModeSetup
        /// <summary>
        /// Two managers are used. The first registers the attenuation and BB IQ range factories
        /// against the shared _scpiExtender. The second registers the mode factories against a
        /// fresh ScpiExtender, so their commands stay out of the application table. The using
        /// blocks dispose each manager once its factories are added. The handler subscribed at the
        /// end runs fully for the first time from AddScpi, once a SCPI tree exists.
        /// </summary>
        protected override void InitializeModeSetup()
        {
            base.InitializeModeSetup();

            using (StateFactoryManager appManager = new StateFactoryManager(DataDictionary, _scpiExtender))
            {
                appManager.Add(new AttenParamFactory(DataDictionary), true);
                appManager.Add(new BBIQRangeParamFactory(DataDictionary, false, "RS", false), true);
            }

            m_modeSF = new FSPModeStateFactory(m_FSPMeasurement);
            m_measSettingsSF = new FSPMeasSettingsStateFactory();
            m_ccdfMeasSF = new CCDFMeasStateFactory();
            m_yScaleSF = new FSPMeasYScaleStateFactory();

            using (StateFactoryManager modeManager = new StateFactoryManager(DataDictionary, new ScpiExtender()))
            {
                modeManager.Add(m_modeSF, true);
                modeManager.Add(m_ccdfMeasSF, true);
                modeManager.Add(new OBWMeasStateFactory(), true);
                modeManager.Add(new CHPMeasStateFactory(), true);
                modeManager.Add(new ACPMeasStateFactory(), true);
                modeManager.Add(m_measSettingsSF, true);
                modeManager.Add(new FSPMeasSweepMacSettingsStateFactory(DataDictionary), true);
                modeManager.Add(m_yScaleSF, true);
            }

            ModeSF.CurrentRSRLCMode.ValueChanged += new EventHandler(CurrentRSRLCMode_ValueChanged);
        }

        /// <summary>
        /// Empty override, so the base global-parameter setup is not run for this application.
        /// </summary>
        protected override void InitializeGlobalParameters()
        {
        }
        #endregion
        #region Add measurements
        /// <summary>
        /// Add GPSA measurement to the SA application.
        /// </summary>
        private void AddFSPMeasurement()
        {
            // The handler is attached before Init so it is already in place if Init raises
            // CustomizeDepsEvent. Names and help context are set after Init. The measurement is
            // registered under "GPSA", the same key RecallState looks for in saved data, and
            // Is3GPPMode is switched on only after registration.
            MeasConfig mConfig = new MeasConfig();
            mConfig.SupportUsbPreamp = false;
            m_FSPMeasurement = new FSPMeasurement(this.m_phys, (FSPApplication)this, this.m_db, this.m_msgService, mConfig);
            m_FSPMeasurement.CustomizeDepsEvent += new EventHandler(OnCustomizeDeps);
            m_FSPMeasurement.Init();
            
            m_FSPMeasurement.DisplayName = "Swept SA";
            m_FSPMeasurement.Name = "GPSA";
            m_FSPMeasurement.ScpiName = "SANalyzer";

            m_FSPMeasurement.HelpContext = 3201;

            m_FSPMeasurement.ConstructRelationWithFSPMac(m_appVer);   
            m_FSPMeasurement.ConstructRelationWithMacACP(m_appVer);
            m_FSPMeasurement.InitializeOtherMeasurements();

            //add the measurement
            this.AddMeasurement("GPSA", m_FSPMeasurement);

            m_FSPMeasurement.Is3GPPMode = true;
        }
        #endregion
        #region OVERRIDE InitializeDataObjectByMode
        /// <summary>
        /// Applies this mode's defaults after the base defaults. Each parameter gets both
        /// DefaultValue and Value so the current setting and later presets agree. It also
        /// subscribes the marker-resolution, RBW, reference-level-maximum and identity handlers,
        /// and then calls customIdn_ValueChanged once so the identity reflects the starting
        /// settings before any change event fires.
        /// </summary>
        protected override void InitializeDataObjectByMode()
        {
            base.InitializeDataObjectByMode();

            IAmplitudeParameter thresholdObj = m_FSPMeasurement.PeakSearchUI.Threshold;
            thresholdObj.DefaultValue = -120;
            thresholdObj.Value = -120;

            IBooleanParameter thresholdOnObj = m_FSPMeasurement.PeakSearchUI.ThresholdOn;
            thresholdOnObj.DefaultValue = false;
            thresholdOnObj.Value = false;

            //Defaults for FSP Actual values:
            IFrequencyParameter fspMarkerCountResolutionObj = m_FSPMeasurement.MarkerSF.FspMarkerCountResolution;
            // One 1000 Hz value is stored here. FspMarkerCountResolution_ValueChanged copies it
            // into every per-marker entry whenever it changes.
            fspMarkerCountResolutionObj.DefaultValue = 1000;
            fspMarkerCountResolutionObj.Value = 1000;
            fspMarkerCountResolutionObj.ValueChanged += new EventHandler(FspMarkerCountResolution_ValueChanged);

            IFrequencyParameter fspBandwidthObj = m_FSPMeasurement.BandUI.Rbw;
            fspBandwidthObj.ValueChanged += new EventHandler(FspBandwidth_ValueChanged);

            IAmplitudeParameter fspAmplRefLevelObj = m_FSPMeasurement.AmplitudeFunctionality.RefLevelUI;
            fspAmplRefLevelObj.MaxValueChanged += new EventHandler(FspAmplRefLevel_MaxValueChanged);

            ModeSF.RSRLCFSEString.ValueChanged += new EventHandler(customIdn_ValueChanged);
            ModeSF.RSRLCFSPString.ValueChanged += new EventHandler(customIdn_ValueChanged);
            ModeSF.RSRLCFSUString.ValueChanged += new EventHandler(customIdn_ValueChanged);
            ModeSF.RSRLCESUString.ValueChanged += new EventHandler(customIdn_ValueChanged);
            ModeSF.RSRLCFSLString.ValueChanged += new EventHandler(customIdn_ValueChanged);
            ModeSF.CurrentIDNMode.ValueChanged += new EventHandler(customIdn_ValueChanged);
            customIdn_ValueChanged(null, null);

            m_FSPMeasurement.SweepTypeUI.SweepTypeUI.DefaultValue = SweepTypeUI.AUTO_FFT_SWEEP;
            m_FSPMeasurement.SweepTypeUI.SweepTypeUI.Value        = SweepTypeUI.AUTO_FFT_SWEEP;
            m_FSPMeasurement.SweepTypeUI.SweepTypeMode.DefaultValue = false;
            m_FSPMeasurement.SweepTypeUI.SweepTypeMode.Value        = false;
            // On the MXE platform the RSRLC mode default becomes ESU. On any other platform the
            // factory default stays.
            if (CurrentPlatformEnum.MXE == ModeSF.CurrentPlatform.Value)
            {
                ModeSF.CurrentRSRLCMode.DefaultValue = FSPRLCType.ESU;
                ModeSF.CurrentRSRLCMode.Value        = FSPRLCType.ESU;
            }
        }



        /// <summary>
        /// Returning false tells the base class this application does not support NFE.
        /// </summary>
        protected override bool SupportsNfe()
        {
            return false;
        }
        #endregion
        #region event handling
        /// <summary>
        /// Works out the *IDN? reply from the IDN mode and the RSRLC mode. Standard uses a fixed
        /// string per RSRLC mode. Custom uses the string typed for that mode. Any other IDN mode
        /// turns the custom reply off. It is subscribed to all six inputs and is also called
        /// directly with null arguments, so it must not use sender or e.
        /// </summary>
        public void customIdn_ValueChanged(object sender, EventArgs e)
        {
            IDNResponseModeEnum modo = (IDNResponseModeEnum)ModeSF.CurrentIDNMode.Value;

            switch (modo)
            {
                case IDNResponseModeEnum.Standard:
                    {
                        HasCustomIdn = true;
                        switch ((FSPRLCType)ModeSF.CurrentRSRLCMode.Value)
                        {
                            case FSPRLCType.FSE:
                                {
                                    CustomIdn = "Rohde&Schwarz,FSE-00,000000/000,00.00";
                                }
                                break;
                            case FSPRLCType.FSL:
                                {
                                    CustomIdn = "Rohde&Schwarz,FSL-00,000000/000,00.00";
                                }
                                break;
                            case FSPRLCType.FSP:
                                {
                                    CustomIdn = "Rohde&Schwarz,FSP-00,000000/000,00.00";
                                }
                                break;
                            case FSPRLCType.FSU:
                                {
                                    CustomIdn = "Rohde&Schwarz,FSU-00,000000/000,00.00";
                                }
                                break;
                            case FSPRLCType.ESU:
                                {
                                    // On MXE the fixed ESU string follows _maxFreq. Below 26e9
                                    // gives the -8 string, below 40e9 the -26 string, and
                                    // otherwise the -40 string. For example, 26.5e9 fails the
                                    // first test and passes the second, so the -26 string is used.
                                    // Other platforms get the -00 string.
                                    if (CurrentPlatformEnum.MXE == ModeSF.CurrentPlatform.Value)
                                    {
                                        if (_maxFreq < 26e9)
                                        {
                                            CustomIdn = "Rohde&Schwarz,ESU-8,000000/000,00.00";
                                        }
                                        else if(_maxFreq < 40e9)
                                        {
                                            CustomIdn = "Rohde&Schwarz,ESU-26,000000/000,00.00";
                                        }
                                        else
                                        {
                                            CustomIdn = "Rohde&Schwarz,ESU-40,000000/000,00.00";
                                        }
                                    }
                                    else
                                    {
                                        CustomIdn = "Rohde&Schwarz,ESU-00,000000/000,00.00";
                                    }
                                }   break;
                            // Any RSRLC value not listed falls back to the FSP string, which
                            // matches the default branches elsewhere in this class.
                            default:
                                {
                                    CustomIdn = "Rohde&Schwarz,FSP-00,000000/000,00.00";
                                }
                                break;
                        }
                        break;
                    }
                case IDNResponseModeEnum.Custom:
                    {
                        HasCustomIdn = true;
                        switch ((FSPRLCType)ModeSF.CurrentRSRLCMode.Value)
                        {                            
                            case FSPRLCType.FSE: 
                                {
                                    // A blank or whitespace-only custom string turns the custom
                                    // reply off and returns early, leaving CustomIdn as it was.
                                    // The same rule holds in every branch below.
                                    if (ModeSF.RSRLCFSEString.Value.Trim().Length < 1)
                                    {
                                        HasCustomIdn = false;
                                        return;
                                    }
                                    CustomIdn = ModeSF.RSRLCFSEString.Value;
                                    break;
                                }
                            case FSPRLCType.FSL:
                                {
                                    if (ModeSF.RSRLCFSLString.Value.Trim().Length < 1)
                                    {
                                        HasCustomIdn = false;
                                        return;
                                    }
                                    CustomIdn = ModeSF.RSRLCFSLString.Value;
                                    break;
                                }
                            case FSPRLCType.FSP:
                                {
                                    if (ModeSF.RSRLCFSPString.Value.Trim().Length < 1)
                                    {
                                        HasCustomIdn = false;
                                        return;
                                    }
                                    CustomIdn = ModeSF.RSRLCFSPString.Value;
                                    break;
                                }
                            case FSPRLCType.FSU:
                                {
                                    if (ModeSF.RSRLCFSUString.Value.Trim().Length < 1)
                                    {
                                        HasCustomIdn = false;
                                        return;
                                    }
                                    CustomIdn = ModeSF.RSRLCFSUString.Value;
                                    break;
                                }
                            case FSPRLCType.ESU:
                                {
                                    if (ModeSF.RSRLCESUString.Value.Trim().Length < 1)
                                    {
                                        HasCustomIdn = false;
                                        return;
                                    }
                                    CustomIdn = ModeSF.RSRLCESUString.Value;
                                    break;
                                }
                            // An unlisted RSRLC value uses the custom FSP string, in line with the
                            // Standard branch default.
                            default:
                                {
                                    if (ModeSF.RSRLCFSPString.Value.Trim().Length < 1)
                                    {
                                        HasCustomIdn = false;
                                        return;
                                    }
                                    CustomIdn = ModeSF.RSRLCFSPString.Value;
                                    break;
                                }
                        }
                        break;
                    }
                default:
                    {
                        HasCustomIdn = false;
                        break;
                    }
            }
        }

        /// <summary>
        /// Copies the single mode-level resolution into every element of the per-marker
        /// MarkerCountResolution array, so all markers count with the same resolution.
        /// </summary>
        private void FspMarkerCountResolution_ValueChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < m_FSPMeasurement.MarkerUI.MarkerCountResolution.Size; i++)
            {
                m_FSPMeasurement.MarkerUI.MarkerCountResolution[i].Value = m_FSPMeasurement.MarkerSF.FspMarkerCountResolution.Value;
            }
        }

        /// <summary>
        /// Acts only when the RBW type is FFT. An RBW of 30e3 or less forces the plain FFT sweep,
        /// and a larger RBW forces auto FFT. In both cases the RBW filter bandwidth is set back to
        /// AUTO. For example, 10e3 selects FFT_SWEEP and 100e3 selects AUTO_FFT_SWEEP. Each value
        /// is written only when it differs, so a setting already in place is left untouched.
        /// </summary>
        private void FspBandwidth_ValueChanged(object sender, EventArgs e)
        {
            RSRbwType typeValue = (RSRbwType)m_FSPMeasurement.SenseSF.RbwType.Value;
            double bandwidthValue = m_FSPMeasurement.BandUI.Rbw.Value;

            if (typeValue == RSRbwType.FFT)
            {
                if (bandwidthValue <= 30e3)
                {
                    if (SweepTypeUI.FFT_SWEEP != m_FSPMeasurement.SweepTypeUI.SweepTypeUI.Value)
                    {
                        m_FSPMeasurement.SweepTypeUI.SweepTypeUI.Value = SweepTypeUI.FFT_SWEEP;
                    }
                }
                else
                {
                    if (SweepTypeUI.AUTO_FFT_SWEEP != m_FSPMeasurement.SweepTypeUI.SweepTypeUI.Value)
                    {
                        m_FSPMeasurement.SweepTypeUI.SweepTypeUI.Value = SweepTypeUI.AUTO_FFT_SWEEP;
                    }
                }

                if (RbwFilterBw.AUTO != m_FSPMeasurement.BandUI.RbwFilterBw.Value)
                {
                    m_FSPMeasurement.BandUI.RbwFilterBw.Value = RbwFilterBw.AUTO;
                }
            }
        }

        /// <summary>
        /// Pins the reference level maximum at 30 whenever anything else changes it.
        /// </summary>
        private void FspAmplRefLevel_MaxValueChanged(object sender, EventArgs e)
        {
            m_FSPMeasurement.AmplitudeFunctionality.RefLevelUI.MaxValue = 30;
        }
        #endregion
        #region ADD SCPI commands
        /// <summary>
        /// The tree is stored first because the mapping helpers and CurrentRSRLCMode_ValueChanged
        /// read it through CurrentScpiTree. Before-measurement mappings go into _scpiExtender ahead
        /// of base.AddScpi. The table is then cleared and refilled by AddScpiAfterMeas before being
        /// applied under the application's group name. After that the current RSRLC mode is applied
        /// to the finished tree, and the byte order defaults to little endian and is pushed to the
        /// list queries once.
        /// </summary>
        protected override void AddScpi(ScpiTree theTree)
        {
            _scpiTree = theTree;
            AddScpiBeforeMeas(theTree);

            base.AddScpi(theTree);
            SAScpiFactory appSF = new SAScpiFactory();
            appSF.GroupName = ApplicationName;
            appSF.ScpiTree = _scpiTree;
            _scpiExtender.ScpiTable.Clear();
            AddScpiAfterMeas(theTree);
            ScpiUtil.AddScpiExtender(appSF, _scpiExtender, Name, "App SCPI");

            CurrentRSRLCMode_ValueChanged(null, null);
            IEnumParameter byteOrderObj = DataDictionary.SafeGet<IEnumParameter>("ByteOrder");
            byteOrderObj.DefaultValue = ByteOrderType.LittleEndian;
            byteOrderObj.Value = ByteOrderType.LittleEndian;
            byteOrderObj.ValueChanged += OnByteOrderChange;
            OnByteOrderChange(null, null);
        }

        /// <summary>
        /// Any value other than BigEndian counts as little endian. The six list parameters of the
        /// measurement and the shared ScpiListQuery setting are always switched together, so binary
        /// list replies use a single byte order.
        /// </summary>
        private void OnByteOrderChange(object sender, EventArgs e)
        {
            IEnumParameter byteOrderObj = DataDictionary.SafeGet<IEnumParameter>("ByteOrder");

            if (ByteOrderType.BigEndian == (ByteOrderType)byteOrderObj.Value)
            {
                m_FSPMeasurement.m_listP.DoLittleEndian = false;
                m_FSPMeasurement.m_listPFreq.DoLittleEndian = false;
                m_FSPMeasurement.m_listPLow.DoLittleEndian = false;
                m_FSPMeasurement.m_listPSense.DoLittleEndian = false;
                m_FSPMeasurement.m_listPTime.DoLittleEndian = false;
                m_FSPMeasurement.m_listPUpp.DoLittleEndian = false;

                ScpiListQuery.SetByteOrder(ByteOrderType.BigEndian);
            }
            else
            {
                m_FSPMeasurement.m_listP.DoLittleEndian = true;
                m_FSPMeasurement.m_listPFreq.DoLittleEndian = true;
                m_FSPMeasurement.m_listPLow.DoLittleEndian = true;
                m_FSPMeasurement.m_listPSense.DoLittleEndian = true;
                m_FSPMeasurement.m_listPTime.DoLittleEndian = true;
                m_FSPMeasurement.m_listPUpp.DoLittleEndian = true;

                ScpiListQuery.SetByteOrder(ByteOrderType.LittleEndian);
            }
        }

        /// <summary>
        /// Each helper below only registers parameter-to-command mappings in _scpiExtender, so
        /// their order does not matter. They must run before base.AddScpi, as AddScpi ensures.
        /// </summary>
        private void AddScpiBeforeMeas(ScpiTree theTree)
        {
            #region scpi for :CALCulate:DELTamarker
            AddModeScpi_CALCulateDELtamarker();
            AddModeScpi_CALCulateMarker();
            AddModeScpi_CALCulateSTATistics();
            AddModeScpi_DISPlay();
            AddModeScpi_HCOPy();
            AddModeScpi_INPut();
            AddModeScpi_SENSe();
            AddModeScpi_SYSTem();
            AddModeScpi_TRACe();
            AddModeScpi_TRIGger();
            #endregion
        }

        /// <summary>
        /// Runs after base.AddScpi because it edits nodes that already exist in the tree.
        /// </summary>
        private void AddScpiAfterMeas(ScpiTree theTree)
        {
            #region For RSRLC
            AddModeScpi_CALCulateDELTamarker(theTree);
            #endregion
        }
        #region AddScpi
        /// <summary>
        /// Reads the delta marker link, fixed reference peak action and phase noise auto entries
        /// from the measurement dictionary. The direct casts throw if an entry is missing or has
        /// another type.
        /// </summary>
        public void AddModeScpi_CALCulateDELtamarker()
        {
            IBooleanParameter deltaMarkerLink = (IBooleanParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPDeltaMarkerLink];
            _scpiExtender.SetScpiCommand(deltaMarkerLink, "CALCulate:DELTamarker<>:LINK");
            _scpiExtender.SetScpiQuery(deltaMarkerLink, "CALCulate:DELTamarker<>:LINK");

            
            ImmediateAction fspMarker1PeakSearch = (ImmediateAction)m_FSPMeasurement.DataDictionary["FSP Marker1 Peak Search"];
            _scpiExtender.SetImmediateActionCommand(fspMarker1PeakSearch, "CALCulate:DELTamarker<>:FUNCtion:FIXed:RPOint:MAXimum[:PEAK]");

            IBooleanParameter fspDeltaMarkerFuncPnoiseAuto = (IBooleanParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPDeltaMarkerFuncPnoiseAuto];
            _scpiExtender.SetScpiCommand(fspDeltaMarkerFuncPnoiseAuto, ":CALCulate:DELTamarker<>:FUNCtion:PNOise:AUTO");
            _scpiExtender.SetScpiQuery(fspDeltaMarkerFuncPnoiseAuto, ":CALCulate:DELTamarker<>:FUNCtion:PNOise:AUTO");
        }

        public delegate double DeltaMarkerXQueryUIActionDelegate(int intSuffix);

        /// <summary>
        /// Delta marker n is stored at index n + 5 of the marker arrays. For suffix 1 that is
        /// MarkerModes[6]; an OFF marker there is switched on first, and the result is
        /// MarkerXPos[6] + MarkerXPos[0]. The reply is therefore the delta offset added to the
        /// position held at index 0.
        /// </summary>
        public double DeltaMarkerXQueryUIAction(int intSuffix)
        {
            if (MarkerMode.OFF == (MarkerMode)(m_FSPMeasurement.MarkerUI.MarkerModes[intSuffix + 5].Value))
            {
                m_FSPMeasurement.DeltaMarkerStateUIAction(intSuffix, true);
            }

            return m_FSPMeasurement.MarkerUI.MarkerXPos[intSuffix + 5].Value + m_FSPMeasurement.MarkerUI.MarkerXPos[0].Value;
        }

        /// <summary>
        /// Replaces the X node under CALCulate:DELTamarker with one whose command is the SETX
        /// command and whose query calls DeltaMarkerXQueryUIAction with the node's numeric suffix.
        /// The old X node's children are deep-copied onto the new node so deeper paths still
        /// resolve. This relies on base.AddScpi having created DELTamarker with SETX and X
        /// children, since FindChild results are used without null checks.
        /// </summary>
        public void AddModeScpi_CALCulateDELTamarker(ScpiTree theTree)
        {
            ScpiNode muNode = theTree.FindNode("CALCulate").FindChild("DELTamarker");

            // One data element holds the query reply. It is given to the QueryUIAction as its
            // result target and wrapped as the reply parameter, so the value the delegate returns
            // is the value sent back.
            DoubleDataElement doubleOBJ = new Keysight.Ccl.Api.UI.DoubleDataElement(0, AccuracyFactory.Fixed(8));
            DecimalNumericParameter doubleOBJ1 = new DecimalNumericParameter(doubleOBJ);
            DeltaMarkerXQueryUIActionDelegate del = new DeltaMarkerXQueryUIActionDelegate(DeltaMarkerXQueryUIAction);
            DoubleDataElement test = doubleOBJ;
            QueryUIAction queryuiaction = new QueryUIAction(del, test, new IScpiSetting[] { muNode.NumericSuffix });
            ScpiQuery querydeltamarkerxvalueQ = new ScpiQuery(null, queryuiaction, new ScpiParameter[] { doubleOBJ1 });

            ScpiNode x, tmp;
            ScpiNodeCollection m_ChildNodeCollection;

            x = muNode.FindChild("SETX");
            tmp = muNode.FindChild("X");
            m_ChildNodeCollection = tmp.Children;
            // The children are captured before removal, so they are still available to copy onto
            // the replacement node.
            theTree.RemoveNode(tmp);
            tmp = new ScpiNode("X", x.Command, querydeltamarkerxvalueQ);
            foreach (ScpiNode node in m_ChildNodeCollection)
            {
                tmp.AddChild(node.DeepCopy());
            }
            muNode.AddChild(tmp);
        }

        /// <summary>
        /// The SLIMits commands use the peak-search limit parameters from the display-lines names.
        /// SafeGet is used for those, while the auto peak entries use direct casts.
        /// </summary>
        public void AddModeScpi_CALCulateMarker()
        {
            IBooleanParameter markerMaxAuto = (IBooleanParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPMarkerMaxAuto];
            _scpiExtender.SetScpiCommand(markerMaxAuto, "CALCulate:MARKer<>:MAXimum:AUTO");
            _scpiExtender.SetScpiQuery(markerMaxAuto, "CALCulate:MARKer<>:MAXimum:AUTO");

            IBooleanParameter markerMinAuto = (IBooleanParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPMarkerMinAuto];
            _scpiExtender.SetScpiCommand(markerMinAuto, "CALCulate:MARKer<>:MINimum:AUTO");
            _scpiExtender.SetScpiQuery(markerMinAuto, "CALCulate:MARKer<>:MINimum:AUTO");

            IBooleanParameter peakLimitState = m_FSPMeasurement.DataDictionary.SafeGet<IBooleanParameter>(DisplayLinesNameStrings.PeakSearchLimitState);
            _scpiExtender.SetScpiCommand(peakLimitState, "CALCulate:MARKer<>:X:SLIMits[:STATe]");
            _scpiExtender.SetScpiQuery(peakLimitState, "CALCulate:MARKer<>:X:SLIMits[:STATe]");

            ITimeFreqParameter leftPeakLimit = m_FSPMeasurement.DataDictionary.SafeGet<ITimeFreqParameter>(DisplayLinesNameStrings.PeakSearchLimitLeft);
            _scpiExtender.SetScpiCommand(leftPeakLimit, "CALCulate:MARKer<>:X:SLIMits:LEFT");
            _scpiExtender.SetScpiQuery(leftPeakLimit, "CALCulate:MARKer<>:X:SLIMits:LEFT");

            ITimeFreqParameter rightPeakLimit = m_FSPMeasurement.DataDictionary.SafeGet<ITimeFreqParameter>(DisplayLinesNameStrings.PeakSearchLimitRight);
            _scpiExtender.SetScpiCommand(rightPeakLimit, "CALCulate:MARKer<>:X:SLIMits:RIGHt");
            _scpiExtender.SetScpiQuery(rightPeakLimit, "CALCulate:MARKer<>:X:SLIMits:RIGHt");
        }

        /// <summary>
        /// CCDF state comes from the mode dictionary, not the measurement one, and the variable is
        /// reused for it; later, calcStatScalYUpp is reused for the lower Y scale. SCALe:AUTO gets
        /// a command only, with no query. Acquisition time, cycles and sample count are registered
        /// as aliases rather than separate command and query mappings.
        /// </summary>
        public void AddModeScpi_CALCulateSTATistics()
        {
            IBooleanParameter calcStatApdStat = (IBooleanParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.CalcStatApdStat];
            _scpiExtender.SetScpiCommand(calcStatApdStat, ":CALCulate:STATistics:APD[:STATe]");
            _scpiExtender.SetScpiQuery(calcStatApdStat, ":CALCulate:STATistics:APD[:STATe]");

            calcStatApdStat = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.CCDFMeasOnOff);
            _scpiExtender.SetScpiCommand(calcStatApdStat, ":CALCulate:STATistics:CCDF[:STATe]");
            _scpiExtender.SetScpiQuery(calcStatApdStat, ":CALCulate:STATistics:CCDF[:STATe]");

            IEnumParameter calcStatScalAuto = (IEnumParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.CalcStatScalAuto];
            _scpiExtender.SetScpiCommand(calcStatScalAuto, ":CALCulate:STATistics:SCALe:AUTO");

            IAmplitudeParameter calcStateScalXrlev = (IAmplitudeParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.CalcStatScalXRlev];
            _scpiExtender.SetScpiCommand(calcStateScalXrlev, ":CALCulate:STATistics:SCALe:X:RLEVel");
            _scpiExtender.SetScpiQuery(calcStateScalXrlev, ":CALCulate:STATistics:SCALe:X:RLEVel");

            IRelativeAmplitudeParameter calcStatScalXRang = (IRelativeAmplitudeParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.CalcStatScalXRang];
            _scpiExtender.SetScpiCommand(calcStatScalXRang, ":CALCulate:STATistics:SCALe:X:RANGe");
            _scpiExtender.SetScpiQuery(calcStatScalXRang, ":CALCulate:STATistics:SCALe:X:RANGe");

            IDoubleParameter calcStatScalYUpp = (IDoubleParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.CalcStatScalYUpp];
            _scpiExtender.SetScpiCommand(calcStatScalYUpp, ":CALCulate:STATistics:SCALe:Y:UPPer");
            _scpiExtender.SetScpiQuery(calcStatScalYUpp, ":CALCulate:STATistics:SCALe:Y:UPPer");

            calcStatScalYUpp = (IDoubleParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.CalcStatScalYLow];
            _scpiExtender.SetScpiCommand(calcStatScalYUpp, ":CALCulate:STATistics:SCALe:Y:LOWer");
            _scpiExtender.SetScpiQuery(calcStatScalYUpp, ":CALCulate:STATistics:SCALe:Y:LOWer");

            _scpiExtender.SetImmediateActionCommand(m_FSPMeasurement.StatisticsSF.CalculateStatisticsPreset, ":CALCulate:STATistics:PRESet");

            ITimeParameter acquTimePara = (ITimeParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.AcquisitionTime];
            _scpiExtender.SetScpiAlias(acquTimePara, ":CALCulate:STATistics:ACQusition:TIME", true, true);

            IDoubleParameter calcStatAcquCycl = DataDictionary.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.MeasCycles);
            _scpiExtender.SetScpiAlias(calcStatAcquCycl, ":CALCulate:STATistics:ACQusition:CYCLes", true, true);

            IIntParameter calcStatNsampInt = DataDictionary.SafeGet<IIntParameter>(CCDFMeasNameStrings.TargetCounts);
            _scpiExtender.SetScpiAlias(calcStatNsampInt, ":CALCulate:STATistics:NSAMples", true, true);
        }

        /// <summary>
        /// DISPlay:SIZE and DISPlay:WINDow:SIZE both drive window size entry 0, and
        /// DISPlay:WINDow2:SIZE drives entry 1.
        /// </summary>
        public void AddModeScpi_DISPlay()
        {
            _scpiExtender.SetScpiCommand(m_FSPMeasurement.DisplaySF.DisplayWindowSizeArray[0], ":DISPlay:SIZE");
            _scpiExtender.SetScpiQuery(m_FSPMeasurement.DisplaySF.DisplayWindowSizeArray[0], ":DISPlay:SIZE");

            _scpiExtender.SetScpiCommand(m_FSPMeasurement.DisplaySF.DisplayWindowSizeArray[0], ":DISPlay:WINDow:SIZE");
            _scpiExtender.SetScpiQuery(m_FSPMeasurement.DisplaySF.DisplayWindowSizeArray[0], ":DISPlay:WINDow:SIZE");

            _scpiExtender.SetScpiCommand(m_FSPMeasurement.DisplaySF.DisplayWindowSizeArray[1], ":DISPlay:WINDow2:SIZE");
            _scpiExtender.SetScpiQuery(m_FSPMeasurement.DisplaySF.DisplayWindowSizeArray[1], ":DISPlay:WINDow2:SIZE");
        }

        // Define SCPI for HCOPy subsystem
        public void AddModeScpi_HCOPy()
        {
            // Maps 26 paths to the same parameter. For i = 1 the suffix is empty, giving
            // :HCOPy:CMAP:PDEFined; i = 2 gives CMAP2, and so on up to CMAP26.
            for (int i = 1; i <= 26; i++)
            {
                string iStr = (i > 1) ? i.ToString() : "";

                _scpiExtender.SetScpiCommand(m_FSPMeasurement.HcopySF.HcopyCmapPdefined, ":HCOPy:CMAP" + iStr + ":PDEFined");
                _scpiExtender.SetScpiQuery(m_FSPMeasurement.HcopySF.HcopyCmapPdefined, ":HCOPy:CMAP" + iStr + ":PDEFined");
            }
        }

        /// <summary>
        /// Each attenuation setting has a mode-level parameter, answering under INPut, and a
        /// measurement parameter, answering under INPut:XA. A handler copies the mode-level default
        /// and value into the measurement parameter on each change, and each handler is called once
        /// straight away so both start in step. The mode-level mechanical auto parameter also
        /// answers :INPut:EATTenuation:AUTO.
        /// </summary>
        public void AddModeScpi_INPut()
        {
            IBooleanParameter mechAttenAutoObj = DataDictionary.SafeGet<IBooleanParameter>("Mechanical Atten Auto");

            _scpiExtender.SetScpiCommand(m_FSPMeasurement.AmplitudeFunctionality.MechAttenAuto, ":INPut:XA:ATTenuation:AUTO");
            _scpiExtender.SetScpiQuery(m_FSPMeasurement.AmplitudeFunctionality.MechAttenAuto, ":INPut:XA:ATTenuation:AUTO");
            mechAttenAutoObj.ValueChanged += new EventHandler(mechAttenAuto_ValueChanged);

            mechAttenAuto_ValueChanged(null, null);
            // Electrical Atten SCPI map
            IRelativeAmplitudeParameter elecAttenObj = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("Electrical Atten");
            _scpiExtender.SetScpiCommand(elecAttenObj, "INPut:EATTenuation");
            _scpiExtender.SetScpiQuery(elecAttenObj, "INPut:EATTenuation");

            _scpiExtender.SetScpiCommand(m_FSPMeasurement.AmplitudeFunctionality.ElecAttenuation, "INPut:XA:EATTenuation");
            _scpiExtender.SetScpiQuery(m_FSPMeasurement.AmplitudeFunctionality.ElecAttenuation, "INPut:XA:EATTenuation");
            elecAttenObj.ValueChanged += new EventHandler(elecAttenuation_ValueChanged);

            elecAttenuation_ValueChanged(null, null);
            // Atten Auto SCPI map
            _scpiExtender.SetScpiCommand(mechAttenAutoObj, ":INPut:EATTenuation:AUTO");
            _scpiExtender.SetScpiQuery(mechAttenAutoObj, ":INPut:EATTenuation:AUTO");

            // Electrical Atten State SCPI map
            IBooleanParameter elecAttenOnObj = DataDictionary.SafeGet<IBooleanParameter>("Electrical Atten State");
            _scpiExtender.SetScpiCommand(elecAttenOnObj, "INPut:EATTenuation:STATe");
            _scpiExtender.SetScpiQuery(elecAttenOnObj, "INPut:EATTenuation:STATe");

            _scpiExtender.SetScpiCommand(m_FSPMeasurement.AmplitudeFunctionality.ElecAttenOn, "INPut:XA:EATTenuation:STATe");
            _scpiExtender.SetScpiQuery(m_FSPMeasurement.AmplitudeFunctionality.ElecAttenOn, "INPut:XA:EATTenuation:STATe");

            // The electrical attenuation state is forced off before its handler first runs, so the
            // measurement copy also starts off.
            elecAttenOnObj.DefaultValue = false;
            elecAttenOnObj.Value = false;

            elecAttenOnObj.ValueChanged += new EventHandler(elecAttenOn_ValueChanged);
            elecAttenOn_ValueChanged(null, null);

            IImpedanceParameter impedanceObj = DataDictionary.SafeGet<IImpedanceParameter>("Impedance");
            _scpiExtender.SetScpiCommand(impedanceObj, "INPut:IMPedance");
            _scpiExtender.SetScpiQuery(impedanceObj, "INPut:IMPedance");
            
            IBooleanParameter inputGainStateObj = (IBooleanParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.InputGainState];
            _scpiExtender.SetScpiCommand(inputGainStateObj, "INPut:GAIN:STATe");
            _scpiExtender.SetScpiQuery(inputGainStateObj, "INPut:GAIN:STATe");
        }

        /// <summary>
        /// The three handlers below copy default then value from the mode-level parameter, writing
        /// only when they differ, so a measurement parameter already in step is not written.
        /// </summary>
        private void mechAttenAuto_ValueChanged(object sender, EventArgs e)
        {
            IBooleanParameter mechAttenAutoObj = DataDictionary.SafeGet<IBooleanParameter>("Mechanical Atten Auto");
            if (m_FSPMeasurement.AmplitudeFunctionality.MechAttenAuto.DefaultValue != mechAttenAutoObj.DefaultValue)
            {
                m_FSPMeasurement.AmplitudeFunctionality.MechAttenAuto.DefaultValue = mechAttenAutoObj.DefaultValue;
            }
            if (m_FSPMeasurement.AmplitudeFunctionality.MechAttenAuto.Value != mechAttenAutoObj.Value)
            {
                m_FSPMeasurement.AmplitudeFunctionality.MechAttenAuto.Value = mechAttenAutoObj.Value;
            }
            
        }

        private void elecAttenuation_ValueChanged(object sender, EventArgs e)
        {
            IRelativeAmplitudeParameter elecAttenObj = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("Electrical Atten");
            if (m_FSPMeasurement.AmplitudeFunctionality.ElecAttenuation.DefaultValue != elecAttenObj.DefaultValue)
            {
                m_FSPMeasurement.AmplitudeFunctionality.ElecAttenuation.DefaultValue = elecAttenObj.DefaultValue;
            }
            if (m_FSPMeasurement.AmplitudeFunctionality.ElecAttenuation.Value != elecAttenObj.Value)
            {
                m_FSPMeasurement.AmplitudeFunctionality.ElecAttenuation.Value = elecAttenObj.Value;
            }        
        }

        private void elecAttenOn_ValueChanged(object sender, EventArgs e)
        {
            IBooleanParameter elecAttenOnObj = DataDictionary.SafeGet<IBooleanParameter>("Electrical Atten State");

            if (m_FSPMeasurement.AmplitudeFunctionality.ElecAttenOn.DefaultValue != elecAttenOnObj.DefaultValue)
            {
                m_FSPMeasurement.AmplitudeFunctionality.ElecAttenOn.DefaultValue = elecAttenOnObj.DefaultValue;
            }
            if (m_FSPMeasurement.AmplitudeFunctionality.ElecAttenOn.Value != elecAttenOnObj.Value)
            {
                m_FSPMeasurement.AmplitudeFunctionality.ElecAttenOn.Value = elecAttenOnObj.Value;
            }
        }

        /// <summary>
        /// Every RBW-related path is registered in both the BANDwidth and BWIDth spellings, for
        /// command and query alike. The ALTernate&lt;5&gt; entries bind whole parameter arrays to a
        /// suffixed node through the array variants of the registration calls.
        /// </summary>
        public void AddModeScpi_SENSe()
        {
            IEnumParameter rsrbType = (IEnumParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPRbwType];
            _scpiExtender.SetScpiCommand(rsrbType, "[:SENSe]:BANDwidth[:RESolution]:TYPE");
            _scpiExtender.SetScpiCommand(rsrbType, "[:SENSe]:BWIDth[:RESolution]:TYPE");
            _scpiExtender.SetScpiQuery(rsrbType, "[:SENSe]:BANDwidth[:RESolution]:TYPE");
            _scpiExtender.SetScpiQuery(rsrbType, "[:SENSe]:BWIDth[:RESolution]:TYPE");

            IFrequencyParameter fftLimitWidth = (IFrequencyParameter)m_FSPMeasurement.DataDictionary["FftLimitWidth"];
            _scpiExtender.SetScpiCommand(fftLimitWidth, "[:SENSe]:BANDwidth[:RESolution]:FFT:LIMit");
            _scpiExtender.SetScpiCommand(fftLimitWidth, "[:SENSe]:BWIDth[:RESolution]:FFT:LIMit");
            _scpiExtender.SetScpiQuery(fftLimitWidth, "[:SENSe]:BANDwidth[:RESolution]:FFT:LIMit");
            _scpiExtender.SetScpiQuery(fftLimitWidth, "[:SENSe]:BWIDth[:RESolution]:FFT:LIMit");

            IBooleanParameter fftLimitWidthAuto = (IBooleanParameter)m_FSPMeasurement.DataDictionary["FftLimitWidthAuto"];
            _scpiExtender.SetScpiCommand(fftLimitWidthAuto, "[:SENSe]:BANDwidth[:RESolution]:FFT:LIMit:AUTO");
            _scpiExtender.SetScpiCommand(fftLimitWidthAuto, "[:SENSe]:BWIDth[:RESolution]:FFT:LIMit:AUTO");
            _scpiExtender.SetScpiQuery(fftLimitWidthAuto, "[:SENSe]:BANDwidth[:RESolution]:FFT:LIMit:AUTO");
            _scpiExtender.SetScpiQuery(fftLimitWidthAuto, "[:SENSe]:BWIDth[:RESolution]:FFT:LIMit:AUTO");

            // SafeGet followed by "as" gives null here if the entry has another type, and that
            // null is then passed to the extender.
            var extGainObj = DataDictionary.SafeGet("ExtGainPreampDb") as IRelativeAmplitudeParameter;
            _scpiExtender.SetScpiCommand(extGainObj, "[:SENSe]:CORRection:EGAin:INPut[:MAGNitude]");
            _scpiExtender.SetScpiQuery(extGainObj, "[:SENSe]:CORRection:EGAin:INPut[:MAGNitude]");

            IFrequencyParameter acsSpacing = (IFrequencyParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpChannelSpacing];
            _scpiExtender.SetScpiCommand(acsSpacing, "[:SENSe]:POWer:ACHannel:SPACing:CHANnel");
            _scpiExtender.SetScpiQuery(acsSpacing, "[:SENSe]:POWer:ACHannel:SPACing:CHANnel");

            IFrequencyParameter acaSpacing = (IFrequencyParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpAdjChannelSpacing];
            _scpiExtender.SetScpiCommand(acaSpacing, "[:SENSe]:POWer:ACHannel:SPACing[:ACHannel]");
            _scpiExtender.SetScpiQuery(acaSpacing, "[:SENSe]:POWer:ACHannel:SPACing[:ACHannel]");

            IFrequencyParameterArray acaltSpacing = (IFrequencyParameterArray)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpAltChannelSpacing];
            _scpiExtender.SetArrayScpiCommand(acaltSpacing, "[:SENSe]:POWer:ACHannel:SPACing:ALTernate<5>", false);
            _scpiExtender.SetArrayScpiQuery(acaltSpacing, "[:SENSe]:POWer:ACHannel:SPACing:ALTernate<5>", false);

            IIntParameter acsTxCount = (IIntParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPMacpTxCHannelCount];
            _scpiExtender.SetScpiCommand(acsTxCount, "[:SENSe]:POWer:ACHannel:TXCHannel:COUNt");
            _scpiExtender.SetScpiQuery(acsTxCount, "[:SENSe]:POWer:ACHannel:TXCHannel:COUNt");

            IIntParameter acsPairs = (IIntParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpAcPairsNumber];
            _scpiExtender.SetScpiCommand(acsPairs, "[:SENSe]:POWer:ACHannel:ACPairs");
            _scpiExtender.SetScpiQuery(acsPairs, "[:SENSe]:POWer:ACHannel:ACPairs");

            IFrequencyParameter acsChannelwidth = (IFrequencyParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpChannelBandwidth];
            _scpiExtender.SetScpiCommand(acsChannelwidth, "[:SENSe]:POWer:ACHannel:BANDwidth[:CHANnel]");
            _scpiExtender.SetScpiCommand(acsChannelwidth, "[:SENSe]:POWer:ACHannel:BWIDth[:CHANnel]");
            _scpiExtender.SetScpiQuery(acsChannelwidth, "[:SENSe]:POWer:ACHannel:BANDwidth[:CHANnel]");
            _scpiExtender.SetScpiQuery(acsChannelwidth, "[:SENSe]:POWer:ACHannel:BWIDth[:CHANnel]");

            IFrequencyParameter fspAcpAdjacentChannelBandwidth = (IFrequencyParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpAdjChannelBandwidth];
            _scpiExtender.SetScpiCommand(fspAcpAdjacentChannelBandwidth, "[:SENSe]:POWer:ACHannel:BANDwidth:ACHannel");
            _scpiExtender.SetScpiCommand(fspAcpAdjacentChannelBandwidth, "[:SENSe]:POWer:ACHannel:BWIDth:ACHannel");
            _scpiExtender.SetScpiQuery(fspAcpAdjacentChannelBandwidth, "[:SENSe]:POWer:ACHannel:BANDwidth:ACHannel");
            _scpiExtender.SetScpiQuery(fspAcpAdjacentChannelBandwidth, "[:SENSe]:POWer:ACHannel:BWIDth:ACHannel");

            IFrequencyParameterArray fspAcpAltChannelBandwidth = (IFrequencyParameterArray)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpAltChannelBandwidth];
            _scpiExtender.SetArrayScpiCommand(fspAcpAltChannelBandwidth, "[:SENSe]:POWer:ACHannel:BANDwidth:ALTernate<5>", false);
            _scpiExtender.SetArrayScpiCommand(fspAcpAltChannelBandwidth, "[:SENSe]:POWer:ACHannel:BWIDth:ALTernate<5>", false);
            _scpiExtender.SetArrayScpiQuery(fspAcpAltChannelBandwidth, "[:SENSe]:POWer:ACHannel:BANDwidth:ALTernate<5>", false);
            _scpiExtender.SetArrayScpiQuery(fspAcpAltChannelBandwidth, "[:SENSe]:POWer:ACHannel:BWIDth:ALTernate<5>", false);

            IEnumParameter acsMode = (IEnumParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpMode];
            _scpiExtender.SetScpiCommand(acsMode, "[:SENSe]:POWer:ACHannel:MODE");
            _scpiExtender.SetScpiQuery(acsMode, "[:SENSe]:POWer:ACHannel:MODE");

            IEnumParameter fspAcpRefMode = (IEnumParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpRefAuto];
            _scpiExtender.SetScpiCommand(fspAcpRefMode, "[:SENSe]:POWer:ACHannel:REFerence:AUTO");
            _scpiExtender.SetScpiQuery(fspAcpRefMode, "[:SENSe]:POWer:ACHannel:REFerence:AUTO");

            IEnumParameter fspAcpRefAuto = (IEnumParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpRefTxCHannelAuto];
            _scpiExtender.SetScpiCommand(fspAcpRefAuto, "[:SENSe]:POWer:ACHannel:REFerence:TXCHannel:AUTO");
            _scpiExtender.SetScpiQuery(fspAcpRefAuto, "[:SENSe]:POWer:ACHannel:REFerence:TXCHannel:AUTO");

            IIntParameter fspAcpRefUser = (IIntParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPAcpRefTxCHannelManual];
            _scpiExtender.SetScpiCommand(fspAcpRefUser, "[:SENSe]:POWer:ACHannel:REFerence:TXCHannel:MANual");
            _scpiExtender.SetScpiQuery(fspAcpRefUser, "[:SENSe]:POWer:ACHannel:REFerence:TXCHannel:MANual");

            IBooleanParameter powerNCorrection = (IBooleanParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPPowerNCorrection];
            _scpiExtender.SetScpiCommand(powerNCorrection, "[:SENSe]:POWer:NCORrection");
            _scpiExtender.SetScpiQuery(powerNCorrection, "[:SENSe]:POWer:NCORrection");

            IIntParameter powerTrace = (IIntParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPpowerTrace];
            _scpiExtender.SetScpiCommand(powerTrace, "[:SENSe]:POWer:TRACe");
            _scpiExtender.SetScpiQuery(powerTrace, "[:SENSe]:POWer:TRACe");
        }

        /// <summary>
        /// Delegate shape for the SYSTem:ERRor:LIST query, which takes no suffix and returns text.
        /// </summary>
        public delegate string SystErrListQueryUIActionDelegate();

        // Reads every queued error, oldest first, each as SYSTem:ERRor? gives it, so the queue is then empty.
        public string SystErrListQueryUIAction()
        {
            // Next is called before Count is checked, so at least one entry is always read.
            // Entries are joined with commas; for example, two queued errors a and b give "a,b".
            // The joined text is also stored in SystemSF.SystemErrorList before being returned.
            ScpiErrorQueue errorQueue = CurrentScpiTree.StatusSystem.ScpiErrorQueue;
            List<string> errors = new List<string>();
            do
            {
                errors.Add(errorQueue.Next());
            }
            while (errorQueue.Count > 0);
            m_FSPMeasurement.SystemSF.SystemErrorList.Value = string.Join(",", errors);
            return m_FSPMeasurement.SystemSF.SystemErrorList.Value;
        }

        /// <summary>
        /// Query-only node. The node is created if missing and its Query set; the command side is
        /// null. The delegate's string goes into errListElement, which ArbitraryAsciiResponse sends
        /// back unchanged.
        /// </summary>
        public void AddModeScpi_SYSTem()
        {
            StringDataElement errListElement = new StringDataElement("");
            QueryUIAction errListQueryUIAction = new QueryUIAction(new SystErrListQueryUIActionDelegate(SystErrListQueryUIAction), errListElement, (IScpiSetting[])null);
            ScpiUtil.FindOrCreateChildNode(CurrentScpiTree, ":SYSTem:ERRor:LIST").Query = new ScpiQuery(null, errListQueryUIAction, new ScpiParameter[] { new ArbitraryAsciiResponse(errListElement) });
        }

        public void AddModeScpi_TRACe()
        {
            IFrequencyParameter fspSampleRate = (IFrequencyParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FspSampleRate];
            _scpiExtender.SetScpiCommand(fspSampleRate, ":TRACe<>:IQ:SRATe");
            _scpiExtender.SetScpiQuery(fspSampleRate, ":TRACe<>:IQ:SRATe");

            IBooleanParameter useIQHandling = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.UseIQHandler);
            _scpiExtender.SetScpiCommand(useIQHandling, ":TRACe<>:IQ:STATe");
            _scpiExtender.SetScpiQuery(useIQHandling, ":TRACe<>:IQ:STATe");
            _scpiExtender.SetScpiCommand(useIQHandling, "[:SENSe]:IQ[:STATe]");
            _scpiExtender.SetScpiQuery(useIQHandling, "[:SENSe]:IQ[:STATe]");
        }

        public void AddModeScpi_TRIGger()
        {
            IAmplitudeParameter fspTrigPowerLevel = (IAmplitudeParameter)m_FSPMeasurement.DataDictionary[FSPNameStrings.FSPTrigSeqLevelIFPower];
            _scpiExtender.SetScpiCommand(fspTrigPowerLevel, ":TRIGger[:SEQuence]:LEVel:IFPower");
            _scpiExtender.SetScpiQuery(fspTrigPowerLevel, ":TRIGger[:SEQuence]:LEVel:IFPower");

            IAmplitudeParameter fspTrigRFPowerLevel = DataDictionary.SafeGet<IAmplitudeParameter>("RFBurst Trigger Level Abs");
            _scpiExtender.SetScpiCommand(fspTrigRFPowerLevel, ":TRIGger[:SEQuence]:LEVel:RFPower");
            _scpiExtender.SetScpiQuery(fspTrigRFPowerLevel, ":TRIGger[:SEQuence]:LEVel:RFPower");
        }
        #endregion
        #region Create Scpi Node
        /// <summary>
        /// Set at the start of AddScpi. Code that reads it before then sees whatever tree it
        /// already holds.
        /// </summary>
        public ScpiTree CurrentScpiTree
        {
            get
            {
                return _scpiTree;
            }
            set
            {
                _scpiTree = value;
            }

        }

        // Strip the leading "[" and trailing "]" of an optional node name
        private static string GetRidOfOmitFlag(string strSource)
        {
            // Trims and then removes one leading "[" and one trailing "]". For example, " [SENSe]
            // " becomes "SENSe". Null or blank input gives an empty string.
            if (strSource == null)
                return "";
            strSource = strSource.Trim();
            if (strSource.Length < 1)
                return "";

            if (strSource.Substring(0, 1) == "[")
            {
                strSource = strSource.Substring(1);
            }
            if (strSource.Substring(strSource.Length - 1, 1) == "]")
            {
                strSource = strSource.Substring(0, strSource.Length - 1);
            }
            return strSource;
        }

        // Add ScpiNode by scpi command and it follows the hierarchical level.
        // for example, if OmitNode in [] should call AddScpiNode ('Root:[:Node1]') instead of ('Root:Node1')
        public static ScpiNode AddScpiNode(ScpiTree theTree, string strScpi)
        {
            // Each "[:" is rewritten as ":[" so the bracket stays with the node name; for example,
            // "[:SENSe]:BANDwidth" becomes ":[SENSe]:BANDwidth" and splits into "[SENSe]" and
            // "BANDwidth". Lookups strip the brackets, but new nodes keep the bracketed name.
            // Existing nodes are reused, so repeated calls do not duplicate them. Null, blank or
            // colon-only input returns null.
            if(strScpi == null)
                return null;
            strScpi = strScpi.Trim();
            if (strScpi.Length < 1)
                return null;

            while(strScpi.IndexOf("[:") >= 0)
            {
                strScpi = strScpi.Replace("[:", ":[");
            }
            // scpi command parser
            string[] strTemp = strScpi.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            ScpiNode theNode = null;
            ScpiNode theNode1 = null;
            #region parser
            for (int i = 0; i < strTemp.Length; i++)
            {
                if (i == 0)
                {
                    // root node
                    if (theTree.FindNode(GetRidOfOmitFlag(strTemp[0])) == null)
                    {
                        theNode1 = new ScpiNode(strTemp[0]);
                        theTree.AddNodeToRoot(theNode1);
                    }
                    else
                    {
                        theNode1 = theTree.FindNode(GetRidOfOmitFlag(strTemp[0]));
                    }
                }
                else
                {
                    // children node, find the node linking to the root node
                    if (theNode1.FindChild(GetRidOfOmitFlag(strTemp[i])) == null)
                    {
                        theNode = new ScpiNode(strTemp[i]);
                        theNode1.AddChild(theNode);
                    }
                    else
                    {
                        theNode = theNode1.FindChild(GetRidOfOmitFlag(strTemp[i]));
                    }
                    theNode1 = theNode;
                }
            }
            #endregion
            return theNode1;
        }
        /// <summary>
        /// Set ScpiNode Suffix number without child node
        /// for example "MEASure:FM:WIDTh:ARRay:EDGE<n>:ARRay<m>", <n> should be a
        /// NumuericSuffix node, you need call
        /// FSPApplication.SetScpiNodeSuffix(theTree, strScpi, 6) instead of
        /// ScpiNode.NumericSuffix = new ScpiNumericSuffix(6)!!
        /// since the following scpi commands has child node####<m>, SetScpiNodeSuffix can
        /// add <n> for you if it doesn't exist.
        /// </summary>
        /// <param name="theTree"></param>
        /// <param name="strScpi"></param>
        /// <param name="intSuffix"></param>
        public static void SetScpiNodeSuffix(ScpiTree theTree, string strScpi, int intSuffix)
        {
            // The path must be non-blank: AddScpiNode returns null for a blank path, and the
            // result is used without a check.
            ScpiNode theNode = AddScpiNode(theTree, strScpi);
            theNode.NumericSuffix = new NumericSuffixDataElement(intSuffix);
        }

        // delete scpi node
        public static bool DeleteScpiNode(ScpiTree theTree, string strScpi)
        {
            // Returns true when the path is not found, since there is nothing to delete. Returns
            // false only when RemoveNode returns null.
            ScpiNode theNode = FindScpiNode(theTree, strScpi);
            if (theNode == null)
                return true;
            if (theTree.RemoveNode(theNode) == null)
                return false;
            return true;
        }

        // removing omitted flag in order not to throw error in the future
        public static bool RemoveOmittedOfScpiNode(ScpiTree theTree, string strScpi)
        {
            // Same lookup and removal as DeleteScpiNode, with the same return values.
            ScpiNode theNode = FindScpiNode(theTree, strScpi);
            if (theNode == null)
                return true;
            if (theTree.RemoveNode(theNode) == null)
                return false;
            return true;
        }

        // finding scpi node
        public static ScpiNode FindScpiNode(ScpiTree theTree, string strScpi)
        {
            // Only looks the path up; it never creates nodes. Null or blank paths return null.
            if (strScpi == null)
                return null;
            strScpi = strScpi.Trim();
            if (strScpi.Length < 1)
                return null;
            return ScpiUtil.FindChildNoCreate(theTree, strScpi);
        }
        #endregion
        #endregion
        #region RSRLC

        public List<ScpiNodeMap> RSRLCNodesFSU
        {
            get { return m_RSRLCNodesFSU; }
        }

        public List<ScpiNodeMap> RSRLCNodesFSE
        {
            get { return m_RSRLCNodesFSE; }
        }

        /// <summary>
        /// Holds a command path together with the node to attach there, so the node can be removed
        /// and re-attached when the RSRLC mode changes.
        /// </summary>
        public class ScpiNodeMap
        {
            public ScpiNodeMap(string strScpi, ScpiNode snNode)
            {
                SCPI = strScpi;
                Node = snNode;
            }
            public string SCPI { get; set; }
            public ScpiNode Node { get; set; }
        }

        /// <summary>
        /// Must set legacy model type to get some scpi command such as STATus ,.
        /// </summary>
        private void CurrentRSRLCMode_ValueChanged(object sender, EventArgs e)
        {
            // Sets the legacy model string and the sweep-point range for the mode. FSE allows
            // exactly 601 points; FSL, FSP and unlisted values allow 1 to 8001 with 601 as
            // default; FSU and ESU allow 1 to 40001 with 625. The maximum is set before the
            // minimum, so moving to FSE from a 1-to-8001 range never has a minimum above the
            // maximum. Frequency, bandwidth, attenuation, the legacy model toggle and the identity
            // are then reapplied, and finally the stored nodes are swapped.
            IStringParameter legacyModelStringObj = m_FSPMeasurement.DataDictionary["LegacyModelString"] as IStringParameter;
            IIntParameter sweepPoints = m_FSPMeasurement.SweepTimePtsUI.SweepPoints;
            switch ((FSPRLCType)ModeSF.CurrentRSRLCMode.Value)
            {
                case FSPRLCType.FSE:
                    {
                        legacyModelStringObj.Value = "R&S FSE";
                        sweepPoints.MaxValue = 601;
                        sweepPoints.MinValue = 601;
                        sweepPoints.DefaultValue = 601;
                        sweepPoints.Value = 601;
                        break;
                    }
                case FSPRLCType.FSL:
                    {
                        legacyModelStringObj.Value = "R&S FSL";
                        sweepPoints.MaxValue = 8001;
                        sweepPoints.MinValue = 1;
                        sweepPoints.DefaultValue = 601;
                        sweepPoints.Value = 601;
                        break;
                    }
                case FSPRLCType.FSP:
                    {
                        legacyModelStringObj.Value = "R&S FSP";
                        sweepPoints.MaxValue = 8001;
                        sweepPoints.MinValue = 1;
                        sweepPoints.DefaultValue = 601;
                        sweepPoints.Value = 601;
                        break;
                    }
                case FSPRLCType.FSU:
                    {
                        legacyModelStringObj.Value = "R&S FSU";
                        sweepPoints.MaxValue = 40001;
                        sweepPoints.MinValue = 1;
                        sweepPoints.DefaultValue = 625;
                        sweepPoints.Value = 625;
                        break;
                    }
                case FSPRLCType.ESU:
                    {
                        legacyModelStringObj.Value = "R&S ESU";
                        sweepPoints.MaxValue = 40001;
                        sweepPoints.MinValue = 1;
                        sweepPoints.DefaultValue = 625;
                        sweepPoints.Value = 625;
                        break;
                    }
                default:
                    {
                        legacyModelStringObj.Value = "R&S FSP";
                        sweepPoints.MaxValue = 8001;
                        sweepPoints.MinValue = 1;
                        sweepPoints.DefaultValue = 601;
                        sweepPoints.Value = 601;
                        break;
                    }
            }

            // The same three calls also run after every preset through ExtraJobforPresettings, so
            // a mode change and a preset leave the same defaults.
            ConfigFreqAndBw();
            ConfigAtten();

            ForceLegacyModelChange();

            customIdn_ValueChanged(null, null);

            #region RSRLC Nodes
            // Every listed path from both lists is deleted first, whatever the mode, so nodes from
            // the previous mode never stay beside the new ones. The return values are ignored.
            foreach (ScpiNodeMap map in RSRLCNodesFSU)
            {
                DeleteScpiNode(CurrentScpiTree, map.SCPI);
            }
            foreach (ScpiNodeMap map in RSRLCNodesFSE)
            {
                DeleteScpiNode(CurrentScpiTree, map.SCPI);
            }
            switch ((FSPRLCType)ModeSF.CurrentRSRLCMode.Value)
            {
                // FSE re-attaches nothing, so no node from either list is in the tree in this
                // mode.
                case FSPRLCType.FSE:
                    {
                        break;
                    }
                case FSPRLCType.FSU:
                case FSPRLCType.ESU:
                    {
                        foreach (ScpiNodeMap map in RSRLCNodesFSU)
                        {
                            string strScpi = map.SCPI;
                            ScpiNode nodeTmp = FindScpiNode(CurrentScpiTree, strScpi);
                            // A node is attached only when its path is missing and a node is
                            // stored. The parent path is found by cutting at the last colon, and
                            // the parent is created if needed. For example, "A:B:C" attaches under
                            // "A:B". Each stored path must therefore contain a colon.
                            if (nodeTmp == null && map.Node != null)
                            {
                                int index = strScpi.LastIndexOf(":");
                                strScpi = strScpi.Substring(0, index);
                                nodeTmp = ScpiUtil.FindOrCreateChildNode(CurrentScpiTree, strScpi);
                                nodeTmp.AddChild(map.Node);
                            }
                        }
                        foreach (ScpiNodeMap map in RSRLCNodesFSE)
                        {
                            string strScpi = map.SCPI;
                            ScpiNode nodeTmp = FindScpiNode(CurrentScpiTree, strScpi);
                            if (nodeTmp == null && map.Node != null)
                            {
                                int index = strScpi.LastIndexOf(":");
                                strScpi = strScpi.Substring(0, index);
                                nodeTmp = ScpiUtil.FindOrCreateChildNode(CurrentScpiTree, strScpi);
                                nodeTmp.AddChild(map.Node);
                            }
                        }
                        break;
                    }
                // FSL, FSP and unlisted modes get only the FSE list. FSU and ESU, above, get both
                // lists.
                default:
                    {
                        foreach (ScpiNodeMap map in RSRLCNodesFSE)
                        {
                            string strScpi = map.SCPI;
                            ScpiNode nodeTmp = FindScpiNode(CurrentScpiTree, strScpi);
                            if (nodeTmp == null && map.Node != null)
                            {
                                int index = strScpi.LastIndexOf(":");
                                strScpi = strScpi.Substring(0, index);
                                nodeTmp = ScpiUtil.FindOrCreateChildNode(CurrentScpiTree, strScpi);
                                nodeTmp.AddChild(map.Node);
                            }
                        }
                        break;
                    }
            }
            #endregion

        }

        /// <summary>
        /// Resets the EMC standard, centre frequency, span and bandwidths to fixed defaults. Off
        /// MXE, center is freqMax / 2 and span is freqMax; for example, 26.5e9 gives 13.25e9 and
        /// 26.5e9. On MXE the top is capped at 3.6e9 and the start is 10e6; for example, 26.5e9
        /// gives center 10e6 + (3.6e9 - 10e6) / 2 = 1.805e9 and span 3.59e9. Both center parameters
        /// get the same value.
        /// </summary>
        private void ConfigFreqAndBw()
        {
            IEnumParameter emc = DataDictionary.SafeGet<IEnumParameter>(Names.EmcStandard);
            emc.DefaultValue = EmcStandard.None;
            emc.Value = emc.DefaultValue;

            Hashtable pf = DataDictionary.SafeGet<Hashtable>("PlatformDatabase");
            // The cast needs FreqMax in the platform database to be a boxed double.
            double freqMax = (double)pf["FreqMax"];

            IFrequencyParameter centFreqObj = DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency");
            IFrequencyParameter centFreqObj2 = DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency UI");

            if (CurrentPlatformEnum.MXE != ModeSF.CurrentPlatform.Value)
            {
                centFreqObj.DefaultValue = freqMax / 2;
                centFreqObj.Value = freqMax / 2;
                centFreqObj2.DefaultValue = freqMax / 2;
                centFreqObj2.Value = freqMax / 2;
                m_FSPMeasurement.SpanUI.Span.DefaultValue = freqMax;
                m_FSPMeasurement.SpanUI.Span.Value = freqMax;
            }
            else
            {
                double freqMax1 = (freqMax > 3.6e9) ? 3.6e9 : freqMax;
                centFreqObj.DefaultValue = 10e6 + (freqMax1 - 10e6) / 2;
                centFreqObj.Value = 10e6 + (freqMax1 - 10e6) / 2;
                centFreqObj2.DefaultValue = 10e6 + (freqMax1 - 10e6) / 2;
                centFreqObj2.Value = 10e6 + (freqMax1 - 10e6) / 2;
                m_FSPMeasurement.SpanUI.Span.DefaultValue = freqMax1 - 10e6;
                m_FSPMeasurement.SpanUI.Span.Value = freqMax1 - 10e6;
            }

            // Set RBW type to Normal
            m_FSPMeasurement.SenseSF.RbwType.DefaultValue = RSRbwType.NORMal;
            // The RBW type is set to NORMal before the RBW value, so if setting Rbw raises
            // FspBandwidth_ValueChanged, its FFT branch does nothing.
            m_FSPMeasurement.SenseSF.RbwType.Value = RSRbwType.NORMal;

            // Sweep Type
            m_FSPMeasurement.SweepTypeUI.SweepTypeUI.DefaultValue = SweepTypeUI.AUTO_FFT_SWEEP;
            m_FSPMeasurement.SweepTypeUI.SweepTypeUI.Value = SweepTypeUI.AUTO_FFT_SWEEP;

            m_FSPMeasurement.BandUI.RbwFilterBw.DefaultValue = RbwFilterBw.AUTO;
            m_FSPMeasurement.BandUI.RbwFilterBw.Value = RbwFilterBw.AUTO;

            // RBW 3e6 and VBW 1e7 are written together with their auto flags switched on.
            // VbwRbwMode is off, with the ratio default set to 3.
            m_FSPMeasurement.BandUI.Rbw.DefaultValue = 3e6;
            m_FSPMeasurement.BandUI.Rbw.Value = 3e6;

            m_FSPMeasurement.BandUI.RbwMode.DefaultValue = true;
            m_FSPMeasurement.BandUI.RbwMode.Value = true;

            m_FSPMeasurement.BandUI.Vbw.DefaultValue = 1e7;
            m_FSPMeasurement.BandUI.Vbw.Value = 1e7;

            m_FSPMeasurement.BandUI.VbwMode.DefaultValue = true;
            m_FSPMeasurement.BandUI.VbwMode.Value = true;

            m_FSPMeasurement.BandUI.VbwRbwMode.DefaultValue = false;
            m_FSPMeasurement.BandUI.VbwRbwMode.Value = false;

            m_FSPMeasurement.BandUI.VbwRbwRatio.DefaultValue = 3;
            m_FSPMeasurement.BandUI.VbwRbwRatio.Value = 3;
        }

        /// <summary>
        /// Only the mechanical attenuation auto flag is reset; the electrical attenuation settings
        /// are left as they are.
        /// </summary>
        private void ConfigAtten()
        {
            m_FSPMeasurement.AmplitudeFunctionality.MechAttenAuto.Value = true;
        }
        #endregion

        #region Special for Preset
        /// <summary>
        /// Continuous mode is set before the restart, so AbortAndRestart starts a continuous run.
        /// </summary>
        private void SpecialPreset()
        {
            //FSP measurement is always on after preset
            m_FSPMeasurement.ContinuousMode.Value = true;
            m_FSPMeasurement.AbortAndRestart(true);
        }

        /// <summary>
        /// The detector default is changed before base.Preset runs, so the preset sees the
        /// positive-peak default. The extra work runs after the base preset so its values win over
        /// the base defaults.
        /// </summary>
        public override void Preset(bool ieee)
        {
            m_FSPMeasurement.DetectorUI.DetectorFunction[0].DefaultValue = Detector.POSitivePEAK;
            base.Preset(ieee);
            ExtraJobforPresettings();
        }
        #endregion
        /// <summary>
        /// Restarts the measurement, clears all transducers, and then reapplies the frequency,
        /// bandwidth and attenuation defaults. Preset calls it after the base preset.
        /// </summary>
        public void ExtraJobforPresettings()
        {
            SpecialPreset();
            m_FSPMeasurement.ClearAllTransducer();
            // RSRLC
            ConfigFreqAndBw();
            ConfigAtten();
        }

        #region ForceLegacyModelChange
        /// <summary>
        /// If we don't change legacy model, the last BW is not configured.
        /// </summary>
        public void ForceLegacyModelChange()
        {
            // PSA becomes SWEPT, and any other value becomes PSA, so each call changes the value
            // and raises its change. DoStart sets PSA just before calling this, so after DoStart
            // the model is SWEPT.
            var legacyModelObj =  m_FSPMeasurement.DataDictionary["LegacyModel"] as IEnumParameter;
            if (LegacyEmulationMode.PSA == (LegacyEmulationMode)legacyModelObj.Value)
            {
                legacyModelObj.Value = LegacyEmulationMode.SWEPT;
            }
            else
            {
                legacyModelObj.Value = LegacyEmulationMode.PSA;
            }
        }
        #endregion

        #region DoStart()
        /// <summary>
        /// Saves the current command set and switches in this application's, then sets the legacy
        /// model, custom identity flag, default-string flag and model string before base.DoStart.
        /// base.DoStart therefore runs with the legacy settings already applied.
        /// </summary>
        protected override void DoStart()
        {

            m_FSPMeasurement.StoreOldCsetSetNew();

            var legacyModelObj = m_FSPMeasurement.DataDictionary["LegacyModel"] as IEnumParameter;
            legacyModelObj.Value = LegacyEmulationMode.PSA;

            // Standard and Custom both turn the custom identity on here, even when the custom
            // string is blank. customIdn_ValueChanged clears the flag in that case the next time
            // it runs.
            if (ModeSF.CurrentIDNMode != null)
            {
                switch ((IDNResponseModeEnum)ModeSF.CurrentIDNMode.Value)
                {
                    case IDNResponseModeEnum.Standard:
                    case IDNResponseModeEnum.Custom:
                        {
                            HasCustomIdn = true;
                            break;
                        }
                    default:
                        {
                            HasCustomIdn = false;
                            break;
                        }
                }
            }

            IBooleanParameter legacyUseDefaultStringObj = m_FSPMeasurement.DataDictionary["LegacyUseDefaultString"] as IBooleanParameter;
            legacyUseDefaultStringObj.Value = false;

            IStringParameter legacyModelStringObj = m_FSPMeasurement.DataDictionary["LegacyModelString"] as IStringParameter;
            // Uses the same mode-to-string mapping as CurrentRSRLCMode_ValueChanged; keep the two
            // in step when adding a mode.
            switch ((FSPRLCType)ModeSF.CurrentRSRLCMode.Value)
            {
                case FSPRLCType.FSE:
                    {
                        legacyModelStringObj.Value = "R&S FSE";
                        break;
                    }
                case FSPRLCType.FSL:
                    {
                        legacyModelStringObj.Value = "R&S FSL";
                        break;
                    }
                case FSPRLCType.FSP:
                    {
                        legacyModelStringObj.Value = "R&S FSP";
                        break;
                    }
                case FSPRLCType.FSU:
                    {
                        legacyModelStringObj.Value = "R&S FSU";
                        break;
                    }
                case FSPRLCType.ESU:
                    {
                        legacyModelStringObj.Value = "R&S ESU";
                        break;
                    }
                default:
                    {
                        legacyModelStringObj.Value = "R&S FSP";
                        break;
                    }
            }

            ForceLegacyModelChange();


            // finally, call the base
            base.DoStart();
        }
        #endregion

        #region DoStop()
        /// <summary>
        /// Undoes DoStart in reverse. The base stops first, then the custom identity is turned off,
        /// the default legacy string is used again, and the command set saved by DoStart is
        /// restored.
        /// </summary>
        protected override void DoStop()
        {
            base.DoStop();
            HasCustomIdn = false;

            IBooleanParameter legacyUseDefaultStringObj = m_FSPMeasurement.DataDictionary["LegacyUseDefaultString"] as IBooleanParameter;
            legacyUseDefaultStringObj.Value = true;

            m_FSPMeasurement.RestoreOldCset();
        }
        #endregion
        #region RecallState
        /// <summary>
        /// Creates the from state.
        /// Apply the state of current application to the data dictionary.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="data">The data.</param>
        public override void RecallState(IDataDictionary dictionary, Hashtable data)
        {
            // Looks under the application name key and then "GPSA", the key the measurement was
            // added under. If the fixed reference Y entry holds a single double, it is replaced in
            // the caller's table with a six-element array before base.RecallState reads it. For
            // example, 3.5 becomes [3.5, NaN, NaN, NaN, NaN, NaN]. Any other stored type is left
            // as it is.
            if (data != null && data.ContainsKey("SCPI Language Compatibility"))
            {
                Hashtable STMvalue = data["SCPI Language Compatibility"] as Hashtable;
                if (STMvalue != null)
                {
                    STMvalue = STMvalue["GPSA"] as Hashtable;
                    if (STMvalue != null && STMvalue.ContainsKey(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoY))
                    {
                        object obj = STMvalue[FSPNameStrings.FSPDeltaMarkerFuncFixedRpoY];

                        if (obj is double)
                        {
                            var newObj = new Object[6];
                            newObj[0] = (double)obj;
                            for (int i = 1; i < 6; i++)
                            {
                                newObj[i] = Double.NaN;
                            }
                            STMvalue[FSPNameStrings.FSPDeltaMarkerFuncFixedRpoY] = newObj;
                        }
                    }
                }
            }
            base.RecallState(dictionary, data);
        }
        #endregion
    }
}
