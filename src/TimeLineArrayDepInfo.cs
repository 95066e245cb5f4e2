/*
 * When the time line array first changes in zero span, its first two elements become the left and
 * right peak-search limits. Outside zero span it does nothing, and FreqLineArrayDepInfo sets the
 * limits from the frequency lines. PeakSearchLimitLeftDepInfo and PeakSearchLimitRightDepInfo copy
 * the limits back into these two elements.
 */
using System;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class TimeLineArrayDepInfo : ParameterArrayDepInfo
    {
        static private Type[] m_superiors = new Type[]
            {
                
            };

        public TimeLineArrayDepInfo(IDataDictionary dict)
            : base(dict.SafeGet(DisplayLinesNameStrings.TimeLineArray) as ITimeParameterArray, dict, m_superiors)
        {
            // This is the same array the base was given, fetched again with its time type.
            m_tLineArray = _data.SafeGet<ITimeParameterArray>(DisplayLinesNameStrings.TimeLineArray);
            m_peakSearchLimitLeft = _data.SafeGet<IDoubleParameter>(DisplayLinesNameStrings.PeakSearchLimitLeft);
            m_peakSearchLimitRight = _data.SafeGet<IDoubleParameter>(DisplayLinesNameStrings.PeakSearchLimitRight);
            m_zeroSpan = _data.SafeGet<IBooleanParameter>("ZeroSpanBoolean");
        }

        public override void FirstChange()
        {
            base.FirstChange();

            // For example, in zero span with lines at 0.001 and 0.004, left becomes 0.001 and
            // right 0.004. When zero span is false, the limits are untouched.
            if (m_zeroSpan.Value == true)
            {
                m_peakSearchLimitLeft.Value = this.m_tLineArray[0].Value;
                m_peakSearchLimitRight.Value = this.m_tLineArray[1].Value;
            }
                
        }
       
        private ITimeParameterArray m_tLineArray;
        private IDoubleParameter m_peakSearchLimitLeft;
        private IDoubleParameter m_peakSearchLimitRight;
        private IBooleanParameter m_zeroSpan;
    }
}
