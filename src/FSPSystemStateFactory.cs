using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Holds the SYSTem settings and the probe flag for the FSP command set. Unlike the hard-copy
    /// factory, it registers nothing in the DataDictionary.
    /// </summary>
    public class FSPSystemStateFactory : StateFactoryBase
    {
        #region private Fields

        FSPMeasurement m_fspMeas;
        //SYSTem
        private IBooleanParameter m_systemNoUseOnBoolean;
        private IBooleanParameter m_systemNoUseOffBoolean;
        private IStringParameter m_systErrList;
        private IEnumParameter m_systCommGpibSelfRter;
        private IEnumParameter m_systPresComp;
        private IBooleanParameter m_unitProbe;
        #endregion private Fields
        #region Properties

        /// <summary>
        /// This isn't used. Return this value when SYSTem:NOUSe instruction is OFF or FALSE.
        ///  </summary>
        public IBooleanParameter SystemNoUseOffBoolean
        { get { return m_systemNoUseOffBoolean; } }
        /// <summary>
        /// This isn't used. Return this value when SYSTem:NOUSe instruction is ON or TRUE.
        ///  </summary>
        public IBooleanParameter SystemNoUseOnBoolean
        { get { return m_systemNoUseOnBoolean; } }
        /// <summary>
        /// Refer to 'IEEE 488 syst err query'
        ///  </summary>
        public IStringParameter SystemErrorList
        { get { return m_systErrList; } }
        /// <summary>
        /// Set the analyzer's response when it receives its own GPIB End of Line (EOL) characters as data.
        /// </summary>
        public IEnumParameter SystemCommGPIBSelfRter
        { get { return m_systCommGpibSelfRter; } }
        /// <summary>
        /// Set whether the analyzer should automatically preset itself when the mode is changed with the
        ///INSTrument:SELect instrument. The following two analyzer presets can occur:
        ///If SYSTem:PRESet:COMPatible is ON and the mode has some measurements that support
        ///:SYSTem:COMPatible, a preset will be sent to that mode after it is selected. If the mode does not
        ///support :SYSTem:COMPatible, or if SYSTem:PRESet:COMPatible is OFF, an SCPI :SYSTem:PRESet
        ///will not be sent.
        ///Semi-Factory Preset in X-Mode is issued when neither SYSTem:PRESet:COMPatible nor
        ///SYSTem:PRESet:MODal is ON. Factory Preset does not preset USER Mode.
        /// </summary>
        public IEnumParameter SystPresComp
        { get { return m_systPresComp; } }
        /// <summary>
        /// Set TRUE if any probes are attached. Set FALSE if no probes are attached.
        /// </summary>
        public IBooleanParameter UnitProbe
        { get { return m_unitProbe; } }

        #endregion Properties

        #region Constructor
        public FSPSystemStateFactory(IMeasurement theMeas, IDataDictionary data)
            : base("FSPSystemStateFactory")
        {
            // theMeas must be an FSPMeasurement, otherwise the cast throws InvalidCastException.
            m_fspMeas = (FSPMeasurement)theMeas;
               
            Initialization();

        }
        #endregion Constructor

        #region Initialization
        void Initialization()
        {

            // The two NOUSe booleans are fixed answers: false for OFF and true for ON. Unlike the
            // other parameters here, they set no SaveRecallType.
            m_systemNoUseOffBoolean = new BooleanParameter();
            m_systemNoUseOffBoolean.Key = FSPNameStrings.SystemNoUseOffBoolean;
            m_systemNoUseOffBoolean.DefaultValue = false;
            m_systemNoUseOffBoolean.Value = m_systemNoUseOffBoolean.DefaultValue;
            m_systemNoUseOnBoolean = new BooleanParameter();
            m_systemNoUseOnBoolean.Key = FSPNameStrings.SystemNoUseOnBoolean;
            m_systemNoUseOnBoolean.DefaultValue = true;
            m_systemNoUseOnBoolean.Value = m_systemNoUseOnBoolean.DefaultValue;
            // The error list starts as an empty string and is excluded from save and recall.
            m_systErrList = new StringParameter();
            m_systErrList.Key = FSPNameStrings.SystErrList;
            m_systErrList.SaveRecallType = SaveRecallType.None;
            m_systErrList.DefaultValue = "";
            m_systErrList.Value = m_systErrList.DefaultValue;
            // The GPIB self-terminator response defaults to LFEOI and the compatible-preset switch
            // defaults to OFF. Neither is saved or recalled.
            m_systCommGpibSelfRter = new EnumParameter<SystCommGpibSelfRterEnum>(true);
            m_systCommGpibSelfRter.Key = FSPNameStrings.SystCommGpibSelfRter;
            m_systCommGpibSelfRter.DefaultValue = SystCommGpibSelfRterEnum.LFEOI;
            m_systCommGpibSelfRter.Value = m_systCommGpibSelfRter.DefaultValue;
            m_systCommGpibSelfRter.SaveRecallType = SaveRecallType.None;
            m_systPresComp = new EnumParameter<SystPresCompEnum>(true);
            m_systPresComp.Key = FSPNameStrings.SystPresComp;
            m_systPresComp.DefaultValue = SystPresCompEnum.OFF;
            m_systPresComp.Value = m_systPresComp.DefaultValue;
            m_systPresComp.SaveRecallType = SaveRecallType.None;
            // Probe presence defaults to true, so probes are taken as attached until this is
            // cleared. It is not part of saved state.
            m_unitProbe = new BooleanParameter();
            m_unitProbe.Key = FSPNameStrings.UnitProbe;
            m_unitProbe.DefaultValue = true;
            m_unitProbe.Value = m_unitProbe.DefaultValue;
            m_unitProbe.SaveRecallType = SaveRecallType.None;
        }
        #endregion Initialization

    }//FSPSystemStateFactory class
}
