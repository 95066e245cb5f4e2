/*
 * Keeps the video trigger level, expressed as a percentage of the display's vertical span, in step
 * with the absolute level. The span is ten divisions, so the reference level at the top is 100 %
 * and the point ten divisions below is 0 %. Adjust derives the percentage from the three listed
 * superiors: reference level, per-division scale and absolute level. FirstChange goes the other
 * way, then also writes the hardware level and flags a sweep reconfiguration.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Measurements;
using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPTriggerLevelVideoPctDepInfo : DataObjDepInfo
    {
        private IAmplitudeParameter rlevel;
        private IAmplitudeParameter triglevel;
        private IRelativeAmplitudeParameter pdiv;
        private IDoubleParameter triglevelPct;
        private IAmplitudeParameter vidLevelHw;
        private FSPMeasurement m_fspMeas;

        static private Type[] m_superiors =
            new Type[3]{ typeof(FSPTriggerLevelVideoDepInfo),
                             typeof(FSPDispWindYScaleRlevDepInfo),
                             typeof(FSPDispWindYScalePdivDepInfo) };

        public FSPTriggerLevelVideoPctDepInfo(IDataDictionary dict, IMeasurement theMeas)
            : base(dict.SafeGet(FSPNameStrings.FSPTrigSeqLevelVideo) as IDoubleParameter, dict, m_superiors)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            rlevel = m_fspMeas.AmplitudeFunctionality.RefLevelUI;
            pdiv = m_fspMeas.AmplitudeFunctionality.ScalePdiv;
            triglevel = dict.SafeGet<IAmplitudeParameter>("Video Trigger Level");
            triglevelPct = m_fspMeas.TriggerSF.TriggerSequenceLevelVideo;
            vidLevelHw = dict.SafeGet<IAmplitudeParameter>("Video Trigger Level HW") ;
        }

        public override void Adjust()
        {
            base.Adjust();
            // Worked example: a reference level of 0, 10 per division and a level of -25 give (1 -
            // 25/100) * 100 = 75 %.
            triglevelPct.Value = (1.0 - ((rlevel.Value - triglevel.Value)/(10.0 * pdiv.Value)))*100.0;
        }

        public override void FirstChange()
        {
            base.FirstChange();
            // This is the inverse of Adjust: 75 % with a reference of 0 and 10 per division gives
            // 0 - 100 * 0.25 = -25. The result is copied to the hardware level before the sweep
            // flag is set.
            triglevel.Value = rlevel.Value - (10.0 * pdiv.Value) * ((100 - triglevelPct.Value) / 100);
            vidLevelHw.Value = triglevel.Value;
            m_fspMeas.ConfigureSweep = true;     // Flag LS to update FW
        }
    }
}
