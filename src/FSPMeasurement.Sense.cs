/*
 * Adds FSP-style [:SENSe] branches to a SCPI tree and binds each leaf to a handler method of this
 * measurement. Each branch path is found or created one level at a time, so nodes that other code
 * has already installed are reused rather than duplicated; in this method only the two native
 * averaging nodes are deleted first, so that the new ones replace them. For each leaf, a data
 * element is wrapped in a parameter and also listed as a setting of a CommandUIAction that calls
 * the handler, while the query side usually gets its own element, passed to the QueryUIAction as
 * its result. The transducer DATA list parameter is also stored in m_listPSense, state shared with
 * the byte-order switch.
 */
namespace Agilent.SA.Measurements.FSP {
    using Agilent.SA.FSP;
    using Keysight.Ccl.Api.UI;
    using Keysight.Ccl.Api.UI.Scpi;
    using Keysight.Ccl.Api.UI.UIAdapters;
    using Keysight.SA.Data;

    public partial class FSPMeasurement : GPSAMeasurement {
        /// <summary>
        /// Adds the [:SENSe] commands of the emulated models that run on this measurement's own
        /// handlers: averaging count and per-trace state, the centre step link factor, the
        /// channel power preset, the power bandwidth percentage, high-speed power and the
        /// transducer commands.
        /// </summary>
        /// <param name="theTree">The SCPI Tree that contains the measurement specific commands</param>
        public void AddMeasScpi_SENSe(ScpiTree theTree) {
            // Finds [:SENSe] or adds it at the root, so this method works whether or not another
            // installer ran first; every branch below repeats the same find-or-add step, one level
            // at a time.
            ScpiNode senseNode = theTree.FindNode("[:SENSe]") ?? theTree.AddNodeToRoot("[:SENSe]");

            #region [:SENSe]:AVERage
            // The native averaging nodes are removed first, so these paths reach the handlers below.
            FSPApplication.DeleteScpiNode(theTree, "[:SENSe]:AVERage:COUNt");
            // AVERage itself is looked up again after the deletions rather than assumed, so the
            // code works whether the parent node survives the deletions or has to be recreated.
            FSPApplication.DeleteScpiNode(theTree, "[:SENSe]:AVERage[:STATe]");
            ScpiNode averageNode = senseNode.FindChild("AVERage");
            if (averageNode == null) {
                averageNode = senseNode.AddChild("AVERage");
            }

            // AVERage:COUNt <n>
            IntDataElement avgCountElement = new IntDataElement(0);
            // The command's element is the parameter's target and is also the only setting given
            // to the action, so the value parsed from AVERage:COUNt <n> is what
            // AvgCountCommandUIAction receives; its default is 0.
            DecimalNumericParameter<int> avgCountParam = new DecimalNumericParameter<int>(avgCountElement);
            CommandUIAction avgCountCommandUIAction = new CommandUIAction(new AvgCountCommandUIActionDelegate(AvgCountCommandUIAction), null, new IScpiSetting[] { avgCountElement });
            ScpiCommand avgCountCommand = new ScpiCommand(new ScpiParameter[] { avgCountParam }, avgCountCommandUIAction);

            // The query has its own element, distinct from the command's, and it is also the
            // QueryUIAction's result element and the reply parameter's source, so these three stay
            // tied to one object.
            IntDataElement avgCountQueryElement = new IntDataElement(0);
            DecimalNumericParameter<int> avgCountQueryParam = new DecimalNumericParameter<int>(avgCountQueryElement);
            QueryUIAction avgCountQueryUIAction = new QueryUIAction(new AvgCountQueryUIActionDelegate(AvgCountQueryUIAction), avgCountQueryElement, (IScpiSetting[])null);
            ScpiQuery avgCountQuery = new ScpiQuery(null, avgCountQueryUIAction, new ScpiParameter[] { avgCountQueryParam });

            averageNode.AddChild(new ScpiNode("COUNt", avgCountCommand, avgCountQuery));

            // AVERage[:STATe<n>] ON|OFF, one state per trace. The suffix is the trace number.
            NumericSuffixDataElement traceSuffix = new NumericSuffixDataElement(6);
            BooleanDataElement avgStateElement = new BooleanDataElement(false);
            BoolParameter avgStateParam = new BoolParameter((IScpiBoolean)avgStateElement);
            // The settings list holds the trace suffix and then the ON/OFF element, so the handler
            // receives both the trace number and the state.
            CommandUIAction avgStateCommandUIAction = new CommandUIAction(new AvgStateCommandUIActionDelegate(AvgStateCommandUIAction), null, new IScpiSetting[] { traceSuffix, avgStateElement });
            ScpiCommand avgStateCommand = new ScpiCommand(new ScpiParameter[] { avgStateParam }, avgStateCommandUIAction);

            BooleanDataElement avgStateQueryElement = new BooleanDataElement(false);
            BoolParameter avgStateQueryParam = new BoolParameter((IScpiBoolean)avgStateQueryElement);
            // This is the same traceSuffix object that the command lists, so a query such as
            // AVER:STAT3? reaches its handler with the suffix from its own header.
            QueryUIAction avgStateQueryUIAction = new QueryUIAction(new AvgStateQueryUIActionDelegate(AvgStateQueryUIAction), avgStateQueryElement, new IScpiSetting[] { traceSuffix });
            ScpiQuery avgStateQuery = new ScpiQuery(null, avgStateQueryUIAction, new ScpiParameter[] { avgStateQueryParam });

            ScpiNode avgStateNode = new ScpiNode("[STATe]", avgStateCommand, avgStateQuery);
            // Attaching the shared suffix element to the node is what lets a header like
            // [STATe]<n> carry a trace number into both actions.
            avgStateNode.NumericSuffix = traceSuffix;
            averageNode.AddChild(avgStateNode);
            #endregion

            #region [:SENSe]:FREQuency:CENTer:STEP:LINK:FACTor
            // FREQuency, CENTer, STEP and LINK are each found or added in turn, so a partial path
            // left by another installer is completed rather than duplicated.
            ScpiNode freqNode = senseNode.FindChild("FREQuency");
            if (freqNode == null) {
                freqNode = senseNode.AddChild("FREQuency");
            }
            ScpiNode centerNode = freqNode.FindChild("CENTer");
            if (centerNode == null) {
                centerNode = freqNode.AddChild("CENTer");
            }
            ScpiNode stepNode = centerNode.FindChild("STEP");
            if (stepNode == null) {
                stepNode = centerNode.AddChild("STEP");
            }
            ScpiNode linkNode = stepNode.FindChild("LINK");
            if (linkNode == null) {
                linkNode = stepNode.AddChild("LINK");
            }

            // The factor is a percentage of the span or the RBW, 1 to 100 %, the same range as
            // FreqCenterStepLinkFactor.
            FixedUnitDataElement linkFactorElement = new FixedUnitDataElement(
                defaultValue: 10,
                unitType: typeof(FSPPctUnitCategory),
                accuracy: AccuracyFactory.Fixed(2),
                writeOnly: false,
                domainLowLimit: new NumericConstraint(1.0),
                domainHighLimit: new NumericConstraint(100.0)
                );
            // The command side uses the ranged percentage element (1 to 100, default 10, two fixed
            // decimals), while the query side below uses a plain DoubleDataElement with the same
            // default and accuracy but no unit type or limits.
            ScpiNumericParameter linkFactorParam = new ScpiNumericParameter(linkFactorElement);
            CommandUIAction linkFactorCommandUIAction = new CommandUIAction(new freqCenterStepLinkCommandUIActionDelegate(FreqCenterStepLinkCommand), null, new IScpiSetting[] { linkFactorElement });
            ScpiCommand linkFactorCommand = new ScpiCommand(new ScpiParameter[] { linkFactorParam }, linkFactorCommandUIAction);

            DoubleDataElement linkFactorQueryElement = new DoubleDataElement(10, AccuracyFactory.Fixed(2));
            DecimalNumericParameter linkFactorQueryParam = new DecimalNumericParameter(linkFactorQueryElement);
            QueryUIAction linkFactorQueryUIAction = new QueryUIAction(new freqCenterStepLinkQueryUIActionDelegate(FreqCenterStepLinkQuery), linkFactorQueryElement, (IScpiSetting[])null);
            ScpiQuery linkFactorQuery = new ScpiQuery(null, linkFactorQueryUIAction, new ScpiParameter[] { linkFactorQueryParam });

            // The factor becomes the only leaf under LINK added by this method.
            linkNode.AddChild(new ScpiNode("FACTor", linkFactorCommand, linkFactorQuery));
            #endregion

            #region [:SENSe]:POWer
            // POWer and POWer:ACHannel are found or added, so PRESet attaches under an ACHannel
            // that other code may already own.
            ScpiNode powerNode = senseNode.FindChild("POWer");
            if (powerNode == null) {
                powerNode = senseNode.AddChild("POWer");
            }
            ScpiNode achannelNode = powerNode.FindChild("ACHannel");
            if (achannelNode == null) {
                achannelNode = powerNode.AddChild("ACHannel");
            }

            // POWer:ACHannel:PRESet ACPower|CPOWer|MCACpower|... is command-only.
            EnumDataElement presetElement = new EnumDataElement(PowerAchannelPresetCategory.ACPower);
            EnumParameter presetParam = new EnumParameter(presetElement);
            CommandUIAction presetCommandUIAction = new CommandUIAction(new PowerAchannelPresetUIActionDelegate(PowerAchannelPresetUIAction), null, new IScpiSetting[] { presetElement });
            ScpiCommand presetCommand = new ScpiCommand(new ScpiParameter[] { presetParam }, presetCommandUIAction);
            // The null query makes PRESet command-only; the returned node is kept so RLEVel can be
            // added beneath it as PRESet:RLEVel.
            ScpiNode presetNode = achannelNode.AddChild(new ScpiNode("PRESet", presetCommand, null));

            // POWer:ACHannel:PRESet:RLEVel takes no parameters and has no query form.
            CommandUIAction presetRlevCommandUIAction = new CommandUIAction(new PowerAchannelPresetRlevUIActionDelegate(PowerAchannelPresetRlevUIAction), null, new IScpiSetting[] { });
            // A null parameter array and an empty settings list mean PRESet:RLEVel is accepted
            // only with no arguments and its handler gets no settings.
            presetNode.AddChild(new ScpiNode("RLEVel", new ScpiCommand(null, presetRlevCommandUIAction), null));

            // POWer:BANDwidth|BWIDth <pct>, the power percentage of the occupied bandwidth, 10 to
            // 99.9 %.
            FixedUnitDataElement powerBwElement = new FixedUnitDataElement(
                defaultValue: 99,
                unitType: typeof(FSPPctUnitCategory),
                accuracy: AccuracyFactory.Fixed(2),
                writeOnly: false,
                domainLowLimit: new NumericConstraint(10.0),
                domainHighLimit: new NumericConstraint(99.9)
                );
            // The default 99 lies inside the 10 to 99.9 range, and the query's separate element
            // also starts at 99.
            ScpiNumericParameter powerBwParam = new ScpiNumericParameter(powerBwElement);
            CommandUIAction powerBwCommandUIAction = new CommandUIAction(new DoubleCommandUIActionDelegate(PowerBandWidthCommand), null, new IScpiSetting[] { powerBwElement });
            ScpiCommand powerBwCommand = new ScpiCommand(new ScpiParameter[] { powerBwParam }, powerBwCommandUIAction);

            DoubleDataElement powerBwQueryElement = new DoubleDataElement(99, AccuracyFactory.Fixed(2));
            DecimalNumericParameter powerBwQueryParam = new DecimalNumericParameter(powerBwQueryElement);
            QueryUIAction powerBwQueryUIAction = new QueryUIAction(new DoubleQueryUIActionDelegate(PowerBandWidthQuery), powerBwQueryElement, (IScpiSetting[])null);
            ScpiQuery powerBwQuery = new ScpiQuery(null, powerBwQueryUIAction, new ScpiParameter[] { powerBwQueryParam });

            // The same command and query objects serve both aliases.
            powerNode.AddChild(new ScpiNode("BANDwidth", powerBwCommand, powerBwQuery));
            // Because both nodes hold the same command and query objects, POW:BAND and POW:BWID
            // dispatch to the same handlers and the same elements.
            powerNode.AddChild(new ScpiNode("BWIDth", powerBwCommand, powerBwQuery));

            // POWer:HSPeed ON|OFF
            BooleanDataElement hSpeedElement = new BooleanDataElement(false);
            // HSPeed follows the same pattern as the averaging state, but without a suffix: one
            // element for the command and another for the query, both defaulting to false.
            BoolParameter hSpeedParam = new BoolParameter((IScpiBoolean)hSpeedElement);
            CommandUIAction hSpeedCommandUIAction = new CommandUIAction(new HSpeedUIActionDelegate(HSpeedUIAction), null, new IScpiSetting[] { hSpeedElement });
            ScpiCommand hSpeedCommand = new ScpiCommand(new ScpiParameter[] { hSpeedParam }, hSpeedCommandUIAction);

            BooleanDataElement hSpeedQueryElement = new BooleanDataElement(false);
            BoolParameter hSpeedQueryParam = new BoolParameter((IScpiBoolean)hSpeedQueryElement);
            QueryUIAction hSpeedQueryUIAction = new QueryUIAction(new HSpeedQueryUIActionDelegate(HSpeedQueryUIAction), hSpeedQueryElement, (IScpiSetting[])null);
            ScpiQuery hSpeedQuery = new ScpiQuery(null, hSpeedQueryUIAction, new ScpiParameter[] { hSpeedQueryParam });

            powerNode.AddChild(new ScpiNode("HSPeed", hSpeedCommand, hSpeedQuery));
            #endregion

            #region [:SENSe]:CORRection:TRANsducer
            // CORRection and TRANsducer are found or added, and the eight transducer leaves below
            // all hang from this one node.
            ScpiNode corrNode = senseNode.FindChild("CORRection");
            if (corrNode == null) {
                corrNode = senseNode.AddChild("CORRection");
            }
            ScpiNode tranNode = corrNode.FindChild("TRANsducer");
            if (tranNode == null) {
                tranNode = corrNode.AddChild("TRANsducer");
            }

            // TRANsducer:SELect <name>
            StringDataElement tranSelElement = new StringDataElement("");
            // The selection name defaults to an empty string until a SELect command sets it.
            StringParameter tranSelParam = new StringParameter(tranSelElement);
            CommandUIAction tranSelCommandUIAction = new CommandUIAction(new TranSelUIActionDelegate(TranSelUIAction), null, new IScpiSetting[] { tranSelElement });
            ScpiCommand tranSelCommand = new ScpiCommand(new ScpiParameter[] { tranSelParam }, tranSelCommandUIAction);

            StringDataElement tranSelQueryElement = new StringDataElement("");
            QueryUIAction tranSelQueryUIAction = new QueryUIAction(new TranSelQueryUIActionDelegate(TranSelQueryUIAction), tranSelQueryElement, (IScpiSetting[])null);
            // The reply's StringParameter is built inline around the query element, with no
            // separate variable; UNIT and COMMent follow the same pattern.
            ScpiQuery tranSelQuery = new ScpiQuery(null, tranSelQueryUIAction, new ScpiParameter[] { new StringParameter(tranSelQueryElement) });

            tranNode.AddChild(new ScpiNode("SELect", tranSelCommand, tranSelQuery));

            // TRANsducer:UNIT <string>
            StringDataElement tranUnitElement = new StringDataElement("");
            StringParameter tranUnitParam = new StringParameter(tranUnitElement);
            CommandUIAction tranUnitCommandUIAction = new CommandUIAction(new TranUnitUIActionDelegate(TranUnitUIAction), null, new IScpiSetting[] { tranUnitElement });
            ScpiCommand tranUnitCommand = new ScpiCommand(new ScpiParameter[] { tranUnitParam }, tranUnitCommandUIAction);

            StringDataElement tranUnitQueryElement = new StringDataElement("");
            QueryUIAction tranUnitQueryUIAction = new QueryUIAction(new TranUnitQueryUIActionDelegate(TranUnitQueryUIAction), tranUnitQueryElement, (IScpiSetting[])null);
            ScpiQuery tranUnitQuery = new ScpiQuery(null, tranUnitQueryUIAction, new ScpiParameter[] { new StringParameter(tranUnitQueryElement) });

            tranNode.AddChild(new ScpiNode("UNIT", tranUnitCommand, tranUnitQuery));

            // TRANsducer:SCALing LINear|LOGarithmic
            EnumDataElement tranScalElement = new EnumDataElement(EnumLogLin.Log);
            // The command and query enum elements both start at EnumLogLin.Log, which matches the
            // LOGarithmic choice.
            EnumParameter tranScalParam = new EnumParameter(tranScalElement);
            CommandUIAction tranScalCommandUIAction = new CommandUIAction(new TranScalUIActionDelegate(TranScalUIAction), null, new IScpiSetting[] { tranScalElement });
            ScpiCommand tranScalCommand = new ScpiCommand(new ScpiParameter[] { tranScalParam }, tranScalCommandUIAction);

            EnumDataElement tranScalQueryElement = new EnumDataElement(EnumLogLin.Log);
            EnumParameter tranScalQueryParam = new EnumParameter(tranScalQueryElement);
            QueryUIAction tranScalQueryUIAction = new QueryUIAction(new TranScalQueryUIActionDelegate(TranScalQueryUIAction), tranScalQueryElement, (IScpiSetting[])null);
            ScpiQuery tranScalQuery = new ScpiQuery(null, tranScalQueryUIAction, new ScpiParameter[] { tranScalQueryParam });

            tranNode.AddChild(new ScpiNode("SCALing", tranScalCommand, tranScalQuery));

            // TRANsducer:COMMent <string>
            StringDataElement tranCommentElement = new StringDataElement("");
            StringParameter tranCommentParam = new StringParameter(tranCommentElement);
            CommandUIAction tranCommentCommandUIAction = new CommandUIAction(new TranCommentUIActionDelegate(TranCommentUIAction), null, new IScpiSetting[] { tranCommentElement });
            ScpiCommand tranCommentCommand = new ScpiCommand(new ScpiParameter[] { tranCommentParam }, tranCommentCommandUIAction);

            StringDataElement tranCommentQueryElement = new StringDataElement("");
            QueryUIAction tranCommentQueryUIAction = new QueryUIAction(new TranCommentQueryUIActionDelegate(TranCommentQueryUIAction), tranCommentQueryElement, (IScpiSetting[])null);
            ScpiQuery tranCommentQuery = new ScpiQuery(null, tranCommentQueryUIAction, new ScpiParameter[] { new StringParameter(tranCommentQueryElement) });

            tranNode.AddChild(new ScpiNode("COMMent", tranCommentCommand, tranCommentQuery));

            // TRANsducer:DATA <freq>,<level>,... as interleaved pairs
            ListDataElement tranDataElement = new ListDataElement(new ListValue(new double[] { }));
            // One point element is used for every list item, as both the input and the output
            // parameter, so each number, whether parsed or replied, passes through Relative(9)
            // accuracy.
            DoubleDataElement tranDataPointElement = new DoubleDataElement(0.0, AccuracyFactory.Relative(9));
            DecimalNumericParameter tranDataPointParam = new DecimalNumericParameter(tranDataPointElement);
            // The sense list parameter: the byte-order switch sets it with the other list parameters.
            ListParameter tranDataParam = m_listPSense = new ListParameter(tranDataElement);
            // With ASCII list input on and block input off, a DATA command is a comma-separated
            // list, for example 1e6,-2,2e6,-3 for two frequency/level pairs.
            tranDataParam.EnableAsciiListInput = true;
            tranDataParam.EnableBlockInput = false;
            tranDataParam.DoLittleEndian = true;
            // Replies are ASCII only, so the little-endian flag and the byte element type set
            // around this line are values held for the byte-order switch rather than for the
            // current output.
            tranDataParam.OutputFormat = ListResponseFormat.AsciiOnly;
            tranDataParam.BlockElementType = typeof(byte);
            tranDataParam.InputParameter = tranDataPointParam;
            tranDataParam.OutputParameter = tranDataPointParam;

            CommandUIAction tranDataCommandUIAction = new CommandUIAction(new LegacyDataCommandDelegate(LegacyDataCommand), null, new IScpiSetting[] { tranDataElement });
            ScpiCommand tranDataCommand = new ScpiCommand(new ScpiParameter[] { tranDataParam }, tranDataCommandUIAction);

            // Unlike the other leaves, the DATA query uses the command's own list element and list
            // parameter, so its reply comes from the same list the command writes and follows the
            // same format settings.
            QueryUIAction tranDataQueryUIAction = new QueryUIAction(new LegacyDataQueryDelegate(LegacyDataQuery), tranDataElement, (IScpiSetting[])null);
            ScpiQuery tranDataQuery = new ScpiQuery(null, tranDataQueryUIAction, new ScpiParameter[] { tranDataParam });

            tranNode.AddChild(new ScpiNode("DATA", tranDataCommand, tranDataQuery));

            // TRANsducer[:STATe] ON|OFF
            BooleanDataElement tranStatElement = new BooleanDataElement(false);
            BoolParameter tranStatParam = new BoolParameter((IScpiBoolean)tranStatElement);
            CommandUIAction tranStatCommandUIAction = new CommandUIAction(new TranStatUIActionDelegate(TranStatUIAction), null, new IScpiSetting[] { tranStatElement });
            ScpiCommand tranStatCommand = new ScpiCommand(new ScpiParameter[] { tranStatParam }, tranStatCommandUIAction);

            BooleanDataElement tranStatQueryElement = new BooleanDataElement(false);
            BoolParameter tranStatQueryParam = new BoolParameter((IScpiBoolean)tranStatQueryElement);
            QueryUIAction tranStatQueryUIAction = new QueryUIAction(new TranStatQueryUIActionDelegate(TranStatQueryUIAction), tranStatQueryElement, (IScpiSetting[])null);
            ScpiQuery tranStatQuery = new ScpiQuery(null, tranStatQueryUIAction, new ScpiParameter[] { tranStatQueryParam });

            // [STATe] is an optional node name, so TRANsducer ON and TRANsducer:STATe ON both
            // reach TranStatUIAction.
            tranNode.AddChild(new ScpiNode("[STATe]", tranStatCommand, tranStatQuery));

            // TRANsducer:TABLe ON|OFF opens or closes the table editor.
            BooleanDataElement tranTablElement = new BooleanDataElement(false);
            BoolParameter tranTablParam = new BoolParameter((IScpiBoolean)tranTablElement);
            CommandUIAction tranTablCommandUIAction = new CommandUIAction(new TranTablUIActionDelegate(TranTablUIAction), null, new IScpiSetting[] { tranTablElement });
            ScpiCommand tranTablCommand = new ScpiCommand(new ScpiParameter[] { tranTablParam }, tranTablCommandUIAction);

            BooleanDataElement tranTablQueryElement = new BooleanDataElement(false);
            BoolParameter tranTablQueryParam = new BoolParameter((IScpiBoolean)tranTablQueryElement);
            QueryUIAction tranTablQueryUIAction = new QueryUIAction(new TranTablQueryUIActionDelegate(TranTablQueryUIAction), tranTablQueryElement, (IScpiSetting[])null);
            ScpiQuery tranTablQuery = new ScpiQuery(null, tranTablQueryUIAction, new ScpiParameter[] { tranTablQueryParam });

            tranNode.AddChild(new ScpiNode("TABLe", tranTablCommand, tranTablQuery));

            // TRANsducer:DELete removes the selected transducer and takes no parameters.
            CommandUIAction tranDelCommandUIAction = new CommandUIAction(new CorrTranDelDelegate(CorrTranDel), null, new IScpiSetting[] { });
            ScpiCommand tranDelCommand = new ScpiCommand(null, tranDelCommandUIAction);
            tranNode.AddChild(new ScpiNode("DELete", tranDelCommand, null));

            // TRANsducer:DSET? is query-only and answers the diagnostic dump as plain text.
            ArbitraryAsciiResponse tranDsetParam = new ArbitraryAsciiResponse(new StringDataElement(""));
            // The action's result element is the response's own DataElement, so the text the
            // handler puts there is the text sent back.
            QueryUIAction tranDsetQueryUIAction = new QueryUIAction(new TranDsetQueryUIActionDelegate(TranDsetQueryUIAction), tranDsetParam.DataElement, (IScpiSetting[])null);
            ScpiQuery tranDsetQuery = new ScpiQuery(null, tranDsetQueryUIAction, new ScpiParameter[] { tranDsetParam });
            // With a null command, a DSET header without the question mark has no command to run,
            // and only DSET? is answered.
            tranNode.AddChild(new ScpiNode("DSET", null, tranDsetQuery));
            #endregion
        }
    }
}
