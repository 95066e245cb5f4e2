/*
 * Handles the limit-line commands and queries of the FSP measurement. It lists the displayed
 * limits, copies and deletes limits, stores ACP adjacent and alternate channel limits and judges
 * them against trace A, swaps the X-axis SCPI nodes when X units change, and manages X (control)
 * and Y offsets, shifts and relative/absolute modes. Limit numbers and suffixes are 1-based, so
 * each array access subtracts one. FSP-side values such as offsets and shift references live in
 * LimitSF, while the base limit state lives in LimitFunctionality. Relative-mode offset writes
 * keep the two in step and then call LimitUiFunctionality.UpdateOffset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;


using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Measurements;
using Common;

namespace Agilent.SA.Measurements.FSP
{
    public partial class FSPMeasurement : Agilent.SA.Measurements.GPSAMeasurement
    {
        /// <summary>
        /// Builds a space-separated list of the names of every displayed limit among the first six
        /// slots, sorted with the default string comparer so the order does not follow slot
        /// numbers. For example, slot 1 named "B" and slot 3 named "A", both displayed, give "A B".
        /// With no displayed limit the result is the empty string.
        /// </summary>
        public string LimActQueryUIAction(int intSuffix)
        {
            string strResult = "";
            List<string> names = new List<string>();
            for (int traceNum = 0; traceNum < 6; traceNum++)
            {
                if (LimitFunctionality.LimitDisplay[traceNum].Value)
                {
                    names.Add(LimitSF.LimitName[traceNum].Value);
                }
            }
            names.Sort();
            if (names.Count > 0)
            {
                foreach (string str in names)
                {
                    // The first name goes in without a leading separator; each later name is
                    // appended after one space.
                    if (strResult.Length < 1)
                    {
                        strResult = str;
                    }
                    else
                    {
                        strResult = strResult + " " + str;
                    }
                }
            }
            return strResult;
        }

        /// <summary>
        /// Both numbers are 1-based. Copying a limit onto itself returns at once. The line data is
        /// copied by _limitFuncs, and the four FSP offset and reference values are copied here
        /// because they are kept separately in LimitSF.
        /// </summary>
        public void CopyLimit(int limitNumFrom, int limitNumTo) 
        {
			if (limitNumTo == limitNumFrom)
				return;

            _limitFuncs.CopyLimit(limitNumFrom, limitNumTo); 
            LimitSF.LimitYOffset[limitNumTo - 1].Value = LimitSF.LimitYOffset[limitNumFrom - 1].Value;
            LimitSF.LimitYShiftRef[limitNumTo - 1].Value = LimitSF.LimitYShiftRef[limitNumFrom - 1].Value;
            LimitSF.LimitControlOffset[limitNumTo - 1].Value = LimitSF.LimitControlOffset[limitNumFrom - 1].Value;
            LimitSF.LimitControlShiftRef[limitNumTo - 1].Value = LimitSF.LimitControlShiftRef[limitNumFrom - 1].Value;
        }

        public void DeleteLimit(int limitNum) 
        {
            // The name, comment and Y-margin dependency entries are removed before the limit is
            // cleared and re-created afterwards. This keeps them detached while the slot is
            // emptied and rebinds them to the current DataDictionary.
            DependencyResolver.Remove("LimitCommentArrayDepInfo");
            DependencyResolver.Remove("LimitNameArrayDepInfo");
            DependencyResolver.Remove("LimitYMarginArrayDepInfo");

            _limitFuncs.DeleteLimit(limitNum);
            // Zeroing the FSP-side Y and control offsets and their shift references leaves the
            // deleted slot with no stored offset, so a later relative offset starts from zero.
            LimitSF.LimitYOffset[limitNum - 1].Value = 0.0;
            LimitSF.LimitYShiftRef[limitNum - 1].Value = 0.0;
            LimitSF.LimitControlOffset[limitNum - 1].Value = 0.0;
            LimitSF.LimitControlShiftRef[limitNum - 1].Value = 0.0;

            DependencyResolver.Add(new LimitCommentArrayDepInfo(DataDictionary, this));
            DependencyResolver.Add(new LimitNameArrayDepInfo(DataDictionary, this));
            DependencyResolver.Add(new LimitYMarginArrayDepInfo(DataDictionary, this));
        }

        public void DeleteLimitAll(int limitNum) 
        {
            // Same detach, clear and reattach sequence as DeleteLimit, applied to all slots at
            // once.
            DependencyResolver.Remove("LimitCommentArrayDepInfo");
            DependencyResolver.Remove("LimitNameArrayDepInfo");
            DependencyResolver.Remove("LimitYMarginArrayDepInfo");

            // Runs over slots 1 to 6, which matches the 1-based numbering that
            // _limitFuncs.DeleteLimit takes. Afterwards, the four LimitSF arrays are preset as a
            // whole rather than zeroed slot by slot.
            for (int i = 1; i < 7; ++i)
                _limitFuncs.DeleteLimit(i);
            LimitSF.LimitYOffset.Preset();
            LimitSF.LimitYShiftRef.Preset();
            LimitSF.LimitControlOffset.Preset();
            LimitSF.LimitControlShiftRef.Preset();

            DependencyResolver.Add(new LimitCommentArrayDepInfo(DataDictionary, this));
            DependencyResolver.Add(new LimitNameArrayDepInfo(DataDictionary, this));
            DependencyResolver.Add(new LimitYMarginArrayDepInfo(DataDictionary, this));
        }

        /// <summary>
        /// Only the first value is stored, into one shared parameter whatever limitNum is.
        /// </summary>
        public void LimitAcpAdjChannelRelCommand(int limitNum, double dbVal1, double dbVal2)
        {
            LimitSF.LimitAcpAdjChannelRel.Value = dbVal1;
        }

        public Keysight.Ccl.Api.UI.ListValue LimitAcpAdjChannelRelQuery(int limitNum)
        {
            // The stored value is returned as both list elements. For example, setting (30, 40)
            // reads back as (30, 30).
            double[] dArr = new double[2] { LimitSF.LimitAcpAdjChannelRel.Value, 0 };
            dArr[1] = dArr[0];
            return new Keysight.Ccl.Api.UI.ListValue(dArr);
        }

        public void LimitAcpAdjChannelAbsCommand(int limitNum, double dbVal1, double dbVal2)
        {
            LimitSF.LimitAcpAdjChannelAbs.Value = dbVal1;
        }

        public Keysight.Ccl.Api.UI.ListValue LimitAcpAdjChannelAbsQuery(int limitNum)
        {
            double[] dArr = new double[2] { LimitSF.LimitAcpAdjChannelAbs.Value, 0 };
            dArr[1] = dArr[0];
            return new Keysight.Ccl.Api.UI.ListValue(dArr);
        }

        /// <summary>
        /// Returns "upper, lower" as PASSED or FAILED for the adjacent channels. The trace level at
        /// the center frequency and at two adjacent-channel points is compared with the enabled
        /// relative and absolute limits. Each side fails if any enabled check fails. If neither
        /// check is enabled, the result is "PASSED, PASSED".
        /// </summary>
        public string LimitAcpAdjChannelRes(int limitNum)
        {
            string[] strArr = new string[2];
            
            int acpCh = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.FSPAcpAcPairsNumber).Value;

            // Both sides report FAILED without evaluation for the MCAC HSP case, when there are no
            // channel pairs, or when the ACP limit state is off.
            if (CurMeasIsAcpMcac && 
                CurAcpMcacIsHsp)
            {
                return "FAILED, FAILED";
            }
            else if (acpCh == 0 || LimitSF.LimitAcpState.Value == false)
            {
                return "FAILED, FAILED";
            }

            IDoubleParameterArray dca = 
                DataDictionary.SafeGet<IDoubleParameterArray>(FSPNameStrings.SubChVertDLFreqs);

            double startCenterFreq = CenterFrequency.Value;
            // Entries 0 and 2 of SubChVertDLFreqs average to the left sample point, and entries 1
            // and 3 to the right one.
            double startLeftFreq = (dca[0].Value + dca[2].Value) / 2.0;
            double startRightFreq = (dca[1].Value + dca[3].Value) / 2.0;

            double ySACenter = CalcY(startCenterFreq);
            double ySALeft = CalcY(startLeftFreq);
            double ySARight = CalcY(startRightFreq);

            // Channel levels relative to the center level, in the trace's units.
            double dbM = ySALeft - ySACenter;
            double dbP = ySARight - ySACenter;

            strArr[0] = "PASSED";
			strArr[1] = "PASSED";
	
			if (LimitSF.LimitAcpAdjChannelRelState.Value == true)
			{
				double limitRelValue = LimitSF.LimitAcpAdjChannelRel.Value;
                       
                // A side fails unless it is more than the limit below the center. For example,
                // with limit 30, center -10 and right -35, dbP is -25, which is greater than -30,
                // so the upper result is FAILED.
                if (dbP > -limitRelValue)
			{
                    strArr[0] = "FAILED";
				}

                if (dbM > -limitRelValue)
                {
					strArr[1] = "FAILED";
				}
			}

			if (LimitSF.LimitAcpAdjChannelAbsState.Value == true)
			{
				double limitAbsValue = LimitSF.LimitAcpAdjChannelAbs.Value;
                // The absolute check fails a side whose sampled trace level is above the limit
                // value.
                if (limitAbsValue < ySARight)
			{
                    strArr[0] = "FAILED";
				}

                if (limitAbsValue < ySALeft)
                {
					strArr[1] = "FAILED";
				}
			}

            // Index 0 holds the right (upper) channel and index 1 the left (lower) one.
            return strArr[0] + ", " + strArr[1];
        }

        public void LimitAcpAltChannelRelStateCommand(int limitNum, int limitAlt, bool bValue)
        {
            // limitAlt picks the alternate channel, 1-based. limitNum plays no part in the
            // storage.
            LimitSF.LimitAcpAltChannelRelStateArray[limitAlt - 1].Value = bValue;
        }

        public bool LimitAcpAltChannelRelStateQuery(int limitNum, int limitAlt)
        {
            return LimitSF.LimitAcpAltChannelRelStateArray[limitAlt - 1].Value;
        }

        public void LimitAcpAltChannelRelCommand(int limitNum, int limitAlt, double dbVal1, double dbVal2)
        {
            LimitSF.LimitAcpAltChannelRelArray[limitAlt - 1].Value = dbVal1;
        }

        public Keysight.Ccl.Api.UI.ListValue LimitAcpAltChannelRelQuery(int limitNum, int limitAlt)
        {
            // Returns the stored value twice, as the adjacent-channel queries do.
            double[] dArr = new double[2] { LimitSF.LimitAcpAltChannelRelArray[limitAlt - 1].Value, 0 };
            dArr[1] = dArr[0];
            return new Keysight.Ccl.Api.UI.ListValue(dArr);
        }

        public void LimitAcpAltChannelAbsStateCommand(int limitNum, int limitAlt, bool bValue)
        {
            LimitSF.LimitAcpAltChannelAbsStateArray[limitAlt - 1].Value = bValue;
        }

        public bool LimitAcpAltChannelAbsStateQuery(int limitNum, int limitAlt)
        {
            return LimitSF.LimitAcpAltChannelAbsStateArray[limitAlt - 1].Value;
        }

        public void LimitAcpAltChannelAbsCommand(int limitNum, int limitAlt, double dbVal1, double dbVal2)
        {
            LimitSF.LimitAcpAltChannelAbsArray[limitAlt - 1].Value = dbVal1;
        }

        public Keysight.Ccl.Api.UI.ListValue LimitAcpAltChannelAbsQuery(int limitNum, int limitAlt)
        {
            double[] dArr = new double[2] { LimitSF.LimitAcpAltChannelAbsArray[limitAlt - 1].Value, 0 };
            dArr[1] = dArr[0];
            return new Keysight.Ccl.Api.UI.ListValue(dArr);
        }

        /// <summary>
        /// Alternate-channel version of LimitAcpAdjChannelRes, with each limit and state indexed by
        /// limitAlt - 1. The relative and absolute checks work the same way, and the result is
        /// again "upper, lower".
        /// </summary>
        public string LimitAcpAltChannelRes(int limitNum, int limitAlt)
        {
            string[] strArr = new string[2];

            int acpCh = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.FSPAcpAcPairsNumber).Value;

            if (CurMeasIsAcpMcac &&
                CurAcpMcacIsHsp)
            {
                return "FAILED, FAILED";
            }
            else if (acpCh < limitAlt + 1 || LimitSF.LimitAcpState.Value == false)
            {
                return "FAILED, FAILED";
            }

            IDoubleParameterArray dca =
                DataDictionary.SafeGet<IDoubleParameterArray>(FSPNameStrings.SubChVertDLFreqs);

            double startCenterFreq = CenterFrequency.Value;
            double startLowerFreq = 0.0;
            // limitAlt 1 averages entries 4 and 6 for the lower point and 5 and 7 for the upper
            // point. Any other value uses entries 8/10 and 9/11.
            if (limitAlt == 1)
            {
                startLowerFreq = (dca[4].Value + dca[6].Value) / 2.0;
            }
            else
            {
                startLowerFreq = (dca[8].Value + dca[10].Value) / 2.0;
            }

            double startUpperFreq = 0.0;
            if (limitAlt == 1)
            {
                startUpperFreq = (dca[5].Value + dca[7].Value) / 2.0;
            }
            else
            {
                startUpperFreq = (dca[9].Value + dca[11].Value) / 2.0;
            }

            double ySACenter = CalcY(startCenterFreq);
            double ySALower = CalcY(startLowerFreq);
            double ySAUpper = CalcY(startUpperFreq);

            double dbM = ySALower - ySACenter;
            double dbP = ySAUpper - ySACenter;

            strArr[0] = "PASSED";
            strArr[1] = "PASSED";

            // Same rule as the adjacent check: a side fails unless its level is more than the
            // relative limit below the center level.
            if (LimitSF.LimitAcpAltChannelRelStateArray[limitAlt - 1].Value == true)
            {
                double limitRelValue = LimitSF.LimitAcpAltChannelRelArray[limitAlt - 1].Value;

                if (dbP > -limitRelValue)
                {
                    strArr[0] = "FAILED";
                }

                if (dbM > -limitRelValue)
                {
                    strArr[1] = "FAILED";
                }
            }

            if (LimitSF.LimitAcpAltChannelAbsStateArray[limitAlt - 1].Value == true)
            {
                double limitAbsValue = LimitSF.LimitAcpAltChannelAbsArray[limitAlt - 1].Value;
                // The absolute limit fails a side whose sampled trace level exceeds it.
                if (limitAbsValue < ySAUpper)
                {
                    strArr[0] = "FAILED";
                }

                if (limitAbsValue < ySALower)
                {
                    strArr[1] = "FAILED";
                }
            }

            return strArr[0] + ", " + strArr[1];
        }

        /// <summary>
        /// Maps a frequency linearly onto the point index of trace A across the current span and
        /// returns the nearest point. For example, with 1001 points, center 1 GHz and span 10 MHz,
        /// 1.0025 GHz gives start 995 MHz and x = 1000 * 7.5 / 10 = 750. Math.Round rounds halves
        /// to even. A frequency outside the span yields an index outside the array, and indexing
        /// then throws IndexOutOfRangeException.
        /// </summary>
        private double CalcY(double freq)
        {
            // The trace is fetched again on each call, so every sample reads the adapter's current
            // data.
            double[] arrSA = m_traceDataAdapter.GetTraceData(FSPTraceMapping.TraceA);
            double freqStart = CenterFrequency.Value - Span.Value / 2.0;
            double x = (arrSA.Length - 1) * (freq - freqStart) / Span.Value;
            return arrSA[(int)Math.Round(x)];
        }

        public void LimitXCommand(int limitNum, Keysight.Ccl.Api.UI.ListValue lv) 
        {
            // The list is copied into a new ListValue and stored as the control (X) data of slot
            // limitNum - 1.
            double[] xy = (double[])lv.ToArray();
            ((IParameter<Keysight.Ccl.Api.UI.ListValue>)base.LimitFunctionality.ControlLimit[limitNum - 1]).Value = 
                new Keysight.Ccl.Api.UI.ListValue(xy);
        }

        public Keysight.Ccl.Api.UI.ListValue LimitXQuery(int limitNum) 
        {
            double[] xy = (double[])((IParameter<Keysight.Ccl.Api.UI.ListValue>)base.LimitFunctionality.ControlLimit[limitNum - 1]).Value.ToArray();
            // Empty X data is reported as a single NaN rather than as an empty list.
            if (xy.Length == 0)
            {
                return new Keysight.Ccl.Api.UI.ListValue(new Double[1] { Double.NaN });
            }
            return new Keysight.Ccl.Api.UI.ListValue(xy);
        }

        /// <summary>
        /// Change handler for the limit X units. Moving from frequency to time replaces the sweep
        /// versions of the data, shift and offset nodes under CALCulate:LIMit:CONTrol with their
        /// zero-span versions. Any change whose previous value was time puts the sweep versions
        /// back.
        /// </summary>
        public void SwitchLimitXUnit(object sender, EventArgs e)
        {
            if (LimitFunctionality.XUnits.Value == EnumFreqTime.Time &&
                LimitFunctionality.XUnits.PreviousValue == EnumFreqTime.Frequency)
            {
                // The replacement nodes are attached under the CONTrol child of CALCulate:LIMit.
                // The outgoing ones are removed from the tree directly.
                ScpiNode measNode = CurrentSCPITree.FindNode("CALCulate").FindChild("LIMit");
                ScpiNode lscNode = measNode.FindChild("CONTrol");
                CurrentSCPITree.RemoveNode(limitXDataSweep);
                lscNode.AddChild(limitXDataZeroSpan);

                CurrentSCPITree.RemoveNode(limitXShiftSweep);
                lscNode.AddChild(limitXShiftZeroSpan);

                CurrentSCPITree.RemoveNode(limitXOffsetSweep);
                lscNode.AddChild(limitXOffsetZeroSpan);
            }
            else if (LimitFunctionality.XUnits.PreviousValue == EnumFreqTime.Time)
            {
                ScpiNode measNode = CurrentSCPITree.FindNode("CALCulate").FindChild("LIMit");
                ScpiNode lscNode = measNode.FindChild("CONTrol");
                CurrentSCPITree.RemoveNode(limitXDataZeroSpan);
                lscNode.AddChild(limitXDataSweep);

                CurrentSCPITree.RemoveNode(limitXShiftZeroSpan);
                lscNode.AddChild(limitXShiftSweep);

                CurrentSCPITree.RemoveNode(limitXOffsetZeroSpan);
                lscNode.AddChild(limitXOffsetSweep);
            }
        }
        
        /// <summary>
        /// In relative mode, the base X offset is set to the difference between the new value and
        /// the stored control offset. For example, a stored 1 MHz and a new 3 MHz set XOffset to 2
        /// MHz. Both stored values are then set to the new value, and UpdateOffset runs. In
        /// absolute mode, only the shift reference is recorded.
        /// </summary>
        public void OffsetControlCommand(int intSuffix, double dbValue)
        {
            // Offset's set action is changed to related to Control_offset
            if (ControlModeQueryUIAction(intSuffix) == FSPLimitMode.RELative)
            {
                base.LimitFunctionality.XOffset[intSuffix - 1].Value =
                    dbValue - LimitSF.LimitControlOffset[intSuffix - 1].Value;

                LimitSF.LimitControlOffset[intSuffix - 1].Value = dbValue;
                LimitSF.LimitControlShiftRef[intSuffix - 1].Value = dbValue;

                // FSP Ref value need to be updated
                LimitUiFunctionality.UpdateOffset(DataDictionary, intSuffix);
            }
            else
            {
                LimitSF.LimitControlShiftRef[intSuffix - 1].Value = dbValue;
            }
        }

        public double OffsetControlQuery(int intSuffix)
        {
            // Returns the shift reference, which records the last offset written in either mode.
            return LimitSF.LimitControlShiftRef[intSuffix - 1].Value;
        }

        public void ControlModeUIAction(int intSuffix, FSPLimitMode mode)
        {
            IAmplitudeParameter refLevelUI = AmplitudeFunctionality.RefLevelUI;

            // Absolute clears RelativeToCF only if it was set.
            if (mode == FSPLimitMode.ABSolute)
            {
                if (LimitFunctionality.RelativeToCF[intSuffix - 1].Value == true)
                {
                    LimitFunctionality.RelativeToCF[intSuffix - 1].Value = false;
                }
            }
            else // relative
            {
                // Only the change from absolute to relative resets the stored control offset to
                // zero and refreshes the offset. Asking for relative while already relative keeps
                // the existing offset.
                if (LimitFunctionality.RelativeToCF[intSuffix - 1].Value == false)
                {
                    // Absolute->Relative, Set FSP's parameter and value.
                    LimitSF.LimitControlOffset[intSuffix - 1].Value = 0.0;
                    LimitFunctionality.RelativeToCF[intSuffix - 1].Value = true;
                    LimitUiFunctionality.UpdateOffset(DataDictionary, intSuffix);
                }
            }
        }

        public FSPLimitMode ControlModeQueryUIAction(int intSuffix)
        {
            // The mode is derived entirely from the RelativeToCF flag of the slot.
            if (LimitFunctionality.RelativeToCF[intSuffix - 1].Value == true)
            {
                return FSPLimitMode.RELative;
            }
            else
            {
                return FSPLimitMode.ABSolute;
            }
        }

        public void ShiftControlCommand(Int32 intSuffix, Double dbValue)
        {
            // Writes the base X offset directly, without touching the LimitSF control offset or
            // reference, then refreshes through UpdateOffset.
            base.LimitFunctionality.XOffset[intSuffix - 1].Value = dbValue;

            LimitUiFunctionality.UpdateOffset(DataDictionary, intSuffix);
        }

        public void LimitYLowerCommand(int limitNum, Keysight.Ccl.Api.UI.ListValue lv)
        {
            // Lower-limit data is handled entirely by _limitFuncs.
            _limitFuncs.LowerCommand(limitNum, lv);
        }

        public Keysight.Ccl.Api.UI.ListValue LimitYLowerQuery(int limitNum) 
        {
            return _limitFuncs.LowerQuery(limitNum);
        }

        /// <summary>
        /// A slot has a single limit type. Turning lower on makes the slot a displayed lower limit,
        /// replacing any upper setting. Turning it off hides the slot only if it is not currently
        /// an upper limit, so an active upper limit stays visible.
        /// </summary>
        public void LowerStateUIAction(Int32 intSuffix, bool bState)
        {
            if (bState == true)
            {
                base.LimitFunctionality.LimitType[intSuffix - 1].Value = LimitUpperLower.Lower;

                base.LimitFunctionality.LimitDisplay[intSuffix - 1].Value = true;
            }
            else
            {
                LimitUpperLower limitType = base.LimitFunctionality.LimitType[intSuffix - 1].Value;
                if (limitType != LimitUpperLower.Upper)
                {
                    base.LimitFunctionality.LimitDisplay[intSuffix - 1].Value = false;
                }
            }
        }

        public bool LowerStateQueryUIAction(Int32 intSuffix)
        {
            // True only when the slot is displayed and its type is Lower.
            if (base.LimitFunctionality.LimitDisplay[intSuffix - 1].Value == true)
            {
                LimitUpperLower limitType = base.LimitFunctionality.LimitType[intSuffix - 1].Value;
                if (limitType == LimitUpperLower.Lower)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            return false;
        }

        public void LimitYUpperCommand(int limitNum, Keysight.Ccl.Api.UI.ListValue lv)
        {
            _limitFuncs.UpperCommand(limitNum, lv);
        }

        public Keysight.Ccl.Api.UI.ListValue LimitYUpperQuery(int limitNum) 
        {
            return _limitFuncs.UpperQuery(limitNum);
        }

        /// <summary>
        /// Mirror of LowerStateUIAction. Turning upper off leaves a displayed lower limit visible.
        /// </summary>
        public void UpperStateUIAction(Int32 intSuffix, bool bState)
        {
            if (bState == true)
            {
                base.LimitFunctionality.LimitType[intSuffix - 1].Value = LimitUpperLower.Upper;

                base.LimitFunctionality.LimitDisplay[intSuffix - 1].Value = true;
            }
            else
            {
                LimitUpperLower limitType = base.LimitFunctionality.LimitType[intSuffix - 1].Value;
                if (limitType != LimitUpperLower.Lower)
                {
                    base.LimitFunctionality.LimitDisplay[intSuffix - 1].Value = false;
                }
            }
        }

        public bool UpperStateQueryUIAction(Int32 intSuffix)
        {
            // True only when the slot is displayed and its type is Upper.
            if (base.LimitFunctionality.LimitDisplay[intSuffix - 1].Value == true)
            {
                LimitUpperLower limitType = base.LimitFunctionality.LimitType[intSuffix - 1].Value;
                if (limitType == LimitUpperLower.Upper)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            return false;
        }

        /// <summary>
        /// Y-axis counterpart of OffsetControlCommand. In relative mode, YOffset becomes the new
        /// value minus the stored LimitYOffset. For example, 0 stored after switching to relative
        /// and 5 requested gives YOffset 5. Both stored values then take the new value.
        /// </summary>
        public void OffsetCommand(int intSuffix, double dbValue)
        {
            // Offset's set action is changed to related to LimitOffset
            if (YModeQueryUIAction(intSuffix) == FSPLimitMode.RELative)
            {
                base.LimitFunctionality.YOffset[intSuffix - 1].Value =
                    dbValue - LimitSF.LimitYOffset[intSuffix - 1].Value;

                LimitSF.LimitYOffset[intSuffix - 1].Value = dbValue;
                LimitSF.LimitYShiftRef[intSuffix - 1].Value = dbValue;

                // FSP Ref value need to be updated
                LimitUiFunctionality.UpdateOffset(DataDictionary, intSuffix);
            }
            else
            {
                LimitSF.LimitYShiftRef[intSuffix - 1].Value = dbValue;
            }
        }

        public double OffsetQuery(int intSuffix)
        {
            return LimitSF.LimitYShiftRef[intSuffix - 1].Value;
        }

        public void YModeUIAction(int intSuffix, FSPLimitMode mode)
        {
            // Leaving relative mode also turns the limit threshold state off. Nothing changes if
            // the slot is already absolute.
            if (mode == FSPLimitMode.ABSolute)
            {
                if (LimitFunctionality.RelativeToRL[intSuffix - 1].Value == true)
                {
                    LimitFunctionality.RelativeToRL[intSuffix - 1].Value = false;
                    LimitFunctionality.LimitThresholdState[intSuffix - 1].Value = false;
                }
            }
            else // relative
            {
                // On the change from absolute to relative, the flag is set, the stored Y offset is
                // reset to zero and the threshold state is turned on. If the slot is already
                // relative, nothing changes.
                if (LimitFunctionality.RelativeToRL[intSuffix - 1].Value == false)
                {
                    // Absolute->Relative, Set FSP's parameter and value.
                    LimitFunctionality.RelativeToRL[intSuffix - 1].Value = true;

                    LimitSF.LimitYOffset[intSuffix - 1].Value = 0.0;
                    LimitFunctionality.LimitThresholdState[intSuffix - 1].Value = true;
                }
            }
        }

        public FSPLimitMode YModeQueryUIAction(int intSuffix)
        {
            if (LimitFunctionality.RelativeToRL[intSuffix - 1].Value == true)
            {
                return FSPLimitMode.RELative;
            }
            else
            {
                return FSPLimitMode.ABSolute;
            }
        }

        public void ShiftCommand(Int32 intSuffix, Double dbValue)
        {
            // Writes the base Y offset directly, bypassing the LimitSF Y offset and reference,
            // then refreshes through UpdateOffset.
            base.LimitFunctionality.YOffset[intSuffix - 1].Value = dbValue;

            LimitUiFunctionality.UpdateOffset(DataDictionary, intSuffix);
        }

        public double ShiftQuery(Int32 intSuffix)
        {
            // Returns the base Y offset, which both ShiftCommand and a relative-mode OffsetCommand
            // write.
            return base.LimitFunctionality.YOffset[intSuffix - 1].Value;
        }

        public double ShiftControlQuery(Int32 intSuffix)
        {
            // Returns the base X offset, which both ShiftControlCommand and a relative-mode
            // OffsetControlCommand write.
            return base.LimitFunctionality.XOffset[intSuffix - 1].Value;
        }
    }
}
