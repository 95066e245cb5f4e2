/*
 * Copies marker trace numbers into the delta-marker trace-number array at the same index whenever
 * an element changes, on first and later changes alike. It is the reverse of
 * DeltaMarkerTraceNumberArrayDepInfo, so an edit to either array lands in the other. Only indices
 * 0 to 5 are copied.
 */
using Agilent.SA.Application;
using Agilent.SA.GPSA.Deps;
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class MarkerTraceNumberArrayDepInfo : ParameterArrayDepInfo
    {
        /// <summary>
        /// The base array is looked up by the literal name "MarkerTraceNum", while the copy reads
        /// the measurement's MarkerUI.MarkerTrace.
        /// </summary>
        public MarkerTraceNumberArrayDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet<IIntParameterArray>("MarkerTraceNum"), dict, m_sups)
        {
            m_theMeas = (FSPMeasurement)theMeas;
            m_markerTraceNumArray = m_theMeas.MarkerUI.MarkerTrace;
            m_deltaMarkerTraceNumArray = m_theMeas.DeltaMarkerSF.DeltaMarkerTrace;
        }

        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);

            ProcessRefChange(indexThatChanged);
           
        }


        public override void ElementChanged(int indexThatChanged)
        {
            base.ElementChanged(indexThatChanged);

            ProcessRefChange(indexThatChanged);
        }


        private void ProcessRefChange(int intIndex)
        {
            // Indices above 5 return early. For example, index 5 is copied and index 6 is not.
            if(intIndex > 5)
                return;

            // The direction is marker to delta; the delta-side class writes the reverse.
            m_deltaMarkerTraceNumArray[intIndex].Value = m_markerTraceNumArray[intIndex].Value;
        }

        private static Type[] m_sups = new Type[] { };
        IIntParameterArray m_markerTraceNumArray;
        IIntParameterArray m_deltaMarkerTraceNumArray;
        private FSPMeasurement m_theMeas;
    }
}
