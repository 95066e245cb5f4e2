/*
 * Turns a trigger holdoff change into a trigger delay. When the holdoff changes, the delay state
 * is switched on and the delay is set to the holdoff value. The constructor casts the measurement
 * to FSPMeasurement, so passing any other measurement type fails there.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Measurements;
using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPTriggerHoldOffDepInfo : DataObjDepInfo
    {
        private ITimeParameter trigDelay;
        private FSPMeasurement m_fspMeas;

        static private Type[] m_superiors =
            new Type[0];

        public FSPTriggerHoldOffDepInfo(IDataDictionary dict, IMeasurement theMeas)
            : base(dict.SafeGet("Trigger Holdoff") as ITimeParameter, dict, m_superiors)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            trigDelay = dict.SafeGet<ITimeParameter>("Trigger Holdoff");
        }

        public override void FirstChange()
        {
            base.FirstChange();

            _data.SafeGet<IBooleanParameter>("Trigger Delay State").Value = true;
            _data.SafeGet<ITimeParameter>("Trigger Delay").Value = trigDelay.Value;
        }
    }
}
