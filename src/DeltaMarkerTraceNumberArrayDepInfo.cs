/*
 * Mirrors delta-marker trace numbers into the marker trace-number array. Whenever an element of
 * the delta array changes, on the first change or a later one, the same index in the marker array
 * takes its value. MarkerTraceNumberArrayDepInfo copies the other way, so an edit to either array
 * reaches the other.
 */
using Agilent.SA.Application;
using Agilent.SA.GPSA.Deps;
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class DeltaMarkerTraceNumberArrayDepInfo : ParameterArrayDepInfo
    {
        public DeltaMarkerTraceNumberArrayDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet<IIntParameterArray>(FSPNameStrings.FSPDeltaMarkerTraceNum), dict, m_sups)
        {
            m_theMeas = (FSPMeasurement)theMeas;
            m_markerTraceNumArray = m_theMeas.MarkerUI.MarkerTrace;
            m_deltaMarkerTraceNumArray = m_theMeas.DeltaMarkerSF.DeltaMarkerTrace;
        }

        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);
            // The copy runs on both first and later changes, so every edit is mirrored, not only
            // the first one.
            ProcessRefChange(indexThatChanged);
        }

        public override void ElementChanged(int indexThatChanged)
        {
            base.ElementChanged(indexThatChanged);
            ProcessRefChange(indexThatChanged);
        }

        private void ProcessRefChange(int intIndex)
        {
            // Indices above 5 return early, so only elements 0 to 5 are copied. For example, index
            // 5 is copied and index 6 is not.
            if (intIndex > 5)
                return;

            // The direction is delta to marker; the marker-side class writes the reverse.
            m_markerTraceNumArray[intIndex].Value = m_deltaMarkerTraceNumArray[intIndex].Value;
        }

        private static Type[] m_sups = new Type[] { };
        IIntParameterArray m_markerTraceNumArray;
        IIntParameterArray m_deltaMarkerTraceNumArray;
        private FSPMeasurement m_theMeas;
    }
}
