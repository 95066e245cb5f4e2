/*
 * Sets up the initiate state for an FSP measurement: an immediate action registered in the data
 * dictionary and an integer average-number parameter ranging from 0 to 100000. Running the action
 * writes twice that number into the measurement's AverageNumber parameter.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPInitiateStateFactory : StateFactoryBase
    {
        #region Fields
        private FSPMeasurement m_fspMeas;

        private ImmediateAction m_initiateConmeas;
        private IIntParameter m_initAverageNumber;
        #endregion
        #region Properties
        public IIntParameter InititaeAverageNumber
        {
            get { return m_initAverageNumber; }
        }

        #endregion
        #region Delegate

        private delegate void DoInitConMeasDelegate();
        #endregion
        #region Constructor
        public FSPInitiateStateFactory(IMeasurement theMeas, IDataDictionary data)
          : base("FSPInitiateStateFactory")
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            this.Initialization();
        }
        #endregion

        #region Functions

        /// <summary>
        /// 初始化参数。
        /// </summary>
        private void Initialization()
        {
            m_initiateConmeas = new ImmediateAction();
            // The private delegate wraps DoInitConMeas so the action can invoke it with no
            // arguments.
            m_initiateConmeas.CallbackDelegate = new DoInitConMeasDelegate(DoInitConMeas);
            m_initiateConmeas.IsArray = false;

            // Adding the action under FSPNameStrings.InitiateConmeas makes it reachable by that
            // key through the data dictionary.
            DataDictionary.Add(FSPNameStrings.InitiateConmeas, m_initiateConmeas);

            m_initAverageNumber = new IntParameter();
            m_initAverageNumber.Key = FSPNameStrings.InitiateAverageNumber;
            m_initAverageNumber.FormatString = "{0:A4}";
            // The formatted text is set to match the numeric value of 1 written below.
            m_initAverageNumber.FormattedValue = "1";
            m_initAverageNumber.MaxValue = 100000;
            m_initAverageNumber.MinValue = 0;
            m_initAverageNumber.DefaultValue = 1;
            m_initAverageNumber.Value = 1;
            m_initAverageNumber.SaveRecallType = SaveRecallType.ForApplication;
        }
        /// <summary>
        /// 开始conmeas。
        /// </summary>
        private void DoInitConMeas()
        {
            var value = m_fspMeas.AverageNumber;
            // This writes double the requested count: an init average number of 5 gives
            // AverageNumber 10, and 0 gives 0.
            value.Value = m_initAverageNumber.Value * 2;
        }
        #endregion
    }
}
