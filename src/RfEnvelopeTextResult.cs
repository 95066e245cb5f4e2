/*
 * Shows the RF envelope measurement's scalar results (mean power, peak-to-mean, maximum and
 * minimum power) as text in a docked graph control. After construction, Initialize must be called:
 * it looks up the result parameters in the measurement's data dictionary and subscribes to its
 * dirty-marker parameter. UpdateResults then copies the current values into the graph and repaints
 * it. Dirty-marker changes are posted to the control's thread, where they show or hide the graph's
 * dirty marker.
 */
using System;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Graph;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
	public class RfEnvelopeTextResult : ResultControl
	{
		private System.ComponentModel.Container components = null;

		public IQWaveformTextGraph m_RfEnvelopeTextGraph;

		private IDataDictionary m_data;

		private FSPMeasurement m_parentMeas;

		private IBooleanParameter m_IsDirty;

		//Measurement results
		private IAmplitudeParameter m_MeanPower;
		private IRelativeAmplitudeParameter m_PkToMean;
		private IAmplitudeParameter m_MaxPt;
		private IAmplitudeParameter m_MinPt;

		public RfEnvelopeTextResult()
		{
			// This call is required by the Designer.
			InitializeComponent();

			// InitializeComponent must run first, because the graph field is still null before it.
			this.DefaultMetrics = m_RfEnvelopeTextGraph;			
		}

		/// <summary>
		/// theMeas must be an FSPMeasurement; otherwise the "as" cast leaves m_parentMeas null, and
		/// the data lookup that follows throws. The three steps depend on this order: the event
		/// hookup needs m_IsDirty, which the data lookup fills in.
		/// </summary>
		public void Initialize(IMeasurement theMeas)
		{
			m_parentMeas = theMeas as FSPMeasurement;

			InitializeDataObject();
			InitializeGraph();
			InitializeOthers();
		}
		#region Delegate definitions
		delegate void UpdateScalarStringDel(string val);
		delegate void UpdateScalerBoolDel(bool val);
		delegate void UpdateScalarDouble2Int1Del(double val, double val2, int val3);
		delegate void UpdateScalarDouble2Del(double val, double val2);
		delegate void UpdateScalarDoubleDel(double val);
		delegate void DrawTraceDel(double[] trace);
		#endregion

		/// <summary>
		///Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.m_RfEnvelopeTextGraph = new Agilent.SA.Graph.IQWaveformTextGraph();
            this.SuspendLayout();
            // 
            // _border
            // 
            this._border.Name = "_border";
            this._border.Size = new System.Drawing.Size(680, 240);
            // 
            // m_RfEnvelopeTextGraph
            // 
            this.m_RfEnvelopeTextGraph.BackColor = System.Drawing.Color.Black;
            this.m_RfEnvelopeTextGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RfEnvelopeTextGraph.Location = new System.Drawing.Point(0, 0);
            this.m_RfEnvelopeTextGraph.MeanPower = 0;
            this.m_RfEnvelopeTextGraph.Name = "m_RfEnvelopeTextGraph";
            this.m_RfEnvelopeTextGraph.PeakToMean = 0;
            this.m_RfEnvelopeTextGraph.Size = new System.Drawing.Size(680, 240);
            this.m_RfEnvelopeTextGraph.TabIndex = 0;
            // 
            // RfEnvelopeTextResult
            // 
            this.Controls.Add(this.m_RfEnvelopeTextGraph);
            this.Name = "RfEnvelopeTextResult";
            this.Size = new System.Drawing.Size(680, 240);
            this.Controls.SetChildIndex(this.m_RfEnvelopeTextGraph, 0);
            this.Controls.SetChildIndex(this._border, 0);
            this.ResumeLayout(false);

		}
		#endregion	
		
		private void InitializeDataObject()
		{
			IDataContainer dataContainer = m_parentMeas;
			m_data = dataContainer.DataDictionary;
			
			// An "as" cast leaves a field null if the entry has another type, whereas the explicit
			// cast for the dirty marker throws InvalidCastException instead.
			m_MeanPower = (m_data[FSPNameStrings.MeanPwr] as IAmplitudeParameter);			
			m_PkToMean = (m_data[FSPNameStrings.PeakToMean] as IRelativeAmplitudeParameter);
			m_MaxPt = (m_data[FSPNameStrings.MaxCurPwr ] as IAmplitudeParameter);
			m_MinPt = (m_data[FSPNameStrings.MinCurPwr ] as IAmplitudeParameter);
			m_IsDirty = (IBooleanParameter)(m_data["DirtyMarker"]);
		}

		private void InitializeGraph()
		{
		}

		private void InitializeOthers()
		{
			this.EventConnectionManager.Add(m_IsDirty, new System.EventHandler(DirtyMarker_ValueChanged));
		}

		/// <summary>
		/// Valid only after Initialize has filled the parameter fields. Invalidate makes the graph
		/// repaint with the new values.
		/// </summary>
		public void UpdateResults()
		{
			m_RfEnvelopeTextGraph.MeanPower = m_MeanPower.Value;
			m_RfEnvelopeTextGraph.PeakToMean = m_PkToMean.Value;
			m_RfEnvelopeTextGraph.MaxPower = m_MaxPt.Value;
			m_RfEnvelopeTextGraph.MinPower = m_MinPt.Value;
			m_RfEnvelopeTextGraph.Invalidate();
		}

		#region Event Handlers

		private void DirtyMarker_ValueChanged(Object sender, System.EventArgs e)
		{
			// The event may fire on a worker thread, so the update is queued to the UI thread.
			// m_IsDirty.Value is read when the queued delegate runs, not when the event fires.
			Utils.ControlsHelper.SafeBeginInvoke(this, new System.Windows.Forms.MethodInvoker(delegate() {SetDirtyFlag(m_IsDirty.Value);} ));
	
		}

		#endregion
		#region Private
		
		private void SetDirtyFlag(bool isDirty)
		{
            if (isDirty)
            {
                m_RfEnvelopeTextGraph.DirtyMarker.Visible = true;
            }
            else
            {
                m_RfEnvelopeTextGraph.DirtyMarker.Visible = false;
            }
        }
        #endregion
	}
}
