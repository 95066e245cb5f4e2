/*
 * Creates the calibration state for an FSP measurement: one boolean auto-align parameter, keyed by
 * FSPNameStrings.AutoAlign and defaulting to true. It is built once in the constructor and exposed
 * read-only through AutoAlign.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPCalibrationStateFactory : StateFactoryBase
    {
        #region Fields
        private FSPMeasurement m_fspMeas;
        #endregion
        #region Fields
        protected IBooleanParameter m_autoAlign;
        #endregion
        #region Properties
        public IBooleanParameter AutoAlign
        {
            get { return m_autoAlign; }
        }
        #endregion
        #region Constructor
        public FSPCalibrationStateFactory(IMeasurement theMeas, IDataDictionary data)
          : base("FSPCalibrationStateFactory")
        {
            // This is a direct cast, so passing any measurement that is not an FSPMeasurement
            // throws InvalidCastException before the parameter is built.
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
            //自动对齐

            m_autoAlign = new BooleanParameter();
            m_autoAlign.Key = FSPNameStrings.AutoAlign;
            m_autoAlign.SaveRecallType = (SaveRecallType)33;
            m_autoAlign.DefaultValue = true;
            // The value starts at the default, so a fresh instance matches its preset.
            m_autoAlign.Value = m_autoAlign.DefaultValue;
        }
        #endregion
    }
}
