/*
 * Extends the base assign operation for FSP sweep settings. It adds six string pairs to the setup
 * assistant's key table on top of the base entries. On Execute, it runs the base steps, copies the
 * selected detector into the MAC detector mode, then sets the center frequency and preamp mode
 * through AssignOperationUtility.
 */
using Agilent.SA.MAC;
using Keysight.SA.Data;
using System;
using Agilent.SA.InstInterfaces;
using Agilent.SA.PlatformDatabase;
using Agilent.SA.Types;
using DetectorMode = Agilent.SA.MAC.PhysicsEnums.DetectorMode;

namespace Agilent.SA.Measurements
{
    public class FSPSweepParameterAssignOperation : AssignOperationBase
    {
        /// <summary>
        /// Each row pairs two strings, such as DataAmount with Sweep Points; the array is six rows
        /// by two columns.
        /// </summary>
        private static string[,] SingleSweepMeasKeyStringPair = new[,]
                                                                    {
                                                                        {
                                                                            "PreSelectorOffset",
                                                                            "Preselector Adjust"
                                                                        },
                                                                        {"DataAmount", "Sweep Points"},
                                                                        {"SweepTime", "Sweep Time"},
                                                                        {"ElecAttBypass", "Electrical Atten Bypass"},
                                                                        {"MechAttenuation", "Mechanical Atten"},
                                                                        {"ElecAttenuation", "Electrical Atten"}
                                                                    };

        public override void SetupKeyPairTable(SetupAssistant setupAssistant)
        {
            // Base entries are added first, then this table's rows.
            base.SetupKeyPairTable(setupAssistant);
            setupAssistant.AddTableEntries(SingleSweepMeasKeyStringPair);
        }

        public override void Execute(SetupAssistant setupAssistant)
        {
            base.Execute(setupAssistant);
            AssignDetector(setupAssistant);
            AssignOperationUtility.SetupCenterFrequency(setupAssistant);
            AssignOperationUtility.AssignPreAmpMode(setupAssistant);
        }

        private static void AssignDetector(SetupAssistant setupAssistant)
        {
            // Only the first element of the Detector array is used.
            var arr = setupAssistant.DataDictionary.SafeGet("Detector") as IEnumParameterArray;
            IEnumParameter detector = arr[0];
            // A null first entry ends the method with the MAC variables untouched.
            if (detector == null)
                return;
            // The mapping happens only when the MAC variables already include DetectorMode; the
            // variable is never added here.
            if (setupAssistant.MacVariables.Contains("DetectorMode"))
            {
                // Each of the five handled detectors maps to the mode of the same name, with
                // Average mapping to Avg. For example, Detector.Quasi sets DetectorMode to
                // DetectorMode.Quasi, while any other detector value hits default and leaves
                // DetectorMode unchanged.
                switch ((Detector)detector.Value)
                {
                    default:
                        return;
                    case Detector.Average:
                        setupAssistant.MacVariables["DetectorMode"].Value = DetectorMode.Avg;
                        return;
                    case Detector.Peak:
                        setupAssistant.MacVariables["DetectorMode"].Value = DetectorMode.Peak;
                        return;
                    case Detector.Quasi:
                        setupAssistant.MacVariables["DetectorMode"].Value = DetectorMode.Quasi;
                        return;
                    case Detector.Sample:
                        setupAssistant.MacVariables["DetectorMode"].Value = DetectorMode.Sample;
                        return;
                    case Detector.NegativePeak:
                        setupAssistant.MacVariables["DetectorMode"].Value = DetectorMode.NegativePeak;
                        return;
                }
            }
        }
    }
}
