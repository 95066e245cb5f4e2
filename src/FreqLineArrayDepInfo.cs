/*
 * When the frequency line array first changes, its first two lines are fed into the left and right
 * peak-search limits, but only outside zero span. TimeLineArrayDepInfo covers zero span with the
 * time lines. PeakSearchLimitLeftDepInfo and PeakSearchLimitRightDepInfo copy the limits back onto
 * the lines, so the limits and the active line pair follow each other.
 */
using System;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class FreqLineArrayDepInfo : ParameterArrayDepInfo
    {
        
        static private Type[] m_superiors = new Type[]
            {
                
            };

        public FreqLineArrayDepInfo(IDataDictionary dict)
            : base(dict.SafeGet(DisplayLinesNameStrings.FrequencyLineArray) as IFrequencyParameterArray, dict, m_superiors)
        {
            // This is the same array the base was given, fetched again by name with its frequency
            // type.
            m_fLineArray = _data.SafeGet<IFrequencyParameterArray>(DisplayLinesNameStrings.FrequencyLineArray);
            m_peakSearchLimitLeft = _data.SafeGet<IDoubleParameter>(DisplayLinesNameStrings.PeakSearchLimitLeft);
            m_peakSearchLimitRight = _data.SafeGet<IDoubleParameter>(DisplayLinesNameStrings.PeakSearchLimitRight);
            m_zeroSpan = _data.SafeGet<IBooleanParameter>("ZeroSpanBoolean");
        }

        public override void FirstChange()
        {
            base.FirstChange();

            // In zero span the time lines set the limits, so frequency-line edits leave the limits
            // untouched.
            if (m_zeroSpan.Value == false)
            {
                // Element 0 is the left limit and element 1 the right. For example, lines at 1e9
                // and 2e9 set left to 1e9 and right to 2e9.
                m_peakSearchLimitLeft.Value = this.m_fLineArray[0].Value;
                m_peakSearchLimitRight.Value = this.m_fLineArray[1].Value;
            }
        }

        

        private IFrequencyParameterArray m_fLineArray;
        private IDoubleParameter m_peakSearchLimitLeft;
        private IDoubleParameter m_peakSearchLimitRight;
        private IBooleanParameter m_zeroSpan;
    }
}
