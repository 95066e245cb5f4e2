/*
 * Adds to the measurement class a resolution-bandwidth setter and getter, the SCPI nodes for
 * STATus, SYSTem, UNIT, UNIT2 and TRACe, and the handlers behind the IQ data queries. Most SCPI
 * entries bind an existing data-dictionary parameter to a command and query path, while a few
 * build nodes by hand and reuse handlers already in the tree. AddMeasScpi_TRACe wires the DATA?,
 * COUNt? and SPECial? queries to handlers that run a measurement, wait for it, and copy arrays
 * from FspIqMac while holding a lock on FspIqMac.FspIqMacEngine. Most copies are capped by the IQ
 * sample count parameter. AddMeasScpi_STATus and the ERRor:CLEar:ALL entry need SYSTem:ERRor:NEXT
 * and *CLS to be in the tree already.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.Data;
using Agilent.SA.Dsp;
using Agilent.SA.FSP;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.PlatformDatabase;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
	// FSP Measurement

	// class FSPMeasurement implementation
	public partial class FSPMeasurement : GPSAMeasurement
	{
		/// <summary>
		/// Sets the resolution bandwidth and, only when the RSRLC mode is EMC and the RBW type is
		/// pulse, first sets the EMC standard from the bandwidth. Values from 10 kHz to 100 kHz
		/// inclusive select MIL, and any other value selects CISPR. For example, 120e3 gives CISPR
		/// and 10e3 gives MIL. The standard is written before the bandwidth value.
		/// </summary>
		public void BWUIAction(double bw)
		{
			var rbw = DataDictionary.SafeGet<IFrequencyParameter>("Resolution Band Width");
			var emc = DataDictionary.SafeGet<IEnumParameter>(Agilent.SA.Names.EmcStandard);
			var rbwType = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.FSPRbwType);
			var RSRLCTypeParameter = DataDictionary.SafeGet<IEnumParameter>("Current RSRLC Mode");
			if ((FSPRLCType)RSRLCTypeParameter.Value == FSPRLCType.EMC && (RSRbwType)rbwType.Value == RSRbwType.PULSe)
			{
				if (bw > 100e3 || bw < 10e3)
				{
					emc.Value = Types.EmcStandard.CISPR;
				}
				else
				{
					emc.Value = Types.EmcStandard.MIL;
				}
			}
			rbw.Value = bw;
		}

		/// <summary>
		/// Reads the current resolution bandwidth and changes no state.
		/// </summary>
		public double BWQueryUIAction()
		{
			var rbw = DataDictionary.SafeGet<IFrequencyParameter>("Resolution Band Width");
			return rbw.Value;
		}

		public void AddMeasScpi_STATus(ScpiTree theTree)
		{
			// Add a STATus branch under the ROOT
			ScpiNode statusNode = theTree.FindNode("STATus");
			if (null == statusNode)
				statusNode = theTree.AddNodeToRoot("STATus");

			// Walks SYSTem, ERRor and NEXT with no null checks, so those nodes must exist before
			// this method runs.
			ScpiNode nVsErrorQueue = theTree.FindNode("SYSTem").FindChild("ERRor").FindChild("NEXT");
			ScpiNode nVsQueue = new ScpiNode("QUEue");
			// STATus:QUEue[:NEXT] reuses the command and query handlers of SYSTem:ERRor:NEXT, so
			// both paths act on the same error queue.
			ScpiNode nQueueNext = new ScpiNode("[NEXT]", nVsErrorQueue.Command, nVsErrorQueue.Query);
			nVsQueue.AddChild(nQueueNext);
			statusNode.AddChild(nVsQueue);
		}

		public void AddMeasScpi_SYSTem(ScpiTree theTree)
		{
			// Find system node
			ScpiNode systemNode = theTree.FindNode("SYSTem");
			if (null == systemNode)
				systemNode = theTree.AddNodeToRoot("SYSTem");
			#region START SCPI StartCurScpiEntry
			#region START :SYSTem:COMMunicate:GPIB[:SELF]:RTERminator SCPI StartCurScpiEntry

			// Binds the GPIB receive terminator parameter to one path for both setting and
			// querying.
			IEnumParameter systemCommGPIBSelfRT = SystemSF.SystemCommGPIBSelfRter;

			ScpiExtender.SetScpiCommand(systemCommGPIBSelfRT, "SYSTem:COMMunicate:GPIB[:SELF]:RTERminator");
			ScpiExtender.SetScpiQuery(systemCommGPIBSelfRT, "SYSTem:COMMunicate:GPIB[:SELF]:RTERminator");

			#endregion

			#region START :SYSTem:DISPlay:FPANel SCPI StartCurScpiEntry

			// FPANel under DISPlay is bound to the SystemNoUseOffBoolean parameter as it stands.
			ScpiExtender.SetScpiCommand(SystemSF.SystemNoUseOffBoolean, ":SYSTem:DISPlay:FPANel");
			ScpiExtender.SetScpiQuery(SystemSF.SystemNoUseOffBoolean, ":SYSTem:DISPlay:FPANel");

			#endregion

			#region START :SYSTem:DISPlay:UPDate SCPI StartCurScpiEntry

			// The DisplayEnable parameter backs both the set and query forms of
			// :SYSTem:DISPlay:UPDate.
			IBooleanParameter displayEnable = DataDictionary.SafeGet<IBooleanParameter>("DisplayEnable");

			ScpiExtender.SetScpiCommand(displayEnable, ":SYSTem:DISPlay:UPDate");
			ScpiExtender.SetScpiQuery(displayEnable, ":SYSTem:DISPlay:UPDate");

			#endregion

			#region START :SYSTem:ERRor:CLEar:ALL SCPI StartCurScpiEntry

			// Requires that *CLS and SYSTem:ERRor are already present; FindChild is used without a
			// null check.
			ScpiNode clsNode = theTree.FindNode("*CLS");
			ScpiNode nErrorNode = systemNode.FindChild("ERRor");
			ScpiNode nClearNode = new ScpiNode("CLEar");

			// Command only, reusing the *CLS command
			ScpiNode nClearAllNode = new ScpiNode("ALL", clsNode.Command, null);

			// CLEar:ALL is given a command and no query, so it runs the same handler as *CLS and
			// has no query form.
			nClearNode.AddChild(nClearAllNode);
			nErrorNode.AddChild(nClearNode);

			#endregion

			#region START :SYSTem:FPANel SCPI StartCurScpiEntry

			// The KeyboardLockout parameter is exposed as SYSTem:FPANel.
			IBooleanParameter keyboardLockout = DataDictionary.SafeGet<IBooleanParameter>("KeyboardLockout");

			ScpiExtender.SetScpiCommand(keyboardLockout, "SYSTem:FPANel");
			ScpiExtender.SetScpiQuery(keyboardLockout, "SYSTem:FPANel");

			#endregion

			#region START :SYSTem:PRESet:COMPatible SCPI StartCurScpiEntry

			// The preset compatibility setting is an enum parameter exposed for both set and
			// query.
			IEnumParameter systPresComp = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.SystPresComp);

			ScpiExtender.SetScpiCommand(systPresComp, ":SYSTem:PRESet:COMPatible");
			ScpiExtender.SetScpiQuery(systPresComp, ":SYSTem:PRESet:COMPatible");

			#endregion

			#region UNIT:PROBE Probe power units

			// UNIT:PROBe{PW | DBM}

			IBooleanParameter parameter = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.UnitProbe);
			// The same UnitProbe parameter is bound again under UNIT2 in AddMeasScpi_SYSTem2, so
			// both paths read and write one value.
			ScpiExtender.SetScpiCommand(parameter, "UNIT:PROBe");
			ScpiExtender.SetScpiQuery(parameter, "UNIT:PROBe");



			#endregion

			#endregion END

			// Registers the UNIT2 entries after the SYSTem and UNIT entries.
			AddMeasScpi_SYSTem2(theTree);
		}

		/// <summary>
		/// Finds or creates the UNIT2 root node and binds UNIT2:PROBe to the shared UnitProbe
		/// parameter.
		/// </summary>
		private void AddMeasScpi_SYSTem2(ScpiTree theTree)
		{
			// Find UNIT2 node
			ScpiNode unit2Node = theTree.FindNode("UNIT2");
			if (null == unit2Node)
				unit2Node = theTree.AddNodeToRoot("UNIT2");
			#region START SCPI StartCurScpiEntry

			#region UNIT2:PROBE Probe power units

			// UNIT2:PROBe{PW | DBM}
			IBooleanParameter parameter = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.UnitProbe);
			ScpiExtender.SetScpiCommand(parameter, "UNIT2:PROBe");
			ScpiExtender.SetScpiQuery(parameter, "UNIT2:PROBe");

			#endregion

			#endregion END

		}

		// Formats are ASCII or real (32, 64)
		#region    QueryUIAction :TRACe<5|6>[:DATA]?
		// Return the TRACe:DATA?
		public event ListQueryDelegate OnTraceIqDataQuery;

		public ListValue TraceIqDataUIAction()
		{
			IBooleanParameter useIQHandler = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.UseIQHandler);

			if (!useIQHandler.Value)
			{
				return new ListValue(new double[0]);
			}

			return new ListValue(PerformIQMeasurement());
		}

		public double[] PerformIQMeasurement()
		{
			((ApplicationBase)(FSPApplication)ParentApplication).InitRestart(null);
			WaitMeasureDone();

			double[] iqData = new double[0];
			// Holds the engine lock for the whole copy so that no other code locking the same
			// object runs during it.
			lock (FspIqMac.FspIqMacEngine)
			{
				if (FspIqMac.ResampledV != null)
				{
					var count = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.IQSetSampleCount);

					int iSamples = FspIqMac.ResampledV.Length / 2;
					int iSize = iSamples;
					if (iSize > count.Value)
						iSize = count.Value;

					iqData = new double[iSize * 2];

					IRelativeAmplitudeParameter refOffset = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("ReferenceLevelOffset");
					// An offset within 1e-9 of zero is treated as zero, and the values are copied
					// unchanged.
					if (Math.Abs(refOffset.Value - 0.0) < 1e-9)
					{
						for (int i = 0; i < iSize; i++)
						{
							iqData[i] = FspIqMac.ResampledV[i];
							iqData[iSize + i] = FspIqMac.ResampledV[iSamples + i];
						}
					}
					else
					{
						for (int i = 0; i < iSize; i++)
						{
							iqData[i] = FspIqMac.ResampledV[i] + refOffset.Value;
							iqData[iSize + i] = FspIqMac.ResampledV[iSamples + i] + refOffset.Value;
						}
					}
				}
			}
			return iqData;
		}

		/// <summary>
		/// Backs TRACe:IQ:DATA:COUNt? by running a fresh measurement.
		/// </summary>
		public int TraceIqDataCountUIAction()
		{
			return PerformIQMeasurementCount();
		}

		/// <summary>
		/// Aborts, starts a new measurement and waits for it. It returns the number of samples per
		/// channel, which is half the length of ResampledV, or 0 when ResampledV is null. Unlike
		/// the DATA? path, this count is not capped by the sample count parameter.
		/// </summary>
		public int PerformIQMeasurementCount()
		{
			Abort();
			InitiateMeasurement();
			WaitMeasureDone();

			lock (FspIqMac.FspIqMacEngine)
			{
				if (FspIqMac.ResampledV != null)
				{
					return FspIqMac.ResampledV.Length / 2;
				}
			}
			return 0;
		}

		public event ListParamQueryDelegate OnTraceIqDataSpecQuery;
		/// <summary>
		/// Returns an empty list when UseIQHandler is false. Otherwise it passes the parsed
		/// category list to PerformIQSpecMeasurement.
		/// </summary>
		public ListValue TraceIqDataSpecUIAction(ListValue lstVal)
		{
			IBooleanParameter useIQHandler = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.UseIQHandler);

			if (!useIQHandler.Value)
			{
				return new ListValue(new double[0]);
			}

			return new ListValue(PerformIQSpecMeasurement(lstVal));
		}

		/// <summary>
		/// Runs a fresh measurement and picks the data category from the first list element only.
		/// The default result is a one-element array, which is returned when the chosen source
		/// array is null or the category has no case. Every branch copies from the start of its
		/// source array, capped by the sample count parameter.
		/// </summary>
		public double[] PerformIQSpecMeasurement(ListValue lstVal)
		{
			Abort();
			InitiateMeasurement();
			WaitMeasureDone();
			double[] iqData = new double[1];

			SAIQDataCategory typeOfData = (SAIQDataCategory)lstVal[0];
			lock (FspIqMac.FspIqMacEngine)
			{
				switch (typeOfData)
				{
					case SAIQDataCategory.IQ:
					case SAIQDataCategory.IF:
						// IQ and IF copy the first 2 × count values of IQ_Volts in their stored
						// order, with no I/Q block split. For example, a count of 600 with an
						// IQ_Volts length of 1000 gives iSize 500 and 1000 values.
						if (FspIqMac.IQ_Volts != null)
						{
							var count = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.IQSetSampleCount);
							int iSize = count.Value;
							if (iSize * 2 > FspIqMac.IQ_Volts.Length)
								iSize = FspIqMac.IQ_Volts.Length / 2;
							iqData = new double[iSize * 2];
							for (int i = 0; i < iSize * 2; i++)
							{
								iqData[i] = FspIqMac.IQ_Volts[i];
							}
						}
						break;
					case SAIQDataCategory.IQDbm:
						// IQDbm gives one averaged value per sample, capped by the array length.
						if (FspIqMac.IQ_dBm_Avg != null)
						{
							var count = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.IQSetSampleCount);
							int iSize = count.Value;
							if (iSize > FspIqMac.IQ_dBm_Avg.Length)
								iSize = FspIqMac.IQ_dBm_Avg.Length;
							iqData = new double[iSize];
							for (int i = 0; i < iSize; i++)
							{
								iqData[i] = FspIqMac.IQ_dBm_Avg[i];
							}
						}
						break;
					case SAIQDataCategory.RAW:
						// RAW gives two values per sample, cast to double, capped at half the
						// RawData length.
						if (FspIqMac.RawData != null)
						{
							var count = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.IQSetSampleCount);
							int iSamples = count.Value;
							if ((iSamples * 2) > FspIqMac.RawData.Length)
								iSamples = FspIqMac.RawData.Length / 2;
							iqData = new double[iSamples * 2];
							for (int i = 0; i < (iSamples * 2); i++)
							{
								iqData[i] = (double)FspIqMac.RawData[i];
							}
						}
						break;
					case SAIQDataCategory.RIQ:
						// RIQ copies RawIQData the same way as RAW, two values per sample.
						if (FspIqMac.RawIQData != null)
						{
							var count = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.IQSetSampleCount);
							int iSamples = count.Value;
							if ((iSamples * 2) > FspIqMac.RawIQData.Length)
								iSamples = FspIqMac.RawIQData.Length / 2;
							iqData = new double[iSamples * 2];
							for (int i = 0; i < (iSamples * 2); i++)
							{
								iqData[i] = (double)FspIqMac.RawIQData[i];
							}
						}
						break;
					case SAIQDataCategory.RIQDbm:
						// RIQDbm gives one magnitude-squared value per sample, cast to double.
						if (FspIqMac.RawIQDataMagSqr != null)
						{
							var count = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.IQSetSampleCount);
							int iSize = count.Value;
							if (iSize > FspIqMac.RawIQDataMagSqr.Length)
								iSize = FspIqMac.RawIQDataMagSqr.Length;
							iqData = new double[iSize];
							for (int i = 0; i < iSize; i++)
							{
								iqData[i] = (double)FspIqMac.RawIQDataMagSqr[i];
							}
						}
						break;
				}
			}
			return iqData;
		}


		#endregion

		/// <summary>
		/// Finds or creates TRACe and builds IQ:DATA?, DATA:COUNt?, DATA:SPECial? and IQ:SET. It
		/// also binds several IQ parameters to TRACe paths, and some of them to [:SENSe] paths as
		/// well.
		/// </summary>
		public void AddMeasScpi_TRACe(ScpiTree theTree)
		{
			ScpiNode traceNode = theTree.FindNode("TRACe");
			if (null == traceNode)
				traceNode = theTree.AddNodeToRoot("TRACe");

			#region START TRACe:[IQ]... SCPI StartCurScpiEntry
			#region START TRACe:[IQ]:[DATA]? SCPI StartCurScpiEntry
			// TRACe[:IQ][:DATA]?
			ListQueryParameter.OutputFormat = ListResponseFormat.RealString;
			// The shared ListQueryParameter formats list replies as real-string values in
			// little-endian order. DATA? and SPECial? both use it as their output.
			ListQueryParameter.OutputParameter = new DecimalNumericParameter(new DoubleDataElement(0, AccuracyFactory.Relative(10)));
			ListQueryParameter.DoLittleEndian = true;

			OnTraceIqDataQuery += TraceIqDataUIAction;

			// The QueryUIAction is given the event's delegate as it stands after the handler is
			// attached.
			QueryUIAction queryAction = new QueryUIAction(OnTraceIqDataQuery, ListQueryParameter.DataElement);
			ScpiQuery query = new ScpiQuery(null, queryAction, ListQueryParameter);

			// IQ is reused if it exists. A new DATA node is always added under it, and COUNt and
			// SPECial hang off that node.
			ScpiNode iqNode = traceNode.FindChild("IQ");
			if (null == iqNode)
				iqNode = traceNode.AddChild("IQ");
			ScpiNode dataNode = new ScpiNode("DATA", null, query);
			iqNode.AddChild(dataNode);

			#endregion
			#region START TRACe:[IQ]:[DATA]:COUNt? SCPI StartCurScpiEntry
			// COUNt? returns a single integer from TraceIqDataCountUIAction through this data
			// element.
			IntDataElement dataElement = new IntDataElement(0);
			DecimalNumericParameter<int> parameter = new DecimalNumericParameter<int>(dataElement);
			QueryUIAction queryCountAction = new QueryUIAction(new TraceIqDataCountQueryUIActionDelegate(TraceIqDataCountUIAction), dataElement);
			ScpiQuery queryCount = new ScpiQuery(null, queryCountAction, parameter);
			ScpiNode countNode = new ScpiNode("COUNt", null, queryCount);
			dataNode.AddChild(countNode);
			#endregion
			#region START TRACe:[IQ]:[DATA]:SPECial? SCPI StartCurScpiEntry
			// Call TraceIqDataUIAction with parameter
			ListDataElement listDataElement = new ListDataElement((Array)new SAIQDataCategory[1]);
			ListParameter listparameter = new ListParameter(listDataElement);
			// Set this parameter as enable to parse value to query action
			listparameter.EnableAsciiListInput = true;
			listparameter.InputParameter = new EnumParameter(new EnumDataElement(SAIQDataCategory.IQ));
			OnTraceIqDataSpecQuery += TraceIqDataSpecUIAction;
			// The extra listDataElement argument is what gives the parsed category list to
			// TraceIqDataSpecUIAction.
			queryAction = new QueryUIAction(OnTraceIqDataSpecQuery, ListQueryParameter.DataElement, listDataElement);
			query = new ScpiQuery(new ScpiParameter[] { listparameter }, queryAction, ListQueryParameter);
			ScpiNode SPECNode = new ScpiNode("SPECial", null, query);

			dataNode.AddChild(SPECNode);

			#endregion
			#region START TRACe:[IQ]:IQ:IFBW[:ACTual]? SCPI StartCurScpiEntry

			// Exposes the actual information bandwidth parameter for both set and query.
			IFrequencyParameter infoBw = DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.ActualInfoBw);

			ScpiExtender.SetScpiCommand(infoBw, ":TRACe<>:IQ:IFBW:ACTual");
			ScpiExtender.SetScpiQuery(infoBw, ":TRACe<>:IQ:IFBW:ACTual");

			#endregion

			#region START TRACe:[IQ]:[IQ]:SAVE[:STATe] SCPI StartCurScpiEntry

			// The SaveRawData parameter, held here as viewMode, backs the SAVE[:STATe] path.
			IBooleanParameter viewMode = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.SaveRawData);

			ScpiExtender.SetScpiCommand(viewMode, ":TRACe<>:IQ:SAVE[:STATe]");
			ScpiExtender.SetScpiQuery(viewMode, ":TRACe<>:IQ:SAVE[:STATe]");

			#endregion

			#region START TRACe:[IQ]:IQ:SAMPles:COUNt SCPI StartCurScpiEntry

			// This count also caps the number of samples returned by DATA? and SPECial?.
			IIntParameter setSampleCount = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.IQSetSampleCount);

			ScpiExtender.SetScpiCommand(setSampleCount, ":TRACe<>:IQ:SAMPles:COUNt");
			ScpiExtender.SetScpiQuery(setSampleCount, ":TRACe<>:IQ:SAMPles:COUNt");

			// also expose the count under [:SENSe]
			ScpiExtender.SetScpiCommand(setSampleCount, "[:SENSe]:IQ:SAMPles:COUNt");
			ScpiExtender.SetScpiQuery(setSampleCount, "[:SENSe]:IQ:SAMPles:COUNt");

			#endregion

			#region START TRACe:[IQ]:IQ:SAMPles:RATE SCPI StartCurScpiEntry

			// Binds the FSP sample rate parameter to the SAMPles:RATE path.
			IFrequencyParameter setSampleRateCount = DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.FspSampleRate);

			ScpiExtender.SetScpiCommand(setSampleRateCount, ":TRACe<>:IQ:SAMPles:RATE");
			ScpiExtender.SetScpiQuery(setSampleRateCount, ":TRACe<>:IQ:SAMPles:RATE");

			#endregion

			#region START TRACe:[IQ]:IQ:SAMPles:PRETrg SCPI StartCurScpiEntry

			// The pretrigger sample count is reachable under both TRACe and [:SENSe].
			IIntParameter pretriggerSampleCount = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.IQSetPretriggerSamples);

			ScpiExtender.SetScpiCommand(pretriggerSampleCount, ":TRACe<>:IQ:SAMPles:PRETrg");
			ScpiExtender.SetScpiQuery(pretriggerSampleCount, ":TRACe<>:IQ:SAMPles:PRETrg");

			// also expose the pretrigger samples under [:SENSe]
			ScpiExtender.SetScpiCommand(pretriggerSampleCount, "[:SENSe]:IQ:SAMPles:PRETrg");
			ScpiExtender.SetScpiQuery(pretriggerSampleCount, "[:SENSe]:IQ:SAMPles:PRETrg");

			#endregion


			#region START TRACe:[IQ]:[IQ]:SET SCPI StartCurScpiEntry
			// IQ:SET takes seven positional values in this order: filter type, filter bandwidth,
			// sample rate, trigger source, slope, trigger delay and sample count. The filter
			// bandwidth defaults to 300 kHz with limits of 300e3 to 10e6. The sample rate defaults
			// to 1 MHz with limits of 15625 to 32e6. The delay defaults to 0 and the sample count
			// to 1024.
			EnumDataElement traceIQSetDataElement = new EnumDataElement(TraceIQSetFilterType.NORMal);
			EnumParameter traceIQSetParamFilterType = new EnumParameter(traceIQSetDataElement);

			FrequencyDataElement traceIQSetDataElementFilterBW =
			   new FrequencyDataElement(300e3, AccuracyFactory.Fixed(0), false, new NumericConstraint(300e3), new NumericConstraint(10e6));
			ScpiNumericParameter traceSetParamFilterBW = new ScpiNumericParameter(traceIQSetDataElementFilterBW);

			FrequencyDataElement traceIQSetDataElementSampRate =
			   new FrequencyDataElement(1e6, AccuracyFactory.Fixed(0), false, new NumericConstraint(15625), new NumericConstraint(32e6));
			ScpiNumericParameter traceIQSetParamSampRate = new ScpiNumericParameter(traceIQSetDataElementSampRate);
			EnumDataElement traceIQSetDataElementTriggerSrc = new EnumDataElement(TriggerSource.IMMediate);
			EnumParameter traceIQSetParamTriggerSrc = new EnumParameter(traceIQSetDataElementTriggerSrc);

			EnumDataElement traceIQSetDataElementTriggerFlank = new EnumDataElement(Slope.POSitive);
			EnumParameter traceIQSetParamTriggerFlank = new EnumParameter(traceIQSetDataElementTriggerFlank);

			IntDataElement traceIQSetDataElementTriggerDelay = new IntDataElement(0);
			DecimalNumericParameter<int> traceIQSetParamTrggerDelay = new DecimalNumericParameter<int>(traceIQSetDataElementTriggerDelay);

			IntDataElement traceIQSetDataElementSampNums = new IntDataElement(1024);
			DecimalNumericParameter<int> traceIQSetParamTrggerSampNums = new DecimalNumericParameter<int>(traceIQSetDataElementSampNums);

			// The data elements must follow the same order as the ScpiParameter array below,
			// because TraceIQSetCommand receives the values by position.
			CommandUIAction traceIQSetAction = new CommandUIAction(new TraceIQSetCommandUIActionDelegate(TraceIQSetCommand),
					null,
					traceIQSetDataElement,
					traceIQSetDataElementFilterBW,
					traceIQSetDataElementSampRate,
					traceIQSetDataElementTriggerSrc,
					traceIQSetDataElementTriggerFlank,
					traceIQSetDataElementTriggerDelay,
					traceIQSetDataElementSampNums);

			ScpiCommand traceIQSetCmd = new ScpiCommand(
			new ScpiParameter[] { traceIQSetParamFilterType, traceSetParamFilterBW, traceIQSetParamSampRate, traceIQSetParamTriggerSrc, traceIQSetParamTriggerFlank, traceIQSetParamTrggerDelay, traceIQSetParamTrggerSampNums }, traceIQSetAction);

			// SET is registered as a command only, with no query form.
			ScpiNode traceIQSetNode = new ScpiNode("SET", traceIQSetCmd, null);

			iqNode.AddChild(traceIQSetNode);
			#endregion END

			#endregion END
		}
	}   // FSP Measurement
}
