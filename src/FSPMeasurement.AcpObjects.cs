/*
 * Builds and wires the ACP side of the measurement. CreateDataObjectsACP registers parameter state
 * factories with the StateFactoryManager and caches typed references to their parameters from
 * DataDictionary. ConfigureObjectsACP allocates the result buffers. ConstructRelationWithMacACP
 * creates and initializes the Aclr engine and attaches its events and setup operations.
 * InitializeACP uses the fields cached by CreateDataObjectsACP to subscribe parameter changes to
 * noise re-acquisition and restart handlers. Carrier and offset settings are kept in separate BS
 * and MS arrays, and SetDefaultValueForRefCarFreq pairs element 0 of the count and reference
 * arrays with BS and element 1 with MS.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Agilent.SA.MAC;
using System.Windows.Forms;
using Agilent.SA.Types;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.Application;
using Agilent.SA.Measurements;
using Keysight.SA.Data;
using Agilent.SA.Dsp;

namespace Agilent.SA.Measurements.FSP
{
	public partial class FSPMeasurement : GPSAMeasurement
	{
		#region ACP Code

		/// <summary>
		/// Each parameter group's state factory is added to the manager before that group's
		/// parameters are read back from DataDictionary, and the fields cached here are used by
		/// InitializeACP and SetDefaultValueForRefCarFreq. Lookups use as-casts, so an entry stored
		/// under a key with a different type leaves its field null rather than throwing.
		/// </summary>
		protected virtual void CreateDataObjectsACP(StateFactoryManager manager)
		{
			// The container is created only when it is absent, so a container that already exists
			// is kept.
			if (components == null)
			{
				components = new Container();
			}

			m_preselectorFactory = new PreselectorParamStateFactory(DataDictionary);
			manager.Add(m_preselectorFactory, true);

			manager.Add(new MicrowavePathStateFactory(DataDictionary), true);

			// override these params
			DataDictionary.SafeGet<IBooleanParameter>("UseMechAttenAuto").DefaultValue = false;
			// The current value is forced to false along with the default, the same
			// default-plus-value pattern used below for the detector and for Phase Noise Opt.
			DataDictionary.SafeGet<IBooleanParameter>("UseMechAttenAuto").Value = false;

			AttenParamFactory.SetDefaultValuesForSAMS(DataDictionary);

			// Only the first detector function parameter is used here; it defaults to Normal and
			// also answers to the ACPR sweep detector SCPI path.
			m_detectorMode = DetectorUI.DetectorFunction[0];
			m_detectorMode.DefaultValue = Detector.Normal;
			m_detectorMode.Value = Detector.Normal;
			ScpiExtender.SetScpiAlias(m_detectorMode, "[:SENSe]:ACPR:SWEep:DETector[:FUNCtion]", true, true);

			m_traceTypeArray = UserTraceUI.TraceTypes;

			// band width param state factories

			// Resolution and Video Band Widths
			AcprBandwidthParamStateFactory resAndVideoBwStateFactory = new AcprBandwidthParamStateFactory(DataDictionary);
            manager.Add(resAndVideoBwStateFactory, true);
			m_resBwUI = DataDictionary["Resolution Band Width"] as IFrequencyParameter;
			m_resBwHW = DataDictionary["Resolution Band Width"] as IFrequencyParameter;
			m_resBwMode = BandUI.RbwMode;
			m_videoBw = DataDictionary["Video Bandwidth"] as IFrequencyParameter;
			m_videoBwMode = BandUI.VbwMode;

			// resolution bandwidth shape and filter bandwidth
			m_filterType = DataDictionary["Resolution Bandwidth Shape"] as IEnumParameter;
			m_filterBw = DataDictionary["AcpFilterBandwidth"] as IEnumParameter;
			m_sweepType = DataDictionary["MeasSweepTypeUI"] as IEnumParameter;

			AcprMeasSetupParamStateFactory acprMeasSetupFactory =
				new AcprMeasSetupParamStateFactory(DataDictionary);
			manager.Add(acprMeasSetupFactory, true);
			m_measurementMethodSelection = DataDictionary["AcpMeasurementMethod"] as IEnumParameter;
			m_measurementType = DataDictionary["AcpMeasurementType"] as IEnumParameter;
			m_limitTest = DataDictionary["AcpLimitTest"] as IBooleanParameter;
			m_psdUnit = DataDictionary["PSD Unit"] as IEnumParameter;

			// enhanced phase noise optimization
			IIntParameter phaseNoiseOpt = DataDictionary["Phase Noise Opt"] as IIntParameter;
			// If Phase Noise Opt is missing its type, the as-cast gives null and the value 2 is
			// neither set as default nor applied.
			if (phaseNoiseOpt != null) 
			{
				phaseNoiseOpt.DefaultValue = 2;	// On
				phaseNoiseOpt.Value = 2;		// On
			}

			// carrier param state factories

			AcprCarrierParamStateFactory acprCarrParamState = new AcprCarrierParamStateFactory(DataDictionary);
			manager.Add(acprCarrParamState, true);
			m_numOfCarriersChangedFlag = DataDictionary["NumberOfCarriersChangedFlag"] as IBooleanParameter;
			m_numberOfCarriers = DataDictionary["AcpNumberOfCarriers"] as IIntParameterArray;
	
			m_referenceCarrierArray = DataDictionary["AcpReferenceCarrierArray"] as IIntParameterArray;
			m_referenceCarrierModeArray = DataDictionary["AcpReferenceCarrierModeArray"] as IBooleanParameterArray;
			m_referenceCarrierFrequencyArray = DataDictionary["AcpReferenceCarrierFrequencyArray"] as IFrequencyParameterArray;
			m_referenceCarrierFrequencyStateArray = DataDictionary["AcpReferenceCarrierFrequencyStateArray"] as IBooleanParameterArray;
			m_powerReferenceArray = DataDictionary["AcpPowerReferenceArray"] as IAmplitudeParameterArray;
			m_powerReferenceModeArray = DataDictionary["AcpPowerReferenceModeArray"] as IBooleanParameterArray;
			m_psdReferenceArray = DataDictionary["AcpPsdReferenceArray"] as IDoubleParameterArray;
			m_carrierPwrPresentArrayBS = DataDictionary["AcpCarrierPowerPresentArrayBS"] as IEnumParameterArray;
			m_carrierPwrPresentArrayMS = DataDictionary["AcpCarrierPowerPresentArrayMS"] as IEnumParameterArray;
			m_carrierSpacingArrayBS = DataDictionary["AcpCarrierSpacingArray_BS"] as IFrequencyParameterArray;
			m_carrierSpacingArrayMS = DataDictionary["AcpCarrierSpacingArray_MS"] as IFrequencyParameterArray;
			m_carrierMeasurementNoiseBwArrayBS = DataDictionary["AcpCarrierMeasurementNoiseBandwidthArray_BS"] as IFrequencyParameterArray;
			m_carrierMeasurementNoiseBwArrayMS = DataDictionary["AcpCarrierMeasurementNoiseBandwidthArray_MS"] as IFrequencyParameterArray;
			m_carrierMethodArrayBS = DataDictionary["AcpCarrierMethodArray_BS"] as IEnumParameterArray;
			m_carrierMethodArrayMS = DataDictionary["AcpCarrierMethodArray_MS"] as IEnumParameterArray;
	
			// offset param state factories
			
			AcprOffsetLimitsParamStateFactory acprOffLimits = new AcprOffsetLimitsParamStateFactory(DataDictionary);
			manager.Add(acprOffLimits, true);
			m_offsetFrequencyArrayBS = DataDictionary["AcpOffsetFrequencyArray_BS"] as IFrequencyParameterArray;
			m_offsetFrequencyArrayMS = DataDictionary["AcpOffsetFrequencyArray_MS"] as IFrequencyParameterArray;
			m_offsetFrequencyStateArrayBS = DataDictionary["AcpOffsetFrequencyStateArrayBS"] as IBooleanParameterArray;
			m_offsetFrequencyStateArrayMS = DataDictionary["AcpOffsetFrequencyStateArrayMS"] as IBooleanParameterArray;
			m_offsetIntegrationBandWidthArrayBS = DataDictionary["AcpOffsetIntegrationBandwidthArray_BS"] as IFrequencyParameterArray;
			m_offsetIntegrationBandWidthArrayMS = DataDictionary["AcpOffsetIntegrationBandwidthArray_MS"] as IFrequencyParameterArray;
			m_offsetResBwArrayBS_UI = DataDictionary["AcpOffsetResolutionBandwidthArrayUI_BS"] as IFrequencyParameterArray;
			m_offsetResBwArrayMS_UI = DataDictionary["AcpOffsetResolutionBandwidthArrayUI_MS"] as IFrequencyParameterArray;
			m_offsetResBwArrayBS_HW = DataDictionary["AcpOffsetResolutionBandwidthArrayHW_BS"] as IFrequencyParameterArray;
			m_offsetResBwArrayMS_HW = DataDictionary["AcpOffsetResolutionBandwidthArrayHW_MS"] as IFrequencyParameterArray;
			m_offsetResBwModeArrayBS = DataDictionary["AcpOffsetResolutionBandwidthModeArrayBS"] as IBooleanParameterArray;
			m_offsetResBwModeArrayMS = DataDictionary["AcpOffsetResolutionBandwidthModeArrayMS"] as IBooleanParameterArray;
			m_offsetVideoBwArrayBS = DataDictionary["AcpOffsetVideoBandwidthArray_BS"] as IFrequencyParameterArray;
			m_offsetVideoBwArrayMS = DataDictionary["AcpOffsetVideoBandwidthArray_MS"] as IFrequencyParameterArray;
			m_offsetVideoBwStateArrayBS = DataDictionary["AcpOffsetVideoBandwidthStateArrayBS"] as IBooleanParameterArray;
			m_offsetVideoBwStateArrayMS = DataDictionary["AcpOffsetVideoBandwidthStateArrayMS"] as IBooleanParameterArray;
			m_offsetFilterTypeListArray = DataDictionary["AcpOffsetFilterTypeListArray"] as IListParameterArray;
			m_offsetFilterTypeArrayBS = DataDictionary["AcpOffsetFilterTypeArrayBS"] as IEnumParameterArray;
			m_offsetFilterTypeArrayMS = DataDictionary["AcpOffsetFilterTypeArrayMS"] as IEnumParameterArray;
			m_offsetFilterBwArrayBS = DataDictionary["AcpOffsetFilterBandwidthArrayBS"] as IEnumParameterArray;
			m_offsetFilterBwArrayMS = DataDictionary["AcpOffsetFilterBandwidthArrayMS"] as IEnumParameterArray;
			m_offsetSideListArray = DataDictionary["AcpOffsetSideListArray"] as IListParameterArray;
			m_offsetSideArrayBS = DataDictionary["AcpOffsetSideArrayBS"] as IEnumParameterArray;
			m_offsetSideArrayMS = DataDictionary["AcpOffsetSideArrayMS"] as IEnumParameterArray;
			m_offsetAbsLimitArrayBS = DataDictionary["AcpOffsetAbsoluteLimitArrayBS"] as IAmplitudeParameterArray;
			m_offsetMethodListArray = DataDictionary["AcpOffsetMethodListArray"] as IListParameterArray;
			m_offsetMethodArrayBS = DataDictionary["AcpOffsetMethodArrayBS"] as IBooleanParameterArray;
			m_offsetMethodArrayMS = DataDictionary["AcpOffsetMethodArrayMS"] as IBooleanParameterArray;

			// alpha
			m_offsetFilterAlphaListArray = DataDictionary.SafeGet<SAListParameterArray<double>>("AcpOffsetFilterAlphaListArray");
			m_offsetFilterAlphaArrayBS = DataDictionary["AcpOffsetFilterAlphaArrayBS"] as IDoubleParameterArray;
			m_offsetFilterAlphaArrayMS = DataDictionary["AcpOffsetFilterAlphaArrayMS"] as IDoubleParameterArray;

			m_offsetAbsLimitArrayMS = DataDictionary["AcpOffsetAbsoluteLimitArrayMS"] as IAmplitudeParameterArray;
			m_offsetFailConditionArrayBS = DataDictionary["AcpOffsetFailConditionArrayBS"] as IEnumParameterArray;
			m_offsetFailConditionArrayMS = DataDictionary["AcpOffsetFailConditionArrayMS"] as IEnumParameterArray;
			m_offsetCarRelLimArrayBS = DataDictionary["AcpOffsetCarrierRelativeLimitArrayBS"] as IRelativeAmplitudeParameterArray;
			m_offsetCarRelLimArrayMS = DataDictionary["AcpOffsetCarrierRelativeLimitArrayMS"] as IRelativeAmplitudeParameterArray;
			m_offsetPsdRelLimArrayBS = DataDictionary["AcpOffsetPsdRelativeLimitArrayBS"] as IRelativeAmplitudeParameterArray;
			m_offsetPsdRelLimArrayMS = DataDictionary["AcpOffsetPsdRelativeLimitArrayMS"] as IRelativeAmplitudeParameterArray;
			m_offsetFreqDefineArray = DataDictionary["AcpOffsetFreqDefineArray"] as IEnumParameterArray;

			// Unlike the other factories, the sweep control factory is also given this measurement
			// instance.
			AcprSweepControlParamStateFactory acprSweepCtrlParamState = new AcprSweepControlParamStateFactory(DataDictionary, this);
			manager.Add(acprSweepCtrlParamState, true);
			// The gate parameters use SafeGet followed by as, so an entry of a different type
			// leaves the field null.
			m_sweepGateState = DataDictionary.SafeGet("GateState") as IBooleanParameter;
			m_sweepGateViewState = DataDictionary.SafeGet("GateView") as IBooleanParameter;
			m_sweepGateSweepTime = DataDictionary.SafeGet("GateViewSweepTime") as ITimeParameter;
			m_sweepGateDelay = DataDictionary.SafeGet("GateDelay") as ITimeParameter;
			m_sweepGateLength = DataDictionary.SafeGet("GateLength") as ITimeParameter;
			m_sweepGateSource = DataDictionary.SafeGet("GateSource") as IEnumParameter;
			m_sweepGateControl = DataDictionary.SafeGet("GateControl") as IEnumParameter;
			m_sweepGatePolarity = DataDictionary.SafeGet("GatePolarity") as IEnumParameter;
			IEnumParameter sweepGateDelayComp = DataDictionary.SafeGet("GateDelayCompensation") as IEnumParameter;

			// create general, non-family specific data objects
			AcprMiscParamStateFactory acprMiscStateFactory = new AcprMiscParamStateFactory(MeasMode.ACP);
			// The misc factory is built from MeasMode.ACP alone, yet the lookups after it still
			// read from DataDictionary.
			manager.Add(acprMiscStateFactory, true);
			m_limitTestResult = DataDictionary["AcpLimitTestResult"] as IBooleanParameter;
			m_noisePowAcqNeeded = DataDictionary["AcpNoisePowerAcquisitionNeeded"] as IBooleanParameter;
			m_refOscSrc = DataDictionary["Reference Oscillator"] as IEnumParameter;
			m_refFreq = DataDictionary["Ext. FreqRef"] as IFrequencyParameter;
			m_rfSignalInput = DataDictionary["RF Signal Input"] as IEnumParameter;
			m_inputCoupling = DataDictionary["Input Coupling"] as IEnumParameter;

		}

		/// <summary>
		/// Replaces both result buffers with new 24-entry arrays and sets every entry to -999.0, so
		/// each call discards any earlier results.
		/// </summary>
		private void ConfigureObjectsACP()
		{
			int n = 24;
			m_absPowerResults = new double[n];
			m_relPowerResults = new double[n];

			for (int i = 0; i < n; i++)
			{
				m_absPowerResults[i] = -999.0;
				m_relPowerResults[i] = -999.0;
			}

		}

		/// <summary>
		/// Creates the engine by its type name from the MeasScience assembly through the MAC
		/// factory, points it at the physics server host and platform database, initializes it, and
		/// then routes its events and setup operations to this measurement. The explicit cast to
		/// MAC.Aclr throws InvalidCastException if the factory returns an object of another type.
		/// </summary>
		public void ConstructRelationWithMacACP(string appName)
		{
            MacFactory macFactory = MacMetaFactory.Create();
            Assembly assemblyMeasScience = Assembly.Load("MeasScience");
            m_acprEngine = (MAC.Aclr)macFactory.CreateMeasurement("Agilent.SA.MAC.Aclr", appName, assemblyMeasScience);
			m_acprEngine.AddParentArrayManagerObserver(this.ArrayManagerObserver);

			Agilent.SA.InstInterfaces.IPhysicsRequestFactories physicsRequestsFactory =
				Agilent.SA.InstInterfaces.InstrumentServiceProvider.GetService<Agilent.SA.InstInterfaces.IPhysicsRequestFactories>();
			m_acprEngine.PhysicsServerLocation = physicsRequestsFactory.HostName;

			m_acprEngine.PlatformDatabase = _platformDatabase;

			// initialize the engine
			m_acprEngine.Initialize(null);

			// Now connect the Acp MAC's events to OnXXX() Measurement functions
			m_acprEngine.NewNoiseData += EventHandlerFactory.Create(new EventHandler(OnNewNoiseData), true);
			// These handlers, like NewNoiseData above, are attached after Initialize, so events
			// raised while the engine initializes do not reach them.
			m_acprEngine.NewData += EventHandlerFactory.Create(new EventHandler(OnEngineNewData), true);
			m_acprEngine.Completed += EventHandlerFactory.Create(new EventHandler(OnACPEngineCompleted), true);
			m_acprEngine.SyncTraceReady += EventHandlerFactory.Create(new EventHandler(OnPreExecuteCompletedACP), true);
			m_acprEngine.ZeroSpanTraceReady += EventHandlerFactory.Create(new EventHandler(OnZeroSpanCompletedACP), true);

			// Setup assistant for ACP measurement.
			m_setupAssistant = new SetupAssistant(this, m_acprEngine);
			// Seven operations are registered in a fixed order; AmpcorAssignOperation takes both
			// the assistant and the engine's AmpcorHandler, so the engine must already exist at
			// this point.
			m_setupAssistant.AddOperation(new SystemParameterAssignOperation());
			m_setupAssistant.AddOperation(new DiagAcqParameterAssignOperation(m_DiagDataAcqParamGroup));
			m_setupAssistant.AddOperation(new GateParameterAssignOperation());
			m_setupAssistant.AddOperation(new FSPSweepParameterAssignOperation());
			m_setupAssistant.AddOperation(new AcprAssignOperation());
			m_setupAssistant.AddOperation(new AmpcorAssignOperation(m_setupAssistant, m_acprEngine.AmpcorHandler));
			m_setupAssistant.AddOperation(new PathControlParameterAssignOperation());

		}

		/// <summary>
		/// Depends on the fields that CreateDataObjectsACP assigns, so a field still null here
		/// throws when its event is subscribed. Each call adds a further subscription to every
		/// event, so calling it twice would run each handler twice per change.
		/// </summary>
		protected void InitializeACP()
		{
			// Event Handler
			EventHandler EHAcqandRestart = new EventHandler(ForceRestart);
            // Two shared delegates serve most triggers: ForceRestart for changes that only need a
            // restart and ReAcqNoiseCorrection for changes that invalidate the noise data.
            EventHandler EHReAcqNoiseCorrection = new EventHandler(ReAcqNoiseCorrection);

			// These method is call once to initialize acp related variables.
			SetDefaultValueForRefCarFreq();

			// Register ReAcquisition Events
			// Noise Correction
			m_resBwHW.ValueChanged += EHReAcqNoiseCorrection;
			m_resBwMode.ValueChanged += EHReAcqNoiseCorrection;
			m_videoBw.ValueChanged += EHReAcqNoiseCorrection;
			CenterFrequency.ValueChanged += EHReAcqNoiseCorrection;
			Span.ValueChanged += EHReAcqNoiseCorrection;

            // Sweep Points is subscribed only when SafeGet returns an integer parameter; otherwise
            // the as-cast yields null and the step is skipped.
            IIntParameter sweepPoints = DataDictionary.SafeGet("Sweep Points") as IIntParameter;
            if (sweepPoints != null)
            {
                sweepPoints.ValueChanged += EHReAcqNoiseCorrection;
            }

			// added this event because Att Bypass change will cause LevelingFail by re-acquiring bad noise data.
			// to fix it in one place, added this change event.
			m_elecAttBypass.ValueChanged += EHReAcqNoiseCorrection;
			// Like the one in CreateDataObjectsACP, this lookup allows "Phase Noise Opt" to be
			// absent, and then no subscription is made.
			IIntParameter phaseNoiseOpt = DataDictionary["Phase Noise Opt"] as IIntParameter;
			if (phaseNoiseOpt != null)
				phaseNoiseOpt.ValueChanged += EHReAcqNoiseCorrection;

			// Diagnostic Data Reacquisition
            m_DiagDataAcqParamGroup.UpdateDiagAcqData += new EventHandler(this.ReAcqNoiseCorrectionAndRestart);

			// Restart event for Microwave Specific Parameters
			AttenParamFactory.RestartAttenParameterValueChanged += EHAcqandRestart;
			// InitializeEvents receives this measurement after the restart handler above has been
			// attached.
			AttenParamFactory.InitializeEvents(this);

			// Preselector events
			IFrequencyParameter psa = DataDictionary.SafeGet("Preselector Adjust") as IFrequencyParameter;
			// Preselector Adjust is optional; when it is absent or is not a frequency parameter,
			// no restart subscription is made.
			if(psa != null)
			psa.ValueChanged += EHAcqandRestart;

			// This parameter is watched through DataTouched rather than ValueChanged, and only
			// when it is set.
			if (m_optAttenMinClip != null)
			{
				m_optAttenMinClip.DataTouched += new EventHandler(OptAttenMinClip_DataTouched);
			}

		    // Added this event because mmPreamp band changes do not effect DiagModeIFOut.OutputSignal until this event fires.
            InternalPreampState.ValueChanged += new EventHandler(ReAcqNoiseCorrectionAndRestart);
			// State changes and band changes of the internal preamp both trigger noise
			// re-acquisition followed by a restart.
			InternalPreampBand.ValueChanged += new EventHandler(ReAcqNoiseCorrectionAndRestart);

			// This is set so that Res BW and Video Band events will be set accordingly:
			// Res BW              Video Band
			// AUTO
			//       |             AUTO
			// MANU-AL------------ MANU-AL
			// State One          State Two
			m_measurementMethodSelection.ValueChanged += new EventHandler(MeasurementMethod_Changed);

			// presetting
			DataDictionary.Presetting += new EventHandler(DataDictionary_Presetting);

			// signifying something invalidated the corrections
			NoiseCorrection.ValueChanged += new EventHandler (NoiseCorrection_Changed);
			// PSD unit changes go to their own handler and do not force a restart.
			m_psdUnit.ValueChanged += new EventHandler(PsdUnit_Changed);

			// Forcing a new measurement to get data in the new user format
			m_powerReferenceArray[0].ValueChanged += new EventHandler(PowerPsdReference_Changed);
			// Only elements 0 and 1 of the power and PSD reference arrays are subscribed, so any
			// further elements trigger nothing.
			m_powerReferenceArray[1].ValueChanged += new EventHandler(PowerPsdReference_Changed);
			m_psdReferenceArray[0].ValueChanged += new EventHandler(PowerPsdReference_Changed);
			m_psdReferenceArray[1].ValueChanged += new EventHandler(PowerPsdReference_Changed);

			// Changes to reference mode, RF input and input coupling restart the measurement
			// rather than only reformatting its results.
			m_powerReferenceModeArray[0].ValueChanged += EHAcqandRestart;
			m_powerReferenceModeArray[1].ValueChanged += EHAcqandRestart;
			m_rfSignalInput.ValueChanged += EHAcqandRestart;
			m_inputCoupling.ValueChanged += EHAcqandRestart;

            // Center frequency and span are also passed on here, in addition to the noise
            // correction subscriptions made above.
            SubscribeToFrequencyChangeEvents(CenterFrequency, Span);

            InitializeExtGainEvents(); 
		}


		/// <summary>
		/// Places each reference carrier at the start of the carrier block, plus the spacings
		/// before it, plus half the spacing at its own index. The block is the sum of the first N
		/// carrier spacings centered on the default center frequency, not the current one. The BS
		/// side is done first with element 0 and the MS side second with element 1, and both
		/// DefaultValue and Value are set. Each spacing element is explicitly cast to
		/// IParameter&lt;double&gt;, so an element that does not implement it throws
		/// InvalidCastException.
		/// </summary>
		private void SetDefaultValueForRefCarFreq()
		{
			double totalOb = 0.0;
			// With zero carriers, the sum stays 0 and the block starts exactly at the default
			// center frequency.
			for(int i=0;i<m_numberOfCarriers[0].Value;i++)
			{
				totalOb += ((IParameter<double>)m_carrierSpacingArrayBS[i]).Value;
			}

			// For example, three carriers each spaced 5 MHz apart with a default center of 1 GHz
			// give totalOb = 15 MHz and startOfOb = 992.5 MHz.
			double startOfOb = CenterFrequency.DefaultValue - (totalOb / 2);

			double upper=0;
			// Sums the spacings at indices 0 through ref-2. With reference carrier 2 this is
			// spacing[0] = 5 MHz, so lower is 997.5 MHz. With reference 1 or 0 the loop does not
			// run and lower equals startOfOb.
			for(int i=0;i<((IParameter<int>)m_referenceCarrierArray[0]).Value-1;i++)
			{
				upper += ((IParameter<double>)m_carrierSpacingArrayBS[i]).Value;
			}

			double lower = startOfOb + upper;

			// Adds half the spacing at index ref. Continuing the example, that is 2.5 MHz, giving
			// 1000 MHz, the middle of the three carriers; with reference 1 and equal spacings the
			// result is 995 MHz, the middle of the first carrier.
			double val = lower + ((IParameter<double>)m_carrierSpacingArrayBS[((IParameter<int>)m_referenceCarrierArray[0]).Value]).Value/2;

			m_referenceCarrierFrequencyArray[0].DefaultValue = val;
			m_referenceCarrierFrequencyArray[0].Value = val;

			//MS
			totalOb = 0.0;
			// The MS side repeats the same steps with the MS spacing array and element 1 of the
			// carrier count and reference carrier arrays.
			for(int i=0;i<m_numberOfCarriers[1].Value;i++)
			{
				totalOb += ((IParameter<double>)m_carrierSpacingArrayMS[i]).Value;
			}

			startOfOb = CenterFrequency.DefaultValue - (totalOb / 2);

			upper=0;
			for(int i=0;i<((IParameter<int>)m_referenceCarrierArray[1]).Value-1;i++)
			{
				upper += ((IParameter<double>)m_carrierSpacingArrayMS[i]).Value;
			}

			lower = startOfOb + upper;

			val = lower + ((IParameter<double>)m_carrierSpacingArrayMS[((IParameter<int>)m_referenceCarrierArray[1]).Value]).Value/2;

			m_referenceCarrierFrequencyArray[1].DefaultValue = val;
			m_referenceCarrierFrequencyArray[1].Value = val;
		}


		#endregion
	}
}
