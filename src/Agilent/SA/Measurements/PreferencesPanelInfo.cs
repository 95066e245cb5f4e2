/*
 * Builds the Preferences soft panel, which has a Band Type FFT On/Off rotary, a branch key for the
 * maximum FFT width that opens FftLimitWidthPanelInfo, and a branch key at position 6 that opens
 * the Error Report panel. Parameters come from the dictionary passed in, while the platform
 * database hashtable comes from the measurement passed as constructorArgs[1]. FftLimitWidthChanged
 * recomputes the width key's visibility and readback when the width or its auto flag changes while
 * events are connected, and it is also set as the panel's ActiveContext.
 */
using System;
using System.Collections;
using Keysight.SA.Data;
using Agilent.SA.Application;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Physics;
using Agilent.SA.Types;

namespace Agilent.SA.Measurements
{
	/// <summary>
	///     Preferences soft panel.
	/// </summary>
	internal class PreferencesPanelInfo : SoftPanelInfo
	{
		private IRotarySoftKeyInfo _bandTypeFftAutoKey;

		private FSP.FSPMeasurement _fspMeas;
		private IBranchSoftKeyInfo _configErrorDetectionKey;
		private IOneOfNBranchSoftKeyInfo _fftLimitWidthBtn;

		private IEnumParameter _bandTypeFftAuto;
		/// <summary>
		/// FFT Limit Width auto on/off parameter
		/// </summary>
		private IBooleanParameter _fftLimitWidthAuto;
		/// <summary>
		/// FFT Limit width parameter
		/// </summary>
		private IFrequencyParameter _fftLimitWidth;

		/// <summary>
		/// Platform database
		/// </summary>
		private Hashtable _platform = null;

		/// <summary>
		///		Creates an instance of the PreferencesPanelInfo
		/// </summary>
		/// <param name="dict"></param>
		public PreferencesPanelInfo(IDataDictionary dict) : base(dict)
		{
		}
		
		/// <summary>
		///		Creates a new PreferencesPanelInfo panel and initializes it.
		/// </summary>
		/// <param name="dict"></param>
		/// <param name="constructorArgs">[1]: ref to FSPMeas</param>
		public PreferencesPanelInfo(IDataDictionary dict, object[] constructorArgs) : base(dict,constructorArgs)
		{
			var dataDictionary = (DataDictionary) dict;
			// constructorArgs[1] must be an FSPMeasurement, or this cast throws.
			_fspMeas = (FSP.FSPMeasurement) constructorArgs[1];

			//Reference to the Parent Measurement's Data Dictionary
			_platform = ((MeasurementBase)_fspMeas).DataDictionary.SafeGet<Hashtable>("PlatformDatabase");

			_bandTypeFftAuto = dict.SafeGet<IEnumParameter>("BandTypeFftAuto");
			_fftLimitWidth = dict.SafeGet<IFrequencyParameter>("FftLimitWidth");
			_fftLimitWidthAuto = dict.SafeGet<IBooleanParameter>("FftLimitWidthAuto");
			_fftLimitWidthBtn = SoftKeyInfoFactory.CreateInstance(_fftLimitWidthBtn); 
			_bandTypeFftAutoKey = SoftKeyInfoFactory.CreateInstance(_bandTypeFftAutoKey);
			_configErrorDetectionKey = SoftKeyInfoFactory.CreateInstance(_configErrorDetectionKey);

			_bandTypeFftAutoKey.ButtonStyle = RotaryStyle.Normal;
			_bandTypeFftAutoKey.LabelText1 = "Band Type FFT";
			_bandTypeFftAutoKey.SelectedEnumParameter = _bandTypeFftAuto;
			_bandTypeFftAutoKey.AddElement("On", OnOff.On);
			_bandTypeFftAutoKey.AddElement("Off", OnOff.Off);
			_bandTypeFftAutoKey.Name = "_bandTypeFftAutoKey";
			Add(_bandTypeFftAutoKey);

			_fftLimitWidthBtn.Name = "_fftLimitWidthBtn";
			_fftLimitWidthBtn.SetMultilineLabels("Max " + SoftpanelResources.FFTWidth);
			// "Auto" is only the starting readback, and FftLimitWidthChanged replaces it once it
			// runs.
			_fftLimitWidthBtn.SetMultilineReadback("Auto");
			// The dictionary is passed on as the constructor argument list for the width panel.
			_fftLimitWidthBtn.BranchContext = new SoftPanelActivationInfo(
				typeof(FftLimitWidthPanelInfo), new object[] { _dataDictionary });
			Add(_fftLimitWidthBtn);
			
			//Configuration Error Detection softkeys
			_configErrorDetectionKey.LabelText1 = "Config";
			_configErrorDetectionKey.LabelText2 = "Error Report";
			_configErrorDetectionKey.ButtonStyle = BranchStyle.Fixed;
			// Fixes this key at slot 6 of the panel.
			_configErrorDetectionKey.Position = 6;
			_configErrorDetectionKey.BranchContext = new SoftPanelActivationInfo(typeof(ConfigErrorDetectionPanelInfo),
				new object[] { _dataDictionary});
			Add(_configErrorDetectionKey);

			//Name and picture that show up at the top of the panel
			Title = "Preferences";
			Name = Title;

			// Update button state
			ActiveContext = (sender, e) => FftLimitWidthChanged(sender, e);
		}

		/// <summary>
		/// Connects the events.
		/// </summary>
		protected override void ConnectEvents()
		{
			// update the UI
			if (_fftLimitWidth != null)
			{
				// The readback depends on both the width and its auto flag, so a change to either
				// one refreshes the key.
				_fftLimitWidth.ValueChanged += FftLimitWidthChanged;
			}
			if (_fftLimitWidthAuto != null)
			{
				_fftLimitWidthAuto.ValueChanged += FftLimitWidthChanged;
			}
			base.ConnectEvents();
		}

		/// <summary>
		/// Disconnects the events.
		/// </summary>
		protected override void DisconnectEvents()
		{
			//update the UI
			if (_fftLimitWidth != null)
			{
				// Removes the same handler from both parameters, which keeps repeated connect and
				// disconnect cycles from stacking duplicate subscriptions.
				_fftLimitWidth.ValueChanged -= FftLimitWidthChanged;
			}
			if (_fftLimitWidthAuto != null)
			{
				_fftLimitWidthAuto.ValueChanged -= FftLimitWidthChanged;
			}
			base.DisconnectEvents();
		}

		private void FftLimitWidthChanged(object sender,EventArgs e)
		{
			// Visibility follows the PrefilterAvail entry of the platform database and is
			// refreshed on every call before the auto check, and the cast requires that entry to
			// hold a bool.
			_fftLimitWidthBtn.Visible = (bool)this._platform["PrefilterAvail"];
			// In auto mode the readback is just "Auto" and the width value is never read.
			if (_fftLimitWidthAuto.Value)
			{
				_fftLimitWidthBtn.SetMultilineReadback("Auto");
				return;
			}
			double fftLimitWidth =_dataDictionary.SafeGet<IFrequencyParameter>("FftLimitWidth").Value;

			// build readback
			string sRBack;
			// Above 40 MHz the label comes from FftLimitWidthPanelInfo's static values: widths up
			// to IntermedBw get IntermedLabel, and larger widths get MaxLabel.
			if (fftLimitWidth > 40.0e6)
			{

				// Those static values are filled from the platform database on first use, while
				// MaxLabel is still null.
				if (FftLimitWidthPanelInfo.MaxLabel == null)
				{
					FftLimitWidthPanelInfo.InitStaticElements(_platform);
				}
				sRBack = fftLimitWidth <= FftLimitWidthPanelInfo.IntermedBw ? FftLimitWidthPanelInfo.IntermedLabel : FftLimitWidthPanelInfo.MaxLabel;
			}
			else if (fftLimitWidth == 40e6) 
				sRBack = "≤40 MHz";
			else if (fftLimitWidth >= 25e6) 
				sRBack = "≤25 MHz";
			else if (fftLimitWidth >= 10e6) 
				sRBack = "≤10 MHz";
			else if (fftLimitWidth >= 7.99E6)
				sRBack = "≤7.99 MHz";
			else if (fftLimitWidth >= 411900) 
				sRBack = "<411.9 kHz";
			else if (fftLimitWidth >= 167400) 
				sRBack = "<167.4 kHz";
			else if (fftLimitWidth >= 28810) 
				sRBack = "<28.81 kHz";
			else
				sRBack = "<4.01 kHz";

			// Below 40 MHz the chain takes the first threshold the width reaches. For example,
			// 30e6 fails the exact 40e6 test and passes 25e6, giving "≤25 MHz", and 300000 is
			// under 411900 but reaches 167400, giving "<167.4 kHz".
			_fftLimitWidthBtn.SetMultilineReadback(sRBack);
		}
	} //end class PreferencesPanelInfo
} //end namespace Agilent.SA.Measurements
