/*
 * Holds the FSP marker state and performs minimum-peak searches for a given marker number. Three
 * array-style immediate actions registered in DataDictionary route to DoMinNextPeak,
 * DoMinNextRight and DoMinNextLeft. Each of those, like DoMinPeak, calls DoSearch with its search
 * type. DoSearch takes the measurement's StateLock, turns the marker on, selects it, forces Normal
 * mode for minimum-type searches and then hands off to the engine. A value-changed handler on the
 * LO-exclude flag pushes the new value to the engine's peak table search and to every peak search
 * object.
 */
using System;
using Agilent.SA.InstInterfaces;
using Agilent.SA.GPSA;
using Agilent.SA.Measurements.FSP;
using Agilent.SA.Application;
using Keysight.SA.Data;
using Keysight.Ccl.Api.UI;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPMarkerStateFactory : StateFactoryBase, IPeakSearchFunctionality
	{
		#region Interfaces
		private IFrequencyParameter m_markerCountRes;
        private IBooleanParameter m_markerLoExclude;
        private IDoubleParameter m_markerYPct;
		private ImmediateAction m_markerNextMinPeak;
		private ImmediateAction m_markerNextMinRight;
		private ImmediateAction m_markerNextMinLeft;
        private GpsaEngine m_engine;
        private IDataDictionary m_data;
        private FSPMeasurement m_fspMeas;
        /// <summary>
        /// Updown Marker count resolution
        /// </summary>
        public IFrequencyParameter FspMarkerCountResolution
		{
			get { return m_markerCountRes; }
		}

		public IBooleanParameter MarkerMaxAuto
		{
			get { return m_markerMaxAuto; }
		}
		public IBooleanParameter MarkerMinAuto
		{
			get { return m_markerMinAuto; }
		}
		public FSPMeasurement FspMeasInstance
		{
			get { return m_fspMeas; }
		}
		#endregion
		#region Private Variables
		private IBooleanParameter m_markerMaxAuto;
		private IBooleanParameter m_markerMinAuto;

        private delegate void DoMinNextPeakDelegate(int mkrNum);
        private delegate void DoMinPeakDelegate(int mkrNum);
        #endregion
        #region Constructor/Initialization
        /// <summary>
        /// Called to initialization the state factory
        /// </summary>
        /// <param name="engine">Gpsa engine</param>
        /// <param name="fspMeas">FSP measurement instance</param>
        /// <param name="state">The data dictionary</param>
        public FSPMarkerStateFactory(GpsaEngine engine, FSPMeasurement fspMeas, IDataDictionary state)
			: base("FSPMarkerStateFactory")
        {
            m_engine = engine;
            m_fspMeas = fspMeas;
            m_data = state;
			// The same IntDataElement instance is shared by all three actions below as their
			// single method parameter, which matches the int mkrNum that each callback receives.
			IntDataElement id = new IntDataElement(1);

			m_markerNextMinPeak = new ImmediateAction();
			m_markerNextMinPeak.CallbackDelegate = new DoMinNextPeakDelegate(DoMinNextPeak);
			m_markerNextMinPeak.IsArray = true;
			m_markerNextMinPeak.MethodParameters = new Keysight.Ccl.Api.UI.DataElement[] { id };
			DataDictionary.Add(FSPNameStrings.FSPMarkerMinNextPeak, m_markerNextMinPeak);

			m_markerNextMinRight = new ImmediateAction();
			m_markerNextMinRight.CallbackDelegate = new DoMinNextPeakDelegate(DoMinNextRight);
			m_markerNextMinRight.IsArray = true;
			m_markerNextMinRight.MethodParameters = new Keysight.Ccl.Api.UI.DataElement[] { id };
			DataDictionary.Add(FSPNameStrings.FSPMarkerMinNextRight, m_markerNextMinRight);

			m_markerNextMinLeft = new ImmediateAction();
			m_markerNextMinLeft.CallbackDelegate = new DoMinNextPeakDelegate(DoMinNextLeft);
			m_markerNextMinLeft.IsArray = true;
			m_markerNextMinLeft.MethodParameters = new Keysight.Ccl.Api.UI.DataElement[] { id };
			DataDictionary.Add(FSPNameStrings.FSPMarkerMinNextLeft, m_markerNextMinLeft);
			m_markerCountRes = new FrequencyParameter();
			m_markerCountRes.Key = FSPNameStrings.FSPMarkerCountResolution;
			m_markerCountRes.MinValue = 1;
			m_markerCountRes.MaxValue = 1000000;
			m_markerCountRes.DefaultValue = 1000;
			m_markerCountRes.Value = 1000;
			m_markerCountRes.Accuracy = AccuracyFactory.Fixed(0);
			m_markerCountRes.SaveRecallType = SaveRecallType.ExecuteCommand;

			// Y percent is limited to 0 to 100 and starts at 100, the top of its range.
			m_markerYPct = new DoubleParameter();
			m_markerYPct.Key = FSPNameStrings.FSPMarkerYPercent;
			m_markerYPct.MinValue = 0;
			m_markerYPct.MaxValue = 100;
			m_markerYPct.DefaultValue = 100;
			m_markerYPct.Value = 100;
			m_markerYPct.SaveRecallType = SaveRecallType.ExecuteCommand;

            m_markerLoExclude = new BooleanParameter();
            m_markerLoExclude.Key = FSPNameStrings.FSPMarkerLOExclude;
            m_markerLoExclude.DefaultValue = true;
            m_markerLoExclude.Value = true;
            m_markerLoExclude.SaveRecallType = SaveRecallType.ExecuteCommand;
            // The handler is attached after Value is set to true above, so that initial assignment
            // does not run it; only later changes do.
            m_markerLoExclude.ValueChanged += new System.EventHandler(m_loExclude_ValueChanged);

            m_markerMaxAuto = new BooleanParameter();
			m_markerMaxAuto.Key = FSPNameStrings.FSPMarkerMaxAuto;
			m_markerMaxAuto.DefaultValue = false;
			m_markerMaxAuto.Value = m_markerMaxAuto.DefaultValue;
			m_markerMaxAuto.SaveRecallType = SaveRecallType.ExecuteCommand;

			m_markerMinAuto = new BooleanParameter();
			m_markerMinAuto.Key = FSPNameStrings.FSPMarkerMinAuto;
			m_markerMinAuto.DefaultValue = false;
			m_markerMinAuto.Value = m_markerMaxAuto.DefaultValue;
			m_markerMinAuto.SaveRecallType = SaveRecallType.ExecuteCommand;
		}

        /// <summary>
        /// Runs on each change of the LO-exclude flag. It reads the value from the parameter rather
        /// than from sender and reaches the engine through m_fspMeas.GpsaEngine, not through the
        /// m_engine field.
        /// </summary>
        private void m_loExclude_ValueChanged(object sender, System.EventArgs e)
        {
            // When LoExclude is changed we need to notify the PeakTableSearch and all of the other peak search objects
            // so that it can redo the peak table and set all of the preferences.
            m_fspMeas.GpsaEngine.PkSearchHandler.PeakTableSearch.EnableLoExclude = m_markerLoExclude.Value;

            // Set the preference explicitly for each peak search object so that 
            // they are changed appropriately when markers are turned on/off, otherwise the next peak will cause an
            // update that will cause the markers to change after they've already been set.
            foreach (IPeakSearch ps in m_fspMeas.GpsaEngine.PkSearchHandler.PeakSearchArray)
            {
                ps.EnableLoExclude = m_markerLoExclude.Value;
            }
        }

        /// <summary>
        /// Prepares marker mkrNum and runs one search of the given type, returning the engine's
        /// result, or false when no engine was supplied. mkrNum is 1-based: marker 1 maps to index
        /// 0 of the MarkerState and MarkerMode arrays, so a value below 1 or above the array length
        /// fails at the indexer. All steps run under StateLock, so turning the marker on, selecting
        /// it, setting its mode and searching happen as one unit with respect to other holders of
        /// that lock.
        /// </summary>
        public bool DoSearch(int mkrNum, PeakSearchType type)
        {
            lock (FspMeasInstance.StateLock)
            {
                IBooleanParameterArray markerArray = m_data.SafeGet<Keysight.SA.Data.IBooleanParameterArray>("MarkerState");
                IIntParameter selectMarker = m_data.SafeGet<Keysight.SA.Data.IIntParameter>("SelectedMarker");

                // A value is written only when it differs. For example, searching with marker 3
                // while 3 is already selected leaves SelectedMarker untouched.
                if ((markerArray[mkrNum - 1]).Value != true)
                {
                    (markerArray[mkrNum - 1]).Value = true;
                }
                if ((selectMarker).Value != mkrNum)
                {
                    (selectMarker).Value = mkrNum;
                }
                // Make sure the marker is in normal mode (otherwise it won't do a minpeak)
                if (type.Equals(PeakSearchType.MinPeak) || type.Equals(PeakSearchType.MinimumSearch) ||
                    type.Equals(PeakSearchType.NextMinPeak) || type.Equals(PeakSearchType.NextMinRight) ||
                    type.Equals(PeakSearchType.NextMinLeft))
                {
                    // MarkerMode is read through the enum parameter array and cast, and only a
                    // non-Normal mode is rewritten; maximum-type searches skip this block and
                    // leave the mode as it is.
                    IEnumParameterArray modeArray = m_data.SafeGet<Keysight.SA.Data.IEnumParameterArray>("MarkerMode");
                    MarkerMode mode = (MarkerMode)modeArray[mkrNum - 1].Value;
                    if (mode != MarkerMode.Normal)
                    {
                        modeArray[mkrNum - 1].Value = MarkerMode.Normal;
                    }
                }
                // A null engine yields false without searching, but the marker has already been
                // turned on and selected above.
                if (m_engine != null)
                    return m_engine.PeakSearch(mkrNum, type);
                else
                    return false;
            }
        }
        /// <summary>
        /// Do peak search
        /// </summary>
        /// <param name="mkrNum"></param>
        public void DoMinPeak(int mkrNum)
        {
            // Uses MinimumSearch rather than MinPeak; DoSearch counts both as minimum types, so
            // the marker is forced to Normal either way. The bool result is dropped here and in
            // the other Do methods.
            DoSearch(mkrNum, PeakSearchType.MinimumSearch);
        }

        /// <summary>
        /// Do peak search
        /// </summary>
        /// <param name="mkrNum"></param>
        public void DoMinNextPeak(int mkrNum)
        {
            DoSearch(mkrNum, PeakSearchType.NextMinPeak);
        }

        /// <summary>
        /// Do peak search
        /// </summary>
        /// <param name="mkrNum"></param>
        public void DoMinNextRight(int mkrNum)
        {
            DoSearch(mkrNum, PeakSearchType.NextMinRight);
        }
        /// <summary>
        /// Do peak search
        /// </summary>
        /// <param name="mkrNum"></param>
        public void DoMinNextLeft(int mkrNum)
        {
            DoSearch(mkrNum, PeakSearchType.NextMinLeft);
        }
        #endregion

        #region IPeakSearchFunctionality Members

        /// <summary>
        /// Returns the engine given to the constructor, which may be null; DoSearch treats null as
        /// a failed search.
        /// </summary>
        public Agilent.SA.GPSA.GpsaEngine Engine
        {
            get { return m_engine; }
        }
        #endregion
    }
}
