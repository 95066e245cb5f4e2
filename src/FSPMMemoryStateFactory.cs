/*
 * Builds and holds three state parameters for a mass-memory setting: two booleans set to opposite
 * defaults (one false, one true) and a string name that starts empty. The constructor casts the
 * measurement to FSPMeasurement and then runs Initialization, so the three read-only properties
 * return constructed objects once construction finishes.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.PlatformDatabase;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPMmemoryStateFactory : StateFactoryBase
    {
        #region Interfaces
        private FSPMeasurement m_fspMeas;

        private IBooleanParameter m_mmemoryNoUseOnBoolean;
        private IBooleanParameter m_mmemoryNoUseOffBoolean;
        private IStringParameter m_mmemName;

        public IBooleanParameter MmemoryNoUseOffBoolean
        {
            get { return m_mmemoryNoUseOffBoolean; }
        }

        public IBooleanParameter MmemoryNoUseOnBoolean
        {
            get { return m_mmemoryNoUseOnBoolean; }
        }

        public IStringParameter MmemoryName
        {
            get { return m_mmemName; }
        }
        #endregion

        #region Constructor / Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theMeas">Reference to myMeasurement</param>
        public FSPMmemoryStateFactory(IMeasurement theMeas, IDataDictionary data)
            : base("FSPMmemoryStateFactory")
        {
            // The cast throws InvalidCastException if theMeas is not an FSPMeasurement or a
            // subclass of it; a null theMeas is stored as null.
            m_fspMeas = (FSPMeasurement)theMeas;

            Initialization();
        }

        /// <summary>
        /// Initialize all state variables
        /// </summary>
        private void Initialization()
        {
            m_mmemoryNoUseOffBoolean = new BooleanParameter();
            m_mmemoryNoUseOffBoolean.Key = FSPNameStrings.MmemoryNoUseOffBoolean;
            m_mmemoryNoUseOffBoolean.DefaultValue = false;
            // Value is seeded from DefaultValue so the parameter starts at its default, false
            // here; the next block does the same with true.
            m_mmemoryNoUseOffBoolean.Value = m_mmemoryNoUseOffBoolean.DefaultValue;

            m_mmemoryNoUseOnBoolean = new BooleanParameter();
            m_mmemoryNoUseOnBoolean.Key = FSPNameStrings.MmemoryNoUseOnBoolean;
            m_mmemoryNoUseOnBoolean.DefaultValue = true;
            m_mmemoryNoUseOnBoolean.Value = m_mmemoryNoUseOnBoolean.DefaultValue;


            // Only the name parameter gets a save/recall type; the two booleans keep whatever
            // BooleanParameter assigns by default.
            m_mmemName = new StringParameter();
            m_mmemName.Key = FSPNameStrings.MmemoryName;
            m_mmemName.SaveRecallType = SaveRecallType.ExecuteCommand;
            m_mmemName.DefaultValue = "";
            m_mmemName.Value = m_mmemName.DefaultValue;
        }
        #endregion

    }
}
