/*
 * Wraps the FormatData enum parameter as a dependency node, passing no supporter list and adding
 * no behaviour.
 */
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class TraceTypeFormatDataDepInfo : global::Common.DR.DataObjDepInfo
    {
        public TraceTypeFormatDataDepInfo(IDataDictionary dict)
          : base((IParameter)(dict.SafeGet("FormatData") as IEnumParameter), dict)
        {
        }
    }
}
