/*
 * Builds the CALCulate:DELTamarker branch of the measurement's SCPI tree and supplies the handlers
 * behind its hand-built nodes. AddMeasScpi_CALCulateDELTamarker registers commands in two ways: it
 * attaches data-dictionary arrays and immediate actions by path through ScpiExtender, or it wires
 * a data element, a parameter and a delegate into a command or query so that parsed values reach
 * one of the UI-action methods below along with the numeric suffix. Those methods work on the
 * shared MarkerUI arrays, where delta marker n sits at index n + 5 and its reference marker at
 * index n - 1. The X and Y queries may switch the delta marker on before reading it, so a query
 * can change marker state.
 */
using System;
using System.Linq;
using Agilent.SA.FSP;
using Agilent.SA.GPSA;
using Agilent.SA.LogicalLicenseInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public partial class FSPMeasurement
    {

        /// <summary>
        /// Called from measurement to add Measurement Scpi command tree's
        /// Should use the ScpiExtender to attach Scpi commands to any data elements.
        /// </summary>
        public void AddMeasScpi_CALCulateDELTamarker(ScpiTree theTree)
        {
    
            #region Root Node: CALCulate

            // CALCulate must already exist in the tree; if FindNode returns null, the FindChild
            // call on it below throws a NullReferenceException.
            ScpiNode nodeCALCulate = theTree.FindNode("CALCulate");

            #endregion //CALCulate

            #region CALCulate:DELTamarker - child of CALCulate

            ScpiNode nodeCALCulateDELTamarker;
            // Find-or-add reuses a DELTamarker node that another registration method may already
            // have created, instead of adding a second sibling with the same header.
            nodeCALCulateDELTamarker = nodeCALCulate.FindChild("DELTamarker");
            if (nodeCALCulateDELTamarker == null)
            {
                nodeCALCulateDELTamarker = theTree.FindNode("CALCulate").AddChild("DELTamarker");
            }
            // This one suffix element is handed to each CommandUIAction and QueryUIAction built in
            // this method, so they all take the delta marker number from the same place before
            // calling their delegate.
            SANumericSuffixDataElement delta_sn = new SANumericSuffixDataElement(false, 6, false);
            nodeCALCulateDELTamarker.NumericSuffix = delta_sn;

            #endregion //CALCulate:DELTamarker

            #region CALCulate:DELTamarker:STATe - child of CALCulate:DELTamarker

            // The command and the query each get their own BooleanDataElement. The command's
            // element receives the parsed ON/OFF argument that is passed to
            // DeltaMarkerStateUIAction, and the query's element holds the value
            // DeltaMarkerStateQueryUIAction returns for formatting.
            BooleanDataElement booleanElement_DeltaMarkerState = new BooleanDataElement(false);
            BoolParameter boolParam_DeltaMarkerState = new BoolParameter((IScpiBoolean)booleanElement_DeltaMarkerState);
            DeltaMarkerStateUIActionDelegate deltamarkerstateuiDelegate = new DeltaMarkerStateUIActionDelegate(DeltaMarkerStateUIAction);
            CommandUIAction deltamarkerstatecommandUIAction = new CommandUIAction(deltamarkerstateuiDelegate, null, delta_sn,
                    booleanElement_DeltaMarkerState);
            ScpiCommand deltamarkerstateScpiCommand = new ScpiCommand(new ScpiParameter[] { boolParam_DeltaMarkerState }, deltamarkerstatecommandUIAction);
            BooleanDataElement booleanElement_deltamarkerstate = new BooleanDataElement(false);
            BoolParameter boolParam_deltamarkerstate = new BoolParameter((IScpiBoolean)booleanElement_deltamarkerstate);
            DeltaMarkerStateQueryUIActionDelegate deltamarkerstatequeryuiDelegate = new DeltaMarkerStateQueryUIActionDelegate(DeltaMarkerStateQueryUIAction);
            QueryUIAction deltamarkerstatequeryUIAction = new QueryUIAction(deltamarkerstatequeryuiDelegate,
                booleanElement_deltamarkerstate, delta_sn);
            ScpiQuery deltamarkerstateScpiQuery = new ScpiQuery(null, deltamarkerstatequeryUIAction, boolParam_deltamarkerstate);

            // The brackets make STATe an optional keyword, so the bare DELTamarker<n> header
            // reaches the same command and query.
            ScpiNode nodeCALCulateDELTamarkerSTATe = new ScpiNode("[STATe]",
                deltamarkerstateScpiCommand, deltamarkerstateScpiQuery);
            nodeCALCulateDELTamarker.AddChild(nodeCALCulateDELTamarkerSTATe);

            #region MODE Command

            // The command and the query are registered on the same path and the same dictionary
            // array, so setting MODE and reading it back go through one entry.
            IEnumParameterArray deltamarkermodeenumArray = DataDictionary.SafeGet<IEnumParameterArray>(FSPNameStrings.FSPDeltaMarkerMode);
            base.ScpiExtender.SetArrayScpiCommand(deltamarkermodeenumArray, "CALCulate:DELTamarker<6>:MODE", false);
            ScpiExtender.SetArrayScpiQuery(deltamarkermodeenumArray, "CALCulate:DELTamarker<6>:MODE", false);

            #endregion

            #region Marker All Off Command

            // The direct cast throws InvalidCastException if the dictionary entry is not an
            // ImmediateAction.
            ImmediateAction deltamarkeraoffimmediateAction = (ImmediateAction)DataDictionary[FSPNameStrings.FSPDeltaMarkerAllOff];
            ScpiExtender.SetImmediateActionCommand(deltamarkeraoffimmediateAction, "CALCulate:DELTamarker<>:AOFF");

            #endregion

            #region Trace Number Command

            IIntParameterArray deltamarkertracenumIntArray = DataDictionary.SafeGet<IIntParameterArray>(FSPNameStrings.FSPDeltaMarkerTraceNum);
            base.ScpiExtender.SetArrayScpiCommand(deltamarkertracenumIntArray, "CALCulate:DELTamarker<6>:TRACe", false);
            ScpiExtender.SetArrayScpiQuery(deltamarkertracenumIntArray, "CALCulate:DELTamarker<6>:TRACe", false);

            #endregion

            #region Delta Marker X Position Command

            // The delta marker's X position is set and read through one time/frequency array, with
            // the command and the query on one path.
            ITimeFreqParameterArray deltamarkerxtimefreqArray = DataDictionary.SafeGet<ITimeFreqParameterArray>(FSPNameStrings.FSPDeltaMarkerX);
            ScpiExtender.SetArrayScpiCommand(deltamarkerxtimefreqArray, ":CALCulate:DELTamarker<6>:SETX", false);
            ScpiExtender.SetArrayScpiQuery(deltamarkerxtimefreqArray, ":CALCulate:DELTamarker<6>:SETX", false);

            #endregion

            #region X Delta 

            // X has no command or query of its own, and only its RELative child answers. The value
            // that DeltaMarkerXRELativeQueryUIAction returns is placed in this double element and
            // formatted with AccuracyFactory.Fixed(8).
            DoubleDataElement deltaMarkerXRELativeDDE = new DoubleDataElement(0.0, AccuracyFactory.Fixed(8));
            DecimalNumericParameter deltaMarkerXRELativeDNP = new DecimalNumericParameter(deltaMarkerXRELativeDDE);
            DeltaMarkerXRELativeQueryUIActionDelegate deltamarkerxqueryuiDelegate =
                new DeltaMarkerXRELativeQueryUIActionDelegate(DeltaMarkerXRELativeQueryUIAction);
            QueryUIAction deltamarkerxqueryuiAction = new QueryUIAction(deltamarkerxqueryuiDelegate,
                            deltaMarkerXRELativeDDE, // Get Single
                            delta_sn);
            var deltamarkerxrelativeScpiQuery = new ScpiQuery(null, deltamarkerxqueryuiAction, deltaMarkerXRELativeDNP);

            ScpiNode nodeDeltaMarkerX = new ScpiNode("X");
            nodeCALCulateDELTamarker.AddChild(nodeDeltaMarkerX);
            ScpiNode nodeDeltaMarkerXRELative = new ScpiNode("RELative", null, deltamarkerxrelativeScpiQuery);
            nodeDeltaMarkerX.AddChild(nodeDeltaMarkerXRELative);
            #endregion

            #region Y Delta 

            // Unlike X, the Y node itself carries the query, so the value is read from
            // DELTamarker<n>:Y? with no deeper keyword.
            DoubleDataElement deltaMarkerYDDE = new DoubleDataElement(0.0, AccuracyFactory.Fixed(8));
            DecimalNumericParameter deltaMarkerYDNP = new DecimalNumericParameter(deltaMarkerYDDE);
            DeltaMarkerYQueryUIActionDelegate deltamarkeryqueryuiDelegate =
                new DeltaMarkerYQueryUIActionDelegate(DeltaMarkerYQueryUIAction);
            QueryUIAction deltamarkeryqueryuiAction = new QueryUIAction(deltamarkeryqueryuiDelegate,
                            deltaMarkerYDDE, // Get Single
                            delta_sn);
            var deltamarkeryrelativeScpiQuery = new ScpiQuery(null, deltamarkeryqueryuiAction, deltaMarkerYDNP);

            ScpiNode nodeDeltaMarkerY = new ScpiNode("Y", null, deltamarkeryrelativeScpiQuery);
            nodeCALCulateDELTamarker.AddChild(nodeDeltaMarkerY);

            #endregion

            #region Delta Marker Peak Search Command

            // This search action and the ones after it are looked up by literal key strings rather
            // than FSPNameStrings constants, so each string must match its dictionary key exactly.
            // The cast throws if the entry has another type.
            ImmediateAction deltamarkerpeakimmediateAction = (ImmediateAction)DataDictionary["FSP Delta Marker Peak Search"];
            // The brackets around PEAK make it optional, so MAXimum alone triggers the same
            // action.
            ScpiExtender.SetImmediateActionCommand(deltamarkerpeakimmediateAction, "CALCulate:DELTamarker<6>:MAXimum[:PEAK]");

            #endregion

            #region Delta Marker Next Left Command

            ImmediateAction deltamarkernextleftimmediateAction = (ImmediateAction)DataDictionary["FSP Delta Marker Next Left"];
            ScpiExtender.SetImmediateActionCommand(deltamarkernextleftimmediateAction, "CALCulate:DELTamarker<6>:MAXimum:LEFT");

            #endregion

            #region Delta Marker Next Peak Command

            ImmediateAction deltamarkernextpeakimmediateAction = (ImmediateAction)DataDictionary["FSP Delta Marker Next Peak"];
            ScpiExtender.SetImmediateActionCommand(deltamarkernextpeakimmediateAction, "CALCulate:DELTamarker<6>:MAXimum:NEXT");

            #endregion

            #region Delta Marker Next Right Command

            ImmediateAction deltamarkernextrightimmediateAction = (ImmediateAction)DataDictionary["FSP Delta Marker Next Right"];
            ScpiExtender.SetImmediateActionCommand(deltamarkernextrightimmediateAction, "CALCulate:DELTamarker<6>:MAXimum:RIGHt");

            #endregion

            #region Delta Marker Min Peak Search Command

            ImmediateAction deltamarkerminpeakimmediateAction = (ImmediateAction)DataDictionary["FSP Delta Marker Min Peak Search"];
            ScpiExtender.SetImmediateActionCommand(deltamarkerminpeakimmediateAction, "CALCulate:DELTamarker<6>:MINimum[:PEAK]");

            #endregion

            #region Delta Marker Min Next Left Command

            ImmediateAction deltamarkerminnextleftimmediateAction = (ImmediateAction)DataDictionary["FSP Delta Marker Min Next Left"];
            ScpiExtender.SetImmediateActionCommand(deltamarkerminnextleftimmediateAction, "CALCulate:DELTamarker<6>:MINimum:LEFT");

            #endregion

            #region Delta Marker Min Next Peak Command

            ImmediateAction deltamarkerminnextpeakimmediateAction = (ImmediateAction)DataDictionary["FSP Delta Marker Min Next Peak"];
            ScpiExtender.SetImmediateActionCommand(deltamarkerminnextpeakimmediateAction, "CALCulate:DELTamarker<6>:MINimum:NEXT");

            #endregion

            #region Delta Marker Min Next Right Command

            ImmediateAction deltamarkerminnextrightimmediateAction = (ImmediateAction)DataDictionary["FSP Delta Marker Min Next Right"];
            ScpiExtender.SetImmediateActionCommand(deltamarkerminnextrightimmediateAction, "CALCulate:DELTamarker<6>:MINimum:RIGHt");

            #endregion

            #region Function

            #region Function Fixed

            #region Function Fixed State

            // This uses the same command/query split as the delta STATe node, here feeding the
            // DeltaMarkerFuncFixStat handlers with the delta suffix.
            BooleanDataElement booleanElement_FuncFixedState = new BooleanDataElement(false);
            BoolParameter boolParam_FuncFixedState = new BoolParameter((IScpiBoolean)booleanElement_FuncFixedState);
            DeltaMarkerFuncFixStatUIActionDelegate deltamarkerfuncfixuiDelegate = new DeltaMarkerFuncFixStatUIActionDelegate(DeltaMarkerFuncFixStatUIAction);
            CommandUIAction deltamarkerfuncfixcommandUIAction = new CommandUIAction(deltamarkerfuncfixuiDelegate, null, delta_sn,
                    booleanElement_FuncFixedState);
            ScpiCommand deltamarkerfuncfixScpiCommand = new ScpiCommand(new ScpiParameter[] { boolParam_FuncFixedState }, deltamarkerfuncfixcommandUIAction);
            BooleanDataElement booleanElement_deltamarkerfuncfixstate = new BooleanDataElement(false);
            BoolParameter boolParam_deltamarkerfuncfixstate = new BoolParameter((IScpiBoolean)booleanElement_deltamarkerfuncfixstate);
            DeltaMarkerFuncFixStatQryUIActionDelegate deltamarkerfuncfixstatequeryuiDelegate = new DeltaMarkerFuncFixStatQryUIActionDelegate(DeltaMarkerFuncFixStatQryUIAction);
            QueryUIAction deltamarkerfuncfixstatequeryUIAction = new QueryUIAction(deltamarkerfuncfixstatequeryuiDelegate,
                booleanElement_deltamarkerfuncfixstate, delta_sn);
            ScpiQuery deltamarkerfuncfixstateScpiQuery = new ScpiQuery(null, deltamarkerfuncfixstatequeryUIAction, boolParam_deltamarkerfuncfixstate);

            // FUNCtion and then FIXed are found or created in turn, so the nodes are shared with
            // any earlier registration. The PNOise lookups further down also rely on the
            // nodeFUNCtion obtained here.
            var nodeFUNCtion = nodeCALCulateDELTamarker.FindChild("FUNCtion");
            if (nodeFUNCtion == null)
            {
                nodeFUNCtion = nodeCALCulateDELTamarker.AddChild("FUNCtion");
            }

            var nodeFIXed = nodeFUNCtion.FindChild("FIXed");
            if (nodeFIXed == null)
            {
                nodeFIXed = nodeFUNCtion.AddChild("FIXed");
            }

            ScpiNode nodeCALCulateDELTamarkerFUNCtionFIXedSTATe = new ScpiNode("[STATe]",
                deltamarkerfuncfixScpiCommand, deltamarkerfuncfixstateScpiQuery);
            nodeFIXed.AddChild(nodeCALCulateDELTamarkerFUNCtionFIXedSTATe);

            #endregion

            #region Refpoint : Y 

            // The fixed reference point's Y level, Y offset and X position are plain dictionary
            // arrays, each registered for both set and query on one path.
            IMarkerYParameterArray deltamarkerfuncfixedrpyArr = DataDictionary.SafeGet<IMarkerYParameterArray>(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoY);
            base.ScpiExtender.SetArrayScpiCommand(deltamarkerfuncfixedrpyArr, "CALCulate:DELTamarker<6>:FUNCtion:FIXed:RPOint:Y", false);
            ScpiExtender.SetArrayScpiQuery(deltamarkerfuncfixedrpyArr, "CALCulate:DELTamarker<6>:FUNCtion:FIXed:RPOint:Y", false);

            #endregion

            #region Refpoint : Y : OFFSet

            IRelativeAmplitudeParameterArray deltamarkerfuncfixedrpyoffsetArr = DataDictionary.SafeGet<IRelativeAmplitudeParameterArray>(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoYOffset);
            base.ScpiExtender.SetArrayScpiCommand(deltamarkerfuncfixedrpyoffsetArr, ":CALCulate:DELTamarker<6>:FUNCtion:FIXed:RPOint:Y:OFFSet", false);
            ScpiExtender.SetArrayScpiQuery(deltamarkerfuncfixedrpyoffsetArr, ":CALCulate:DELTamarker<6>:FUNCtion:FIXed:RPOint:Y:OFFSet", false);

            #endregion

            #region Refpoint : X 

            ITimeFreqParameterArray deltamarkerfuncfixedrpxArr = DataDictionary.SafeGet<ITimeFreqParameterArray>(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoX);
            base.ScpiExtender.SetArrayScpiCommand(deltamarkerfuncfixedrpxArr, ":CALCulate:DELTamarker<6>:FUNCtion:FIXed:RPOint:X", false);
            ScpiExtender.SetArrayScpiQuery(deltamarkerfuncfixedrpxArr, ":CALCulate:DELTamarker<6>:FUNCtion:FIXed:RPOint:X", false);

            #endregion

            #endregion // Function Fixed

            #region Function Pnoise

            #region Function Pnoise State

            // Pnoise state follows the same pattern as the fixed-function state, with separate
            // elements for the command argument and the query result.
            BooleanDataElement booleanElement_FuncPnoiseState = new BooleanDataElement(false);
            BoolParameter boolParam_FuncPnoiseState = new BoolParameter((IScpiBoolean)booleanElement_FuncPnoiseState);
            DeltaMarkerFuncPnoStatUIActionDelegate deltamarkerfuncpnoiseuiDelegate = new DeltaMarkerFuncPnoStatUIActionDelegate(DeltaMarkerFuncPnoStatUIAction);
            CommandUIAction deltamarkerfuncpnoisecommandUIAction = new CommandUIAction(deltamarkerfuncpnoiseuiDelegate, null, delta_sn,
                    booleanElement_FuncPnoiseState);
            ScpiCommand deltamarkerfuncpnoiseScpiCommand = new ScpiCommand(new ScpiParameter[] { boolParam_FuncPnoiseState }, deltamarkerfuncpnoisecommandUIAction);
            BooleanDataElement booleanElement_deltamarkerfuncpnoisestate = new BooleanDataElement(false);
            BoolParameter boolParam_deltamarkerfuncpnoisestate = new BoolParameter((IScpiBoolean)booleanElement_deltamarkerfuncpnoisestate);
            DeltaMarkerFuncPnoStatQryUIActionDelegate deltamarkerfuncpnoisestatequeryuiDelegate = new DeltaMarkerFuncPnoStatQryUIActionDelegate(DeltaMarkerFuncPnoStatQryUIAction);
            QueryUIAction deltamarkerfuncpnoisestatequeryUIAction = new QueryUIAction(deltamarkerfuncpnoisestatequeryuiDelegate,
                booleanElement_deltamarkerfuncpnoisestate, delta_sn);
            ScpiQuery deltamarkerfuncpnoisestateScpiQuery = new ScpiQuery(null, deltamarkerfuncpnoisestatequeryUIAction, boolParam_deltamarkerfuncpnoisestate);

            // Find-or-add PNOise under FUNCtion so that its STATe and RESult children hang from
            // one node.
            var nodePNOise = nodeFUNCtion.FindChild("PNOise");
            if (nodePNOise == null)
            {
                nodePNOise = nodeFUNCtion.AddChild("PNOise");
            }

            ScpiNode nodeCALCulateDELTamarkerFUNCtionPNOiseSTATe = new ScpiNode("[STATe]",
                deltamarkerfuncpnoiseScpiCommand, deltamarkerfuncpnoisestateScpiQuery);
            nodePNOise.AddChild(nodeCALCulateDELTamarkerFUNCtionPNOiseSTATe);

            #endregion

            #region Function Pnoise Result

            DoubleDataElement deltaMarkerFuncPnoResultDDE = new DoubleDataElement(0.0, AccuracyFactory.Fixed(8));
            DecimalNumericParameter deltaMarkerFuncPnoResultDNP = new DecimalNumericParameter(deltaMarkerFuncPnoResultDDE);
            DeltaMarkerFuncPnoResQryUIActionDelegate deltamarkerfuncpnoresultqueryuiDelegate =
                new DeltaMarkerFuncPnoResQryUIActionDelegate(DeltaMarkerFuncPnoResQryUIAction);
            QueryUIAction deltamarkerfuncpnoresultqueryuiAction = new QueryUIAction(deltamarkerfuncpnoresultqueryuiDelegate,
                            deltaMarkerFuncPnoResultDDE, // Get Single
                            delta_sn);
            var deltamarkerfuncpnoiseresultScpiQuery = new ScpiQuery(null, deltamarkerfuncpnoresultqueryuiAction, deltaMarkerFuncPnoResultDNP);

            // This lookup returns the PNOise node prepared above, so RESult is added beside its
            // [STATe] child and not under a second PNOise node.
            nodePNOise = nodeFUNCtion.FindChild("PNOise");
            if (nodePNOise == null)
            {
                nodePNOise = nodeFUNCtion.AddChild("PNOise");
            }

            // RESult gets a null command, so it answers only the query form.
            ScpiNode nodeFuncPnoiseResult = new ScpiNode("RESult", null, deltamarkerfuncpnoiseresultScpiQuery);
            nodePNOise.AddChild(nodeFuncPnoiseResult);

            #endregion

            #endregion // Function Pnoise

            #endregion // Function

            #endregion //CALCulate:DELTamarker:STATe
        }
        /// <summary>
        /// Turns the delta marker with the given suffix on or off, and ignores suffixes above 6.
        /// Delta marker n is at index n + 5 of the MarkerUI arrays (suffix 1 maps to index 6,
        /// suffix 6 to index 11), and its reference is normal marker n at index n - 1. When
        /// switching on a marker that is already in Delta mode, the method only raises its state
        /// flag. Otherwise the placement path depends on whether the current RLC mode is NFSP.
        /// </summary>
        public void DeltaMarkerStateUIAction(int intSuffix, bool bState)
        {           
            if (intSuffix > 6)
                return;

            IBooleanParameter deltamk_State_intSuffix = base.MarkerUI.State[intSuffix + 5];
            IEnumParameter deltamk_Mode_intSuffix = base.MarkerUI.MarkerModes[intSuffix + 5];
            IEnumParameter markerModesMk1 = base.MarkerUI.MarkerModes[0];
            ITimeFreqParameter deltamk_DeltaMarkerXpos_DeltaMarkerSuffix =
                base.MarkerUI.MarkerXPos[intSuffix + 5];
            ITimeFreqParameter deltamk_RefMarkerXpos_DeltaMarkerSuffix =
                base.MarkerUI.MarkerXPos[intSuffix - 1];

            // The RLC mode is read from the parent application, and the cast throws if that parent
            // is not an FSPApplication. NFSP selects a different way of placing the reference and
            // delta markers below.
            FSPRLCType rlctype = (FSPRLCType)((FSPApplication)this.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
            bool bIsNFPSpecialLic = rlctype == FSPRLCType.NFSP;
                       
            if (bState)
            {
                // The reference mode and X base value are captured before any marker is changed.
                // The checks below therefore see the state as it was when the command arrived,
                // even after marker 1 is switched on.
                var refMarkerMode = (MarkerMode)base.MarkerUI.MarkerModes[intSuffix - 1].Value;
                var refMarkerXpos = base.MarkerUI.MarkerXBase;
                double refMarkerXPosVal = refMarkerXpos[intSuffix - 1].Value;

                if (!deltamk_State_intSuffix.Value)
                    deltamk_State_intSuffix.Value = true;


                if ((MarkerMode)deltamk_Mode_intSuffix.Value != MarkerMode.Delta)
                {
                    if (bIsNFPSpecialLic == false)
                    {
                        // If marker 1 is off, it is switched on before the delta marker is given
                        // Delta mode.
                        if ((MarkerMode)markerModesMk1.Value == MarkerMode.Off)
                            MarkerStatUIAction(1, true);
                        deltamk_Mode_intSuffix.Value = MarkerMode.Delta;
                        // For suffixes 2 to 6 whose reference marker was on, the delta marker
                        // copies the reference's X base value and the method returns at once,
                        // skipping the Pnoise setup below. For example, suffix 3 with marker 3 on
                        // copies MarkerXBase[2] into MarkerXBase[8]. Suffix 1, or a reference that
                        // was off, falls through to DoPeak(intSuffix + 6), which is one more than
                        // the array index (7 for suffix 1).
                        if (intSuffix > 1 && refMarkerMode != MarkerMode.Off)
                        {
                            refMarkerXpos[intSuffix + 5].Value = refMarkerXPosVal;
                            return;
                        }
                        else
                            base.PeakSearchUI.DoPeak(intSuffix + 6);
                    }
                    else
                    {
                        // Scans the six normal marker slots at indices 0 to 5. The flag ends true
                        // if any of them is not Off, and the loop has no early exit.
                        bool isReferenceMarkerImmediatelyCreatedBefore = false;
                        for (int markerIndex = 0; markerIndex < 6; markerIndex++)
                        {
                            if ((MarkerMode)base.MarkerUI.MarkerModes[markerIndex].Value != MarkerMode.Off)
                            {
                                isReferenceMarkerImmediatelyCreatedBefore = true;
                            }
                        }
                        // If no normal marker is on, a peak search on marker number 1 creates a
                        // reference before the delta marker's own peak search places it.
                        if (!isReferenceMarkerImmediatelyCreatedBefore)
                        {
                            base.PeakSearchUI.DoPeak(1);
                        }
                        deltamk_Mode_intSuffix.Value = MarkerMode.Delta;
                        base.PeakSearchUI.DoPeak(intSuffix + 6);
                    }

                    // This runs after either placement path, but not after the early return above.
                    // If the Pnoise function is on, this delta marker's band function is set to
                    // Pnoise with width 1.
                    IBooleanParameter bstateFuncStat = DeltaMarkerSF.DeltaMarkerFuncPnoiseState;
                    if (bstateFuncStat.Value)
                    {
                        base.MarkerFuncUI.MarkerFuncMode[intSuffix + 5].Value = BandFunctionMode.Pnoise;
                        base.MarkerFuncUI.MarkerWidth[intSuffix + 5].Value = 1;
                    }
                }
            }
            else
            {
                // Switching off acts only when the mode is not already Off. It then sets the mode
                // to Off and turns Pnoise off for this suffix, and changes nothing else.
                if ((MarkerMode)deltamk_Mode_intSuffix.Value != MarkerMode.Off)
                {
                    deltamk_Mode_intSuffix.Value = MarkerMode.Off;
                    DeltaPeakSearchSF.SwitchPnoiseState(intSuffix, false);
                   
                }
            }
        }

        /// <summary>
        /// Reports on only when the mode at index intSuffix + 5 is exactly Delta. Off, Fixed or any
        /// other mode gives false.
        /// </summary>
        public bool DeltaMarkerStateQueryUIAction(int intSuffix)
        {
            if ((MarkerMode)base.MarkerUI.MarkerModes[intSuffix + 5].Value != MarkerMode.Delta)
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Returns the delta marker's X value relative to its reference. The reference index is
        /// SelectMarker minus 1 under NFSP, and 5 (marker 6) otherwise. If the delta marker is not
        /// in Delta mode, it is first switched on through DeltaMarkerStateUIAction, so this query
        /// can run a peak search or copy a position. When the reference is Fixed, the value is
        /// shifted by the reference's distance from marker 1. For example, xpos[6]=2e6,
        /// xpos[ref]=10e6 and xpos[0]=9e6 give 2e6 - (10e6 - 9e6) = 1e6.
        /// </summary>
        public double DeltaMarkerXRELativeQueryUIAction(int intSuffix)
        {
            FSPRLCType rlctype = (FSPRLCType)((FSPApplication)this.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
            bool bIsNFPSpecialLic = rlctype == FSPRLCType.NFSP;
            int refMarker = bIsNFPSpecialLic ? base.MarkerUI.SelectMarker.Value - 1 : 5;
            var xpos = base.MarkerUI.MarkerXPos;
            if (!DeltaMarkerStateQueryUIAction(intSuffix))
                DeltaMarkerStateUIAction(intSuffix, true);
            double deltaxpos = 0.0;                     
            if ((MarkerMode)base.MarkerUI.MarkerModes[refMarker].Value == MarkerMode.Fixed)
                deltaxpos = xpos[intSuffix + 5].Value - (xpos[refMarker].Value - xpos[0].Value);
            else
                deltaxpos = xpos[intSuffix + 5].Value;
            // Magnitudes below 1e-6 are returned as exactly 0.0, so tiny residues from the
            // subtraction come back as zero.
            if (Math.Abs(deltaxpos) < 1e-06)
                return 0.0;
            else
                return deltaxpos;
        }

        /// <summary>
        /// Returns the delta marker's Y value. The marker is switched on first only when its mode
        /// is Off, so any other non-Delta mode is read as it stands. If the fixed-point or Pnoise
        /// function is reported on for the reference index, the result is rebased. For example,
        /// reference Y -20, fixed point -30, offset 0 and delta Y 3 give -20 + 30 - 0 + 3 = 13.
        /// Otherwise the raw delta Y is returned.
        /// </summary>
        public double DeltaMarkerYQueryUIAction(int intSuffix)
        {
            if ((MarkerMode)base.MarkerUI.MarkerModes[intSuffix + 5].Value == MarkerMode.Off)
                DeltaMarkerStateUIAction(intSuffix, true);

            FSPRLCType rlctype = (FSPRLCType)((FSPApplication)this.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
            bool bIsNFPSpecialLic = rlctype == FSPRLCType.NFSP;
            // The reference is chosen as in the X query: SelectMarker minus 1 under NFSP,
            // otherwise index 5.
            int refMarker = bIsNFPSpecialLic ? base.MarkerUI.SelectMarker.Value - 1 : 5;
            var yArr = base.MarkerUI.MarkerYPos;
            double deltaYpos = yArr[intSuffix + 5].Value;
            // The fixed reference point level and offset always come from index 5 of the
            // DeltaMarkerSF arrays, whatever refMarker is.
            double fixPointPos = DeltaMarkerSF.DeltaMarkerFuncFixedRpointY[5].Value;
            double fixPointOffset = DeltaMarkerSF.DeltaMarkerFuncFixedRpointYOffset[5].Value;
                       
            // The reference index, not the delta suffix, is passed to both state queries. The
            // fixed check is tried first, but both branches apply the same formula.
            if (DeltaMarkerFuncFixStatQryUIAction(refMarker))
            {
                deltaYpos = yArr[refMarker].Value - fixPointPos - fixPointOffset + deltaYpos;
            }
            else if (DeltaMarkerFuncPnoStatQryUIAction(refMarker))
            {
                deltaYpos = yArr[refMarker].Value - fixPointPos - fixPointOffset + deltaYpos;
            }
            return deltaYpos;
        }
    }
}
