/*
 * Builds and switches the result layouts shown for a measurement, picking a layout from the
 * selected measurement and window A. When the other-display license value enables it, a change to
 * either parameter is posted to the control's thread and handled under the measurement's state
 * lock. There a named layout is created on first use, activated and sized, and SynchronizeEvents
 * moves event connections from the old result controls to the new ones. DrawResults sends fresh
 * results to the CCDF/APD, RF envelope or OBW view and clears the measurement's ResultsUpdated
 * flag; any other case falls back to the base swept drawing. Hardkey overrides point the soft
 * panel at fixed menu contexts.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.GPSA;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
	/// <summary>
	/// Owns the three extra result views and decides which layout the base container's results view
	/// shows; the swept result and ampcor editor controls come from the base class.
	/// </summary>
	public class FSPMeasViewContainer : GpsaMeasViewContainer
	{
		IEnumParameter m_curMeas;
		FSPMeasurement m_theMeas;
		IBooleanParameter m_dispWindowA;
		protected IIntParameter m_2SplitWndLic;
		protected IIntParameter m_otherDispEnable;
		CcdfGraphView m_ccdfView;
		RfEnvelopeView m_rfEnvView;
		ObwMeasurementView m_obwView;
		/// <summary>
		/// Set the first time ChangeView runs, so the initial layout is built at most once.
		/// </summary>
		bool _initView = false;

		/// <summary>
		/// Builds the CCDF/APD, RF envelope and OBW views of the measurement and follows the
		/// selected measurement and window A, so the layout changes with them.
		/// </summary>
		public FSPMeasViewContainer(Agilent.SA.Application.IMeasurement meas, Agilent.SA.FSP.FSPApplicationDisplay display)
			: base(meas, display)
		{
			// The cast requires an FSPMeasurement; any other measurement type throws
			// InvalidCastException here.
			m_theMeas = (FSPMeasurement)meas;
			m_curMeas = m_theMeas.DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
			m_dispWindowA = m_theMeas.DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.DisplayWindowA);
			m_2SplitWndLic = m_theMeas.DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.TwoSeperatedWindowsLicense);
			m_otherDispEnable = m_theMeas.DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.OtherDisplayLicense);

			// The CCDF and OBW views register their parameter handlers with this manager.
			EventConnectionManager manager = new EventConnectionManager();
			// One manager is shared by the CCDF and OBW views; the RF envelope view is built
			// without one.
			m_ccdfView = new CcdfGraphView(meas, manager);
			m_rfEnvView = new RfEnvelopeView(meas);
			m_obwView = new ObwMeasurementView(meas, manager);

			m_curMeas.ValueChanged += CurrentMeasurement_ValueChanged;
			m_dispWindowA.ValueChanged += DisplayWindowA_ValueChanged;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
					components = null;
				}
				if (m_ccdfView != null)
				{
					m_ccdfView.Dispose();
					m_ccdfView = null;
				}
				if (m_rfEnvView != null)
				{
					m_rfEnvView.Dispose();
					m_rfEnvView = null;
				}
				if (m_obwView != null)
				{
					m_obwView.Dispose();
					m_obwView = null;
				}
			}
			base.Dispose(disposing);
		}

		public bool FspSplitWindowDisplay 
		{
			// True only when the license parameter equals exactly 888; every other value,
			// including 0, reads as false.
			get { return m_2SplitWndLic.Value == 888; }
		}

		public bool FspOtherDisplayEnable  
		{
			// This test gates every layout switch below and the custom drawing path; when false,
			// the handlers do nothing and drawing uses the base class.
			get { return m_otherDispEnable.Value == 888; }
		}

		public bool FspDisplayWindowA  
		{
			get { return m_dispWindowA.Value; }
		}

		/// <summary>
		/// Does nothing unless the other display is enabled. The layout work is posted with
		/// SafeBeginInvoke, so it runs later on the control's thread and never on the caller's
		/// thread.
		/// </summary>
		public void CurrentMeasurement_ValueChanged(object sender, System.EventArgs e)
		{
			if (FspOtherDisplayEnable)
			{
				ControlsHelper.SafeBeginInvoke(this, () =>
				{
					lock (m_theMeas.StateLock)
					{
						// 在切换模式的时候，会将Ampcor Table Editor关闭（如果之前是打开的话）
						IBooleanParameter ampcorTableEditorState = DataDictionary.SafeGet<IBooleanParameter>("AmpcorTableEditorState");
						List<Control> controls = new List<Control>();
						List<Control> newControls = new List<Control>();

						// APD and CCDF share one view and one layout, which is named by the CCDF
						// view.
						switch (m_curMeas.Value)
						{
							case (int)CurMeasEnum.APD:
							case (int)CurMeasEnum.CCDF:
								{
									if (ampcorTableEditorState.Value)
									{
										ampcorTableEditorState.Value = false;
									}

									// A layout is added only while its name is missing, so
									// repeated switches reuse the same layout and controls instead
									// of adding duplicates.
									if (!_resultsView.FindLayout(m_ccdfView.ViewName))
									{
										controls.Add(m_ccdfView.CCDFTextResult);
										controls.Add(m_ccdfView.CcdfGraphResultControl);
										AddLayout(m_ccdfView.ViewName, LayoutType.Text_Graph_Graph, controls);
									}
									ActiveLayout(m_ccdfView.ViewName);
									// SetSize runs after ActiveLayout because it chooses its split
									// from ActiveLayoutName.
									SetSize();
									newControls.Add(m_ccdfView.CCDFTextResult);
									newControls.Add(m_ccdfView.CcdfGraphResultControl);
									// Rewired last, so that only the controls now on screen stay
									// connected to their events.
									SynchronizeEvents(newControls);
									break;
								}
							case (int)CurMeasEnum.WAVeform:
								{
									if (ampcorTableEditorState.Value)
									{
										ampcorTableEditorState.Value = false;
									}

									if (!_resultsView.FindLayout(m_rfEnvView.ViewName))
									{
										controls.Add(m_rfEnvView.RfEnvelopeGraph);
										controls.Add(m_rfEnvView.RfEnvelopeTextResult);
										AddLayout(m_rfEnvView.ViewName, LayoutType.Graph_Text, controls);
									}
									ActiveLayout(m_rfEnvView.ViewName);
									SetSize();
									newControls.Add(m_rfEnvView.RfEnvelopeGraph);
									newControls.Add(m_rfEnvView.RfEnvelopeTextResult);
									SynchronizeEvents(newControls);
									break;
								}
							case (int)CurMeasEnum.OBW:
								{
									if (ampcorTableEditorState.Value)
									{
										ampcorTableEditorState.Value = false;
									}

									if (!_resultsView.FindLayout("FSPObwView"))
									{
										controls.Add(m_obwView);
										AddLayout("FSPObwView", LayoutType.OneResult, controls);
									}
									ActiveLayout("FSPObwView");
									SetSize();
									newControls.Add(m_obwView);
									SynchronizeEvents(newControls);
									break;
								}
							// Every other measurement value returns to the single swept result
							// layout and leaves the ampcor editor state as it is.
							default:
								{
									if (!_resultsView.FindLayout("SweptMeasViewLayout"))
									{
										controls.Add(m_sweptMeasResultControl);
										AddLayout("SweptMeasViewLayout", LayoutType.OneResult, controls);
									}

									ActiveLayout("SweptMeasViewLayout");
									SetSize();

									newControls.Add(m_sweptMeasResultControl);
									SynchronizeEvents(newControls);
									break;
								}
						}
					}

					// Runs after the state lock is released. It calls the base class version, not
					// the override below that only opens the Frequency panel context.
					base.ProcessFrequencyKey();
				});
			}
		}

		/// <summary>
		/// Builds the start layout once, under the global data sync root. Only the graphical view
		/// type creates a layout, but _initView is set for any view type, so later calls never
		/// build one.
		/// </summary>
		protected override void ChangeView()
		{
			lock (Keysight.SA.Data.DataObject.SyncRoot)
			{
				if (!_initView)
				{
					List<Control> controls = new List<Control>();
					List<Control> newControls = new List<Control>();
					switch (m_viewType.Value)
					{
						case (int)GpsaViewType.GraphicalView:
							{
								controls.Add(m_sweptMeasResultControl);
								newControls.Add(m_sweptMeasResultControl);
								CreateViewLayout("SweptMeasViewLayout", LayoutType.OneResult, controls, newControls);
								break;
							}
					}
					_initView = true;
				}
			}
		}

		/// <summary>
		/// Does nothing when the other display is disabled, since the base class is never called.
		/// For APD, CCDF, waveform or OBW it forces the editor off and returns at once, keeping the
		/// current layout. For any other measurement, true shows the editor beside the swept result
		/// and false restores the swept-only layout.
		/// </summary>
		public override void DoAmpcorState(bool state)
		{
			if (FspOtherDisplayEnable)
			{
				if (m_curMeas.Value == (int)CurMeasEnum.APD || m_curMeas.Value == (int)CurMeasEnum.CCDF || m_curMeas.Value == (int)CurMeasEnum.WAVeform || m_curMeas.Value == (int)CurMeasEnum.OBW)
				{
					IBooleanParameter ampcorTableEditorState = DataDictionary.SafeGet<IBooleanParameter>("AmpcorTableEditorState");
					if (ampcorTableEditorState.Value)
					{
						ampcorTableEditorState.Value = false;
					}

					return;
				}


				ControlsHelper.SafeBeginInvoke(this, () =>
				{
					lock (m_theMeas.StateLock)
					{
						List<Control> controls = new List<Control>();
						List<Control> newControls = new List<Control>();
						if (state == true)
						{
							if (!_resultsView.FindLayout("AmpcorTableEditorViewLayout"))
							{
								controls.Add(m_ampcorTableEditorControl);
								controls.Add(m_sweptMeasResultControl);
								AddLayout("AmpcorTableEditorViewLayout", LayoutType.Text_Graph_Graph, controls);
							}
							ActiveLayout("AmpcorTableEditorViewLayout");
							SetSize();
							newControls.Add(m_ampcorTableEditorControl);
							newControls.Add(m_sweptMeasResultControl);
							SynchronizeEvents(newControls);
						}
						else
						{
							if (!_resultsView.FindLayout("SweptMeasViewLayout"))
							{
								controls.Add(m_sweptMeasResultControl);
								AddLayout("SweptMeasViewLayout", LayoutType.OneResult, controls);
							}
							ActiveLayout("SweptMeasViewLayout");
							SetSize();
							newControls.Add(m_sweptMeasResultControl);
							SynchronizeEvents(newControls);
						}
					}
				});
			}
		}

		/// <summary>
		/// Splits the client width for two-pane layouts: the left pane gets a third and the right
		/// pane the rest. For a width of 1000 the left gets (int)330.0 = 330 and the right 670, so
		/// any rounding remainder goes to the right. Other layout names keep their desired sizes,
		/// and SizeLayout is applied in every case.
		/// </summary>
		protected override void SetSize()
		{
			int clientSizeWidth = ViewClientSize.Width;
			int clientSizeHeigh = ViewClientSize.Height;

			int height = clientSizeHeigh;
			int width = clientSizeWidth;
			// Matching is by exact layout name, so a two-pane layout under any other name gets no
			// width split.
			switch (ActiveLayoutName)
			{
				case "FSPCCDFView":
					{
						width = (int)(clientSizeWidth * 0.33);
						if (m_ccdfView.CCDFTextResult != null)
						{
							m_ccdfView.CCDFTextResult.DesiredSize = new Size(width, height);
						}
						if (m_ccdfView.CcdfGraphResultControl != null)
						{
							m_ccdfView.CcdfGraphResultControl.DesiredSize = new Size(clientSizeWidth - width, height);
						}

						break;
					}
				case "AmpcorTableEditorViewLayout":
					{
						width = (int)(clientSizeWidth * 0.33);
						if (m_ampcorTableEditorControl != null)
						{
							m_ampcorTableEditorControl.DesiredSize = new Size(width, height);
						}
						if (m_sweptMeasResultControl != null)
						{
							m_sweptMeasResultControl.DesiredSize = new Size(clientSizeWidth - width, height);
						}

						break;
					}
				case "FSPRfEnvView":
				default:
					{
						break;
					}
			}

			SizeLayout();
		}

		/// <summary>
		/// Follows the same steps as the measurement handler, but it leaves the ampcor editor state
		/// alone and does not call the base frequency key handling.
		/// </summary>
		public void DisplayWindowA_ValueChanged(object sender, System.EventArgs e)
		{
			if (FspOtherDisplayEnable)
			{
				ControlsHelper.SafeBeginInvoke(this, () =>
				{
					lock (m_theMeas.StateLock)
					{
						List<Control> controls = new List<Control>();
						List<Control> newControls = new List<Control>();

						switch (m_curMeas.Value)
						{
							default:
								{
									if (!_resultsView.FindLayout("SweptMeasViewLayout"))
									{
										controls.Add(m_sweptMeasResultControl);
										AddLayout("SweptMeasViewLayout", LayoutType.OneResult, controls);
									}
									ActiveLayout("SweptMeasViewLayout");
									SetSize();

									newControls.Add(m_sweptMeasResultControl);
									SynchronizeEvents(newControls);
									break;
								}
							case (int)CurMeasEnum.APD:
							case (int)CurMeasEnum.CCDF:
								{
									// Gives the text pane a third and the graph two thirds of the
									// CCDF view width before layout. A width of 1000 gives 333 and
									// 666.
									m_ccdfView.CCDFTextResult.Width = (int)(m_ccdfView.Width / 3.0);
									m_ccdfView.CcdfGraphResultControl.Width = (int)(m_ccdfView.Width * 2.0 / 3.0);

									if (!_resultsView.FindLayout(m_ccdfView.ViewName))
									{
										controls.Add(m_ccdfView.CCDFTextResult);
										controls.Add(m_ccdfView.CcdfGraphResultControl);
										AddLayout(m_ccdfView.ViewName, LayoutType.Text_Graph_Graph, controls);
									}
									ActiveLayout(m_ccdfView.ViewName);
									SetSize();

									newControls.Add(m_ccdfView.CCDFTextResult);
									newControls.Add(m_ccdfView.CcdfGraphResultControl);
									SynchronizeEvents(newControls);
									break;
								}
							case (int)CurMeasEnum.WAVeform:
								{
									if (!_resultsView.FindLayout(m_rfEnvView.ViewName))
									{
										controls.Add(m_rfEnvView.RfEnvelopeGraph);
										controls.Add(m_rfEnvView.RfEnvelopeTextResult);
										AddLayout(m_rfEnvView.ViewName, LayoutType.Graph_Text, controls);
									}
									ActiveLayout(m_rfEnvView.ViewName);
									SetSize();

									newControls.Add(m_rfEnvView.RfEnvelopeGraph);
									newControls.Add(m_rfEnvView.RfEnvelopeTextResult);
									SynchronizeEvents(newControls);
									break;
								}
							case (int)CurMeasEnum.OBW:
								{
									if (!_resultsView.FindLayout("FSPObwView"))
									{
										controls.Add(m_obwView);
										AddLayout("FSPObwView", LayoutType.OneResult, controls);
									}
									ActiveLayout("FSPObwView");
									SetSize();

									newControls.Add(m_obwView);
									SynchronizeEvents(newControls);
									break;
								}
						}
					}
				});
			}
		}

		/// <summary>
		/// Any exception thrown while drawing is caught and dropped here, so it never leaves the
		/// draw call.
		/// </summary>
		protected override void DrawResults()
		{
			try
			{
				DoDraw();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Without the other-display license, drawing is always the base swept drawing.
		/// </summary>
		void DoDraw()
		{
			if (!FspOtherDisplayEnable)
			{
				base.DrawResults();
				return;
			}
			IResultsView viewer = _activeView;
			// With no active view nothing is drawn and ResultsUpdated stays set, so the next draw
			// still picks up the pending results.
			if (viewer == null)
			{
				return;
			}
			switch (m_curMeas.Value)
			{
				case (int)CurMeasEnum.CCDF:
				case (int)CurMeasEnum.APD:
					{
						// The flag check, the view update and the flag reset run under the
						// dictionary's sync root, as one step against other code that locks the
						// same root.
						lock (((ICollection)m_theMeas.DataDictionary).SyncRoot)
						{
							if (m_theMeas.ResultsUpdated == true)
							{
								m_ccdfView.UpdateResults();

								m_theMeas.ResultsUpdated = false;
							}
						}
					}
					break;
				case (int)CurMeasEnum.WAVeform:
					{
						lock (((ICollection)m_theMeas.DataDictionary).SyncRoot)
						{
							if (m_theMeas.ResultsUpdated == true)
							{
								m_rfEnvView.UpdateResults();

								m_theMeas.ResultsUpdated = false;
							}
						}
					}
					break;
				case (int)CurMeasEnum.OBW:
					{
						lock (((ICollection)m_theMeas.DataDictionary).SyncRoot)
						{
							if (m_theMeas.ResultsUpdated == true)
							{
								m_obwView.UpdateResults();

								m_theMeas.ResultsUpdated = false;
							}
						}
					}
					break;
				default:
					{
						// Measurements without a custom view use the base drawing, which leaves
						// ResultsUpdated to the base class.
						base.DrawResults();
						break;
					}
			}
		}

		/// <summary>
		/// Every ResultControl currently tracked is disconnected before the list is cleared.
		/// Clearing first would drop those references while the old controls stayed connected. Each
		/// new control is tracked, but only ResultControl instances get DoConnectEvents; plain
		/// controls such as the view objects are tracked without event wiring.
		/// </summary>
		void SynchronizeEvents(List<Control> newControls)
		{
			foreach (Control c in this.m_controls)
			{
				ResultControl rc = c as ResultControl;
				if (rc != null)
				{
					rc.DoDisconnectEvents();
				}
			}
			this.m_controls.Clear();

			foreach (Control c in newControls)
			{
				m_controls.Add(c);
				ResultControl rc = c as ResultControl;
				if (rc != null)
				{
					rc.DoConnectEvents();
				}
			}
		}


		/// <summary>
		/// Each hardkey override sets the soft panel context to a fixed menu name on
		/// FSPMeasNUllpanelInfo and passes no measurement or container.
		/// </summary>
		protected override void ProcessFrequencyKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Frequency"));
		}

		protected override void ProcessSpanKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Span"));
		}

		protected override void ProcessAmplitudeKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Amplitude"));
		}

		protected override void ProcessInputOutputKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Input/Output"));
		}

		protected override void ProcessViewDisplayKey()
		{
			this.PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "View/Display"));
		}

		protected override void ProcessTraceKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Trace/Det"));
		}

		protected override void ProcessModeSetupKey()
		{
			// Mode Setup is the one key that uses its own panel type and also passes the
			// measurement and this container to it.
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPModeSetupPanelInfo), "Mode Setup", m_theMeas, this));
		}

		protected override void ProcessMeasSetupKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Meas Setup"));
		}

		protected override void ProcessAutoCoupleKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Auto Couple"));
		}

		protected override void ProcessBWKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "BW"));
		}

		protected override void ProcessSourceKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Source"));
		}

		protected override void ProcessSweepKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Sweep/Control"));
		}

		protected override void ProcessMarkerFunctionKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Marker Function"));
		}

		protected override void ProcessMarkerKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Marker"));
		}

		protected override void ProcessPeakSearchKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Peak Search"));
		}

		protected override void ProcessNextMarkerKey()
		{
			PanelBase.SetContext(new SoftPanelActivationInfo(typeof(FSPMeasNUllpanelInfo), "Marker ->"));
		}
	}
}
