/*
 * Keeps the per-trace average-state flags in step with the trace types. On each Adjust, after the
 * base adjustment, every trace whose update flag is on gets its flag set true when its type is
 * Average and false otherwise. Traces that are not updating keep their last flag. The trace-type
 * and trace-update arrays are looked up by key in the constructor.
 */
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPAverageStateDepInfo : global::Common.DR.ParameterArrayDepInfo
    {
        private IBooleanParameterArray m_averageStateArray;
        private IEnumParameterArray m_traceTypeArray;

        private IBooleanParameterArray m_traceUpdateArray;

        private static Type[] m_sups = new Type[2] { typeof(Agilent.SA.Measurements.TraceTypeDepInfo), typeof(Agilent.SA.GPSA.Deps.TraceUpdateDepInfo) };

        public FSPAverageStateDepInfo(IDataDictionary info)
          : base((IParameterArray)info[FSPNameStrings.AverageStateArray] as IBooleanParameterArray, info, m_sups)
        {
            m_averageStateArray = _externalObj as IBooleanParameterArray;
            m_traceTypeArray = info.SafeGet("Trace Type") as IEnumParameterArray;
            m_traceUpdateArray = info.SafeGet("Trace Update") as IBooleanParameterArray;
        }
        public override void Adjust()
        {
            base.Adjust();
            // The loop length comes from the trace-type array, and the update and average-state
            // arrays are read at the same positions.
            for (int index = 0; index < m_traceTypeArray.Size; ++index)
            {
                if (m_traceUpdateArray[index].Value)
                {
                    if (m_traceTypeArray[index].Value.Equals(Agilent.SA.GPSA.TraceType.Average))
                        m_averageStateArray[index].Value = true;
                    else
                        m_averageStateArray[index].Value = false;
                }
            }
        }
    }
}
