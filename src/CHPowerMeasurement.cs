/*
 * Computes channel power and power spectral density from trace A and writes them to two result
 * parameters in the measurement's data dictionary. Calculate reads the center, span, channel
 * bandwidth, resolution bandwidth, filter shape and sweep type. It loads them into a
 * ChannelPowerEngine together with a noise bandwidth ratio, executes the engine and copies its two
 * outputs. The ratio comes from fixed factors for FFT sweeps and from platform lookup tables
 * otherwise. Those tables are loaded at the start of each Calculate, so swept lookups in
 * GetNoiseBwRatio need a prior Calculate.
 */
using System;
using System.Collections;
using Agilent.SA.FSP;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.MAC;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Implementation of Channel Power measurement for FSP.
    /// </summary>
    public class CHPowerMeasurement : IDisposable
    {
        private FSPApplication m_thisApp;
        private ChannelPowerEngine m_chpEngine;
        private FSPTraceDataAdapter m_traceDataAdapter;
        private IDataDictionary m_data;
        protected Hashtable m_platformDB;
        protected Hashtable m_gaussianNoiseBwTable;
        protected Hashtable m_flattopNoiseBwTable;
        /// <summary>
        /// Returned when a swept RBW has no entry in its table.
        /// </summary>
        protected const double NoiseBW_Factor_Default = 1.06;
        /// <summary>
        /// FFT ratios depend only on the filter shape: flattop uses 1.013 and any other shape
        /// 1.0559, whatever the RBW.
        /// </summary>
        protected const double FFT_NormFactor_Guassian = 1.0559;
        protected const double FFT_NormFactor_Flattop = 1.013;

        private double[] m_dataTrace;
        protected IDoubleParameter m_chpResult; 
        protected IDoubleParameter m_psdResult;

        public double[] DataTrace
        {
            get { return m_dataTrace; }
        }

        public IDoubleParameter ChannelPowerResult
        {
            get { return m_chpResult; }
        }

        public IDoubleParameter PSDResult
        {
            get { return m_psdResult; }
        }

        public CHPowerMeasurement(FSPTraceDataAdapter traceDataAdapter, FSPApplication thisApp)
        {
            m_thisApp = thisApp;
            m_data = m_thisApp.FSPMeasInstance.DataDictionary;
            m_traceDataAdapter = traceDataAdapter;

            // Created once per object and reused by every Calculate until Dispose.
            m_chpEngine = new ChannelPowerEngine();
            m_chpEngine.AddParentArrayManagerObserver(m_thisApp.FSPMeasInstance.ArrayManagerObserver);
            m_chpResult = m_data.SafeGet<IDoubleParameter>("ChannelPowerResult");
            m_psdResult = m_data.SafeGet<IDoubleParameter>("PowerSpecralDensityResult");
        }

        /// <summary>
        /// A second call does nothing because the engine field is cleared; a Calculate after
        /// Dispose fails on the null engine.
        /// </summary>
        public void Dispose()
        {
            if (m_chpEngine != null)
            {
                m_chpEngine.Dispose();
                m_chpEngine = null;
            }
        }

        public void Calculate()
        {
            // Read again on every call, so table changes in the platform database take effect on
            // the next calculation.
            m_platformDB = (Hashtable)m_data["PlatformDatabase"];
            m_gaussianNoiseBwTable = (Hashtable)m_platformDB["RbwGaussianNoiseBwFactor"];
            m_flattopNoiseBwTable = (Hashtable)m_platformDB["RbwFlattopNoiseBwRatio"];

            double centerFrequency = ((IFrequencyParameter)m_data["Center Frequency UI"]).Value;
            double span = ((IFrequencyParameter)m_thisApp.FSPMeasInstance.SpanUI.Span).Value;
            m_chpEngine.TraceStartFrequency = centerFrequency - (span / 2.0);
            m_chpEngine.TraceStopFrequency = centerFrequency + (span / 2.0);
            m_chpEngine.IbwCenterFrequency = centerFrequency;

            IFrequencyParameter acpChannelBandwidth = (IFrequencyParameter)m_data[FSPNameStrings.FSPAcpChannelBandwidth];
            m_chpEngine.IntegrationBW = acpChannelBandwidth.Value;
            // The integration and PSD bandwidths both take the same channel bandwidth value.
            m_chpEngine.PsdBW = acpChannelBandwidth.Value;

            m_dataTrace = m_traceDataAdapter.GetTraceData(FSPTraceMapping.TraceA);
            m_chpEngine.TraceData = m_dataTrace;

            FilterType rbwShape = (FilterType)m_data.SafeGet<IEnumParameter>("Resolution Bandwidth Shape").Value;
            double rbw = m_data.SafeGet<IFrequencyParameter>("Resolution Band Width").Value;

            AcquisitionTech acquisitionTech = (AcquisitionTech)m_data.SafeGet<IEnumParameter>("MeasSweepTypeUI").Value;
            double noiseBWRatio = GetNoiseBwRatio(rbwShape, rbw, acquisitionTech);

            m_chpEngine.ResolutionBW = rbw;
            m_chpEngine.NoiseBW = noiseBWRatio;
            
            m_chpEngine.Execute();
            m_chpResult.Value = m_chpEngine.ChannelPower;
            m_psdResult.Value = m_chpEngine.PowerSpectralDensity;
        }


        protected double GetNoiseBwRatio(FilterType rbwShape,double rbw, AcquisitionTech sweepType)
        {
            double bw;

            if (sweepType == AcquisitionTech.Fft)
            {
                if (rbwShape == FilterType.Flattop)
                {
                    bw = FFT_NormFactor_Flattop;
                }
                else
                {
                    bw = FFT_NormFactor_Guassian;
                }
            }
            else
            {
                if (rbwShape == FilterType.Flattop)
                {
                    bw = GetNbwRatioFromTable(m_flattopNoiseBwTable, rbw);
                }
                else
                {
                    bw = GetNbwRatioFromTable(m_gaussianNoiseBwTable, rbw);
                }
            }

            return bw;
        }

        /// <summary>
        /// Lookup is exact: Hashtable compares keys with Equals, so only a double key with the very
        /// same value matches, e.g. a 1000 Hz RBW stored under an int key is not found and yields
        /// 1.06.
        /// </summary>
        private double GetNbwRatioFromTable(Hashtable noiseBwTable, double rbw)
        {
            if (noiseBwTable.Contains(rbw))
                return (double)noiseBwTable[rbw];
            else
                return NoiseBW_Factor_Default;
        }

    }
}
