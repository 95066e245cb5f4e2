/*
 * Drives one measurement cycle through its ready, acquisition, result-processing and abort steps,
 * choosing between an IQ engine (m_fspIqMac) and the swept path. The swept path runs through the
 * base class, the ACP engine m_acprEngine and m_fspSweepMac. Each step first compares _fspInIqMode
 * with m_useIQhandler and does its work only when they agree. In swept mode the split-window and
 * window-A flags decide which of those three run. In IQ mode m_fspIqMac is set up in OnReady and
 * run in OnAcquisition, and its results are copied into CCDF or waveform parameters, clamped by
 * AdjustToValidNumber so NaN and infinities never reach them. The file also holds plain
 * result-holder classes, a transducer name/index pair, UI delegate types and SCPI node fields.
 */
using System;
using Agilent.Common.MemoryManager;
using Agilent.SA.Dsp;
using Agilent.SA.GPSA;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.MAC;
using Agilent.SA.Measurements;
using Agilent.SA.Physics;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;
using Agilent.Physics;
using Agilent.SA.FSP;
using Agilent.SA.LogicalLicenseInterfaces;


namespace Agilent.SA.Measurements.FSP
{
    public partial class FSPMeasurement : GPSAMeasurement
    {
		/// <summary>
		/// Returns the gain of the selected external gain source: the Preamp value, the BTS value,
		/// or, for any other selection, the MS value. It returns 0 when there is no selection
		/// parameter or when the chosen source's parameter is null.
		/// </summary>
		private double GetExtGainValue()
		{
			if (m_extGainValueSelection != null)
			{
				if (m_extGainValueSelection.Value == ExtGain.Preamp)
				{
					if (m_extGainPreamp != null)
					{
						return m_extGainPreamp.Value;
					}
					return 0;
				}
				else if (m_extGainValueSelection.Value == ExtGain.BTS)
				{
					if (m_extGainBTS != null)
					{
						return m_extGainBTS.Value;
					}
					return 0;
				}
				else
				{
					if (m_extGainMS != null)
					{
						return m_extGainMS.Value;
					}
					return 0;
				}
			}
			return 0;
		}
		/// <summary>
		/// Prepares the cycle. In swept mode the base class is readied only when the split-window
		/// or window-A flag is set and the high-speed ACP/MCAC path is not active. With neither
		/// flag set, nothing is prepared here. In IQ mode the engine is set up instead.
		/// </summary>
		protected override void OnReady()
		{
			// When the IQ mode flag and the IQ handler selection disagree, the cycle step is
			// skipped entirely. The same guard opens OnAcquisition and OnProcessResults.
			if (_fspInIqMode != m_useIQhandler.Value)
			{
				return;
			}
			if (!_fspInIqMode)
			{
				if (FspSplitWindowDisplay)
				{
					if (!(CurMeasIsAcpMcac && CurAcpMcacIsHsp))
					{
						base.OnReady();
					}
				}
				else if (FspDisplayWindowA)
				{
					if (!(CurMeasIsAcpMcac && CurAcpMcacIsHsp))
					{
						base.OnReady();
					}
				}
			}
			else
			{
				m_fspIqMac.Setup();
				// AcquisitionPoints is read only after Setup, so the reported point count matches
				// the engine's current configuration.
				m_actualAcqPoints.Value = m_fspIqMac.AcquisitionPoints;
			}
		}
		/// <summary>
		/// Runs the ACP engine only for an ACP/MCAC measurement on the high-speed path. The
		/// averaging settings are pushed into the engine before each Execute. The counter is passed
		/// one higher, so a stored count of 0 reaches the engine as 1.
		/// </summary>
		private void OnAcq4AcpMcac()
		{
			if (CurMeasIsAcpMcac && CurAcpMcacIsHsp)
			{
				m_acprEngine.AverageCounter = _averageCounter.Value + 1;
				m_acprEngine.AverageNumber = _averageNumber.Value;
				// Only Exponential and Repeat set a mode here. Any other value leaves whatever
				// AverageMode the engine already had.
				if (_averageMode.Value == ExpRepeatParameter.ExpRepeat.Exponential)
				{
					m_acprEngine.AverageMode = AverageModeSelection.Exponential;
				}
				if (_averageMode.Value == ExpRepeatParameter.ExpRepeat.Repeat)
				{
					m_acprEngine.AverageMode = AverageModeSelection.Average;
				}
				m_acprEngine.Execute();
			}
		}
		/// <summary>
		/// Acquisition differs by display layout. With a split window, the ACP engine (if active)
		/// or the base acquisition runs, then the sweep engine always runs. With window A, only the
		/// ACP engine or the base acquisition runs. With neither flag, only the sweep engine runs.
		/// </summary>
		protected override void OnAcquisition()
		{
			if (_fspInIqMode != m_useIQhandler.Value)
			{
				return;
			}
			if (!_fspInIqMode)
			{
				if (FspSplitWindowDisplay)
				{
					OnAcq4AcpMcac();
					if (!(CurMeasIsAcpMcac && CurAcpMcacIsHsp))
					{
						base.OnAcquisition();
					}
					// Runs in the split-window case even when the ACP engine handled the
					// acquisition above.
					m_fspSweepMac.Execute();
				}
				else if (FspDisplayWindowA)
				{
					OnAcq4AcpMcac();
					if (!(CurMeasIsAcpMcac && CurAcpMcacIsHsp))
					{
						base.OnAcquisition();
					}
				}
				else
				{
					m_fspSweepMac.Execute();
				}
			}
			else
			{
				m_fspIqMac.Execute();	
			}
		}
		/// <summary>
		/// Copies or derives results for the step that just acquired. In swept mode only window A
		/// does OBW and marker post-processing; the split window gets the base results alone. In IQ
		/// mode the engine outputs are written to the CCDF or waveform parameters. _inConMeas is
		/// cleared at the end in every case, including when the mode guard fails.
		/// </summary>
		protected override void OnProcessResults()
		{
			if (_fspInIqMode == m_useIQhandler.Value)
			{
				if (!_fspInIqMode)
				{
					if (FspSplitWindowDisplay)
					{
						if (!(CurMeasIsAcpMcac && CurAcpMcacIsHsp))
						{
							base.OnProcessResults();
						}
					}
					else if (FspDisplayWindowA)
					{
						if (!(CurMeasIsAcpMcac && CurAcpMcacIsHsp))
						{
							base.OnProcessResults();
							// OBW results are computed only in the window-A layout and only after
							// the base results are processed.
							if ((CurMeasEnum)m_curMeas.Value == CurMeasEnum.OBW)
							{
								OnProcessObwResults();
							}
							// With phase-noise delta markers on and in auto mode, peak searches
							// are run on markers 1 and 6. The position stored in slot 5 of the
							// marker X/Y arrays then becomes the fixed reference point for slot 5,
							// with its Y offset reset to 0.
							if (DeltaMarkerSF.DeltaMarkerFuncPnoiseState.Value && DeltaMarkerSF.DeltaMarkerFuncPnoiseAuto.Value)
							{
								PeakSearchUI.DoPeak(1);
								PeakSearchUI.DoPeak(6);
								DeltaMarkerSF.DeltaMarkerFuncFixedRpointX[5].Value = MarkerUI.MarkerXPos[5].Value;
								DeltaMarkerSF.DeltaMarkerFuncFixedRpointY[5].Value = MarkerUI.MarkerYPos[5].Value;
								DeltaMarkerSF.DeltaMarkerFuncFixedRpointYOffset[5].Value = 0.0;
							}
							// Both auto flags are looked up by name in the data dictionary on
							// every results pass.
							IBooleanParameter markerMaxAutoDataObject = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.FSPMarkerMaxAuto);
							IBooleanParameter markerMinAutoDataObject = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.FSPMarkerMinAuto);

							// Auto max takes precedence over auto min: when both flags are true,
							// only the peak search runs. Nothing is searched while the first
							// marker's mode is OFF.
							if (MarkerUI.MarkerModes[0].Value != MarkerMode.OFF)
							{
								if (markerMaxAutoDataObject.Value)
								{
									PeakSearchUI.DoPeak(1);
									if (DeltaMarkerSF.DeltaMarkerFuncPnoiseState.Value && DeltaMarkerSF.DeltaMarkerFuncPnoiseAuto.Value)
									{
										PeakSearchUI.DoPeak(6);
									}
								}
								else if (markerMinAutoDataObject.Value)
								{
									PeakSearchUI.DoMinSearch(1);
									if (DeltaMarkerSF.DeltaMarkerFuncPnoiseState.Value && DeltaMarkerSF.DeltaMarkerFuncPnoiseAuto.Value)
									{
										PeakSearchUI.DoMinSearch(6);
									}
								}
							}
						}
					}
				}
				else
				{
					// IQ mode: only APD, CCDF and waveform measurements copy engine results here.
					// Other measurement values still fall through to the sample-rate and
					// ready-flag updates after the switch.
					CurMeasEnum curMeasEnum = (CurMeasEnum)m_curMeas.Value;
					switch (curMeasEnum)
					{
						case  CurMeasEnum.APD:
						// APD and CCDF share the same handling. The trace is copied into a
						// preallocated segment and each statistic is clamped to ±999. PeakAbsValue
						// is the clamped relative peak plus the clamped average. For example, a
						// peak of 8 and an average of -20 give -12. Because each term is clamped
						// separately, the sum can exceed ±999.
						case CurMeasEnum.CCDF:
							((FSPApplication)(_parentApp)).CCDFMeasSF.TraceArray[0].Value =
								m_fspIqMac.CcdfTrace.CopyAndGetSAListValue(m_ccdfTraceArraySegment[0]);

							((FSPApplication)(_parentApp)).CCDFMeasSF.AveragePowerDbmValue.Value =
								AdjustToValidNumber(m_fspIqMac.AveragePower);

							((FSPApplication)(_parentApp)).CCDFMeasSF.AveragePowerDbmPercent.Value =
								AdjustToValidNumber(m_fspIqMac.AveragePowerPercent);

							((FSPApplication)(_parentApp)).CCDFMeasSF.TenPercentValue.Value =
								AdjustToValidNumber(m_fspIqMac.TenPercentPower);

							((FSPApplication)(_parentApp)).CCDFMeasSF.OnePercentValue.Value =
								AdjustToValidNumber(m_fspIqMac.OnePercentPower);

							((FSPApplication)(_parentApp)).CCDFMeasSF.OneTenthPercentValue.Value =
								AdjustToValidNumber(m_fspIqMac.OneTenthPercentPower);

							((FSPApplication)(_parentApp)).CCDFMeasSF.OneHundredPercentValue.Value =
								AdjustToValidNumber(m_fspIqMac.OneHundredthPercetPower);

							((FSPApplication)(_parentApp)).CCDFMeasSF.OneThousandPercentValue.Value =
								AdjustToValidNumber(m_fspIqMac.OneThousandthPercentPower);

							((FSPApplication)(_parentApp)).CCDFMeasSF.TenThousandPercentValue.Value =
								AdjustToValidNumber(m_fspIqMac.TenThousandthPercentPower);

							((FSPApplication)(_parentApp)).CCDFMeasSF.PeakRelValue.Value =
								AdjustToValidNumber(m_fspIqMac.PeakResPower);

							((FSPApplication)(_parentApp)).CCDFMeasSF.PeakAbsValue.Value =
								AdjustToValidNumber(m_fspIqMac.PeakResPower) + AdjustToValidNumber(m_fspIqMac.AveragePower);

							break;
						case CurMeasEnum.WAVeform:
							// If the engine gave no envelope or no IQ samples, none of the waveform
							// results below change. The sample rate and result flags after the switch
							// are still updated.
							if (m_fspIqMac.IQ_dBm_Avg.Length > 0 && m_fspIqMac.IQ_Volts.Length > 0)
							{
								// Both the requested and the actual acquisition point counts are
								// overwritten with what the engine actually acquired, and the stop
								// time is set to the actual acquisition time.
								m_acqPoints.Value = m_fspIqMac.ActualAcquisitionPoints;
								m_actualAcqPoints.Value = m_fspIqMac.ActualAcquisitionPoints;
								m_ActualAcqTime.Value = m_fspIqMac.ActualAcqTime;
								m_StopTime.Value = m_fspIqMac.ActualAcqTime;
								m_SampleInterval.Value = m_fspIqMac.SampleInterval;
								m_actualInfoBw.Value = m_fspIqMac.ActualIFBw;
								ITimeParameter xScalePerDivDataObject = DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.XScalePerDiv_RfEnv);
								// The acquisition time is spread over ten horizontal divisions, so
								// 1 ms of data gives 100 µs per division.
								xScalePerDivDataObject.Value = m_fspIqMac.ActualAcqTime / 10.0;

								m_MinCurrentRfEnvPwr.Value = AdjustToValidNumber(m_fspIqMac.MinCurRfEnvPwr);
								m_MaxCurrentRfEnvPwr.Value = AdjustToValidNumber(m_fspIqMac.MaxCurRfEnvPwr);
								m_MaxCurrentIQPwr.Value = AdjustToValidNumber(m_fspIqMac.MaxCurIQPwr);
								m_MeanCurrentPwr.Value = AdjustToValidNumber(m_fspIqMac.MeanCurPwr);
								m_MeanAveragedPwr.Value = AdjustToValidNumber(m_fspIqMac.MeanAvgPwr);
								m_PeakToMean.Value = AdjustToValidNumber(m_fspIqMac.PeakToMeanRatio);

								// The raw IQ buffer holds two values per acquisition point. For
								// example, 1000 points give 2000 entries. The other buffers hold
								// one value per point. The buffers are resized before the copies
								// below so each copy fits the new point count.
								m_RawIQDataTrace_Copy.Resize(2 * m_actualAcqPoints.Value);
								m_RfEnvelopeTrace_Copy.Resize(m_actualAcqPoints.Value);
								m_ITrace_Copy.Resize(m_actualAcqPoints.Value);
								m_QTrace_Copy.Resize(m_actualAcqPoints.Value);
								
								if (m_fspIqMac != null && m_fspIqMac.IQ_Volts != null && m_fspIqMac.IQ_Volts.Length > 0)
								{
									m_RawIQDataTrace.Value = m_fspIqMac.IQ_Volts.CopyAndGetSAListValue(m_RawIQDataTrace_Copy);
								}
								if (m_fspIqMac != null && m_fspIqMac.IQ_dBm_Avg != null && m_fspIqMac.IQ_dBm_Avg.Length > 0)
								{
									m_RfEnvelopeTrace.Value = m_fspIqMac.IQ_dBm_Avg.CopyAndGetSAListValue(m_RfEnvelopeTrace_Copy);
								}
							}
							break;
					}
					// The sample rate is the reciprocal of the sample interval, so an interval of
					// 1 µs gives 1 MHz. A zero interval would give positive infinity under double
					// division.
					IqSF.SampleRate.Value = 1.0d / m_fspIqMac.SampleInterval;

					// The marker is cleared and results are flagged ready on every IQ pass,
					// whether or not the switch above changed any result.
					_dirtyMarker.Value = false;
					_measResultReady.Value = true;

					m_resultsUpdated = true;
				}
			}
			_inConMeas = false;
		}
		/// <summary>
		/// Empty override: nothing runs when result processing exits, and the base implementation
		/// is not called.
		/// </summary>
		protected override void ExitProcessResults()
		{
		}


		/// <summary>
		/// Maps a double into the range -999 to 999 for display. NaN and negative infinity become
		/// -999, positive infinity becomes 999, and finite values are clamped. For example, 1234.5
		/// becomes 999 and -1500 becomes -999, while -42.3 is returned unchanged.
		/// </summary>
		private double AdjustToValidNumber(double dbVal)
		{
			if (double.IsNaN(dbVal))
			{
				return -999;
			}
			if (double.IsNegativeInfinity(dbVal))
			{
				return -999;
			}
			if (double.IsPositiveInfinity(dbVal))
			{
				return 999;
			}
			if (dbVal > 999)
			{
				return 999;
			}
			if (dbVal < -999)
			{
				return -999;
			}
			return dbVal;
		}
		/// <summary>
		/// Aborts the base state machine first, then all three engines, regardless of the current
		/// mode, so none is left running. _inConMeas is cleared so the next cycle starts fresh.
		/// </summary>
		protected override void OnAbort(MeasStateMachine.MeasState lastState)
		{
			base.OnAbort(lastState);
			m_acprEngine.Abort();
			m_fspSweepMac.Abort();
			m_fspIqMac.Abort();
			_inConMeas = false;
		}
		
		/// <summary>
		/// Calculates the OBW result and stores its trace with the current frequency settings in
		/// m_resultTraceHolder. The existing buffer is reused when its length matches the new
		/// trace; otherwise the trace is cloned into a new array. The start frequency is center
		/// minus half the span. For example, a 1 GHz center and a 10 MHz span give 995 MHz. Both
		/// point counts are taken from the current sweep point setting.
		/// </summary>
		protected void OnProcessObwResults()
		{
				m_obwMeas.Calculate();
				if (m_resultTraceHolder.ResultTrace == null || m_resultTraceHolder.ResultTrace.Length != m_obwMeas.DataTrace.Length)
				{
					m_resultTraceHolder.ResultTrace = (double[])m_obwMeas.DataTrace.Clone();
				}
				else
				{
					Array.Copy(m_obwMeas.DataTrace, m_resultTraceHolder.ResultTrace, m_obwMeas.DataTrace.Length);
				}
				m_resultTraceHolder.StartFrequency =
					((IFrequencyParameter)DataDictionary["Center Frequency UI"]).Value - SpanUI.Span.Value / 2;
				m_resultTraceHolder.Span = SpanUI.Span.Value;
				m_resultTraceHolder.NumberOfPoints = SweepTimePtsUI.SweepPoints.Value;
				m_resultTraceHolder.ValidNumberOfPoints = SweepTimePtsUI.SweepPoints.Value;
				_dirtyMarker.Value = false;
				m_resultsUpdated = true;
		}

		/// <summary>
		/// Returns a one-element list holding the requested index as a double, so index 3 yields
		/// [3.0].
		/// </summary>
		protected override ListValue UpdateMeasReadFetchData(int index)
		{
			return new ListValue(new double[] { index });
		}
		
		
		public static readonly int TRACE_NUM_ACP = 3;

		protected static readonly double NoiseBW_Factor_Default = 1.06;
		protected static readonly double FFT_NormFactor_Flattop = 1.013;
		protected static readonly double FFT_NormFactor_Guassian = 1.0559;
	
		#region AcpResultsHolder class
		/// <summary>
		/// Plain container for ACP results with no validation. The arrays are stored and returned
		/// as the same references. The ready flags start false and the arrays start null until
		/// assigned.
		/// </summary>
		public class AcpResultsHolder
		{
			#region member variables

			private bool m_isDataReady = false;
			private bool m_isEntireDataReady = false;
			private double[] m_allPowerResults = null;
			private double m_totalCarrierPower;
			private double m_totalCarrierWidth;
			private double m_psdReference;
			private CarrierResultsHolder[] m_carrierResults = null;
			private OffsetResultsHolder[] m_offsetResults = null;

			#endregion

			#region public properties

			public bool IsDataReady
			{
				get
				{
					return m_isDataReady;
				}
				set
				{
					m_isDataReady = value;
				}
			}

			public bool IsEntireDataReady
			{
				get
				{
					return m_isEntireDataReady;
				}
				set
				{
					m_isEntireDataReady = value;
				}
			}

			public double[] AllPowerResults
			{
				get
				{
					return m_allPowerResults;
				}
				set
				{
					m_allPowerResults = value;
				}
			}

			public double TotalCarrierPower
			{
				get
				{
					return m_totalCarrierPower;
				}
				set
				{
					m_totalCarrierPower = value;
				}
			}

			public double TotalCarrierWidth
			{
				get
				{
					return m_totalCarrierWidth;
				}
				set
				{
					m_totalCarrierWidth = value;
				}
			}

			public double PsdReference
			{
				get
				{
					return m_psdReference;
				}
				set
				{
					m_psdReference = value;
				}
			}
			
			public CarrierResultsHolder[] CarrierResults
			{
				get
				{
					return m_carrierResults;
				}
				set
				{
					m_carrierResults = value;
				}
			}

			public OffsetResultsHolder[] OffsetResults
			{
				get
				{
					return m_offsetResults;
				}
				set
				{
					m_offsetResults = value;
				}
			}

			#endregion
		}
		#endregion

		#region CarrierResultsHolder class

		/// <summary>
		/// Plain container for one carrier's ACP result. The unit and filter strings start null
		/// until set.
		/// </summary>
		public class CarrierResultsHolder
		{
			#region member variables

			private double m_resultPower;
			private string m_resultUnit = null;
			private double m_integBw;
			private string m_filter = null;

			#endregion

			#region public properties

			public double ResultPower
			{
				get
				{
					return m_resultPower;
				}
				set
				{
					m_resultPower = value;
				}
			}

			public string ResultUnit
			{
				get
				{
					return m_resultUnit;
				}
				set
				{
					m_resultUnit = value;
				}
			}

			public double IntegBW
			{
				get
				{
					return m_integBw;
				}
				set
				{
					m_integBw = value;
				}
			}

			public string Filter
			{
				get
				{
					return m_filter;
				}
				set
				{
					m_filter = value;
				}
			}

			#endregion
		}
		#endregion

		#region OffsetResultsHolder

		/// <summary>
		/// Plain container for one ACP offset. It holds the offset frequency and bandwidth, then
		/// separate dBc, dBm, dB and PSD values for the lower and upper sides.
		/// </summary>
		public class OffsetResultsHolder
		{
			#region member variables

			private double m_offsetFrequency;
			private double m_integBw;
			private double m_lowerDBc;
			private double m_lowerDBm;
			private double m_lowerDB;
			private double m_lowerPSD;
			private double m_upperDBc;
			private double m_upperDBm;
			private double m_upperDB;
			private double m_upperPSD;
			private string m_filter = null;

			#endregion
			#region public properties

			public double OffsetFrequency
			{
				get
				{
					return m_offsetFrequency;
				}
				set
				{
					m_offsetFrequency = value;
				}
			}

			public double IntegBw
			{
				get
				{
					return m_integBw;
				}
				set
				{
					m_integBw = value;
				}
			}

			public double LowerDBc
			{
				get
				{
					return m_lowerDBc;
				}
				set
				{
					m_lowerDBc = value;
				}
			}

			public double LowerDBm
			{
				get
				{
					return m_lowerDBm;
				}
				set
				{
					m_lowerDBm = value;
				}
			}

			public double LowerDB
			{
				get
				{
					return m_lowerDB;
				}
				set
				{
					m_lowerDB = value;
				}
			}

			public double LowerPSD
			{
				get
				{
					return m_lowerPSD;
				}
				set
				{
					m_lowerPSD = value;
				}
			}

			public double UpperDBc
			{
				get
				{
					return m_upperDBc;
				}
				set
				{
					m_upperDBc = value;
				}
			}

			public double UpperDBm
			{
				get
				{
					return m_upperDBm;
				}
				set
				{
					m_upperDBm = value;
				}
			}

			public double UpperDB
			{
				get
				{
					return m_upperDB;
				}
				set
				{
					m_upperDB = value;
				}
			}

			public double UpperPSD
			{
				get
				{
					return m_upperPSD;
				}
				set
				{
					m_upperPSD = value;
				}
			}

			public string Filter
			{
				get
				{
					return m_filter;
				}
				set
				{
					m_filter = value;
				}
			}

			#endregion
		}
		#endregion

		#region TransducerNameIndexClass class

		/// <summary>
		/// Pairs a transducer name with an index. A new instance starts with an empty name and
		/// index -1.
		/// </summary>
		public class TransducerNameIndexClass
        {
            public TransducerNameIndexClass()
            {
                this.Name = "";
                this.Index = -1;
            }

            public string Name { get; set; }
            public int Index { get; set; }
        }
        #endregion
		
		public static readonly int TRACE_NUM = 6;
		public static readonly int MARKER_NUM = 12;
		// UI Delegates
		#region UI Delegates
		public delegate void MKPKUIActionDelegate(FSPR2D2MKPKCategory mkpk);

        /// <summary>
        /// Delegate signatures for UI actions. Most come in command/query pairs that share a suffix
        /// or index argument, so the setter and the getter address the same item.
        /// </summary>
        public delegate void HcopyCmapHslCommandUIActionDelegate(double dbHsl1, double dbHsl2, double dbHsl3);
        public delegate ListValue HcopyCmapHslQueryUIActionDelegate();
        public delegate void DisplayCmapHslCommandUIActionDelegate(double dbHsl1, double dbHsl2, double dbHsl3);
        public delegate ListValue DisplayCmapHslQueryUIActionDelegate();
        
        public delegate void AvgCountCommandUIActionDelegate(int intAvgCount);
        public delegate int AvgCountQueryUIActionDelegate();

        public delegate void AvgStateCommandUIActionDelegate(int intSuffix, bool bValue);
        public delegate bool AvgStateQueryUIActionDelegate(int intSuffix);
        public delegate FSPLimitMode ControlModeQueryUIActionDelegate(int intSuffix);

        public delegate void ControlModeUIActionDelegate(int intSuffix, FSPLimitMode mode);
        private delegate void CorrTranDelDelegate();
		
        private delegate void Delegate_int(int limitNum);
        private delegate void Delegate_int_int(int limitNum, int trace);
        private delegate void Delegate_int_list(int limitNum, ListValue list);
        private delegate void Delegate_int_no_param(int limitNum);

        public delegate bool DeltaMarkerFuncFixStatQryUIActionDelegate(int intSuffix);
        public delegate void DeltaMarkerFuncFixStatUIActionDelegate(int intSuffix, bool bOnOff);
        
		private delegate bool DeltaMarkerFuncPnoStatQryUIActionDelegate(int intMarkerIndex);
        private delegate double DeltaMarkerFuncPnoResQryUIActionDelegate(int intMarkerIndex);
        private delegate void DeltaMarkerFuncPnoStatUIActionDelegate(int intMarkerIndex, bool bState);

        public delegate bool DeltaMarkerStateQueryUIActionDelegate(int intSuffix);

        public delegate void DeltaMarkerStateUIActionDelegate(int intSuffix, bool bState);
        
		public delegate double DeltaMarkerXRELativeQueryUIActionDelegate(int intSuffix);
        public delegate double DeltaMarkerYQueryUIActionDelegate(int intSuffix);
        
		private delegate void DoOverlapOperationDelegate(OverlappedOperationEvent oe);

        

        public delegate void DoubleCommandUIActionDelegate(double dbPct);
        public delegate double DoubleQueryUIActionDelegate();
		public delegate double DoubleVoidDelegate();
		
        public delegate bool HSpeedQueryUIActionDelegate();
        public delegate void HSpeedUIActionDelegate(bool bValue);
        
		
		private delegate void IdnStringCommandHandler(string val);
        private delegate string IdnStringQueryHandler();

        public delegate void LegacyDataCommandDelegate(ListValue lv);
        public delegate ListValue LegacyDataQueryDelegate();
        
        public delegate string LimActQueryUIActionDelegate(int intSuffix);
        

        public delegate double[] LimitAcp1ParQueryDelegate(int intLimNum);
        public delegate string LimitAcp1ParQueryStringDelegate(int intLimNum);
		
        public delegate double[] LimitAcp2ParsQueryDelegate(int intLimNum, int intAltNum);
        public delegate string LimitAcp2ParsQueryStringDelegate(int intLimNum, int intAltNum);
		
        public delegate void LimitAcp3ParsBoolDelegate(int intLimNum, int intAltNum, bool bValue);
        public delegate void LimitAcp3ParsDelegate(int intLimNum, double dbVal1, double dbVal2);
        public delegate bool LimitAcp3ParsQueryBoolDelegate(int intLimNum, int intAltNum);
		
        public delegate void LimitAcp4ParsDelegate(int intLimNum, int intAltNum, double dbVal1, double dbVal2);
        
		
		
        public delegate bool LowerStateQueryUIActionDelegate(int intSuffix);
        public delegate void LowerStateUIActionDelegate(int intSuffix, bool bState);

        
		private delegate bool MarkerFuncNoisStatQryUIActionDelegate(int intMarkerIndex);
        private delegate void MarkerFuncNoisStatUIActionDelegate(int intMarkerIndex, bool bState);
		
        private delegate void MarkerFunctionCenterUIActionDelegate(int intMarkerIndex);
        private delegate void MarkerFunctionCstepUIActionDelegate(int intMarkerIndex);
       
		public delegate void MarkerFunctionFpeaksCommandUIActionDelegate(int fpeaksCount);
        public delegate int MarkerFunctionFpeaksQueryUIActionDelegate();
       
		private delegate void MarkerFunctionReferenceUIActionDelegate(int intMarkerIndex);
        private delegate double MarkerFunctionSummaryRmsResultQueryUIActionDelegate(int intMarkerIndex);
        private delegate double MarkerLoexFreqQueryUIActionDelegate(int intMarkerIndex);
        
		
		private delegate bool MarkerStatQueryUIActionDelegate(int intMarkerIndex);
        private delegate void MarkerStatUIActionDelegate(int intMarkerIndex, bool bState);
        
		public delegate double MarkerXQueryUIActionDelegate(int intSuffix);
        
		public delegate void MarkerYPctCommandUIActionDelegate(double dbPct);
        public delegate double MarkerYPctQueryUIActionDelegate();
        public delegate double MarkerYQueryUIActionDelegate(int intSuffix);
		
        public delegate void MmemLoadAutoCommandUIActionDelegate(int intIndex, string strFile);

        public delegate bool MustHSpeedQueryUIActionDelegate();
        public delegate void MustHSpeedUIActionDelegate(bool bValue);

        public delegate void OffsetCommandDelegate(int intSuffix, double dbValue);

        public delegate void OffsetControlCommandDelegate(int intSuffix, double dbValue);
        public delegate double OffsetControlQueryDelegate(int intSuffix);
        public delegate double OffsetQueryDelegate(int intSuffix);
		
       
		private delegate void PowerAchannelPresetRlevUIActionDelegate();
        private delegate void PowerAchannelPresetUIActionDelegate(PowerAchannelPresetCategory pap);
		
        private delegate SAAcpStandardCategory PowerPresetQueryUIActionDelegate();
        private delegate void PowerPresetUIActionDelegate(SAAcpStandardCategory curStandard);
        
		public delegate ListValue PowerResultUIActionDelegate(SAMeasCategory curMeasQuery);
		
        private delegate void PowerSelectUIActionDelegate(SAMeasCategory curMeas);
        public delegate void ShiftCommandDelegate(int intSuffix, double dbValue);

       
		public delegate void ShiftControlCommandDelegate(int intSuffix, double dbValue);
        public delegate double ShiftQueryDelegate(int intSuffix);
        
		
		private delegate ListValue StatisticsResultUIActionDelegate(int intRes, SACCDFResultCategory resType);
		public delegate FSPRLCType SystRstQueryUIActionDelegate();
        public delegate void SystRstUIActionDelegate(FSPRLCType type);
		
		private delegate double CalcStateCCDFXQueryUIActionDelegate(int intX, SACCDFXCategory xType);

		#endregion

		#region ErrorDetectionEventArgs
		/// <summary>
		/// ErrorDetectionEventArgs is an argument class that tells an event receiver
		/// which messages should be displayed.
		/// </summary>
		public class ErrorDetectionEventArgs : EventArgs
		{
			/// <summary>
			/// Indicates if On message should be displayed
			/// </summary>
			public bool ShowONMessage { get; set; }

			/// <summary>
			/// Indicates if Off message should be displayed
			/// </summary>
			public bool ShowOFFMessage { get; set; }

			/// <summary>
			/// Constructor
			/// </summary>
			public ErrorDetectionEventArgs()
			{
				// Both messages are shown unless a sender clears these flags.
				ShowONMessage = true;
				ShowOFFMessage = true;
			}
		}
		#endregion
		/// <summary>
		/// SCPI nodes for limit X data, shift and offset, each kept in a sweep and a zero-span
		/// variant. They start null and are assigned outside this file.
		/// </summary>
		private ScpiNode limitXDataSweep = null;
        private ScpiNode limitXDataZeroSpan = null;
        private ScpiNode limitXShiftSweep = null;
        private ScpiNode limitXShiftZeroSpan = null;
        private ScpiNode limitXOffsetSweep = null;
        private ScpiNode limitXOffsetZeroSpan = null;
	}

}
