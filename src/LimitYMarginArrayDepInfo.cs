/*
 * Copies a changed entry of the per-limit Y margin array into the limit UI's margin value array at
 * the same index, then switches that limit's margin state on. Only the changed element is written,
 * and the other limits' margins are left as they are.
 */
using System;
using Agilent.SA.InstInterfaces;
using Agilent.SA.GPSA;
using Agilent.SA.Types;
using Agilent.SA.Application;
using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class LimitYMarginArrayDepInfo : ParameterArrayDepInfo
    {
        static private Type[] m_sups = new Type[0];
        private IRelativeAmplitudeParameterArray mxaMargin;
        private IBooleanParameterArray mxaMarginState;
        private IRelativeAmplitudeParameterArray limitMargin;
        private FSPMeasurement m_fspMeas;

        public LimitYMarginArrayDepInfo(IDataDictionary dict, IMeasurement theMeas)
            : base(((FSPMeasurement)theMeas).LimitSF.LimitYMargin, dict, m_sups)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            mxaMargin = m_fspMeas.LimitFunctionality.MarginVal;
            mxaMarginState = m_fspMeas.LimitFunctionality.MarginState;
            limitMargin = m_fspMeas.LimitSF.LimitYMargin;
        }

        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);

            // Write limit margin from quickmeas to GUI
            mxaMargin[indexThatChanged].Value = limitMargin[indexThatChanged].Value;
            // Setting a margin always enables it, so an element whose margin state was off becomes
            // on.
            mxaMarginState[indexThatChanged].Value = true;
        }
    }
}
