/*
 * Adds the CALCulate:MARKer subsystem to the measurement's SCPI tree so remote commands reach the
 * marker handlers of this class. Most entries follow one chain: a data element holds the parsed
 * argument or the result, a delegate binds a handler method, a CommandUIAction or QueryUIAction
 * joins them, and a ScpiCommand or ScpiQuery pairs that action with its parameter formatter before
 * a ScpiNode hangs it under MARKer. The existing X and Y nodes are rebuilt with a new query but
 * keep their command and children. Other entries are wired by giving a data-dictionary parameter
 * and a path string to ScpiExtender, and intermediate nodes such as LOEXclude, SUMMary, RMS, NOISe
 * and POWer are looked up first and created only when absent.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;

using SA = Agilent.SA;
using Agilent.SA.Dsp;
using Agilent.SA.FSP;
using Agilent.SA.Measurements;
using Agilent.SA.PlatformDatabase;

using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public partial class FSPMeasurement : GPSAMeasurement
    {   
        #region Marker
        /// <summary>
        /// Builds every marker node in one pass on the given tree. The MARKer node under CALCulate
        /// must already exist, and so must its X, Y and FUNCtion children, because those lookups
        /// are used without a null check. The lookups are later guarded only for LOEXclude,
        /// SUMMary, RMS, NOISe and POWer.
        /// </summary>
        public void AddMeasScpi_CALCulateMARKer(ScpiTree theTree)
        {
//
//  MARKer<12>
//
            ScpiNode markerNode = theTree.FindNode("CALCulate").FindChild("MARKer");
                             //:CALC:MARK<1-12> and :CALC:MARK2:Y:PERC
            // :CALC:MARK<1-12>:STAT is currently released
            FSPApplication.DeleteScpiNode(theTree, ":CALCulate:MARKer:STATe");
            // Element that receives the ON/OFF argument. The handler also gets the MARKer node's
            // numeric-suffix element, so one delegate serves every marker number.
            BooleanDataElement parameterMarkerState = new BooleanDataElement(false);
            MarkerStatUIActionDelegate action = new MarkerStatUIActionDelegate(MarkerStatUIAction);
            CommandUIAction command = new CommandUIAction(action, null, markerNode.NumericSuffix, parameterMarkerState);
            ScpiCommand mkrStateCommand = new ScpiCommand(new ScpiParameter[] { new BoolParameter(parameterMarkerState) }, command);

            // The query writes its answer into its own boolean element rather than into the
            // command's argument element. The two directions therefore never share a value.
            BooleanDataElement parameterMarkerStateQuery = new BooleanDataElement(false);
            MarkerStatQueryUIActionDelegate queryAction = new MarkerStatQueryUIActionDelegate(MarkerStatQueryUIAction);
            QueryUIAction query = new QueryUIAction(queryAction, parameterMarkerStateQuery, markerNode.NumericSuffix);
            ScpiQuery mkrStateQuery = new ScpiQuery(null, query, new ScpiParameter[] { new BoolParameter(parameterMarkerStateQuery) });

            // In SCPI the bracketed keyword is optional, so both the bare MARKer header and
            // MARKer:STATe reach these handlers. The STATe node deleted just above keeps this from
            // clashing with an older node of the same name.
            ScpiNode markerStateNode = new ScpiNode("[STATe]", mkrStateCommand, mkrStateQuery);
            markerNode.AddChild(markerStateNode);
        
            // NOTE: :CALC:MARK<1-12>:X and :CALC:MARK2:Y:PERC
            //       are set manually to accept command or query
            DoubleDataElement markerXParam = new DoubleDataElement(0, AccuracyFactory.Fixed(8));
            // The X value is formatted with fixed accuracy 8 when the query answers.
            DecimalNumericParameter markerXDoubleParam = new DecimalNumericParameter(markerXParam);
            
            MarkerXQueryUIActionDelegate markerXQueryAction = new MarkerXQueryUIActionDelegate(MarkerXQueryUIAction);
            // The suffix element is passed as a setting, so MarkerXQueryUIAction can tell which
            // marker is being queried.
            QueryUIAction markerXQuery = new QueryUIAction(markerXQueryAction, markerXParam, markerNode.NumericSuffix);

            ScpiQuery mkrXQuery = new ScpiQuery(null, markerXQuery, new ScpiParameter[] { markerXDoubleParam });

            ScpiNode mkrXNode = null;
            // The command and the children of the old X node are saved before it is removed, so
            // that only the query part of X changes. Each step here looks X up again from the tree
            // root.
            ScpiCommand origXCommand = theTree.FindNode("CALCulate").FindChild("MARKer").FindChild("X").Command;
            Collection<ScpiNode> origXChildren = theTree.FindNode("CALCulate").FindChild("MARKer").FindChild("X").Children;
            theTree.RemoveNode(theTree.FindNode("CALCulate").FindChild("MARKer").FindChild("X"));
            mkrXNode = new ScpiNode("X", origXCommand, mkrXQuery);
            // Every old child is added back as a DeepCopy under the new X node, so the subcommands
            // below X keep working after the swap.
            foreach (ScpiNode n in origXChildren) { mkrXNode.AddChild(n.DeepCopy()); }
            markerNode.AddChild(mkrXNode);

//
//  MARKer<12>:COUNt
//

            IBooleanParameterArray parameterMarkerCount = DataDictionary.SafeGet<IBooleanParameterArray>("MarkerCountState");
            // The marker count state array is bound as both command and query on the COUNt path
            // with the array suffix form.
            ScpiExtender.SetArrayScpiCommand(parameterMarkerCount, ":CALCulate:MARKer<12>:COUNt", false);
            ScpiExtender.SetArrayScpiQuery(parameterMarkerCount, ":CALCulate:MARKer<12>:COUNt", false);

            IFrequencyParameterArray parameterMarkerCountResults = DataDictionary.SafeGet<IFrequencyParameterArray>("MarkerCountResults");
            // The array of count results is bound as a query only, so COUNt:FREQuency can be read
            // but not set.
            ScpiExtender.SetArrayScpiQuery(parameterMarkerCountResults, "CALCulate:MARKer<12>:COUNt:FREQuency", false);

            IFrequencyParameter parameterMarkerCountRes = DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.FSPMarkerCountResolution);
            // The count resolution is a single shared parameter rather than an array, so it uses
            // the plain suffix form for command and query.
            ScpiExtender.SetScpiCommand(parameterMarkerCountRes, "CALCulate:MARKer<>:COUNt:RESolution");
            ScpiExtender.SetScpiQuery(parameterMarkerCountRes, "CALCulate:MARKer<>:COUNt:RESolution");

            IBooleanParameter parameterMarkerLoExclude = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.FSPMarkerLOExclude);
            ScpiExtender.SetScpiCommand(parameterMarkerLoExclude, "CALCulate:MARKer<>:LOEXclude");
            ScpiExtender.SetScpiQuery(parameterMarkerLoExclude, "CALCulate:MARKer<>:LOEXclude");

            DoubleDataElement markerLoexFreqParam = new DoubleDataElement(0, AccuracyFactory.Fixed(8));
            DecimalNumericParameter markerLoexFreqDoubleParam = new DecimalNumericParameter(markerLoexFreqParam);

            MarkerLoexFreqQueryUIActionDelegate markerLoexFreqQueryAction = new MarkerLoexFreqQueryUIActionDelegate(MarkerLoexFreqQueryUIAction);
            // As with X, the suffix element lets MarkerLoexFreqQueryUIActionDelegate's target
            // choose the marker. The value is formatted with fixed accuracy 8.
            QueryUIAction markerLoexFreqQuery = new QueryUIAction(markerLoexFreqQueryAction, markerLoexFreqParam, markerNode.NumericSuffix);

            ScpiQuery loexFreqQuery = new ScpiQuery(null, markerLoexFreqQuery, new ScpiParameter[] { markerLoexFreqDoubleParam });

            // The null command makes FREQuency query-only.
            ScpiNode loexFreqNode = new ScpiNode("FREQuency", null, loexFreqQuery);
            // LOEXclude is found, or created when absent, before FREQuency is attached. The
            // LOEXclude state binding above does not guarantee that this node exists.
            ScpiNode lnode = theTree.FindNode("CALCulate").FindChild("MARKer").FindChild("LOEXclude");
            if (lnode == null)
            {
                // If the created scpi commands do not exist, then create them.
                lnode = theTree.FindNode("CALCulate").FindChild("MARKer").AddChild("LOEXclude");
            }
            lnode.AddChild(loexFreqNode);
        
//
//  MARKer<12>:Y
//
            DoubleDataElement markerYParam = new DoubleDataElement(0, AccuracyFactory.Fixed(8));
            DecimalNumericParameter markerYDoubleParam = new DecimalNumericParameter(markerYParam);
            
            MarkerYQueryUIActionDelegate markerYQueryAction = new MarkerYQueryUIActionDelegate(MarkerYQueryUIAction);
            // Same scheme as X: the suffix element lets MarkerYQueryUIAction pick the marker, and
            // the result uses fixed accuracy 8.
            QueryUIAction markerYQuery = new QueryUIAction(markerYQueryAction, markerYParam, markerNode.NumericSuffix);

            ScpiQuery mkrYQuery = new ScpiQuery(null, markerYQuery, new ScpiParameter[] { markerYDoubleParam });

            ScpiNode mkrYNode = null;
            // The Y node is rebuilt the same way as X: its command and children are saved, the old
            // node is removed, and the children are re-added as deep copies. Y must exist
            // beforehand.
            ScpiCommand origYCommand = theTree.FindNode("CALCulate").FindChild("MARKer").FindChild("Y").Command;
            Collection<ScpiNode> origYChildren = theTree.FindNode("CALCulate").FindChild("MARKer").FindChild("Y").Children;
            theTree.RemoveNode(theTree.FindNode("CALCulate").FindChild("MARKer").FindChild("Y"));
            mkrYNode = new ScpiNode("Y", origYCommand, mkrYQuery);
            foreach (ScpiNode n in origYChildren) { mkrYNode.AddChild(n.DeepCopy()); }
            markerNode.AddChild(mkrYNode);

//
// MARK 2 only will move to position.
//
            FixedUnitDataElement parameterPpctMarker2UnitData = new FixedUnitDataElement(
                100,					// value
                typeof(FSPPctUnitCategory),				// element category
                AccuracyFactory.Fixed(2),		// accuracy
                false,
                new NumericConstraint(0),	// min limit
                new NumericConstraint(100)	// max limit
                );

            // The percent argument starts at 100 and is limited by constraints to the range 0
            // through 100 with two fixed decimals. For example, an argument of 50 stays inside
            // both limits.
            ScpiNumericParameter parameterPpctMarker2Unit = new ScpiNumericParameter(parameterPpctMarker2UnitData);

            MarkerYPctCommandUIActionDelegate markerYPctCommandAction =
            new MarkerYPctCommandUIActionDelegate(MarkerYPctCommand);
            // Only the percent element reaches MarkerYPctCommand, and no suffix element is passed,
            // so the handler cannot tell from this call which marker was addressed.
            CommandUIAction markerYPctCommand =
                new CommandUIAction(markerYPctCommandAction, null, parameterPpctMarker2UnitData);
            // Parameter *passed* to callback method.

            ScpiCommand mk2YPctCommand = new ScpiCommand(new ScpiParameter[] { parameterPpctMarker2Unit }, markerYPctCommand);

            // The query result element also defaults to 100.0 with two fixed decimals. It is
            // separate from the command's unit element.
            DoubleDataElement ppctMarker2Param = new DoubleDataElement(
                100.0,
                AccuracyFactory.Fixed(2)
                );

            DecimalNumericParameter ppctMarker2DecimalParam = new DecimalNumericParameter(ppctMarker2Param);


            MarkerYPctQueryUIActionDelegate markerYPctQueryAction = new MarkerYPctQueryUIActionDelegate(MarkerYPctQuery);

            QueryUIAction markerYPctQuery = new QueryUIAction(markerYPctQueryAction, ppctMarker2Param, (IScpiSetting[])null);

            ScpiQuery mk2YPctQuery = new ScpiQuery(null, markerYPctQuery, new ScpiParameter[] { ppctMarker2DecimalParam });

            // MARK2 will not work as a query of MARKER<12>.  The NumericSuffix
            // is not passed into MarkerYPctQuery.

            ScpiNode markerYPctNode = new ScpiNode("PERCent", mk2YPctCommand, mk2YPctQuery);
            // PERCent is attached under the new Y node, so this step has to come after the Y node
            // is rebuilt above. Otherwise it would be added to the removed node.
            mkrYNode.AddChild(markerYPctNode);

//
//  MARKer<12>:MINimum
//
            ImmediateAction nextPkMarker = (ImmediateAction)DataDictionary[FSPNameStrings.FSPMarkerMinNextPeak];
            // The three MINimum actions come from the data dictionary by a direct cast, so each
            // entry must be an ImmediateAction or the cast throws an InvalidCastException.
            ScpiExtender.SetImmediateActionCommand(nextPkMarker, "CALCulate:MARKer<12>:MINimum:NEXT");
            ImmediateAction nextRMarker = (ImmediateAction)DataDictionary[FSPNameStrings.FSPMarkerMinNextRight];
            ScpiExtender.SetImmediateActionCommand(nextRMarker, "CALCulate:MARKer<12>:MINimum:RIGHt");
            ImmediateAction nextLMarker = (ImmediateAction)DataDictionary[FSPNameStrings.FSPMarkerMinNextLeft];
            ScpiExtender.SetImmediateActionCommand(nextLMarker, "CALCulate:MARKer<12>:MINimum:LEFT");

            // Peak excursion comes from the shared PeakSearchUI parameter and is bound with the
            // plain suffix form for both command and query.
            IRelativeAmplitudeParameter excursion = PeakSearchUI.Excursion;
            ScpiExtender.SetScpiCommand(excursion, ":CALCulate:MARKer<>:PEXCursion");
            ScpiExtender.SetScpiQuery(excursion, ":CALCulate:MARKer<>:PEXCursion");

//
//  MARKer<12>:FUNCtion
//
            ImmediateAction centerFnc = new ImmediateAction();
            // IsArray and MethodParameters together hand the marker's suffix element to
            // MarkerFunctionCenterUIAction when the CENTer command fires.
            centerFnc.IsArray = true;
            centerFnc.MethodParameters = new DataElement[] { markerNode.NumericSuffix };
            centerFnc.CallbackDelegate = new MarkerFunctionCenterUIActionDelegate(MarkerFunctionCenterUIAction);
            ScpiExtender.SetImmediateActionCommand(centerFnc, "CALCulate:MARKer<12>:FUNCtion:CENTer");

            // Built the same way as CENTer, so the step-size function also acts on the addressed
            // marker.
            ImmediateAction cstepFnc = new ImmediateAction();
            cstepFnc.IsArray = true;
            cstepFnc.MethodParameters = new DataElement[] { markerNode.NumericSuffix };
            cstepFnc.CallbackDelegate = new MarkerFunctionCstepUIActionDelegate(MarkerFunctionCstepUIAction);
            ScpiExtender.SetImmediateActionCommand(cstepFnc, "CALCulate:MARKer<12>:FUNCtion:CSTep");

            //  MARKer<12>:FUNCtion:FPEaks
            IntDataElement peaksFunctionCountParam = new IntDataElement(0);
            // Integer argument giving how many peaks to find. The same count is accepted with or
            // without the IMMediate keyword.
            DecimalNumericParameter<int> peaksCountIntParam = new DecimalNumericParameter<int>(peaksFunctionCountParam);
            
            MarkerFunctionFpeaksCommandUIActionDelegate fpeaksCommandAction =
                new MarkerFunctionFpeaksCommandUIActionDelegate(MarkerFunctionFpeaksCmdUIAction); 
            CommandUIAction fpeaksCommand =
                new CommandUIAction(fpeaksCommandAction, null, peaksFunctionCountParam);

            ScpiCommand fpeaksCommandCmd = new ScpiCommand(new ScpiParameter[] { peaksCountIntParam }, fpeaksCommand);

            // A separate integer element receives the count that the FPEaks query returns. This
            // query gets no suffix setting.
            IntDataElement peaksFunctionCountQueryParam = new IntDataElement(0);
            DecimalNumericParameter<int> peaksCountIntQueryParam = new DecimalNumericParameter<int>(peaksFunctionCountQueryParam);
            QueryUIAction fpeaksQuery =
                new QueryUIAction(new MarkerFunctionFpeaksQueryUIActionDelegate(MarkerFunctionFpeaksQryUIAction), peaksFunctionCountQueryParam, (IScpiSetting[])null);
                
            ScpiQuery fpeaksCountQuery =
                new ScpiQuery(null, fpeaksQuery, new ScpiParameter[] { peaksCountIntQueryParam });

//
// command FUNCtion:FPEaks[:IMMediate] count
// query FUNCtion:FPEaks[:IMMediate]?
// query FUNCtion:FPEaks:COUNt? - same query as FPEaks[:IMMediate]?
// command/query FUNCtion:FPEaks:SORT selects the sort mode
// query FUNCtion:FPEaks:X? and FUNCtion:FPEaks:Y? return the peak list
//
            ScpiNode fpeaksNode = new ScpiNode("FPEaks");
            // The optional IMMediate keyword lets the bare FPEaks header both run the search and
            // answer the count query.
            ScpiNode FPEaksImmNode = new ScpiNode("[IMMediate]", fpeaksCommandCmd, fpeaksCountQuery);
            // FUNCtion is found without a null check, so it must already exist. All later FUNCtion
            // children are attached to this node.
            ScpiNode functionNode = markerNode.FindChild("FUNCtion");
            functionNode.AddChild(fpeaksNode);
            fpeaksNode.AddChild(FPEaksImmNode);
                //:FPEaks:COUNt query
            ScpiNode fpeaksCountNode = new ScpiNode("COUNt", null, FPEaksImmNode.Query); // count doesn't take a command
            fpeaksNode.AddChild(fpeaksCountNode);
            // The sort mode is a shared enum parameter that is bound for both directions.
            IEnumParameter fpeaksSort = MarkerFunctionPF.MarkerFuncFPESortMode;
            ScpiExtender.SetScpiCommand(fpeaksSort, "CALCulate:MARKer<>:FUNCtion:FPEaks:SORT");
            ScpiExtender.SetScpiQuery(fpeaksSort, "CALCulate:MARKer<>:FUNCtion:FPEaks:SORT");
            
            // ListQueryParameter is a member of this class, shared by both the X and Y peak-list
            // queries. Its output format is set once here: single line, relative accuracy 10,
            // little-endian.
            ListQueryParameter.OutputFormat = Keysight.Ccl.Api.UI.Scpi.ListResponseFormat.SingleLine;
            ListQueryParameter.OutputParameter =
                new DecimalNumericParameter(new DoubleDataElement(0.0, AccuracyFactory.Relative(10)));
            ListQueryParameter.DoLittleEndian = true;
            // The += adds the X handler to this class's delegate member. That member is then
            // handed to QueryUIAction, so the query runs whatever that member holds.
            MarkerFunctionFPeaksXQueryUIActionDelegate +=
                new ListQueryDelegate(MarkerFunctionFPeaksXResultQryUIAction);
            // The result goes into ListQueryParameter's own element, which the Y query below also
            // uses.
            QueryUIAction peaksXResultQuery =
                new QueryUIAction(MarkerFunctionFPeaksXQueryUIActionDelegate, ListQueryParameter.DataElement, (IScpiSetting[])null); // no parameters
            //:FUNCtion:FPEaks:X?

            ScpiQuery xResultQuery = new ScpiQuery(null, peaksXResultQuery, new ScpiParameter[] { ListQueryParameter });
            ScpiNode FPEaksXNode = new ScpiNode("X", null, xResultQuery);
            fpeaksNode.AddChild(FPEaksXNode);

            // y-query
            MarkerFunctionFPeaksYQueryUIActionDelegate +=
                new ListQueryDelegate(MarkerFunctionFPeaksYResultQryUIAction);
            // The Y list query mirrors X: it uses its own delegate member but the same
            // ListQueryParameter element and formatting.
            QueryUIAction peaksYResultQuery =
                new QueryUIAction(MarkerFunctionFPeaksYQueryUIActionDelegate, ListQueryParameter.DataElement, (IScpiSetting[])null); // no parameters
            //:FUNCtion:FPEaks:Y?

            ScpiQuery yResultQuery = new ScpiQuery(null, peaksYResultQuery, new ScpiParameter[] { ListQueryParameter });
            ScpiNode FPEaksYNode = new ScpiNode("Y", null, yResultQuery);
            fpeaksNode.AddChild(FPEaksYNode);

//
// command :FUNCtion:SUMMary[:STATe] ON | OFF
// query :FUNCtion:SUMMary[:STATe]?
// command :FUNCtion:SUMMary:RMS[:STATe] ON | OFF
// query :FUNCtion:SUMMary:RMS[:STATe]?
// query :FUNCtion:SUMMary:RMS:RESult?, RMS result.
//
            IBooleanParameter markerFuncSummaryWindowState = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.FSPMarkerFuncSummaryState);
            // The summary window state uses the optional STATe form, so the bare SUMMary header
            // also works.
            ScpiExtender.SetScpiCommand(markerFuncSummaryWindowState, "CALCulate:MARKer<>:FUNCtion:SUMMary[:STATe]");
            ScpiExtender.SetScpiQuery(markerFuncSummaryWindowState, "CALCulate:MARKer<>:FUNCtion:SUMMary[:STATe]");

            IBooleanParameter markerFuncSummaryRMSMarkerState = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.FSPMarkerFuncRMSState);
            // The RMS state of the summary is bound the same way, one level deeper.
            ScpiExtender.SetScpiCommand(markerFuncSummaryRMSMarkerState, "CALCulate:MARKer<>:FUNCtion:SUMMary:RMS[:STATe]");
            ScpiExtender.SetScpiQuery(markerFuncSummaryRMSMarkerState, "CALCulate:MARKer<>:FUNCtion:SUMMary:RMS[:STATe]");

            // RMS result element with fixed accuracy 8. It is filled by the handler together with
            // the marker's suffix element.
            DoubleDataElement markerFuncSummaryRmsResultParam = new DoubleDataElement(0.0, AccuracyFactory.Fixed(8));
            DecimalNumericParameter markerFuncSummaryRmsResultDoubleParam = new DecimalNumericParameter(markerFuncSummaryRmsResultParam);

            MarkerFunctionSummaryRmsResultQueryUIActionDelegate
                markerFuncSummaryRmsResultQueryAction = new MarkerFunctionSummaryRmsResultQueryUIActionDelegate(MarkerFunctionSummaryRmsResultQuerUIAction);
            QueryUIAction
                markerFuncSummaryRmsResultQuery = new QueryUIAction(markerFuncSummaryRmsResultQueryAction, markerFuncSummaryRmsResultParam, markerNode.NumericSuffix);

            ScpiQuery markerFuncSummaryRmsQuery = new ScpiQuery(null, markerFuncSummaryRmsResultQuery, new ScpiParameter[] { markerFuncSummaryRmsResultDoubleParam });

            // SUMMary and then RMS are each found or created, so that the RESult query has a
            // parent even if the state bindings above created no nodes.
            ScpiNode fsummaryRMSNode = functionNode.FindChild("SUMMary");
            if (fsummaryRMSNode == null)
            {
                // If the created scpi commands do not exist, then create them.
                fsummaryRMSNode = new ScpiNode("SUMMary");
                functionNode.AddChild(fsummaryRMSNode);
            }

            ScpiNode fsummRMSNode = fsummaryRMSNode.FindChild("RMS");
            if (fsummRMSNode == null)
            {
                // If the created scpi commands do not exist, then create them.
                fsummRMSNode = new ScpiNode("RMS");
                fsummaryRMSNode.AddChild(fsummRMSNode);
            }

            // RESult has a null command, so it can only be queried.
            ScpiNode markerSummaryRMSResultNode = new ScpiNode("RESult", null, markerFuncSummaryRmsQuery);
            fsummRMSNode.AddChild(markerSummaryRMSResultNode);
            
//
// command FUNCtion:NOISe[:STATe]
// query FUNCtion:NOISe[:STATe]?
// query FUNCtion:NOISe:RESult? results are in MarkerUI.MarkerYPos
//
            BooleanDataElement parameterMarkerNoisStat = new BooleanDataElement(false);
            // The noise state command takes the ON/OFF argument plus the suffix element, in the
            // same way as the marker state command at the top.
            MarkerFuncNoisStatUIActionDelegate noisStatAction = new MarkerFuncNoisStatUIActionDelegate(MarkerFuncNoisStatUIAction);
            CommandUIAction noisStatCommand = new CommandUIAction(noisStatAction, null, markerNode.NumericSuffix, parameterMarkerNoisStat);
            ScpiCommand noisStatCmd = new ScpiCommand(new ScpiParameter[] { new BoolParameter(parameterMarkerNoisStat) }, noisStatCommand);

            BooleanDataElement parameterMarkerNoisStatQuery = new BooleanDataElement(false);
            // A separate boolean element receives the query answer for the addressed marker.
            MarkerFuncNoisStatQryUIActionDelegate noisStatQueryAction = new MarkerFuncNoisStatQryUIActionDelegate(MarkerFuncNoisStatQryUIAction);
            QueryUIAction noisStatQuery = new QueryUIAction(noisStatQueryAction, parameterMarkerNoisStatQuery, markerNode.NumericSuffix);
            ScpiQuery noisStateQuery = new ScpiQuery(null, noisStatQuery, new ScpiParameter[] { new BoolParameter(parameterMarkerNoisStatQuery) });

            // NOISe is found or created before the optional STATe node is added under it.
            ScpiNode fnoisNode = functionNode.FindChild("NOISe");
            if (fnoisNode == null)
            {
                // If the created scpi commands do not exist, then create them.
                fnoisNode = functionNode.AddChild("NOISe");
            }

            ScpiNode noisStateNode = new ScpiNode("[STATe]", noisStatCmd, noisStateQuery);
            fnoisNode.AddChild(noisStateNode);

            // The cast requires MarkerYPos to implement IParameterArray. The binding is query-only
            // and uses the array suffix form.
            ScpiExtender.SetArrayScpiQuery((IParameterArray)MarkerUI.MarkerYPos,
                "CALCulate:MARKer<12>:FUNCtion:NOISe:RESult", false);
//
// command :CALC:MARK<1-12>:FUNC:REF References a Mkr to another.
//
            MarkerFunctionReferenceUIActionDelegate referenceMarkerFunctionAction = new MarkerFunctionReferenceUIActionDelegate(MarkerFunctionReferenceUIAction);
            // REFerence has no SCPI parameters and no query, so the handler gets only the marker's
            // suffix element.
            CommandUIAction referenceFunction = new CommandUIAction(referenceMarkerFunctionAction, null, markerNode.NumericSuffix);
            ScpiCommand referenceFunctionCommand = new ScpiCommand(null, referenceFunction);

            ScpiNode refNode = new ScpiNode("REFerence", referenceFunctionCommand, null);
            functionNode.AddChild(refNode);

//
// command :FUNCtion:POWer:SELect Sets the value of the secondary measurement (up to three).
// query :FUNCtion:POWer:RESult? Returns the value of the primary and the three selected secondary measurements.
// command :FUNCtion:POWer:RESult:PHZ <mode> Sets the measurement function of the primary measurement.
// query :FUNCtion:POWer:RESult:PHZ?
// command :FUNCtion:POWer:PRESet ACP | ACPR | MCACpr | NONE Specifies measurement bandwidths for the marker power function.
// query :FUNCtion:POWer:PRESet?
//
            ScpiNode powerFunctionNode = functionNode.FindChild("POWer");
            // POWer is found or created, and all power subnodes are attached to it.
            if (powerFunctionNode == null)
            {
                // If the created scpi commands do not exist, then create them.
                powerFunctionNode = functionNode.AddChild("POWer");
            }

            // FUNCtion:POWer:SELect secondary measurements (up to 3).
            EnumDataElement powerSelectEnum = new EnumDataElement(SAMeasCategory.SANalyzer);
            // The enum element defaults to SANalyzer and is created with the SAMeasCategory value.
            // SELect is command-only.
            EnumParameter powerSelectParameter = new EnumParameter(powerSelectEnum);
            PowerSelectUIActionDelegate powerSelectAction = new PowerSelectUIActionDelegate(PowerSelectUIAction);
            CommandUIAction powerSelectCommand = new CommandUIAction(powerSelectAction, null, powerSelectEnum);
            ScpiCommand powerSelectCmd = new ScpiCommand(new ScpiParameter[] { powerSelectParameter }, powerSelectCommand);

            ScpiNode powerSelectNode = new ScpiNode("SELect", powerSelectCmd, null);
            powerFunctionNode.AddChild(powerSelectNode);

            // FUNCtion:POWer:RESult? result of the power marker function.
            // in Aux unit
            double[] powerResult = new double[] {};
            // The result list starts empty. Each value in it is printed on one line with fixed
            // accuracy 8.
            ListDataElement powerResultData = new ListDataElement(powerResult);
            ListParameter powerResultParameter = new ListParameter(powerResultData);
            powerResultParameter.OutputFormat = Keysight.Ccl.Api.UI.Scpi.ListResponseFormat.SingleLine;
            powerResultParameter.OutputParameter =
                new DecimalNumericParameter(new DoubleDataElement(0.0, AccuracyFactory.Fixed(8)));
            PowerResultUIActionDelegate powerResultAction = new PowerResultUIActionDelegate(PowerResultUIAction);
            // powerSelectEnum is both the SELect command's argument element and the setting handed
            // to PowerResultUIAction. The RESult query also parses its optional input through the
            // same powerSelectParameter, so SELect and RESult share one element.
            QueryUIAction powerResultQuery = new QueryUIAction(powerResultAction, powerResultData, powerSelectEnum);

            ScpiQuery markerPowerResult = new ScpiQuery(new ScpiParameter[] { powerSelectParameter }, powerResultQuery, new ScpiParameter[] { powerResultParameter });
            // RESult is query-only, with a null command.
            ScpiNode powerResultNode = new ScpiNode("RESult", null, markerPowerResult);
            powerFunctionNode.AddChild(powerResultNode);

            // FUNCtion:POWer:RESult:PHZ sets the primary measurement: channel, OBW, back to band or ACP.
            ScpiExtender.SetScpiCommand(SenseSF.ACPPowResultsPhz, "CALCulate:MARKer<>:FUNCtion:POWer:RESult:PHZ");
            // The primary measurement mode is the sense parameter ACPPowResultsPhz, bound for
            // command and query on RESult:PHZ.
            ScpiExtender.SetScpiQuery(SenseSF.ACPPowResultsPhz, "CALCulate:MARKer<>:FUNCtion:POWer:RESult:PHZ");

            // FUNCtion:POWer:PRESet specifies bandwidth
            EnumDataElement powerPresetEnum = new EnumDataElement(SAAcpStandardCategory.NONE);
            // The PRESet command element defaults to NONE and is passed alone to
            // PowerPresetUIAction.
            EnumParameter powerPresetParameter = new EnumParameter(powerPresetEnum);
            PowerPresetUIActionDelegate powerPresetAction = new PowerPresetUIActionDelegate(PowerPresetUIAction);
            CommandUIAction powerPresetCommand = new CommandUIAction(powerPresetAction, null, powerPresetEnum);
            ScpiCommand powerPresetCmd = new ScpiCommand(new ScpiParameter[] { powerPresetParameter }, powerPresetCommand);

            // The query uses its own enum element, also defaulting to NONE, and takes no settings.
            EnumDataElement powerPresetQueryEnum = new EnumDataElement(SAAcpStandardCategory.NONE);
            EnumParameter powerPresetQueryParameter = new EnumParameter(powerPresetQueryEnum);
            PowerPresetQueryUIActionDelegate powerPresetQueryAction = new PowerPresetQueryUIActionDelegate(PowerPresetQueryUIAction);
            QueryUIAction powerPresetQuery = new QueryUIAction(powerPresetQueryAction, powerPresetQueryEnum, (IScpiSetting[])null);

            ScpiQuery powerPresetQueryCmd = new ScpiQuery(null, powerPresetQuery, new ScpiParameter[] { powerPresetQueryParameter });

            // Command and query are joined on one PRESet node, so it accepts both a setting and a
            // query.
            ScpiNode powerPresetNode = new ScpiNode("PRESet", powerPresetCmd, powerPresetQueryCmd);
            powerFunctionNode.AddChild(powerPresetNode);
        }
        #endregion Marker
    }
}
