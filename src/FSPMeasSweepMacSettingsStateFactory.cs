/*
 * Builds the sweep-related parameters for a measurement: a sweep type selector, a point count and
 * a gate view sweep time. The constructor passes a name to the base class and then runs
 * Initialization. Initialization reads the point ceiling from the supplied state dictionary, so
 * that dictionary must already hold a "MaxPoints" entry.
 */
using System;
using Keysight.SA.Data;
using Agilent.SA.Types;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Application;
using Agilent.SA.Application.ResourceCatalog;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPMeasSweepMacSettingsStateFactory : StateFactoryBase
    {
        private IEnumParameter m_sweepTypeUI;
        private IIntParameter m_sweepPoints;
        private ITimeParameter m_gateViewSweepTime;

        #region Construction

        public FSPMeasSweepMacSettingsStateFactory(IDataDictionary state)
            : base("FSPMeasSweepMacSettingsStateFactory")
        {
            Initialization(state);
        }

        #endregion

        void Initialization(IDataDictionary state)
        {
            // The upper bound on points comes from the caller's state rather than a constant. With
            // a MaxPoints of 20001 the range is 1 to 20001, and the default of 1001 lies inside
            // the range only when MaxPoints is at least 1001.
            int maxPnts = (int)state["MaxPoints"];

            // Sweep Type UI
            m_sweepTypeUI = new EnumParameter<AcquisitionTech>(true, null);
            m_sweepTypeUI.Key = "MeasSweepTypeUI";
            m_sweepTypeUI.DefaultValue = AcquisitionTech.Standard;
            m_sweepTypeUI.Value = m_sweepTypeUI.DefaultValue;
            m_sweepTypeUI.SaveRecallType = SaveRecallType.TypeT;

            // Points
            m_sweepPoints = new Keysight.SA.Data.IntParameter();
            m_sweepPoints.Key = FSPNameStrings.SweepPoints2;
            m_sweepPoints.DisplayName = "Points";
            m_sweepPoints.FormatString = "{0:G}";
            m_sweepPoints.DefaultValue = 1001;
            m_sweepPoints.MinValue = 1;
            m_sweepPoints.MaxValue = maxPnts;
            // Points uses the denied step and RPG providers, whereas the Y scale parameters use
            // linear sequence providers.
            m_sweepPoints.StepProvider = new Keysight.SA.Data.DeniedStepProvider();
            m_sweepPoints.RpgProvider = new Keysight.SA.Data.DeniedRpgProvider();
            m_sweepPoints.Value = m_sweepPoints.DefaultValue;

            m_gateViewSweepTime = new Keysight.SA.Data.TimeParameter();
            m_gateViewSweepTime.DisplayName = "Gate View Sweep Time";
            m_gateViewSweepTime.Key = FSPNameStrings.GateViewSweepTime2;
            // The default is 0.8 ms, inside a range of 1 µs to 6000 s.
            m_gateViewSweepTime.DefaultValue = 0.0008;
            m_gateViewSweepTime.MinValue = 0.000001;
            m_gateViewSweepTime.MaxValue = 6000;
            m_gateViewSweepTime.FormatString = "{0:A5}s";
            
        }
    }
}
