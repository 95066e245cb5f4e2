/*
 * Keeps every element of the fixed reference point X array equal to whichever element was just
 * changed, and for the first five elements also turns on the matching delta marker through the FSP
 * measurement.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class DeltaMarkerFunctionFixedRpointXDepInfo : global::Common.DR.ParameterArrayDepInfo
    {
        public DeltaMarkerFunctionFixedRpointXDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoX) as ITimeFreqParameterArray, dict, null)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            m_deltaMarkerFuncFixedRpointX = (ITimeFreqParameterArray)ExternalObject;
        }

        public override void ElementFirstChanged(int intIndex)
        {
            base.ElementFirstChanged(intIndex);
            // Elements 0 to 4 map to delta markers 1 to 5, so changing element 2 calls
            // DeltaMarkerStateUIAction(3, true); higher indexes skip this call.
            if (intIndex < 5)
            {
                m_fspMeas.DeltaMarkerStateUIAction(intIndex + 1, true);
            }
            // The loop also writes the changed element back onto itself, which leaves it
            // unchanged.
            for (int i = 0; i < m_deltaMarkerFuncFixedRpointX.Size; i++)
            {
                m_deltaMarkerFuncFixedRpointX[i].Value = m_deltaMarkerFuncFixedRpointX[intIndex].Value;
            }
        }

        private static Type[] m_sups = new Type[0];

        private ITimeFreqParameterArray m_deltaMarkerFuncFixedRpointX;

        private FSPMeasurement m_fspMeas;
    }
}
