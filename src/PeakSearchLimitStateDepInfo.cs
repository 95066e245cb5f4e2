using System;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.GPSA;
using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class PeakSearchLimitStateDepInfo : DataObjDepInfo
    {
        static private Type[] m_superiors = new Type[0];

        private IDoubleParameter m_peakSearchLimitLeft;
        private IDoubleParameter m_peakSearchLimitRight;
        private ITimeParameter m_sweepTime;
        private IBooleanParameter m_peakSearchLimitState;
        private IBooleanParameterArray m_fLineStateArray;
        private IBooleanParameterArray m_tLineStateArray;
        private IBooleanParameter m_zeroSpan;
        private IFrequencyParameter m_startFreq;
        private IFrequencyParameter m_stopFreq;

        private IFrequencyParameterArray m_fLinesArray;
        private ITimeParameterArray m_tLineArray;

        public PeakSearchLimitStateDepInfo(IDataDictionary dict) : base(dict.SafeGet(DisplayLinesNameStrings.PeakSearchLimitState) as IBooleanParameter, dict, m_superiors)
        {
            m_fLinesArray = _data.SafeGet<IFrequencyParameterArray>(DisplayLinesNameStrings.FrequencyLineArray);
            m_tLineArray = _data.SafeGet<ITimeParameterArray>(DisplayLinesNameStrings.TimeLineArray);
            m_peakSearchLimitState = _data.SafeGet<IBooleanParameter>(DisplayLinesNameStrings.PeakSearchLimitState);
            m_fLineStateArray = _data.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.FrequencyLineStateArray);
            m_tLineStateArray = _data.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.TimeLineStateArray);
            m_zeroSpan = _data.SafeGet<IBooleanParameter>("ZeroSpanBoolean");
            m_startFreq = _data.SafeGet<IFrequencyParameter>("Start Frequency UI");
            m_stopFreq = _data.SafeGet<IFrequencyParameter>("Stop Frequency UI");
            m_sweepTime = _data.SafeGet<ITimeParameter>("Sweep Time");
            m_peakSearchLimitLeft = _data.SafeGet<IDoubleParameter>(DisplayLinesNameStrings.PeakSearchLimitLeft);
            m_peakSearchLimitRight = _data.SafeGet<IDoubleParameter>(DisplayLinesNameStrings.PeakSearchLimitRight);
        }

        public override void FirstChange()
        {
            base.FirstChange();

            if (m_peakSearchLimitState.Value == true)
            {
                if (m_zeroSpan.Value == true)
                {
                    m_peakSearchLimitLeft.Value = 0.0;
                    m_peakSearchLimitRight.Value = m_sweepTime.Value;

                    m_tLineArray[0].Value = m_peakSearchLimitLeft.Value;
                    m_tLineArray[1].Value = m_peakSearchLimitRight.Value;

                    // The state is true inside this branch, so both lines are turned on.
                    m_tLineStateArray[0].Value = m_peakSearchLimitState.Value;
                    m_tLineStateArray[1].Value = m_peakSearchLimitState.Value;
                }
                else
                {
                    m_peakSearchLimitLeft.Value = m_startFreq.Value;
                    m_peakSearchLimitRight.Value = m_stopFreq.Value;

                    m_fLinesArray[0].Value = m_peakSearchLimitLeft.Value;
                    m_fLinesArray[1].Value = m_peakSearchLimitRight.Value;

                    m_fLineStateArray[0].Value = m_peakSearchLimitState.Value;
                    m_fLineStateArray[1].Value = m_peakSearchLimitState.Value;
                }
            }
        }
    }
}
