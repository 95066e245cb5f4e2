/*
 * Builds the CCDF measurement setup soft panel with value keys for target counts and measurement
 * cycles and an IF gain key that branches to IfGainPanelInfo. The IF gain readback is set once
 * when the panel is built. After that, OnIfGainChanged refreshes it whenever the IFGainAuto or
 * IFGain parameter changes, as long as ConnectEvents has subscribed. When the IF gain subpanel
 * activates, its help contexts are set to the values for this measurement.
 */
using System;
using System.Resources;
using System.Windows.Forms;

using Agilent.SA.AppCommon;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;

using Agilent.SA.Utils;


using Keysight.SA.Data;


namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// The SoftPanelInfo for the CCDF2 Measurement
    /// </summary>
    class CcdfMeasSetupPanelInfo : SoftPanelInfo
    {
        protected IActiveFunctionSoftKeyInfo _measCounts;
        protected IActiveFunctionSoftKeyInfo _measCycles;
        protected IAutoOneOfNSoftKeyInfo _IFGain;

        private delegate void ifGainDelegate(bool isAuto, bool isHighGain);

        public CcdfMeasSetupPanelInfo(IDataDictionary data, object[] args)
            : base(data, args)
        {
            // Builds the keys after the base constructor has run.
            InitializePanel();
        }

        private void InitializePanel()
        {
            HelpContext = 7529;

            ResourceManager rm = new ResourceManager(typeof(CcdfMeasSetupPanelInfo));

            // Instantiate the new soft keys
            _measCounts = SoftKeyInfoFactory.CreateInstance(_measCounts);
            _measCycles = SoftKeyInfoFactory.CreateInstance(_measCycles);
            _IFGain = SoftKeyInfoFactory.CreateInstance(_IFGain);

            // Soft Key 1:  Target Counts  
            _measCounts.ButtonStyle = ActiveFunctionStyle.ValueOnly;
            _measCounts.HelpContext = 7506;
            _measCounts.LabelText1 = rm.GetString("MeasCountsLabelText1");
            // The key edits the TargetCounts parameter directly, so the value shown is the
            // parameter's own value.
            _measCounts.SelectedDataParameter = _dataDictionary.SafeGet<IParameter>(CCDFMeasNameStrings.TargetCounts);

            // Soft Key 2:  Meas Cycles 
            _measCycles.ButtonStyle = ActiveFunctionStyle.ValueOnly;
            _measCycles.HelpContext = 7507;
            _measCycles.LabelText1 = rm.GetString("MeasCyclesLabelText1");
            _measCycles.SelectedDataParameter = _dataDictionary.SafeGet<IParameter>(CCDFMeasNameStrings.MeasCycles);


            // IF Gain
            _IFGain.LabelText1 = rm.GetString("IFGainLabelText1");
            _IFGain.HelpContext = 7530;
            // The readback is computed here once; later updates come only through OnIfGainChanged.
            _IFGain.Readback1 = IfGainPanelInfo.GetReadback(_dataDictionary);
            _IFGain.SelectedEnumParameter = _dataDictionary.SafeGet<IEnumParameter>("IFGainAuto");
            // Selecting this key opens IfGainPanelInfo and calls OnIfGainPanelActivated with that
            // panel.
            _IFGain.BranchContext = new SoftPanelActivationInfo(typeof(IfGainPanelInfo), new EventHandler(OnIfGainPanelActivated));

         
            // Now add everything
            Add(_measCounts);
            Add(_measCycles);

            AddBlankKey();
            AddBlankKey();

            Add(_IFGain);

            AddBlankKey();
            AddBlankKey();


            Name = "CcdfMeasSetupPanelInfo";
            Title = rm.GetString("Title");
        }

        /// <summary>
        /// Each lookup is null-checked, so a dictionary that lacks either parameter just skips that
        /// subscription.
        /// </summary>
        protected override void ConnectEvents()
        {
            base.ConnectEvents();

            if (_dataDictionary != null)
            {
                IBooleanParameter ifGainAuto = _dataDictionary.SafeGet<IBooleanParameter>("IFGainAuto");
                if (ifGainAuto != null)
                    ifGainAuto.ValueChanged += OnIfGainChanged;

                IBooleanParameter ifGain = _dataDictionary.SafeGet<IBooleanParameter>("IFGain");
                if (ifGain != null)
                    ifGain.ValueChanged += OnIfGainChanged;
            }
        }

        /// <summary>
        /// Removes the same two handlers that ConnectEvents adds, so the panel stops tracking IF
        /// gain while disconnected.
        /// </summary>
        protected override void DisconnectEvents()
        {
            base.DisconnectEvents();

            if (_dataDictionary != null)
            {
                IBooleanParameter ifGainAuto = _dataDictionary.SafeGet<IBooleanParameter>("IFGainAuto");
                if (ifGainAuto != null)
                    ifGainAuto.ValueChanged -= OnIfGainChanged;

                IBooleanParameter ifGain = _dataDictionary.SafeGet<IBooleanParameter>("IFGain");
                if (ifGain != null)
                    ifGain.ValueChanged -= OnIfGainChanged;
            }
        }

        private void OnIfGainChanged(object sender, EventArgs e)
        {
            MethodInvoker updateIfGainReadbackDelegate = new MethodInvoker(() =>
            {
                _IFGain.Readback1 = IfGainPanelInfo.GetReadback(_dataDictionary); ;
            });
            // The change event can fire off the UI thread, so the readback update is posted to the
            // soft panel's thread.
            ControlsHelper.SafeBeginInvoke(SoftPanel, updateIfGainReadbackDelegate);
        }

        /// <summary>
        /// Only acts when the sender is an IfGainPanelInfo; any other sender is ignored.
        /// </summary>
        private void OnIfGainPanelActivated(object sender, EventArgs ea)
        {
            var ifGainPanelInfo = sender as IfGainPanelInfo;

            // Adjust help context based on whether we are top level panel or subpanel
            if (ifGainPanelInfo != null)
            {
                ifGainPanelInfo.HelpContext = 7530;
                ifGainPanelInfo.IfGainAuto.HelpContext = 7509;
                ifGainPanelInfo.HighGain.HelpContext = 7510;
                ifGainPanelInfo.LowGain.HelpContext = 7510;
            }
        }
        
    }
}
