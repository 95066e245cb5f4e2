/*
 * Copies ACP measurement settings into MAC variables for a setup assistant. SetupKeyPairTable
 * registers a table of name pairs. Execute runs the base assignment, then maps two enum parameters
 * from the setup assistant's data dictionary onto MAC variables. Each mapping reads its source
 * with SafeGet and gives up when the value is missing or is not an IEnumParameter. It writes only
 * when the target MAC variable exists, so an absent key on either side leaves the variables
 * untouched.
 */
using System;
using Keysight.SA.Data;
using Agilent.SA.MAC;
using Agilent.SA.Types;

namespace Agilent.SA.Measurements.FSP
{
    class AcprAssignOperation : AssignOperationBase
    {
        public override void SetupKeyPairTable(SetupAssistant setupAssistant)
        {
            // The base table is filled before the ACP-specific pairs are appended.
            base.SetupKeyPairTable(setupAssistant);

            setupAssistant.AddTableEntries(AcprKeyStringPair);
        }

        public override void Execute(SetupAssistant setupAssistant)
        {
            base.Execute(setupAssistant);

            // These three run after the base step, so their values win over anything the base step
            // may have put in the same MAC variables.
            AssignRbwShape(setupAssistant);
            AssignRbwType(setupAssistant);
            AssignSweepTimeAutoRule(setupAssistant);
        }

        /// <summary>
        /// Two-column rows handed to AddTableEntries. The IbwSpeed rows pair with the same second
        /// names as the plain resolution and video bandwidth rows.
        /// </summary>
        private static string[,] AcprKeyStringPair = 
        {
            { "Span", "Span" },
            { "ResolutionBW", "Resolution Band Width" },
            { "VideoBW", "Video Bandwidth" },
            { "ResolutionBw_IbwSpeed", "Resolution Band Width" },
            { "VideoBw_IbwSpeed", "Video Bandwidth" },
            { "Average State", "Average State" }
        };

        /// <summary>
        /// Writes the filter shape as a text value under the key spelled ResolutionBWType; for
        /// example FlatTop gives the string Flattop.
        /// </summary>
        private static void AssignRbwShape(SetupAssistant setupAssistant)
        {
            var rbwShape = setupAssistant.DataDictionary.SafeGet("Resolution Bandwidth Shape") as IEnumParameter;
            if (rbwShape == null)
            {
                return;
            }

            if (setupAssistant.MacVariables.Contains("ResolutionBWType"))
            {
                var value = (FilterType)rbwShape.Value;
                switch (value)
                {
                    case FilterType.Gaussian:
                        setupAssistant.MacVariables["ResolutionBWType"].Value = "Gaussian";
                        break;
                    case FilterType.FlatTop:
                        setupAssistant.MacVariables["ResolutionBWType"].Value = "Flattop";
                        break;
                    // Any shape other than Gaussian or FlatTop falls back to Gaussian.
                    default:
                        setupAssistant.MacVariables["ResolutionBWType"].Value = "Gaussian";
                        break;
                }
            }
        }

        /// <summary>
        /// Same mapping as AssignRbwShape, but for the key spelled ResolutionBwType, and it writes
        /// the AclrEnum FilterType value instead of a string. If both keys exist, both are written
        /// from the one parameter.
        /// </summary>
        private static void AssignRbwType(SetupAssistant setupAssistant)
        {
            var rbwShape = setupAssistant.DataDictionary.SafeGet("Resolution Bandwidth Shape") as IEnumParameter;
            if (rbwShape == null)
            {
                return;
            }

            if (setupAssistant.MacVariables.Contains("ResolutionBwType"))
            {
                switch ((FilterType)rbwShape.Value)
                {
                    case FilterType.Gaussian:
                        setupAssistant.MacVariables["ResolutionBwType"].Value = MAC.AclrEnum.FilterType.Gaussian;
                        break;
                    case FilterType.FlatTop:
                        setupAssistant.MacVariables["ResolutionBwType"].Value = MAC.AclrEnum.FilterType.FlatTop;
                        break;
                    default:
                        setupAssistant.MacVariables["ResolutionBwType"].Value = MAC.AclrEnum.FilterType.Gaussian;
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the ACP auto sweep time rule: Accy stays Accy, while Norm and every other selection
        /// become Nrml.
        /// </summary>
        private static void AssignSweepTimeAutoRule(SetupAssistant setupAssistant)
        {
            var autoSweepTimeRule = setupAssistant.DataDictionary.SafeGet("AcpAutoSweepTimeRules") as IEnumParameter;
            if (autoSweepTimeRule == null)
            {
                return;
            }
            
            if (setupAssistant.MacVariables.Contains("SweepTimeAutoRule"))
            {
                switch ((AutoSweepTimeRulesSelection)autoSweepTimeRule.Value)
                {
                    case AutoSweepTimeRulesSelection.Norm:
                        setupAssistant.MacVariables["SweepTimeAutoRule"].Value = MAC.PhysicsEnums.SweepTimeAutoRule.Nrml;
                        break;
                    case AutoSweepTimeRulesSelection.Accy:
                        setupAssistant.MacVariables["SweepTimeAutoRule"].Value = MAC.PhysicsEnums.SweepTimeAutoRule.Accy;
                        break;
                    default:
                        setupAssistant.MacVariables["SweepTimeAutoRule"].Value = MAC.PhysicsEnums.SweepTimeAutoRule.Nrml;
                        break;
                }
            }
        }
    }
}
