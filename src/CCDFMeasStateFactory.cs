/*
 * Creates every parameter of a CCDF measurement in one Initialization pass run by the constructor.
 * These are display settings (x scale per division and visibility flags for reference, Gaussian
 * and three numbered traces), result values that allow and default to NaN, the count and cycle
 * settings, a per-trace array of double lists and a single RF envelope list. Keys come from
 * CCDFMeasNameStrings. Results are saved with SaveRecallType.Trace, settings with State, and the
 * trace array and envelope list with Instrument. Only the results and the trace array have
 * read-only accessors; the other fields have no accessor in this class.
 */
using System; 
using Agilent.SA.Application; 
using Agilent.SA.Measurements; 
using Agilent.SA.Measurements.FSP;
using Keysight.SA.Data;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Agilent.SA.Measurements.FSP 
{ 
    /** 
    *  This class defines all the parameters used in CCDF Measurement, it provide the
    *  initialization and configuration of those measurement beheaviour
    */ 
    public class CCDFMeasStateFactory : StateFactoryBase 
    { 


        #region Private Member Variables 
        /// <summary>
        /// The average power result is the only result typed as an amplitude; the other results are
        /// plain doubles.
        /// </summary>
        private IAmplitudeParameter m_avgPowDbmValue;
        /// <summary>
        /// Keyed AveragePowPercent; a double result like the level values that follow.
        /// </summary>
        private IDoubleParameter m_avgPowDbmPercent;
        private IDoubleParameter m_tenPerValue;
        private IDoubleParameter m_onePerValue;
        private IDoubleParameter m_oneTenthPerValue;
        private IDoubleParameter m_oneHundredthPerValue;
        private IDoubleParameter m_oneThousandthPerValue;
        /// <summary>
        /// Keyed by CCDFMeasNameStrings.TenThousandthPerValue, whose value is
        /// "OneTenThousandthPerValue".
        /// </summary>
        private IDoubleParameter m_tenThousandthPerValue;

        private IDoubleParameter m_peakAbsValue;
        private IDoubleParameter m_peakRelValue;

        /// <summary>
        /// Held as a double with range 1 to 2,000,000,000, while the target count below is an int.
        /// </summary>
        private IDoubleParameter m_measCycles;
        /// <summary>
        /// Integer count shown as "Counts" with the suffix "Points".
        /// </summary>
        private IIntParameter m_targetCounts;

        /// <summary>
        /// One list of doubles per trace, TRACE_NUM elements, each given an empty list in
        /// Initialization.
        /// </summary>
        private SAListParameterArray<double> m_traceArray;
        /// <summary>
        /// A single list, apart from the per-trace array.
        /// </summary>
        private IListParameter m_rfEnvelopeTrace;

        private IRelativeAmplitudeParameter m_xScalePerDiv;

        /// <summary>
        /// Visibility flags: the reference trace starts hidden, the Gaussian trace and traces 1 to
        /// 3 start shown.
        /// </summary>
        private IBooleanParameter m_refTraceVisible;
        private IBooleanParameter m_gaussTraceVisible;
        private IBooleanParameter m_trace1Visible;
        private IBooleanParameter m_trace2Visible;
        private IBooleanParameter m_trace3Visible; 

        #endregion 

        #region Constructors 
        public CCDFMeasStateFactory() 
            : base("CCDFMeasStateFactory") 
        { 
            // All setup runs here; no other method of the class creates the parameters.
            this.Initialization();
        } 
        #endregion 

        #region Methods
        #region private Methods

        /// <summary>
        /// Called only from the constructor; it creates every field the accessors return.
        /// </summary>
        private void Initialization()
        {
            ////parameters for the displayer            
            this.m_xScalePerDiv = new RelativeAmplitudeParameter();
            // Keys for every parameter come from CCDFMeasNameStrings, so these assignments and the
            // name strings must stay in step.
            this.m_xScalePerDiv.Key = CCDFMeasNameStrings.XScalePerDiv;
            this.m_xScalePerDiv.DisplayName = "X Sclale/Div";
            // Default 2.0 lies inside the 0.1 to 20 range set next; unlike the visibility flags,
            // Value is not assigned from the default here.
            this.m_xScalePerDiv.DefaultValue = 2.0;
            this.m_xScalePerDiv.MinValue = 0.1;
            this.m_xScalePerDiv.MaxValue = 20;
            this.m_xScalePerDiv.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;

            this.m_refTraceVisible = new BooleanParameter();
            this.m_refTraceVisible.Key = CCDFMeasNameStrings.RefTraceVisible;
            this.m_refTraceVisible.DefaultValue = false;
            // Value is copied from DefaultValue so each flag starts at its default; the four flags
            // below repeat this pattern.
            this.m_refTraceVisible.Value = m_refTraceVisible.DefaultValue;
            m_refTraceVisible.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
            this.m_gaussTraceVisible = new BooleanParameter();
            this.m_gaussTraceVisible.Key = CCDFMeasNameStrings.GaussTraceVisible;
            this.m_gaussTraceVisible.DefaultValue = true;
            this.m_gaussTraceVisible.Value = m_gaussTraceVisible.DefaultValue;
            m_gaussTraceVisible.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
            this.m_trace1Visible = new BooleanParameter();
            this.m_trace1Visible.Key = CCDFMeasNameStrings.Trace1Visible;
            this.m_trace1Visible.DefaultValue = true;
            this.m_trace1Visible.Value = m_trace1Visible.DefaultValue;
            m_trace1Visible.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
            this.m_trace2Visible = new BooleanParameter();
            this.m_trace2Visible.Key = CCDFMeasNameStrings.Trace2Visible;
            this.m_trace2Visible.DefaultValue = true;
            this.m_trace2Visible.Value = m_trace2Visible.DefaultValue;
            m_trace2Visible.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
            this.m_trace3Visible = new BooleanParameter();
            this.m_trace3Visible.Key = CCDFMeasNameStrings.Trace3Visible;
            this.m_trace3Visible.DefaultValue = true;
            this.m_trace3Visible.Value = m_trace3Visible.DefaultValue;
            m_trace3Visible.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;

            // Each result parameter enables NaN before taking NaN as its default, and is saved
            // with SaveRecallType.Trace rather than State; none is given a Value here.
            this.m_avgPowDbmValue = new AmplitudeParameter(); 
            this.m_avgPowDbmValue.Key = CCDFMeasNameStrings.AveragePowDbm;
            m_avgPowDbmValue.NanAllowed = true;
            m_avgPowDbmValue.DefaultValue = Double.NaN;
            m_avgPowDbmValue.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;

            this.m_avgPowDbmPercent = new DoubleParameter(); 
            this.m_avgPowDbmPercent.Key = CCDFMeasNameStrings.AveragePowPercent;
            m_avgPowDbmPercent.NanAllowed = true;
            m_avgPowDbmPercent.DefaultValue = Double.NaN;
            m_avgPowDbmPercent.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;

            this.m_oneHundredthPerValue = new DoubleParameter(); 
            this.m_oneHundredthPerValue.Key = CCDFMeasNameStrings.OneHundredthPerValue;
            m_oneHundredthPerValue.NanAllowed = true;
            m_oneHundredthPerValue.DefaultValue = Double.NaN;
            m_oneHundredthPerValue.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;

            this.m_onePerValue = new DoubleParameter(); 
            this.m_onePerValue.Key = CCDFMeasNameStrings.OnePerValue;
            m_onePerValue.NanAllowed = true;
            m_onePerValue.DefaultValue = Double.NaN;
            m_onePerValue.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;

            this.m_oneTenthPerValue = new DoubleParameter(); 
            this.m_oneTenthPerValue.Key = CCDFMeasNameStrings.OneTenthPerValue;
            m_oneTenthPerValue.NanAllowed = true;
            m_oneTenthPerValue.DefaultValue = Double.NaN;
            m_oneTenthPerValue.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;

            this.m_tenThousandthPerValue = new DoubleParameter(); 
            this.m_tenThousandthPerValue.Key = CCDFMeasNameStrings.TenThousandthPerValue;
            m_tenThousandthPerValue.NanAllowed = true;
            m_tenThousandthPerValue.DefaultValue = Double.NaN;
            m_tenThousandthPerValue.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;

            this.m_oneThousandthPerValue = new DoubleParameter(); 
            this.m_oneThousandthPerValue.Key = CCDFMeasNameStrings.OneThousandthPerValue;
            m_oneThousandthPerValue.NanAllowed = true;
            m_oneThousandthPerValue.DefaultValue = Double.NaN;
            m_oneThousandthPerValue.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;

            this.m_peakAbsValue = new DoubleParameter(); 
            this.m_peakAbsValue.Key = CCDFMeasNameStrings.PeakAbsValue;
            m_peakAbsValue.NanAllowed = true;
            m_peakAbsValue.DefaultValue = Double.NaN;
            m_peakAbsValue.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;

            this.m_peakRelValue = new DoubleParameter(); 
            this.m_peakRelValue.Key = CCDFMeasNameStrings.PeakRelValue;
            m_peakRelValue.NanAllowed = true;
            m_peakRelValue.DefaultValue = Double.NaN;
            m_peakRelValue.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;

            this.m_tenPerValue = new DoubleParameter();
            this.m_tenPerValue.Key = CCDFMeasNameStrings.TenPerValue;
            m_tenPerValue.NanAllowed = true;
            m_tenPerValue.DefaultValue = Double.NaN;
            m_tenPerValue.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;

            // The range 1000 to 2,000,000,000 fits in an int, whose maximum is 2,147,483,647, and
            // the default 100000 sits inside it.
            this.m_targetCounts = new IntParameter();
            m_targetCounts.Key = CCDFMeasNameStrings.TargetCounts ;
            this.m_targetCounts.DisplayName = "Counts";
            this.m_targetCounts.FormatString = "{0:A9}";
            this.m_targetCounts.FormattedValueSuffix = "Points";
            this.m_targetCounts.DefaultValue = 100000;
            this.m_targetCounts.Value = 100000;
            this.m_targetCounts.MinValue = 1000;
            this.m_targetCounts.MaxValue = 2000000000;
            // LinearSequenceProvider uses 1000 for steps and 100 for the Rpg provider.
            this.m_targetCounts.StepProvider = new LinearSequenceProvider(1000);
            this.m_targetCounts.RpgProvider = new LinearSequenceProvider(100);
            // Saved as State like the display settings, unlike the Trace-saved results.
            m_targetCounts.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;

            this.m_measCycles = new DoubleParameter(); 
            this.m_measCycles.Key = CCDFMeasNameStrings.MeasCycles; 
            this.m_measCycles.DisplayName = "Meas Cycles";
            this.m_measCycles.FormatString = "{0:A9}";
            // The only parameter in this factory that sets AllowReentrantCalls.
            this.m_measCycles.AllowReentrantCalls = true;
            this.m_measCycles.MinValue = 1;
            this.m_measCycles.MaxValue = 2000000000; 
            // The step sequence here is 100000, a hundred times the target count's step of 1000.
            this.m_measCycles.StepProvider = new LinearSequenceProvider(100000);
            this.m_measCycles.RpgProvider = new LinearSequenceProvider(100);
            m_measCycles.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;

            m_traceArray = new SAListParameterArray<double>();
            m_traceArray.Key = CCDFMeasNameStrings.TraceArray;
            // Size must be set to TRACE_NUM before the loop below indexes elements 0 to TRACE_NUM
            // - 1.
            m_traceArray.Size = FSPMeasurement.TRACE_NUM;
            m_traceArray.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Instrument;
            for (int i = 0; i < FSPMeasurement.TRACE_NUM; i++)
            {
                // Each element gets its own new empty array, so no trace starts with a null list
                // and no two elements share storage.
                this.m_traceArray[i].Value = new SAListValue<double>(new double[] {});
            }

            // Saved with SaveRecallType.Instrument like the trace array; no Value is assigned
            // here.
            this.m_rfEnvelopeTrace = new ListParameter();
            this.m_rfEnvelopeTrace.Key = CCDFMeasNameStrings.RfEnvelopeTrace;
            m_rfEnvelopeTrace.CustomerVisible = true;
            m_rfEnvelopeTrace.DisabledErrorMessage = "";
            m_rfEnvelopeTrace.DisplayName = "";
            m_rfEnvelopeTrace.FormatProvider = null;
            m_rfEnvelopeTrace.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Instrument;

        } 

        #endregion // Private Methods

        #endregion



        /// <summary>
        /// Each accessor returns the parameter object itself, not a copy of its value, so changes a
        /// caller makes act on this factory's parameter.
        /// </summary>
        public IAmplitudeParameter AveragePowerDbmValue
        {
            get
            {
                return this.m_avgPowDbmValue;
            }
        }

        public IDoubleParameter AveragePowerDbmPercent
        {
            get
            {
                return this.m_avgPowDbmPercent;
            }
        }

        public IDoubleParameter TenPercentValue
        {
            get
            {
                return this.m_tenPerValue;
            }
        }

        public IDoubleParameter OnePercentValue
        {
            get
            {
                return this.m_onePerValue;
            }
        }

        public IDoubleParameter OneTenthPercentValue
        {
            get
            {
                return this.m_oneTenthPerValue;
            }
        }

        /// <summary>
        /// Property names here say Hundred, Thousand and TenThousand, while the fields and keys say
        /// Hundredth, Thousandth and OneTenThousandth.
        /// </summary>
        public IDoubleParameter OneHundredPercentValue
        {
            get
            {
                return this.m_oneHundredthPerValue;
            }
        }

        public IDoubleParameter OneThousandPercentValue
        {
            get
            {
                return this.m_oneThousandthPerValue;
            }
        }

        public IDoubleParameter TenThousandPercentValue
        {
            get
            {
                return this.m_tenThousandthPerValue;
            }
        }

        /// <summary>
        /// Absolute and relative peak results are both plain doubles, not amplitude parameters.
        /// </summary>
        public IDoubleParameter PeakAbsValue
        {
            get
            {
                return this.m_peakAbsValue;
            }
        }

        public IDoubleParameter PeakRelValue
        {
            get
            {
                return this.m_peakRelValue;
            }
        }

        /// <summary>
        /// The only accessor typed as a concrete class rather than an interface.
        /// </summary>
        public SAListParameterArray<double> TraceArray
        {
            get
            {
                return this.m_traceArray;
            }
        }
    } 
} 
