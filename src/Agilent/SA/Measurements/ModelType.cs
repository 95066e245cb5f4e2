using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Types;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements
{
	/// <summary>
	///     Soft panel for selecting the compatibility model.
	/// </summary>
	internal class ModelTypePanelInfo : SoftPanelInfo
	{
		private IOneOfNSelectionSoftKeyInfo _fse;
		private IOneOfNSelectionSoftKeyInfo _fsp;
		private IOneOfNSelectionSoftKeyInfo _fsu;
		private IOneOfNSelectionSoftKeyInfo _esu;
		private IOneOfNSelectionSoftKeyInfo _fsl;
		private readonly Agilent.SA.Measurements.FSP.FSPMeasurement _fspMeas;

		/// <summary>
		///		Constructor
		/// </summary>
		/// <param name="dict"></param>
		public ModelTypePanelInfo(IDataDictionary dict) : 
			base(dict)
		{
		}
		
		/// <summary>
		///		Creates a new ModelTypePanelInfo panel and initializes it.
		/// </summary>
		/// <param name="dict"></param>
		/// <param name="constructorArgs">[1]: ref to FSPMeasurement</param>
		public ModelTypePanelInfo(IDataDictionary dict, object[] constructorArgs) : 
			base(dict, constructorArgs)
		{
			var dataDictionary = (DataDictionary) dict;
			// constructorArgs[1] must be an FSPMeasurement. A wrong type throws
			// InvalidCastException, and an array shorter than two elements throws
			// IndexOutOfRangeException.
			_fspMeas = (Agilent.SA.Measurements.FSP.FSPMeasurement) constructorArgs[1];
			HelpContext = 0xA0C0;
			// Create softkeys
			_fse = SoftKeyInfoFactory.CreateInstance(_fse);
			_fsp = SoftKeyInfoFactory.CreateInstance(_fsp);
			_fsu = SoftKeyInfoFactory.CreateInstance(_fsu);
			_esu = SoftKeyInfoFactory.CreateInstance(_esu);
			_fsl = SoftKeyInfoFactory.CreateInstance(_fsl);

			((IImmediateActionSoftKeyInfo) _fse).LabelText1 = "R&&S FSE";
			((IBranchInfo) _fse).BranchContext = ReturnToPrevious;
			((IOneOfNSelectionInfo) _fse).ButtonData = FSPRLCType.FSE;
			_fse.HelpContext = 0xA0C3;

			((IImmediateActionSoftKeyInfo) _fsp).LabelText1 = "R&&S FSP";
			((IBranchInfo) _fsp).BranchContext = ReturnToPrevious;
			((IOneOfNSelectionInfo) _fsp).ButtonData = FSPRLCType.FSP;
			_fsp.HelpContext = 0xA0C4;

			((IImmediateActionSoftKeyInfo) _fsu).LabelText1 = "R&&S FSU";
			((IBranchInfo) _fsu).BranchContext = ReturnToPrevious;
			((IOneOfNSelectionInfo) _fsu).ButtonData = FSPRLCType.FSU;
			_fsu.HelpContext = 0xA0C5;

			((IImmediateActionSoftKeyInfo) _esu).LabelText1 = "R&&S ESU";
			((IBranchInfo) _esu).BranchContext = ReturnToPrevious;
			((IOneOfNSelectionInfo) _esu).ButtonData = FSPRLCType.ESU;
			_esu.HelpContext = 0xA0C6;

			((IImmediateActionSoftKeyInfo) _fsl).LabelText1 = "R&&S FSL";
			((IBranchInfo) _fsl).BranchContext = ReturnToPrevious;
			((IOneOfNSelectionInfo) _fsl).ButtonData = FSPRLCType.FSL;
			_fsl.HelpContext = 0xA0C7;

			Add(_fse);
			Add(_fsp);
			Add(_fsu);
			Add(_esu);
			Add(_fsl);

			//Name and picture that show up at the top of the panel
			Title = "Compat Model";
			Name = Title;

			//OneOfN list used for enforcing the stateless behavior of the OneOfN softkeys...you must create this,
			//it doesn't get created automatically
			var oneOfN = new OneOfNInfoList(new IOneOfNSelectionInfo[] {_fse, _fsp, _fsu, _esu, _fsl}) {
				// Binding the list to "Current RSRLC Mode" ties the highlighted key to that
				// parameter. Each key's ButtonData is the FSPRLCType value it stands for in that
				// parameter.
				BindParameter = _dataDictionary.SafeGet<IEnumParameter>("Current RSRLC Mode")
			};
			// bind it to the parameter
			OneOfNInfoListCollection.Add(oneOfN);
		}
	} //end class ModelTypePanelInfo

	/// <summary>
	///     Soft panel for selecting the IDN response.
	/// </summary>
	internal class ModelIdnPanelInfo : SoftPanelInfo
	{
		private IOneOfNSelectionSoftKeyInfo _compat;
		private IOneOfNSelectionSoftKeyInfo _system;
		private IActiveOneOfNSelectionSoftKeyInfo _user;
		private EventHandler _ModelTypeChanged = null;
		private readonly Agilent.SA.Measurements.FSP.FSPMeasurement _fspMeas;
		private readonly Agilent.SA.Measurements.FSP.FSPMeasViewContainer _measView;

		#region properties

		// data dictionary parameter references
		/// <summary>
		/// Model type parameter
		/// </summary>
		private IEnumParameter m_modelType = null;
		/// <summary>
		/// FSE IDN string parameter
		/// </summary>
		private IStringParameter m_fseIdn = null;
		/// <summary>
		/// FSP IDN string parameter
		/// </summary>
		private IStringParameter m_fspIdn = null;
		/// <summary>
		/// FSU IDN string parameter
		/// </summary>
		private IStringParameter m_fsuIdn = null;
		/// <summary>
		/// ESU IDN string parameter
		/// </summary>
		private IStringParameter m_esuIdn = null;
		/// <summary>
		/// FSL IDN string parameter
		/// </summary>
		private IStringParameter m_fslIdn = null;
		/// <summary>
		/// IDN enum parameter
		/// </summary>
		private IEnumParameter m_modelIdn = null;

		#endregion

		/// <summary>
		///		Constructor
		/// </summary>
		/// <param name="dict"></param>
		public ModelIdnPanelInfo(IDataDictionary dict) : 
			base(dict)
		{
		}

		/// <summary>
		///		Creates a new ModelIdnPanelInfo panel and initializes it.
		/// </summary>
		public ModelIdnPanelInfo(IDataDictionary dict, object[] constructorArgs) : 
			base(dict, constructorArgs)
		{
			// The model parameter is fetched first because ModeType_ValueChanged, called at the
			// end of this constructor, dereferences it.
			m_modelType = _dataDictionary.SafeGet<IEnumParameter>("Current RSRLC Mode");

			m_fseIdn = _dataDictionary.SafeGet<IStringParameter>("RSRLC FSE String");
			m_fspIdn = _dataDictionary.SafeGet<IStringParameter>("RSRLC FSP String");
			m_fsuIdn = _dataDictionary.SafeGet<IStringParameter>("RSRLC FSU String");
			m_esuIdn = _dataDictionary.SafeGet<IStringParameter>("RSRLC ESU String");
			m_fslIdn = _dataDictionary.SafeGet<IStringParameter>("RSRLC FSL String");

			m_modelIdn = _dataDictionary.SafeGet<IEnumParameter>("Current IDN Mode");
			HelpContext = 0xA0C1;
			
			// initialize local objects.
			var dataDictionary = (DataDictionary) dict;
			_fspMeas = (Agilent.SA.Measurements.FSP.FSPMeasurement) constructorArgs[1];
			// constructorArgs[2] must be the FSPMeasViewContainer. It is handed to the alpha
			// editor when the User key is pressed.
			_measView = (Agilent.SA.Measurements.FSP.FSPMeasViewContainer) constructorArgs[2];

			// Create softkeys
			_compat = SoftKeyInfoFactory.CreateInstance(_compat);
			_system = SoftKeyInfoFactory.CreateInstance(_system);
			_user = SoftKeyInfoFactory.CreateInstance(_user);

			((IImmediateActionSoftKeyInfo) _compat).LabelText1 = "Compatibility";
			((IImmediateActionSoftKeyInfo) _compat).LabelText2 = "Model";
			((IImmediateActionSoftKeyInfo) _compat).ButtonStyle = ImmediateActionStyle.Fixed;
			((IBranchInfo) _compat).BranchContext = ReturnToPrevious;
			((IOneOfNSelectionInfo) _compat).ButtonData = IDNResponseModeEnum.Compat;
			_compat.HelpContext = 0xA0C6;

			((IImmediateActionSoftKeyInfo) _system).LabelText1 = "System IDN";
			((IImmediateActionSoftKeyInfo) _system).LabelText2 = "Response";
			((IImmediateActionSoftKeyInfo) _system).ButtonStyle = ImmediateActionStyle.Fixed;
			((IBranchInfo) _system).BranchContext = ReturnToPrevious;
			((IOneOfNSelectionInfo) _system).ButtonData = IDNResponseModeEnum.System;
			_system.HelpContext = 0xA0C7;

			((IActiveFunctionSoftKeyInfo) _user).LabelText1 = "User";
			((IOneOfNSelectionInfo) _user).ButtonData = IDNResponseModeEnum.User;
			// Only the User key gets a Click handler. Compat and System take no text entry and
			// just return to the previous panel.
			_user.Click += OnChangeIdn;
			_user.HelpContext = 0xA0C2;
			
			Add(_compat);
			Add(_system);
			Add(_user);

			//Name and picture that show up at the top of the panel
			Title = "IDN Response";
			Name = Title;

			//OneOfN list used for enforcing the stateless behavior of the OneOfN softkeys...you must create this,
			//it doesn't get created automatically
			var oneOfN = new OneOfNInfoList(new IOneOfNSelectionInfo[] {_compat, _system, _user}) {
				BindParameter = _dataDictionary.SafeGet<IEnumParameter>("Current IDN Mode")
			};
			// bind it to the parameter

			OneOfNInfoListCollection.Add(oneOfN);

			// Both handlers run once so the User key points at the current model's string and the
			// key states match the IDN mode. They must stay after the softkeys are created,
			// because both touch the key objects.
			ModeType_ValueChanged(null, null);
			useDefaultIdn_ValueChanged(null, null);
			// The IDN key states are refreshed through ActiveContext and are not subscribed to
			// "Current IDN Mode" in ConnectEvents.
			ActiveContext = useDefaultIdn_ValueChanged;
		}


		/// <summary>
		/// Connects the events.
		/// </summary>
		protected override void ConnectEvents()
		{
			base.ConnectEvents();
			// The delegate is stored so the same instance can be removed in DisconnectEvents. A
			// non-null field also shows that ConnectEvents has run.
			_ModelTypeChanged = ModeType_ValueChanged;

			// This subscribes only when the parameter exists in the dictionary. DisconnectEvents
			// checks the same condition, so add and remove stay paired.
			if(_dataDictionary.Contains("Current RSRLC Mode"))
			{
				m_modelType.ValueChanged += _ModelTypeChanged;
			}
		}

		/// <summary>
		/// Disconnects the events.
		/// </summary>
		protected override void DisconnectEvents()
		{
			base.DisconnectEvents();

			if(_ModelTypeChanged != null && _dataDictionary.Contains("Current RSRLC Mode"))
			{
				m_modelType.ValueChanged -= _ModelTypeChanged;
			}
		}

		/// <summary>
		/// Model type changed event handler
		/// </summary>
		/// <param name="sender">event source</param>
		/// <param name="e">event args</param>
		private void ModeType_ValueChanged(object sender, EventArgs e)
		{
			// Each model maps to its own IDN string parameter, and an unrecognised model falls
			// back to the FSP string. OnChangeIdn and OnEditDoneEvent repeat this mapping, and all
			// three must stay in step.
			switch((FSPRLCType)m_modelType.Value)
			{
				case FSPRLCType.FSE:
					_user.SelectedDataParameter = m_fseIdn;
					break;
				case FSPRLCType.FSL:
					_user.SelectedDataParameter = m_fslIdn;
					break;
				case FSPRLCType.FSP:
					_user.SelectedDataParameter = m_fspIdn;
					break;
				case FSPRLCType.FSU:
					_user.SelectedDataParameter = m_fsuIdn;
					break;
				case FSPRLCType.ESU:
					_user.SelectedDataParameter = m_esuIdn;
					break;
				default:
					_user.SelectedDataParameter = m_fspIdn;
					break;
			}
		}

		/// <summary>
		/// Change Idn button click event handler
		/// </summary>
		/// <param name="sender">event source</param>
		/// <param name="e">event args</param>
		private void OnChangeIdn(object sender, EventArgs e)
		{
			// While help mode is on, pressing the key only shows help and opens no editor.
			if (AppHelpProvider.State)
			{
				return;
			}

			var softPanelContainer = ParentControl as SoftPanelContainer;

			if (softPanelContainer != null)
			{
				var userEntry = new AlphaEditorPanel(_measView);

				// The active function's parameter readback is hidden while the editor is up. Both
				// OnEditDoneEvent and OnCancelEvent make it visible again.
				softPanelContainer.ActiveFunction.ParameterVisible = false;

				switch((FSPRLCType)m_modelType.Value)
				{
					case FSPRLCType.FSE:
						userEntry.ShowEditBox(m_fseIdn.Value);
						break;
					case FSPRLCType.FSL:
						userEntry.ShowEditBox(m_fslIdn.Value);
						break;
					case FSPRLCType.FSP:
						userEntry.ShowEditBox(m_fspIdn.Value);
						break;
					case FSPRLCType.FSU:
						userEntry.ShowEditBox(m_fsuIdn.Value);
						break;
					case FSPRLCType.ESU:
						userEntry.ShowEditBox(m_esuIdn.Value);
						break;
					default:
						userEntry.ShowEditBox(m_fspIdn.Value);
						break;
				}

				// These handlers are attached per editor instance and detached before disposal on
				// both the done and cancel paths.
				userEntry.DoneEvent += OnEditDoneEvent;
				userEntry.CancelEvent += OnCancelEvent;

				softPanelContainer.SetContext(userEntry);
			}
		}

		/// <summary>
		/// Edit done event handler
		/// </summary>
		/// <param name="sender">event source</param>
		/// <param name="e">event args</param>
		private void OnEditDoneEvent(object sender, EventArgs e)
		{
			if (AppHelpProvider.State)
			{
				return;
			}

			// Only StringEventArgs carries the edited text. With any other args no string is
			// written, and the readback restore and editor cleanup below are skipped.
			var args = e as StringEventArgs;

			if (args == null)
			{
				return;
			}

			// The model is read when editing completes, not when the editor opened, so the text
			// goes to whichever model is current at that moment.
			var selectedModelType = (FSPRLCType)m_modelType.Value;
			switch (selectedModelType)
			{
				case FSPRLCType.FSE:
					m_fseIdn.Value = args.Value;
					break;
				case FSPRLCType.FSL:
					m_fslIdn.Value = args.Value;
					break;
				case FSPRLCType.FSP:
					m_fspIdn.Value = args.Value;
					break;
				case FSPRLCType.FSU:
					m_fsuIdn.Value = args.Value;
					break;
				case FSPRLCType.ESU:
					m_esuIdn.Value = args.Value;
					break;
				default:
					m_fspIdn.Value = args.Value;
					break;
			}

			// restore original panel
			var container = ParentControl as SoftPanelContainer;
			if(container != null)
			{
				container.ActiveFunction.ParameterVisible = true;
			}

			var edit = sender as AlphaEditorPanel;
			if(edit != null)
			{
				edit.DoneEvent -= OnEditDoneEvent;
				edit.CancelEvent -= OnCancelEvent;
				edit.Dispose();
			}
		}

		/// <summary>
		/// Cancel and exit edit event handler
		/// </summary>
		/// <param name="sender">event source</param>
		/// <param name="e">event args</param>
		private void OnCancelEvent(object sender, EventArgs e)
		{
			var container = ParentControl as SoftPanelContainer;
			if(container != null)
			{
				container.ActiveFunction.ParameterVisible = true;
			}

			var edit = sender as AlphaEditorPanel;
			if(edit != null)
			{
				edit.DoneEvent -= OnEditDoneEvent;
				edit.CancelEvent -= OnCancelEvent;
				edit.Dispose();
			}
		}

		/// <summary>
		/// Handles the ValueChanged event of the useDefaultIdn enumeration parameter.
		/// </summary>
		private void useDefaultIdn_ValueChanged(object sender, EventArgs e)
		{
			// All three keys are reset first so that exactly one ends up Selected.
			_compat.KeyState = SoftKeyStates.Default;
			_system.KeyState = SoftKeyStates.Default;
			_user.KeyState = SoftKeyStates.Default;

			switch ((IDNResponseModeEnum) m_modelIdn.Value)
			{
				case IDNResponseModeEnum.Compat:
					_compat.KeyState = SoftKeyStates.Selected;
					break;
				case IDNResponseModeEnum.System:
				// Any IDN mode value outside the three listed cases shows System as selected.
				default:
					_system.KeyState = SoftKeyStates.Selected;
					break;
				case IDNResponseModeEnum.User:
					_user.KeyState = SoftKeyStates.Selected;
					break;
			}
		}
	}
} //end namespace Agilent.SA.Measurements
