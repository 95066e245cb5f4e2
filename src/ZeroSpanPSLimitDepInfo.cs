using System;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Custom Depinfo created because of ZeroSpanPeakSearchLimits FSP only PeakSearchLimitLineDepInfo will not find the
    /// correct sources for the line arrays correctly in zero span. The left and right line should be controlled by the
    /// two elements of the TimeLineArray. PeakSearchLimits changes are set to both the left and right elements of the 
    /// TimeLineArray. However any change to the left and right elements of the FrequencyLineArray should not affect
    /// the PeakSearchDomainLimits at all and vice versa.
    /// </summary>
    public class ZeroSpanPSLimitDepInfo : DataObjDepInfo
    {
        static private Type[] m_superiors = new Type[]
            {
                
            };

        /// <summary>
        /// Attached to Span rather than to a line array. Each span change re-reads both limits from
        /// the line array of the current domain. Without it the limits would keep values from the
        /// other domain after switching between zero and nonzero span.
        /// </summary>
        public ZeroSpanPSLimitDepInfo(IDataDictionary dict)
            : base(dict.SafeGet("Span") as IFrequencyParameter, dict, m_superiors)
        {
            m_tLineArray = _data.SafeGet<ITimeParameterArray>(DisplayLinesNameStrings.TimeLineArray);
            m_fLineArray = _data.SafeGet<IFrequencyParameterArray>(DisplayLinesNameStrings.FrequencyLineArray);
            m_peakSearchLimitLeft = _data.SafeGet<IDoubleParameter>(DisplayLinesNameStrings.PeakSearchLimitLeft);
            m_peakSearchLimitRight = _data.SafeGet<IDoubleParameter>(DisplayLinesNameStrings.PeakSearchLimitRight);
            m_span = _data.SafeGet<IFrequencyParameter>("Span");
        }

        public override void FirstChange()
        {
            base.FirstChange();
            
            // Only an exactly zero span selects the time lines; any nonzero span selects the
            // frequency lines.
            if (m_span.Value == 0)//Span is in ZeroSpan so we are controlling the time lines not the frequency lines
            { 
                // Both limits are always overwritten from the lines. A limit set in one domain
                // returns after switching away and back only if the line still holds it.
                m_peakSearchLimitLeft.Value = this.m_tLineArray[0].Value;
                m_peakSearchLimitRight.Value = this.m_tLineArray[1].Value;
            }
            else//Span is NOT zero span so we are controlling the frequency lines
            {
                m_peakSearchLimitLeft.Value = this.m_fLineArray[0].Value;
                m_peakSearchLimitRight.Value = this.m_fLineArray[1].Value;
            }

                
        }

        private ITimeParameterArray m_tLineArray;
        private IFrequencyParameterArray m_fLineArray;
        private IDoubleParameter m_peakSearchLimitLeft;
        private IDoubleParameter m_peakSearchLimitRight;
        private IFrequencyParameter m_span;
    }
}
