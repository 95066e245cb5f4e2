using Keysight.SA.Data;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.Measurements;
using Agilent.SA.Types;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Contains the string indexes for measurement-related data dictionary entries
    /// only.  The entries here are created and maintained in two places by two
    /// different developers.  Care must be taken
    /// 1) to avoid name collisions
    /// 2) avoid clearing of all entries in one state factory of the other's entries.
    /// The reason is that each measurement may initiatize different sets of data.
    /// Note: If screen naming changes and is not backwards compatible
    /// (in the context it is used i.e. runtime SCPI values or file persistence)
    /// then a new entry should be added the list with the new naming convention.
    /// The old string must be preserved so that data can be converted and/or
    /// migrated to the new eventual name.
    /// </summary>
    public class AcpMeasNameStrings
    {
        /// <summary>
        /// Other state factories share this key through the data dictionary, and saved state uses
        /// it too. Changing the string loses access to existing entries, so add a new name instead
        /// of editing this one.
        /// </summary>
        public static readonly string AcpStandard = "AcpStandard";
    }

    /// <summary>
    /// ACP Measurement setup state factory.
    /// </summary>
    public class ACPMeasStateFactory : StateFactoryBase
    {
        public ACPMeasStateFactory()
            : base("ACPMeasStateFactory")
        {
            // The parameter exists as soon as the constructor returns; no data dictionary is
            // needed.
            Initialization();
        }

        private void Initialization()
        {
            // The standard starts at NONE and is saved with the state every time.
            m_AcpStandard = new EnumParameter<SAAcpStandardCategory>(true);
            m_AcpStandard.Key = AcpMeasNameStrings.AcpStandard;
            m_AcpStandard.SaveRecallType = SaveRecallType.Always;
            m_AcpStandard.DefaultValue = SAAcpStandardCategory.NONE;
            m_AcpStandard.Value = m_AcpStandard.DefaultValue;
        }

        private IEnumParameter m_AcpStandard = null;
    }
}
