/*
 * Copies the FSP trigger source into the general trigger source. Immediate, external, video and RF
 * power map to the same-named general members, and any other value maps to immediate. The object
 * wraps the FSP parameter. CommonTriggerSourceDepInfo performs the reverse copy, so a change on
 * either side is mirrored to the other.
 */
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.GPSA;
using Agilent.SA.Measurements;

using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPTriggerSourceDepInfo : DataObjDepInfo
    {
        private IEnumParameter m_trgSrc;
        private IEnumParameter m_fspTrgSrc;

        /// <summary>
        /// construct the object.
        /// </summary>
        /// <param name="dict"></param>
        public FSPTriggerSourceDepInfo(IDataDictionary dict)
            : base(dict.SafeGet(FSPNameStrings.FSPTriggerSource) as IEnumParameter, dict)
        {
            m_trgSrc = dict.SafeGet<IEnumParameter>("TriggerSource");
            m_fspTrgSrc = dict.SafeGet<IEnumParameter>(FSPNameStrings.FSPTriggerSource);
        }

        public override void FirstChange()
        {
            base.FirstChange();

            // Unlisted FSP values fall to the default and set the general source to immediate
            // rather than leaving it unchanged.
            switch ((FSPTriggerSource)m_fspTrgSrc.Value)
            {
                case FSPTriggerSource.IMMediate:
                    m_trgSrc.Value = TriggerSource.IMMediate;
                    break;

                case FSPTriggerSource.EXTernal:
                    m_trgSrc.Value = TriggerSource.EXTernal;
                    break;

                case FSPTriggerSource.VIDeo:
                    m_trgSrc.Value = TriggerSource.VIDeo;
                    break;

                case FSPTriggerSource.RFPower:
                    m_trgSrc.Value = TriggerSource.RFPower;
                    break;

                default:
                    m_trgSrc.Value = TriggerSource.IMMediate;
                    break;
            }
        }
    }
}
