/*
 * Makes the peak-threshold switch drive two other booleans. When it first changes, the threshold
 * line state and the excursion switch both take its value. The constructor also hands the engine's
 * peak search handler the current threshold and excursion values.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class PeakSearchThreshodOnDepInfo : DataObjDepInfo
    {
        static private Type[] m_superiors = new Type[]
            {
                
            };
        public PeakSearchThreshodOnDepInfo(IDataDictionary dict, IMeasurement fspMeas)
            : base(dict.SafeGet("PeakThresholdOn") as IBooleanParameter, dict, m_superiors)
        {
            m_fspMeas = (FSPMeasurement)fspMeas;
            m_peakThreadOn = _data.SafeGet<IBooleanParameter>("PeakThresholdOn");
            m_thrLineState = dict.SafeGet<IBooleanParameter>("PeakThreshLineState");
            // Excursion comes from the measurement's PeakSearchUI rather than from the dictionary.
            m_excursionOn = m_fspMeas.PeakSearchUI.ExcursionOn;

            //make sure the peakSearchHandler is up to date with the initial state
            m_fspMeas.GpsaEngine.PkSearchHandler.SetThresholdOn(m_peakThreadOn.Value);
            // This value is taken when the object is built, so the handler gets the excursion
            // value as it stands then.
            m_fspMeas.GpsaEngine.PkSearchHandler.SetExcursionOn(m_excursionOn.Value);
        }

        public override void FirstChange()
        {
            base.FirstChange();
            // Both follow the threshold switch. Turning it on sets line state and excursion to
            // true, and turning it off sets both to false, overwriting any separate excursion
            // choice.
            m_thrLineState.Value = m_peakThreadOn.Value;
            m_excursionOn.Value = m_peakThreadOn.Value;
        }

        private IBooleanParameter m_peakThreadOn;
        private IBooleanParameter m_thrLineState;
        private IBooleanParameter m_excursionOn;
        private FSPMeasurement m_fspMeas;
    }
}
