/*
 * Stops the marker-function RMS state from staying on while the summary state is off. On the RMS
 * state's first change and on each Adjust, a true RMS state is reset to false when summary is
 * false. MarkerFuncSummaryStateDepInfo is the superior, and that class itself forces summary off
 * in nonzero span.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class MarkerFunctionRMSStateDepInfo : DataObjDepInfo
    {
        static private Type[] m_superiors = new Type[]
            {
                typeof(MarkerFuncSummaryStateDepInfo)
            };


        public MarkerFunctionRMSStateDepInfo(IDataDictionary dict, IMeasurement theMeas)
            : base(((FSPMeasurement)theMeas).MarkerFunctionPF.MarkerFuncRMSState, dict, m_superiors)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            m_rmsState = ((FSPMeasurement)theMeas).MarkerFunctionPF.MarkerFuncRMSState;
            m_summaryState = ((FSPMeasurement)theMeas).MarkerFunctionPF.MarkerFuncSummaryState;
        }

        public override void FirstChange()
        {
            base.FirstChange();
            // For example, summary false with RMS true gives RMS false. With summary true, RMS is
            // left as set.
            if (m_summaryState.Value == false) 
            {
                if (m_rmsState.Value == true) 
                {
                    m_rmsState.Value = false;
                }
            }
        }


        public override void Adjust()
        {
            // The same rule as FirstChange, checked again during Adjust.
            base.Adjust();
            if (m_summaryState.Value == false)
            {
                if (m_rmsState.Value == true)
                {
                    m_rmsState.Value = false;
                }
            }
        }

        private FSPMeasurement m_fspMeas;
        private IBooleanParameter m_rmsState;
        private IBooleanParameter m_summaryState;
    }
}
