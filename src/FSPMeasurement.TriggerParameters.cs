/*
 * Configures this measurement's instrument settings by reading and writing named parameters in the
 * shared DataDictionary. TraceIQSetCommand turns on IQ handling and writes the capture settings.
 * It snaps RBW and sample rate upward to table entries through LookNearestData.
 * AddMeasScpi_TRIGger rebinds the trigger-source SCPI path and adds a
 * :TRIGger:SEQuence:LEVel:VIDeo set/query node, whose callbacks are TrgSeqLevVidCommand and
 * TrgSeqLevVidQuery. The ModifyParameters methods write preset defaults and copy each into the
 * current value. ModifyParameters_CALCulate must run before platform changes are tracked, because
 * it subscribes FreqSpecificPars_DefaultValueChanged, which recomputes the frequency and span
 * defaults from the platform's FreqMax.
 */
using System;
using System.Collections;
using System.Linq;

using Agilent.SA.FSP;
using Agilent.SA.Measurements;
using Keysight.SA.Data;
using Agilent.SA.Types;

using Agilent.SA.GPSA;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// This class inherits from the GPSAMeasurement class.  It sets
    /// the FSP settings for this measurement.
    /// </summary>
    public partial class FSPMeasurement : GPSAMeasurement
    {
        /// <summary>設定IQ擷取的RBW、取樣率、觸發來源、觸發斜率、
        /// 預觸發點數及取樣點數
        /// </summary>
        public void TraceIQSetCommand(
                                TraceIQSetFilterType filterType
                                , double dbRbw
                                , double dbSplRate
                                , TriggerSource trgSrc
                                , Slope trgSlope
                                , int intPreTrg
                                , int intSplCnt
                                )
        {
            // IQ handling is switched on before any IQ setting is written, and only when it is
            // off, so an already enabled handler gets no redundant write.
            IBooleanParameter boIQEn = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.UseIQHandler);
            if (boIQEn.Value == false) boIQEn.Value = true;

            // With Immediate triggering there is no trigger event to count back from, so the
            // pretrigger count is forced to 0 and intPreTrg is ignored. For any other source,
            // intPreTrg is used as given.
            IIntParameter iPt = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.IQSetPretriggerSamples);
            if (trgSrc == TriggerSource.Immediate) iPt.Value = 0;
            else iPt.Value = intPreTrg;

            IIntParameter iSp = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.IQSetSampleCount);
            iSp.Value = intSplCnt;
            // The requested RBW is rounded up to the next entry of the IF bandwidth table, or
            // clamped to its ends, before it is written to "Info BW". A value between two entries
            // therefore becomes the larger one.
            dbRbw = LookNearestData(FSP_IFBW_ARRAY, dbRbw);

            IFrequencyParameter boRb = DataDictionary.SafeGet<IFrequencyParameter>("Info BW");
            boRb.Value = dbRbw;

            // sample rate adjustment
            dbSplRate = LookNearestData(FSP_SR_ARRAY, dbSplRate);
            IFrequencyParameter boSr = DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.FspSampleRate);
            boSr.Value = dbSplRate;

            // The source is written before any slope, and the slope first goes to the general
            // "Trigger Slope" parameter.
            IEnumParameter boSc = DataDictionary.SafeGet<IEnumParameter>("TriggerSource");
            boSc.Value = trgSrc;

            IEnumParameter boTs = DataDictionary.SafeGet<IEnumParameter>("Trigger Slope");
            boTs.Value = trgSlope;

            // The same slope is also written to the parameter of the chosen source. For Immediate
            // or any unlisted source, boTs still refers to the general slope, which is simply
            // written again.
            switch (trgSrc)
            {
                case TriggerSource.Video:
                    boTs = DataDictionary.SafeGet<IEnumParameter>("Video Trigger Slope");
                    break;
                case TriggerSource.Line:
                    boTs = DataDictionary.SafeGet<IEnumParameter>("Line Trigger Slope");
                    break;
                case TriggerSource.External1:
                    boTs = DataDictionary.SafeGet<IEnumParameter>("External1 Trigger Slope");
                    break;
                case TriggerSource.External2:
                    boTs = DataDictionary.SafeGet<IEnumParameter>("External2 Trigger Slope");
                    break;
                case TriggerSource.rfBurst:
                    boTs = DataDictionary.SafeGet<IEnumParameter>("RFBurst Trigger Slope");
                    break;
                case TriggerSource.Immediate:
                default:
                    break;
            }
            // The null check skips the write if a slope lookup yields null.
            if (boTs != null)
            {
                boTs.Value = trgSlope;
            }
        }

        /// <summary>
        /// 在數值集合中找出大於或等於搜尋值的最接近數值當調整值
        /// </summary>
        ///
        /// <param name="dbArraySource">
        /// 要查詢的數值集合
        /// </param>
        ///
        /// <param name="dbValue">
        /// 要搜尋的數值
        /// </param>
        private double LookNearestData(double[] dbArraySource, double dbValue)
        {
            // A null or empty table leaves the value unchanged, so the caller writes the requested
            // value as is.
            if (dbArraySource == null)
            {
                return dbValue;
            }
            if (dbArraySource.Length < 1)
            {
                return dbValue;
            }
            // Values at or beyond the table ends are clamped. For a table {1, 2, 5, 10}, 0.5 gives
            // 1 and 20 gives 10.
            if (dbValue <= dbArraySource[0])
            {
                return dbArraySource[0];
            }
            if (dbValue >= dbArraySource[dbArraySource.Length - 1])
            {
                return dbArraySource[dbArraySource.Length - 1];
            }

            // The table is assumed to be ascending. The loop finds the pair with arr[i] < value <=
            // arr[i+1] and returns the upper entry, so the result is the next entry at or above
            // the value, not the closest one. For {1, 2, 5, 10} and 3: at i=0, 3-1>0 but 3-2>0. At
            // i=1, 3-2>0 and 3-5<=0, so it returns 5. An exact match such as 2 returns 2.
            for (int i = 0; i < dbArraySource.Length - 1; i++)
            {
                double dbTest = dbValue - dbArraySource[i];
                double dbTestNext = dbValue - dbArraySource[i + 1];
                if (dbTest > 0 && dbTestNext <= 0)
                {
                    return dbArraySource[i + 1];
                }
            }
            // This is reached only when no pair brackets the value, for example with a NaN input,
            // and the value is then returned unchanged.
            return dbValue;
        }

        public void AddMeasScpi_TRIGger(ScpiTree theTree)
        {
            // The TRIGger node is found or created, so existing children added elsewhere in the
            // tree are kept.
            ScpiNode trgNode = theTree.FindNode("TRIGger");

            if (trgNode == null)
            {
                trgNode = theTree.AddNodeToRoot("TRIGger");
            }

            // update :TRIGger:SEQuence:SOURce
            Agilent.SA.FSP.FSPApplication.DeleteScpiNode(theTree, ":TRIGger[:SEQuence]:SOURce");

            IEnumParameter directiveParam = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.FSPTriggerSource);
            ScpiExtender.SetScpiCommand(directiveParam, ":TRIGger[:SEQuence]:SOURce");
            ScpiExtender.SetScpiQuery(directiveParam, ":TRIGger[:SEQuence]:SOURce");

            // add :TRIGger:SEQuence:LEVel:VIDeo
            FixedUnitDataElement levelElement =
                                   new FixedUnitDataElement(
                                    defaultValue: 50,
                                    unitType: typeof(FSPPctUnitCategory),
                                    accuracy: AccuracyFactory.Fixed(1),
                                    writeOnly: false,
                                    domainLowLimit: new NumericConstraint(0.0),
                                    domainHighLimit: new NumericConstraint(100.0)
                                    );
            ScpiNumericParameter levelParam = new ScpiNumericParameter(levelElement);

            TrgSeqLevVidCommandUIActionDelegate cmdAction = this.TrgSeqLevVidCommand;
            // The command action hands the parsed level to TrgSeqLevVidCommand. The element is
            // passed as the SCPI setting so that its range and units govern the input.
            CommandUIAction commandUIAction = new CommandUIAction(cmdAction: cmdAction, target: null, iScpiSettings: new IScpiSetting[] { levelElement });

            ScpiCommand trgSeqLevVidCmd = new ScpiCommand(new[] { levelParam }, commandUIAction);

            // The query uses its own plain double element as backing data, separate from the
            // command's unit element.
            DoubleDataElement levelQueryElement = new DoubleDataElement(
                defaultValue: 50,
                accuracy: AccuracyFactory.Fixed(1)
            );
            ScpiNumericParameter queryParam = new DecimalNumericParameter(levelQueryElement);

            TrgSeqLevVidQueryUIActionDelegate queryAction = this.TrgSeqLevVidQuery;
            QueryUIAction queryUIAction = new QueryUIAction(cmdAction: queryAction, iScpiSettingBackingData: levelQueryElement, iScpiSettingRange: null);
            // The query takes no input parameters and returns the value from TrgSeqLevVidQuery
            // through queryParam.
            ScpiQuery trgSeqLevVidQuery = new ScpiQuery(null, queryUIAction, new[] { queryParam });

            // SEQuence and LEVel are found or created, so sibling nodes already under them are
            // preserved.
            ScpiNode sequenceNode = trgNode.FindChild("SEQuence");
            if (sequenceNode == null)
            {
                sequenceNode = trgNode.AddChild("SEQuence");
            }
            

            ScpiNode levelNode = sequenceNode.FindChild("LEVel");
            if (levelNode == null)
            {
                levelNode = sequenceNode.AddChild("LEVel");
            }


            // One node carries both the command and the query, giving
            // :TRIGger:SEQuence:LEVel:VIDeo and its ? form.
            ScpiNode videoNode = new ScpiNode("VIDeo", trgSeqLevVidCmd, trgSeqLevVidQuery);
            levelNode.AddChild(videoNode);
        }

        public void TrgSeqLevVidCommand(double dbPct)
        {
            // The percentage from the SCPI command is stored as is. The 0–100 range check is done
            // by the command's data element, not here.
            TriggerSF.TriggerSequenceLevelVideo.Value = dbPct;
        }

        public double TrgSeqLevVidQuery()
        {
            return TriggerSF.TriggerSequenceLevelVideo.Value;
        }

        public void TrgSeqHoldOffCommand(double dbHoldOff)
        {
            // The holdoff parameter is looked up on every call rather than cached. Command and
            // query therefore always act on the current dictionary entry.
            ITimeParameter boTo = DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.FSPTrigSeqHoldOff);
            boTo.Value = dbHoldOff;
        }

        public double TrgSeqHoldOffQuery()
        {
            ITimeParameter boTo = DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.FSPTrigSeqHoldOff);
            return boTo.Value;
        }
        #region ModifyParameters methods
        /// <summary>
        /// Change min and max values and default values for SENSe parameters
        /// </summary>
        public void ModifyParameters_SENSe()
        {
            // REQUIREMENT: Min Gate Length 125 ns
            ITimeParameter boGl = (ITimeParameter)(DataDictionary.SafeGet("GateLength") as ITimeParameter);
            ((INumericParameter<double>)boGl).MaxValue = 100.0;
            ((INumericParameter<double>)boGl).MinValue = 125E-9;
            // Each block below sets DefaultValue and then copies it into Value, so the current
            // state matches the new preset at once. Gate length here is limited to 125 ns through
            // 100 s, and its default sits on the minimum.
            boGl.DefaultValue = 125E-9;
            boGl.Value = boGl.DefaultValue;

            // REQUIREMENT: Gate Holdoff Auto to default to Off
            IBooleanParameter boAs = (IBooleanParameter)(DataDictionary.SafeGet("GateHoldoffAuto") as IBooleanParameter);
            // Gate holdoff auto is off by default, so the manual holdoff set next is in effect.
            boAs.DefaultValue = false;
            boAs.Value = boAs.DefaultValue;

			// REQUIREMENT: Gate Holdoff to default to 0.0
			ITimeParameter boAv = (ITimeParameter)(DataDictionary.SafeGet("GateHoldoff") as ITimeParameter);
			((INumericParameter<double>)boAv).MaxValue = 100.0;
			((INumericParameter<double>)boAv).MinValue = 0.0;
			// Gate holdoff is limited to 0 through 100 s, with a default of 0.
			boAv.DefaultValue = 0.0;
			boAv.Value = boAv.DefaultValue;

            // REQUIREMENT: Average number to default to 1
            IIntParameter iAv = (IIntParameter)(DataDictionary.SafeGet("Average Number") as IIntParameter);
            iAv.DefaultValue = 1;
            iAv.Value = iAv.DefaultValue;

            // REQUIREMENT: Center frequency step to default to 1 MHz
            IFrequencyParameter stepParam = (IFrequencyParameter)(DataDictionary.SafeGet("Center Frequency Step") as IFrequencyParameter);
            stepParam.DefaultValue = 1E6;;
            stepParam.Value = stepParam.DefaultValue;

            // REQUIREMENT: Span/RBW ratio to default to the inverse of the RBW/Span ratio
            IDoubleParameter boWe = DataDictionary.SafeGet(FSPNameStrings.FSPRbwSpanRatio) as IDoubleParameter;
            IDoubleParameter boSr = DataDictionary.SafeGet("Span Rbw Ratio") as IDoubleParameter;
            // The Span/RBW default is the reciprocal of the RBW/Span default. For example, 0.01
            // gives 100. A zero RBW/Span default would give infinity.
            boSr.DefaultValue = 1.0 / boWe.DefaultValue;
            boSr.Value = boSr.DefaultValue;
            // Ratio mode is off by default, so the ratio above is not applied automatically at
            // preset.
            IBooleanParameter boSrm = (IBooleanParameter)base.SpanUI.SpanRbwRatioMode; ;
            boSrm.DefaultValue = false;
            boSrm.Value = boSrm.DefaultValue;

            ITimeParameter boSw = (ITimeParameter)(DataDictionary.SafeGet("Sweep Time") as ITimeParameter);
            // Sweep time defaults to 1 ms.
            boSw.DefaultValue = 1.0e-3;
            boSw.Value = boSw.DefaultValue;

        }

        /// <summary>
        /// Change default values for CALCulate parameters
        /// </summary>
        public void ModifyParameters_CALCulate()
        {
            Hashtable platformInfo = _dataDictionary.SafeGet<Hashtable>("PlatformDatabase");
            // FreqMax is unboxed straight from the platform table. A missing entry or a value not
            // boxed as double throws here.
            double dbFreqMax = (double)platformInfo["FreqMax"];

            IFrequencyParameter freqParam = (IFrequencyParameter)_dataDictionary["Center Frequency"];
            IFrequencyParameter freqParamUI = (IFrequencyParameter)_dataDictionary["Center Frequency UI"];

            // On platforms other than MXE, center is FreqMax/2 and span is FreqMax, covering 0 to
            // FreqMax. For example, 26.5 GHz gives a center of 13.25 GHz and a span of 26.5 GHz.
            if ((CurrentPlatformEnum)((FSPApplication)ParentApplication).ModeSF.CurrentPlatform.Value != CurrentPlatformEnum.MXE)
            {
                // REQUIREMENT: Center frequency initial state to be FreqMax/2
                freqParam.DefaultValue = dbFreqMax / 2.0;
                freqParam.Value = dbFreqMax / 2.0;

                freqParamUI.DefaultValue = dbFreqMax / 2.0;
                freqParamUI.Value = dbFreqMax / 2.0;

                // REQUIREMENT: Span initial state to be FreqMax
                SpanUI.Span.DefaultValue = dbFreqMax;
                SpanUI.Span.Value = dbFreqMax;
            }
            else
            {
                // On MXE, the range is capped at 3.6 GHz and starts at 10 MHz. For example, a
                // FreqMax of 8.4 GHz is used as 3.6 GHz. That gives a center of 10 MHz + 3.59 GHz
                // / 2 = 1.805 GHz and a span of 3.59 GHz, covering 10 MHz to 3.6 GHz.
                double dbUsedFreqMax = dbFreqMax > 3.6E9 ? 3.6E9 : dbFreqMax;

                freqParam.DefaultValue = (10E6 + (dbUsedFreqMax - 10E6) / 2.0);
                freqParam.Value = (10E6 + (dbUsedFreqMax - 10E6) / 2.0);

                freqParamUI.DefaultValue = (10E6 + (dbUsedFreqMax - 10E6) / 2.0);
                freqParamUI.Value = (10E6 + (dbUsedFreqMax - 10E6) / 2.0);

                    SpanUI.Span.DefaultValue = (dbUsedFreqMax - 10E6);
                    SpanUI.Span.Value = (dbUsedFreqMax - 10E6);
            }

            // Have the initial values be used also on platform switch
            freqParam.DefaultValueChanged += FreqSpecificPars_DefaultValueChanged;
            // Center, center UI and span all trigger the same handler. That handler repeats these
            // formulas but updates only the defaults.
            freqParamUI.DefaultValueChanged += FreqSpecificPars_DefaultValueChanged;
            SpanUI.Span.DefaultValueChanged += FreqSpecificPars_DefaultValueChanged;

            // REQUIREMENT: Average initial state to be Off for OFDM demodulation
            AverageState.DefaultValue = false;
            // Averaging is off at preset, with exponential mode and a count of 1.
            AverageState.Value = false;

            // REQUIREMENT: Average mode to default to exponential
            AverageMode.DefaultValue = ExpRepeatParameter.ExpRepeat.EXPonential;
            AverageMode.Value = ExpRepeatParameter.ExpRepeat.EXPonential; 

            // REQUIREMENT: Average number to default to 1
            AverageNumber.DefaultValue = 1;
            AverageNumber.Value = 1;

            // REQUIRMENT: default reference level to be -20 dBm
            base.AmplitudeFunctionality.RefLevelUI.DefaultValue = -20;
            // The reference level defaults to -20, in the parameter's own units.
            base.AmplitudeFunctionality.RefLevelUI.Value = -20;

            // REQUIREMENT: Video Trigger Level to default to -70 dBm for all platform
            IAmplitudeParameter VTriggerLevelUI = base.DataDictionary.SafeGet<IAmplitudeParameter>("Video Trigger Level");
            // The UI and hardware video trigger levels are both set, so they agree at -70.
            VTriggerLevelUI.DefaultValue = -70;
            VTriggerLevelUI.Value = -70;

            IAmplitudeParameter VTriggerLevelHW = base.DataDictionary.SafeGet<IAmplitudeParameter>("Video Trigger Level HW");
            VTriggerLevelHW.DefaultValue = -70;
            VTriggerLevelHW.Value = -70;

            // Only the reference offset limits change here. Its default and value are left as they
            // are.
            IRelativeAmplitudeParameter refOffParam = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("ReferenceLevelOffset");
            // initialize interface limit as FSP definition : -200 ~ 200
            ((INumericParameter<double>)refOffParam).MaxValue = 200.0;
            ((INumericParameter<double>)refOffParam).MinValue = -200.0;

            // REQUIREMENT: Trigger Holdoff to default to 0.0 for all platform
            ITimeParameter triggerHoldoff = base.DataDictionary.SafeGet<ITimeParameter>("Trigger Holdoff");
            triggerHoldoff.DefaultValue = 0;
            triggerHoldoff.Value = 0;
            // The holdoff limits are -0.15 to 0.5 s. The default of 0 lies inside this range.
            triggerHoldoff.MaxValue = 0.5;
            triggerHoldoff.MinValue = -0.15;
            triggerHoldoff.Accuracy = AccuracyFactory.Fixed(9);

            // REQUIREMENT: Trace Threshold Off at Preset, single Trace Formatting
            PeakSearchUI.ThresholdOn.DefaultValue = false;
            PeakSearchUI.ThresholdOn.Value = false;

            // REQUIREMNET: Set Peak Search default to Peak Amplitude
            PeakSearchUI.PeakSearchCriteria.DefaultValue = PeakCriteriaType.Amplitude;
            PeakSearchUI.PeakSearchCriteria.Value = PeakCriteriaType.Amplitude;

            // REQUIREMENT: Set default ref marker to normal
            for (int i = 6; i < 12; i++)
            {
                MarkerUI.RefMarker[i].DefaultValue = 1;
                MarkerUI.RefMarker[i].Value = 1;
            }

            IBooleanParameterArray optLimtLineStatePramArray = DataDictionary.SafeGet<IBooleanParameterArray>("LimitMarginState");
            for (int i = 0; i < optLimtLineStatePramArray.Size; i++)
            {
                // Every limit margin state is turned on. Only Value is written, so preset restores
                // whatever default the array already has.
                optLimtLineStatePramArray[i].Value = true;
            }

            // REQUIREMENT: Set marker count resolution 
            IFrequencyParameterArray MarkerCountResolutionParam = DataDictionary.SafeGet<IFrequencyParameterArray>("MarkerCountResolution");
            for (int i = 0; i < MarkerCountResolutionParam.Size; i++)
            {
                // Every marker count resolution defaults to 1000, in the frequency parameter's
                // units.
                MarkerCountResolutionParam[i].DefaultValue = 1000;
                MarkerCountResolutionParam[i].Value = 1000;
            }

            // REQUIREMENT: Set limit action default values based on asim info
            IEnumParameterArray LimitActionY = LimitFunctionality.AmplitudeInterpolate;
            foreach (IEnumParameter item in LimitActionY)
            {
                // The chained assignment sets DefaultValue to LOG and then Value to that result.
                item.Value = item.DefaultValue = EnumLogLin.LOG;
            }

            IBooleanParameterArray limitThresholdState = base.LimitFunctionality.LimitThresholdState;
            // The threshold states and threshold values both get save/recall type 22. Every
            // threshold state defaults to on.
            limitThresholdState.SaveRecallType = 22;
            foreach (IBooleanParameter limitThresholdStateItem in limitThresholdState)
            {
                limitThresholdStateItem.Value = limitThresholdStateItem.DefaultValue = true;
            }

            IAmplitudeParameterArray limitThreshold = base.LimitFunctionality.LimitThreshold;
            limitThreshold.SaveRecallType =  22;
            IIntParameterArray limitTrace = base.LimitFunctionality.LimitTrace;
            foreach (IIntParameter item in limitTrace)
            {
                // Every limit is tied to trace 1 by default and in its current value.
                item.Value = item.DefaultValue = 1;
            }
        }
        #endregion ModifyParameters methods

        #region Event Handlers
        /// <summary>
        /// Event handler for the Frequency Preset Values and Span Preset Value.
        /// These are changed when the user changes platform from the System Menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FreqSpecificPars_DefaultValueChanged(object sender, EventArgs e)
        {
            // This recomputes only the defaults, with the same formulas as
            // ModifyParameters_CALCulate, so current values are kept while presets follow the
            // platform. Those formulas must be kept in step with the ones in
            // ModifyParameters_CALCulate.
            Hashtable platformInfo = _dataDictionary.SafeGet<Hashtable>("PlatformDatabase");
            double dbFreqMax = (double)platformInfo["FreqMax"];

            IFrequencyParameter freqParam = (IFrequencyParameter)_dataDictionary["Center Frequency"];
            IFrequencyParameter freqParamUI = (IFrequencyParameter)_dataDictionary["Center Frequency UI"];
            if ((CurrentPlatformEnum)((FSPApplication)ParentApplication).ModeSF.CurrentPlatform.Value != CurrentPlatformEnum.MXE)
            {
                freqParam.DefaultValue = dbFreqMax / 2.0;
                freqParamUI.DefaultValue = dbFreqMax / 2.0;
                SpanUI.Span.DefaultValue = dbFreqMax;
            }
            else
            {
                // The MXE cap and the 10 MHz start match the preset branch. A FreqMax at or below
                // 3.6 GHz is used as is.
                double dbUsedFreqMax = dbFreqMax > 3.6E9 ? 3.6E9 : dbFreqMax;

                freqParam.DefaultValue = (10E6 + (dbUsedFreqMax - 10E6) / 2.0);

                freqParamUI.DefaultValue = (10E6 + (dbUsedFreqMax - 10E6) / 2.0);

                SpanUI.Span.DefaultValue = (dbUsedFreqMax - 10E6);
            }

            return;
        }


        #endregion Event Handlers
    }
}
