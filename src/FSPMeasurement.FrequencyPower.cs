/*
 * Carries the transducer-table, frequency-step, channel-power, bandwidth-percentage, high-speed
 * and legacy short-mnemonic SCPI actions of FSPMeasurement. Every method reads or writes its state
 * as named parameters in DataDictionary, so a value set through one action is the one the matching
 * query returns. AddMeasScpi_SENSe_R2D2 builds the [:SENSe] commands and binds several of them to
 * LGUIAction, RLUIAction, MKPKUIAction and BWUIAction below. It looks up the existing
 * BANDwidth:RESolution and BWIDth:RESolution nodes and replaces them, so those nodes must already
 * be in the tree when it runs.
 */
using System;
using System.Windows.Forms;
using Agilent.SA.Dsp;
using Agilent.SA.GPSA;
using Agilent.SA.Physics;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;
using Keysight.Ccl.Api.UI.UIAdapters;

namespace Agilent.SA.Measurements.FSP
{
    public partial class FSPMeasurement : GPSAMeasurement
    {
        #region Amplifier 

        // auto function when Remove/Replace button is push 
        private void CorrTranDel()
        {
            // Nothing to remove when the name list is empty or no entry is selected;
            // CurrentTransducer of -1 means no selection.
            if (ListTransducerNames.Count < 1 || CurrentTransducer < 0)
            {
                return;
            }
            // same as remove set list Ampcor state off 
            var ltfampcorstate = DataDictionary.SafeGet<IBooleanParameterArray>("AmpcorState");
            // Global flag for applying amplitude corrections; it is cleared only when the slot
            // being removed was switched on.
            var flat = (IBooleanParameter)DataDictionary["AmpcorApplyCorrections"];
            var ltfx = DataDictionary.SafeGet<IListParameterArray>("AmpcorX");
            var ltfy = DataDictionary.SafeGet<IListParameterArray>("AmpcorY");

            // Index maps the list entry to its slot in the Ampcor arrays. That slot is switched
            // off if it is on, its X/Y lists are emptied and it is free again for a new name.
            if (ltfampcorstate[ListTransducerNames[CurrentTransducer].Index].Value == true)
            {
                ltfampcorstate[ListTransducerNames[CurrentTransducer].Index].Value = false;
                flat.Value = false;
            }
            // Both lists become empty rather than null, so the slot holds no correction points.
            ltfx[ListTransducerNames[CurrentTransducer].Index].Value = new ListValue(new double[] { });
            ltfy[ListTransducerNames[CurrentTransducer].Index].Value = new ListValue(new double[] { });
            // Marks the slot as unused so a later name can take it.
            TransducerUsedState[ListTransducerNames[CurrentTransducer].Index] = false;

            // The entry is removed only after every use of its Index, because removal shifts the
            // following entries down.
            ListTransducerNames.RemoveAt(CurrentTransducer);
            // Clears the selection, so a repeated call stops at the guard instead of removing the
            // next entry.
            CurrentTransducer = -1;
        }

        // opens the table screen 
        public void TranTablUIAction(bool bv)
        {
            // Writing this flag opens the table editor for true and closes it for false.
            var amptablestate = (IBooleanParameter)DataDictionary["AmpcorTableEditorState"];
            amptablestate.Value = bv;
        }
        //fill the list ComboBox with the values that are query = true 
        public bool TranTablQueryUIAction()
        {
            var amptablestate = (IBooleanParameter)DataDictionary["AmpcorTableEditorState"];
            return amptablestate.Value;
        }

        #endregion
        #region Freq command
        /// <summary>
        /// The factor is a percentage. With a nonzero span the step follows span, e.g. 10 and a 20
        /// MHz span give 2 MHz. In zero span it follows RBW instead, and the link mode records
        /// which base was used.
        /// </summary>
        public void FreqCenterStepLinkCommand(double dbPct)
        {
            var pCFS = DataDictionary.SafeGet<IDoubleParameter>(FSPNameStrings.FreqCenterStepLinkFactor);
            pCFS.Value = dbPct;
            var pSpan = DataDictionary.SafeGet("Span") as IFrequencyParameter;
            var pRBW = DataDictionary.SafeGet("Resolution Band Width") as IFrequencyParameter;
            var pStep = DataDictionary.SafeGet("Center Frequency Step") as IFrequencyParameter;
            var pLink = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.FreqCenterStepLink);
            if (pSpan.Value > 0)
            {
                pStep.Value = pCFS.Value * pSpan.Value / 100;
                pLink.Value = FreqCenterStepLinkEnum.SPAN;
            }
            else
            {
                pStep.Value = pCFS.Value * pRBW.Value / 100;
                pLink.Value = FreqCenterStepLinkEnum.RBW;
            }
        }
        /// <summary>
        /// Returns only the stored percentage, not the computed step.
        /// </summary>
        public double FreqCenterStepLinkQuery()
        {
            var pCFS = DataDictionary.SafeGet<IDoubleParameter>(FSPNameStrings.FreqCenterStepLinkFactor);
            return pCFS.Value;
        }

        #endregion

        /// <summary>
        /// Only ACPower, CPOWer and MCACpower change the span; every other category leaves it as it is.
        /// Continuing the example, 28.84 MHz * 1.01 = 29.1284 MHz, which the ceiling turns into
        /// 29128400.
        /// </summary>
        public void PowerAchannelPresetUIAction(PowerAchannelPresetCategory pap)
        {
            //c Preset the span:(Ceiling(N-1)*Channel Spacing+2*MaxAdjBW)*1.01
            if (pap == PowerAchannelPresetCategory.ACPower ||
                pap == PowerAchannelPresetCategory.CPOWer ||
                pap == PowerAchannelPresetCategory.MCACpower)
            {
                // All channel spacings and bandwidths come from the ACP setup parameters. The
                // adjacent pair uses scalar parameters; alternate pairs use arrays indexed from 0.
                var pPairs = DataDictionary.SafeGet(FSPNameStrings.FSPAcpAcPairsNumber) as IIntParameter;
                var pCSpacing = DataDictionary.SafeGet(FSPNameStrings.FSPAcpChannelSpacing) as IFrequencyParameter;
                var pUpdnCSpacing = DataDictionary.SafeGet(FSPNameStrings.FSPAcpAdjChannelSpacing) as IFrequencyParameter;
                var pUpdnCSpacing2 = DataDictionary.SafeGet(FSPNameStrings.FSPAcpAltChannelSpacing) as IFrequencyParameterArray;
                var pCBW = DataDictionary.SafeGet(FSPNameStrings.FSPAcpChannelBandwidth) as IFrequencyParameter;
                var pUpdnCBW = DataDictionary.SafeGet(FSPNameStrings.FSPAcpAdjChannelBandwidth) as IFrequencyParameter;
                var pUpdnCBW2 = DataDictionary.SafeGet(FSPNameStrings.FSPAcpAltChannelBandwidth) as IFrequencyParameterArray;

                //c TX total CF range.
                var CFRange = (TxChannelCountMap2XA - 1) * pCSpacing.Value;
                //c TX max ACLR range (single side)
                double maxACLR = 0;
                // For each configured pair, offset plus half its bandwidth is the far edge of that
                // channel measured from the outermost carrier centre; the largest edge is kept.
                // With 1 pair, 5 MHz + 3.84 MHz / 2 gives 6.92 MHz. A pair count outside 1 to 3
                // leaves maxACLR at 0.
                switch (pPairs.Value)
                {
                    case 3:
                        {
                            var a = pUpdnCSpacing2[1].Value + pUpdnCBW2[1].Value / 2;
                            if (maxACLR < a) maxACLR = a;
                            a = pUpdnCSpacing2[0].Value + pUpdnCBW2[0].Value / 2;
                            if (maxACLR < a) maxACLR = a;
                            a = pUpdnCSpacing.Value + pUpdnCBW.Value / 2;
                            if (maxACLR < a) maxACLR = a;
                        }
                        break;
                    case 2:
                        {
                            var a = pUpdnCSpacing2[0].Value + pUpdnCBW2[0].Value / 2;
                            if (maxACLR < a) maxACLR = a;
                            a = pUpdnCSpacing.Value + pUpdnCBW.Value / 2;
                            if (maxACLR < a) maxACLR = a;
                        }
                        break;
                    case 1:
                        {
                            var a = pUpdnCSpacing.Value + pUpdnCBW.Value / 2;
                            if (maxACLR < a) maxACLR = a;
                        }
                        break;
                }
                //c Specture range
                double maxRange = CFRange + maxACLR * 2;
                //c Take into account the channel bandwidth.
                double rxCBWrange = CFRange + pCBW.Value;
                // Edges on both sides give 15 + 2 * 6.92 = 28.84 MHz. The carrier-only range of 15
                // + 3.84 = 18.84 MHz is smaller, so it is not used here. It takes over when no
                // pairs are counted.
                if (maxRange < rxCBWrange) maxRange = rxCBWrange;
                //c One percent margin
                maxRange *= 1.01;
                //c Apply the value
                base.SpanUI.Span.Value = Math.Ceiling(maxRange);
            }
        }
        /// <summary>
        /// The reference level becomes the measured Tx channel power.
        /// </summary>
        public void PowerAchannelPresetRlevUIAction()
        {
            // Only the first element of the ACP result is used.
            AmplitudeFunctionality.RefLevelUI.Value = PerformACPMeasurement(true)[0];
        }

        public void PowerBandWidthCommand(double dbPct)
        {
            // The occupied bandwidth percentage is stored as given; no range check is made here.
            IDoubleParameter dp = DataDictionary.SafeGet<IDoubleParameter>(OBWMeasNameStrings.PercentagePwr);
            dp.Value = dbPct;
        }
        public double PowerBandWidthQuery()
        {
            IDoubleParameter dp = DataDictionary.SafeGet<IDoubleParameter>(OBWMeasNameStrings.PercentagePwr);
            return dp.Value;
        }

        /// <summary>
        /// High speed can only be turned on while CurMeasIsAcpMcac is true. In any other
        /// measurement the flag is forced off, whatever value was requested.
        /// </summary>
        public void HSpeedUIAction(bool bValue)
        {
            var pMeas = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
            var hSpeed = (IBooleanParameter)DataDictionary[FSPNameStrings.FSPPowerHSpeed];
            if (CurMeasIsAcpMcac == false)
            {
                hSpeed.Value = false;
            }
            else
            {
                hSpeed.Value = bValue;
            }
        }
        /// <summary>
        /// Reports the flag as stored, which can differ from the last request if it was forced off.
        /// </summary>
        public bool HSpeedQueryUIAction()
        {
            var hSpeed = (IBooleanParameter)DataDictionary[FSPNameStrings.FSPPowerHSpeed];
            return hSpeed.Value;
        }

        //c When must set H speed to ON.
        public void MustHSpeedUIAction(bool bValue)
        {
            // Applies the same rule to the same parameter as HSpeedUIAction.
            var pMeas = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
            var hSpeed = (IBooleanParameter)DataDictionary[FSPNameStrings.FSPPowerHSpeed];
            if (CurMeasIsAcpMcac == false)
            {
                hSpeed.Value = false;
            }
            else
            {
                hSpeed.Value = bValue;
            }
        }

        public bool MustHSpeedQueryUIAction()
        {
            var hSpeed = (IBooleanParameter)DataDictionary[FSPNameStrings.FSPPowerHSpeed];
            return hSpeed.Value;
        }

        #region R2X multi TX compatibility in FSP - Scpi Extenders
        /// <summary>
        /// Adds FSP specific R2X / R2A commands.
        /// </summary>
        /// <param name="theTree">The SCPI Tree that contains the measurement specific commands</param>
        public void AddMeasScpi_SENSe_R2D2(ScpiTree theTree)
        {
            // Reuses the [:SENSe] node if the tree already has it, otherwise creates it at the
            // root.
            ScpiNode senseNode = theTree.FindNode("[:SENSe]") ?? theTree.AddNodeToRoot("[:SENSe]");

            // -SENSe

            //AT per TCD
            var pAtten = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("Mechanical Atten");
            // Each command and query pair maps a short mnemonic onto an existing parameter, so
            // setting and querying go to the same stored value.
            ScpiExtender.SetScpiCommand(pAtten, "[:SENSe]:AT");
            ScpiExtender.SetScpiQuery(pAtten, "[:SENSe]:AT");

            IEnumParameter yUnit = DataDictionary.SafeGet<IEnumParameter>("Y Axis Unit");
            ScpiExtender.SetScpiCommand(yUnit, "[:SENSe]:AUNITS");
            ScpiExtender.SetScpiQuery(yUnit, "[:SENSe]:AUNITS");

            IFrequencyParameter cfFreq = _dataDictionary.SafeGet<IFrequencyParameter>("Center Frequency");
            ScpiExtender.SetScpiCommand(cfFreq, "[:SENSe]:CF");
            ScpiExtender.SetScpiQuery(cfFreq, "[:SENSe]:CF");

            IFrequencyParameter startFreq = _dataDictionary.SafeGet<IFrequencyParameter>("Start Frequency");
            ScpiExtender.SetScpiCommand(startFreq, "[:SENSe]:FA");
            ScpiExtender.SetScpiQuery(startFreq, "[:SENSe]:FA");

            IFrequencyParameter stopFreq = _dataDictionary.SafeGet<IFrequencyParameter>("Stop Frequency");
            ScpiExtender.SetScpiCommand(stopFreq, "[:SENSe]:FB");
            ScpiExtender.SetScpiQuery(stopFreq, "[:SENSe]:FB");

            IFrequencyParameter spanFreq = _dataDictionary.SafeGet<IFrequencyParameter>("Span");
            ScpiExtender.SetScpiCommand(spanFreq, "[:SENSe]:SP");
            ScpiExtender.SetScpiQuery(spanFreq, "[:SENSe]:SP");

            //shared extension for LG
            var dmy = new DbmDataElement(0, AccuracyFactory.Fixed(2), new ImpedanceDataElement(50, AccuracyFactory.Fixed(2)),
                new DbmDataElement(0, AccuracyFactory.Fixed(2), new ImpedanceDataElement(50, AccuracyFactory.Fixed(2))));

            // LG has no backing parameter, so a decimal argument is parsed into dmy and handed to
            // LGUIAction through a CommandUIAction.
            var scpiPara = new DecimalNumericParameter(dmy);

            var ux = new CommandUIAction(new VoidDoubleDelegate(LGUIAction), null, new DataElement[] { dmy });
            var scpiCommand = new ScpiCommand(new ScpiParameter[] { scpiPara }, ux);

            // query comm.
            var queryElem = new DbmDataElement(0, AccuracyFactory.Fixed(2), new ImpedanceDataElement(50, AccuracyFactory.Fixed(2)),
                new DbmDataElement(0, AccuracyFactory.Fixed(2), new ImpedanceDataElement(50, AccuracyFactory.Fixed(2))));
            var queryPara = new DecimalNumericParameter(queryElem);

            // The query fills its own element from LGQueryUIAction, separate from the command's
            // element.
            var uxQ = new QueryUIAction(new DoubleVoidDelegate(LGQueryUIAction), queryElem, null);
            var scpiQuery = new ScpiQuery(null, uxQ, new ScpiParameter[] { queryPara });


            // A single LG node carries both command and query and hangs directly under [:SENSe].
            ScpiNode lgNode = new ScpiNode("LG", scpiCommand, scpiQuery);

            senseNode.AddChild(lgNode);

            //MK:A<x> (array)
            IMarkerYParameterArray yMKx = DataDictionary.SafeGet<IMarkerYParameterArray>("MarkerY");
            // The size in angle brackets lets a numeric suffix choose the array element, MKA for
            // marker amplitude and MKF for marker position.
            ScpiExtender.SetArrayScpiCommand(yMKx, "[:SENSe]:MKA<" + yMKx.Size.ToString() + ">", false);
            ScpiExtender.SetArrayScpiQuery(yMKx, "[:SENSe]:MKA<" + yMKx.Size.ToString() + ">", false);

            //MK:F<x>
            ITimeFreqParameterArray xMKx = DataDictionary.SafeGet<ITimeFreqParameterArray>("MarkerX");
            ScpiExtender.SetArrayScpiCommand(xMKx, "[:SENSe]:MKF<" + xMKx.Size.ToString() + ">", false);
            ScpiExtender.SetArrayScpiQuery(xMKx, "[:SENSe]:MKF<" + xMKx.Size.ToString() + ">", false);

            // MKPK takes an enum argument with HI as the element's initial value. It has no query,
            // so its node gets null for that part.
            var ee = new EnumDataElement(FSPR2D2MKPKCategory.HI);
            var mkpkPara = new EnumParameter(ee);

            var uxI = new CommandUIAction(new MKPKUIActionDelegate(MKPKUIAction), null, new DataElement[] { ee });
            var mkpkCommand = new ScpiCommand(new ScpiParameter[] { mkpkPara }, uxI);

            ScpiNode mkpkNode = new ScpiNode("MKPK", mkpkCommand, null);

            senseNode.AddChild(mkpkNode);

            IFrequencyParameter rbw = _dataDictionary.SafeGet<IFrequencyParameter>("Resolution Band Width");
            ScpiExtender.SetScpiCommand(rbw, "[:SENSe]:RB");
            ScpiExtender.SetScpiQuery(rbw, "[:SENSe]:RB");

            //RL
            var rlElem = new DbmDataElement(0, AccuracyFactory.Fixed(2), new ImpedanceDataElement(50, AccuracyFactory.Fixed(2)),
                new DbmDataElement(0, AccuracyFactory.Fixed(2), new ImpedanceDataElement(50, AccuracyFactory.Fixed(2))));
            // RL follows the same pattern as LG but routes to RLUIAction and RLQueryUIAction.
            var rlPara = new DecimalNumericParameter(rlElem);
            var uxRl = new CommandUIAction(new VoidDoubleDelegate(RLUIAction), null, new DataElement[] { rlElem });
            var rlCommand = new ScpiCommand(new ScpiParameter[] { rlPara }, uxRl);

            var rlQueryElem = new DbmDataElement(0, AccuracyFactory.Fixed(2), new ImpedanceDataElement(50, AccuracyFactory.Fixed(2)),
                new DbmDataElement(0, AccuracyFactory.Fixed(2), new ImpedanceDataElement(50, AccuracyFactory.Fixed(2))));
            var rlQueryPara = new DecimalNumericParameter(rlQueryElem);
            var uxRlQ = new QueryUIAction(new DoubleVoidDelegate(RLQueryUIAction), rlQueryElem, null);
            var rlQuery = new ScpiQuery(null, uxRlQ, new ScpiParameter[] { rlQueryPara });

            ScpiNode rlNode = new ScpiNode("RL", rlCommand, rlQuery);

            senseNode.AddChild(rlNode);

            //TDF
            IEnumParameter tdf = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.TraceType4TDF);
            ScpiExtender.SetScpiCommand(tdf, "[:SENSe]:TDF");
            ScpiExtender.SetScpiQuery(tdf, "[:SENSe]:TDF");

            //BW
            var bwElem = new FrequencyDataElement(0, AccuracyFactory.Fixed(2));
            // BW takes a frequency value and routes to BWUIAction and BWQueryUIAction. This same
            // command and query pair is installed at two places below.
            var bwPara = new DecimalNumericParameter(bwElem);
            var uxBw = new CommandUIAction(new VoidDoubleDelegate(BWUIAction), null, new DataElement[] { bwElem });
            var bwCommand = new ScpiCommand(new ScpiParameter[] { bwPara }, uxBw);

            var bwQueryElem = new FrequencyDataElement(0, AccuracyFactory.Fixed(2));
            var bwQueryPara = new DecimalNumericParameter(bwQueryElem);
            var uxBwQ = new QueryUIAction(new DoubleVoidDelegate(BWQueryUIAction), bwQueryElem, null);
            var bwQuery = new ScpiQuery(null, uxBwQ, new ScpiParameter[] { bwQueryPara });

            // BANDwidth:RESolution is swapped for an optional [RESolution] node bound to BW. Its
            // children are read before the old node is removed and deep-copied under the new node,
            // so existing subcommands stay reachable.
            ScpiNode bandNode = senseNode.FindChild("BANDwidth");
            ScpiNode bandResNode = bandNode.FindChild("RESolution");
            var bandResChildren = bandResNode.Children;
            theTree.RemoveNode(bandResNode);
            ScpiNode newBandResNode = new ScpiNode("[RESolution]", bwCommand, bwQuery);
            foreach (ScpiNode child in bandResChildren)
            {
                newBandResNode.AddChild(child.DeepCopy());
            }
            bandNode.AddChild(newBandResNode);

            // The same swap is done for the BWIDth alias so both spellings reach the same actions.
            ScpiNode bwNode = senseNode.FindChild("BWIDth");
            ScpiNode rbNode = bwNode.FindChild("RESolution");
            var rbChildren = rbNode.Children;
            theTree.RemoveNode(rbNode);
            ScpiNode newRbNode = new ScpiNode("[RESolution]", bwCommand, bwQuery);
            foreach (ScpiNode child in rbChildren)
            {
                newRbNode.AddChild(child.DeepCopy());
            }
            bwNode.AddChild(newRbNode);

        }

        /// <summary>
        /// Every search runs on marker 1. Any value not listed falls to default, which is a maximum
        /// peak search like HI.
        /// </summary>
        public void MKPKUIAction(FSPR2D2MKPKCategory mkpk)
        {
            switch (mkpk)
            {
                case FSPR2D2MKPKCategory.HI:
                default:
                    m_markerSF.DoSearch(1, PeakSearchType.MarkerMaxSearch);
                    break;
                case FSPR2D2MKPKCategory.NH:
                    m_markerSF.DoSearch(1, PeakSearchType.MarkerNextPeakSearch);
                    break;
                case FSPR2D2MKPKCategory.NR:
                    m_markerSF.DoSearch(1, PeakSearchType.MarkerNextRightPeakSearch);
                    break;
                case FSPR2D2MKPKCategory.NL:
                    m_markerSF.DoSearch(1, PeakSearchType.MarkerNextLeftPeakSearch);
                    break;
            }
        }

        public void LGUIAction(double lg)
        {
            //Gain Scale Type (GST) command
            ScaleTypeEnumParam gst = DataDictionary.SafeGet<ScaleTypeEnumParam>("Y Scale Type");
            // Scale per division only applies to the log scale, so linear mode is switched to log
            // first.
            if (gst.Value != ScaleType.Log) gst.Value = ScaleType.Log;

            // The request snaps to 1, 2, 5 or 10 dB at the midpoints between them. For example 3
            // becomes 2, 4 becomes 5, 0.5 becomes 1 and 20 becomes 10.
            double dLGScale = lg;
            if (dLGScale < 1.5)
            {
                dLGScale = 1d;
            }
            else if (dLGScale < 3.5)
            {
                dLGScale = 2d;
            }
            else if (dLGScale < 7.5)
            {
                dLGScale = 5d;
            }
            else
            {
                dLGScale = 10d;
            }

            IRelativeAmplitudeParameter rp = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("YScalePerDiv");
            rp.Value = dLGScale;
        }

        public double LGQueryUIAction()
        {
            //Gain Scale Type (GST) command
            ScaleTypeEnumParam gst = DataDictionary.SafeGet<ScaleTypeEnumParam>("Y Scale Type");
            // Linear scale has no per-division dB value, so 0 is reported instead.
            if (gst.Value == ScaleType.Linear) return 0d;  // Linear

            IRelativeAmplitudeParameter rp = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("YScalePerDiv");
            return rp.Value;
        }

        public void RLUIAction(double rl)
        {
            // The level is written to the reference value as given; no limit is applied in this
            // method.
            IAmplitudeParameter iap = DataDictionary.SafeGet<IAmplitudeParameter>("YRefValue");
            iap.Value = rl;
       }

        public double RLQueryUIAction()
        {
            IAmplitudeParameter iap = DataDictionary.SafeGet<IAmplitudeParameter>("YRefValue");
            return iap.Value;
        }

        #endregion

    }
}
