/*
 * Hosts one ObwResultDisplay that fills the control on a black background, with occupied bandwidth
 * and total power starting at zero. The display is created in InitializeComponent and registered
 * as DefaultMetrics afterwards. It is exposed through two properties, only one of which is
 * settable.
 */
namespace Agilent.SA.Measurements.FSP
{
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Agilent.SA.Application.Controls;
    using Agilent.SA.Application;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Graph.OccupiedBW;
    using Agilent.SA.Graph;

    using Keysight.SA.Data;

    public class ObwResultControl : ResultControl
    {
        #region Fields

        private ObwResultDisplay m_ObwResultMetrics;
        private System.ComponentModel.Container components;

        #endregion // Fields

        #region Constructors

        public ObwResultControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Must follow InitializeComponent, which creates the display; before that call the
            // field is null.
            DefaultMetrics = m_ObwResultMetrics;

        }

        #endregion // Constructors

        #region Properties

        public ObwResultDisplay ObwResultMetrics
        {
            get { return m_ObwResultMetrics; }
        }

        public ObwResultDisplay ResultMetrics
        {
            get { return m_ObwResultMetrics; }
            // Replacing the display here changes only the field; DefaultMetrics and the child
            // control still refer to the earlier one.
            set { m_ObwResultMetrics = value; }
        }

        #endregion // Properties

        #region Methods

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

        #endregion // Methods

        #region Designer generated code
        /// <summary>
        /// Required method for Windows Forms designer support. Do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_ObwResultMetrics = new Agilent.SA.Graph.OccupiedBW.ObwResultDisplay();
            this.SuspendLayout();
            // 
            // _border
            // 
            this._border.Name = "_border";
            this._border.Size = new System.Drawing.Size(696, 248);
            // 
            // m_ObwResultMetrics
            // 
            this.m_ObwResultMetrics.BackColor = System.Drawing.Color.Black;
            this.m_ObwResultMetrics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ObwResultMetrics.Location = new System.Drawing.Point(0, 0);
            this.m_ObwResultMetrics.Name = "m_ObwResultMetrics";
            this.m_ObwResultMetrics.OccupiedBW = 0;
            this.m_ObwResultMetrics.Size = new System.Drawing.Size(696, 248);
            this.m_ObwResultMetrics.TabIndex = 1;
            this.m_ObwResultMetrics.TotalPower = 0;
            // 
            // ObwResultControl
            // 
            this.Controls.Add(this.m_ObwResultMetrics);
            this.Name = "ObwResultControl";
            this.Size = new System.Drawing.Size(696, 248);
            this.Controls.SetChildIndex(this.m_ObwResultMetrics, 0);
            this.Controls.SetChildIndex(this._border, 0);
            this.ResumeLayout(false);

        }
        #endregion // Designer generated code
    }
}
