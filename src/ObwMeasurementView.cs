/*
 * Shows the occupied bandwidth measurement as a spectrum graph, a result metrics panel and, when
 * gating is viewed, a gate graph. The constructor looks up the result parameters by name in the
 * measurement's data dictionary. Each UpdateResults call copies the latest traces and scalar
 * results into the graphs and panel, redraws them, and then raises TraceRefreshed. Changes to the
 * dirty marker flag are sent to the UI thread, where the marker is shown or hidden on both the
 * graph and the panel.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Keysight.SA.Data;
using Agilent.SA.Graph;
using Agilent.SA.Graph.DrawEngine;


namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Summary description for ObwMeasurementView.
    /// </summary>
    public class ObwMeasurementView : ChpMeasurementViewBase
    {
        #region DataMembers
        /// <summary>
        /// Holds the last result trace from the measurement until ReleaseResources clears it.
        /// </summary>
        private double[] m_trace;
        private ObwResultControl m_obwResultControl;
        private IListParameterArray m_traceArray;

        private IDoubleParameter m_obwResult;
        private IDoubleParameter m_totalPowerResult;
        private IDoubleParameter m_freqErrorResult;
        private IDoubleParameter m_xDBBandwidthResult;
        private IDoubleParameter m_centerOfOBWRange;
        private IBooleanParameter m_activatePassFail;
        private IBooleanParameter m_passFailStatus;
        private IDoubleParameter m_obwPercentPwr;
        private IDoubleParameter m_xDB;
        private IBooleanParameter m_averageState;        
        /// <summary>
        /// Public delegate field, raised only at the end of a complete UpdateResults pass.
        /// </summary>
        public EventHandler TraceRefreshed;
        private System.ComponentModel.Container components = null;
        private IBooleanParameter m_dirtyMarkerFlag;

        #endregion

        #region Properties
        public ObwResultControl ObwResultControl { get { return m_obwResultControl; } }
        #endregion

        #region Constructor
        public ObwMeasurementView(IMeasurement theMeas, EventConnectionManager manager) : base(theMeas, manager)
        {
            InitializeComponent();
            // The cast throws if the measurement is not an FSPMeasurement.
            m_fspMeas = (FSPMeasurement)theMeas;
            m_data = ((IDataContainer)m_fspMeas).DataDictionary;
            Initialize(manager);
            Name = "Occupied BW View";
            m_averageState = m_fspMeas.AverageState;
           
            m_traceArray = m_data.SafeGetIfExists<IListParameterArray>("ResultTraceArray");
            m_obwResult = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.OccupiedBWResult);
            m_totalPowerResult = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.TotalPowerResult);
            m_freqErrorResult = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.TransmitFrequencyErrorResult);
            m_xDBBandwidthResult = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.XdbBandwidthResult);
            m_centerOfOBWRange = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.CenterOfOBWRange);
            m_activatePassFail = m_data.SafeGet<IBooleanParameter>(OBWMeasNameStrings.ActivatePassFail);
            m_passFailStatus = m_data.SafeGet<IBooleanParameter>(OBWMeasNameStrings.PassFailStatus);
            m_obwPercentPwr = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.PercentagePwr);
            m_xDB = m_data.SafeGet<IDoubleParameter>(OBWMeasNameStrings.Xdb);
            m_dirtyMarkerFlag = m_data.SafeGet<IBooleanParameter>("DirtyMarker");
            // The handler is registered through the connection manager passed in, not attached to
            // the parameter directly.
            manager.Add(m_dirtyMarkerFlag, new EventHandler(OnDirtyMarkerFlag_ValueChanged));
        }
        #endregion

        #region Functions


        protected override void AssignResultControls()
        {
            // The control is created and assigned to LowerResult before the base call, so the base
            // class works with this panel.
            m_obwResultControl = new ObwResultControl();
            LowerResult = m_obwResultControl;
            base.AssignResultControls();

        }

        protected override void InitializeGraph()
        {
            base.InitializeGraph();
            // Requires at least one entry in ResultsPerCarrierList, and starts the marker at the
            // center frequency until results arrive.
            m_chpGraphControl.ChpSpectrumGraph.DrawBarGraph.ResultsPerCarrierList[0].X = m_centerFrequency.Value;
            m_chpGraphControl.ChpSpectrumGraph.DrawBarGraph.Visible = true;
            m_chpGraphControl.ChpSpectrumGraph.DrawBarGraph.ArrowVisible = true;
            // Shows the arrow without the bar, so the marker appears as an arrow.
            m_chpGraphControl.ChpSpectrumGraph.DrawBarGraph.BarVisible = false;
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();

        }
        #endregion
        public void ReleaseResources()
        {
            m_trace = null;
            // Drops the cached trace reference and releases the trace storage of the spectrum
            // graph.
            m_chpGraphControl.ChpSpectrumGraph.Traces.ReleaseResources();
        }
        /// <summary>
        /// Updates the result graphs and metrics. The GATE graph data is updated only when the zero span trace is available.
        /// </summary>
        public void UpdateResults()
        {
            if (m_sweepGateView.Value)
            {
                // The gate graph is updated only when gating is viewed and a zero span trace
                // exists, and otherwise keeps its previous data.
                if (m_fspMeas.ZeroSpanTraceHolder.Trace != null)
                {
                    m_gateControl.m_gateGraph.SweepTime = m_fspMeas.ZeroSpanTraceHolder.SweepTime;
                    m_gateControl.m_gateGraph.SelectedTraceData.Update(m_fspMeas.ZeroSpanTraceHolder.TraceIndex,
                                   m_fspMeas.ZeroSpanTraceHolder.Trace,
                                   m_fspMeas.ZeroSpanTraceHolder.DataAmount,
                                   m_fspMeas.ZeroSpanTraceHolder.NumberOfValidPoints);
                    if (m_fspMeas.ZeroSpanTraceHolder.EnableUnseenTrace)
                    {
                        m_gateControl.m_gateGraph.Traces[1].On = true;
                        // The unseen trace passes DataAmount for both counts, while the selected
                        // trace passes NumberOfValidPoints as its last count.
                        m_gateControl.m_gateGraph.Traces[1].Update(m_fspMeas.ZeroSpanTraceHolder.TraceIndex,
                                    m_fspMeas.ZeroSpanTraceHolder.UnseenTrace,
                                    m_fspMeas.ZeroSpanTraceHolder.DataAmount,
                                    m_fspMeas.ZeroSpanTraceHolder.DataAmount);
                    }
                    else
                        m_gateControl.m_gateGraph.Traces[1].On = false;

                }
            }

            m_trace = m_fspMeas.ResultTraceHolder.ResultTrace;
            if (m_trace == null)
            {                
                // Without a result trace, nothing else is updated, redrawn or raised.
                return;
            }
            double startFrequency = m_fspMeas.ResultTraceHolder.StartFrequency;
            // The span is divided into NumberOfPoints - 1 equal gaps; for example, a 10 MHz span
            // over 1001 points gives 10 kHz per point, starting at StartFrequency.
            double stepSize = m_fspMeas.ResultTraceHolder.Span / (m_fspMeas.ResultTraceHolder.NumberOfPoints - 1);
            m_chpGraphControl.ChpSpectrumGraph.Traces[0].Update(startFrequency, stepSize, m_trace, m_fspMeas.ResultTraceHolder.NumberOfPoints, m_fspMeas.ResultTraceHolder.ValidNumberOfPoints);

            // Need to do different updates to the GRAPH.
            m_chpGraphControl.ChpSpectrumGraph.DrawBarGraph.ResultsPerCarrierList[0].X = m_centerOfOBWRange.Value;
            m_chpGraphControl.ChpSpectrumGraph.DrawBarGraph.ResultsPerCarrierList[0].ReferenceBw = m_obwResult.Value;
            m_obwResultControl.ResultMetrics.OccupiedBW = m_obwResult.Value;
            m_obwResultControl.ResultMetrics.TotalPower = m_totalPowerResult.Value;
            m_obwResultControl.ResultMetrics.TransmitFreqError = m_freqErrorResult.Value;
            m_obwResultControl.ResultMetrics.XdBBandwidth = m_xDBBandwidthResult.Value;
            m_obwResultControl.ResultMetrics.OBWPctPwr = m_obwPercentPwr.Value;
            m_obwResultControl.ResultMetrics.XdB = m_xDB.Value;
            // This view always reports max hold as off, whatever the measurement state.
            m_obwResultControl.ResultMetrics.MaxHoldOn = false;

            m_obwResultControl.ResultMetrics.AverageStateOn = m_averageState.Value;

            // Redraws come after every metric is set, so the graph and panel show a single
            // consistent update.
            m_chpGraphControl.ChpSpectrumGraph.Refresh(RefreshType.All);
            m_obwResultControl.ResultMetrics.Refresh();
            if (m_sweepGateView.Value == true)
            {
                // The gate graph is redrawn only when gating is viewed, matching the guarded
                // update above.
                m_gateControl.m_gateGraph.Refresh(RefreshType.Data);
                m_gateControl.m_gateGraph.Invalidate(false);
            }
            if (TraceRefreshed != null)
                TraceRefreshed(this, EventArgs.Empty);
        }

        private void OnDirtyMarkerFlag_ValueChanged(object sender, EventArgs e)
        {
            // The value change can be raised off the UI thread, so the control updates are queued
            // onto it through SafeBeginInvoke.
            this.SafeBeginInvoke(new MethodInvoker(() =>
            {
                this.m_chpGraphControl.ChpSpectrumGraph.DirtyMarker.Visible = m_dirtyMarkerFlag.Value;
                m_chpGraphControl.ChpSpectrumGraph.Invalidate(false);
                // The metrics panel uses the same flag value, so both markers stay in step.
                m_obwResultControl.ResultMetrics.DirtyMarker.Visible = m_dirtyMarkerFlag.Value;
                m_obwResultControl.ResultMetrics.Invalidate(false);
            }));
        }
        #endregion
    }
}
