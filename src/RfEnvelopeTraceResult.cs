/*
 * Shows an FSP measurement's RF envelope trace in a waveform graph that fills the control.
 * Initialize must run after construction. It looks up the trace, scale and acquisition parameters
 * in the measurement's data dictionary, subscribes handlers to their changes, then seeds the graph
 * from their current values. Each handler passes its graph update to
 * ControlsHelper.SafeBeginInvoke with this control. UpdateResults copies the trace into a reused
 * float buffer and redraws it, using the sample interval cached by the sample-interval handler as
 * the x step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.Graph;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;

namespace Agilent.SA.Measurements.FSP
{
	/// <summary>
	/// Control that displays the RF Envelope Graph
	/// </summary>
	public class RfEnvelopeTraceResult : ResultControl
	{
		/// <summary>
		/// No designer component ever fills this container, so it stays null and Dispose's null
		/// check is what keeps disposal from throwing.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// The parent measurement's dictionary; every parameter field below is looked up in it by
		/// name.
		/// </summary>
		private IDataDictionary m_data;
        private FSPMeasurement m_parentMeas;
        /// <summary>
        /// Created in InitializeComponent and registered as DefaultGraph by the constructor.
        /// </summary>
        public IQWaveformOrgGraph m_RfEnvelopeTraceGraph;
		private Keysight.SA.Data.SAListParameter<float> m_RfEnvelopeTrace;
		/// <summary>
		/// Buffer that UpdateResults copies each trace into. It starts empty, is passed by ref so
		/// the copy can replace it, and is set to null by ReleaseResources.
		/// </summary>
		private Common.MemoryManager.SpannedArray<float> m_RfEnvTraceFloat;
		private Keysight.SA.Data.IFrequencyParameter m_IFBw;
		private Keysight.SA.Data.IEnumParameter m_IFFilterType;
		private Keysight.SA.Data.IIntParameter m_NumOfSamples;
		private Keysight.SA.Data.ITimeParameter m_ActualAcqTime;
		private Keysight.SA.Data.ITimeParameter m_StartTime;
		private Keysight.SA.Data.ITimeParameter m_StopTime;
		private Keysight.SA.Data.ITimeParameter m_SampleInterval;
		private Keysight.SA.Data.IBooleanParameter m_IsDirty;
		private double m_captureTime;
		/// <summary>
		/// X range last computed by CalculateXRange: the reference level and the point ten
		/// divisions after it.
		/// </summary>
		private double m_xMin;
		private double m_xMax;
		/// <summary>
		/// Spacing between trace points, cached so UpdateResults can use it as the x step without
		/// reading the parameter.
		/// </summary>
		private double m_sampleInterval;

		/// <summary>
		/// A change to any one of the three parameters on an axis recomputes that whole axis from
		/// all three.
		/// </summary>
		private Keysight.SA.Data.ITimeParameter m_XRefLevelRfEnv;
		private Keysight.SA.Data.ITimeParameter m_XScalePerDivRfEnv;
		private Keysight.SA.Data.IEnumParameter m_XRefPositionRfEnv;
		private Keysight.SA.Data.IAmplitudeParameter m_YRefLevelRfEnv;
		private Keysight.SA.Data.IRelativeAmplitudeParameter m_YScalePerDivRfEnv;
		private Keysight.SA.Data.IEnumParameter m_YRefPositionRfEnv;

		public RfEnvelopeTraceResult() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must follow InitializeComponent, because the graph field is null until that method
			// creates it.
			DefaultGraph = m_RfEnvelopeTraceGraph;
		}

		#region Initialization

		#region Initialize Members
		/// <summary>
		/// Call once before UpdateResults. The order matters: handlers subscribe to the parameters
		/// InitializeDataObject looks up, and InitializeGraph reads their values. A measurement
		/// that is not an FSPMeasurement leaves m_parentMeas null, and InitializeDataObject then
		/// throws.
		/// </summary>
		public void Initialize(IMeasurement theMeas)
		{
			m_parentMeas = theMeas as FSPMeasurement;
			// Initialize the data member
			InitializeDataObject();
			// Setup all the event connections
			InitializeEventConnectionMgr();
			// Initialize the graph
			InitializeGraph();
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on the explicit dispose path; the base class is
			// disposed either way.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_RfEnvelopeTraceGraph = new Agilent.SA.Graph.IQWaveformOrgGraph();
            this.SuspendLayout();
            // 
            // m_RfEnvelopeTraceGraph
            // 
            this.m_RfEnvelopeTraceGraph.AllowDrop = true;
            this.m_RfEnvelopeTraceGraph.AnnIsLinesTopAuto = true;
            this.m_RfEnvelopeTraceGraph.AnnotationOn = true;
            this.m_RfEnvelopeTraceGraph.AnnXColor = System.Drawing.Color.White;
            this.m_RfEnvelopeTraceGraph.AnnXNumberType = Agilent.SA.Graph.DrawEngine.NumberType.SCALED;
            this.m_RfEnvelopeTraceGraph.AnnXTitle = "";
            this.m_RfEnvelopeTraceGraph.AnnXVisible = false;
            this.m_RfEnvelopeTraceGraph.AnnXYIsForeColor = true;
            this.m_RfEnvelopeTraceGraph.AnnYColor = System.Drawing.Color.White;
            this.m_RfEnvelopeTraceGraph.AnnYNumberType = Agilent.SA.Graph.DrawEngine.NumberType.SCALED;
            this.m_RfEnvelopeTraceGraph.AnnYTitle = "";
            this.m_RfEnvelopeTraceGraph.AnnYVisible = false;
            this.m_RfEnvelopeTraceGraph.BackColor = System.Drawing.Color.Black;
            this.m_RfEnvelopeTraceGraph.BorderStyle = Agilent.SA.Graph.DrawEngine.BorderType.EDGE;
            this.m_RfEnvelopeTraceGraph.DataAsStrings = new string[] {
        ""};
            this.m_RfEnvelopeTraceGraph.DataCount = 6;
            this.m_RfEnvelopeTraceGraph.DataXUnit = "";
            this.m_RfEnvelopeTraceGraph.DataYUnit = "";
            this.m_RfEnvelopeTraceGraph.DebugMask = 0;
            this.m_RfEnvelopeTraceGraph.DebugName = "";
            this.m_RfEnvelopeTraceGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RfEnvelopeTraceGraph.DrawAltColor = System.Drawing.Color.Yellow;
            this.m_RfEnvelopeTraceGraph.DrawBarType = Agilent.SA.Graph.DrawEngine.BarDrawType.FILLMODE;
            this.m_RfEnvelopeTraceGraph.DrawColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.m_RfEnvelopeTraceGraph.DrawGraphType = Agilent.SA.Graph.DrawEngine.GraphDrawType.BAR;
            this.m_RfEnvelopeTraceGraph.DrawLimit = Agilent.SA.Graph.DrawEngine.DrawLimitType.REGION_ABSOLUTE;
            this.m_RfEnvelopeTraceGraph.DrawLineWidth = 0F;
            this.m_RfEnvelopeTraceGraph.DrawPointType = Agilent.SA.Graph.DrawEngine.PointDrawType.Square;
            this.m_RfEnvelopeTraceGraph.DrawShapeSize = 180;
            this.m_RfEnvelopeTraceGraph.DrawShapeType = Agilent.SA.Graph.DrawEngine.ShapeDrawType.CIRCLE;
            this.m_RfEnvelopeTraceGraph.DrawSymColor = System.Drawing.Color.Lime;
            this.m_RfEnvelopeTraceGraph.DrawSymPilotShape = Agilent.SA.Graph.DrawEngine.StateType.FILLED;
            this.m_RfEnvelopeTraceGraph.DrawSymPilotSize = 15F;
            this.m_RfEnvelopeTraceGraph.DrawSymStateShape = Agilent.SA.Graph.DrawEngine.StateType.FILLED;
            this.m_RfEnvelopeTraceGraph.DrawSymStateSize = 15F;
            this.m_RfEnvelopeTraceGraph.DrawSymType = Agilent.SA.Graph.DrawEngine.SymbolDrawType.NONE;
            this.m_RfEnvelopeTraceGraph.GraticuleOn = true;
            this.m_RfEnvelopeTraceGraph.GridBackColor = System.Drawing.Color.Black;
            this.m_RfEnvelopeTraceGraph.GridBorderColor = System.Drawing.Color.Gray;
            this.m_RfEnvelopeTraceGraph.GridBorderLineWidth = 2F;
            this.m_RfEnvelopeTraceGraph.GridBorderStyle = Agilent.SA.Graph.DrawEngine.BorderType.EDGE;
            this.m_RfEnvelopeTraceGraph.GridColor = System.Drawing.Color.Gray;
            this.m_RfEnvelopeTraceGraph.GridLineWidth = 1F;
            this.m_RfEnvelopeTraceGraph.GridText = new string[] {
        ""};
            this.m_RfEnvelopeTraceGraph.GridVisible = true;
            this.m_RfEnvelopeTraceGraph.GridXLineType = Agilent.SA.Graph.DrawEngine.GridDrawType.LIN;
            this.m_RfEnvelopeTraceGraph.GridXMaxDecades = 10D;
            this.m_RfEnvelopeTraceGraph.GridXTicks = ((short)(10));
            this.m_RfEnvelopeTraceGraph.GridYLineType = Agilent.SA.Graph.DrawEngine.GridDrawType.LIN;
            this.m_RfEnvelopeTraceGraph.GridYTicks = ((short)(10));
            this.m_RfEnvelopeTraceGraph.IsChanged = false;
            this.m_RfEnvelopeTraceGraph.IsCustomerMarker = false;
            this.m_RfEnvelopeTraceGraph.IsRefreshOnChanged = true;
            this.m_RfEnvelopeTraceGraph.Location = new System.Drawing.Point(0, 0);
            this.m_RfEnvelopeTraceGraph.MkrColor = System.Drawing.Color.Red;
            this.m_RfEnvelopeTraceGraph.MkrIsOnDataPoint = true;
            this.m_RfEnvelopeTraceGraph.MkrsCount = 0;
            this.m_RfEnvelopeTraceGraph.MkrShape = Agilent.SA.Graph.DrawEngine.MkrShapeType.CROSS;
            this.m_RfEnvelopeTraceGraph.MkrsIsAnnotVisible = true;
            this.m_RfEnvelopeTraceGraph.MkrsIsCustom = true;
            this.m_RfEnvelopeTraceGraph.MkrsIsKeyEnable = true;
            this.m_RfEnvelopeTraceGraph.MkrsIsMouseEnable = true;
            this.m_RfEnvelopeTraceGraph.MkrsLineWidth = 0F;
            this.m_RfEnvelopeTraceGraph.MkrVisible = false;
            this.m_RfEnvelopeTraceGraph.Name = global::Agilent.SA.Measurements.FSP.FSPNameStrings.RfEnvelopeGraph;
            this.m_RfEnvelopeTraceGraph.NumHDisplayLines = 2;
            this.m_RfEnvelopeTraceGraph.SclXCoordinate = Agilent.SA.Graph.DrawEngine.XCoordType.COORD;
            this.m_RfEnvelopeTraceGraph.SclXDataMax = 10000000D;
            this.m_RfEnvelopeTraceGraph.SclXDataMin = 1000000D;
            this.m_RfEnvelopeTraceGraph.SclXStyle = Agilent.SA.Graph.DrawEngine.XAxisType.LINEAR;
            this.m_RfEnvelopeTraceGraph.SclYCoordinate = Agilent.SA.Graph.DrawEngine.YCoordType.COORD;
            this.m_RfEnvelopeTraceGraph.SclYMax = 0D;
            this.m_RfEnvelopeTraceGraph.SclYMin = -120D;
            this.m_RfEnvelopeTraceGraph.SclYStyle = Agilent.SA.Graph.DrawEngine.YAxisType.LINEAR;
            this.m_RfEnvelopeTraceGraph.SelectedMarker = 1;
            this.m_RfEnvelopeTraceGraph.SelectedTrace = 1;
            this.m_RfEnvelopeTraceGraph.Size = new System.Drawing.Size(496, 440);
            this.m_RfEnvelopeTraceGraph.TabIndex = 0;
            this.m_RfEnvelopeTraceGraph.Text = "iqWaveformGraph1";
            this.m_RfEnvelopeTraceGraph.Title = "";
            this.m_RfEnvelopeTraceGraph.TitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_RfEnvelopeTraceGraph.ValueFont = new System.Drawing.Font("Arial", 14F);
            // 
            // RfEnvelopeTraceResult
            // 
            this.Controls.Add(this.m_RfEnvelopeTraceGraph);
            this.Name = global::Agilent.SA.Measurements.FSP.FSPNameStrings.RfEnvelopeControl;
            this.Size = new System.Drawing.Size(496, 440);
            this.ResumeLayout(false);

		}
		#endregion

		#endregion
        #region Data/Events Related Methods

		#region Initialize Data Object
		/// <summary>
		/// Initializes the data object and any constants.
		/// </summary>
		private void InitializeDataObject()
		{
			// Throws InvalidCastException if the measurement does not implement IDataContainer.
			IDataContainer dataCont = ( IDataContainer )m_parentMeas;

			m_data = dataCont.DataDictionary;
			m_RfEnvelopeTrace = ( Keysight.SA.Data.SAListParameter<float> )m_data[FSPNameStrings.RfEnvelopeTrace];
			// Zero length to start; the first UpdateResults copy fills it.
			m_RfEnvTraceFloat = new Agilent.Common.MemoryManager.SpannedArray<float>(0);

			m_XRefLevelRfEnv = ( Keysight.SA.Data.ITimeParameter )m_data[FSPNameStrings.XRefLevel_RfEnv];
			m_XScalePerDivRfEnv = ( Keysight.SA.Data.ITimeParameter )m_data[FSPNameStrings.XScalePerDiv_RfEnv];
			m_XRefPositionRfEnv = ( Keysight.SA.Data.IEnumParameter )m_data[FSPNameStrings.XRefPosition_RfEnv];
			m_YRefLevelRfEnv = ( Keysight.SA.Data.IAmplitudeParameter )m_data[FSPNameStrings.YRefLevel_RfEnv];
			m_YScalePerDivRfEnv = ( Keysight.SA.Data.IRelativeAmplitudeParameter )m_data[FSPNameStrings.YScalePerDiv_RfEnv];
			m_YRefPositionRfEnv = ( Keysight.SA.Data.IEnumParameter )m_data[FSPNameStrings.YRefPosition_RfEnv];

			// The bandwidth entry is looked up by a literal key instead of an FSPNameStrings
			// constant.
			m_IFBw = ( Keysight.SA.Data.IFrequencyParameter )m_data["Info BW"];
			m_IFFilterType = ( Keysight.SA.Data.IEnumParameter )m_data[FSPNameStrings.IFFilterShape];
			m_NumOfSamples = ( Keysight.SA.Data.IIntParameter )m_data[FSPNameStrings.AcquisitionPoints];
			m_SampleInterval = (Keysight.SA.Data.ITimeParameter)m_data[FSPNameStrings.SampleInterval];
			m_ActualAcqTime = (Keysight.SA.Data.ITimeParameter)m_data[FSPNameStrings.ActualAcquisitionTime];
			m_StartTime = (Keysight.SA.Data.ITimeParameter)m_data[FSPNameStrings.StartTime];
			m_StopTime = (Keysight.SA.Data.ITimeParameter)m_data[FSPNameStrings.StopTime];
			m_SampleInterval = (Keysight.SA.Data.ITimeParameter)m_data[FSPNameStrings.SampleInterval];
			m_IsDirty = (Keysight.SA.Data.IBooleanParameter)m_data["DirtyMarker"];
		}
		#endregion

		#region Initialize Event Connection Manager
		/// <summary>
		/// Setup all the event handlers.
		/// </summary>
		private void InitializeEventConnectionMgr()
		{
			// The three X scale parameters share one handler and the three Y ones another, so one
			// change redraws the whole axis.
			EventConnectionManager.Add(m_IFBw, new EventHandler(OnIFBwValueChanged));
			EventConnectionManager.Add(m_IFFilterType, new EventHandler(OnIFFilterType_ValueChanged));
			EventConnectionManager.Add(m_NumOfSamples, new EventHandler(OnNumOfSamples_ValueChanged));
			EventConnectionManager.Add(m_SampleInterval, new EventHandler(OnSampleInterval_ValueChanged));
			EventConnectionManager.Add(m_ActualAcqTime, new EventHandler(CaptureTime_ValueChanged));
			EventConnectionManager.Add(m_IsDirty, new EventHandler(DirtyMarker_ValueChanged));

			EventConnectionManager.Add(m_XRefLevelRfEnv, new EventHandler(OnXScaleValueChanged));
			EventConnectionManager.Add(m_XScalePerDivRfEnv, new EventHandler(OnXScaleValueChanged));
			EventConnectionManager.Add(m_XRefPositionRfEnv, new EventHandler(OnXScaleValueChanged));
			EventConnectionManager.Add(m_YRefLevelRfEnv, new EventHandler(OnYScaleValueChanged));
			EventConnectionManager.Add(m_YScalePerDivRfEnv, new EventHandler(OnYScaleValueChanged));
			EventConnectionManager.Add(m_YRefPositionRfEnv, new EventHandler(OnYScaleValueChanged));
		}
		#endregion

		#region Initialize Graph
		/// <summary>
		/// Initializes the waveform graph
		/// </summary>
		private void InitializeGraph()
		{
			m_RfEnvelopeTraceGraph.Title = "";
			// These StartX and StopX values hold only until the deferred X-scale update started
			// below runs and sets both from the reference level and scale.
			m_RfEnvelopeTraceGraph.StartX = ((Keysight.SA.Data.IParameter<double>)m_StartTime).Value;
			// Stop x is dynamic which is the same as catpure time.
			m_RfEnvelopeTraceGraph.StopX = ((Keysight.SA.Data.IParameter<double>)m_StopTime).Value;
			m_RfEnvelopeTraceGraph.IFBWText = ((Keysight.SA.Data.IParameter<double>)m_IFBw).Value;
			m_RfEnvelopeTraceGraph.IFFilterTypeText = m_IFFilterType.Value.ToString();
			m_RfEnvelopeTraceGraph.NumOfSamplesText = m_NumOfSamples.FormattedValue;
			// Also fills m_sampleInterval, so UpdateResults has a step before any sample-interval
			// event arrives.
			UpdateSampleInterval(Convert.ToDouble(((Keysight.SA.Data.IParameter<double>)m_SampleInterval).Value));

			// Calls the handlers directly with a null sender to apply the current scale values
			// through the same deferred path that real changes use.
			OnXScaleValueChanged(null,new EventArgs());
			OnYScaleValueChanged(null, new EventArgs());

		}
		#endregion

		#region Update Results
		public void UpdateResults()
		{
			int length = ((Keysight.Ccl.Api.UI.ListValue)m_RfEnvelopeTrace.Value).Length;
			// Don't update the result if we have no data, it's usually transient when manual scaling or turning on/off the trace
            if (length < 2)
                return;

			// Passed by ref, so the copy can substitute a buffer of the needed size when the trace
			// length changes.
			ListValueUtil.Copy<float, float>(m_RfEnvelopeTrace.Value, ref m_RfEnvTraceFloat);
			// Trace 0 starts at x = 0 and steps by m_sampleInterval per point. For example, 1001
			// points at 1 µs spacing span 0 to 1 ms.
			m_RfEnvelopeTraceGraph.Traces[0].Update(0.0, m_sampleInterval, m_RfEnvTraceFloat, length, length);
			// Asks for the redraw immediately, so the new trace appears without waiting for the
			// graph's own refresh.
			m_RfEnvelopeTraceGraph.Refresh(Agilent.SA.Graph.DrawEngine.RefreshType.NOW) ;
		}
		#endregion

		#region Release Resources
		/// <summary>
		/// After this the buffer is null and nothing here recreates it, so call it only when the
		/// control is finished with.
		/// </summary>
		public void ReleaseResources()
		{
			m_RfEnvTraceFloat = null;
			// Manually release the traces in the IQWaveFormOrgGraph, as its Dispose() method is a no-op.
			m_RfEnvelopeTraceGraph.Traces.ReleaseResources();
			
		}
		#endregion

        #region Event Handler Delegates

        #region IF Bandwidth Value Changed

        private void OnIFBwValueChanged(object sender, EventArgs e)
        {
			// The parameter is read inside the delegate, so the graph gets the value current when
			// the delegate runs, not the value when the event fired.
			ControlsHelper.SafeBeginInvoke(
				this,
				(MethodInvoker)delegate
				{
					UpdateIFBw(Convert.ToDouble(((Keysight.SA.Data.IParameter<double>)m_IFBw).Value));
				}
			);
        }

        /// <summary>
        /// The bandwidth goes to the graph as a raw number, and the graph handles its display.
        /// </summary>
        private void UpdateIFBw(double val)
        {
            m_RfEnvelopeTraceGraph.IFBWText = val;
        }

        #endregion

        #region IF Filter Type Value Changed

        private void OnIFFilterType_ValueChanged(object sender, EventArgs e)
        {
			ControlsHelper.SafeBeginInvoke(
				this,
				(MethodInvoker)delegate
				{
					// The enum value is shown by its name through ToString.
					UpdateIFFilterType(m_IFFilterType.Value.ToString());
				}
			);
        }

        private delegate void UpdateScalarStringDel(String val);
        private void UpdateIFFilterType(String val)
        {
            m_RfEnvelopeTraceGraph.IFFilterTypeText = val;
        }

        #endregion

        #region Number of samples changed

        private void OnNumOfSamples_ValueChanged(object sender, EventArgs e)
        {
			ControlsHelper.SafeBeginInvoke(
				this,
				(MethodInvoker)delegate
				{
					// FormattedValue is already a string, unlike the bandwidth and sample
					// interval, which are passed as numbers.
					UpdateNumOfSamples(m_NumOfSamples.FormattedValue);
				}
			);
        }

        private void UpdateNumOfSamples(String val)
        {
            m_RfEnvelopeTraceGraph.NumOfSamplesText = val;
        }

        #endregion

        #region Sample Interval Value Changed

        private void OnSampleInterval_ValueChanged(object sender, EventArgs e)
        {
			ControlsHelper.SafeBeginInvoke(
				this,
				(MethodInvoker)delegate
				{
					UpdateSampleInterval(Convert.ToDouble(((Keysight.SA.Data.IParameter<double>)m_SampleInterval).Value));
				}
			);
        }
		/// <summary>
		/// This sets both the cached step and the displayed text. A trace already drawn keeps its
		/// old spacing until the next UpdateResults.
		/// </summary>
		private void UpdateSampleInterval(double val)
		{
			m_sampleInterval = val;
			m_RfEnvelopeTraceGraph.SampleIntervalText = val;
		}

        #endregion


		#region Capture Time Value Changed
		private void CaptureTime_ValueChanged(object sender, EventArgs e)
		{
			ControlsHelper.SafeBeginInvoke(
				this,
				(MethodInvoker)delegate
				{
					UpdateCaptureTime(Convert.ToDouble(((Keysight.SA.Data.IParameter<double>)m_ActualAcqTime).Value));
				}
			);
		}

		/// <summary>
		/// Stop x follows the acquisition time; for example, a 2 ms capture makes StopX 0.002. A
		/// later X-scale change replaces it with the reference level plus ten divisions.
		/// </summary>
		private void UpdateCaptureTime(double val)
		{
			m_captureTime = val;
			m_RfEnvelopeTraceGraph.StopX = val;
		}
		#endregion

		#region Dirty Marker Value Changed

		private void DirtyMarker_ValueChanged(object sender, EventArgs e)
		{

			ControlsHelper.SafeBeginInvoke(
				this,
				(MethodInvoker)delegate
				{
					SetDirtyFlag(((Keysight.SA.Data.IParameter<bool>)m_IsDirty).Value);
				}
			);
		}

		private void SetDirtyFlag(bool isDirty)
		{
			// The marker's visibility simply mirrors the flag.
			if (isDirty == true)
				m_RfEnvelopeTraceGraph.DirtyMarker.Visible = true;
			else
				m_RfEnvelopeTraceGraph.DirtyMarker.Visible = false;
		}
		#endregion

		#region X Scale Value Changed

		private void OnXScaleValueChanged(object sender, EventArgs e)
		{

			ControlsHelper.SafeBeginInvoke(
				this,
				(MethodInvoker)delegate
				{
					// Reads all three X parameters, so the range always reflects their combined
					// current state.
					UpdateXScale(((Keysight.SA.Data.IParameter<double>)m_XRefLevelRfEnv).Value, ((Keysight.SA.Data.IParameter<double>)m_XScalePerDivRfEnv).Value, (int)m_XRefPositionRfEnv.Value);
				}
			);
		}

		private void UpdateXScale(double refLevel, double scalePerDiv, int xRefPos)
		{
			// First update the x scale
			CalculateXRange(refLevel, scalePerDiv, xRefPos);
		}

		#endregion

		#region Y Scale Value Changed

		private void OnYScaleValueChanged(object sender, EventArgs e)
		{
			ControlsHelper.SafeBeginInvoke(
				this,
				(MethodInvoker)delegate
				{
					UpdateYScale(((Keysight.SA.Data.IParameter<double>)m_YRefLevelRfEnv).Value, ((Keysight.SA.Data.IParameter<double>)m_YScalePerDivRfEnv).Value, (int)m_YRefPositionRfEnv.Value);
				}
			);
		}

		private void UpdateYScale(double refLevel, double scalePerDiv, int yRefPos)
		{
			// YCenter gets the reference level, which CalculateYRange also uses as the top of the
			// range.
			m_RfEnvelopeTraceGraph.YCenter.Value = refLevel;
			CalculateYRange(refLevel, scalePerDiv, yRefPos);
		}
		#endregion

		/// <summary>
		/// The reference level is the left edge and the range spans ten divisions to the right. For
		/// example, a level of 0 with 100 µs per division gives 0 to 1 ms. StartX and StopX are set
		/// along with SetUpXRange so that both agree.
		/// </summary>
		private void CalculateXRange(double refLevel, double scalePerDiv, int xRefPos)
		{
			double newXMin = refLevel;
			double newXMax = newXMin + scalePerDiv * 10.0;
			m_xMin = newXMin;
			m_xMax = newXMax;
			m_RfEnvelopeTraceGraph.SetUpXRange(newXMin, newXMax);
			m_RfEnvelopeTraceGraph.StartX = newXMin;
			m_RfEnvelopeTraceGraph.StopX = newXMax;
		}

		/// <summary>
		/// The reference level is the top edge and the range spans ten divisions down. For example,
		/// a level of 0 with 10 per division gives -100 to 0.
		/// </summary>
		private void CalculateYRange(double refLevel, double scalePerDiv, int yRefPos)
		{
			double newYMax = refLevel;
			double newYMin = newYMax - scalePerDiv * 10.0;
			m_RfEnvelopeTraceGraph.SetUpYRange(newYMin, newYMax);
		}

		private delegate void UpdateScalerBoolDel(bool val);

        private delegate void UpdateScalarDoubleDel(double val);

        private delegate void DrawTraceDel(double[] trace);

        private delegate void UpdateScalarDouble2Del(double val, double val2);

        private delegate void UpdateScalarDouble2Int1Del(double val, double val2, int val3);

        #endregion

        #endregion Data/Events Related Methods

    }

}
