/*
 * Builds the display for the FSP application. Construction passes the style and application to the
 * base display and creates the designer component container. When the base asks for its default
 * view, the override wraps the application's current measurement in an FSPMeasViewContainer and
 * registers it. Dispose releases the container before deferring to the base.
 */
using Agilent.SA.GpsaApp;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements.FSP;
using Agilent.SA.GPSA;
using Agilent.SA.Application.Controls;

namespace Agilent.SA.FSP
{
	/// <summary>
	///  Display for the FSP application.
    /// </summary>
	public class FSPApplicationDisplay : GpsaAppDisplay
    {
        /// <summary>
        /// Creates a FSPApplicationDisplay.
        /// </summary>
        /// <param name="theStyle">The instrument style.</param>
        /// <param name="theApp">The application.</param>
        public FSPApplicationDisplay(InstrumentStyle theStyle, Agilent.SA.Application.IApplication theApp)
            : base(theStyle, theApp)
        {
            InitializeComponent();
        }

        // Creates the standard FSP Measurement view.
        protected override void InitializeDefaultGpsaView()
        {
            // The view is tied to whichever measurement is current at the moment the base requests
            // the default view.
            Agilent.SA.Application.IMeasurement measurement = this.Application.CurrentMeasurement;
            m_fspMeasViewContainer = new FSPMeasViewContainer(measurement, this);
            _currentMeasView = m_fspMeasViewContainer; 
            AddView(measurement, (IMeasurementViewContainer)_currentMeasView);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on the disposing path; the null test covers a Dispose
            // that runs before InitializeComponent has created it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region variables
        private FSPMeasViewContainer m_fspMeasViewContainer;
        private System.ComponentModel.Container components = null;
        #endregion

        #region Windows Forms Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
