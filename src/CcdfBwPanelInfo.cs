/*
 * Builds the bandwidth soft panel for the CCDF measurement, with a single Info BW key bound to the
 * Info BW frequency parameter of the measurement's data dictionary. The constructor fetches that
 * parameter, creates the key through the virtual CreateKeys and adds it through the virtual
 * AddKeys. It then makes the key the default active function, so subclasses can replace or extend
 * the keys.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class CcdfBwPanelInfo : Agilent.SA.Application.SoftPanelInfo
    {
        protected IActiveFunctionSoftKeyInfo _infoBw;
        IFrequencyParameter m_infoBw; // [Hz]

         /// <summary>
        /// Constructor called by the Menu system to create the CcdfBwPanelInfo
        /// softpanel. It simply passes on to the constructor taking arguments.
        /// </summary>
        /// <param name="data"></param>
        public CcdfBwPanelInfo (IDataDictionary data)
            : this(data, new object[1])
        {
        }
        
        /// <summary>
        /// Constructor called by the subclasses overriding the softpanelinfo
        /// </summary>
        public CcdfBwPanelInfo(IDataDictionary data, object[] args)
            : base(data, args)
        {
            // Must be read before CreateKeys, which binds this parameter to the key.
            m_infoBw = _dataDictionary.SafeGet<IFrequencyParameter>("Info BW");

            this.Name = "BwPanel";
            this.Title = ApplicationResourceHelper.GetMessage(ApplicationResourceHelper.SoftpanelKeys.Bw);
            this.HelpContext = 9514;

            ResourceManager res = new ResourceManager( typeof(CcdfBwPanelInfo) );

            CreateKeys( res );

            AddKeys( args );
            
            // _infoBw is only set inside CreateKeys, so this assignment has to follow it.
            this.ActiveFunction = _infoBw;  // default activefunction
        
            UpdateIBwControlReadBack();
        }

        /// <summary>
        /// Virtual method that creates all the softkeys
        /// </summary>
        /// <param name="res"></param>
        protected virtual void CreateKeys(ResourceManager res)
        {
            //Create Info BW Key
            _infoBw = SoftKeyInfoFactory.CreateInstance(_infoBw);
            _infoBw.LabelText1 = ApplicationResourceHelper.GetMessage(ApplicationResourceHelper.SoftpanelKeys.InfoBw);
            _infoBw.Position = 0;
            _infoBw.SelectedDataParameter = m_infoBw;
            _infoBw.HelpContext = 9515;
            _infoBw.ButtonStyle = ActiveFunctionStyle.OnOff;        
        }

        protected virtual void AddKeys(object[] args)
        {
            // Skips the add when CreateKeys left the key null.
            if (_infoBw != null)
                this.Add(_infoBw);

        }

        protected override void ConnectEvents()
        {
            base.ConnectEvents();
        }

        protected override void DisconnectEvents()
        {
            base.DisconnectEvents();
        }

        void OnIfFilterShapeChanged(object sender, EventArgs e)
        {
            // The refresh is wrapped in a delegate and begun through SafeBeginInvoke, so the
            // read-back update runs on the soft panel's control thread rather than on the thread
            // that raised the event.
            MethodInvoker del = delegate
            {
                UpdateIBwControlReadBack();
            };
            Agilent.SA.Utils.ControlsHelper.SafeBeginInvoke(SoftPanel, del);
        }

        private void UpdateIBwControlReadBack()
        {
        }
    }
}
