/*
 * Registers the Y scale per division parameter as a dependent object with no logic of its own, so
 * other objects can list it as a superior.
 */
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Measurements;
using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPDispWindYScalePdivDepInfo : DataObjDepInfo
    {
        public FSPDispWindYScalePdivDepInfo(IDataDictionary dict)
            : base(dict.SafeGet("YScalePerDiv") as IRelativeAmplitudeParameter, dict)
        {
        }
    }
}
