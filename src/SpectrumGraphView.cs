/*
 * Shows a spectrum graph as the main result and a gate result control as a sub-result, and keeps
 * both in step with the parameters of an FSPMeasurement. The second constructor looks up each
 * parameter, registers a change handler for it with the EventConnectionManager, and then pushes
 * the current values onto the graph once. Every handler passes its work to
 * ControlsHelper.SafeBeginInvoke on this control instead of changing the graph inside the event
 * itself. UpdateView copies finished trace data into the graph, reusing one buffer per trace that
 * ReleaseResources clears. The gate-view handler is different: Activate attaches it and InActivate
 * detaches it, so those two calls must be paired.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.SA.Application;
using Agilent.Common.MemoryManager;
using Agilent.SA.Application.Controls;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Graph;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Types;

using Agilent.SA.Utils;

using Keysight.SA.Data;


namespace Agilent.SA.Measurements.FSP
{
    // Summary description for SpectrumGraphView.
    public class SpectrumGraphView : ExpandedSingleResultView
    {
        /// <summary>
        /// Designer container; it is disposed only when non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // SA framework
        private FSPMeasurement m_fspMeas;
        /// <summary>
        /// Parameter lookup table of the measurement; fields below that are not properties of the
        /// measurement are fetched from it by name.
        /// </summary>
        private IDataDictionary m_data;

        // access trace data
        private SpannedArray<float>[] m_traceSpanned;

        /// <summary>
        /// Per-trace result lists that UpdateView copies into m_traceSpanned.
        /// </summary>
        private IListParameterArray m_traceArray;
        private IBooleanParameter m_dirtyFlag;
        private IFrequencyParameter m_centerFrequency;
        private IFrequencyParameter m_span;
        private IFrequencyParameter m_videoBw;
        private IBooleanParameter m_videoBwAuto;
        private IFrequencyParameter m_resBw;
        private IBooleanParameter m_resBwAuto;
        private ITimeParameter m_sweepTime;
        private IBooleanParameter m_sweepTimeAuto;
        private IEnumParameter m_sweepTypeUI;
        /// <summary>
        /// One detector setting per trace; each element gets its own change handler.
        /// </summary>
        private IEnumParameterArray m_detector;
        /// <summary>
        /// Per-trace update flags; a trace whose flag is false is left untouched by UpdateView and
        /// keeps its label.
        /// </summary>
        private IBooleanParameterArray m_traceUpdateArray;
        private IBooleanParameterArray m_traceVisibleArray;

        private IIntParameterArray m_numValidBucketArray;
        private IBooleanParameter m_autoScaling;
        private IBooleanParameter m_gateView;
        private IIntParameter m_selectedTrace;

        /// <summary>
        /// Kept in a field so InActivate removes the same delegate instance that Activate added.
        /// </summary>
        private EventHandler m_OnGateViewChangedEventHandler;

        private CommonGateResultControl m_gateResult;
        private SpectrumResultControl m_spectrumResult;

        /// <summary>
        /// Designer-only constructor; it leaves every parameter field unset, so only the other
        /// constructor produces a working view.
        /// </summary>
        public SpectrumGraphView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Wires the view to a measurement; theMeas must be an FSPMeasurement or the cast throws.
        /// </summary>
        public SpectrumGraphView(IMeasurement theMeas, EventConnectionManager manager)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // set up sa packages
            m_fspMeas = (FSPMeasurement)theMeas;
            // Parameters that are not exposed as properties of FSPMeasurement are looked up by
            // name in this dictionary.
            m_data = ((IDataContainer)m_fspMeas).DataDictionary;

            // One slot per trace; slots start null and are filled by ListValueUtil.Copy in
            // UpdateView.
            m_traceSpanned = new SpannedArray<float>[FSPMeasurement.TRACE_NUM];

            // Gate result
            m_gateResult = new CommonGateResultControl(m_data);
            this.Controls.Add(m_gateResult);
            // The gate control is the sub-result window, shown or hidden through
            // AdditionalWindowEnable in OnGateViewChanged.
            this.SubResult = m_gateResult;

            // Spectrum result
            m_spectrumResult = new SpectrumResultControl();
            this.Controls.Add(m_spectrumResult);
            this.MainResult = m_spectrumResult;

            // The spectrum control starts as the current window.
            this.CurrentWindow = m_spectrumResult;

            // Associated sa parameters
            m_centerFrequency = (IFrequencyParameter)m_data["Center Frequency UI"];
            manager.Add(m_centerFrequency, new EventHandler(m_centerFrequency_ValueChanged));

            m_span = m_fspMeas.SpanUI.Span;
            manager.Add(m_span, new EventHandler(m_span_ValueChanged));

            m_videoBw = m_fspMeas.BandUI.Vbw;
            manager.Add(m_videoBw, new EventHandler(m_videoBw_ValueChanged));

            m_videoBwAuto = m_fspMeas.BandUI.VbwRbwMode;
            manager.Add(m_videoBwAuto, new EventHandler(m_videoBwAuto_ValueChanged));

            m_resBw = m_fspMeas.BandUI.Rbw;
            manager.Add(m_resBw, new EventHandler(m_resBw_ValueChanged));
            m_resBwAuto = m_fspMeas.BandUI.RbwMode;
            manager.Add(m_resBwAuto, new EventHandler(m_resBwAuto_ValueChanged));

            m_sweepTime = m_fspMeas.SweepTimePtsUI.SweepTime;
            manager.Add(m_sweepTime, new EventHandler(m_sweepTime_ValueChanged));
            m_sweepTimeAuto = m_fspMeas.SweepTimePtsUI.SweepTimeAuto;
            manager.Add(m_sweepTimeAuto, new EventHandler(m_sweepTimeAuto_ValueChanged));

            // FFT Outputs
            m_sweepTypeUI = m_data["MeasSweepTypeUI"] as IEnumParameter;
            // A name lookup with "as" yields null if the entry is of another type, and the
            // handlers read m_sweepTypeUI without checking.
            manager.Add(m_sweepTypeUI, new EventHandler(SweepType_ValueChanged));

            m_detector = m_fspMeas.DetectorUI.DetectorFunction;
            for (int i = 0; i < m_detector.Size; i++)
            {
                // Every detector shares one handler, because SetDetectorNameToTraceLabel relabels
                // all traces at once.
                manager.Add(m_detector[i], new EventHandler(m_detector_ValueChanged));
            }

            m_dirtyFlag = m_data["DirtyMarker"] as IBooleanParameter;
            manager.Add(m_dirtyFlag, new EventHandler(m_dirtyFlag_ValueChanged));

            m_autoScaling = m_data[FSPMeasYScaleNameStrings.AutoScale] as IBooleanParameter;

            // Gate view gets no manager registration here; Activate and InActivate attach and
            // detach its handler.
            m_gateView = m_fspMeas.GateFunctionality.GateView;

            m_selectedTrace = m_fspMeas.UserTraceUI.SelectedTrace;
            manager.Add(m_selectedTrace, new EventHandler(m_selectedTrace_ValueChanged));

            m_traceArray = m_fspMeas.UserTraceUI.UserTraceResults;
            m_numValidBucketArray = m_data[FSPNameStrings.NumValidBucket] as IIntParameterArray;

            m_traceUpdateArray = m_fspMeas.UserTraceUI.TraceUpdates;
            m_traceVisibleArray = m_fspMeas.UserTraceUI.TraceDisplays;
            for (int i = 0; i < FSPMeasurement.TRACE_NUM; i++)
            {
                // Both handlers recover the trace index by parsing the sender's Key, so each key
                // must be the index as a decimal string.
                manager.Add(m_traceUpdateArray[i], new EventHandler(OnTraceUpdateChanged));
                manager.Add(m_traceVisibleArray[i], new EventHandler(OnTraceVisibleChanged));
            }

            // Created here but not attached until Activate.
            m_OnGateViewChangedEventHandler = new EventHandler(OnGateViewChanged);

            //1st time with sa values
            SetStartAndStopFreq();
            // The initial sync sets raw values directly, then runs the auto-flag and sweep-type
            // handlers with null arguments, which they ignore, to set the annotation names.
            SetYAxis();
            m_spectrumResult.SpectralGraph.DirtyMarker.Visible = true;
            m_spectrumResult.SpectralGraph.Vbw = m_videoBw.Value;
            m_videoBwAuto_ValueChanged(this, null);
            m_spectrumResult.SpectralGraph.Rbw = m_resBw.Value;
            m_resBwAuto_ValueChanged(this, null);
            m_spectrumResult.SpectralGraph.SweepTime = m_sweepTime.Value;
            m_sweepTimeAuto_ValueChanged(this, null);
            SweepType_ValueChanged(this, null);
            for (int i = 0; i < FSPMeasurement.TRACE_NUM; i++)
            {
                // Labels are turned on for every trace; SetDetectorNameToTraceLabel then fills in
                // their text.
                m_spectrumResult.SpectralGraph.Traces[i].Label.Visible = true;
            }
            SetDetectorNameToTraceLabel();
            // Each of the three trace view colours is half of a standard colour, using integer
            // division per channel: Yellow (255,255,0) gives (127,127,0).
            m_spectrumResult.SpectralGraph.Traces[0].ViewColor = System.Drawing.Color.FromArgb((System.Drawing.Color.Yellow.R / 2),
                (System.Drawing.Color.Yellow.G / 2), (System.Drawing.Color.Yellow.B / 2));
            m_spectrumResult.SpectralGraph.Traces[1].ViewColor = System.Drawing.Color.FromArgb((System.Drawing.Color.Cyan.R / 2),
                (System.Drawing.Color.Cyan.G / 2), (System.Drawing.Color.Cyan.B / 2));
            m_spectrumResult.SpectralGraph.Traces[2].ViewColor = System.Drawing.Color.FromArgb((System.Drawing.Color.Magenta.R / 2),
                 (System.Drawing.Color.Magenta.G / 2), (System.Drawing.Color.Magenta.B / 2));
        }

        /// <summary>
        /// Disposes the designer container, then the base view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout: both docking panes are enabled and labelled, and the dock
        /// layout is restored from a resource stream.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SpectrumGraphView));
            ((System.ComponentModel.ISupportInitialize)(this._dockingManager)).BeginInit();
            // 
            // _subView
            // 
            this._dockingManager.SetEnableDocking(this._subView, true);
            this._subView.Name = "_subView";
            // 
            // _mainView
            // 
            this._dockingManager.SetEnableDocking(this._mainView, true);
            this._mainView.Name = "_mainView";
            this._dockingManager.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("_dockingManager.DockLayoutStream")));
            this._dockingManager.SetDockLabel(this._subView, "_subView");
            this._dockingManager.SetDockIcon(this._subView, -1);
            this._dockingManager.SetFloatOnly(this._subView, false);
            this._dockingManager.SetAutoHideOnLoad(this._subView, false);
            this._dockingManager.SetHiddenOnLoad(this._subView, false);
            this._dockingManager.SetDockLabel(this._mainView, "_mainView");
            this._dockingManager.SetDockIcon(this._mainView, -1);
            this._dockingManager.SetFloatOnly(this._mainView, false);
            this._dockingManager.SetAutoHideOnLoad(this._mainView, false);
            this._dockingManager.SetHiddenOnLoad(this._mainView, false); 
            //
            // SpectrumGraphView
            //
            this.Name = "SpectrumGraphView";
            ((System.ComponentModel.ISupportInitialize)(this._dockingManager)).EndInit();
        }

        /// <summary>
        /// Exposes the main spectrum control to callers.
        /// </summary>
        public SpectrumResultControl SpectrumResultControl
        {
            get
            {
                return m_spectrumResult;
            }
        }

        /// <summary>
        /// Drops the per-trace buffers so the next UpdateView starts from null slots, and releases
        /// the graph's trace resources.
        /// </summary>
        public void ReleaseResources()
        {
            for (int i = 0; i < m_traceSpanned.Length; i++)
            {
                m_traceSpanned[i] = null;
            }
            m_spectrumResult.SpectralGraph.Traces.ReleaseResources();
        }

        /// <summary>
        /// Subscribes, then runs the handler once so the sub-window matches the current gate view
        /// value; calling Activate twice without InActivate would subscribe twice.
        /// </summary>
        protected override void Activate()
        {
            m_gateView.ValueChanged += m_OnGateViewChangedEventHandler;
            OnGateViewChanged(this, null);
        }

        protected override void InActivate()
        {
            m_gateView.ValueChanged -= m_OnGateViewChangedEventHandler;
        }

        /// <summary>
        /// Switching update on relabels first, because labels are written only for traces whose
        /// update flag is true; ViewMode is the inverse of the flag, so a trace that is not
        /// updating is shown in view mode.
        /// </summary>
        private void OnTraceUpdateChanged(object sender, EventArgs args)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                IBooleanParameter parameter = (IBooleanParameter)sender;
                int traceIndex = Int32.Parse(parameter.Key);
                if (parameter.Value)
                    SetDetectorNameToTraceLabel();
                m_spectrumResult.SpectralGraph.Traces[traceIndex].ViewMode = !parameter.Value;
                m_spectrumResult.SpectralGraph.Refresh(DrawEngine.RefreshType.PartialData);
            });
        }

        /// <summary>
        /// Turns the graph trace on or off to match its display flag, then redraws partially.
        /// </summary>
        private void OnTraceVisibleChanged(object sender, EventArgs args)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                IBooleanParameter parameter = (IBooleanParameter)sender;
                int traceIndex = Int32.Parse(parameter.Key);
                m_spectrumResult.SpectralGraph.Traces[traceIndex].On = parameter.Value;
                m_spectrumResult.SpectralGraph.Refresh(DrawEngine.RefreshType.PartialData);
            });
        }

        /// <summary>
        /// Centre and span both feed SetStartAndStopFreq, so either change recomputes both ends.
        /// </summary>
        private void m_centerFrequency_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                SetStartAndStopFreq();
            });
        }

        private void m_span_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                SetStartAndStopFreq();
            });
        }

        /// <summary>
        /// Copies the new value only; the VBW label text is handled by m_videoBwAuto_ValueChanged.
        /// </summary>
        private void m_videoBw_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                m_spectrumResult.SpectralGraph.Vbw = m_videoBw.Value;
            });
        }

        /// <summary>
        /// The "#" prefix appears when auto is off, marking a manually set value.
        /// </summary>
        private void m_videoBwAuto_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                if (m_videoBwAuto.Value)
                {
                    m_spectrumResult.SpectralGraph.Annotation.XAxis.Vbw.Name = "VBW";
                }
                else
                {
                    m_spectrumResult.SpectralGraph.Annotation.XAxis.Vbw.Name = "#VBW";
                }

                m_spectrumResult.SpectralGraph.Refresh(DrawEngine.RefreshType.FullData);
            });
        }

        /// <summary>
        /// Copies the new RBW value; the label is handled separately.
        /// </summary>
        private void m_resBw_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                m_spectrumResult.SpectralGraph.Rbw = m_resBw.Value;
            });
        }

        /// <summary>
        /// Uses the localized RBW label from the resource catalog, prefixed with "#" when auto is
        /// off.
        /// </summary>
        private void m_resBwAuto_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                if (m_resBwAuto.Value)
                {
                    m_spectrumResult.SpectralGraph.Annotation.XAxis.Rbw.Name = ResourceCatalog.SoftpanelResources.ResBw;
                }
                else
                {
                    m_spectrumResult.SpectralGraph.Annotation.XAxis.Rbw.Name = "#" + ResourceCatalog.SoftpanelResources.ResBw;
                }

                m_spectrumResult.SpectralGraph.Refresh(DrawEngine.RefreshType.FullData);
            });
        }

        /// <summary>
        /// In FFT mode the value is not copied, so the "Sweep FFT" annotation set by
        /// SweepType_ValueChanged is not overwritten.
        /// </summary>
        private void m_sweepTime_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                if ((AcquisitionTech)m_sweepTypeUI.Value != AcquisitionTech.Fft)
                {
                    m_spectrumResult.SpectralGraph.SweepTime = m_sweepTime.Value;
                }
            });
        }

        /// <summary>
        /// Same "#" rule as the bandwidth labels, applied to the sweep time annotation.
        /// </summary>
        private void m_sweepTimeAuto_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                if (m_sweepTimeAuto.Value)
                {
                    m_spectrumResult.SpectralGraph.Annotation.XAxis.SweepTime.Name = "Sweep";
                }
                else
                {
                    m_spectrumResult.SpectralGraph.Annotation.XAxis.SweepTime.Name = "#Sweep";
                }

                m_spectrumResult.SpectralGraph.Refresh(DrawEngine.RefreshType.FullData);
            });
        }

        /// <summary>
        /// FFT mode shows only the name through the external format, with NaN and an empty string
        /// as the value; otherwise the name follows the auto flag and the current sweep time is
        /// shown.
        /// </summary>
        private void SweepType_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {

                if ((AcquisitionTech)m_sweepTypeUI.Value == AcquisitionTech.Fft)
                {
                    this.UpdateSweepTimeAnnotation(true, "Sweep FFT", double.NaN, "");
                }
                else
                {
                    if (!(m_sweepTimeAuto.Value))
                    {
                        this.UpdateSweepTimeAnnotation(false, "#Sweep", m_sweepTime.Value, "");

                    }
                    else
                    {
                        this.UpdateSweepTimeAnnotation(false, "Sweep", m_sweepTime.Value, "");
                    }
                }

                m_spectrumResult.SpectralGraph.Refresh(DrawEngine.RefreshType.FullData);
            });
        }

        /// <summary>
        /// Writes either the numeric value or the preformatted string, depending on useExtFormat;
        /// the other field is left as it was.
        /// </summary>
        private void UpdateSweepTimeAnnotation(bool useExtFormat, string name, double sweepTime, string sweepTimeString)
        {
            m_spectrumResult.SpectralGraph.Annotation.XAxis.SweepTime.UseExternalFormat = useExtFormat;
            m_spectrumResult.SpectralGraph.Annotation.XAxis.SweepTime.Name = name;
            if (!useExtFormat)
            {
                m_spectrumResult.SpectralGraph.Annotation.XAxis.SweepTime.Value = sweepTime;
            }
            else
            {
                m_spectrumResult.SpectralGraph.Annotation.XAxis.SweepTime.FormatedString = sweepTimeString;
            }
        }

        //change in y axis: auto scaling, max, min, etc
        private void YAxisRelatedData_ValueChanged(object sender, EventArgs e)
        {
            // Redraws the y axis through SetYAxis.
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                SetYAxis();
            });
        }

        /// <summary>
        /// Follows the measurement's dirty flag and invalidates without erasing the background.
        /// </summary>
        private void m_dirtyFlag_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                m_spectrumResult.SpectralGraph.DirtyMarker.Visible = m_dirtyFlag.Value;
                m_spectrumResult.SpectralGraph.Invalidate(false);
            });
        }

        private void m_detector_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                SetDetectorNameToTraceLabel();
            });
        }

        /// <summary>
        /// Shows the gate sub-window only while gate view is on.
        /// </summary>
        private void OnGateViewChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                this.AdditionalWindowEnable = m_gateView.Value;
            });
        }

        /// <summary>
        /// Passes the measurement's selected-trace value straight to the graph.
        /// </summary>
        private void m_selectedTrace_ValueChanged(object sender, EventArgs e)
        {
            ControlsHelper.SafeBeginInvoke(this, () =>
            {
                m_spectrumResult.SpectralGraph.SelectedTrace = m_selectedTrace.Value;
            });
        }

        /// <summary>
        /// Start is centre minus half the span and stop is centre plus half: centre 1 GHz with span
        /// 10 MHz gives 995 MHz and 1005 MHz.
        /// </summary>
        private void SetStartAndStopFreq()
        {
            double[] startStopFreq = new double[2];
            startStopFreq[0] = (m_centerFrequency.Value) - (m_span.Value / 2);
            startStopFreq[1] = (m_centerFrequency.Value) + (m_span.Value / 2);
            m_spectrumResult.SpectralGraph.StartStopFreq = startStopFreq;
        }

        private void SetYAxis()
        {
        }

        /// <summary>
        /// Pushes the latest results to the graphs: gate data first when gate view is on, then each
        /// result trace, then a refresh.
        /// </summary>
        public void UpdateView()
        {
            // for gated sweep. update trace once captured new sweep data
            if (m_gateView.Value)
            {
                // No gate update happens until the zero-span holder has a trace.
                if (m_fspMeas.ZeroSpanTraceHolder.Trace != null)
                {
                    m_gateResult.m_gateGraph.SweepTime = m_fspMeas.ZeroSpanTraceHolder.SweepTime;
                    m_gateResult.m_gateGraph.SelectedTraceData.Update(m_fspMeas.ZeroSpanTraceHolder.TraceIndex,
                                                m_fspMeas.ZeroSpanTraceHolder.Trace,
                                                m_fspMeas.ZeroSpanTraceHolder.DataAmount,
                                                m_fspMeas.ZeroSpanTraceHolder.NumberOfValidPoints);
                    // The second gate trace is shown only when the holder enables it; it is drawn
                    // with DataAmount as both total and valid count.
                    if (m_fspMeas.ZeroSpanTraceHolder.EnableUnseenTrace)
                    {
                        m_gateResult.m_gateGraph.Traces[1].On = true;
                        m_gateResult.m_gateGraph.Traces[1].Update(m_fspMeas.ZeroSpanTraceHolder.TraceIndex,
                                               m_fspMeas.ZeroSpanTraceHolder.UnseenTrace,
                                               m_fspMeas.ZeroSpanTraceHolder.DataAmount,
                                               m_fspMeas.ZeroSpanTraceHolder.DataAmount);
                    }
                    else
                    {
                        m_gateResult.m_gateGraph.Traces[1].On = false;
                    }
                }
            }

            // Only traces whose update and display flags are both set are touched; the rest keep
            // whatever they last showed.
            for (int i = 0; i < m_fspMeas.ResultTraceHolders.Length; i++)
            {
                if (m_traceUpdateArray[i].Value && m_traceVisibleArray[i].Value)
                {
                    // An empty result turns the trace off instead of drawing it.
                    if (m_traceArray[i].Value.Length != 0)
                    {
                        m_spectrumResult.SpectralGraph.Traces[i].On = true;
                        // The buffer is passed by ref, so the helper may replace the array slot.
                        ListValueUtil.Copy(m_traceArray[i].Value, ref m_traceSpanned[i]);

                        // The second argument is the spacing between points, span divided by N-1,
                        // so 11 points over 1000 Hz gives 100 Hz; a single point takes the span
                        // itself, which avoids dividing by zero.
                        if (m_fspMeas.ResultTraceHolders[i].NumberOfPoints == 1)
                        {
                            m_spectrumResult.SpectralGraph.Traces[i].Update(m_fspMeas.ResultTraceHolders[i].StartFrequency, m_fspMeas.ResultTraceHolders[i].Span, m_traceSpanned[i],
                            m_fspMeas.ResultTraceHolders[i].NumberOfPoints, m_fspMeas.ResultTraceHolders[i].ValidNumberOfPoints);
 
                        }
                        else
                        {
                            m_spectrumResult.SpectralGraph.Traces[i].Update(m_fspMeas.ResultTraceHolders[i].StartFrequency, m_fspMeas.ResultTraceHolders[i].Span / (m_fspMeas.ResultTraceHolders[i].NumberOfPoints - 1), m_traceSpanned[i],
                                m_fspMeas.ResultTraceHolders[i].NumberOfPoints, m_fspMeas.ResultTraceHolders[i].ValidNumberOfPoints);
                        }
                    }
                    else
                    {
                        m_spectrumResult.SpectralGraph.Traces[i].On = false;
                    }
                }
            }

            // The gate graph is refreshed fully and invalidated only while gate view is on; the
            // spectrum graph gets a partial refresh every time.
            if (m_gateView.Value)
            {
                m_gateResult.m_gateGraph.Refresh(DrawEngine.RefreshType.FullData);
                m_gateResult.m_gateGraph.Invalidate(false);
            }

            m_spectrumResult.SpectralGraph.Refresh(DrawEngine.RefreshType.PartialData);
        }

        /// <summary>
        /// Turns each trace's detector setting into label text, falling back to the enum name for
        /// detectors without an entry below.
        /// </summary>
        private void SetDetectorNameToTraceLabel()
        {
            for (int i = 0; i < FSPMeasurement.TRACE_NUM; i++)
            {
                string detectorName;
                Detector detector = (Detector)m_detector[i].Value;
                switch (detector)
                {
                    case Detector.Average:
                        detectorName = "Average";
                        break;
                    case Detector.NegativePeak:
                        detectorName = "Negative Peak";
                        break;
                    case Detector.Normal:
                        detectorName = "Normal";
                        break;
                    case Detector.Peak:
                        detectorName = "Peak";
                        break;
                    case Detector.Sample:
                        detectorName = "Sample";
                        break;
                    default:
                        detectorName = detector.ToString();
                        break;
                }
                // Traces that are not updating keep the label they had when they stopped, matching
                // the data they still show.
                if (m_traceUpdateArray[i].Value == true)
                {
                    m_spectrumResult.SpectralGraph.Traces[i].Label.Name = detectorName;
                }
            }
        }
    }
}
