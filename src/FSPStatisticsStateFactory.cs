/*
 * Creates the statistics display state for the FSP measurement: an auto-scale mode, an X reference
 * level and range, upper and lower Y limits, an APD on/off flag and a preset action. The
 * constructor casts the measurement and runs Initialization, which sets each parameter's key,
 * limits and starting value and registers the preset action in DataDictionary. When that action
 * fires, CalculateStatisticPreset resets the reference level to -20 and picks the X range from the
 * APD flag: 100 with APD on, 20 with it off.
 */
using Keysight.SA.Data;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.PlatformDatabase;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPStatisticsStateFactory : StateFactoryBase
    {
        #region Interfaces
        private FSPMeasurement m_fspMeas;

        private IAmplitudeParameter m_calcStatScalXRlev;
        private IRelativeAmplitudeParameter m_calcStatScalXRang;
        private IDoubleParameter m_calcStatScalYUpp;
        private IDoubleParameter m_calcStatScalYLow;
        private IBooleanParameter m_calcStatApdStat;
        private ImmediateAction m_calcStatPres;
        private IEnumParameter m_calcStatScalAuto;

        public IAmplitudeParameter CalculateStatisticsScaleXRlevel
        {
            get { return m_calcStatScalXRlev; }
        }
        public IRelativeAmplitudeParameter CalculateStatisticsScaleXRange
        {
            get { return m_calcStatScalXRang; }
        }
        public IDoubleParameter CalculateStatisticsScaleYUpp
        {
            get { return m_calcStatScalYUpp; }
        }
        public IDoubleParameter CalculateStatisticsScaleYLow
        {
            get { return m_calcStatScalYLow; }
        }
        public IBooleanParameter CalculateStatisticsApdState
        {
            get { return m_calcStatApdStat; }
        }
        public ImmediateAction CalculateStatisticsPreset
        {
            get { return m_calcStatPres; }
        }
        #endregion

        #region Constructor / Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theMeas">Reference to myMeasurement</param>
        public FSPStatisticsStateFactory(IMeasurement theMeas, IDataDictionary data)
            : base("FSPStatisticsStateFactory")
        {
            // The cast throws InvalidCastException when theMeas is not an FSPMeasurement.
            m_fspMeas = (FSPMeasurement)theMeas;

            Initialization();
        }

        /// <summary>
        /// Initialize all state variables
        /// </summary>
        private void Initialization()
        {
            // Auto-scale starts at ONCE. It is the only parameter here given ExecuteCommand
            // save/recall handling, and this class has no public property for it.
            m_calcStatScalAuto = new EnumParameter<CalculateStatisticsScaleAutoEnum>(
                                                                   bUsePresentationNames: true
                                                              );

            m_calcStatScalAuto.Key = FSPNameStrings.CalcStatScalAuto;
            m_calcStatScalAuto.DefaultValue = CalculateStatisticsScaleAutoEnum.ONCE;
            m_calcStatScalAuto.Value = m_calcStatScalAuto.DefaultValue;
            m_calcStatScalAuto.SaveRecallType = SaveRecallType.ExecuteCommand;


            // The reference level accepts -130 to 30 and starts at -20, the same value the preset
            // writes back.
            m_calcStatScalXRlev = new AmplitudeParameter();
            m_calcStatScalXRlev.Key = FSPNameStrings.CalcStatScalXRlev;
            m_calcStatScalXRlev.MaxValue = 30.0;
            m_calcStatScalXRlev.MinValue = -130.0;
            m_calcStatScalXRlev.DefaultValue = -20;
            m_calcStatScalXRlev.Value = m_calcStatScalXRlev.DefaultValue;

            // The range accepts 10 to 200. Its start of 100 matches the preset's APD-on value, and
            // the APD-off preset value of 20 is also within range.
            m_calcStatScalXRang = new RelativeAmplitudeParameter();
            m_calcStatScalXRang.Key = FSPNameStrings.CalcStatScalXRang;
            m_calcStatScalXRang.MaxValue = 200.0;
            m_calcStatScalXRang.MinValue = 10.0;
            m_calcStatScalXRang.DefaultValue = 100;
            m_calcStatScalXRang.Value = m_calcStatScalXRang.DefaultValue;

            // The upper Y limit spans 1e-8 to 1 and starts at 1; the lower limit below spans 1e-9
            // to 0.1 and starts at 1e-6, so the starting values put lower below upper.
            m_calcStatScalYUpp = new DoubleParameter();
            m_calcStatScalYUpp.Key = FSPNameStrings.CalcStatScalYUpp;
            m_calcStatScalYUpp.Accuracy = Keysight.Ccl.Api.UI.AccuracyFactory.Fixed(8);
            m_calcStatScalYUpp.MaxValue = 1.0;
            m_calcStatScalYUpp.MinValue = 1e-8;
            m_calcStatScalYUpp.DefaultValue = 1.0;
            m_calcStatScalYUpp.Value = m_calcStatScalYUpp.DefaultValue;

            m_calcStatScalYLow = new DoubleParameter();
            m_calcStatScalYLow.Key = FSPNameStrings.CalcStatScalYLow;
            m_calcStatScalYLow.Accuracy = Keysight.Ccl.Api.UI.AccuracyFactory.Fixed(9);
            m_calcStatScalYLow.MaxValue = .1;
            m_calcStatScalYLow.MinValue = 1e-9;
            m_calcStatScalYLow.DefaultValue = 1.0E-6;
            m_calcStatScalYLow.Value = m_calcStatScalYLow.DefaultValue;

            m_calcStatApdStat = new BooleanParameter();
            m_calcStatApdStat.Key = FSPNameStrings.CalcStatApdStat;
            m_calcStatApdStat.DefaultValue = false;
            m_calcStatApdStat.Value = m_calcStatApdStat.DefaultValue;


            // The delegate type takes no arguments, matching CalculateStatisticPreset, and no
            // MethodParameters are set, unlike the per-marker actions in the marker state factory.
            m_calcStatPres = new ImmediateAction();
            m_calcStatPres.IsArray = false;
            m_calcStatPres.CallbackDelegate = new CalculateStatisticPresetDelegate(CalculateStatisticPreset);
            DataDictionary.Add(FSPNameStrings.CalcStatPres, m_calcStatPres);
        }

        #endregion

        #region CalculateStatistics
        /// <summary>
        /// The delegate fn to process the Preset command
        /// </summary>
        private delegate void CalculateStatisticPresetDelegate();
        /// <summary>
        /// Reads the APD flag at the moment of the call, so the range written depends on the
        /// current APD state. For example, APD on gives a level of -20 and a range of 100, while
        /// APD off gives -20 and 20. The Y limits and the auto mode are left unchanged.
        /// </summary>
        private void CalculateStatisticPreset()
        {
            m_calcStatScalXRlev.Value = -20;
            if (m_calcStatApdStat.Value == true)
                m_calcStatScalXRang.Value = 100;
            else
                m_calcStatScalXRang.Value = 20;
        }

        #endregion
    }
}
