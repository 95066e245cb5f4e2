/*
 * Keeps every element of the delta-marker mode array equal. When one element first changes, its
 * value is copied to all elements. The measurement then runs its delta-marker UI action for that
 * marker.
 */
using Agilent.SA.Application;
using Agilent.SA.GPSA;
using Agilent.SA.GPSA.Deps;
using Agilent.SA.InstInterfaces;
using Common;
using Common.DR;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class DeltaMarkerModeDepInfo : ParameterArrayDepInfo
    {
        public DeltaMarkerModeDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet<IEnumParameterArray>(FSPNameStrings.FSPDeltaMarkerMode), dict, m_sups)
        {
            m_deltaMarkerMode = (IEnumParameterArray)ExternalObject;
            m_fspMeas = (FSPMeasurement)theMeas;
        }

        public override void ElementFirstChanged(int intIndex)
        {
            base.ElementFirstChanged(intIndex);
            // The loop includes intIndex itself and rewrites the same value there. For example,
            // changing element 2 to a new mode sets elements 0 through Size-1 to that mode.
            for (int i = 0; i < m_deltaMarkerMode.Size; i++)
            {
                m_deltaMarkerMode[i].Value = m_deltaMarkerMode[intIndex].Value;
            }
            // The marker number passed is intIndex + 1, so element 0 maps to marker number 1.
            m_fspMeas.DeltaMarkerStateUIAction(intIndex + 1, true);
        }

        #region Data members

        /// <summary>
        /// Empty, so no superior dependency types are passed to the base.
        /// </summary>
        private static Type[] m_sups = new Type[]
                                            {
                                            };

        private IEnumParameterArray m_deltaMarkerMode;
        private FSPMeasurement m_fspMeas;
        #endregion
    }
}
