using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// View with the envelope trace graph as the top result and the text table as the bottom
    /// result. UpdateResults refreshes both.
    /// </summary>
    public class RfEnvelopeView : Agilent.SA.Application.Controls.DualHorzResultView
    {
        private System.ComponentModel.Container components;
        private RfEnvelopeTraceResult m_RfEnvelopeTraceResult;
        private RfEnvelopeTextResult m_RfEnvelopeTextResult;
        private FSPMeasurement m_parentMeas;
        private IDataDictionary m_data;
        private IFrequencyParameter m_centerFrequency;

        public RfEnvelopeTextResult RfEnvelopeTextResult
        {
            get { return m_RfEnvelopeTextResult; } 
        }

        /// <summary>
        /// Default contructor for this class.
        /// </summary>
        public RfEnvelopeView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Contructor for this class.
        /// </summary>
        public RfEnvelopeView(Agilent.SA.Application.IMeasurement theMeas)
        {
            //Set view name so it shows up properly in In Panel Display View drop-down
            ViewName = FSPNameStrings.RfEnvelopeView;
            
            // Save a reference to the parent measurement.
            m_parentMeas = theMeas as FSPMeasurement;

            // Creates both result controls. Until it runs the result fields are null, so the
            // assignments and Initialize calls below must follow it.
            InitializeComponent();
            // Connect the window list to the built in properties in the dualHorzResultView
            TopResult = m_RfEnvelopeTraceResult;
            BottomResult = m_RfEnvelopeTextResult;

            // The trace graph starts as the current window. Each result is then bound to the
            // parent measurement.
            CurrentWindow = m_RfEnvelopeTraceResult;
            //Initialize each result with the measurement it is connected with
            m_RfEnvelopeTraceResult.Initialize(m_parentMeas);
            m_RfEnvelopeTextResult.Initialize(m_parentMeas);

            //Create access to data in the Measurement DataDictionary
            InitializeDataObjects();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.Resources.ResourceManager resources = new ResourceManager(typeof(RfEnvelopeView));
            this.m_RfEnvelopeTraceResult = new RfEnvelopeTraceResult();
            this.m_RfEnvelopeTextResult = new RfEnvelopeTextResult();
            // 
            // m_RfEnvelopeTraceResult
            // 
            this.m_RfEnvelopeTraceResult.Caption = "";
            this.m_RfEnvelopeTraceResult.DesiredSize = new System.Drawing.Size(120, 150);
            this.m_RfEnvelopeTraceResult.Location = new System.Drawing.Point(0, 0);
            this.m_RfEnvelopeTraceResult.Name = FSPNameStrings.RfEnvelopeControl;
            this.m_RfEnvelopeTraceResult.NextWindowOrder = 1;
            this.m_RfEnvelopeTraceResult.ResultName = FSPNameStrings.RfEnvelopeControl;
            this.m_RfEnvelopeTraceResult.Size = new System.Drawing.Size(750, 302);
            this.m_RfEnvelopeTraceResult.TabIndex = 0;
            // 
            // m_RfEnvelopeTextResult
            // 
            this.m_RfEnvelopeTextResult.Caption = "";
            this.m_RfEnvelopeTextResult.DesiredSize = new System.Drawing.Size(120, 150);
            this.m_RfEnvelopeTextResult.Location = new System.Drawing.Point(0, 0);
            this.m_RfEnvelopeTextResult.Name = FSPNameStrings.RfEnvelopeTextControl;
            this.m_RfEnvelopeTextResult.NextWindowOrder = 2;
            this.m_RfEnvelopeTextResult.ResultName = FSPNameStrings.RfEnvelopeTextControl;
            this.m_RfEnvelopeTextResult.Size = new System.Drawing.Size(750, 302);
            this.m_RfEnvelopeTextResult.TabIndex = 1;
            // 
            // DualHorzResultView
            // 
            this.BottomResult = this.m_RfEnvelopeTextResult;
            this.Name = FSPNameStrings.RfEnvelopeView;
            this.Size = new System.Drawing.Size(882, 440);
            this.TopResult = this.m_RfEnvelopeTraceResult;
            this.BottomResult = this.m_RfEnvelopeTextResult;
        }
        #endregion

        private void InitializeDataObjects()
        {
            // Requires theMeas to be an FSPMeasurement that implements IDataContainer. Otherwise
            // m_parentMeas is null or the cast throws.
            m_data = ((IDataContainer)m_parentMeas).DataDictionary;
            // The entry must be an IFrequencyParameter, or the cast throws.
            m_centerFrequency = (IFrequencyParameter)m_data["Center Frequency UI"];
        }
        
        /// <summary>
        /// Refreshes the graph first, then the text table.
        /// </summary>
        public void UpdateResults()
        {
            m_RfEnvelopeTraceResult.UpdateResults();
            m_RfEnvelopeTextResult.UpdateResults();
        }

        public void ReleaseResources()
        {
            m_RfEnvelopeTraceResult.ReleaseResources();
        }

        public Agilent.SA.Graph.IQWaveformOrgGraph RfEnvelopeGraph
        {
            get
            {
                return m_RfEnvelopeTraceResult.m_RfEnvelopeTraceGraph;
            }
        }
    }
}
