/*
 * Couples the FSP frequency mode to the span. Entering Fixed or CW saves the current nonzero span
 * in the span-previous parameter and sets span to zero. Entering Sweep writes that saved span
 * back. Adjust derives the mode from the span alone.
 */
using Keysight.SA.Data;
using System;
using Agilent.SA.InstInterfaces;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPFreqModeDepInfo : global::Common.DR.DataObjDepInfo
    {
        private IEnumParameter m_freqMode;
        private IFrequencyParameter m_spanPrevious;
        private IFrequencyParameter m_span;

        private static Type[] m_sups = new Type[1] { typeof(Measurements.SpanDepInfo) };
        public FSPFreqModeDepInfo(IDataDictionary info)
          : base((IParameter)info[FSPNameStrings.FSPFreqMode] as IEnumParameter, info, m_sups)
        {
            m_freqMode = _externalObj as IEnumParameter;
            m_spanPrevious = info[FSPNameStrings.FSPSpanPrevious] as IFrequencyParameter;
            m_span = info.SafeGet("Span") as IFrequencyParameter;
        }

        public override void FirstChange()
        {
            base.FirstChange();
            switch ((FreqModeEnum)m_freqMode.Value)
            {
                case FreqModeEnum.Sweep:
                    m_span.Value = m_spanPrevious.Value;
                    break;
                case FreqModeEnum.Fixed:
                    // Zero is never saved, so moving from Fixed to CW keeps the real span. For
                    // example, span 10 MHz to Fixed stores 10 MHz, a later CW leaves the stored
                    // value alone, and Sweep restores 10 MHz.
                    if (m_span.Value != 0.0)
                        m_spanPrevious.Value = m_span.Value;
                    m_span.Value = 0.0;
                    break;
                case FreqModeEnum.CW:
                    if (m_span.Value != 0.0)
                        m_spanPrevious.Value = m_span.Value;
                    m_span.Value = 0.0;
                    break;
            }
        }

        public override void Adjust()
        {
            // Any zero span reads as Fixed, so CW never comes back from Adjust.
            if (m_span.Value == 0.0)
                m_freqMode.Value = FreqModeEnum.Fixed;
            else
                m_freqMode.Value = FreqModeEnum.Sweep;
        }
    }
}
