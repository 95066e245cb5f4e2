/*
 * Gathers CCDF power results from an FSP IQ MAC supplied by the caller. The constructor takes the
 * measurement's data dictionary from the application, binds the result parameters and the
 * platform's noise-bandwidth tables, and links a private array-manager observer beneath the
 * caller's one. Calculate copies the MAC's average and relative peak power into the dictionary and
 * into the application's CCDFMeasSF parameters, derives absolute peak and crest factor, and
 * returns the subset selected by the category. GetTrace copies the raw IQ samples while holding
 * the engine lock. Dispose releases the MAC, so it has to come after the last GetTrace or
 * Calculate.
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
    /// This is the class for FSP CCDF measurement
    /// </summary>
    public class CCDFMeasurement : IDisposable
    {
        #region Constructors
        /// <summary>
        /// Constructor for CCDFMeasurement class
        /// </summary>
        /// <param name="traceDataAdapter">Trace data adapter</param>
        /// <param name="thisApp">FSP Application</param>
        /// <param name="parentArrManObserver">Array Manager observer</param>
        /// <param name="fspIqMac">FSP IQ MAC</param>
        public CCDFMeasurement(FSPTraceDataAdapter traceDataAdapter, FSPApplication thisApp, ArrayManagerObserver parentArrManObserver, FSPIqMac fspIqMac)
        {
            // The data dictionary comes from the application's FSP measurement instance, and every
            // parameter bound below is looked up in it.
            m_thisApp = thisApp;
            m_data = m_thisApp.FSPMeasInstance.DataDictionary;
            m_traceDataAdapter = traceDataAdapter;
            m_fspIqMac = fspIqMac;
            // Each measurement gets its own observer, linked beneath the caller's one;
            // AllocSegment and AddParentArrayManagerObserver both act on this private observer.
            m_arrManObserver = new ArrayManagerObserver();
            m_arrManObserver.AllocateArraySegments += new EventHandler(OnAllocateArraySegments);
            m_arrManObserver.AddParentArrayManagerObserver(parentArrManObserver);

            // The explicit casts throw if an entry is not a Hashtable; a missing noise-bandwidth
            // table leaves a null field, which fails only later, when GetNbwRatioFromTable calls
            // Contains on it.
            m_platformDB = (Hashtable)m_data["PlatformDatabase"];
            m_gaussianNoiseBwTable = (Hashtable)m_platformDB["RbwGaussianNoiseBwFactor"];
            m_flattopNoiseBwTable = (Hashtable)m_platformDB["RbwFlattopNoiseBwRatio"];

            // Result parameters are resolved by name once here, so Calculate can write to them
            // without further dictionary lookups.
            m_traceArray = m_data.SafeGet<SAListParameterArray<double>>(CCDFMeasNameStrings.TraceArray);
            m_avgPowDbmValue = m_data.SafeGet<IAmplitudeParameter>(CCDFMeasNameStrings.AveragePowDbm);
            m_avgPowDbmPercent = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.AveragePowPercent);
            m_tenPerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.TenPerValue);
            m_oneHundredthPerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.OneHundredthPerValue);
            m_onePerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.OnePerValue);
            m_oneTenthPerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.OneTenthPerValue);
            m_tenThousandthPerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.TenThousandthPerValue);
            m_oneThousandthPerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.OneThousandthPerValue);
            m_peakAbsValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.PeakAbsValue);
            m_peakRelValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.PeakRelValue);
        }
        #endregion

        #region member variables
        private FSPApplication m_thisApp;
        /// <summary>
        /// Supplies the average power, relative peak power and raw IQ samples read by Calculate and
        /// GetTrace; Dispose releases it.
        /// </summary>
        private FSPIqMac m_fspIqMac;
        private FSPTraceDataAdapter m_traceDataAdapter;
        private IDataDictionary m_data;
        private ArrayManagerObserver m_arrManObserver;

        // Platform Database
        protected Hashtable m_platformDB;
        protected Hashtable m_gaussianNoiseBwTable;
        protected Hashtable m_flattopNoiseBwTable;

        //Noise BW
        protected const double NoiseBW_Factor_Default = 1.06;
        /// <summary>
        /// Fixed noise-bandwidth ratios used for MerSweep acquisition, chosen by filter shape;
        /// swept acquisition uses the platform tables instead and falls back to
        /// NoiseBW_Factor_Default.
        /// </summary>
        protected const double FFT_NormFactor_Guassian = 1.0559;
        protected const double FFT_NormFactor_Flattop = 1.013;
        public const int ACQ_POINTS_MEM_LIMIT = 2097152;

        private SAListParameterArray<double> m_traceArray;
        private IAmplitudeParameter m_avgPowDbmValue;
        private IDoubleParameter m_avgPowDbmPercent;
        private IDoubleParameter m_oneHundredthPerValue;
        private IDoubleParameter m_onePerValue;
        private IDoubleParameter m_oneTenthPerValue;
        private IDoubleParameter m_tenThousandthPerValue;
        private IDoubleParameter m_oneThousandthPerValue;
        private IDoubleParameter m_peakAbsValue;
        private IDoubleParameter m_peakRelValue;
        private IDoubleParameter m_tenPerValue;
        #endregion

        #region Public methods
        /// <summary>
        /// Disposed the MAC objects
        /// </summary>
        public void Dispose()
        {
            // Nulling the reference makes a second Dispose a no-op; the MAC passed to the
            // constructor is released here, so no other holder may keep using it afterwards.
            if (m_fspIqMac != null)
            {
                m_fspIqMac.Dispose();
                m_fspIqMac = null;
            }
        }

        /// <summary>
        /// To get the trace for CCDF measurement
        /// </summary>
        /// <returns>trace</returns>
        public double[] GetTrace()
        {
            double[] trace = new double[1];
            // The copy runs while holding the engine object's monitor, so it does not interleave
            // with other code that locks the same engine; each sample is cast to double into a
            // fresh array sized to RawIQData.
            lock (m_fspIqMac.FspIqMacEngine)
            {
                trace = new double[m_fspIqMac.RawIQData.Length];
                for (int i = 0; i < m_fspIqMac.RawIQData.Length; i++)
                {
                    trace[i] = (double)m_fspIqMac.RawIQData[i];
                }
            }
            return trace;
        }

        /// <summary>
        /// Call the CCDF calculations
        /// </summary>
        /// <param name="resType">what result is needed</param>
        /// <returns>value for the given result type</returns>
        public double[] Calculate(SACCDFResultCategory resType)
        {
            // Chained assignment stores each MAC value in both the dictionary parameter and the
            // matching CCDFMeasSF parameter, so both sets are refreshed on every call, whatever
            // resType is.
            m_avgPowDbmValue.Value = m_thisApp.CCDFMeasSF.AveragePowerDbmValue.Value = m_fspIqMac.AveragePower;
            m_peakRelValue.Value = m_thisApp.CCDFMeasSF.PeakRelValue.Value = m_fspIqMac.PeakResPower;
            // Absolute peak is the relative peak added to the average; for example, an average of
            // -20 and a relative peak of 8 give an absolute peak of -12.
            m_peakAbsValue.Value = m_thisApp.CCDFMeasSF.PeakAbsValue.Value = m_fspIqMac.PeakResPower + m_fspIqMac.AveragePower;

            switch (resType)
            {
                case SACCDFResultCategory.MEAN: return new double[1] { m_avgPowDbmValue.Value };
                case SACCDFResultCategory.PEAK: return new double[] { m_peakAbsValue.Value };
                // Crest factor is absolute peak minus mean, which gives back the relative peak:
                // with the numbers above, -12 - (-20) = 8.
                case SACCDFResultCategory.CFACtor: return new double[] { m_peakAbsValue.Value - m_avgPowDbmValue.Value };
                case SACCDFResultCategory.ALL: return new double[] { m_avgPowDbmValue.Value, m_peakAbsValue.Value, m_peakAbsValue.Value - m_avgPowDbmValue.Value };
            }
            // ALL, and any category not matched above, yields three values in the order mean,
            // peak, crest factor.
            return new double[] { m_avgPowDbmValue.Value, m_peakAbsValue.Value, m_peakAbsValue.Value - m_avgPowDbmValue.Value };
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

            // MerSweep uses a fixed ratio per filter shape, whatever the rbw; every other
            // acquisition type is treated as swept and looks the rbw up in the table for its
            // shape.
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
            // The lookup needs an exact key match with the boxed double, so an rbw of 1e6 finds
            // only an entry keyed exactly 1e6; any other value falls back to 1.06.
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
            // Delegates to the private observer created in the constructor, the one linked beneath
            // the caller's observer.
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
