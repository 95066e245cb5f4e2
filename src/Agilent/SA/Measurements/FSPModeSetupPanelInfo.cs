/*
 * Defines the mode setup soft panel with three keys: a model type key and an IDN response key that
 * each branch to a selection panel, and a Preferences key that branches to a preferences panel.
 * The constructor unpacks the title, measurement and view from args, looks up the two enum
 * parameters by key, builds and adds the keys, then runs both handlers once so the readbacks show
 * the current values. ConnectEvents subscribes those handlers to the parameters' ValueChanged so
 * the readbacks follow later changes, and DisconnectEvents removes them.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.AppCommon;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Agilent.SA.Measurements.FSP;

namespace Agilent.SA.Measurements
{
    public class FSPModeSetupPanelInfo : SoftPanelInfo
    {
        #region variables
 
        #region Attributes

        private IOneOfNBranchSoftKeyInfo _ModelTypeKey;

        public virtual IOneOfNBranchSoftKeyInfo ModelTypeKey
        {
            get { return _ModelTypeKey; }
        }

        private IOneOfNBranchSoftKeyInfo _ModelIdnKey;

        public virtual IOneOfNBranchSoftKeyInfo ModelIdnKey
        {
            get { return _ModelIdnKey; }
        }

        #endregion

        private IBranchSoftKeyInfo _PreferencesKey;

        #endregion variables

        #region Construction

        /// <summary>
        /// args must hold at least three items in the order title, FSPMeasurement,
        /// FSPMeasViewContainer; a shorter array or a different type throws on the indexing or the
        /// casts.
        /// </summary>
        public FSPModeSetupPanelInfo(IDataDictionary data, object[] args)
            : base(data, args)
        {
            Name = "FSPModeSetupPanelInfo";

            _data = data;
            Title = (string)args[0];
            _fspMeas = (FSPMeasurement)args[1];
            _measView = (FSPMeasViewContainer)args[2];

            HelpContext = 41151;

            // These keys are the ones FSPModeStateFactory assigns to its model type and IDN mode
            // parameters.
            m_modelType = _dataDictionary.SafeGet<IEnumParameter>("Current RSRLC Mode");
            m_modelIdn = _dataDictionary.SafeGet<IEnumParameter>("Current IDN Mode");

            // create Soft Keys
            _ModelTypeKey = (IOneOfNBranchSoftKeyInfo)SoftKeyInfoFactory.CreateInstance(_ModelTypeKey);
            _ModelIdnKey = (IOneOfNBranchSoftKeyInfo)SoftKeyInfoFactory.CreateInstance(_ModelIdnKey);
            _PreferencesKey = (IBranchSoftKeyInfo)SoftKeyInfoFactory.CreateInstance(_PreferencesKey);

            // create the Model Type Soft Key
            _ModelTypeKey.LabelText1 = "Compatibility";
            _ModelTypeKey.LabelText2 = "Model";
            _ModelTypeKey.ButtonStyle = OneOfNBranchStyle.Many;
            // Positions 0, 1 and 6 place the three keys, so positions 2 to 5 stay empty on this
            // panel.
            _ModelTypeKey.Position = 0;
            _ModelTypeKey.BranchContext = new SoftPanelActivationInfo(typeof(ModelTypePanelInfo), new object[] { _data, _fspMeas, _measView });
            _ModelTypeKey.HelpContext = 41152;

            // create the Model Idn Soft Key
            _ModelIdnKey.LabelText1 = "Mode IDN";
            _ModelIdnKey.LabelText2 = "Response";
            _ModelIdnKey.ButtonStyle = OneOfNBranchStyle.Many;
            _ModelIdnKey.Position = 1;
            _ModelIdnKey.BranchContext = new SoftPanelActivationInfo(typeof(ModelIdnPanelInfo), new object[] { _data, _fspMeas, _measView });
            _ModelIdnKey.HelpContext = 41153;

            // create the Preferences Soft Key
            _PreferencesKey.LabelText1 = "Preferences";
            _PreferencesKey.ButtonStyle = BranchStyle.Normal;
            _PreferencesKey.Position = 6;
            _PreferencesKey.BranchContext = new SoftPanelActivationInfo(typeof(PreferencesPanelInfo), new object[] { _data, _fspMeas, _measView });

            // ** Model Panel Buttons **
            Add(_ModelTypeKey);

            Add(_ModelIdnKey);

            Add(_PreferencesKey);

            // The handlers ignore sender and e, so calling them with null fills both readbacks
            // now; without these calls the readbacks would stay unset until the first value change
            // after ConnectEvents.
            ModeType_ValueChanged(null, null);

            ModeIdn_ValueChanged(null, null);
        }
        #endregion
        #region methods

        #region ConnectEvents/DisconnectEvents

        protected override void ConnectEvents()
        {
            base.ConnectEvents();

            // The delegate is kept in a field so that DisconnectEvents removes exactly the handler
            // added here; the Contains check skips the subscription when the dictionary lacks the
            // key.
            _ModelTypeChanged = ModeType_ValueChanged;
            if (_dataDictionary.Contains("Current RSRLC Mode"))
            {
                m_modelType.ValueChanged += _ModelTypeChanged;
            }

            _ModelIdnChanged = ModeIdn_ValueChanged;
            if (_dataDictionary.Contains("Current IDN Mode"))
            {
                m_modelIdn.ValueChanged += _ModelIdnChanged;
            }
        }

        protected override void DisconnectEvents()
        {
            base.DisconnectEvents();

            // A null delegate means ConnectEvents never ran, so there is no handler to remove.
            if ((_ModelTypeChanged != null) && (_dataDictionary.Contains("Current RSRLC Mode")))
            {
                m_modelType.ValueChanged -= _ModelTypeChanged;
            }

            if ((_ModelIdnChanged != null) && (_dataDictionary.Contains("Current IDN Mode")))
            {
                m_modelIdn.ValueChanged -= _ModelIdnChanged;
            }
        }
        #endregion

        #region helper functions

        private void ModeType_ValueChanged(object sender, EventArgs e)
        {
            // The readback is the mode value appended to a fixed prefix; for FSU, the text becomes
            // that prefix followed by FSU.
            ModelTypeKey.Readback1 = "R&&S " + m_modelType.Value;
        }

        private void ModeIdn_ValueChanged(object sender, EventArgs e)
        {
            // A value outside the three cases leaves the readback as it was.
            switch ((IDNResponseModeEnum)m_modelIdn.Value)
            {
                case IDNResponseModeEnum.Compatibility:
                    ModelIdnKey.Readback1 = "Compatibility";
                    break;
                case IDNResponseModeEnum.System:
                    ModelIdnKey.Readback1 = "System";
                    break;
                case IDNResponseModeEnum.User:
                    ModelIdnKey.Readback1 = "User";
                    break;
            }
        }
        #endregion
        #endregion methods

        #region variables
        private System.EventHandler _ModelTypeChanged;
        private System.EventHandler _ModelIdnChanged;
        private IDataDictionary _data;
        private FSPMeasurement _fspMeas;
        private FSPMeasViewContainer _measView;
        private IEnumParameter m_modelType;
        private IEnumParameter m_modelIdn;
        #endregion variables
    }
}
