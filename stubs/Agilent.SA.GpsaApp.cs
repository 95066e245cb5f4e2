// Stand-in for the analyzer platform: the application display (results container, soft panel, hard keys).
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.InstInterfaces;

namespace Agilent.SA.GpsaApp
{
    public interface IMeasurementViewContainer { }

    // The mode's screen: the measurement's view container, the soft panel on the right and a row of hard keys.
    public partial class GpsaAppDisplay : UserControl
    {
        protected Control _currentMeasView;
        private readonly Dictionary<IMeasurement, IMeasurementViewContainer> _views = new Dictionary<IMeasurement, IMeasurementViewContainer>();
        private readonly FlowLayoutPanel _hardKeys = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 64 };

        public GpsaAppDisplay(InstrumentStyle style, IApplication application)
        {
            Application = application;
            SoftPanel = new SoftPanelContainer { Dock = DockStyle.Right };
            foreach (string key in GpsaMeasViewContainer.HardKeys)
            {
                var b = new Button { Text = key, AutoSize = true, UseMnemonic = false };
                b.Click += (s, e) => (_currentMeasView as GpsaMeasViewContainer)?.ProcessHardKey(key);
                _hardKeys.Controls.Add(b);
            }
            Controls.Add(SoftPanel);
            Controls.Add(_hardKeys);
            InitializeDefaultGpsaView();
        }

        public IApplication Application { get; }
        public SoftPanelContainer SoftPanel { get; }
        public GpsaMeasViewContainer CurrentMeasView => _currentMeasView as GpsaMeasViewContainer;

        protected virtual void InitializeDefaultGpsaView() { }

        protected void AddView(IMeasurement measurement, IMeasurementViewContainer view)
        {
            if (measurement != null) _views[measurement] = view;
            if (view is Control c && !Controls.Contains(c))
            {
                c.Dock = DockStyle.Fill;
                Controls.Add(c);
                c.BringToFront();
            }
        }
    }
}
