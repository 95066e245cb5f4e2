/*
 * Translates between the FSP trace mode of each trace and the three shared per-trace settings it
 * stands for: trace type, update and display. ElementFirstChanged pushes one changed FSP element
 * out to those settings, and Adjust rebuilds every FSP element from them. The shared arrays are
 * looked up by key in the constructor, and TraceTypeDepInfo is the only supporter type passed to
 * the base.
 */
using Agilent.SA.GPSA.Deps;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPTraceModeDepInfo : global::Common.DR.ParameterArrayDepInfo
    {
        private IEnumParameterArray m_traceMode;
        private IEnumParameterArray m_traceType;

        private IBooleanParameterArray m_traceUpdate;
        private IBooleanParameterArray m_traceDisplay;

        private static Type[] m_sups = new Type[1] { typeof(Agilent.SA.Measurements.TraceTypeDepInfo) };
        public FSPTraceModeDepInfo(IDataDictionary info)
          : base((IParameterArray)info[FSPNameStrings.FSPTraceMode] as IEnumParameterArray, info, m_sups)
        {
            m_traceMode = _externalObj as IEnumParameterArray;
            m_traceType = info["Trace Type"] as IEnumParameterArray;
            m_traceUpdate = info["Trace Update"] as IBooleanParameterArray;
            m_traceDisplay = info["Trace Display"] as IBooleanParameterArray;
            ConnectDataTouchedEvent();
        }

        /// <summary>
        /// The four writing modes set the matching trace type and turn both update and display on.
        /// </summary>
        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);
            // FSP modes without a case change nothing.
            switch ((TraceModeEnum)m_traceMode[indexThatChanged].Value)
            {
                case TraceModeEnum.Clearwrite:
                    m_traceType[indexThatChanged].Value = Agilent.SA.GPSA.TraceType.ClearWrite;
                    m_traceUpdate[indexThatChanged].Value = true;
                    m_traceDisplay[indexThatChanged].Value = true;
                    break;
                case TraceModeEnum.Average:
                    m_traceType[indexThatChanged].Value = Agilent.SA.GPSA.TraceType.Average;
                    m_traceUpdate[indexThatChanged].Value = true;
                    m_traceDisplay[indexThatChanged].Value = true;
                    break;
                case TraceModeEnum.Maxhold:
                    m_traceType[indexThatChanged].Value = Agilent.SA.GPSA.TraceType.Maximum;
                    m_traceUpdate[indexThatChanged].Value = true;
                    m_traceDisplay[indexThatChanged].Value = true;
                    break;
                case TraceModeEnum.Minhold:
                    m_traceType[indexThatChanged].Value = Agilent.SA.GPSA.TraceType.Minimum;
                    m_traceUpdate[indexThatChanged].Value = true;
                    m_traceDisplay[indexThatChanged].Value = true;
                    break;
                case TraceModeEnum.View:
                    // View stops updating and shows the trace but leaves its trace type alone, so
                    // the earlier type survives until another mode is chosen.
                    m_traceUpdate[indexThatChanged].Value = false;
                    m_traceDisplay[indexThatChanged].Value = true;
                    break;
            }
        }

        public override void Adjust()
        {
            base.Adjust();
            // The loop is bounded by the trace-type array's size, and the update, display and mode
            // arrays are read at the same indices.
            for (int index = 0; index < m_traceType.Size; ++index)
            {
                // Not updating yet displayed means View, whatever the stored type. A trace with
                // both update and display off falls through to the type mapping, so a hidden
                // Maximum trace reports Maxhold.
                if (!m_traceUpdate[index].Value && m_traceDisplay[index].Value)
                {
                    m_traceMode[index].Value = TraceModeEnum.View;
                }
                else
                {
                    switch ((Agilent.SA.GPSA.TraceType)m_traceType[index].Value)
                    {
                        case Agilent.SA.GPSA.TraceType.ClearWrite:
                            m_traceMode[index].Value = TraceModeEnum.Clearwrite;
                            continue;
                        case Agilent.SA.GPSA.TraceType.Average:
                            m_traceMode[index].Value = TraceModeEnum.Average;
                            continue;
                        case Agilent.SA.GPSA.TraceType.Maximum:
                            m_traceMode[index].Value = TraceModeEnum.Maxhold;
                            continue;
                        case Agilent.SA.GPSA.TraceType.Minimum:
                            m_traceMode[index].Value = TraceModeEnum.Minhold;
                            continue;
                        // Trace types without an FSP mode leave the element as it was.
                        default:
                            continue;
                    }
                }
            }
        }
    }
}
