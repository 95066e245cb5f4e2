/*
 * Computes occupied bandwidth from trace A of the FSP measurement and publishes the results. The
 * constructor binds result and setting parameters from the measurement's data dictionary, reads
 * the platform noise-bandwidth tables, and builds an Obw MAC with its calculation engine. Both are
 * registered under a private array-manager observer that is itself linked beneath the caller's.
 * Each Calculate copies trace A through the adapter, trims it to the sweep-point count, and loads
 * the engine with frequency range, percentage power, x dB, noise bandwidth and averaging settings.
 * It then runs CalcObw and writes results, pass/fail status and two frequency display lines.
 * Dispose releases the MAC and must follow the last Calculate.
 */
using System;
using System.Collections;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Agilent.SA.MAC;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Agilent.Common.MemoryManager;
using Agilent.SA.GPSA;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.FSP;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// This is the class for OBW measurements in FSP measurement
    /// it is used to abstract code from the FSPMeasurement class
    /// </summary>
    public class OBWidthMeasurement : IDisposable
    {
        #region constructors
        /// <summary>
        /// Constructor for OBWidthMeasurement class
        /// </summary>
        /// <param name="traceDataAdapter">trace data adapter</param>
        /// <param name="thisApp">FSP Application</param>
        /// <param name="parentArrManObserver">Array Manager observer</param>
        public OBWidthMeasurement(FSPTraceDataAdapter traceDataAdapter, FSPApplication thisApp, ArrayManagerObserver parentArrManObserver)
        {
            m_thisApp = thisApp;
            m_data = m_thisApp.FSPMeasInstance.DataDictionary;
            m_traceDataAdapter = traceDataAdapter;

            // Platform Database
            m_platformDB = (Hashtable)m_data["PlatformDatabase"];
            // The noise-bandwidth tables are read once here and reused by every Calculate through
            // GetNoiseBwRatio.
            m_gaussianNoiseBwTable = (Hashtable)m_platformDB["RbwGaussianNoiseBwFactor"];
            m_flattopNoiseBwTable = (Hashtable)m_platformDB["RbwFlattopNoiseBwRatio"];

            // The observer must exist before the Obw MAC and its engine are built, since both are
            // registered beneath it, giving the chain caller's observer, then this observer, then
            // MAC and engine.
            m_arrManObserver = new ArrayManagerObserver();
            m_arrManObserver.AllocateArraySegments += new EventHandler(OnAllocateArraySegments);
            m_arrManObserver.AddParentArrayManagerObserver(parentArrManObserver);

            m_obwMac = new Obw();
            m_obwMac.AddParentArrayManagerObserver(m_arrManObserver);

            // The engine created here receives every input Calculate sets and produces every
            // result Calculate publishes.
            m_obwMac.OBWEngine = new OccupiedBWCalcEngine();
            m_obwMac.OBWEngine.AddParentArrayManagerObserver(m_arrManObserver);

            m_averageState = m_thisApp.FSPMeasInstance.AverageState;

            // OBW results object
            m_obwResult = m_data.SafeGet<IFrequencyParameter>(OBWMeasNameStrings.OccupiedBWResult);
            m_totalPowerResult = m_data.SafeGet<IAmplitudeParameter>(OBWMeasNameStrings.TotalPowerResult);
            m_freqErrorResult = m_data.SafeGet<IFrequencyParameter>(OBWMeasNameStrings.TransmitFrequencyErrorResult);
            m_xDBBandwidthResult = m_data.SafeGet<IFrequencyParameter>(OBWMeasNameStrings.XdbBandwidthResult);
            m_centerOfOBWRange = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.CenterOfOBWRange);

            // ActivatePassFail gates the limit test in Calculate, and PassFailStatus receives its
            // outcome.
            m_activatePassFail = m_data.SafeGet<IBooleanParameter>(OBWMeasNameStrings.ActivatePassFail);
            m_passFailStatus = m_data.SafeGet<IBooleanParameter>(OBWMeasNameStrings.PassFailStatus);            

            m_OBWPercentPwr = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.PercentagePwr);
            m_xDB = m_data.SafeGet<IRelativeAmplitudeParameter>(OBWMeasNameStrings.Xdb);
            // Upper limit that the computed occupied bandwidth is compared against while pass/fail
            // is active.
            m_OBWLimit = m_data.SafeGet<IFrequencyParameter>(OBWMeasNameStrings.OBWLimit);
        }
        #endregion

        #region member variables
        private FSPApplication m_thisApp;
        private Obw m_obwMac;
        private FSPTraceDataAdapter m_traceDataAdapter;
        private IDataDictionary m_data;

        // Platform Database
        protected Hashtable m_platformDB;
        protected Hashtable m_gaussianNoiseBwTable;
        protected Hashtable m_flattopNoiseBwTable;

        //Noise BW
        protected const double NoiseBW_Factor_Default = 1.06;
        protected const double FFT_NormFactor_Guassian = 1.0559;
        protected const double FFT_NormFactor_Flattop = 1.013;

        private ArrayManagerObserver m_arrManObserver; // Aggregation
        
        private IDoubleParameter m_OBWPercentPwr;
        private IRelativeAmplitudeParameter m_xDB;
        private IFrequencyParameter m_obwResult;
        private IFrequencyParameter m_OBWLimit;
        private IAmplitudeParameter m_totalPowerResult;
        private IFrequencyParameter m_freqErrorResult;
        private IFrequencyParameter m_xDBBandwidthResult;
        private IDoubleParameter m_centerOfOBWRange;
        private IBooleanParameter m_activatePassFail;
        private IBooleanParameter m_passFailStatus;
        private IBooleanParameter m_averageState;

        /// <summary>
        /// Holds the full trace A copy from the latest Calculate, before any trimming to the
        /// sweep-point count; it is null until Calculate first runs.
        /// </summary>
        private double[] m_dataTrace;
        #endregion

        #region properties
        public IFrequencyParameter ObwResult
        {
            get
            {
                return m_obwResult;
            }
        }

        public IAmplitudeParameter TotalPowerResult
        {
            get
            {
                return m_totalPowerResult;
            }
        }

        public IDoubleParameter CenterOfOBWRange
        {
            get
            {
                return m_centerOfOBWRange;
            }
        }

        /// <summary>
        /// Exposes the untrimmed trace from the latest Calculate, which can be longer than the data
        /// the engine used.
        /// </summary>
        public double[] DataTrace
        {
            get { return m_dataTrace; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Disposed the MAC objects
        /// </summary>
        public void Dispose()
        {
            // Nulling the MAC makes repeated Dispose calls harmless; Calculate must not run
            // afterwards, since it reads the MAC's engine.
            if (m_obwMac != null)
            {
                m_obwMac.Dispose();
                m_obwMac = null;
            }
        }

        /// <summary>
        /// Calls the function to calculate the OBW
        /// </summary>
        public void Calculate()
        {
            // Always get trace A for OBW calculations. This allows OBW to remain valid
            // when trace selector is switched back and forth between A and C.
            m_dataTrace = m_traceDataAdapter.GetTraceData(FSPTraceMapping.TraceA);
            // The sweep-point count caps how much of the trace is fed to the engine.
            int sweepPoints = m_thisApp.FSPMeasInstance.SweepTimePtsUI.SweepPoints.Value;
            double centerFreq, span;
            FilterType fftMode;
            double rbw, noiseBwRatio, noiseBW;
            AcquisitionTech acqType;

            // A trace shorter than the sweep-point count is assigned whole; otherwise only its
            // first sweepPoints values are copied into a new array. For example, a 1001-point
            // trace with 501 sweep points passes indices 0 to 500, and equal lengths produce a
            // full-length copy.
            if (sweepPoints > m_dataTrace.Length)
            {
                m_obwMac.OBWEngine.TraceData = m_dataTrace;
            }
            else
            {
                double[] newData = new double[sweepPoints];
                for (int i = 0; i < sweepPoints; ++i)
                {
                    newData[i] = m_dataTrace[i];
                }
                m_obwMac.OBWEngine.TraceData = newData;
            }
            centerFreq = ((IFrequencyParameter)m_data["Center Frequency UI"]).Value;
            span = m_thisApp.FSPMeasInstance.SpanUI.Span.Value;
            // The trace is taken to cover center ± span/2; for example, a 1 GHz center and 20 MHz
            // span set a start of 990 MHz and a stop of 1010 MHz.
            m_obwMac.OBWEngine.TraceStartFrequency = centerFreq - span / 2.0;
            m_obwMac.OBWEngine.TraceStopFrequency = centerFreq + span / 2.0;
            // Percentage power and x dB are read from the dictionary again on each call, so a
            // change made since the constructor ran is picked up.
            m_obwMac.OBWEngine.OBWPercentagePwr = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.PercentagePwr).Value;
            m_obwMac.OBWEngine.Xdb = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.Xdb).Value;
            fftMode = (FilterType)m_data.SafeGet<IEnumParameter>("Resolution Bandwidth Shape").Value;
            rbw = m_data.SafeGet<IFrequencyParameter>("Resolution Band Width").Value;
            acqType = (AcquisitionTech)m_data.SafeGet<IEnumParameter>("MeasSweepTypeUI").Value;
            // Noise bandwidth is the ratio times rbw; for example, a swept Gaussian rbw of 100 kHz
            // that is absent from the table gives 1.06 × 100 kHz = 106 kHz.
            noiseBwRatio = GetNoiseBwRatio(fftMode, rbw, acqType);
            noiseBW = noiseBwRatio * rbw;
            m_obwMac.OBWEngine.NoiseBW = noiseBW;
            m_obwMac.OBWEngine.AverageStateOn = m_data.SafeGet<IBooleanParameter>("Average State").Value;
            // Only the first trace's type is consulted; a type outside these four leaves the MAC's
            // AverageType at its value from before this call, and that value is still copied to
            // the engine.
            switch ((TraceType)m_data.SafeGet<IEnumParameterArray>("Trace Type")[0].Value)
            {
                case TraceType.Clear_Write:
                    m_obwMac.AverageType = OccupiedBWCalcEngine.AverageTypeSelection.NONE;
                    break;
                case TraceType.Average:
                    m_obwMac.AverageType = OccupiedBWCalcEngine.AverageTypeSelection.RMS;
                    break;
                case TraceType.Max_Hold:
                    m_obwMac.AverageType = OccupiedBWCalcEngine.AverageTypeSelection.MAX;
                    break;
                case TraceType.Min_Hold:
                    m_obwMac.AverageType = OccupiedBWCalcEngine.AverageTypeSelection.MIN;
                    break;
            }
            m_obwMac.OBWEngine.AverageType = m_obwMac.AverageType;
            m_obwMac.OBWEngine.AverageCount = m_data.SafeGet<IIntParameter>("Average Counter").Value;
            // CalcObw has to run after all the inputs above are set, because every result read
            // below comes from the engine's state after this call.
            m_obwMac.OBWEngine.CalcObw();

            // Passes when the bandwidth is within the limit or pass/fail is off, and equality
            // counts as a pass. With a 2 MHz limit, 1.8 MHz passes, while 2.1 MHz fails only while
            // ActivatePassFail is true.
            if (m_obwMac.OBWEngine.OccupiedBW <= m_OBWLimit.Value || !m_activatePassFail.Value)
            {
                m_passFailStatus.Value = true;
            }
            else
            {
                m_passFailStatus.Value = false;
            }

            // populate the UI Passfail IBooleanParameter ("calculate climits fail")  for OBW measurement, when pass=false, fail=true
            IBooleanParameter uipassfail = m_data["Calculate Climits Fail"] as IBooleanParameter;
            // The as-cast yields null when the entry is not an IBooleanParameter, and the UI flag
            // is then left untouched; otherwise it receives the inverse of the status, so true
            // means fail.
            if ( uipassfail != null)
            {
                uipassfail.Value = !m_passFailStatus.Value;                    
            }

            m_obwResult.Value = m_obwMac.OBWEngine.OccupiedBW;
            m_totalPowerResult.Value = m_obwMac.OBWEngine.TotalPower;

            m_freqErrorResult.Value = m_obwMac.OBWEngine.TransmitFreqError;
            m_xDBBandwidthResult.Value = m_obwMac.OBWEngine.XdbBandwidth;
            m_centerOfOBWRange.Value = m_obwMac.OBWEngine.CenterOfOBWRange;
            
            // The engine's percentage after CalcObw is written back to the parameter.
            m_OBWPercentPwr.Value = m_obwMac.OBWEngine.OBWPercentagePwr;
            IFrequencyParameterArray markerValues = m_thisApp.FSPMeasInstance.DataDictionary.SafeGet<IFrequencyParameterArray>(DisplayLinesNameStrings.FrequencyLineArray);
            IBooleanParameterArray lineStatusValues = m_thisApp.FSPMeasInstance.DataDictionary.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.FrequencyLineStateArray);
            // Two frequency display lines are switched on and placed symmetrically about the
            // display center, not about CenterOfOBWRange; for example, a 1 GHz center and a 10 MHz
            // OBW put them at 995 MHz and 1005 MHz.
            lineStatusValues[0].Value = true;
            lineStatusValues[1].Value = true;
            markerValues[0].Value = centerFreq - m_obwResult.Value / 2.0;
            markerValues[1].Value = centerFreq + m_obwResult.Value / 2.0;
        }

        /// <summary>
        /// Gets the Noise Bandwidth Ratio
        /// </summary>
        /// <param name="rbwShape">FFT or SWEPT</param>
        /// <param name="rbw">Resolution Band Width</param>
        /// <param name="sweepType">Real, MERFAST, MER</param>
        /// <returns>the NoiseBandWidthRatio</returns>
        protected double GetNoiseBwRatio(FilterType rbwShape, double rbw, AcquisitionTech sweepType)
        {
            double noiseBwRatio;

            // Under MerSweep, Flattop maps to 1.013 and every other shape to 1.0559, so the rbw
            // argument matters only for swept acquisition.
            if (sweepType == AcquisitionTech.MerSweep)
            {
                if (rbwShape == FilterType.Flattop)
                {
                    noiseBwRatio = FFT_NormFactor_Flattop;
                }
                else
                {
                    noiseBwRatio = FFT_NormFactor_Guassian;
                }
            }
            else // SWEPT
            {
                if (rbwShape == FilterType.Flattop)
                {
                    noiseBwRatio = GetNbwRatioFromTable(m_flattopNoiseBwTable, rbw);
                }
                else
                {
                    noiseBwRatio = GetNbwRatioFromTable(m_gaussianNoiseBwTable, rbw);
                }
            }
            return noiseBwRatio;
        }

        private double GetNbwRatioFromTable(Hashtable noiseBwTable, double rbw)
        {
            // An rbw that is not present as an exact key returns the default of 1.06, and a null
            // table throws here.
            if (noiseBwTable.Contains(rbw))
            {
                return (double)noiseBwTable[rbw];
            }
            else
            {
                return NoiseBW_Factor_Default;
            }
        }

        /// <summary>
        /// Handler for array segment allocation; does nothing by default
        /// </summary>
        /// <param name="sender">the ArrayManagerObserver sending the notify()</param>
        /// <param name="args">arguments for the notify()</param>
        protected virtual void OnAllocateArraySegments(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Used to allocate segments for AfterMath block.
        /// </summary>
        /// <typeparam name="T">The type of element contained in the segment</typeparam>
        /// <param name="segmentToAllocate">The segment that is to be allocated</param>
        /// <param name="maxLength">The maximum length that the segment could ever have</param>
        /// <returns>The allocated segment</returns>
        protected ArraySegmentEx<T> AllocSegment<T>(ArraySegmentEx<T> segmentToAllocate, int maxLength)
        {
            // Segments come from the private observer, the same one the Obw MAC and its engine are
            // registered under.
            return m_arrManObserver.AllocSegment<T>(segmentToAllocate, maxLength);
        }

        /// <summary>
        /// Adds the specified array manager observer to the parent list
        /// </summary>
        /// <param name="parentArrManObserver">Specified "parent" ArrayManagerObserver</param>
        public void AddParentArrayManagerObserver(IArrayManagerObserver parentArrManObserver)
        {
            m_arrManObserver.AddParentArrayManagerObserver(parentArrManObserver);
        }
        #endregion
    }
}
