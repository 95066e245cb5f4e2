/*
 * Copies the general trigger source into the FSP trigger source parameter. Immediate, external,
 * video and RF power map to the same-named FSP members, and any other value maps to FSP immediate.
 * The object wraps the general trigger source, so the base constructor and the first field read
 * the same dictionary entry. FSPTriggerSourceDepInfo does the opposite copy, and together the two
 * keep both enums in step.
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
    public class CommonTriggerSourceDepInfo : DataObjDepInfo
    {
        private IEnumParameter m_trgSrc;
        private IEnumParameter m_fspTrgSrc;

        /// <summary>
        /// construct the object.
        /// </summary>
        /// <param name="dict"></param>
        public CommonTriggerSourceDepInfo(IDataDictionary dict)
            : base(dict.SafeGet("TriggerSource") as IEnumParameter, dict)
        {
            m_trgSrc = dict.SafeGet<IEnumParameter>("TriggerSource");
            m_fspTrgSrc = dict.SafeGet<IEnumParameter>(FSPNameStrings.FSPTriggerSource);
        }

        public override void FirstChange()
        {
            base.FirstChange();

            // The parameter value is cast to the enum. Only same-named members carry across, so a
            // source the FSP enum lacks lands on immediate.
            switch ((TriggerSource)m_trgSrc.Value)
            {
                case TriggerSource.IMMediate:
                    m_fspTrgSrc.Value = FSPTriggerSource.IMMediate;
                    break;

                case TriggerSource.EXTernal:
                    m_fspTrgSrc.Value = FSPTriggerSource.EXTernal;
                    break;

                case TriggerSource.VIDeo:
                    m_fspTrgSrc.Value = FSPTriggerSource.VIDeo;
                    break;

                case TriggerSource.RFPower:
                    m_fspTrgSrc.Value = FSPTriggerSource.RFPower;
                    break;

                default:
                    m_fspTrgSrc.Value = FSPTriggerSource.IMMediate;
                    break;
            }
        }
    }
}
