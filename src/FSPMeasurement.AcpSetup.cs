/*
 * Prepares the ACP engine for a new adjacent-channel power measurement. OnSetupACP first clears
 * the result-ready flags and the averaging state. While holding DataObject.SyncRoot, it copies the
 * current instrument settings into m_acprEngine and then calls m_acprEngine.Setup(). Inside the
 * lock it derives the carrier block edges from CenterFrequency and the summed CarrierSpacing
 * values, builds a list of boundary frequencies across the span, and fills a channel table: one
 * entry per carrier, followed by a lower and an upper entry for each of six offsets. The offset
 * channels are placed from the centres or outer edges of the first and last carriers, according to
 * the single OffsetFreqDefine setting. After Setup the method clears the noise-acquisition
 * request, disables the unseen zero-span trace and turns off amplitude corrections, so these three
 * resets take effect only once Setup has run.
 */
using System;
using System.Collections;

using Agilent.SA.Types;
using Agilent.SA.Measurements.Misc;
using Agilent.SA.GPSA;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public partial class FSPMeasurement : GPSAMeasurement
    {
        #region - ACP setup -
        /// <summary>
        /// Rebuilds the whole engine configuration from the current parameter values on each call.
        /// The channel table and the boundary array are created fresh here, so no entries from an
        /// earlier setup are carried into the new ones.
        /// </summary>
        public void OnSetupACP()
        {
            // initialize flag
            m_acpResultsHolder.IsDataReady = false;
            // Both ready flags are reset together, so neither one carries over as true from the
            // previous setup into the new configuration.
            m_acpResultsHolder.IsEntireDataReady = false;

            // OnSetupACP() is called while the peak power does not exist.
            // Because this value is needed in case noise PSD correction is off,
            // the peak power is once initialized and then updated at data processing.
            m_peakPowerHolder = -999.0;

            
            // initialize for Averaging
            if (m_averagedAbsResults != null)
            {
                // The averaged absolute and relative result holders are reset only when they
                // already exist. A null holder is skipped here; it is not created.
                m_averagedAbsResults.Initialize();
            }
            if (m_averagedRelResults != null)
            {
                // Like the absolute holder above, the relative holder is cleared before any new
                // setting reaches the engine.
                m_averagedRelResults.Initialize();
            }
            
        

            // All parameter reads and engine property writes below happen inside this lock, so
            // code that takes the same SyncRoot cannot interleave with them.
            // SetDisplayLinesDataForACP and m_acprEngine.Setup() are called only after the lock is
            // released.
            lock (DataObject.SyncRoot)
            {

                // Setting up ACP Engine
                m_flagRestarted = true;
                IIntParameter numOfPointsOnTrace = DataDictionary.SafeGet("Sweep Points") as IIntParameter;
                // The setup assistant runs before any parameter is read. Any value it changes is
                // therefore the value copied into the engine below.
                m_setupAssistant.Run();
                // The radio device is fixed to BS. Every per-device array read below (carrier
                // count, reference carrier, power reference mode and value, PSD reference) is read
                // at the BS index.
                RadioDevice radioDevice = RadioDevice.BS;
                int numberOfCarriers = this.m_numberOfCarriers[(int)radioDevice].Value;
                ITimeParameter sweeptime = DataDictionary.SafeGet("Sweep Time") as ITimeParameter;

                // The sweep type is forced to SWP before it is read back. Both the noise bandwidth
                // call just below and the LO mode mapping further down therefore receive SWP as
                // the acquisition technique.
                m_sweepType.Value = AcquisitionTech.SWP;

                // NoiseBandwidth
                m_acprEngine.NoiseBandwidth = GetNoiseBwRatio(
                    (FilterType)m_filterType.Value,
                    m_resBwHW.Value,
                    (AcquisitionTech)m_sweepType.Value);

                // AmplitudeAdjustment
                double extGain = GetExtGainValue();
                // The external gain is passed twice with opposite signs. A gain of 10, for
                // example, gives AmplitudeAdjustment 10 and ExternalAtten -10.
                m_acprEngine.AmplitudeAdjustment = extGain;
                m_acprEngine.ExternalAtten = -extGain;

                // Averaging
                m_acprEngine.AverageNumber = this._averageNumber.Value;
                // Only FINite and INFinite are mapped. Any other repeat value leaves the engine's
                // AverageMode as it already was.
                if (this._averageMode.Value == ExpRepeatParameter.ExpRepeat.FINite)
                {
                    m_acprEngine.AverageMode = Agilent.SA.MAC.Aclr.AverageModeSelection.Finite;
                }
                else if (this._averageMode.Value == ExpRepeatParameter.ExpRepeat.INFinite)
                {
                    m_acprEngine.AverageMode = Agilent.SA.MAC.Aclr.AverageModeSelection.Infinite;
                }

                // Each of the TRACE_NUM_ACP traces gets its own averaging type. Average maps to
                // RMS, Maximum to max hold, Minimum to min hold and Normal to off. Any other trace
                // type leaves that trace's engine entry unchanged.
                for (int count = 0; count < TRACE_NUM_ACP; count++)
                {
                    // Average Type
                    if (this.m_traceTypeArray[count].Value.Equals(TraceType.Average))
                    {
                        this.m_acprEngine.AverageType[count] = Agilent.SA.MAC.Aclr.AverageTypeSelection.Rms;
                    }
                    else if (this.m_traceTypeArray[count].Value.Equals(TraceType.Maximum))
                    {
                        this.m_acprEngine.AverageType[count] = Agilent.SA.MAC.Aclr.AverageTypeSelection.MaxHold;
                    }
                    else if (this.m_traceTypeArray[count].Value.Equals(TraceType.Minimum))
                    {
                        this.m_acprEngine.AverageType[count] = Agilent.SA.MAC.Aclr.AverageTypeSelection.MinHold;
                    }
                    else if (this.m_traceTypeArray[count].Value.Equals(TraceType.Normal))
                    {
                        this.m_acprEngine.AverageType[count] = Agilent.SA.MAC.Aclr.AverageTypeSelection.Off;
                    }

                    // Update
                    IBooleanParameterArray updates = UserTraceUI.TraceUpdates;
                    // TraceUpdates can be null. In that case the engine's per-trace update flags
                    // keep their previous values; otherwise the entry at each index below
                    // TRACE_NUM_ACP is copied.
                    if (updates != null)
                    {
                        m_acprEngine.TraceUpdateOn[count] = updates[count].Value;
                    }
                }

                // Set ACP Setup item on UI
                TriggerUtils.SetMacParameters(m_acprEngine, DataDictionary, m_peakPowerHolder);
                // The trigger parameters set just above received m_peakPowerHolder, which is still
                // -999.0 here because it was reset at the start of this method. The output values
                // are then copied from DataDictionary into the engine.
                InputOutputUtility.SetOutputValues(DataDictionary, m_acprEngine);
                // Set ACP Parameters on UI
                m_acprEngine.ReferenceAutoMode = m_powerReferenceModeArray[(int)radioDevice].Value;
                // Both the auto mode and the power reference value come from the BS slot of their
                // per-device arrays.
                m_acprEngine.PowerReference = m_powerReferenceArray[(int)radioDevice].Value;
                // The PSD reference is passed unchanged when the unit is WHZ. For any other unit,
                // 60 is subtracted: a stored reference of -20 reaches the engine as -80.
                if ((PowerSpectralDensityUnit)this.m_psdUnit.Value == PowerSpectralDensityUnit.WHZ)
                {
                    m_acprEngine.PsdReference = m_psdReferenceArray[(int)radioDevice].Value;
                }
                else
                {
                    m_acprEngine.PsdReference = m_psdReferenceArray[(int)radioDevice].Value - 60;
                }

                // set Parameter from mnemonic
                this.m_acprEngine.MeasurementMethod = (Agilent.SA.MAC.AclrEnum.MeasurementMethod)this.m_measurementMethodSelection.Value;

                // set Phase Noise Optimization
                IIntParameter phaseNoiseOpt = DataDictionary["Phase Noise Opt"] as IIntParameter;
                // Phase noise optimization is applied only when "Phase Noise Opt" exists as an
                // integer parameter. Otherwise the engine's PhaseNoiseOpt and LOMode keep whatever
                // values they held before.
                if (phaseNoiseOpt != null)
                {
                    this.m_acprEngine.PhaseNoiseOpt = phaseNoiseOpt.Value;

                    Agilent.SA.PlatformDatabase.ILoMapping loMapping = (Agilent.SA.PlatformDatabase.ILoMapping)Platform["LOMapping"];
                    // The LO mode is looked up in the platform's LOMapping using the optimization
                    // value, the sweep type (SWP after the assignment above) and the span. NaN and
                    // a default mapping table are passed for the remaining arguments.
                    Agilent.Physics.LOMode checkResult = loMapping.Mapping(phaseNoiseOpt.Value, (Agilent.SA.Types.AcquisitionTech)this.m_sweepType.Value, Span.Value, double.NaN, default(Agilent.SA.Types.PNOMappingTable));
                    // The mapping result is converted to the engine's own enum before assignment.
                    this.m_acprEngine.LOMode = Agilent.SA.MAC.MacEnumConverter.ToMacEnum(checkResult);
                }

                // set ChannelParametersTable
                ArrayList channelParametersTable = new ArrayList();

                // Get Center
                double carrierFreqRange = 0;
                // carrierFreqRange is the sum of the spacings of all configured carriers, which is
                // the total width of the carrier block. It stays 0 when the carrier count is 0.
                for (int count = 0; count < this.m_numberOfCarriers[(int)radioDevice].Value; count++)
                {
                    carrierFreqRange += CarrierSpacing[count].Value;
                }
                // carrierFreqBottom holds the upper edge of the block and carrierFreqTop the lower
                // edge, both centred on CenterFrequency. For example, centre 1000 MHz with two
                // carriers of 5 MHz spacing gives a range of 10, carrierFreqBottom 1005 and
                // carrierFreqTop 995.
                double carrierFreqBottom = CenterFrequency.Value + carrierFreqRange / 2.0;
                double carrierFreqTop = CenterFrequency.Value - carrierFreqRange / 2.0;

                this.m_acprEngine.NoiseCorrection = NoiseCorrection.Value;

                // NoisePowAcqNeeded is handed to the engine here, before Setup. The parameter is
                // cleared only after Setup at the end of the method, so the engine sees a pending
                // request during this setup.
                this.m_acprEngine.NoisePowAcqNeeded = this.m_noisePowAcqNeeded.Value;

                // When NoiseCorrection is on, the engine's NoiseCorrections flag is set false.
                if (NoiseCorrection.Value == true)
                {
                    m_acprEngine.NoiseCorrections = false;
                }
                else
                {
                    // Otherwise the flag is set from the "NoiseCorrections" entry: OFF gives true
                    // and any other value gives false. If the entry is missing or is not an on/off
                    // parameter, the engine flag is left as it was.
                    IOnOffParameter noiseCorrections = DataDictionary["NoiseCorrections"] as IOnOffParameter;

                    if (noiseCorrections != null)
                    {
                        OnOffValue acvalue = noiseCorrections.Value;
                        if (acvalue == OnOffValue.OFF)
                        {
                            m_acprEngine.NoiseCorrections = true;
                        }
                        else
                        {
                            m_acprEngine.NoiseCorrections = false;
                        }
                    }

                }

                // Get Start and Stop frequencies of measurement	
                double measFreqStart = CenterFrequency.Value - Span.Value / 2.0;
                // The measured span runs from centre minus half span to centre plus half span. For
                // example, centre 1000 and span 30 give 985 to 1015.
                double measFreqStop = CenterFrequency.Value + Span.Value / 2.0;
                // The boundary list starts with the span start and ends with the span stop.
                // Between them go the lower block edge (only when it lies above the start) and
                // each carrier's upper edge that lies strictly inside the span.
                ArrayList arrayBReq = new ArrayList();
                arrayBReq.Add(measFreqStart);
                // Only the start side is checked for the lower block edge. A block that begins at
                // or below the span start contributes no entry here.
                if (measFreqStart < carrierFreqTop)
                {
                    arrayBReq.Add(carrierFreqTop);
                }
                // the start point of next gap
                double nextGap = carrierFreqTop;
                // nextGap moves upward from the lower block edge by one carrier spacing per
                // carrier, so each candidate is the upper edge of a carrier. The last candidate
                // equals carrierFreqBottom.
                for (int count = 0; count < this.m_numberOfCarriers[(int)radioDevice].Value; count++)
                {
                    double gap = nextGap + CarrierSpacing[count].Value;
                    // Both comparisons are strict, so an edge that falls exactly on the span start
                    // or stop is not added twice.
                    if (gap > measFreqStart && gap < measFreqStop)
                    {
                        arrayBReq.Add(gap);
                    }
                    nextGap = gap;
                }
                // With the example values the array becomes 985, 995, 1000, 1005, 1015: the span
                // start, the lower block edge, the edge between the two carriers, the upper block
                // edge and the span stop.
                arrayBReq.Add(measFreqStop);

                // The ToArray cast succeeds because every element added is a double. The values
                // are ascending when all spacings are positive and the lower block edge lies below
                // the span stop.
                m_acprEngine.BoundaryFrequencyArray = (double[])arrayBReq.ToArray(typeof(double));
                // Channel Setting For Carrier
                for (int count = 0; count < this.m_numberOfCarriers[(int)radioDevice].Value; count++)
                {
                    // carrierStartFreq is the lower edge of carrier count: the spacings of all
                    // earlier carriers are added to the lower block edge. The centre is that edge
                    // plus half of this carrier's own spacing. With the example, carrier 0 is
                    // centred at 995 + 2.5 = 997.5 and carrier 1 at 1000 + 2.5 = 1002.5.
                    double carrierStartFreq = carrierFreqTop;
                    for (int j = 0; j < count; j++)
                    {
                        carrierStartFreq += CarrierSpacing[j].Value;
                    }

                    // Carrier entries are named Carrier0, Carrier1 and so on, and are enabled.
                    // IsReference compares the 1-based reference carrier setting with count + 1,
                    // so a setting of 1 marks Carrier0. InfoBwMode is on and InfoBW is 0 for every
                    // carrier.
                    Agilent.SA.MAC.AcpChannelParameters acpChannel = new Agilent.SA.MAC.AcpChannelParameters
                    {
                        Name = "Carrier" + count.ToString(),
                        IsEnable = true,
                        IsCarrier = true,
                        CarrierIndex = count,
                        IsReference = this.m_referenceCarrierArray[(int)radioDevice].Value == count + 1 ? true : false,
                        IsCarrierPowerPresent = ((YesNoType)CarrierPwrPresent[count].Value == YesNoType.Yes) ? true : false,
                        CenterFrequency = carrierStartFreq + CarrierSpacing[count].Value / 2,
                        IntegBW = this.CarrierMeasurementNoiseBandwidth[count].Value,
                        InfoBwMode = true,
                        InfoBW = 0,
                        VideoBW = 0,
                    };
                    // For the Spectrum method the video bandwidth is derived from the carrier's
                    // integration bandwidth by CalcVbw_RbwMethod. For any other method it stays 0.
                    if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                    {
                        acpChannel.VideoBW = CalcVbw_RbwMethod(acpChannel.IntegBW);
                    }
                    else
                    {
                        acpChannel.VideoBW = 0;
                    }

                    FilterType acpFilterType = (FilterType)this.m_filterType.Value;
                    // Only Flatten passes through as Flatten. Gaussian and every other filter
                    // value map to the engine's Gaussian filter.
                    switch (acpFilterType)
                    {
                        case FilterType.Gaussian:
                        default:
                            acpChannel.FilterType = Agilent.SA.MAC.AclrEnum.FilterType.Gaussian;
                            break;
                        case FilterType.Flatten:
                            acpChannel.FilterType = Agilent.SA.MAC.AclrEnum.FilterType.Flatten;
                            break;
                    }
                    // The RRC filter is on only when this carrier's method is RRC. The alpha is
                    // copied whatever the method.
                    acpChannel.RrcFilterState = ((CarrierMethod)CarrierMethodSelection[count].Value == CarrierMethod.RRC) ? true : false;
                    acpChannel.RrcFilterAlpha = this.CarrierFilterAlpha[count].Value;

                    // Carrier entries are appended in carrier order before any offset entry. In
                    // the table the offset channels therefore start at the index equal to the
                    // carrier count.
                    channelParametersTable.Add(acpChannel);

                }

                double carrierEndFreq = carrierFreqTop;
                // Limit the ranges to gaps. Adjacent Channel is located inside the gaps of carriers.
                double limitedCarrierStartFreq = carrierFreqBottom - CarrierSpacing[(this.m_numberOfCarriers[(int)radioDevice].Value) - 1].Value / 2.0;
                // limitedCarrierStartFreq (just above) is the centre of the last carrier, and
                // limitedCarrierFreqTop is the centre of the first. In the example they are 1005 -
                // 2.5 = 1002.5 and 995 + 2.5 = 997.5. Upper offsets are measured from the last
                // carrier's centre and lower offsets from the first's. Indexing CarrierSpacing at
                // count - 1 requires at least one carrier.
                double limitedCarrierFreqTop = carrierFreqTop + CarrierSpacing[0].Value / 2.0;
                //--Setting For Offset Params[0]

                Agilent.SA.MAC.AcpChannelParameters parameterA_Lower = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelA_Lower",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };
                // Define Type
                if (this.OffsetFrequencyState[0].Value == true)
                {
                    // An offset's lower channel is enabled only when its OffsetFrequencyState is
                    // on and its side is Both or Neg. Both branches assign IsEnable, so the true
                    // from the initializer never survives.
                    if ((OffsetSideSelection)this.OffsetSide[0].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[0].Value == OffsetSideSelection.Neg)
                    {
                        parameterA_Lower.IsEnable = true;
                    }
                    else
                    {
                        parameterA_Lower.IsEnable = false;
                    }
                }
                else
                {
                    parameterA_Lower.IsEnable = false;
                }
                // OffsetFreqDefine is one setting shared by all six offsets. With first-carrier
                // centre 997.5, spacing 5, offset 5 and integration bandwidth 3.84: OffsetOnly
                // gives 992.5, LstartOffset 990.58 (the channel's near edge sits 5 below the
                // centre), CenterOffset 990 (5 below the block edge 995) and CstartOffset 988.08
                // (near edge 5 below 995). Any other value leaves CenterFrequency as the new
                // object holds it.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterA_Lower.CenterFrequency = limitedCarrierFreqTop - this.OffsetFrequency[0].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterA_Lower.CenterFrequency = limitedCarrierFreqTop - (this.OffsetFrequency[0].Value + this.OffsetIntegrationBandWidth[0].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterA_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - this.OffsetFrequency[0].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterA_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - (this.OffsetFrequency[0].Value + this.OffsetIntegrationBandWidth[0].Value / 2.0);
                        break;
                }
                // The same integration bandwidth used for the LstartOffset and CstartOffset
                // placements becomes the channel's IntegBW. InfoBwMode and InfoBW come from the
                // offset's RBW mode and RBW value.
                parameterA_Lower.IntegBW = this.OffsetIntegrationBandWidth[0].Value;
                parameterA_Lower.InfoBwMode = this.OffsetRbwMode[0].Value;
                parameterA_Lower.InfoBW = this.OffsetRbwHW[0].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // With the Spectrum method the video bandwidth is derived from this offset's
                    // integration bandwidth, as for the carriers.
                    parameterA_Lower.VideoBW = CalcVbw_RbwMethod(parameterA_Lower.IntegBW);
                }
                // DEMOD
                else
                {
                    // Any other method copies the offset's own video bandwidth setting, where the
                    // carrier entries would keep 0.
                    parameterA_Lower.VideoBW = this.OffsetVideoBandwidth[0].Value;
                }

                // FilterType is a direct cast of the stored value to the engine's enum, unlike the
                // carriers, which go through the Gaussian/Flatten switch. OffsetMethod is copied
                // straight into RrcFilterState.
                parameterA_Lower.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[0].Value;
                parameterA_Lower.RrcFilterState = this.OffsetMethod[0].Value;
                parameterA_Lower.RrcFilterAlpha = this.OffsetFilterAlpha[0].Value;
                // A_Lower is appended even when disabled, so the table holds two entries per
                // offset in a fixed order.
                channelParametersTable.Add(parameterA_Lower);

                //--Setting For Offset Params[0]

                Agilent.SA.MAC.AcpChannelParameters parameterA_Upper = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelA_Upper",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };

                // Define Type
                if (this.OffsetFrequencyState[0].Value == true)
                {
                    // The upper channel uses the same state test but accepts Both or Pos. A side
                    // of Neg therefore enables only the lower entry, and Pos only the upper.
                    if ((OffsetSideSelection)this.OffsetSide[0].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[0].Value == OffsetSideSelection.Pos)
                    {
                        parameterA_Upper.IsEnable = true;
                    }
                    else
                    {
                        parameterA_Upper.IsEnable = false;
                    }
                }
                else
                {
                    parameterA_Upper.IsEnable = false;
                }

                // Upper placements mirror the lower ones, starting from the last carrier's centre
                // 1002.5 and the block's upper edge 1005 (last spacing 5). With offset 5 and
                // integration bandwidth 3.84: OffsetOnly gives 1007.5, LstartOffset 1009.42,
                // CenterOffset 1010 and CstartOffset 1011.92.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterA_Upper.CenterFrequency = limitedCarrierStartFreq + this.OffsetFrequency[0].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterA_Upper.CenterFrequency = limitedCarrierStartFreq + (this.OffsetFrequency[0].Value + this.OffsetIntegrationBandWidth[0].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterA_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + this.OffsetFrequency[0].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterA_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + (this.OffsetFrequency[0].Value + this.OffsetIntegrationBandWidth[0].Value / 2.0);
                        break;
                }
                // Bandwidth and RBW settings come from offset index 0, matching A_Lower, so both
                // sides of an offset share one width.
                parameterA_Upper.IntegBW = this.OffsetIntegrationBandWidth[0].Value;
                parameterA_Upper.InfoBwMode = this.OffsetRbwMode[0].Value;
                parameterA_Upper.InfoBW = this.OffsetRbwHW[0].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is derived from the integration
                    // bandwidth.
                    parameterA_Upper.VideoBW = CalcVbw_RbwMethod(parameterA_Upper.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods take offset 0's video bandwidth setting unchanged.
                    parameterA_Upper.VideoBW = this.OffsetVideoBandwidth[0].Value;
                }
                // The filter type, RRC state and alpha repeat the A_Lower values, because both
                // entries read index 0.
                parameterA_Upper.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[0].Value;
                parameterA_Upper.RrcFilterState = this.OffsetMethod[0].Value;
                parameterA_Upper.RrcFilterAlpha = this.OffsetFilterAlpha[0].Value;
                // A_Upper follows A_Lower in the table whether or not either is enabled.
                channelParametersTable.Add(parameterA_Upper);

                //--Setting For Offset Params[1]	

                Agilent.SA.MAC.AcpChannelParameters parameterB_Lower = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelB_Lower",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };

                // Define Type
                if (this.OffsetFrequencyState[1].Value == true)
                {
                    // Offset B reads index 1 of every offset array, using the same state-and-side
                    // enable rule with Neg for the lower side.
                    if ((OffsetSideSelection)this.OffsetSide[1].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[1].Value == OffsetSideSelection.Neg)
                    {
                        parameterB_Lower.IsEnable = true;
                    }
                    else
                    {
                        parameterB_Lower.IsEnable = false;
                    }
                }
                else
                {
                    parameterB_Lower.IsEnable = false;
                }

                // With offset 10 and integration bandwidth 5 around the example carriers:
                // OffsetOnly gives 987.5, LstartOffset 985, CenterOffset 985 and CstartOffset
                // 982.5. LstartOffset and CenterOffset coincide here because half the bandwidth
                // equals half the first carrier's spacing.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterB_Lower.CenterFrequency = limitedCarrierFreqTop - this.OffsetFrequency[1].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterB_Lower.CenterFrequency = limitedCarrierFreqTop - (this.OffsetFrequency[1].Value + this.OffsetIntegrationBandWidth[1].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterB_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - this.OffsetFrequency[1].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterB_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - (this.OffsetFrequency[1].Value + this.OffsetIntegrationBandWidth[1].Value / 2.0);
                        break;
                }
                // Bandwidth, RBW mode and RBW value all come from index 1.
                parameterB_Lower.IntegBW = this.OffsetIntegrationBandWidth[1].Value;
                parameterB_Lower.InfoBwMode = this.OffsetRbwMode[1].Value;
                parameterB_Lower.InfoBW = this.OffsetRbwHW[1].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is computed from this entry's
                    // integration bandwidth.
                    parameterB_Lower.VideoBW = CalcVbw_RbwMethod(parameterB_Lower.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods copy offset 1's video bandwidth.
                    parameterB_Lower.VideoBW = this.OffsetVideoBandwidth[1].Value;
                }

                // Filter fields come straight from index 1, with the same direct enum cast as
                // offset A.
                parameterB_Lower.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[1].Value;
                parameterB_Lower.RrcFilterState = this.OffsetMethod[1].Value;
                parameterB_Lower.RrcFilterAlpha = this.OffsetFilterAlpha[1].Value;
                // B_Lower is added third among the offset entries.
                channelParametersTable.Add(parameterB_Lower);

                //--Setting For Offset Params[1]	

                Agilent.SA.MAC.AcpChannelParameters parameterB_Upper = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelB_Upper",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };
                // Define Type
                if (this.OffsetFrequencyState[1].Value == true)
                {
                    // The upper side of offset B is enabled for Both or Pos when offset 1 is on.
                    if ((OffsetSideSelection)this.OffsetSide[1].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[1].Value == OffsetSideSelection.Pos)
                    {
                        parameterB_Upper.IsEnable = true;
                    }
                    else
                    {
                        parameterB_Upper.IsEnable = false;
                    }
                }
                else
                {
                    parameterB_Upper.IsEnable = false;
                }

                // With offset 10 and integration bandwidth 5 above the example carriers:
                // OffsetOnly gives 1012.5, LstartOffset 1015, CenterOffset 1015 and CstartOffset
                // 1017.5.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterB_Upper.CenterFrequency = limitedCarrierStartFreq + this.OffsetFrequency[1].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterB_Upper.CenterFrequency = limitedCarrierStartFreq + (this.OffsetFrequency[1].Value + this.OffsetIntegrationBandWidth[1].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterB_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + this.OffsetFrequency[1].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterB_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + (this.OffsetFrequency[1].Value + this.OffsetIntegrationBandWidth[1].Value / 2.0);
                        break;
                }
                // As for the lower side, the width and RBW settings are offset 1's.
                parameterB_Upper.IntegBW = this.OffsetIntegrationBandWidth[1].Value;
                parameterB_Upper.InfoBwMode = this.OffsetRbwMode[1].Value;
                parameterB_Upper.InfoBW = this.OffsetRbwHW[1].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is derived by CalcVbw_RbwMethod.
                    parameterB_Upper.VideoBW = CalcVbw_RbwMethod(parameterB_Upper.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods use offset 1's video bandwidth.
                    parameterB_Upper.VideoBW = this.OffsetVideoBandwidth[1].Value;
                }
                // Filter settings for B_Upper match B_Lower, since both read index 1.
                parameterB_Upper.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[1].Value;
                parameterB_Upper.RrcFilterState = this.OffsetMethod[1].Value;
                parameterB_Upper.RrcFilterAlpha = this.OffsetFilterAlpha[1].Value;
                // B_Upper closes the second offset pair.
                channelParametersTable.Add(parameterB_Upper);

                //--Setting For Offset Params[2]

                Agilent.SA.MAC.AcpChannelParameters parameterC_Lower = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelC_Lower",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };
                // Define Type
                if (this.OffsetFrequencyState[2].Value == true)
                {
                    // Offset C reads index 2. The lower entry is enabled for Both or Neg only
                    // while offset 2 is on.
                    if ((OffsetSideSelection)this.OffsetSide[2].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[2].Value == OffsetSideSelection.Neg)
                    {
                        parameterC_Lower.IsEnable = true;
                    }
                    else
                    {
                        parameterC_Lower.IsEnable = false;
                    }
                }
                else
                {
                    parameterC_Lower.IsEnable = false;
                }

                // Same four placements from the first carrier's centre or lower block edge, using
                // offset 2's frequency and integration bandwidth.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterC_Lower.CenterFrequency = limitedCarrierFreqTop - this.OffsetFrequency[2].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterC_Lower.CenterFrequency = limitedCarrierFreqTop - (this.OffsetFrequency[2].Value + this.OffsetIntegrationBandWidth[2].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterC_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - this.OffsetFrequency[2].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterC_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - (this.OffsetFrequency[2].Value + this.OffsetIntegrationBandWidth[2].Value / 2.0);
                        break;
                }
                // Width and RBW settings come from index 2.
                parameterC_Lower.IntegBW = this.OffsetIntegrationBandWidth[2].Value;
                parameterC_Lower.InfoBwMode = this.OffsetRbwMode[2].Value;
                parameterC_Lower.InfoBW = this.OffsetRbwHW[2].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is derived from IntegBW.
                    parameterC_Lower.VideoBW = CalcVbw_RbwMethod(parameterC_Lower.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods copy offset 2's video bandwidth.
                    parameterC_Lower.VideoBW = this.OffsetVideoBandwidth[2].Value;
                }

                // Filter fields come from index 2.
                parameterC_Lower.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[2].Value;
                parameterC_Lower.RrcFilterState = this.OffsetMethod[2].Value;
                parameterC_Lower.RrcFilterAlpha = this.OffsetFilterAlpha[2].Value;
                // C_Lower is added to the table enabled or not.
                channelParametersTable.Add(parameterC_Lower);

                //--Setting For Offset Params[2]	

                Agilent.SA.MAC.AcpChannelParameters parameterC_Upper = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelC_Upper",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };
                // Define Type
                if (this.OffsetFrequencyState[2].Value == true)
                {
                    // The upper entry of offset C is enabled for Both or Pos while offset 2 is on.
                    if ((OffsetSideSelection)this.OffsetSide[2].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[2].Value == OffsetSideSelection.Pos)
                    {
                        parameterC_Upper.IsEnable = true;
                    }
                    else
                    {
                        parameterC_Upper.IsEnable = false;
                    }
                }
                else
                {
                    parameterC_Upper.IsEnable = false;
                }

                // Same four placements from the last carrier's centre or upper block edge, using
                // offset 2's values.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterC_Upper.CenterFrequency = limitedCarrierStartFreq + this.OffsetFrequency[2].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterC_Upper.CenterFrequency = limitedCarrierStartFreq + (this.OffsetFrequency[2].Value + this.OffsetIntegrationBandWidth[2].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterC_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + this.OffsetFrequency[2].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterC_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + (this.OffsetFrequency[2].Value + this.OffsetIntegrationBandWidth[2].Value / 2.0);
                        break;
                }
                // Width and RBW settings from index 2.
                parameterC_Upper.IntegBW = this.OffsetIntegrationBandWidth[2].Value;
                parameterC_Upper.InfoBwMode = this.OffsetRbwMode[2].Value;
                parameterC_Upper.InfoBW = this.OffsetRbwHW[2].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is derived from IntegBW.
                    parameterC_Upper.VideoBW = CalcVbw_RbwMethod(parameterC_Upper.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods copy offset 2's video bandwidth.
                    parameterC_Upper.VideoBW = this.OffsetVideoBandwidth[2].Value;
                }
                // Filter fields from index 2, the same as C_Lower.
                parameterC_Upper.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[2].Value;
                parameterC_Upper.RrcFilterState = this.OffsetMethod[2].Value;
                parameterC_Upper.RrcFilterAlpha = this.OffsetFilterAlpha[2].Value;
                // C_Upper closes the third offset pair.
                channelParametersTable.Add(parameterC_Upper);

                //--Setting For Offset Params[3]

                Agilent.SA.MAC.AcpChannelParameters parameterD_Lower = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelD_Lower",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };
                // Define Type
                if (this.OffsetFrequencyState[3].Value == true)
                {
                    // Offset D reads index 3. The lower entry is enabled for Both or Neg while
                    // offset 3 is on.
                    if ((OffsetSideSelection)this.OffsetSide[3].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[3].Value == OffsetSideSelection.Neg)
                    {
                        parameterD_Lower.IsEnable = true;
                    }
                    else
                    {
                        parameterD_Lower.IsEnable = false;
                    }
                }
                else
                {
                    parameterD_Lower.IsEnable = false;
                }

                // Placements below the carriers use offset 3's frequency and integration
                // bandwidth.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterD_Lower.CenterFrequency = limitedCarrierFreqTop - this.OffsetFrequency[3].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterD_Lower.CenterFrequency = limitedCarrierFreqTop - (this.OffsetFrequency[3].Value + this.OffsetIntegrationBandWidth[3].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterD_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - this.OffsetFrequency[3].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterD_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - (this.OffsetFrequency[3].Value + this.OffsetIntegrationBandWidth[3].Value / 2.0);
                        break;
                }
                // Width and RBW settings from index 3.
                parameterD_Lower.IntegBW = this.OffsetIntegrationBandWidth[3].Value;
                parameterD_Lower.InfoBwMode = this.OffsetRbwMode[3].Value;
                parameterD_Lower.InfoBW = this.OffsetRbwHW[3].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is derived from IntegBW.
                    parameterD_Lower.VideoBW = CalcVbw_RbwMethod(parameterD_Lower.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods copy offset 3's video bandwidth.
                    parameterD_Lower.VideoBW = this.OffsetVideoBandwidth[3].Value;
                }

                // Filter fields from index 3.
                parameterD_Lower.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[3].Value;
                parameterD_Lower.RrcFilterState = this.OffsetMethod[3].Value;
                parameterD_Lower.RrcFilterAlpha = this.OffsetFilterAlpha[3].Value;
                // D_Lower is appended in its fixed position.
                channelParametersTable.Add(parameterD_Lower);

                //--Setting For Offset Params[3]		

                Agilent.SA.MAC.AcpChannelParameters parameterD_Upper = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelD_Upper",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };
                // Define Type
                if (this.OffsetFrequencyState[3].Value == true)
                {
                    // The upper entry of offset D is enabled for Both or Pos while offset 3 is on.
                    if ((OffsetSideSelection)this.OffsetSide[3].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[3].Value == OffsetSideSelection.Pos)
                    {
                        parameterD_Upper.IsEnable = true;
                    }
                    else
                    {
                        parameterD_Upper.IsEnable = false;
                    }
                }
                else
                {
                    parameterD_Upper.IsEnable = false;
                }

                // Placements above the carriers use offset 3's values and the last carrier's
                // spacing.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterD_Upper.CenterFrequency = limitedCarrierStartFreq + this.OffsetFrequency[3].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterD_Upper.CenterFrequency = limitedCarrierStartFreq + (this.OffsetFrequency[3].Value + this.OffsetIntegrationBandWidth[3].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterD_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + this.OffsetFrequency[3].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterD_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + (this.OffsetFrequency[3].Value + this.OffsetIntegrationBandWidth[3].Value / 2.0);
                        break;
                }
                // Width and RBW settings from index 3.
                parameterD_Upper.IntegBW = this.OffsetIntegrationBandWidth[3].Value;
                parameterD_Upper.InfoBwMode = this.OffsetRbwMode[3].Value;
                parameterD_Upper.InfoBW = this.OffsetRbwHW[3].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is derived from IntegBW.
                    parameterD_Upper.VideoBW = CalcVbw_RbwMethod(parameterD_Upper.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods copy offset 3's video bandwidth.
                    parameterD_Upper.VideoBW = this.OffsetVideoBandwidth[3].Value;
                }
                // Filter fields from index 3.
                parameterD_Upper.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[3].Value;
                parameterD_Upper.RrcFilterState = this.OffsetMethod[3].Value;
                parameterD_Upper.RrcFilterAlpha = this.OffsetFilterAlpha[3].Value;
                // D_Upper closes the fourth offset pair.
                channelParametersTable.Add(parameterD_Upper);

                //--Setting For Offset Params[4]
                Agilent.SA.MAC.AcpChannelParameters parameterE_Lower = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelE_Lower",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };


                // Define Type
                if (this.OffsetFrequencyState[4].Value == true)
                {
                    // Offset E reads index 4. The lower entry is enabled for Both or Neg while
                    // offset 4 is on.
                    if ((OffsetSideSelection)this.OffsetSide[4].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[4].Value == OffsetSideSelection.Neg)
                    {
                        parameterE_Lower.IsEnable = true;
                    }
                    else
                    {
                        parameterE_Lower.IsEnable = false;
                    }
                }
                else
                {
                    parameterE_Lower.IsEnable = false;
                }

                // Placements below the carriers use offset 4's frequency and integration
                // bandwidth.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterE_Lower.CenterFrequency = limitedCarrierFreqTop - this.OffsetFrequency[4].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterE_Lower.CenterFrequency = limitedCarrierFreqTop - (this.OffsetFrequency[4].Value + this.OffsetIntegrationBandWidth[4].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterE_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - this.OffsetFrequency[4].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterE_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - (this.OffsetFrequency[4].Value + this.OffsetIntegrationBandWidth[4].Value / 2.0);
                        break;
                }
                // Width and RBW settings from index 4.
                parameterE_Lower.IntegBW = this.OffsetIntegrationBandWidth[4].Value;
                parameterE_Lower.InfoBwMode = this.OffsetRbwMode[4].Value;
                parameterE_Lower.InfoBW = this.OffsetRbwHW[4].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is derived from IntegBW.
                    parameterE_Lower.VideoBW = CalcVbw_RbwMethod(parameterE_Lower.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods copy offset 4's video bandwidth.
                    parameterE_Lower.VideoBW = this.OffsetVideoBandwidth[4].Value;
                }

                // Filter fields from index 4.
                parameterE_Lower.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[4].Value;
                parameterE_Lower.RrcFilterState = this.OffsetMethod[4].Value;
                parameterE_Lower.RrcFilterAlpha = this.OffsetFilterAlpha[4].Value;
                // E_Lower is appended in its fixed position.
                channelParametersTable.Add(parameterE_Lower);

                //--Setting For Offset Params[4]		

                Agilent.SA.MAC.AcpChannelParameters parameterE_Upper = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelE_Upper",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };
                // Define Type
                if (this.OffsetFrequencyState[4].Value == true)
                {
                    // The upper entry of offset E is enabled for Both or Pos while offset 4 is on.
                    if ((OffsetSideSelection)this.OffsetSide[4].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[4].Value == OffsetSideSelection.Pos)
                    {
                        parameterE_Upper.IsEnable = true;
                    }
                    else
                    {
                        parameterE_Upper.IsEnable = false;
                    }
                }
                else
                {
                    parameterE_Upper.IsEnable = false;
                }

                // Placements above the carriers use offset 4's values.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterE_Upper.CenterFrequency = limitedCarrierStartFreq + this.OffsetFrequency[4].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterE_Upper.CenterFrequency = limitedCarrierStartFreq + (this.OffsetFrequency[4].Value + this.OffsetIntegrationBandWidth[4].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterE_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + this.OffsetFrequency[4].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterE_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + (this.OffsetFrequency[4].Value + this.OffsetIntegrationBandWidth[4].Value / 2.0);
                        break;
                }
                // Width and RBW settings from index 4.
                parameterE_Upper.IntegBW = this.OffsetIntegrationBandWidth[4].Value;
                parameterE_Upper.InfoBwMode = this.OffsetRbwMode[4].Value;
                parameterE_Upper.InfoBW = this.OffsetRbwHW[4].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is derived from IntegBW.
                    parameterE_Upper.VideoBW = CalcVbw_RbwMethod(parameterE_Upper.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods copy offset 4's video bandwidth.
                    parameterE_Upper.VideoBW = this.OffsetVideoBandwidth[4].Value;
                }
                // Filter fields from index 4.
                parameterE_Upper.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[4].Value;
                parameterE_Upper.RrcFilterState = this.OffsetMethod[4].Value;
                parameterE_Upper.RrcFilterAlpha = this.OffsetFilterAlpha[4].Value;
                // E_Upper closes the fifth offset pair.
                channelParametersTable.Add(parameterE_Upper);

                //--Setting For Offset Params[5]	
                Agilent.SA.MAC.AcpChannelParameters parameterF_Lower = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelF_Lower",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };

                // Define Type
                if (this.OffsetFrequencyState[5].Value == true)
                {
                    // Offset F reads index 5, the last offset. The lower entry is enabled for Both
                    // or Neg while offset 5 is on.
                    if ((OffsetSideSelection)this.OffsetSide[5].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[5].Value == OffsetSideSelection.Neg)
                    {
                        parameterF_Lower.IsEnable = true;
                    }
                    else
                    {
                        parameterF_Lower.IsEnable = false;
                    }
                }
                else
                {
                    parameterF_Lower.IsEnable = false;
                }


                // Placements below the carriers use offset 5's frequency and integration
                // bandwidth.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterF_Lower.CenterFrequency = limitedCarrierFreqTop - this.OffsetFrequency[5].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterF_Lower.CenterFrequency = limitedCarrierFreqTop - (this.OffsetFrequency[5].Value + this.OffsetIntegrationBandWidth[5].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterF_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - this.OffsetFrequency[5].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterF_Lower.CenterFrequency = limitedCarrierFreqTop - CarrierSpacing[0].Value / 2.0 - (this.OffsetFrequency[5].Value + this.OffsetIntegrationBandWidth[5].Value / 2.0);
                        break;
                }
                // Width and RBW settings from index 5.
                parameterF_Lower.IntegBW = this.OffsetIntegrationBandWidth[5].Value;
                parameterF_Lower.InfoBwMode = this.OffsetRbwMode[5].Value;
                parameterF_Lower.InfoBW = this.OffsetRbwHW[5].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is derived from IntegBW.
                    parameterF_Lower.VideoBW = CalcVbw_RbwMethod(parameterF_Lower.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods copy offset 5's video bandwidth.
                    parameterF_Lower.VideoBW = this.OffsetVideoBandwidth[5].Value;
                }

                // Filter fields from index 5.
                parameterF_Lower.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[5].Value;
                parameterF_Lower.RrcFilterState = this.OffsetMethod[5].Value;
                parameterF_Lower.RrcFilterAlpha = this.OffsetFilterAlpha[5].Value;
                // F_Lower is appended in its fixed position.
                channelParametersTable.Add(parameterF_Lower);

                //--Setting For Offset Params[5]		

                Agilent.SA.MAC.AcpChannelParameters parameterF_Upper = new Agilent.SA.MAC.AcpChannelParameters
                {
                    Name = "ChannelF_Upper",
                    IsEnable = true,
                    IsCarrier = false,
                    IsReference = false,
                    IsCarrierPowerPresent = false,
                };
                // Define Type
                if (this.OffsetFrequencyState[5].Value == true)
                {
                    // The upper entry of offset F is enabled for Both or Pos while offset 5 is on.
                    if ((OffsetSideSelection)this.OffsetSide[5].Value == OffsetSideSelection.Both || (OffsetSideSelection)this.OffsetSide[5].Value == OffsetSideSelection.Pos)
                    {
                        parameterF_Upper.IsEnable = true;
                    }
                    else
                    {
                        parameterF_Upper.IsEnable = false;
                    }
                }
                else
                {
                    parameterF_Upper.IsEnable = false;
                }

                // Placements above the carriers use offset 5's values.
                switch ((OffsetFreqDefineType)this.OffsetFreqDefine.Value)
                {
                    case OffsetFreqDefineType.OffsetOnly:
                        parameterF_Upper.CenterFrequency = limitedCarrierStartFreq + this.OffsetFrequency[5].Value;
                        break;
                    case OffsetFreqDefineType.LstartOffset:
                        parameterF_Upper.CenterFrequency = limitedCarrierStartFreq + (this.OffsetFrequency[5].Value + this.OffsetIntegrationBandWidth[5].Value / 2.0);
                        break;
                    case OffsetFreqDefineType.CenterOffset:
                        parameterF_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + this.OffsetFrequency[5].Value;
                        break;
                    case OffsetFreqDefineType.CstartOffset:
                        parameterF_Upper.CenterFrequency = limitedCarrierStartFreq + CarrierSpacing[this.m_numberOfCarriers[(int)radioDevice].Value - 1].Value / 2.0 + (this.OffsetFrequency[5].Value + this.OffsetIntegrationBandWidth[5].Value / 2.0);
                        break;
                }
                // Width and RBW settings from index 5.
                parameterF_Upper.IntegBW = this.OffsetIntegrationBandWidth[5].Value;
                parameterF_Upper.InfoBwMode = this.OffsetRbwMode[5].Value;
                parameterF_Upper.InfoBW = this.OffsetRbwHW[5].Value;

                // SPECTRUM
                if ((AclrMeasurementMethod)this.m_measurementMethodSelection.Value == AclrMeasurementMethod.Spectrum)
                {
                    // Spectrum method: the video bandwidth is derived from IntegBW.
                    parameterF_Upper.VideoBW = CalcVbw_RbwMethod(parameterF_Upper.IntegBW);
                }
                // DEMOD
                else
                {
                    // Other methods copy offset 5's video bandwidth.
                    parameterF_Upper.VideoBW = this.OffsetVideoBandwidth[5].Value;
                }
                // Filter fields from index 5.
                parameterF_Upper.FilterType = (Agilent.SA.MAC.AclrEnum.FilterType)this.OffsetFilterType[5].Value;
                parameterF_Upper.RrcFilterState = this.OffsetMethod[5].Value;
                parameterF_Upper.RrcFilterAlpha = this.OffsetFilterAlpha[5].Value;
                // F_Upper is the last entry, so the table ends with twelve offset entries after
                // the carriers.
                channelParametersTable.Add(parameterF_Upper);

                // The engine receives the carriers first, then A_Lower, A_Upper and so on through
                // F_Upper. Disabled channels are in the table too, marked only by IsEnable.
                m_acprEngine.ChannelParametersTable = channelParametersTable;

                // When "Electrical Atten State" is true the bypass is turned off, and when it is
                // false the bypass is turned on. Value is read here with no null check, unlike the
                // DataDictionary lookups above.
                if (_dataDictionary.SafeGet<IBooleanParameter>("Electrical Atten State").Value)
                {
                    m_acprEngine.ElectricalAttenuationBypass = false;
                }
                else
                {
                    m_acprEngine.ElectricalAttenuationBypass = true;
                }


            }

            // SendLimitLinesData for ACP
            SetDisplayLinesDataForACP();

            // Setup runs after the lock is released and after the display line data has been sent.
            // It uses every property assigned above, including the NoisePowAcqNeeded value copied
            // before the reset below.
            m_acprEngine.Setup();
                     

            // Added because frequency is changed after noise trace data is obtained at setup.
            this.m_noisePowAcqNeeded.Value = false;

            // These resets come after Setup, so Setup ran with the noise-acquisition request, the
            // unseen-trace setting and AmpcorHandler.ApplyCorrections as they were before. All
            // three are turned off only from here on.
            this.m_zeroSpanTraceHolder.EnableUnseenTrace = false;
            m_acprEngine.AmpcorHandler.ApplyCorrections = false;
        }
        #endregion
    }
}
