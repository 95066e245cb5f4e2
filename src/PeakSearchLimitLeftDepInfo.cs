/*
 * When the left peak-search limit first changes, its value is pushed to element 0 of a display
 * line array. In zero span that is the time line array; otherwise it is the frequency line array.
 * PeakSearchLimitStateDepInfo is its superior. FreqLineArrayDepInfo and TimeLineArrayDepInfo do
 * the reverse copy, from lines to limits.
 */
using System;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class PeakSearchLimitLeftDepInfo : DataObjDepInfo
    {
        static private Type[] m_superiors = new Type[]
            {
                typeof(PeakSearchLimitStateDepInfo)
            };


        public PeakSearchLimitLeftDepInfo(IDataDictionary dict)
            : base(dict.SafeGet(DisplayLinesNameStrings.PeakSearchLimitLeft) as IDoubleParameter, dict, m_superiors)
        {
            m_fLinesArray = _data.SafeGet<IFrequencyParameterArray>(DisplayLinesNameStrings.FrequencyLineArray);
            m_tLineArray = _data.SafeGet<ITimeParameterArray>(DisplayLinesNameStrings.TimeLineArray);
            // This is the same parameter the base was built with, fetched again with its double
            // type.
            m_peakSearchLimitLeft = _data.SafeGet<IDoubleParameter>(DisplayLinesNameStrings.PeakSearchLimitLeft);
            m_zeroSpan = _data.SafeGet<IBooleanParameter>("ZeroSpanBoolean");
        }

        public override void FirstChange()
        {
            base.FirstChange();
            if (m_zeroSpan.Value == true)
                m_tLineArray[0].Value = m_peakSearchLimitLeft.Value;
            else
                m_fLinesArray[0].Value = m_peakSearchLimitLeft.Value;
        }

        private IFrequencyParameterArray m_fLinesArray;
        private ITimeParameterArray m_tLineArray;
        private IDoubleParameter m_peakSearchLimitLeft;
        private IBooleanParameter m_zeroSpan;
    }
}
