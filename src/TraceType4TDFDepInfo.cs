/*
 * Keeps the FSP trace data format choice (TDF type) consistent with the shared FormatData enum and
 * its bit count. FirstChange pushes a new TDF choice into those two parameters, and Adjust derives
 * the TDF choice back from FormatData, writing only when the value differs. Both FormatData
 * parameters are fetched by key with SafeGet in the constructor.
 */
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class TraceType4TDFDepInfo : global::Common.DR.DataObjDepInfo
    {
        private IEnumParameter m_traceType4TDF;
        private IEnumParameter m_traceType;
        private IIntParameter m_formatBits;

        /// <summary>
        /// The supporter is the dependency built around the same FormatData parameter that this
        /// class reads and writes.
        /// </summary>
        private static Type[] m_sups = new Type[1] { typeof(Agilent.SA.Measurements.FSP.TraceTypeFormatDataDepInfo) };
        public TraceType4TDFDepInfo(IDataDictionary info)
          : base((IParameter)info[FSPNameStrings.TraceType4TDF] as IEnumParameter, info, m_sups)
        {
            m_traceType4TDF = _externalObj as IEnumParameter;
            m_traceType = info.SafeGet<IEnumParameter>("FormatData");
            m_formatBits = info.SafeGet<IIntParameter>("FormatDataBits");
        }
        public override void FirstChange()
        {
            base.FirstChange();
            switch ((FSPMeasurement.TDFType)m_traceType4TDF.Value)
            {
                case FSPMeasurement.TDFType.P:
                case FSPMeasurement.TDFType.M:
                    m_formatBits.Value = 8;
                    m_traceType.Value = DataFormatType.Ascii;
                    break;
                default:
                    // Other TDF values keep a format that is already Float64 or Float32, bits
                    // included. Any other format becomes Float64 with 32 bits.
                    if ((DataFormatType)m_traceType.Value == DataFormatType.Float64 || (DataFormatType)m_traceType.Value == DataFormatType.Float32)
                        break;
                    m_formatBits.Value = 32;
                    m_traceType.Value = DataFormatType.Float64;
                    break;
            }
        }

        public override void Adjust()
        {
            base.Adjust();
            switch ((DataFormatType)m_traceType.Value)
            {
                // Ascii always reads back as M, so choosing P, which also writes Ascii, reports M
                // after Adjust.
                case DataFormatType.Ascii:
                    if ((FSPMeasurement.TDFType)m_traceType4TDF.Value == FSPMeasurement.TDFType.M)
                        break;
                    m_traceType4TDF.Value = FSPMeasurement.TDFType.M;
                    break;
                case DataFormatType.Float64:
                case DataFormatType.Float32:
                    if ((FSPMeasurement.TDFType)m_traceType4TDF.Value == FSPMeasurement.TDFType.B)
                        break;
                    m_traceType4TDF.Value = FSPMeasurement.TDFType.B;
                    break;
                // FloatOrInt32 and unlisted formats map to P.
                case DataFormatType.FloatOrInt32:
                default:
                    if ((FSPMeasurement.TDFType)m_traceType4TDF.Value == FSPMeasurement.TDFType.P)
                        break;
                    m_traceType4TDF.Value = FSPMeasurement.TDFType.P;
                    break;
            }
        }
    }
}
