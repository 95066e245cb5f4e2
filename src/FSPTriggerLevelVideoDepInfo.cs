/*
 * Registers the video trigger level as a dependent object with no logic, so
 * FSPTriggerLevelVideoPctDepInfo can list it as a superior.
 */
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Measurements;
using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPTriggerLevelVideoDepInfo : DataObjDepInfo
    {
        public FSPTriggerLevelVideoDepInfo(IDataDictionary dict)
            : base(dict.SafeGet("Video Trigger Level") as IAmplitudeParameter, dict)
        {
        }
    }
}
