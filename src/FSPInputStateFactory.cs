/*
 * Builds the input-path settings of an FSP measurement as standalone parameters. Each is keyed by
 * an FSPNameStrings entry, seeded with its default, and saved and recalled with the application
 * state. The constructor casts the measurement and then calls Initialization, so every parameter
 * exists once construction returns, and the properties only hand out the stored objects.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPInputStateFactory : StateFactoryBase
    {
        #region Fields
        private FSPMeasurement m_fspMeas;

        private IAmplitudeParameter m_inputMixerPower;
        private IBooleanParameter m_inputMixerAuto;
        /// <summary>
        /// This field has no public property, so code outside this class cannot reach it through
        /// the factory.
        /// </summary>
        private IBooleanParameter m_inputGainState;
        private IBooleanParameter m_inputAttProtection;

        private IBooleanParameter m_inputUportState;
        private IBooleanParameter m_outputUportState;
        #endregion
        #region Properties
        public IAmplitudeParameter InputMixerPower
        {
            get { return m_inputMixerPower; }
        }
        public IBooleanParameter InputMixerAuto
        {
            get { return m_inputMixerAuto; }
        }
        public IBooleanParameter InputAttProtection
        {
            get { return m_inputAttProtection; }
        }
        public IBooleanParameter InputUportState
        {
            get { return m_inputUportState; }
        }
        public IBooleanParameter OututUportState
        {
            get { return m_outputUportState; }
        }
        #endregion
        #region Constructor
        public FSPInputStateFactory(IMeasurement theMeas, IDataDictionary data)
          : base("FSPInputStateFactory")
        {
            // This is a direct cast, so any measurement type other than FSPMeasurement throws
            // InvalidCastException here.
            m_fspMeas = (FSPMeasurement)theMeas;
            this.Initialization();
        }
        #endregion

        #region Functions

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void Initialization()
        {
            //混频器参考电平
            m_inputMixerPower = new AmplitudeParameter();
            // The parameter uses a fixed accuracy of 2 and a range of -100 to 5, with a default of
            // -25 that lies inside that range.
            m_inputMixerPower.Accuracy = AccuracyFactory.Fixed(2);
            m_inputMixerPower.Key = FSPNameStrings.InputMixerPower;
            m_inputMixerPower.MaxValue = 5;
            m_inputMixerPower.MinValue = -100;
            m_inputMixerPower.DefaultValue = -25;
            // The value is copied from the default, so a new instance starts at -25.
            m_inputMixerPower.Value = m_inputMixerPower.DefaultValue;
            m_inputMixerPower.SaveRecallType = SaveRecallType.ForApplication;

            //是否自动设置mixer level
            m_inputMixerAuto = new BooleanParameter();
            m_inputMixerAuto.Key = FSPNameStrings.InputMixerAuto;
            // Unlike the other four boolean flags in this method, this one defaults to true.
            m_inputMixerAuto.DefaultValue = true;
            m_inputMixerAuto.Value = m_inputMixerAuto.DefaultValue;
            m_inputMixerAuto.SaveRecallType = SaveRecallType.ForApplication;

            //是否是前置放大
            m_inputGainState = new BooleanParameter();
            m_inputGainState.Key = FSPNameStrings.InputGainState;
            m_inputGainState.SaveRecallType = SaveRecallType.ForApplication;
            m_inputGainState.DefaultValue = false;
            m_inputGainState.Value = m_inputGainState.DefaultValue;

            //是否进行射频过载保护。
            m_inputAttProtection = new BooleanParameter();
            m_inputAttProtection.Key = FSPNameStrings.InputAttProtection;
            m_inputAttProtection.DefaultValue = false;
            m_inputAttProtection.Value = m_inputAttProtection.DefaultValue;
            m_inputAttProtection.SaveRecallType = SaveRecallType.ForApplication;

            // The input and output port flags both default to false and, like the others, are
            // saved with the application.
            m_inputUportState = new BooleanParameter();
            m_inputUportState.Key = FSPNameStrings.InputUportState;
            m_inputUportState.DefaultValue = false;
            m_inputUportState.Value = m_inputUportState.DefaultValue;
            m_inputUportState.SaveRecallType = SaveRecallType.ForApplication;

            m_outputUportState = new BooleanParameter();
            // The key and the property both spell the name OututUportState, so lookups must use
            // that spelling.
            m_outputUportState.Key = FSPNameStrings.OututUportState;
            m_outputUportState.DefaultValue = false;
            m_outputUportState.Value = m_outputUportState.DefaultValue;
            m_outputUportState.SaveRecallType = SaveRecallType.ForApplication;
        }
        #endregion
    }
}
