/*
 * Hosts one CcdfGraph docked to fill the result control, with a linear X axis from 0 to 20 and a
 * logarithmic Y axis scaled from -4 to 2. The graph is offered as the default graph and through
 * the CcdfGraph property.
 */
using Agilent.SA.Graph;
using Agilent.SA.Application.Controls;

namespace Agilent.SA.Measurements.FSP
{
	public class CcdfGraphResultControl : Agilent.SA.Application.Controls.ResultControl
	{
		public CcdfGraph m_ccdfGraph;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent has to run first because it creates m_ccdfGraph, which the following
        /// lines use.
        /// </summary>
        public CcdfGraphResultControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Others wil be set inside of DrawEngine.
            m_ccdfGraph.SetUpXRange(0.0, 20.0);

            // Force the curve into the graph tics
            m_ccdfGraph.Coordinate.VertClip = true;

            DefaultGraph = m_ccdfGraph;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            // 
            // m_ccdfGraph
            // 
            m_ccdfGraph = new CcdfGraph();
            this.SuspendLayout();

            this._border.Name = "_border";

            this.m_ccdfGraph.AllowDrop = true;
            this.m_ccdfGraph.AnnIsLinesTopAuto = true;
            this.m_ccdfGraph.AnnotationOn = true;
            this.m_ccdfGraph.AnnXColor = System.Drawing.Color.White;
            this.m_ccdfGraph.AnnXNumberType = CcdfGraph.NumberType.ITU;
            this.m_ccdfGraph.AnnXTitle = "";
            this.m_ccdfGraph.AnnXVisible = false;
            this.m_ccdfGraph.AnnXYIsForeColor = true;
            this.m_ccdfGraph.AnnYColor = System.Drawing.Color.White;
            this.m_ccdfGraph.AnnYNumberType = CcdfGraph.NumberType.ITU;
            this.m_ccdfGraph.AnnYTitle = "";
            this.m_ccdfGraph.AnnYVisible = false;
            this.m_ccdfGraph.BackColor = System.Drawing.Color.Black;
            this.m_ccdfGraph.BorderStyle = CcdfGraph.BorderType.None;
            this.m_ccdfGraph.DataAsStrings = new string[] {
                    ""};
            this.m_ccdfGraph.DataCount = 6;
            this.m_ccdfGraph.DataXUnit = "";
            this.m_ccdfGraph.DataYUnit = "";
            this.m_ccdfGraph.DebugMask = 0;
            this.m_ccdfGraph.DebugName = "";
            this.m_ccdfGraph.DirtyFlag = true;
            this.m_ccdfGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ccdfGraph.DrawAltColor = System.Drawing.Color.Yellow;
            this.m_ccdfGraph.DrawBarType = CcdfGraph.BarDrawType.Mono;
            this.m_ccdfGraph.DrawColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.m_ccdfGraph.DrawGraphType = CcdfGraph.GraphDrawType.Dot;
            this.m_ccdfGraph.DrawLimit = CcdfGraph.DrawLimitType.None;
            this.m_ccdfGraph.DrawLineWidth = 0F;
            this.m_ccdfGraph.DrawPointType = CcdfGraph.PointDrawType.Raw;
            this.m_ccdfGraph.DrawShapeSize = 180;
            this.m_ccdfGraph.DrawShapeType = CcdfGraph.ShapeDrawType.Box;
            this.m_ccdfGraph.DrawSymColor = System.Drawing.Color.Lime;
            this.m_ccdfGraph.DrawSymPilotShape = CcdfGraph.StateType.Circle;
            this.m_ccdfGraph.DrawSymPilotSize = ((float)(15F));
            this.m_ccdfGraph.DrawSymStateShape = CcdfGraph.StateType.Circle;
            this.m_ccdfGraph.DrawSymStateSize = ((float)(15F));
            this.m_ccdfGraph.DrawSymType = CcdfGraph.SymbolDrawType.Mono;
            this.m_ccdfGraph.GraticuleOn = true;
            this.m_ccdfGraph.GridBackColor = System.Drawing.Color.Black;
            this.m_ccdfGraph.GridBorderColor = System.Drawing.Color.Gray;
            this.m_ccdfGraph.GridBorderLineWidth = 2F;
            this.m_ccdfGraph.GridBorderStyle = CcdfGraph.BorderType.None;
            this.m_ccdfGraph.GridColor = System.Drawing.Color.Gray;
            this.m_ccdfGraph.GridLineWidth = 1F;
            this.m_ccdfGraph.GridText = new string[] {
                    ""};
            this.m_ccdfGraph.GridVisible = true;
            this.m_ccdfGraph.GridXLineType = CcdfGraph.GridDrawType.Solid;
            this.m_ccdfGraph.GridXMaxDecades = ((double)(10));
            this.m_ccdfGraph.GridXTicks = ((short)(10));
            this.m_ccdfGraph.GridYLineType = CcdfGraph.GridDrawType.Solid;
            this.m_ccdfGraph.GridYTicks = ((short)(6));
            this.m_ccdfGraph.IsChanged = false;
            this.m_ccdfGraph.IsCustomerMarker = false;
            this.m_ccdfGraph.IsKeyTranslateEnable = false;
            this.m_ccdfGraph.IsRefreshOnChanged = true;
            this.m_ccdfGraph.Location = new System.Drawing.Point(0, 0);
            this.m_ccdfGraph.MkrColor = System.Drawing.Color.Red;
            this.m_ccdfGraph.MkrIsOnDataPoint = true;
            this.m_ccdfGraph.MkrsCount = 0;
            this.m_ccdfGraph.MkrShape = CcdfGraph.MkrShapeType.UpArrow;
            this.m_ccdfGraph.MkrsIsAnnotVisible = true;
            this.m_ccdfGraph.MkrsIsCustom = true;
            this.m_ccdfGraph.MkrsIsKeyEnable = true;
            this.m_ccdfGraph.MkrsIsMouseEnable = true;
            this.m_ccdfGraph.MkrsLineWidth = 0F;
            this.m_ccdfGraph.MkrVisible = false;
            this.m_ccdfGraph.Name = "m_ccdfGraph";
            this.m_ccdfGraph.NumHDisplayLines = 2;
            this.m_ccdfGraph.SclXCoordinate = CcdfGraph.XCoordType.Linear;
            this.m_ccdfGraph.SclXDataMax = ((double)(20));
            this.m_ccdfGraph.SclXDataMin = ((double)(0));
            this.m_ccdfGraph.SclXStyle = CcdfGraph.XAxisType.Normal;
            this.m_ccdfGraph.SclYCoordinate = CcdfGraph.YCoordType.Logarithmic;
            this.m_ccdfGraph.SclYMax = ((double)(2));
            this.m_ccdfGraph.SclYMin = ((double)(-4));
            this.m_ccdfGraph.SclYStyle = CcdfGraph.YAxisType.Normal;
            this.m_ccdfGraph.SelectedMarker = 1;
            this.m_ccdfGraph.SelectedTrace = 1;
            this.m_ccdfGraph.Size = new System.Drawing.Size(552, 448);
            this.m_ccdfGraph.TabIndex = 0;
            this.m_ccdfGraph.Title = "";
            this.m_ccdfGraph.TitleFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.m_ccdfGraph.ValueFont = new System.Drawing.Font("Arial", 14F);
            this.m_ccdfGraph.YCenter = null;
            this.Controls.Add(this.m_ccdfGraph);
            this.Name = "CcdfGraphResultControl";
            this.Size = new System.Drawing.Size(552, 448);
            this.Controls.SetChildIndex(this.m_ccdfGraph, 0);
            this.Controls.SetChildIndex(this._border, 0);
            this.ResumeLayout(false);

		}
		#endregion

        public CcdfGraph CcdfGraph
        {
            get
            {
                return m_ccdfGraph;
            }
        }
    }
}
