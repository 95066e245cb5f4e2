/*
 * Builds and holds the mode-level state parameters for the FSP measurement: an enum choosing among
 * five model types, one string parameter per model type, an enum for the IDN response mode, and a
 * platform enum. The constructor keeps the measurement and runs Initialization, which gives each
 * parameter its key, members and save/recall type and sets its value from its default. The
 * read-only properties then hand out those same instances. Other code finds the parameters by key,
 * as FSPModeSetupPanelInfo does with "Current RSRLC Mode" and "Current IDN Mode".
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.FSP;
using Agilent.SA.LogicalLicenseInterfaces;
using Keysight.SA.Data;
using FSPLicenseType = Agilent.SA.LogicalLicenseInterfaces.FSPRLCType;
using IDNResponseModeEnum = Agilent.SA.Types.IDNResponseModeEnum;

namespace Agilent.SA.FSP
{
    public class FSPModeStateFactory : StateFactoryBase
    {
        private IEnumParameter m_CurrentRSRLCMode;
        private IStringParameter m_RSRLCFSEString;
        private IStringParameter m_RSRLCFSPString;
        private IStringParameter m_RSRLCFSUString;
        private IStringParameter m_RSRLCESUString;
        private IStringParameter m_RSRLCFSLString;

        private IEnumParameter m_CurrentIdnMode;
		private IEnumParameter m_curPlatform;
		
		FSPMeasurement _fspMeas;

        /// <summary>
        /// Initialization must run here because every property returns a field it assigns; before
        /// it runs, those fields are null.
        /// </summary>
        public FSPModeStateFactory(FSPMeasurement fspMeas)
            : base("FSPModeStateFactory")
        {
            _fspMeas = fspMeas;
            Initialization();
        }
  
        private void Initialization()
        {
             // Members are added in the order FSE, FSP, FSU, ESU, FSL, with indexes 0 to 4
             // matching that order; the default is FSP, so a new factory starts with the mode at
             // FSP.
             m_CurrentRSRLCMode = new EnumParameter<FSPLicenseType>(false, null);

            m_CurrentRSRLCMode.Key = "Current RSRLC Mode";
            //Add Enum items
            m_CurrentRSRLCMode.Members.Add(new EnumMemberInfo(FSPLicenseType.FSE, "FSE", "FSE", 0, true, true));
            m_CurrentRSRLCMode.Members.Add(new EnumMemberInfo(FSPLicenseType.FSP, "FSP", "FSP", 1, true, true));
            m_CurrentRSRLCMode.Members.Add(new EnumMemberInfo(FSPLicenseType.FSU, "FSU", "FSU", 2, true, true));
            m_CurrentRSRLCMode.Members.Add(new EnumMemberInfo(FSPLicenseType.ESU, "ESU", "ESU", 3, true, true));
            m_CurrentRSRLCMode.Members.Add(new EnumMemberInfo(FSPLicenseType.FSL, "FSL", "FSL", 4, true, true));
            m_CurrentRSRLCMode.DefaultValue = FSPLicenseType.FSP;
            m_CurrentRSRLCMode.SaveRecallType = SaveRecallType.DerivedState;
            // Value is copied from DefaultValue only after the default is set, so the starting
            // value and the default agree at construction; the same pattern repeats for every
            // parameter below.
            m_CurrentRSRLCMode.Value = m_CurrentRSRLCMode.DefaultValue;

            // Each of the five string parameters is keyed after one model type, starts as an empty
            // string, and is marked DerivedState like the mode enum.
            m_RSRLCFSEString = new StringParameter();
            m_RSRLCFSEString.Key = "RSRLC FSE String";
            m_RSRLCFSEString.SaveRecallType = SaveRecallType.DerivedState;
            m_RSRLCFSEString.DefaultValue = "";
            m_RSRLCFSEString.Value = m_RSRLCFSEString.DefaultValue;

            m_RSRLCFSPString = new StringParameter();
            m_RSRLCFSPString.Key = "RSRLC FSP String";
            m_RSRLCFSPString.SaveRecallType = SaveRecallType.DerivedState;
            m_RSRLCFSPString.DefaultValue = "";
            m_RSRLCFSPString.Value = m_RSRLCFSPString.DefaultValue;

            m_RSRLCFSUString = new StringParameter();
            m_RSRLCFSUString.Key = "RSRLC FSU String";
            m_RSRLCFSUString.SaveRecallType = SaveRecallType.DerivedState;
            m_RSRLCFSUString.DefaultValue = "";
            m_RSRLCFSUString.Value = m_RSRLCFSUString.DefaultValue;

            m_RSRLCESUString = new StringParameter();
            m_RSRLCESUString.Key = "RSRLC ESU String";
            m_RSRLCESUString.SaveRecallType = SaveRecallType.DerivedState;
            m_RSRLCESUString.DefaultValue = "";
            m_RSRLCESUString.Value = m_RSRLCESUString.DefaultValue;

            m_RSRLCFSLString = new StringParameter();
            m_RSRLCFSLString.Key = "RSRLC FSL String";
            m_RSRLCFSLString.SaveRecallType = SaveRecallType.DerivedState;
            m_RSRLCFSLString.DefaultValue = "";
            m_RSRLCFSLString.Value = m_RSRLCFSLString.DefaultValue;

            // The IDN mode offers Compatibility, System and User at indexes 0, 1 and 2, and starts
            // at System.
            m_CurrentIdnMode = new EnumParameter<IDNResponseModeEnum>(false, null);

            m_CurrentIdnMode.Key = "Current IDN Mode";
            //Add Enum items
            m_CurrentIdnMode.Members.Add(new EnumMemberInfo(IDNResponseModeEnum.Compatibility, "COMPatibility", "COMPatibility", 0, true, true));
            m_CurrentIdnMode.Members.Add(new EnumMemberInfo(IDNResponseModeEnum.System, "SYSTem", "SYSTem", 1, true, true));
            m_CurrentIdnMode.Members.Add(new EnumMemberInfo(IDNResponseModeEnum.User, "USER", "USER", 2, true, true));
            m_CurrentIdnMode.DefaultValue = IDNResponseModeEnum.System;
            m_CurrentIdnMode.SaveRecallType = SaveRecallType.DerivedState;
            m_CurrentIdnMode.Value = m_CurrentIdnMode.DefaultValue;

            // Unlike the other enums, the platform parameter is built with true as its first
            // argument and gets no member list here; it starts at PXA.
            m_curPlatform = new EnumParameter<CurrentPlatformEnum>(true, null);
            m_curPlatform.Key = "CurrentPlatform";
            m_curPlatform.DefaultValue = CurrentPlatformEnum.PXA;
            m_curPlatform.Value = m_curPlatform.DefaultValue;
            // default(SaveRecallType) gives that type's default value, not the DerivedState that
            // every other parameter here uses.
            m_curPlatform.SaveRecallType = default(SaveRecallType);
        }

        //for derived state save/recall
        public IStringParameter RSRLCFSEString
        {
            get { return m_RSRLCFSEString; }
        }
        public IStringParameter RSRLCFSPString
        {
            get { return m_RSRLCFSPString; }
        }
        public IStringParameter RSRLCFSUString
        {
            get { return m_RSRLCFSUString; }
        }
        public IStringParameter RSRLCESUString
        {
            get { return m_RSRLCESUString; }
        }
        public IStringParameter RSRLCFSLString
        {
            get { return m_RSRLCFSLString; }
        }
        /// <summary>
        /// The properties are typed as interfaces and have no setters, so callers can read and
        /// change values but cannot replace the parameter objects themselves.
        /// </summary>
        public IEnumParameter CurrentRSRLCMode
        {
            get { return m_CurrentRSRLCMode; }
        }

        public IEnumParameter CurrentIDNMode
        {
            get { return m_CurrentIdnMode; }
        }

        public IEnumParameter CurrentPlatform
        {
            get { return m_curPlatform; }
        }
    }
}
