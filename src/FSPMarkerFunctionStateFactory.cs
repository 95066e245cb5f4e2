/*
 * Creates and exposes the marker-function state for the FSP measurement: a peak-count integer, a
 * sort-mode enum, and noise, summary and RMS on/off flags. The constructor stores the engine,
 * measurement and data dictionary it is given. It then builds each of the five parameters with its
 * key, a default, a starting value copied from that default and ExecuteCommand save/recall
 * handling. Callers read and write the parameters through the public properties, and Engine and
 * FspMeasInstance return the objects passed in.
 */
using Agilent.SA.Application;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPMarkerFunctionStateFactory : StateFactoryBase
	{
		#region Interfaces
		private GpsaEngine m_engine;
        private IDataDictionary m_data;
        private FSPMeasurement m_fspMeas;
        private IBooleanParameter m_markerFuncSummState;
        private IBooleanParameter m_markerFuncRmsState;
        private IIntParameter m_markerFuncFPECount;
		private IEnumParameter m_markerFuncFPESortMode;
        private IBooleanParameter m_markerFuncNoiseState;

		public FSPMeasurement FspMeasInstance
		{
			get { return m_fspMeas; }
		}
		#endregion

		#region Constructor/Initialization
		/// <summary>
		/// Called to initialization the state factory
		/// </summary>
		/// <param name="engine">Gpsa engine</param>
		/// <param name="fspMeas">FSP measurement instance</param>
		/// <param name="state">The data dictionary</param>
		public FSPMarkerFunctionStateFactory(GpsaEngine engine, FSPMeasurement fspMeas, IDataDictionary state)
			: base("FSPMarkerFunctionStateFactory")
        {
            m_engine = engine;
            m_fspMeas = fspMeas;
            m_data = state;
            
			// The count has a lower bound of 0 and no upper bound set here, and it starts at 0.
			m_markerFuncFPECount = new IntParameter();
			m_markerFuncFPECount.Key = FSPNameStrings.FSPMarkerFuncFPECount;
			m_markerFuncFPECount.DefaultValue = 0;
			m_markerFuncFPECount.MinValue = 0;
			m_markerFuncFPECount.Value = m_markerFuncFPECount.DefaultValue;
			m_markerFuncFPECount.SaveRecallType = SaveRecallType.ExecuteCommand;

			// The generic argument limits the allowed values to the FSPMarkerFuncFPESortMode
			// members, while the property exposes the parameter only as the non-generic
			// IEnumParameter.
			m_markerFuncFPESortMode = new EnumParameter<FSPMarkerFuncFPESortMode>(
																	bUsePresentationNames: true
															);
			m_markerFuncFPESortMode.Key = FSPNameStrings.FSPMarkerFuncFPESortMode;
			m_markerFuncFPESortMode.DefaultValue = FSPMarkerFuncFPESortMode.X;
			m_markerFuncFPESortMode.Value = m_markerFuncFPESortMode.DefaultValue;
			m_markerFuncFPESortMode.SaveRecallType = SaveRecallType.ExecuteCommand;

			// The noise, summary and RMS flags below all follow the same pattern: off by default,
			// with the value copied from the default.
			m_markerFuncNoiseState = new BooleanParameter();
            m_markerFuncNoiseState.Key = FSPNameStrings.FSPMarkerFuncNoiseState;
            m_markerFuncNoiseState.DefaultValue = false;
            m_markerFuncNoiseState.Value = m_markerFuncNoiseState.DefaultValue;
            m_markerFuncNoiseState.SaveRecallType = SaveRecallType.ExecuteCommand;

            m_markerFuncSummState = new BooleanParameter();
            m_markerFuncSummState.Key = FSPNameStrings.FSPMarkerFuncSummaryState;
            m_markerFuncSummState.DefaultValue = false;
            m_markerFuncSummState.Value = m_markerFuncSummState.DefaultValue;
            m_markerFuncSummState.SaveRecallType = SaveRecallType.ExecuteCommand;

            m_markerFuncRmsState = new BooleanParameter();
            m_markerFuncRmsState.Key = FSPNameStrings.FSPMarkerFuncRMSState;
            m_markerFuncRmsState.DefaultValue = false;
            m_markerFuncRmsState.Value = m_markerFuncRmsState.DefaultValue;
            m_markerFuncRmsState.SaveRecallType = SaveRecallType.ExecuteCommand;

		}
		#endregion

		#region Public Members
		/// <summary>
		/// Gets the GpsaEngine
		/// </summary>
		public GpsaEngine Engine
		{
			get { return m_engine; }
		}

        public IBooleanParameter MarkerFuncSummaryState
        {
            get { return m_markerFuncSummState; }
        }

        public IBooleanParameter MarkerFuncRMSState
        {
            get { return m_markerFuncRmsState; }
        }

		public IIntParameter MarkerFuncFPECount
		{
			get { return m_markerFuncFPECount; }
		}

        /// <summary>
        /// Gets the marker FPE sort mode state variable.
        /// </summary>
        public IEnumParameter MarkerFuncFPESortMode
        {
            get { return m_markerFuncFPESortMode; }
        }
        public IBooleanParameter MarkerFunctionNoiseState
		{
			get { return m_markerFuncNoiseState;}
		}
        #endregion
    }
}
