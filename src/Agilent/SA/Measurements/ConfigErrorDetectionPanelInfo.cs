/*
 * Builds the Error Report soft panel. It has two On/Off rotary keys: one bound to the
 * InvalidCharacterDetection enum parameter and one bound to DataOutOfRangeDetection, both read
 * from the data dictionary passed in. Each key is created, labelled, bound, named and given a
 * fixed position before it is added to the panel.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Agilent.SA.AppCommon;
using Agilent.SA.Physics;
using Agilent.SA.Types;

namespace Agilent.SA.Measurements
{
	/// <summary>
	///     Soft panel for the configuration error report settings.
	/// </summary>
	internal class ConfigErrorDetectionPanelInfo : SoftPanelInfo
	{

		private IRotarySoftKeyInfo _invalidCharacterDetectionKey = null;
		private IRotarySoftKeyInfo _dataOutOfRangeDetectionKey = null;

		private IEnumParameter _invalidCharacterDetection = null;
		private IEnumParameter _dataOutOfRangeDetection = null;

		/// <summary>
		///		Creates an instance of the Config Errors Detecion PanelInfo
		/// </summary>
		/// <param name="dict"></param>
		public ConfigErrorDetectionPanelInfo(IDataDictionary dict) : base(dict)
		{
			// The parameters are fetched first because each key's SelectedEnumParameter is set
			// from these fields further down.
			_invalidCharacterDetection = dict.SafeGet<IEnumParameter>("InvalidCharacterDetection");
			_dataOutOfRangeDetection = dict.SafeGet<IEnumParameter>("DataOutOfRangeDetection");
			_invalidCharacterDetectionKey = SoftKeyInfoFactory.CreateInstance(_invalidCharacterDetectionKey); 
			_dataOutOfRangeDetectionKey = SoftKeyInfoFactory.CreateInstance(_dataOutOfRangeDetectionKey);

			_invalidCharacterDetectionKey.ButtonStyle = RotaryStyle.Normal;
			_invalidCharacterDetectionKey.LabelText1 = "Invalid Char";
			// Binding ties the rotary to the dictionary parameter, and the two elements map the On
			// and Off labels to OnOff values.
			_invalidCharacterDetectionKey.SelectedEnumParameter = _invalidCharacterDetection;
			_invalidCharacterDetectionKey.AddElement("On", OnOff.On);
			_invalidCharacterDetectionKey.AddElement("Off", OnOff.Off);
			_invalidCharacterDetectionKey.Name = "_invalidCharacterDetectionKey";
			// Positions 0 and 1 place the two keys in the panel's first two slots.
			_invalidCharacterDetectionKey.Position = 0;
			Add(_invalidCharacterDetectionKey);

			// TwoLine style lets this label span both LabelText1 and LabelText2, unlike the
			// single-label Normal key above.
			_dataOutOfRangeDetectionKey.ButtonStyle = RotaryStyle.TwoLine;
			_dataOutOfRangeDetectionKey.LabelText1 = "Data Out Of";
			_dataOutOfRangeDetectionKey.LabelText2 = "Range";
			_dataOutOfRangeDetectionKey.SelectedEnumParameter = _dataOutOfRangeDetection;
			_dataOutOfRangeDetectionKey.AddElement("On", OnOff.On);
			_dataOutOfRangeDetectionKey.AddElement("Off", OnOff.Off);
			_dataOutOfRangeDetectionKey.Name = "_dataOutOfRangeDetectionKey";
			_dataOutOfRangeDetectionKey.Position = 1;
			Add(_dataOutOfRangeDetectionKey);

			//Name and picture that show up at the top of the panel
			Title = "Error Report";
			// The panel name mirrors its title.
			Name = Title;
		}
	} //end class ConfigErorr Detection Panel Info
} //end namespace Agilent.SA.Measurements
