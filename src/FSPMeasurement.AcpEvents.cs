/*
 * Handles the adjacent-channel power measurement's setting changes, engine callbacks, SCPI result
 * packing and display-line placement. Setting-change handlers adjust related parameters, may set
 * m_noisePowAcqNeeded to request a new noise acquisition, and then usually call AbortAndRestart so
 * the next sweep uses the new setup. Engine callbacks run under m_lock and end by setting
 * m_acpResultsHolder.IsDataReady. PerformACPMeasurement can feed trace A to the engine for
 * post-processing; UpdateACPScpiResult then packs the averaged carrier and offset-pair results
 * into one flat array. SetDisplayLinesDataForACP places the main-channel lines and passes the
 * outermost carrier's offset to SetAdjChDLData, which places the adjacent and alternate lines.
 */
namespace Agilent.SA.Measurements.FSP
{
	#region Using Directives

	using System;
	using System.ComponentModel;
	using Agilent.Physics;
	using Agilent.SA.Application;
	using Agilent.SA.Data;
	using Agilent.SA.Graph.DrawEngine;
	using Agilent.SA.GPSA;
	using Agilent.SA.Instrument;
	using Agilent.SA.Instrument.Shared;
	using Agilent.SA.InstInterfaces;
	using Agilent.SA.MAC;
	using Agilent.SA.Measurements;
	using Agilent.SA.Types;
	using Keysight.SA.Data;
	using Keysight.Ccl.Api.UI;
	using Keysight.Ccl.Api.UI.Scpi;
	using Agilent.Common.MemoryManager;
	#endregion
	
	/// <summary>
	///   Custom Measurement Class
	/// </summary>
	public partial class FSPMeasurement : GPSAMeasurement
	{
		#region MeasurementMethodSelection Methods

		/// <summary>
		/// Reacts to a new measurement method. During state recall it does nothing. Inside an outer
		/// deferred resolve it only applies the method's settings. Otherwise it wraps
		/// ChangeMeasurementMethod in its own DeferResolve/Resolve pair and then restarts.
		/// </summary>
		private void MeasurementMethod_Changed(object sender, EventArgs e)
		{
			if (ParentApplication.IsStateRecalling)
			{   // don't do this while recalling states from file
				return;
			}
			if (DependencyResolver.IsDeferResolve)
			{   // if changing mode from another parameter, don't do dependency stuff
				ChangeMeasurementMethod();
				return;
			}
			// don't toggle modes with manual sweep time, but don't show an error, either
			if (m_sweepGateState.Value && ( // manual sweep time
				(AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value == AclrEnum.MeasurementMethod.MODULATED ||
				(AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value == AclrEnum.MeasurementMethod.MODULATED_HIGH_SWEEPTIME))
			{
				// Writing PreviousValue back undoes a MODULATED or MODULATED_HIGH_SWEEPTIME choice
				// while m_sweepGateState is on, so the old method stays in force and no restart
				// happens.
				m_measurementMethodSelection.Value = m_measurementMethodSelection.PreviousValue;
				return;
			}
			DependencyResolver.DeferResolve();	// one big action
			ChangeMeasurementMethod();
			// Resolve runs only after ChangeMeasurementMethod, so dependent parameters see all of
			// its writes at once; AbortAndRestart then sweeps with the settled values.
			DependencyResolver.Resolve();
			AbortAndRestart();
		}

		/// <summary>
		/// Applies the settings for the selected method. It first sets the offset bandwidth flags
		/// for six offsets. Then, for FAST, LOW_NOISE and (outside ACP) MODULATED, it selects a
		/// Gaussian filter and copies the saved auto sweep time rules back into
		/// AcpAutoSweepTimeRules.
		/// </summary>
		private void ChangeMeasurementMethod()
		{
			// Indexes 0 to 5 of each offset array, so each array needs at least six entries or
			// this throws.
			for (int i = 0; i < 6; i++)
			{
				//couple offsetResBwModeArrayBS and offsetResBwModeArrayMS
				m_offsetResBwModeArrayBS[i].Value = true;
				m_offsetResBwModeArrayMS[i].Value = true;
				m_offsetVideoBwStateArrayBS[i].Value = true;
				m_offsetVideoBwStateArrayBS[i].Value = true;
			}


			// SafeGet combined with "as" can yield null for either parameter, so each restore
			// below checks both before copying.
			IEnumParameter acpAutoSweepTimeRulesSaved = DataDictionary.SafeGet("AcpAutoSweepTimeRulesSaved") as IEnumParameter;
			IEnumParameter acpAutoSweepTimeRules = DataDictionary.SafeGet("AcpAutoSweepTimeRules") as IEnumParameter;
			switch ((AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value)
			{
				// Any method other than the four listed keeps only the offset flag changes made
				// above.
				default: return;  // ignore this one 
				case AclrEnum.MeasurementMethod.FAST:
					RbwShape rbwShape = RbwShape.GAUSSIAN; /* Gaussian Shape */
					m_filterType.Value = rbwShape;
					// Outside the ACP measurement the resolution bandwidth and its mode go back to
					// their defaults; under ACP they keep their current values.
					if ((CurMeasEnum)m_curMeas.Value != CurMeasEnum.ACP)
					{//in IBWMT RBW should not  be restored to Auto since actuallly RBW is decided by Tx standard
						ResBW.Value = ResBW.DefaultValue;
						ResBwMode.Value = ResBwMode.DefaultValue;
					}
					if (acpAutoSweepTimeRules != null && acpAutoSweepTimeRulesSaved != null)
					{
						acpAutoSweepTimeRules.Value = acpAutoSweepTimeRulesSaved.Value;
					}
					break;
				case AclrEnum.MeasurementMethod.LOW_NOISE:
					rbwShape = RbwShape.GAUSSIAN; /* Gaussian Shape */
					m_filterType.Value = rbwShape;
					// LOW_NOISE caps resolution bandwidth at 30000 and switches it to manual, e.g.
					// 100000 becomes 30000 with mode false; values of 30000 or less keep both
					// value and mode.
					if (ResBW.Value > 30000)
					{
						ResBW.Value = 30000;
						ResBwMode.Value = false;
					}
					if (acpAutoSweepTimeRules != null && acpAutoSweepTimeRulesSaved != null)
					{
						acpAutoSweepTimeRules.Value = acpAutoSweepTimeRulesSaved.Value;
					}
					break;
				case AclrEnum.MeasurementMethod.MODULATED:
					// MODULATED changes settings only outside ACP: it turns noise correction off,
					// sets the Gaussian filter and restores the sweep time rules. Under ACP
					// nothing beyond the offset flags changes.
					if ((CurMeasEnum)m_curMeas.Value != CurMeasEnum.ACP)
					{
						NoiseCorrection.Value = false;
						rbwShape = RbwShape.GAUSSIAN; /* Gaussian Shape */
						m_filterType.Value = rbwShape;
						if (acpAutoSweepTimeRules != null && acpAutoSweepTimeRulesSaved != null)
						{
							acpAutoSweepTimeRules.Value = acpAutoSweepTimeRulesSaved.Value;
						}
					}
					break;
				// MODULATED_HIGH_SWEEPTIME adds nothing beyond the offset flag changes made before
				// the switch.
				case AclrEnum.MeasurementMethod.MODULATED_HIGH_SWEEPTIME:
					break;
			}
		}

		#endregion


		#region Attenuation Control
		/// <summary>
		/// Touching the minimum attenuation clip turns auto attenuation on before the restart, so
		/// the restarted sweep uses automatic attenuation.
		/// </summary>
		private void OptAttenMinClip_DataTouched(object sender, System.EventArgs e)
		{
			m_enforceAutoAtten.Value = true;
			AbortAndRestart(true);
		}
		#endregion

		/// <summary>
		/// Handles the noise engine's new-data event. For FAST and LOW_NOISE it copies the engine's
		/// point counts into the first result trace holder; for every method it then flags the
		/// results as ready.
		/// </summary>
		private void OnNewNoiseData(object source, EventArgs args)
		{
			// m_lock is also taken by OnEngineNewData, so the two callbacks never update the trace
			// holder and the ready flag at the same time.
			lock (m_lock)
			{
				if ((AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value == AclrEnum.MeasurementMethod.FAST ||
					 (AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value == AclrEnum.MeasurementMethod.LOW_NOISE)
				{
					m_resultTraceHolders[0].NumberOfPoints = m_acprEngine.DataAmount;
					m_resultTraceHolders[0].ValidNumberOfPoints = m_acprEngine.NumberOfValidPoints;
				}

				m_acpResultsHolder.IsDataReady = true;
			}
		}

		private void OnEngineNewData(object source, EventArgs args)
		{
			lock (m_lock)
			{
				// The trace is read before the ready flag is raised, so anything that sees the
				// flag finds the new trace already in place.
				GetTrace(false);
				m_acpResultsHolder.IsDataReady = true;
			}
		}

		private void OnACPEngineCompleted(object source, EventArgs args)
		{
			// Only when CurAcpMcacIsHsp holds does engine completion stop measurement control; in
			// other cases this callback does nothing.
			if (CurAcpMcacIsHsp)
			{
				SignalMeasControlEv(MeasControlEv.Stop);
			}
		}

		private void PowerPsdReference_Changed(object sender, EventArgs e)
		{
			// Only index 0 of the power reference mode array is checked. When it is false the
			// change forces a restart; when it is true no restart happens here.
			RadioDevice curChannel = (RadioDevice)0;
			if (!m_powerReferenceModeArray[(int)curChannel].Value)
			{
				ForceRestart(sender, e);
			}
		}

		private void NoiseCorrection_Changed(object sender, EventArgs e)
		{
			// Turning noise correction on requests a new noise acquisition. Turning it off leaves
			// any pending request as it is. Both paths restart.
			if (NoiseCorrection.Value)
			{
				m_noisePowAcqNeeded.Value = true;
			}
			AbortAndRestart();
		}

		/// <summary>
		/// Converts every PSD reference by 60 dB, because 1 MHz is 10^6 Hz, i.e. 60 dB. For
		/// example, -30 dBm/MHz becomes -90 dBm/Hz. The shift is applied on every call, so this
		/// relies on being called once per real unit change.
		/// </summary>
		private void PsdUnit_Changed(object sender, EventArgs e)
		{
			if ((PowerSpectralDensityUnit)m_psdUnit.Value == PowerSpectralDensityUnit.DBMHZ)
			{
				foreach (IDoubleParameter param in m_psdReferenceArray)
				{
					param.Value -= 60;
					param.FormattedValueSuffix = "dBm/Hz";
				}
			}
			else
			{
				foreach (IDoubleParameter param in m_psdReferenceArray)
				{
					param.Value += 60;
					param.FormattedValueSuffix = "dBm/MHz";
				}
			}
			AbortAndRestart();
		}

		/// <summary>
		/// Requests a new noise acquisition when noise correction is on, without restarting.
		/// ReAcqNoiseCorrectionAndRestart below does the same and then restarts.
		/// </summary>
		private void ReAcqNoiseCorrection(object sender, EventArgs e)
		{
			if (NoiseCorrection.Value)
			{
				m_noisePowAcqNeeded.Value = true;
			}
		}

		private void ReAcqNoiseCorrectionAndRestart(object sender, EventArgs e)
		{
			if (NoiseCorrection.Value)
			{
				m_noisePowAcqNeeded.Value = true;
			}
			AbortAndRestart();
		}

		/// <summary>
		/// Gives AbortAndRestart an event-handler signature so it can be attached to parameter
		/// events.
		/// </summary>
		private void ForceRestart(object sender, System.EventArgs e)
		{
			AbortAndRestart();
		}

		public void Log2File(string strMsg)
		{
			Log2File(strMsg, 0);
		}
		public void Log2File(string strMsg, int intLevel)
		{
			return;
		}

		/// <summary>
		/// Returns the full result array rather than only its first entry.
		/// </summary>
		public double[] PerformACPMeasurement()
		{
			return PerformACPMeasurement(false);
		}

		/// <summary>
		/// Builds the SCPI result array. Unless CurAcpMcacIsHsp holds, it sets up ACP, copies trace
		/// A into m_aclrRawData and runs the engine in post-process-only mode. It then processes
		/// and packs the results. Any exception during processing or packing yields an array filled
		/// with -999.
		/// </summary>
		public double[] PerformACPMeasurement(bool b1Value)
		{
			//run acp engine...
			if (!CurAcpMcacIsHsp)
			{
				OnSetupACP();
				Log2File("OnSetupACP()");

				double[] traceA = m_traceDataAdapter.GetTraceData(FSPTraceMapping.TraceA);
				// The copy length is the smaller of sweep points and trace length, e.g. 1001 sweep
				// points with an 801-point trace copies 801 values.
				int iLength = (int)SweepTimePtsUI.SweepPoints.Value;
				if (iLength > (int)traceA.Length)
				{
					iLength = (int)traceA.Length;
				}
				m_aclrRawData.Resize(iLength);
				for (int i = 0; i < iLength; i++)
				{
					m_aclrRawData[i] = (float)traceA[i];
				}
				m_acprEngine.RawData = m_aclrRawData;
				Log2File("m_acprEngine.RawData = m_aclrRawData");
				// ExecutePostProcessOnly is set only around this Execute and cleared afterwards,
				// so other engine runs execute in full.
				m_acprEngine.ExecutePostProcessOnly = true;
				m_acprEngine.Execute();
				m_acprEngine.ExecutePostProcessOnly = false;
				Log2File("m_acprEngine.Execute()");
			}

			// When CurAcpMcacIsHsp holds, the engine is not run here; processing uses whatever
			// results the engine already produced.
			try
			{
				OnProcessResultsACP();
				Log2File("OnProcessResultsACP()");
				return UpdateACPScpiResult(b1Value);
			}
			catch (System.Exception)
			{
				IIntParameter nAcpAcPairsParam = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.FSPAcpAcPairsNumber);
				int iFacilityLoadCh = this.TxChannelCountMap2XAQueryOnly;
				// The fallback array holds the carrier count plus two entries per pair, e.g. 1
				// carrier and 2 pairs gives 5 entries of -999. It has no total-power slot, which
				// the multi-carrier layout adds.
				double[] arResultData = new double[iFacilityLoadCh + (nAcpAcPairsParam.Value) * 2];
				for (int i = 0; i < arResultData.Length; i++)
				{
					arResultData[i] = -999;
				}
				if (b1Value)
				{
					return new double[] { arResultData[0] };
				}
				return arResultData;
			}
		}

		/// <summary>
		/// Packs the averaged results for SCPI. In the averaged arrays, carriers sit at index 6
		/// onward. The first value of pair k is index 5-k, and its second value is index 6 +
		/// carrier count + k. Each pair slot is filled only while k is below both the configured
		/// pair count and six.
		/// </summary>
		public double[] UpdateACPScpiResult(bool b1Value)
		{
			IIntParameter nAcpAcPairsParam = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.FSPAcpAcPairsNumber);
			IEnumParameter acpMode = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.FSPAcpMode);

			int iFacilityLoadCh = TxChannelCountMap2XAQueryOnly;
			double[] arResultData;
			// Single carrier layout: carrier power, then two values per pair, with no total-power
			// slot. For example, 2 pairs gives length 5: abs[6], r[5], r[7], r[4], r[8].
			if (iFacilityLoadCh == 1)
			{
				int iACPair = nAcpAcPairsParam.Value;
				arResultData = new double[iFacilityLoadCh + 2 * iACPair];

				// The carrier power always comes from the absolute results, even in relative mode.
				arResultData[0] = m_averagedAbsResults[6];
				// save absolute or relative power
				if (acpMode.Value.Equals(AcpModeEnum.Absolute))
				{
					// A pair count above 6 makes the array longer than 13, and the entries past 12
					// stay 0.
					if (nAcpAcPairsParam.Value > 0)
					{
						arResultData[1] = m_averagedAbsResults[5];
						arResultData[2] = m_averagedAbsResults[6 + iFacilityLoadCh];
					}
					if (nAcpAcPairsParam.Value > 1)
					{
						arResultData[3] = m_averagedAbsResults[4];
						arResultData[4] = m_averagedAbsResults[6 + iFacilityLoadCh + 1];
					}
					if (nAcpAcPairsParam.Value > 2)
					{
						arResultData[5] = m_averagedAbsResults[3];
						arResultData[6] = m_averagedAbsResults[6 + iFacilityLoadCh + 2];
					}
					if (nAcpAcPairsParam.Value > 3)
					{
						arResultData[7] = m_averagedAbsResults[2];
						arResultData[8] = m_averagedAbsResults[6 + iFacilityLoadCh + 3];
					}
					if (nAcpAcPairsParam.Value > 4)
					{
						arResultData[9] = m_averagedAbsResults[1];
						arResultData[10] = m_averagedAbsResults[6 + iFacilityLoadCh + 4];
					}
					if (nAcpAcPairsParam.Value > 5)
					{
						arResultData[11] = m_averagedAbsResults[0];
						arResultData[12] = m_averagedAbsResults[6 + iFacilityLoadCh + 5];
					}
				}
				else
				{
					if (nAcpAcPairsParam.Value > 0)
					{
						arResultData[1] = m_averagedRelResults[5];
						arResultData[2] = m_averagedRelResults[6 + iFacilityLoadCh];
					}

					if (nAcpAcPairsParam.Value > 1)
					{
						arResultData[3] = m_averagedRelResults[4];
						arResultData[4] = m_averagedRelResults[6 + iFacilityLoadCh + 1];
					}
					if (nAcpAcPairsParam.Value > 2)
					{
						arResultData[5] = m_averagedRelResults[3];
						arResultData[6] = m_averagedRelResults[6 + iFacilityLoadCh + 2];
					}
					if (nAcpAcPairsParam.Value > 3)
					{
						arResultData[7] = m_averagedRelResults[2];
						arResultData[8] = m_averagedRelResults[6 + iFacilityLoadCh + 3];
					}
					if (nAcpAcPairsParam.Value > 4)
					{
						arResultData[9] = m_averagedRelResults[1];
						arResultData[10] = m_averagedRelResults[6 + iFacilityLoadCh + 4];
					}
					if (nAcpAcPairsParam.Value > 5)
					{
						arResultData[11] = m_averagedRelResults[0];
						arResultData[12] = m_averagedRelResults[6 + iFacilityLoadCh + 5];
					}
				}
			}
			else
			{
				int iACPair = nAcpAcPairsParam.Value;
				// Multi-carrier layout: one slot per carrier, then the total carrier power, then
				// two values per pair. For example, 2 carriers and 1 pair gives abs[6], abs[7],
				// total, r[5], r[8].
				arResultData = new double[iFacilityLoadCh + 1 + 2 * iACPair];
				for (int i = 0; i < iFacilityLoadCh; i++)
				{
					arResultData[i] = m_averagedAbsResults[6 + i];
				}
				arResultData[iFacilityLoadCh] = m_averagedTotalCarrierPower;

				// save absolute or relative power
				if (acpMode.Value.Equals(AcpModeEnum.Absolute))
				{
					if (nAcpAcPairsParam.Value > 0)
					{
						arResultData[iFacilityLoadCh + 1] = m_averagedAbsResults[5];
						arResultData[iFacilityLoadCh + 2] = m_averagedAbsResults[6 + iFacilityLoadCh];
					}
					if (nAcpAcPairsParam.Value > 1)
					{
						arResultData[iFacilityLoadCh + 3] = m_averagedAbsResults[4];
						arResultData[iFacilityLoadCh + 4] = m_averagedAbsResults[6 + iFacilityLoadCh + 1];
					}
					if (nAcpAcPairsParam.Value > 2)
					{
						arResultData[iFacilityLoadCh + 5] = m_averagedAbsResults[3];
						arResultData[iFacilityLoadCh + 6] = m_averagedAbsResults[6 + iFacilityLoadCh + 2];
					}
					if (nAcpAcPairsParam.Value > 3)
					{
						arResultData[iFacilityLoadCh + 7] = m_averagedAbsResults[2];
						arResultData[iFacilityLoadCh + 8] = m_averagedAbsResults[6 + iFacilityLoadCh + 3];
					}
					if (nAcpAcPairsParam.Value > 4)
					{
						arResultData[iFacilityLoadCh + 9] = m_averagedAbsResults[1];
						arResultData[iFacilityLoadCh + 10] = m_averagedAbsResults[6 + iFacilityLoadCh + 4];
					}
					if (nAcpAcPairsParam.Value > 5)
					{
						arResultData[iFacilityLoadCh + 11] = m_averagedAbsResults[0];
						arResultData[iFacilityLoadCh + 12] = m_averagedAbsResults[6 + iFacilityLoadCh + 5];
					}
				}
				else
				{
					if (nAcpAcPairsParam.Value > 0)
					{
						arResultData[iFacilityLoadCh + 1] = m_averagedRelResults[5];
						arResultData[iFacilityLoadCh + 2] = m_averagedRelResults[6 + iFacilityLoadCh];
					}

					if (nAcpAcPairsParam.Value > 1)
					{
						arResultData[iFacilityLoadCh + 3] = m_averagedRelResults[4];
						arResultData[iFacilityLoadCh + 4] = m_averagedRelResults[6 + iFacilityLoadCh + 1];
					}
					if (nAcpAcPairsParam.Value > 2)
					{
						arResultData[iFacilityLoadCh + 5] = m_averagedRelResults[3];
						arResultData[iFacilityLoadCh + 6] = m_averagedRelResults[6 + iFacilityLoadCh + 2];
					}
					if (nAcpAcPairsParam.Value > 3)
					{
						arResultData[iFacilityLoadCh + 7] = m_averagedRelResults[2];
						arResultData[iFacilityLoadCh + 8] = m_averagedRelResults[6 + iFacilityLoadCh + 3];
					}
					if (nAcpAcPairsParam.Value > 4)
					{
						arResultData[iFacilityLoadCh + 9] = m_averagedRelResults[1];
						arResultData[iFacilityLoadCh + 10] = m_averagedRelResults[6 + iFacilityLoadCh + 4];
					}
					if (nAcpAcPairsParam.Value > 5)
					{
						arResultData[iFacilityLoadCh + 11] = m_averagedRelResults[0];
						arResultData[iFacilityLoadCh + 12] = m_averagedRelResults[6 + iFacilityLoadCh + 5];
					}
				}
			}
			// With b1Value set, only the first carrier's power is returned.
			if (b1Value)
			{
				return new double[] { arResultData[0] };
			}
			return arResultData;
		}

		/// <summary>
		/// Outside ACP/MCAC this turns every main and sub line off. In HSP mode it leaves the lines
		/// untouched. Otherwise it enables two main lines per carrier, for up to 4 carriers, placed
		/// symmetrically around the center frequency.
		/// </summary>
		public void SetDisplayLinesDataForACP()
		{
			IBooleanParameterArray mainDLStatesArr = DataDictionary.SafeGet<IBooleanParameterArray>(FSPNameStrings.MainChVertDLStates);
			IBooleanParameterArray subDLStatesArr = DataDictionary.SafeGet<IBooleanParameterArray>(FSPNameStrings.SubChVertDLStates);

			if (!CurMeasIsAcpMcac)
			{
				for (int i = 0; i < mainDLStatesArr.Size; i++)
				{
					mainDLStatesArr[i].Value = false;
				}
				for (int i = 0; i < subDLStatesArr.Size; i++)
				{
					subDLStatesArr[i].Value = false;
				}
				return;
			}
			else if (CurMeasIsAcpMcac && CurAcpMcacIsHsp)
			{
				return;
			}

			IDoubleParameterArray mainDLFreqsArr = DataDictionary.SafeGet<IDoubleParameterArray>(FSPNameStrings.MainChVertDLFreqs);

			int chCount = TxChannelCountMap2XA;

			// Maximum of 4 Main Lines can be drawn in UI 
			double chBW = (DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.FSPAcpChannelBandwidth)).Value;
			double chSpacingBW = (DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.FSPAcpChannelSpacing)).Value;
			double cForm = CenterFrequency.Value;
			double txChOffset = 0.0;

			// Carrier counts above 4 are clamped to 4, which enables 8 lines and requires at least
			// 8 entries in mainDLFreqsArr. A count below 1 matches no case, so no line is enabled
			// and txChOffset stays 0.
			chCount = chCount > 4 ? 4 : chCount;
			for (int i = 0; i < mainDLStatesArr.Size; i++)
			{
				if (i < chCount * 2)
				{
					mainDLStatesArr[i].Value = true;
				}
				else
				{
					mainDLStatesArr[i].Value = false;
				}
			}
			// Example for 2 carriers with 5 MHz spacing and 3.84 MHz bandwidth: lines sit at
			// CF±0.58 MHz and CF±4.42 MHz, and txChOffset is 2.5 MHz. The 3-carrier case centers
			// one carrier on CF and places the others at ±spacing.
			switch (chCount)
			{
				case 1:
					//main ch-CF
					mainDLFreqsArr[0].Value = cForm + chBW / 2;
					mainDLFreqsArr[1].Value = cForm - chBW / 2;
					txChOffset = 0.0;
					break;

				case 2:
					//main ch-CF
					mainDLFreqsArr[0].Value = cForm + (chSpacingBW / 2 - chBW / 2);
					mainDLFreqsArr[1].Value = cForm - (chSpacingBW / 2 - chBW / 2);
					mainDLFreqsArr[2].Value = cForm + (chSpacingBW / 2 + chBW / 2);
					mainDLFreqsArr[3].Value = cForm - (chSpacingBW / 2 + chBW / 2);

					txChOffset = chSpacingBW / 2;
					break;

				case 3:
					//main ch-CF
					mainDLFreqsArr[0].Value = cForm + chBW / 2;
					mainDLFreqsArr[1].Value = cForm - chBW / 2;
					mainDLFreqsArr[2].Value = cForm + (chSpacingBW - chBW / 2);
					mainDLFreqsArr[3].Value = cForm - (chSpacingBW - chBW / 2);
					mainDLFreqsArr[4].Value = cForm + (chSpacingBW + chBW / 2);
					mainDLFreqsArr[5].Value = cForm - (chSpacingBW + chBW / 2);
					txChOffset = chSpacingBW;
					break;

				case 4:
					//main ch-CF
					mainDLFreqsArr[0].Value = cForm + (chSpacingBW / 2 - chBW / 2);
					mainDLFreqsArr[1].Value = cForm - (chSpacingBW / 2 - chBW / 2);
					mainDLFreqsArr[2].Value = cForm + (chSpacingBW / 2 + chBW / 2);
					mainDLFreqsArr[3].Value = cForm - (chSpacingBW / 2 + chBW / 2);
					mainDLFreqsArr[4].Value = cForm + (chSpacingBW / 2 * 3 - chBW / 2);
					mainDLFreqsArr[5].Value = cForm - (chSpacingBW / 2 * 3 - chBW / 2);
					mainDLFreqsArr[6].Value = cForm + (chSpacingBW / 2 * 3 + chBW / 2);
					mainDLFreqsArr[7].Value = cForm - (chSpacingBW / 2 * 3 + chBW / 2);
					txChOffset = chSpacingBW / 2 * 3;
					break;
			}
			// txChOffset is the center of the outermost carrier, so the adjacent and alternate
			// lines are measured from that carrier instead of from CF.
			SetAdjChDLData(txChOffset);
		}

		/*
		 * Set sub channel adj. channels display lines data (4 modes)
		 */

		private void SetAdjChDLData(double txChOffset)
		{
			// Places up to three pairs of sub lines, four lines per pair, with edges at
			// CF±(spacing∓bandwidth/2+txChOffset). For example, txChOffset 2.5 MHz, adjacent
			// spacing 5 MHz and adjacent bandwidth 3.84 MHz give lines at CF±5.58 MHz and CF±9.42
			// MHz.
			IDoubleParameterArray subDLFreqsArr = DataDictionary.SafeGet<IDoubleParameterArray>(FSPNameStrings.SubChVertDLFreqs);
			IBooleanParameterArray subDLStatesArr = DataDictionary.SafeGet<IBooleanParameterArray>(FSPNameStrings.SubChVertDLStates);

			// Maximum of 3 Sub Lines can be drawn in UI 
			int acpPairsNumber = (DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.FSPAcpAcPairsNumber)).Value;
			double baseBW = (DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.FSPAcpChannelBandwidth)).Value;
			double adjBW = (DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.FSPAcpAdjChannelBandwidth)).Value;
			double alt1BW = (DataDictionary.SafeGet<IFrequencyParameterArray>(FSPNameStrings.FSPAcpAltChannelBandwidth))[0].Value;
			double alt2BW = (DataDictionary.SafeGet<IFrequencyParameterArray>(FSPNameStrings.FSPAcpAltChannelBandwidth))[1].Value;

			double baseSpacingBW = (DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.FSPAcpChannelSpacing)).Value;
			double adjSpacingBW = (DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.FSPAcpAdjChannelSpacing)).Value;
			double alt1SpacingBW = (DataDictionary.SafeGet<IFrequencyParameterArray>(FSPNameStrings.FSPAcpAltChannelSpacing))[0].Value;
			double alt2SpacingBW = (DataDictionary.SafeGet<IFrequencyParameterArray>(FSPNameStrings.FSPAcpAltChannelSpacing))[1].Value;

			double cForm = CenterFrequency.Value;

			//check if main channel data have less than Maximum number, then fill 0
			acpPairsNumber = acpPairsNumber > 3 ? 3 : acpPairsNumber;
			// Pair counts above 3 are clamped to 3, so at most 12 states are on; subDLFreqsArr
			// then needs 12 entries.
			for (int i = 0; i < subDLStatesArr.Size; i++)
			{
				if (i < acpPairsNumber * 4)
				{
					subDLStatesArr[i].Value = true;
				}
				else
				{
					subDLStatesArr[i].Value = false;
				}
			}

			// adjacent ch
			if (acpPairsNumber > 0)
			{
				//sub ch-CF
				subDLFreqsArr[0].Value = cForm + (adjSpacingBW - adjBW / 2 + txChOffset);
				subDLFreqsArr[1].Value = cForm - (adjSpacingBW - adjBW / 2 + txChOffset);

				//sub ch-CF
				subDLFreqsArr[2].Value = cForm + (adjSpacingBW + adjBW / 2 + txChOffset);
				subDLFreqsArr[3].Value = cForm - (adjSpacingBW + adjBW / 2 + txChOffset);
			}
			// alternate 1 ch
			if (acpPairsNumber > 1)
			{
				//sub ch-CF
				subDLFreqsArr[4].Value = cForm + (alt1SpacingBW - alt1BW / 2 + txChOffset);
				subDLFreqsArr[5].Value = cForm - (alt1SpacingBW - alt1BW / 2 + txChOffset);

				//sub ch-CF
				subDLFreqsArr[6].Value = cForm + (alt1SpacingBW + alt1BW / 2 + txChOffset);
				subDLFreqsArr[7].Value = cForm - (alt1SpacingBW + alt1BW / 2 + txChOffset);
			}
			// alternate 2 ch
			if (acpPairsNumber > 2)
			{
				//sub ch-CF
				subDLFreqsArr[8].Value = cForm + (alt2SpacingBW - alt2BW / 2 + txChOffset);
				subDLFreqsArr[9].Value = cForm - (alt2SpacingBW - alt2BW / 2 + txChOffset);

				//sub ch-CF
				subDLFreqsArr[10].Value = cForm + (alt2SpacingBW + alt2BW / 2 + txChOffset);
				subDLFreqsArr[11].Value = cForm - (alt2SpacingBW + alt2BW / 2 + txChOffset);
			}
		} // SetAdjChDLData

		/// <summary>
		/// Binds the AutoAlign boolean to ":CALibration:STATe" as both a SCPI command and a query.
		/// </summary>
		public void AddMeasScpi_CALibration(ScpiTree theTree)
		{
			IBooleanParameter auto_align = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.AutoAlign);
			ScpiExtender.SetScpiCommand(auto_align, ":CALibration:STATe");
			ScpiExtender.SetScpiQuery(auto_align, ":CALibration:STATe");
		}
	}
}
