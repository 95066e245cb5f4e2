/*
 * Shows CCDF results in two docked windows, a graph and a text table, both backed by parameters in
 * the measurement's data dictionary. The constructor looks up those parameters and subscribes
 * handlers to them, and each handler moves its work to the UI thread through
 * ControlsHelper.SafeBeginInvoke. It then calls some of the handlers directly so the graph starts
 * out matching the current settings. Trace entries 1 and up are redrawn when their values change,
 * while trace entry 0 and the text values are pushed by the owning measurement through
 * UpdateResults. ReleaseResources drops the cached trace and blanks the text values to NaN.
 * CcdfTextResultControl hosts the CcdfResultWindow that the view writes the text values into.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.Common.MemoryManager;

using Agilent.SA.AppCommon;
using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.Graph;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Utils;

using Keysight.Ccl.Api;

using Keysight.SA.Data;


namespace Agilent.SA.Measurements.FSP
{
	/// <summary>
	/// Summary description for CCDF.
	/// </summary>
	public class CcdfGraphView : ResultsView
	{
        /// <summary>
        /// Graph window whose trace slots are used by index: 0 is the measured CCDF trace, 1 the
        /// gaussian trace and 2 the reference trace.
        /// </summary>
        private CcdfGraphResultControl m_ccdfGraphResult;

        private FSPMeasurement m_fspMeas;
        private IDataDictionary m_data;

        /// <summary>
        /// Local copy of trace entry 0, filled in UpdateResults and set to null by
        /// ReleaseResources.
        /// </summary>
        private SpannedArray<float> m_ccdfTrace;
        private CcdfTextResultControl m_ccdfTextResult;
        private IFrequencyParameter m_infoBw;
        private IRelativeAmplitudeParameter m_xScalePerDiv;
        private IBooleanParameter m_dirtyFlag;

        private IBooleanParameter m_refTraceVisible;
        private IBooleanParameter m_gaussTraceVisible;
        /// <summary>
        /// Trace list from the data dictionary; entry 0 is read in UpdateResults, and entries 1 to
        /// TRACE_NUM - 1 are redrawn by TraceData_ValueChanged.
        /// </summary>
        private SAListParameterArray<Double> m_traceArray;
        // textual result values
        private IAmplitudeParameter m_avgPowDbmValue;
        private IDoubleParameter m_avgPowDbmPercent;
        private IDoubleParameter m_oneHundredthPerValue;
        private IDoubleParameter m_onePerValue;
        private IDoubleParameter m_oneTenthPerValue;
        private IDoubleParameter m_tenThousandthPerValue;
        private IDoubleParameter m_oneThousandthPerValue;
        private IDoubleParameter m_peakAbsValue;
        private IDoubleParameter m_peakRelValue;
        private IDoubleParameter m_tenPerValue;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Handle onto the CCDF Text result control.
        /// </summary>
        public CcdfTextResultControl CCDFTextResult { get { return m_ccdfTextResult; } }

		public CcdfGraphView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
		}

        /// <summary>
        /// InitializeComponent must run before AddWindow and the handler calls below, because it
        /// creates both result controls.
        /// </summary>
        public CcdfGraphView(IMeasurement theMeas, EventConnectionManager manager)
        {
            // FSPMeasViewContainer names the CCDF layout after the view and sizes it under this name.
            ViewName = "FSPCCDFView";

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Add the ResultControl to the ResultsView window array
            AddWindow(m_ccdfGraphResult);
            AddWindow(m_ccdfTextResult);

            // Set the active window to the graph result.
            CurrentWindow = m_ccdfGraphResult;

			// Initialize the CCDF Graph
            m_fspMeas = theMeas as FSPMeasurement;
            // theMeas must be an FSPMeasurement that implements IDataContainer; otherwise the "as"
            // casts yield null and this line throws.
            m_data = (m_fspMeas as IDataContainer).DataDictionary;

            m_infoBw = m_data.SafeGet<IFrequencyParameter>("Info BW");
            m_xScalePerDiv = m_data.SafeGet<IRelativeAmplitudeParameter>(CCDFMeasNameStrings.XScalePerDiv);
            m_dirtyFlag = m_data.SafeGet<IBooleanParameter>("DirtyMarker");

            m_refTraceVisible  = m_data.SafeGet<IBooleanParameter>(CCDFMeasNameStrings.RefTraceVisible);
            m_gaussTraceVisible = m_data.SafeGet<IBooleanParameter>(CCDFMeasNameStrings.GaussTraceVisible);
            m_traceArray = m_data.SafeGet<SAListParameterArray<Double>>(CCDFMeasNameStrings.TraceArray);
           
            m_avgPowDbmValue = m_data.SafeGet<IAmplitudeParameter>(CCDFMeasNameStrings.AveragePowDbm);
            m_avgPowDbmPercent = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.AveragePowPercent);
            m_oneHundredthPerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.OneHundredthPerValue);
            m_onePerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.OnePerValue);
            m_oneTenthPerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.OneTenthPerValue);
            m_tenThousandthPerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.TenThousandthPerValue);
            m_oneThousandthPerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.OneThousandthPerValue);
            m_peakRelValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.PeakRelValue);
            m_peakAbsValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.PeakAbsValue);
            m_tenPerValue = m_data.SafeGet<IDoubleParameter>(CCDFMeasNameStrings.TenPerValue);


            // Starts at 1 because entry 0 is drawn by UpdateResults; these subscriptions bypass
            // the event manager, so the handler marshals to the UI thread itself.
            for (int i = 1; i < FSPMeasurement.TRACE_NUM; i++)
            {
                m_traceArray[i].ValueChanged += TraceData_ValueChanged;
            }
            
            // Connect up to the event manager.
            manager.Add(m_dirtyFlag, m_dirtyFlag_ValueChanged);
            manager.Add(m_infoBw, m_infoBw_ValueChanged);
            manager.Add(m_xScalePerDiv, m_xScalePerDiv_ValueChanged);
                        
            manager.Add(m_refTraceVisible, m_refTraceVisible_ValueChanged);
            manager.Add(m_gaussTraceVisible, m_gaussTraceVisible_ValueChanged);

            
            // Replaces the sample numbers set in CcdfTextResultControl.InitializeComponent with
            // NaN until real results arrive.
            m_ccdfTextResult.CcdfResultWindow.AvgPowDbmValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.AvgPowPercentValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.OneHundredthPerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.OnePerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.OneTenthPerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.OneTenThousandthPerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.OneThousandthPerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.TenPerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.PeakRelValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.PeakAbsValue = Double.NaN;

            // make sure graph is drawn
            Invalidate();

            // force displays to be updated with initial values
            m_infoBw_ValueChanged(this, EventArgs.Empty);
            // Calling the handlers directly syncs the graph with the parameters' current values;
            // each call only queues its work through SafeBeginInvoke.
            m_gaussTraceVisible_ValueChanged(this, EventArgs.Empty);
            m_refTraceVisible_ValueChanged(this, EventArgs.Empty);
            // The dirty marker starts out visible; m_dirtyFlag_ValueChanged only sets it when the
            // flag changes.
            m_ccdfGraphResult.CcdfGraph.DirtyMarker.Visible = true;
            m_ccdfGraphResult.CcdfGraph.InfoBwText.UseExternalFormat = true;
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
        ///<remarks>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
        ///</remarks>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CcdfGraphView));
            this.m_ccdfGraphResult = new CcdfGraphResultControl();
            this.m_ccdfTextResult = new CcdfTextResultControl(m_data);
            this._dockingManager.BeginInit();
            // 
            // _dockingManager
            // 
            this._dockingManager.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("_dockingManager.DockLayoutStream")));
            this._dockingManager.SetDockLabel(this.m_ccdfGraphResult, "m_ccdfGraphResult");
            this._dockingManager.SetDockLabel(this.m_ccdfTextResult, "m_ccdTextResult");
            // 
            // m_ccdfGraphResult
            // 
            this.m_ccdfGraphResult.Caption = "";
            this.m_ccdfGraphResult.DesiredSize = new System.Drawing
                .Size( 120, 232);
            this._dockingManager.SetEnableDocking(this.m_ccdfGraphResult, true);
            this.m_ccdfGraphResult.Location = new System.Drawing.Point(1, 21);
            this.m_ccdfGraphResult.Name = "m_ccdfGraphResult";
            this.m_ccdfGraphResult.NextWindowOrder = 1;
            this.m_ccdfGraphResult.ResultName = "m_ccdfGraphResult";
            this.m_ccdfGraphResult.Size = new System.Drawing.Size(388, 402);
            this.m_ccdfGraphResult.TabIndex = 0;
            // 
            // CCDFTextResult
            // 
            this.m_ccdfTextResult.Caption = "";
            this.m_ccdfTextResult.DesiredSize = new System.Drawing.Size(120, 232);
            this._dockingManager.SetEnableDocking(this.m_ccdfTextResult, true);
            this.m_ccdfTextResult.Location = new System.Drawing.Point(1, 21);
            this.m_ccdfTextResult.Name = "m_ccdfTextResult";
            this.m_ccdfTextResult.NextWindowOrder = 2;
            this.m_ccdfTextResult.ResultName = "m_ccdfTextResult";
            this.m_ccdfTextResult.Size = new System.Drawing.Size(220, 402);
            this.m_ccdfTextResult.TabIndex = 1;
            // 
            // CcdfGraphView
            // 
            this.Name = "CcdfGraphView";
            this.Size = new System.Drawing.Size(616, 424);
            this._dockingManager.EndInit();

        }
        #endregion


        /// <summary>
        /// The CCDF GraphResultControl of this window.
        /// </summary>
        public CcdfGraphResultControl  CcdfGraphResultControl
        {
            get
            {
                return m_ccdfGraphResult;
            }
        }

        /// <summary>
        /// Release any measurement-specific resources held by this object.
        /// </summary>
        public void ReleaseResources()
        {
            // Dropping the cached copy keeps results from an earlier measurement from being
            // reused.
            m_ccdfTrace = null;
            m_ccdfGraphResult.CcdfGraph.Traces.ReleaseResources();

            // not really resources but stale values need to be cleared
            m_ccdfTextResult.CcdfResultWindow.AvgPowDbmValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.AvgPowPercentValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.OneHundredthPerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.OnePerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.OneTenthPerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.OneTenThousandthPerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.OneThousandthPerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.TenPerValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.PeakRelValue = Double.NaN;
            m_ccdfTextResult.CcdfResultWindow.PeakAbsValue = Double.NaN;
        }

        /// <summary>
        /// Finds which list entry raised the event and redraws the graph trace with the same index.
        /// The x step is 50.0 divided by the point count, so the points span 0 to 50; for example,
        /// 1000 points give a step of 0.05.
        /// </summary>
        private void TraceData_ValueChanged(object sender, System.EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                int index = m_traceArray.FindIndex(sender);
                double[] ccdfTrace = m_traceArray[index].Value.ToArray();
                m_ccdfGraphResult.CcdfGraph.Traces[index].Update(0.0, 50.0 / ccdfTrace.Length, 
                    ccdfTrace, ccdfTrace.Length, ccdfTrace.Length);
                m_ccdfGraphResult.CcdfGraph.Refresh(DrawEngine.RefreshType.Normal);
            });
        }

        /// <summary>
        /// Shows or hides graph trace 2 together with its reference label. A Normal refresh redraws
        /// the trace, and the Fast refresh that follows covers the text change.
        /// </summary>
        private void m_refTraceVisible_ValueChanged(object sender, EventArgs e)
        {
            // make sure this is called properly from any thread
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                m_ccdfGraphResult.CcdfGraph.Traces[2].On = m_refTraceVisible.Value;
                m_ccdfGraphResult.CcdfGraph.Refresh(DrawEngine.RefreshType.Normal);

                // make the Ref text visible/not visible
                m_ccdfGraphResult.CcdfGraph.ReferenceText.Visible = m_refTraceVisible.Value;
                m_ccdfGraphResult.CcdfGraph.Refresh(DrawEngine.RefreshType.Fast);
            });
        }

        /// <summary>
        /// Same pattern as the reference handler, for graph trace 1 and the gaussian label.
        /// </summary>
        private void m_gaussTraceVisible_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                m_ccdfGraphResult.CcdfGraph.Traces[1].On = m_gaussTraceVisible.Value;
                m_ccdfGraphResult.m_ccdfGraph.Refresh(DrawEngine.RefreshType.Normal);

                // make the gaussian text visible/not visible
                m_ccdfGraphResult.m_ccdfGraph.GaussianText.Visible = m_gaussTraceVisible.Value;
                m_ccdfGraphResult.m_ccdfGraph.Refresh(DrawEngine.RefreshType.Fast);
            });
        }

        /// <summary>
        /// Copies the parameter's already formatted text into the label; the constructor sets
        /// UseExternalFormat on this label so the string is shown as given.
        /// </summary>
        private void m_infoBw_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                m_ccdfGraphResult.CcdfGraph.InfoBwText.FormatedString  = m_infoBw.FormattedValue;
                m_ccdfGraphResult.CcdfGraph.Refresh(DrawEngine.RefreshType.Fast);
            });
        }

        private void m_xScalePerDiv_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                // The x axis is ten divisions wide, so 2 dB per division gives an x range of 0 to
                // 20, and that end value is also written to the right-hand axis label.
                double xMax = m_xScalePerDiv.Value * 10;
                m_ccdfGraphResult.CcdfGraph.SetUpXRange(0.0, xMax);
                m_ccdfGraphResult.CcdfGraph.XRightText.Value = xMax;
                m_ccdfGraphResult.CcdfGraph.Invalidate();
            });
        }

        /// <summary>
        /// Shows or hides the dirty marker on both windows so the graph and the text table always
        /// agree.
        /// </summary>
        private void m_dirtyFlag_ValueChanged( object sender, EventArgs e )
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                m_ccdfGraphResult.CcdfGraph.DirtyMarker.Visible = m_dirtyFlag.Value;
                m_ccdfGraphResult.CcdfGraph.Invalidate();

                m_ccdfTextResult.CcdfResultWindow.DirtyMarker.Visible = m_dirtyFlag.Value;
                m_ccdfTextResult.CcdfResultWindow.Invalidate();
            });
        }

        /// <summary>
        /// This public method is called by the owning measurement object when new results are available.
        /// It does NOT Invoke to the UI thread, so further thread protection may be needed in this method.
        /// </summary>
        public void UpdateResults()
        {
            // if ccd tracearry has values
            if (m_traceArray[0].Value.Length > 0)
            {
                // turn on the ccdf trace
                m_ccdfGraphResult.CcdfGraph.Traces[0].On = true;
                // copy the traces from the datadictionary to the graph
                ListValueUtil.Copy(m_traceArray[0].Value, ref m_ccdfTrace);
                // Uses the same 0 to 50 x spacing as TraceData_ValueChanged.
                m_ccdfGraphResult.CcdfGraph.Traces[0].Update(0.0, 50.0 / m_ccdfTrace.Length,
                    m_ccdfTrace, m_ccdfTrace.Length, m_ccdfTrace.Length);
            }
            else
            {
                // An empty trace list hides the measured trace instead of drawing zero points.
                m_ccdfGraphResult.CcdfGraph.Traces[0].On = false;
            }
            // textual results
            m_ccdfTextResult.CcdfResultWindow.AvgPowDbmValue = m_avgPowDbmValue.Value;
            m_ccdfTextResult.CcdfResultWindow.AvgPowPercentValue = m_avgPowDbmPercent.Value;
            m_ccdfTextResult.CcdfResultWindow.OneHundredthPerValue = m_oneHundredthPerValue.Value;
            m_ccdfTextResult.CcdfResultWindow.OnePerValue = m_onePerValue.Value;
            m_ccdfTextResult.CcdfResultWindow.OneTenthPerValue = m_oneTenthPerValue.Value;
            // The "tenThousandth" parameter feeds the window's OneTenThousandth slot.
            m_ccdfTextResult.CcdfResultWindow.OneTenThousandthPerValue = m_tenThousandthPerValue.Value;
            m_ccdfTextResult.CcdfResultWindow.OneThousandthPerValue = m_oneThousandthPerValue.Value;
            m_ccdfTextResult.CcdfResultWindow.TenPerValue = m_tenPerValue.Value;
            m_ccdfTextResult.CcdfResultWindow.PeakRelValue = m_peakRelValue.Value;
            m_ccdfTextResult.CcdfResultWindow.PeakAbsValue = m_peakAbsValue.Value;
            // Update the graph.
            m_ccdfGraphResult.CcdfGraph.Refresh(DrawEngine.RefreshType.Normal);
            // The Normal refresh redraws the traces, and the two Invalidate calls then repaint
            // both windows.
            m_ccdfGraphResult.CcdfGraph.Invalidate();
            m_ccdfTextResult.CcdfResultWindow.Invalidate();
        }
	}

    /// <summary>
    /// CCD Text result control for single CCD to be used for CCDF2.
    /// </summary>
    public class CcdfTextResultControl : ResultControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The text table that this control fills and exposes through the CcdfResultWindow
        /// property.
        /// </summary>
        private CcdfResultWindow m_ccdfResultWindow;


        public CcdfTextResultControl(IDataDictionary data)
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Makes the result window this control's DefaultMetrics.
            DefaultMetrics = m_ccdfResultWindow;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The numbers assigned here are sample values; CcdfGraphView sets them to NaN after it
        /// creates this control.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_ccdfResultWindow = new CcdfResultWindow();
            this.SuspendLayout();
            // 
            // _border
            // 
            this._border.Name = "_border";
            this._border.Size = new System.Drawing.Size(251, 385);
            // 
            // m_ccdfResultWindow
            // 
            this.m_ccdfResultWindow.AvgPowDbmValue = -10.43;
            this.m_ccdfResultWindow.AvgPowPercentValue = 40.32;
            this.m_ccdfResultWindow.BackColor = System.Drawing.Color.Black;
            this.m_ccdfResultWindow.Dock = DockStyle.Fill;
            this.m_ccdfResultWindow.Location = new System.Drawing.Point(0, 0);
            this.m_ccdfResultWindow.Name = "m_ccdfResultWindow";
            this.m_ccdfResultWindow.OneHundredthPerValue = 1.49D;
            this.m_ccdfResultWindow.OnePerValue = 5.29D;
            this.m_ccdfResultWindow.OneTenThousandthPerValue = 5.29D;
            this.m_ccdfResultWindow.OneTenthPerValue = 9.29D;
            this.m_ccdfResultWindow.OneThousandthPerValue = 3.49D;
            this.m_ccdfResultWindow.PeakAbsValue = 5.49D;
            this.m_ccdfResultWindow.PeakRelValue = 2.59D;
            this.m_ccdfResultWindow.Size = new System.Drawing.Size(251, 385);
            this.m_ccdfResultWindow.TabIndex = 0;
            this.m_ccdfResultWindow.TenPerValue = 4.5D;
            
            //
            // CcdfTextResultControl
            // 
            this.Controls.Add(this.m_ccdfResultWindow);
            this.Name = "CcdfTextResultControl";
            this.Size = new System.Drawing.Size(251, 385);
            
            this.Controls.SetChildIndex(this.m_ccdfResultWindow, 0);
            this.Controls.SetChildIndex(this._border, 0);
            this.ResumeLayout(false);

        }

        /// <summary>
        ///  handle for the underlying TextResultWindow
        /// </summary>
        public CcdfResultWindow CcdfResultWindow
        {
            get { return m_ccdfResultWindow; }
        }
    }
}
