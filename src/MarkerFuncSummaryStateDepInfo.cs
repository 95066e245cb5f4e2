/*
 * Forces the marker-function summary state off whenever span is nonzero. The check runs on the
 * summary state's first change and again on each Adjust. SpanDepInfo is its superior.
 * MarkerFunctionRMSStateDepInfo lists this class as its superior, so the RMS state is checked
 * against the summary state this class settles.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class MarkerFuncSummaryStateDepInfo : DataObjDepInfo
    {
        static private Type[] m_superiors = new Type[]
            {
                typeof(Agilent.SA.Measurements.SpanDepInfo)
            };

        public MarkerFuncSummaryStateDepInfo(IDataDictionary dict, IMeasurement theMeas)
            : base(((FSPMeasurement)theMeas).MarkerFunctionPF.MarkerFuncSummaryState,
                   dict, m_superiors)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            m_span = ((FSPMeasurement)theMeas).SpanUI.Span;
            m_summaryState = ((FSPMeasurement)theMeas).MarkerFunctionPF.MarkerFuncSummaryState;
        }


        public override void FirstChange()
        {
            base.FirstChange();
            // Summary can stay on only when span is 0. For example, a span of 10e6 with summary on
            // sets summary to false, while a span of 0 leaves it as it is.
            if (m_span.Value != 0)
            {
                // The write happens only when the state is true, so a state that is already off is
                // not set again.
                if (m_summaryState.Value == true)
                    m_summaryState.Value = false;
            }
        }



        public override void Adjust()
        {
            // The same span rule as FirstChange, checked again during Adjust.
            base.Adjust();
            if (m_span.Value != 0)
            {
                if (m_summaryState.Value == true)
                    m_summaryState.Value = false;
            }
        }

        private FSPMeasurement m_fspMeas;
        private IFrequencyParameter m_span;
        private IBooleanParameter m_summaryState;
    }
}
