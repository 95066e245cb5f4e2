/*
 * Holds two array dependents that react when a single limit's threshold changes. The state object
 * makes sure the changed element's threshold state is on. The threshold object asks the limit UI
 * functionality to rebuild that limit from its threshold. Both take their arrays from the
 * measurement's limit functionality and have no superiors.
 */
using System;

using Agilent.SA.InstInterfaces;
using Agilent.SA.GPSA;
using Agilent.SA.Types;

using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Agilent.SA.Application;

namespace Agilent.SA.Measurements.FSP
{
    public class LimitThresholdStateDepInfo : ParameterArrayDepInfo
    {
        static private Type[] m_sups = new Type[0];
        private IBooleanParameterArray m_limitThrState;
        private FSPMeasurement m_fspMeas;

        public LimitThresholdStateDepInfo(IDataDictionary dict, IMeasurement theMeas)
            : base(((FSPMeasurement)theMeas).LimitFunctionality.LimitThresholdState, dict, m_sups)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            m_limitThrState = m_fspMeas.LimitFunctionality.LimitThresholdState;
        }

        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);

            // Writes only when the element is off, so an element that is already on is not set
            // again.
            if (!m_limitThrState[indexThatChanged].Value)
            {
                m_limitThrState[indexThatChanged].Value = true;
            }
        }
    }

    public class LimitThresholdDepInfo : ParameterArrayDepInfo
    {
        static private Type[] m_sups = new Type[0];
        private IAmplitudeParameterArray m_limitThr;
        private FSPMeasurement m_fspMeas;
        private LimitUiFunctionality m_limitFuncs;

        public LimitThresholdDepInfo(IDataDictionary dict, IMeasurement theMeas)
            : base(((FSPMeasurement)theMeas).LimitFunctionality.LimitThreshold, dict, m_sups)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            m_limitThr = m_fspMeas.LimitFunctionality.LimitThreshold;
            m_limitFuncs = dict.SafeGet<LimitUiFunctionality>("LimitFunctionality");
        }

        public override void ElementFirstChanged(int indexThatChanged)
        {
            // The array index is zero-based while UpdateLimitByThreshold takes a one-based limit
            // number, so element 0 updates limit 1.
            base.ElementFirstChanged(indexThatChanged);

            // Update the MXA UI once the Limit value from quickmeas changes
            m_limitFuncs.UpdateLimitByThreshold(indexThatChanged + 1);
        }
    }
}
