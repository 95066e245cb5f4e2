/*
 * Mirrors the channel power measurement's settings onto a spectrum graph with a carrier bar and a
 * gate result pane. A subclass assigns m_data and calls Initialize. Initialize creates the result
 * controls, fetches each parameter, registers a change handler for each with the event manager,
 * and seeds the graph from the current values. Every handler queues its work through
 * SafeBeginInvoke. The queued Update methods recompute the frequency edges, the vertical range or
 * the annotation text from the stored parameters. The gate view flag is followed only between
 * Activate and InActivate.
 */
namespace Agilent.SA.Measurements.FSP
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Agilent.SA.Application;
    using Agilent.SA.Application.Controls;
    using Agilent.SA.Application.ResourceCatalog;
    using Agilent.SA.Graph;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Measurements;
    using Agilent.SA.Types;
    using Agilent.SA.Utils;

    using Keysight.SA.Data;

    public abstract class ChpMeasurementViewBase : ExpandedDualHorzResultView
    {
        /// <summary>
        /// Named parameter store read by Initialize, AssignResultControls and both result controls;
        /// it must be assigned before Initialize runs, since nothing in this class sets it.
        /// </summary>
        protected IDataDictionary m_data;
        protected IFrequencyParameter m_centerFrequency;
        protected IFrequencyParameter m_span;
        protected IFrequencyParameter m_resBW;
        protected IBooleanParameter m_resBWAutoMan;
        protected IFrequencyParameter m_videoBW;
        protected IBooleanParameter m_videoBWAutoMan;
        protected IAmplitudeParameter m_yRefValue;
        protected IRelativeAmplitudeParameter m_yScalePerDiv;
        protected IEnumParameter m_yRefPosition;
        protected IDoubleParameter m_sweepTime;
        protected IBooleanParameter m_sweepTimeAutoMan;
        protected IEnumParameter m_sweepTypeUI;
        /// <summary>
        /// Unlike the other parameters, this one is not registered with the event manager; its
        /// handler is attached in Activate and detached in InActivate.
        /// </summary>
        protected IBooleanParameter m_sweepGateView;
        protected ChpGraphControl m_chpGraphControl;
        protected CommonGateResultControl m_gateControl;
        /// <summary>
        /// Supplies the span, bandwidth, sweep and gate parameter objects through its UI groups;
        /// only the center frequency and vertical scale parameters come from m_data.
        /// </summary>
        protected FSPMeasurement m_fspMeas;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Only casts and stores the measurement, throwing InvalidCastException for any other
        /// IMeasurement type; fetching parameters and registering handlers wait for Initialize.
        /// </summary>
        public ChpMeasurementViewBase(IMeasurement theMeas, EventConnectionManager manager):base(70,30)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
        }
        protected virtual void Initialize(EventConnectionManager manager)
        {
            // Must run first, because InitializeGraph and every Update method dereference
            // m_chpGraphControl, which is created here.
            AssignResultControls();
            // Fetched from m_data by name, so a parameter of another type fails at this cast with
            // InvalidCastException.
            m_centerFrequency = (IFrequencyParameter)m_data["Center Frequency UI"];
            manager.Add(m_centerFrequency, OnCenterFrequencyValueChanged);

            m_span = m_fspMeas.SpanUI.Span;
            manager.Add(m_span, OnSpanValueChanged);

            m_resBW = m_fspMeas.BandUI.Rbw;
            manager.Add(m_resBW, OnResBWValueChanged);

            m_resBWAutoMan = m_fspMeas.BandUI.RbwMode;
            manager.Add(m_resBWAutoMan, OnResBWAutoManValueChanged);

            m_videoBW = m_fspMeas.BandUI.Vbw;
            manager.Add(m_videoBW, OnVideoBWValueChanged);

            m_videoBWAutoMan = m_fspMeas.BandUI.VbwMode;
            manager.Add(m_videoBWAutoMan, OnVideoBWAutoManValueChanged);

            // SafeGet fetches the three vertical scale parameters by name and type;
            // CalculateSpectrumYRange reads all three together.
            m_yRefValue = m_data.SafeGet<IAmplitudeParameter>("YRefValue");
            manager.Add(m_yRefValue, OnYRefValueValueChanged);

            m_yScalePerDiv = m_data.SafeGet<IRelativeAmplitudeParameter>("YScalePerDiv");
            manager.Add(m_yScalePerDiv, OnYScalePerDivValueChanged);

            m_yRefPosition = m_data.SafeGet<IEnumParameter>("YRefPosition");
            manager.Add(m_yRefPosition, OnYRefPositionValueChanged);

            m_sweepTime = m_fspMeas.SweepTimePtsUI.SweepTime;
            manager.Add(m_sweepTime, OnSweepTimeValueChanged);

            m_sweepTimeAutoMan = m_fspMeas.SweepTimePtsUI.SweepTimeAuto;
            manager.Add(m_sweepTimeAutoMan, OnSweepTimeAutoManValueChanged);

            m_sweepTypeUI = m_fspMeas.SweepTypeUI.SweepTypeUI;
            manager.Add(m_sweepTypeUI, OnSweepTypeValueChanged);

            // Fetched but not added to manager; Activate subscribes to it instead.
            m_sweepGateView = m_fspMeas.GateFunctionality.GateView;

            // InitializeOthers then applies the same frequency edges through SetStartStopFreq and
            // sets the vertical range, which InitializeGraph does not.
            InitializeGraph();
            InitializeOthers();
        }

       protected virtual void AssignResultControls()
       {
            // The gate result goes in the sub pane and the spectrum graph in the upper pane, which
            // also becomes the current window; both are built from m_data, so overrides keep that
            // precondition.
            m_gateControl = new CommonGateResultControl(m_data);
            this.SubResult = m_gateControl;

            m_chpGraphControl = new ChpGraphControl(m_data);
            this.UpperResult = m_chpGraphControl;
            this.CurrentWindow = m_chpGraphControl;
       }

        /// <summary>
        /// Copies each current value onto the graph and sets each auto/manual label so the first
        /// paint matches the measurement; the edges are center minus and plus half the span, e.g.
        /// center 1 GHz and span 10 MHz give 995 MHz and 1005 MHz.
        /// </summary>
        protected virtual void InitializeGraph()
        {

            //Initialize the graph values and data coupling here  

            m_chpGraphControl.ChpSpectrumGraph.StartFreq = m_centerFrequency.Value - m_span.Value / 2d;
            m_chpGraphControl.ChpSpectrumGraph.StopFreq = m_centerFrequency.Value + m_span.Value / 2d;
            m_chpGraphControl.ChpSpectrumGraph.YRef.Value = m_yRefValue.Value;
            m_chpGraphControl.ChpSpectrumGraph.Rbw = m_resBW.Value;
            UpdateResBWAutoMan();
            m_chpGraphControl.ChpSpectrumGraph.Vbw = m_videoBW.Value;
            UpdateVideoBWAutoMan();
            m_chpGraphControl.ChpSpectrumGraph.SweepTime = m_sweepTime.Value;
            UpdateSweepTimeAutoMan();
            // The bar list is reset to exactly one carrier entry, because UpdateCenterFrequency
            // writes element 0 and would throw on an empty list.
            m_chpGraphControl.ChpSpectrumGraph.DrawBarGraph.ResultsPerCarrierList.Clear();
            m_chpGraphControl.ChpSpectrumGraph.DrawBarGraph.ResultsPerCarrierList.Add(new ResultsPerCarrier());
            // Reuses the sweep type handler to choose the sweep time label; its work is queued
            // through SafeBeginInvoke, so the label is set after this method returns.
            OnSweepTypeValueChanged(this, null);
        }
        private void InitializeOthers()
        {
          
            CalculateSpectrumXRange();
            CalculateSpectrumYRange();

        }

        /// <summary>
        /// Disposes both result controls on every call, even when disposing is false, and the
        /// designer components only when disposing is true.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            m_chpGraphControl.Dispose();
            m_gateControl.Dispose();
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout for the three docked panes; the docking layout stream is loaded from
        /// this type's resources between BeginInit and EndInit.
        /// </summary>
        protected virtual void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChpMeasurementViewBase));
            ((System.ComponentModel.ISupportInitialize)(_dockingManager)).BeginInit();
            _dockingManager.SetEnableDocking(_subView, true);
            _subView.Name = "_subView";
            _subView.Size = new System.Drawing.Size(854, 138);
            _dockingManager.SetEnableDocking(_upperView, true);
            _upperView.Name = "_upperView";
            _upperView.Size = new System.Drawing.Size(854, 134);
            _dockingManager.SetEnableDocking(_lowerView, true);
            _lowerView.Name = "_lowerView";
            _lowerView.Size = new System.Drawing.Size(854, 294);
            // 
            // _dockingManager
            // 
            _dockingManager.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("_dockingManager.DockLayoutStream")));
            // 
            // _subView
            // 
            _dockingManager.SetDockLabel(_subView, "_subView");
            _dockingManager.SetDockIcon(_subView, -1);
            _dockingManager.SetFloatOnly(_subView, false);
            _dockingManager.SetAutoHideOnLoad(_subView, false);
            _dockingManager.SetHiddenOnLoad(_subView, false);
            // 
            // _upperView
            // 
            _dockingManager.SetDockLabel(_upperView, "_upperView");
            _dockingManager.SetDockIcon(_upperView, -1);
            _dockingManager.SetFloatOnly(_upperView, false);
            _dockingManager.SetAutoHideOnLoad(_upperView, false);
            _dockingManager.SetHiddenOnLoad(_upperView, false);
            // 
            // _lowerView
            // 
            _dockingManager.SetDockLabel(_lowerView, "_lowerView");
            _dockingManager.SetDockIcon(_lowerView, -1);
            _dockingManager.SetFloatOnly(_lowerView, false);
            _dockingManager.SetAutoHideOnLoad(_lowerView, false);
            _dockingManager.SetHiddenOnLoad(_lowerView, false);
            // 
            // ChpMeasurementViewBase
            // 
            this.Name = "ChpMeasurementViewBase";
            ((System.ComponentModel.ISupportInitialize)(_dockingManager)).EndInit();

        }
        /// <summary>
        /// Attaches the gate view handler and calls it at once, so window visibility matches the
        /// flag's current value as soon as the view becomes active.
        /// </summary>
        protected override void Activate() {
            m_sweepGateView.ValueChanged += OnSweepGateViewChanged;
            OnSweepGateViewChanged(this, null);
        }

        /// <summary>
        /// Detaching means gate view changes made while inactive do not toggle the window; the next
        /// Activate resyncs it.
        /// </summary>
        protected override void InActivate() {
            m_sweepGateView.ValueChanged -= OnSweepGateViewChanged;
        }


        

        /// <summary>
        /// Same edges as InitializeGraph, applied through SetStartStopFreq; a zero span makes start
        /// and stop equal to the center.
        /// </summary>
        private void CalculateSpectrumXRange()
        {
            double[] range = new double[2];

            range[0] = m_centerFrequency.Value - m_span.Value / 2d;
            range[1] = m_centerFrequency.Value + m_span.Value / 2d;

            m_chpGraphControl.ChpSpectrumGraph.SetStartStopFreq(range);
        }

        /// <summary>
        /// The visible range always spans ten divisions. refposition is the number of divisions
        /// from the reference value to the top edge. With a reference of -10 dBm and 10 dB/div,
        /// Center gives -60 to 40, Bottom gives -10 to 90, and Top gives -110 to -10.
        /// </summary>
        private void CalculateSpectrumYRange()
        {
            int refposition = 0;
            // Any value other than Center or Bottom, Top included, keeps refposition at 0, so the
            // reference sits on the top edge.
            switch ((YRefPosition)(m_yRefPosition.Value))
            {
                case YRefPosition.Center: refposition = 5; break;
                case YRefPosition.Bottom: refposition = 10; break;
                default: refposition = 0; break;
            }

            double upYRange = m_yRefValue.Value + m_yScalePerDiv.Value * refposition;
            double downYRange = upYRange - m_yScalePerDiv.Value * 10d;
            this.m_chpGraphControl.ChpSpectrumGraph.SetUpYRange(downYRange, upYRange);

        }

        /// <summary>
        /// This and every other On... handler below only queues the matching update through
        /// SafeBeginInvoke instead of running it inside the parameter event.
        /// </summary>
        private void OnCenterFrequencyValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                UpdateCenterFrequency();
            }));
        }

        protected virtual void UpdateCenterFrequency()
        {
            CalculateSpectrumXRange();
            // Moves the single carrier bar to the new center; a span change alone recomputes the
            // edges and leaves the bar where it is.
            m_chpGraphControl.ChpSpectrumGraph.DrawBarGraph.ResultsPerCarrierList[0].X = m_centerFrequency.Value;
        }
        private void OnSpanValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                CalculateSpectrumXRange();
            }));
        }

        private void OnResBWValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                UpdateResBW();
            }));
        }

        private void UpdateResBW()
        {
            m_chpGraphControl.ChpSpectrumGraph.Rbw = m_resBW.Value;
        }

        private void OnResBWAutoManValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                UpdateResBWAutoMan();
            }));
        }

        /// <summary>
        /// A leading '#' appears when the auto flag is false; the immediate refresh redraws the
        /// annotation straight away.
        /// </summary>
        private void UpdateResBWAutoMan()
        {
            if (m_resBWAutoMan.Value)
            {
                m_chpGraphControl.ChpSpectrumGraph.Annotation.XAxis.Rbw.Name = SoftpanelResources.ResBw;
            }
            else
            {
                m_chpGraphControl.ChpSpectrumGraph.Annotation.XAxis.Rbw.Name = "#" + SoftpanelResources.ResBw;
            }
            m_chpGraphControl.ChpSpectrumGraph.Refresh(DrawEngine.RefreshType.Immediate);
        }

        private void OnVideoBWValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                UpdateVideoBW();
            }));
        }

        private void UpdateVideoBW()
        {
            m_chpGraphControl.ChpSpectrumGraph.Vbw = m_videoBW.Value;
        }

        private void OnVideoBWAutoManValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                UpdateVideoBWAutoMan();
            }));
        }

        /// <summary>
        /// Same labeling rule as the RBW: '#VBW' when the auto flag is false, 'VBW' when it is
        /// true, followed by an immediate redraw.
        /// </summary>
        private void UpdateVideoBWAutoMan()
        {
            if (m_videoBWAutoMan.Value)
            {
                m_chpGraphControl.ChpSpectrumGraph.Annotation.XAxis.Vbw.Name = "VBW";
            }
            else
            {
                m_chpGraphControl.ChpSpectrumGraph.Annotation.XAxis.Vbw.Name = "#VBW";
            }
            m_chpGraphControl.ChpSpectrumGraph.Refresh(DrawEngine.RefreshType.Immediate);
        }

        private void OnYRefValueValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                UpdateYRefValue();
            }));
        }

        private void UpdateYRefValue()
        {
            m_chpGraphControl.ChpSpectrumGraph.YRef.Value = m_yRefValue.Value;
            CalculateSpectrumYRange();
        }

        private void OnYScalePerDivValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                UpdateYScalePerDiv();
            }));
        }

        /// <summary>
        /// Follows the same path as a reference change: the reference is reapplied and the range
        /// recomputed with the new per-division value, e.g. -10 dBm at Center with 5 dB/div gives
        /// -35 to 15.
        /// </summary>
        private void UpdateYScalePerDiv()
        {
            m_chpGraphControl.ChpSpectrumGraph.YRef.Value = m_yRefValue.Value;
            CalculateSpectrumYRange();
        }

        private void OnYRefPositionValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                UpdateYRefPosition();
            }));
        }
        private void UpdateYRefPosition()
        {
            CalculateSpectrumYRange();
        }

        private void OnSweepTimeValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                UpdateSweepTime(m_sweepTime.Value);
            }));
        }
        /// <summary>
        /// With the FFT sweep type the graph's sweep time is left as it was; any other type copies
        /// the new value.
        /// </summary>
        private void UpdateSweepTime(double swpTime)
        {
            if((AcquisitionTech)(m_sweepTypeUI.Value) != AcquisitionTech.Fft)
                m_chpGraphControl.ChpSpectrumGraph.SweepTime = swpTime;            
        }
        private void OnSweepTimeAutoManValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                UpdateSweepTimeAutoMan();
            }));
        }

        private void OnSweepTypeValueChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate()
            {
                // Three cases: FFT shows an empty external string under 'Sweep FFT', so the NaN is
                // never displayed; manual shows the numeric time as '#Sweep'; auto shows it as
                // 'Sweep'.
                if ((AcquisitionTech)(m_sweepTypeUI.Value) == AcquisitionTech.Fft)
                {
                    UpdateSweepTimeAnnotation(true, "Sweep FFT", Double.NaN, "");
                }
                else if (!m_sweepTimeAutoMan.Value)
                {
                    UpdateSweepTimeAnnotation(false, "#Sweep", m_sweepTime.Value, "");
                }
                else
                {
                    UpdateSweepTimeAnnotation(false, "Sweep", m_sweepTime.Value, "");
                }
                m_chpGraphControl.ChpSpectrumGraph.Refresh(DrawEngine.RefreshType.Immediate);
            }));
        }

        /// <summary>
        /// useExtFormat selects which argument is used: the formatted string when true, the numeric
        /// time when false; the other one is ignored.
        /// </summary>
        private void UpdateSweepTimeAnnotation(bool useExtFormat, string name, 
                                               double sweepTime, string sweepTimeString)
        {
            m_chpGraphControl.ChpSpectrumGraph.Annotation.XAxis.SweepTime.UseExternalFormat = useExtFormat;
            m_chpGraphControl.ChpSpectrumGraph.Annotation.XAxis.SweepTime.Name = name;
            if (useExtFormat)
            {
                m_chpGraphControl.ChpSpectrumGraph.Annotation.XAxis.SweepTime.FormatedString = sweepTimeString;
            }
            else
            {
                m_chpGraphControl.ChpSpectrumGraph.Annotation.XAxis.SweepTime.Value = sweepTime;
            }
        }

        /// <summary>
        /// Only renames the label; the value and the format flag stay as the sweep type handler
        /// left them.
        /// </summary>
        private void UpdateSweepTimeAutoMan()
        {
            if (m_sweepTimeAutoMan.Value)
            {
                m_chpGraphControl.ChpSpectrumGraph.Annotation.XAxis.SweepTime.Name = "Sweep";
            }
            else
            {
                m_chpGraphControl.ChpSpectrumGraph.Annotation.XAxis.SweepTime.Name = "#Sweep";
            }
            m_chpGraphControl.ChpSpectrumGraph.Refresh(DrawEngine.RefreshType.Immediate);
        }


        /// <summary>
        /// Shows the additional window while gate view is on and hides it otherwise.
        /// </summary>
        private void OnSweepGateViewChanged(object sender, EventArgs e) {
            this.SafeBeginInvoke(new MethodInvoker(delegate() {
                if (m_sweepGateView.Value){
                    this.AdditionalWindowVisible = true;
                }
                else{
                    this.AdditionalWindowVisible = false;
                }
            }));
        }

        #region Public Properties
        /// <summary>
        /// Null until Initialize has run AssignResultControls.
        /// </summary>
        public ChpGraphControl GraphControl
        {
            get { return m_chpGraphControl; }
        }
        #endregion Public Properties

        #region Delegate Functions

        protected delegate void DataUpdateDelegate();
        private delegate void SweepTimeDelegate(double val);
        #endregion
    }
}
