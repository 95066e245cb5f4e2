/*
 * Turns the adjacent channel power engine's per-channel results into the measurement's absolute
 * and relative power and PSD arrays, and packages them into carrier and offset result holders with
 * per-offset limit verdicts. OnProcessResultsACP drives the flow under m_lock. It reads the
 * engine, fills fixed-layout result arrays, picks a reference carrier, derives relative values,
 * then calls GetResult and fills m_acpResultsHolder. GetResult aliases the averaged arrays to the
 * current ones, and DoLimitTest reads them. Helpers also choose noise-bandwidth and
 * video-bandwidth factors. Gain-selection change events restart the sweep, and a preset hook
 * relaxes two parameters.
 */
using System;
using System.Collections;
using System.Diagnostics;

using Agilent.SA.Types;
using Agilent.SA.Data;
using Agilent.SA.Measurements.Misc;
using Agilent.SA.MAC;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public partial class FSPMeasurement : GPSAMeasurement
    {
        #region Noise Indepence Member
        /// <summary>
        /// Picks the noise-bandwidth correction factor for the resolution filter. FFT sweeps use
        /// fixed per-filter constants, and analog sweeps look up the current RBW in a per-filter
        /// table. Any other filter type or acquisition technique falls back to
        /// NoiseBW_Factor_Default.
        /// </summary>
        private double GetNoiseBwRatio(FilterType filterType, double rbw, AcquisitionTech sweepType)
        {
            // FFT factors depend only on the window shape, so no RBW lookup is needed on this
            // path.
            if (sweepType == AcquisitionTech.FFT)
            {
                switch (filterType)
                {
                    case FilterType.Gaussian:
                        return FFT_NormFactor_Guassian;                   
                    case FilterType.Flattop:
                        return FFT_NormFactor_Flattop;                    
                    default:
                         return NoiseBW_Factor_Default;                             
                }
            }
             else if (sweepType == AcquisitionTech.Analog)
            {
                // Analog filters vary with bandwidth, so the tables are keyed by RBW value.
                switch (filterType)
                {
                    case FilterType.Gaussian:
                        return GetNoiseBwRatio(m_GaussianNoiseBandwidthTable);
                         
                    case FilterType.Flattop:
                        return GetNoiseBwRatio(m_FlattopNoiseBandwidthTable);
                  
                    default:
                        return NoiseBW_Factor_Default;
                         
                }
            }


               else
            {
                return NoiseBW_Factor_Default;
            }
           
        }

        /// <summary>
        /// Looks up the ratio for the current hardware RBW (m_resBwHW.Value). An RBW missing from
        /// the table gives the default factor instead of throwing. The lookup needs the stored key
        /// and m_resBwHW.Value to be equal boxed values for Contains to match.
        /// </summary>
        private double GetNoiseBwRatio(Hashtable noiseBwTable)
        {
            // Contains checks first, because indexing a Hashtable with a missing key returns null
            // and the double cast would then fail.
            if (noiseBwTable.Contains(m_resBwHW.Value))
            {
                return (double)noiseBwTable[m_resBwHW.Value];
            }
            else
            {
                return NoiseBW_Factor_Default;
            }
        }


        /// <summary>
        /// Derives the VBW from the integration bandwidth and the active detector. The code uses
        /// factor 1 for the normal detector, 10 for average, and 0.1 for every other detector.
        /// </summary>
        private double CalcVbw_RbwMethod(double integBw)
        {
            //Enhacment #263458-Noise maker speed up
            // With the proper frequency span there is no need to vbw = 10*rbw
            // so this code modification, more reasonable logic, improves sweep time.
            double vbwFactor = 1;
            // Example: with integBw = 1 MHz, the normal detector gives 1 MHz, average gives 10 MHz
            // (later raised to 50 MHz), and any other detector gives 100 kHz.
            if ((Detector)m_detectorMode.Value == Detector.NORMal)
                vbwFactor = 1.0;
            else if ((Detector)m_detectorMode.Value == Detector.AVERage)
                vbwFactor = 10.0;
            else
                vbwFactor = 0.1;

            // Only the average detector can reach the cap below, since it is the only factor of 10
            // or more. Its threshold of 3 MHz VBW corresponds to an integration bandwidth above
            // 300 kHz. For example, 200 kHz × 10 = 2 MHz stays unchanged.
            double calcVbw = integBw * vbwFactor;
            
            // Enhacement for fix our rule of vbw = 10*rbw to keep the high fidelity
            // and keep the short sweep time for normal speed, except for narrow rbw case(integBw <= 3MHz)
            if(calcVbw > 3e6 && vbwFactor >= 10.0)
                calcVbw = 50e6;

            return calcVbw;
        }

        #endregion
   

        #region ExtGain


        /// <summary>
        /// Subscribes the three gain-source parameters so a value change restarts the measurement.
        /// Nothing is wired when the selection parameter is absent, because each handler reads it.
        /// Each source is also skipped individually when null.
        /// </summary>
        private void InitializeExtGainEvents()
        {
            if (m_extGainValueSelection != null) 
            {
                if (m_extGainPreamp != null)
                {
                    m_extGainPreamp.ValueChanged += new System.EventHandler(this.ExtGainPreamp_ValueChanged);
                }
                if (m_extGainMS != null)
                {
                    m_extGainMS.ValueChanged += new System.EventHandler(this.ExtGainMs_ValueChanged);
                }
                if (m_extGainBTS != null)
                {
                    m_extGainBTS.ValueChanged += new System.EventHandler(this.ExtGainBts_ValueChanged);
                }
            }
        }

        /// <summary>
        /// Each handler restarts only when the changed gain belongs to the currently selected
        /// source. Edits to inactive sources do not abort a running sweep.
        /// </summary>
        void ExtGainPreamp_ValueChanged(object sender, System.EventArgs e)
        {
            if ((ExtGain)m_extGainValueSelection.Value == ExtGain.Preamp)
            {
                AbortAndRestart();
            }
        }

        void ExtGainMs_ValueChanged(object sender, System.EventArgs e)
        {
            if ((ExtGain)m_extGainValueSelection.Value == ExtGain.Ms)
            {
                AbortAndRestart();
            }
        }

        void ExtGainBts_ValueChanged(object sender, System.EventArgs e)
        {
            if ((ExtGain)m_extGainValueSelection.Value == ExtGain.Bts)
            {
                AbortAndRestart();
            }
        }
        #endregion



        #region ACPR Methods

        /// <summary>
        /// Shows the unseen trace only when the engine produced a non-empty sync trace. A null or
        /// zero-length array hides it.
        /// </summary>
        private void OnPreExecuteCompletedACP(object sender, EventArgs e)
        {
            if (this.m_acprEngine.SyncTrace == null || this.m_acprEngine.SyncTrace.Length == 0)
            {
                this.m_zeroSpanTraceHolder.EnableUnseenTrace = false;
            }
            else
            {
                this.m_zeroSpanTraceHolder.EnableUnseenTrace = true;
            }
        }

        /// <summary>
        /// Copies the engine's point count into both the total and valid point counts, so the
        /// zero-span trace is treated as fully valid after a completed zero-span pass.
        /// </summary>
        private void OnZeroSpanCompletedACP(object source, EventArgs args)
        {
            m_zeroSpanTraceHolder.DataAmount = m_acprEngine.DataAmount;
            m_zeroSpanTraceHolder.NumberOfValidPoints = m_acprEngine.DataAmount;
            m_zeroSpanTraceHolder.SweepTime = m_acprEngine.ZeroSpanSweepTime;
        }

        /// <summary>
        /// Builds all ACP results for one finished acquisition. The steps depend on each other. The
        /// arrays are filled from the engine, PSD units are adjusted, the reference carrier is
        /// chosen, and relative values are derived. GetResult then aliases the averaged arrays
        /// before the holders are built, and the holders are marked ready last.
        /// </summary>
        protected void OnProcessResultsACP()
        {
            // Runs the whole update under m_lock, so readers sharing that lock never see
            // half-filled arrays or holders.
            lock (m_lock)
            {
                // Results are always indexed with the BTS slot of the per-device parameter arrays.
                RadioDevice rd = RadioDevice.BTS;
                int numCarriers = m_numberOfCarriers[(int)rd].Value;

                m_currentTotalCarrierPower = m_acprEngine.TotalCarrierPower;
                m_currentReferencePower = m_acprEngine.ReferenceCarrierPower;

                m_totalCarrierPsd = m_acprEngine.TotalCarrierPSD;
                m_referenceCarrierPsd = m_acprEngine.ReferenceCarrierPSD;
                // In power-reference mode, the stored reference power and PSD follow the engine's
                // reference carrier on every sweep.
                if (m_powerReferenceModeArray[(int)rd].Value)
                {
                    m_powerReferenceArray[(int)rd].Value = m_acprEngine.ReferenceCarrierPower; 
                    m_psdReferenceArray[(int)rd].Value = m_acprEngine.ReferenceCarrierPSD;
                }

                // Layout: indices 0..5 hold the lower offsets F..A, indices 6..5+n hold the
                // carriers, and indices 6+n..11+n hold the upper offsets A..F. For example, with n
                // = 2 the length is 14: carriers sit at 6 and 7, upper A at 8, and upper F at 13.
                int resultArrayLength = 12 + numCarriers;
                m_absPowerResults = new double[resultArrayLength];
                m_relPowerResults = new double[resultArrayLength];
                m_absPsdResults = new double[resultArrayLength];
                m_relPsdResults = new double[resultArrayLength];

                // -999 marks a slot with no result. Later steps test for it to skip the unit shift
                // and the relative math.
                for (int i = 0; i < resultArrayLength; ++i )
                {
                    m_absPowerResults[i] = -999.0;
                    m_relPowerResults[i] = -999.0;
                    m_absPsdResults[i] = -999.0;
                    m_relPsdResults[i] = -999.0;
                }

                // Carriers are matched by name "Carrier0", "Carrier1", and so on. The first
                // matching entry wins, and a carrier missing from the table keeps -999.
                ArrayList channelsResultsTable = m_acprEngine.ChannelResultsTable;
                for (int j = 0; j < numCarriers; ++j)
                {
                    for (int i = 0; i < channelsResultsTable.Count; ++i)
                    {
                        AcpChannelResults acpResults = (AcpChannelResults)channelsResultsTable[i];
                        if (acpResults.Name == ("Carrier" + j.ToString()))
                        {
                            m_absPowerResults[6 + j] = acpResults.AbsolutePower;
                            m_relPowerResults[6 + j] = acpResults.RelativePower;
                            m_absPsdResults[6 + j] = acpResults.AbsolutePsd;
                            m_relPsdResults[6 + j] = acpResults.RelativePsd;
                            break;
                        }
                    }
                }

                // Maps each named offset channel into its fixed slot. Lower slots count down from
                // A at 5, and upper slots count up from A at 6+n. Names that match no case are
                // ignored.
                for (int i = 0; i < channelsResultsTable.Count; ++i)
                {
                    AcpChannelResults acpResults = (AcpChannelResults)channelsResultsTable[i];
                    switch (acpResults.Name)
                    {
                        case "ChannelF_Lower":
                            {
                                m_absPowerResults[0] = acpResults.AbsolutePower;
                                m_relPowerResults[0] = acpResults.RelativePower;
                                m_absPsdResults[0] = acpResults.AbsolutePsd;
                                m_relPsdResults[0] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelE_Lower":
                            {
                                m_absPowerResults[1] = acpResults.AbsolutePower;
                                m_relPowerResults[1] = acpResults.RelativePower;
                                m_absPsdResults[1] = acpResults.AbsolutePsd;
                                m_relPsdResults[1] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelD_Lower":
                            {
                                m_absPowerResults[2] = acpResults.AbsolutePower;
                                m_relPowerResults[2] = acpResults.RelativePower;
                                m_absPsdResults[2] = acpResults.AbsolutePsd;
                                m_relPsdResults[2] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelC_Lower":
                            {
                                m_absPowerResults[3] = acpResults.AbsolutePower;
                                m_relPowerResults[3] = acpResults.RelativePower;
                                m_absPsdResults[3] = acpResults.AbsolutePsd;
                                m_relPsdResults[3] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelB_Lower":
                            {
                                m_absPowerResults[4] = acpResults.AbsolutePower;
                                m_relPowerResults[4] = acpResults.RelativePower;
                                m_absPsdResults[4] = acpResults.AbsolutePsd;
                                m_relPsdResults[4] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelA_Lower":
                            {
                                m_absPowerResults[5] = acpResults.AbsolutePower;
                                m_relPowerResults[5] = acpResults.RelativePower;
                                m_absPsdResults[5] = acpResults.AbsolutePsd;
                                m_relPsdResults[5] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelA_Upper":
                            {
                                m_absPowerResults[6 + numCarriers] = acpResults.AbsolutePower;
                                m_relPowerResults[6 + numCarriers] = acpResults.RelativePower;
                                m_absPsdResults[6 + numCarriers] = acpResults.AbsolutePsd;
                                m_relPsdResults[6 + numCarriers] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelB_Upper":
                            {
                                m_absPowerResults[7 + numCarriers] = acpResults.AbsolutePower;
                                m_relPowerResults[7 + numCarriers] = acpResults.RelativePower;
                                m_absPsdResults[7 + numCarriers] = acpResults.AbsolutePsd;
                                m_relPsdResults[7 + numCarriers] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelC_Upper":
                            {
                                m_absPowerResults[8 + numCarriers] = acpResults.AbsolutePower;
                                m_relPowerResults[8 + numCarriers] = acpResults.RelativePower;
                                m_absPsdResults[8 + numCarriers] = acpResults.AbsolutePsd;
                                m_relPsdResults[8 + numCarriers] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelD_Upper":
                            {
                                m_absPowerResults[9 + numCarriers] = acpResults.AbsolutePower;
                                m_relPowerResults[9 + numCarriers] = acpResults.RelativePower;
                                m_absPsdResults[9 + numCarriers] = acpResults.AbsolutePsd;
                                m_relPsdResults[9 + numCarriers] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelE_Upper":
                            {
                                m_absPowerResults[10 + numCarriers] = acpResults.AbsolutePower;
                                m_relPowerResults[10 + numCarriers] = acpResults.RelativePower;
                                m_absPsdResults[10 + numCarriers] = acpResults.AbsolutePsd;
                                m_relPsdResults[10 + numCarriers] = acpResults.RelativePsd;
                                break;
                            }
                        case "ChannelF_Upper":
                            {
                                m_absPowerResults[11 + numCarriers] = acpResults.AbsolutePower;
                                m_relPowerResults[11 + numCarriers] = acpResults.RelativePower;
                                m_absPsdResults[11 + numCarriers] = acpResults.AbsolutePsd;
                                m_relPsdResults[11 + numCarriers] = acpResults.RelativePsd;
                                break;
                            }
                        default:
                            break;

                    }
                }

                // For this PSD unit, every PSD value is shifted by +60 dB. This includes the
                // totals, the reference PSD stored above, and only real entries: the > -900 test
                // leaves the -999 markers intact.
                if ((PowerSpectralDensityUnit)m_psdUnit.Value == PowerSpectralDensityUnit.WatthzAdB)
                {
                    if (m_powerReferenceModeArray[(int)rd].Value)
                    {
                        m_psdReferenceArray[(int)rd].Value = m_psdReferenceArray[(int)rd].Value + 60.0;
                    }

                    m_totalCarrierPsd += 60.0;
                    m_referenceCarrierPsd += 60.0;

                    // Relative PSDs are not shifted here. They are recomputed below as differences
                    // of the shifted absolute PSDs, so the offset cancels.
                    for (int i = 0; i < m_absPsdResults.Length; ++i)
                    {
                        if (m_absPsdResults[i] > -900.0)
                        {
                            m_absPsdResults[i] += 60.0;
                        }
                    }
                }

                // SafeGet is used for the auto-reference mode. Its value is read only inside the
                // branch below and in the lower/upper check further down.
                IEnumParameter acpRefAutoParam = this.DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.FSPAcpRefTxCHannelAuto);
                // Auto-selects the reference carrier only once after the carrier count changes,
                // and only with the reference mode enabled. The flag is cleared at the end, so
                // later sweeps keep the chosen carrier.
                if (m_numOfCarriersChangedFlag.Value && m_referenceCarrierModeArray[(int)rd].Value)
                {
                    double maxPower = -999.0;
                    double minPower = 999.0;
                    int index = 0;
                    AcpRefTxCHannelAutoEnum refAutoType = (AcpRefTxCHannelAutoEnum)acpRefAutoParam.Value;

                    // MAXimum and MINimum scan the carrier slots by absolute power, and ties keep
                    // the earliest carrier. Example: powers -10, -5 and -8 dBm give index 1 for
                    // MAXimum and index 0 for MINimum. Missing carriers stay at -999 and can win
                    // under MINimum.
                    switch (refAutoType)
                    {
                        case AcpRefTxCHannelAutoEnum.MAXimum:
                            for (int i = 0; i < m_numberOfCarriers[(int)rd].Value; ++i)
                            {
                                // Stops the scan before it could leave the carrier block. With
                                // length 12 + n, this ends at i = n.
                                if (i + 12 >= m_absPowerResults.Length)
                                {
                                    break;
                                }
                                if (m_absPowerResults[6 + i] > maxPower)
                                {
                                    maxPower = m_absPowerResults[6 + i];
                                    index = i;
                                }
                            }
                            break;
                        case AcpRefTxCHannelAutoEnum.MINimum:
                            for (int i = 0; i < m_numberOfCarriers[(int)rd].Value; ++i)
                            {
                                if (i + 12 >= m_absPowerResults.Length)
                                {
                                    break;
                                }
                                if (m_absPowerResults[6 + i] < minPower)
                                {
                                    minPower = m_absPowerResults[6 + i];
                                    index = i;
                                }
                            }
                            break;
                        // LHIGhest always references the first carrier. The upper-side correction
                        // further down then relates the upper offsets to the last carrier.
                        case AcpRefTxCHannelAutoEnum.LHIGhest:
                            index = 0;
                            break;
                    }

                    // The reference carrier is stored 1-based, so index 1 becomes carrier 2. Enum
                    // values not handled above keep index 0, which means carrier 1.
                    m_referenceCarrierArray[(int)rd].Value = index + 1;
                    m_referenceCarrierModeArray[(int)rd].Value = true;
                    m_numOfCarriersChangedFlag.Value = false;
                }

                // Recomputes the relative values and replaces those the engine supplied. Each one
                // is an absolute value minus the reference carrier's. Because the setting is
                // 1-based, slot 5 + k is carrier k. For example, reference carrier 2 reads slot 7,
                // and a slot at -20 dBm against a carrier at -5 dBm gives -15 dB.
                for (int i = 0; i < resultArrayLength; ++i )
                {
                    if (m_absPowerResults[i] != -999.0)
                    {
                        // The reference slot itself becomes 0 dB. A missing reference carrier
                        // (-999) would produce large positive values.
                        m_relPowerResults[i] = m_absPowerResults[i] - 
                            m_absPowerResults[5+m_referenceCarrierArray[(int)rd].Value];
                        m_relPsdResults[i] = m_absPsdResults[i] -
                            m_absPsdResults[5+m_referenceCarrierArray[(int)rd].Value];
                    }
                    else
                    {
                        m_relPowerResults[i] = -999.0;
                        m_absPsdResults[i] = -999.0;
                        m_relPsdResults[i] = -999.0;
                    }
                }

                double ref_t_l_power = 0.0;
                double ref_t_l_psd = 0.0;
                // With lowest/highest referencing, the upper offsets are shifted by the power step
                // from the first carrier to the last. If the reference is carrier 1, upper = abs −
                // first − (last − first) = abs − last.
                if ((AcpRefTxCHannelAutoEnum)acpRefAutoParam.Value == AcpRefTxCHannelAutoEnum.LHIGhest
                    && m_referenceCarrierModeArray[(int)rd].Value)
                {
                    if (m_absPowerResults[6] != -999.0 && 
                        m_absPowerResults[6+numCarriers-1] != -999.0)
                    {
                        // Example: first carrier -10 dBm and last -4 dBm give a 6 dB step, so an
                        // upper offset at -40 dBm reads -30 dB before the shift and -36 dB after
                        // it. With a missing end carrier the step stays 0.
                        ref_t_l_power = m_absPowerResults[6+numCarriers-1] - m_absPowerResults[6];
                        ref_t_l_psd = m_absPsdResults[6+numCarriers-1] - m_absPsdResults[6];
                    }
    
                    // Only the upper-offset slots 6+n..11+n are adjusted, so the lower offsets
                    // stay relative to the reference carrier.
                    for (int i = 6+numCarriers; i < resultArrayLength; ++i)
                    {
                        if (m_relPowerResults[i] != -999.0)
                        {
                            m_relPowerResults[i] = m_relPowerResults[i] - ref_t_l_power;
                            m_relPsdResults[i] = m_relPsdResults[i] - ref_t_l_psd;
                        }
                        else
                        {
                            m_relPowerResults[i] = -999.0;
                            m_absPsdResults[i] = -999.0;
                            m_relPsdResults[i] = -999.0;
                        }
                    }
                }

                // Clears the restart flag once a full result set has been processed.
                m_flagRestarted = false;

                // For an RF-burst-relative trigger, the spectrum peak sets the trigger threshold
                // for following sweeps. The scan assumes a non-empty SpectrumTrace, since element
                // 0 is read before the loop.
                if (TriggerUtils.IsRfBurstRel(DataDictionary))
                {
                    // get peak power
                    m_peakPowerHolder = m_acprEngine.SpectrumTrace[0];

                    // The linear scan keeps the largest trace value, which is then passed to
                    // AdjustRfBurstRel.
                    for (int i = 1; i < m_acprEngine.SpectrumTrace.Length; i++)
                    {
                        if (m_peakPowerHolder < m_acprEngine.SpectrumTrace[i])
                        {
                            m_peakPowerHolder =
                                m_acprEngine.SpectrumTrace[i];
                        }
                    }

                    // adjust Threshold value
                    TriggerUtils.AdjustRfBurstRel(m_acprEngine, DataDictionary, m_peakPowerHolder);
                }


                // Must run before the holders are filled, because they read m_averagedAbsResults
                // and m_averagedRelResults, which GetResult sets.
                GetResult();

                double carrierSpacing = 0;
                for (int i = 0; i < m_numberOfCarriers[(int)rd].Value; ++i)
                {
                    carrierSpacing += CarrierSpacing[i].Value;
                }
                double carrierStart = CenterFrequency.Value + carrierSpacing / 2;
                double carrierStop = CenterFrequency.Value - carrierSpacing / 2;
                double lastCarrierCFMax = carrierStart - CarrierSpacing[m_numberOfCarriers[(int)rd].Value - 1].Value / 2;
                double firstCarrierCFMin = carrierStop + CarrierSpacing[0].Value / 2;

                /////acprResultsHolder
                if (m_acpResultsHolder.AllPowerResults == null || m_acpResultsHolder.AllPowerResults.Length != m_averagedAbsResults.Length)
                    m_acpResultsHolder.AllPowerResults = new double[m_averagedAbsResults.Length];
                // The holder's array is reallocated only when the length changes and is then
                // copied into. The holder therefore keeps its own values, which are not touched
                // when the next sweep allocates new result arrays.
                Array.Copy(m_averagedAbsResults, m_acpResultsHolder.AllPowerResults, m_averagedAbsResults.Length);

                //carrier result holder
                CarrierResultsHolder[] carrierResults = new CarrierResultsHolder[numCarriers];

                // One holder per carrier. Carrier i reads slot i + 6 of the layout above.
                for (int i = 0; i < carrierResults.Length; i++)
                {
                    carrierResults[i] = new CarrierResultsHolder();
                    carrierResults[i].IntegBW = CarrierMeasurementNoiseBandwidth[i].Value;

                    // Carriers whose power-present setting is No report absolute dBm. All others
                    // report dBc relative to the reference carrier.
                    if ((int)CarrierPwrPresent[i].Value == (int)YesNoType.No)
                    {
                        carrierResults[i].ResultPower = m_averagedAbsResults[i + 6];
                        carrierResults[i].ResultUnit = "dBm";
                    }
                    else
                    {
                        carrierResults[i].ResultPower = m_relPowerResults[i + 6];
                        carrierResults[i].ResultUnit = "dBc";
                    }
                    // Filter shows ON only for the RRC carrier method.
                    if ((CarrierMethod)CarrierMethodSelection[i].Value == CarrierMethod.RRC)
                    {
                        carrierResults[i].Filter = "ON";
                    }
                    else
                    {
                        carrierResults[i].Filter = "OFF";
                    }
                }
                this.m_acpResultsHolder.CarrierResults = carrierResults;

                //offset result holder
                int numOffsets = 0;
                // Counting the enabled offsets sizes the array exactly. Entries are packed, so if
                // offset B is off, offset C lands at position 1.
                numOffsets += OffsetFrequencyState[0].Value ? 1 : 0; 
                numOffsets += OffsetFrequencyState[1].Value ? 1 : 0;
                numOffsets += OffsetFrequencyState[2].Value ? 1 : 0;
                numOffsets += OffsetFrequencyState[3].Value ? 1 : 0;
                numOffsets += OffsetFrequencyState[4].Value ? 1 : 0;
                numOffsets += OffsetFrequencyState[5].Value ? 1 : 0;
                
                OffsetResultsHolder[] offsetResults = new OffsetResultsHolder[numOffsets];

                // Position of the next packed entry. It advances only inside an enabled offset
                // block.
                int offsetResultsIndex = 0;
                // Starts as pass. Any failing side of any enabled offset sets it to false, and it
                // never goes back to true.
                bool limitTestResult = true;

                // Offset i (A=0 … F=5) pairs lower slot 5−i with upper slot 6+n+i. Offset A
                // therefore uses 5 and 6+n, and F uses 0 and 11+n.
                if (OffsetFrequencyState[0].Value)
                {
                    offsetResults[offsetResultsIndex] = new OffsetResultsHolder();
                    offsetResults[offsetResultsIndex].OffsetFrequency = OffsetFrequency[0].Value;
                    offsetResults[offsetResultsIndex].IntegBw = OffsetIntegrationBandWidth[0].Value;
                    // DBc and DBm come from the averaged power arrays, while DB and PSD come from
                    // the relative and absolute PSD arrays.
                    offsetResults[offsetResultsIndex].LowerDBc = m_averagedRelResults[5];
                    offsetResults[offsetResultsIndex].LowerDBm = m_averagedAbsResults[5];
                    offsetResults[offsetResultsIndex].LowerDB = m_relPsdResults[5];
                    offsetResults[offsetResultsIndex].LowerPSD = m_absPsdResults[5];
                    offsetResults[offsetResultsIndex].UpperDBc = m_averagedRelResults[6 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDBm = m_averagedAbsResults[6 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDB = m_relPsdResults[6 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperPSD = m_absPsdResults[6 + numCarriers];

                    if (OffsetMethod[0].Value)
                    {
                        offsetResults[offsetResultsIndex].Filter = "ON";
                    }
                    else
                    {
                        offsetResults[offsetResultsIndex].Filter = "OFF";
                    }

                    // Both sides of an offset are tested separately against the same limits, and
                    // either failure fails the whole measurement.
                    if (!DoLimitTest(Offset.Channel_A, 5))
                        limitTestResult = false;
                    if (!DoLimitTest(Offset.Channel_A, 6 + numCarriers))
                        limitTestResult = false;

                    offsetResultsIndex++;
                }

                // Same pattern for offset B: lower slot 4 and upper slot 7+n.
                if (OffsetFrequencyState[1].Value)
                {
                    offsetResults[offsetResultsIndex] = new OffsetResultsHolder();
                    offsetResults[offsetResultsIndex].OffsetFrequency = OffsetFrequency[1].Value;
                    offsetResults[offsetResultsIndex].IntegBw = OffsetIntegrationBandWidth[1].Value;
                    offsetResults[offsetResultsIndex].LowerDBc = m_averagedRelResults[4];
                    offsetResults[offsetResultsIndex].LowerDBm = m_averagedAbsResults[4];
                    offsetResults[offsetResultsIndex].LowerDB = m_relPsdResults[4];
                    offsetResults[offsetResultsIndex].LowerPSD = m_absPsdResults[4];
                    offsetResults[offsetResultsIndex].UpperDBc = m_averagedRelResults[7 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDBm = m_averagedAbsResults[7 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDB = m_relPsdResults[7 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperPSD = m_absPsdResults[7 + numCarriers];

                    if (OffsetMethod[1].Value)
                    {
                        offsetResults[offsetResultsIndex].Filter = "ON";
                    }
                    else
                    {
                        offsetResults[offsetResultsIndex].Filter = "OFF";
                    }

                    if (!DoLimitTest(Offset.Channel_B, 4))
                        limitTestResult = false;
                    if (!DoLimitTest(Offset.Channel_B, 7 + numCarriers))
                        limitTestResult = false;

                    offsetResultsIndex++;
                }

                if (OffsetFrequencyState[2].Value)
                {
                    offsetResults[offsetResultsIndex] = new OffsetResultsHolder();
                    offsetResults[offsetResultsIndex].OffsetFrequency = OffsetFrequency[2].Value;
                    offsetResults[offsetResultsIndex].IntegBw = OffsetIntegrationBandWidth[2].Value;
                    offsetResults[offsetResultsIndex].LowerDBc = m_averagedRelResults[3];
                    offsetResults[offsetResultsIndex].LowerDBm = m_averagedAbsResults[3];
                    offsetResults[offsetResultsIndex].LowerDB = m_relPsdResults[3];
                    offsetResults[offsetResultsIndex].LowerPSD = m_absPsdResults[3];
                    offsetResults[offsetResultsIndex].UpperDBc = m_averagedRelResults[8 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDBm = m_averagedAbsResults[8 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDB = m_relPsdResults[8 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperPSD = m_absPsdResults[8 + numCarriers];

                    if (OffsetMethod[2].Value)
                    {
                        offsetResults[offsetResultsIndex].Filter = "ON";
                    }
                    else
                    {
                        offsetResults[offsetResultsIndex].Filter = "OFF";
                    }

                    if (!DoLimitTest(Offset.Channel_C, 3))
                        limitTestResult = false;
                    if (!DoLimitTest(Offset.Channel_C, 8 + numCarriers))
                        limitTestResult = false;

                    offsetResultsIndex++;
                }

                if (OffsetFrequencyState[3].Value)
                {
                    offsetResults[offsetResultsIndex] = new OffsetResultsHolder();
                    offsetResults[offsetResultsIndex].OffsetFrequency = OffsetFrequency[3].Value;
                    offsetResults[offsetResultsIndex].IntegBw = OffsetIntegrationBandWidth[3].Value;
                    offsetResults[offsetResultsIndex].LowerDBc = m_averagedRelResults[2];
                    offsetResults[offsetResultsIndex].LowerDBm = m_averagedAbsResults[2];
                    offsetResults[offsetResultsIndex].LowerDB = m_relPsdResults[2];
                    offsetResults[offsetResultsIndex].LowerPSD = m_absPsdResults[2];
                    offsetResults[offsetResultsIndex].UpperDBc = m_averagedRelResults[9 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDBm = m_averagedAbsResults[9 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDB = m_relPsdResults[9 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperPSD = m_absPsdResults[9 + numCarriers];

                    if (OffsetMethod[3].Value)
                    {
                        offsetResults[offsetResultsIndex].Filter = "ON";
                    }
                    else
                    {
                        offsetResults[offsetResultsIndex].Filter = "OFF";
                    }

                    if (!DoLimitTest(Offset.Channel_D, 2))
                        limitTestResult = false;
                    if (!DoLimitTest(Offset.Channel_D, 9 + numCarriers))
                        limitTestResult = false;

                    offsetResultsIndex++;
                }

                if (OffsetFrequencyState[4].Value)
                {
                    offsetResults[offsetResultsIndex] = new OffsetResultsHolder();
                    offsetResults[offsetResultsIndex].OffsetFrequency = OffsetFrequency[4].Value;
                    offsetResults[offsetResultsIndex].IntegBw = OffsetIntegrationBandWidth[4].Value;
                    offsetResults[offsetResultsIndex].LowerDBc = m_averagedRelResults[1];
                    offsetResults[offsetResultsIndex].LowerDBm = m_averagedAbsResults[1];
                    offsetResults[offsetResultsIndex].LowerDB = m_relPsdResults[1];
                    offsetResults[offsetResultsIndex].LowerPSD = m_absPsdResults[1];
                    offsetResults[offsetResultsIndex].UpperDBc = m_averagedRelResults[10 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDBm = m_averagedAbsResults[10 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDB = m_relPsdResults[10 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperPSD = m_absPsdResults[10 + numCarriers];

                    if (OffsetMethod[4].Value)
                    {
                        offsetResults[offsetResultsIndex].Filter = "ON";
                    }
                    else
                    {
                        offsetResults[offsetResultsIndex].Filter = "OFF";
                    }

                    if (!DoLimitTest(Offset.Channel_E, 1))
                        limitTestResult = false;
                    if (!DoLimitTest(Offset.Channel_E, 10 + numCarriers))
                        limitTestResult = false;

                    offsetResultsIndex++;
                }

                if (OffsetFrequencyState[5].Value)
                {
                    offsetResults[offsetResultsIndex] = new OffsetResultsHolder();
                    offsetResults[offsetResultsIndex].OffsetFrequency = OffsetFrequency[5].Value;
                    offsetResults[offsetResultsIndex].IntegBw = OffsetIntegrationBandWidth[5].Value;
                    offsetResults[offsetResultsIndex].LowerDBc = m_averagedRelResults[0];
                    offsetResults[offsetResultsIndex].LowerDBm = m_averagedAbsResults[0];
                    offsetResults[offsetResultsIndex].LowerDB = m_relPsdResults[0];
                    offsetResults[offsetResultsIndex].LowerPSD = m_absPsdResults[0];
                    offsetResults[offsetResultsIndex].UpperDBc = m_averagedRelResults[11 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDBm = m_averagedAbsResults[11 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperDB = m_relPsdResults[11 + numCarriers];
                    offsetResults[offsetResultsIndex].UpperPSD = m_absPsdResults[11 + numCarriers];

                    if (OffsetMethod[5].Value)
                    {
                        offsetResults[offsetResultsIndex].Filter = "ON";
                    }
                    else
                    {
                        offsetResults[offsetResultsIndex].Filter = "OFF";
                    }

                    if (!DoLimitTest(Offset.Channel_F, 0))
                        limitTestResult = false;
                    if (!DoLimitTest(Offset.Channel_F, 11 + numCarriers))
                        limitTestResult = false;

                    offsetResultsIndex++;
                }
                this.m_acpResultsHolder.OffsetResults = offsetResults;

                //others
                this.m_acpResultsHolder.TotalCarrierPower = m_averagedTotalCarrierPower;
                // Sums the noise bandwidths only for carriers reported in absolute power. Carriers
                // marked as present (dBc) add no width.
                double totalCarrierWidth = 0.0;
                for (int i = 0; i < m_numberOfCarriers[(int)rd].Value; ++i)
                {
                    if ((int)CarrierPwrPresent[i].Value == (int)YesNoType.No)
                    {
                        totalCarrierWidth += CarrierMeasurementNoiseBandwidth[i].Value;
                    }
                }
                this.m_acpResultsHolder.TotalCarrierWidth = totalCarrierWidth;
                this.m_acpResultsHolder.PsdReference = m_referenceCarrierPsd;

                // The CLIMits fail flag is optional. When it exists, it holds the inverse of the
                // overall verdict.
                IBooleanParameter calimitFailParam = this.DataDictionary["Calculate Climits Fail"] as IBooleanParameter;
                if (calimitFailParam != null)
                {
                    calimitFailParam.Value = !limitTestResult;
                }
                // Stores the overall pass or fail verdict from the offset limit checks.
                m_limitTestResult.Value = limitTestResult;

                // Set last, after every holder field is filled, so a reader checking these flags
                // sees complete results.
                this.m_acpResultsHolder.IsDataReady = true;
                this.m_acpResultsHolder.IsEntireDataReady = true;
            }
        }

        /// <summary>
        /// Updates the trace point counts, then exposes the current results as the averaged ones.
        /// Array assignment shares the same instances, so the averaged and current arrays stay
        /// identical until the next sweep allocates new ones.
        /// </summary>
        private void GetResult()
        {
            // Passes true, so the valid point count equals the full data amount.
            GetTrace(true);

            m_averagedAbsResults = m_absPowerResults;
       
            m_averagedRelResults = m_relPowerResults;
 
            m_averagedTotalCarrierPower = m_currentTotalCarrierPower;
            m_averagedReferencePower = m_currentReferencePower;
            
        }

        /// <summary>
        /// Sets the point counts of all TRACE_NUM result traces, only for the zero-span and multi
        /// measurement methods. Other methods leave the traces unchanged.
        /// </summary>
        private void GetTrace(bool isAcqCompleted)
        {
            try
            {
                if ((AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value == AclrEnum.MeasurementMethod.Zero 
                    || (AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value == AclrEnum.MeasurementMethod.Multi)
                {
                    for (int i = 0; i < TRACE_NUM; i++)
                    {
                        this.m_resultTraceHolders[i].NumberOfPoints =
                               this.m_acprEngine.DataAmount;
                        // A completed acquisition marks every point valid. Otherwise the engine's
                        // running valid-point count is used.
                        this.m_resultTraceHolders[i].ValidNumberOfPoints =
                               isAcqCompleted ? this.m_acprEngine.DataAmount : this.m_acprEngine.NumberOfValidPoints;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a trace bookkeeping failure does not stop
                // result processing.
                MessageLogger.Instance.Publish(
                    "AcprMeasurement.GetTrace", EventLogEntryType.Error, ex.Message.ToString());
            }
        }

        // With the limit test on, the offset's fail condition combines the absolute limit check with
        // the relative one (PSD-relative for the PSD reference type, else carrier-relative).
        protected bool DoLimitTest(Offset offset, int arrayIndex)
        {
            // With limit testing off, every offset passes.
            if (!m_limitTest.Value)
                return true;
            // A side fails a check only when the value is strictly above the limit. A value equal
            // to the limit passes.
            bool absFail = m_absPowerResults[arrayIndex] > m_offsetAbsLimitArrayBS[(int)offset].Value;
            // The relative check compares PSD against the PSD limit for the PSD reference type.
            // Otherwise it compares carrier-relative power against the carrier limit.
            bool relFail = (MeasurementType)m_measurementType.Value == MeasurementType.PSDRef
                ? m_relPsdResults[arrayIndex] > m_offsetPsdRelLimArrayBS[(int)offset].Value
                : m_relPowerResults[arrayIndex] > m_offsetCarRelLimArrayBS[(int)offset].Value;
            // Example: an absolute failure with a relative pass gives fail under Absolute and OR,
            // but pass under AND.
            switch ((FailCondition)m_offsetFailConditionArrayBS[(int)offset].Value)
            {
                case FailCondition.Absolute: return !absFail;
                case FailCondition.AND: return !(absFail && relFail);
                case FailCondition.OR: return !(absFail || relFail);
                // Any other fail condition judges only the relative check.
                default: return !relFail;
            }
        }

        #endregion

        /// <summary>
        /// On preset, enables the electrical attenuator state parameter and widens the reference
        /// value range. SafeGet's result is used without a null check.
        /// </summary>
        private void DataDictionary_Presetting(object sender, EventArgs e)
        {
            IBooleanParameter electricalAttenState = this.DataDictionary.SafeGet<IBooleanParameter>("Electrical Atten State");
            electricalAttenState.Enabled = true;

            // Sets the reference value range to ±250.
            RefValue.MaxValue = 250.0;
            RefValue.MinValue = -250.0;
        }
    }
}
