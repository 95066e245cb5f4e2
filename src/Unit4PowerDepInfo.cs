/*
 * Keeps the FSP power unit enum and the Y axis unit in step in both directions. FirstChange maps
 * the FSP unit onto the matching antenna amplitude unit for the Y axis. Adjust maps the Y axis
 * unit back, and the Y axis unit dependent object is listed as its only superior. Eight units are
 * mapped each way: dBm, dBmV, dBuA, dBpW, dBuV, volt, watt and ampere.
 */
using System;

using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.GPSA;
using Agilent.SA.Measurements;

using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class Unit4PowerDepInfo : DataObjDepInfo
    {
        static private Type[] m_sups = new Type[1] { typeof(YAxisUnitAntennaDepInfo) };

        private IEnumParameter m_unit4Power;
        private IAmplitudeUnitParameter m_mxaYaxisUnit;

        /// <summary>
        /// construct the object.
        /// </summary>
        /// <param name="dict"></param>
        public Unit4PowerDepInfo(IDataDictionary dict)
            : base(dict.SafeGet<IEnumParameter>(FSPNameStrings.Unit4Power), dict, m_sups)
        {
            // The wrapped parameter is reused as the FSP unit field, so the base object and this
            // field refer to the same parameter.
            m_unit4Power = (IEnumParameter)_externalObj;
            m_mxaYaxisUnit = dict.SafeGet("Y Axis Unit") as IAmplitudeUnitParameter;
        }

        /// <summary>
        /// adjust the amplitude type (mxa y axis type) based on the
        /// unit4power_measurement continuous state.
        /// </summary>
        public override void FirstChange()
        {
            // The value is cast to the enum. An FSP unit outside the eight cases returns without
            // touching the Y axis unit.
            switch ((Unit4PowerEnum)m_unit4Power.Value)
            {
                case Unit4PowerEnum.DBM:
                    m_mxaYaxisUnit.Value = AntennaAmplitudeUnit.DBM;
                    break;
                case Unit4PowerEnum.DBMV:
                    m_mxaYaxisUnit.Value = AntennaAmplitudeUnit.DBMV;
                    break;
                case Unit4PowerEnum.DBUA:
                    m_mxaYaxisUnit.Value = AntennaAmplitudeUnit.DBUA;
                    break;
                case Unit4PowerEnum.DBPW:
                    m_mxaYaxisUnit.Value = AntennaAmplitudeUnit.DBPW;
                    break;
                case Unit4PowerEnum.DBUV:
                    m_mxaYaxisUnit.Value = AntennaAmplitudeUnit.DBUV;
                    break;
                case Unit4PowerEnum.VOLT:
                    m_mxaYaxisUnit.Value = AntennaAmplitudeUnit.Volt;
                    break;
                case Unit4PowerEnum.WATT:
                    m_mxaYaxisUnit.Value = AntennaAmplitudeUnit.Watt;
                    break;
                case Unit4PowerEnum.AMPere:
                    m_mxaYaxisUnit.Value = AntennaAmplitudeUnit.Ampere;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// set the unit4_powermeasurement cs var based on the mxa y axis type.
        /// </summary>
        public override void Adjust()
        {
            // There is no default case, so a Y axis unit outside the eight mapped ones leaves the
            // FSP unit at its previous value.
            switch (m_mxaYaxisUnit.Value)
            {
                // Each case is the exact reverse of the FirstChange mapping, so converting any of
                // the eight units one way and back returns the starting unit.
                case AntennaAmplitudeUnit.DBM:
                    m_unit4Power.Value = Unit4PowerEnum.DBM;
                    break;
                case AntennaAmplitudeUnit.DBMV:
                    m_unit4Power.Value = Unit4PowerEnum.DBMV;
                    break;
                case AntennaAmplitudeUnit.DBUA:
                    m_unit4Power.Value = Unit4PowerEnum.DBUA;
                    break;
                case AntennaAmplitudeUnit.DBPW:
                    m_unit4Power.Value = Unit4PowerEnum.DBPW;
                    break;
                case AntennaAmplitudeUnit.DBUV:
                    m_unit4Power.Value = Unit4PowerEnum.DBUV;
                    break;
                case AntennaAmplitudeUnit.Volt:
                    m_unit4Power.Value = Unit4PowerEnum.VOLT;
                    break;
                case AntennaAmplitudeUnit.Watt:
                    m_unit4Power.Value = Unit4PowerEnum.WATT;
                    break;
                case AntennaAmplitudeUnit.Ampere:
                    m_unit4Power.Value = Unit4PowerEnum.AMPere;
                    break;

            }
        }
    }
}
