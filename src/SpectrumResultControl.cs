/*
 * Puts a SpectralGraph inside a ResultControl. The designer code creates the graph and docks it to
 * fill the control. The constructor then hides the reference offset, frequency offset and Y center
 * annotations, colours the dirty marker yellow and sets the graph as the base class's
 * DefaultGraph. Setting TraceAnnotationVisible updates the base setting and each trace label
 * together.
 */
using Agilent.SA.Application.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.SA.Graph;
using Agilent.SA.Graph.DrawEngine;

namespace Agilent.SA.Measurements.FSP
{
	/// <summary>
	/// This panel will contain a measurement result display.
	/// This control is specially added for interfacing with app framework.
	/// </summary>
	public class SpectrumResultControl : ResultControl
	{
		private Agilent.SA.Spectrum.SpectralGraph		m_spectralGraph;
		private System.ComponentModel.Container components = null;

		public SpectrumResultControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// set the default graph to be an instance of SpectralGraph
			m_spectralGraph.RefOffset.Visible = false;
			// These settings must run after InitializeComponent, which creates m_spectralGraph;
			// moved earlier, they would hit a null field.
			m_spectralGraph.Annotation.XAxis.FreqOffset.Visible = false;
			m_spectralGraph.YCenter.Visible = false;
			m_spectralGraph.DirtyMarker.TextColor = Color.Yellow;
			// The graph is handed to the base class only after it is configured.
			DefaultGraph = m_spectralGraph;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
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
			this.m_spectralGraph = new Agilent.SA.Spectrum.SpectralGraph();
			this.SuspendLayout();
			// 
			// _border
			// 
			this._border.Name = "_border";
			this._border.Size = new System.Drawing.Size(497, 443);
			// 
			// m_spectralGraph
			// 
			this.m_spectralGraph.AllowDrop = true;
			this.m_spectralGraph.AnnIsLinesTopAuto = true;
			this.m_spectralGraph.AnnotationOn = true;
			this.m_spectralGraph.AnnXColor = System.Drawing.Color.White;
			this.m_spectralGraph.AnnXNumberType = ((Agilent.SA.Graph.DrawEngine.NumberType)(Agilent.SA.Graph.DrawEngine.NumberType.Miscellaneous));
			this.m_spectralGraph.AnnXTitle = "";
			this.m_spectralGraph.AnnXVisible = false;
			this.m_spectralGraph.AnnXYIsForeColor = true;
			this.m_spectralGraph.AnnYColor = System.Drawing.Color.White;
			this.m_spectralGraph.AnnYNumberType = ((Agilent.SA.Graph.DrawEngine.NumberType)(Agilent.SA.Graph.DrawEngine.NumberType.Miscellaneous));
			this.m_spectralGraph.AnnYTitle = "";
			this.m_spectralGraph.AnnYVisible = false;
			this.m_spectralGraph.Attenuation = 0;
			this.m_spectralGraph.BackColor = System.Drawing.Color.Black;
			this.m_spectralGraph.BorderStyle = ((Agilent.SA.Graph.DrawEngine.BorderType)(Agilent.SA.Graph.DrawEngine.BorderType.None));
			this.m_spectralGraph.DataAsStrings = new string[] {
			""};
			this.m_spectralGraph.DataCount = 6;
			this.m_spectralGraph.DataXUnit = "";
			this.m_spectralGraph.DataYUnit = "";
			this.m_spectralGraph.DebugMask = 0;
			this.m_spectralGraph.DebugName = "";
			this.m_spectralGraph.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_spectralGraph.DrawAltColor = System.Drawing.Color.Yellow;
			this.m_spectralGraph.DrawBarType = ((Agilent.SA.Graph.DrawEngine.BarDrawType)(Agilent.SA.Graph.DrawEngine.BarDrawType.None));
			this.m_spectralGraph.DrawColor = System.Drawing.Color.FromArgb(((System.Byte)(255)),((System.Byte)(255)),((System.Byte)(0)));
			this.m_spectralGraph.DrawGraphType = ((Agilent.SA.Graph.DrawEngine.GraphDrawType)(Agilent.SA.Graph.DrawEngine.GraphDrawType.Trace));
			this.m_spectralGraph.DrawLimit = ((Agilent.SA.Graph.DrawEngine.DrawLimitType)(Agilent.SA.Graph.DrawEngine.DrawLimitType.Visible));
			this.m_spectralGraph.DrawLineWidth = 0F;
			this.m_spectralGraph.DrawPointType = ((Agilent.SA.Graph.DrawEngine.PointDrawType)(Agilent.SA.Graph.DrawEngine.PointDrawType.None));
			this.m_spectralGraph.DrawShapeSize = 180;
			this.m_spectralGraph.DrawShapeType = ((Agilent.SA.Graph.DrawEngine.ShapeDrawType)(Agilent.SA.Graph.DrawEngine.ShapeDrawType.None));
			this.m_spectralGraph.DrawSymColor = System.Drawing.Color.Lime;
			this.m_spectralGraph.DrawSymPilotShape = ((Agilent.SA.Graph.DrawEngine.StateType)(Agilent.SA.Graph.DrawEngine.StateType.Square));
			this.m_spectralGraph.DrawSymPilotSize = 15F;
			this.m_spectralGraph.DrawSymStateShape = ((Agilent.SA.Graph.DrawEngine.StateType)(Agilent.SA.Graph.DrawEngine.StateType.Square));
			this.m_spectralGraph.DrawSymStateSize = 15F;
			this.m_spectralGraph.DrawSymType = ((Agilent.SA.Graph.DrawEngine.SymbolDrawType)(Agilent.SA.Graph.DrawEngine.SymbolDrawType.None));
			this.m_spectralGraph.GraticuleOn = true;
			this.m_spectralGraph.GridBackColor = System.Drawing.Color.Black;
			this.m_spectralGraph.GridBorderColor = System.Drawing.Color.Gray;
			this.m_spectralGraph.GridBorderLineWidth = 2F;
			this.m_spectralGraph.GridBorderStyle = ((Agilent.SA.Graph.DrawEngine.BorderType)(Agilent.SA.Graph.DrawEngine.BorderType.None));
			this.m_spectralGraph.GridColor = System.Drawing.Color.Gray;
			this.m_spectralGraph.GridLineWidth = 1F;
			this.m_spectralGraph.GridText = new string[] {
			""};
			this.m_spectralGraph.GridVisible = true;
			this.m_spectralGraph.GridXLineType = ((Agilent.SA.Graph.DrawEngine.GridDrawType)(Agilent.SA.Graph.DrawEngine.GridDrawType.Linear));
			this.m_spectralGraph.GridXMaxDecades = 10;
			this.m_spectralGraph.GridXTicks = 10;
			this.m_spectralGraph.GridYLineType = ((Agilent.SA.Graph.DrawEngine.GridDrawType)(Agilent.SA.Graph.DrawEngine.GridDrawType.Linear));
			this.m_spectralGraph.GridYTicks = 10;
			this.m_spectralGraph.IsChanged = false;
			this.m_spectralGraph.IsCustomerMarker = true;
			this.m_spectralGraph.IsKeyTranslateEnable = false;
			this.m_spectralGraph.IsRefreshOnChanged = true;
			this.m_spectralGraph.Location = new System.Drawing.Point(0, 0);
			this.m_spectralGraph.MkrColor = System.Drawing.Color.Red;
			this.m_spectralGraph.MkrIsOnDataPoint = true;
			this.m_spectralGraph.MkrsCount = 0;
			this.m_spectralGraph.MkrShape = ((Agilent.SA.Graph.DrawEngine.MkrShapeType)(Agilent.SA.Graph.DrawEngine.MkrShapeType.UpTriangle));
			this.m_spectralGraph.MkrsIsAnnotVisible = true;
			this.m_spectralGraph.MkrsIsCustom = true;
			this.m_spectralGraph.MkrsIsKeyEnable = true;
			this.m_spectralGraph.MkrsIsMouseEnable = true;
			this.m_spectralGraph.MkrsLineWidth = 0F;
			this.m_spectralGraph.MkrVisible = false;
			this.m_spectralGraph.Name = "m_spectralGraph";
			this.m_spectralGraph.NumHDisplayLines = 2;
			this.m_spectralGraph.NumPoints = 0;
			this.m_spectralGraph.Rbw = 0;
			this.m_spectralGraph.SclXCoordinate = ((Agilent.SA.Graph.DrawEngine.XCoordType)(Agilent.SA.Graph.DrawEngine.XCoordType.Log));
			this.m_spectralGraph.SclXDataMax = 10000000;
			this.m_spectralGraph.SclXDataMin = 1000000;
			this.m_spectralGraph.SclXStyle = ((Agilent.SA.Graph.DrawEngine.XAxisType)(Agilent.SA.Graph.DrawEngine.XAxisType.Value));
			this.m_spectralGraph.SclYCoordinate = ((Agilent.SA.Graph.DrawEngine.YCoordType)(Agilent.SA.Graph.DrawEngine.YCoordType.Linear));
			this.m_spectralGraph.SclYMax = 0;
			this.m_spectralGraph.SclYMin = -120;
			this.m_spectralGraph.SclYStyle = ((Agilent.SA.Graph.DrawEngine.YAxisType)(Agilent.SA.Graph.DrawEngine.YAxisType.Value));
			this.m_spectralGraph.SelectedMarker = 1;
			this.m_spectralGraph.SelectedTrace = 1;
			this.m_spectralGraph.Size = new System.Drawing.Size(497, 443);
			this.m_spectralGraph.StartFreq = 0;
			this.m_spectralGraph.StopFreq = 0;
			this.m_spectralGraph.SweepTime = 0;
			this.m_spectralGraph.TabIndex = 1;
			this.m_spectralGraph.Text = "";
			this.m_spectralGraph.Title = "";
			this.m_spectralGraph.TitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(1)));
			this.m_spectralGraph.ValueFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(1)));
			this.m_spectralGraph.Vbw = 0;
			this.m_spectralGraph.XScale = ((Agilent.SA.Graph.ScaleType)(Agilent.SA.Graph.ScaleType.Log));
			this.m_spectralGraph.YScale = ((Agilent.SA.Graph.ScaleType)(Agilent.SA.Graph.ScaleType.Linear));
			// 
			// SpectrumResultControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_spectralGraph});
			this.Name = "SpectrumResultControl";
			this.Size = new System.Drawing.Size(497, 443);
			this.Controls.SetChildIndex(this.m_spectralGraph, 0);
			this.Controls.SetChildIndex(this._border, 0);
			this.ResumeLayout(false);

		}
		#endregion
		
		public Agilent.SA.Spectrum.SpectralGraph SpectralGraph
		{
			get
			{
				return m_spectralGraph;
			}
		}

		public override bool TraceAnnotationVisible
		{
			set
			{
				base.TraceAnnotationVisible = value;
				// Only traces that exist when the value is set are updated; traces added later
				// keep their own label visibility.
				for (int i = 0; i < m_spectralGraph.Traces.Count; i++)
				{
					m_spectralGraph.Traces[i].Label.Visible = value;
				}
			}
		}
	}
}
