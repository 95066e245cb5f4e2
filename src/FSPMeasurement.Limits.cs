/*
 * Registers the SCPI commands and queries of the CALCulate:LIMit branch for this measurement.
 * Settings backed by data-dictionary parameters or parameter arrays are handed to ScpiExtender
 * with a path string. The rest are hand-built ScpiNode objects whose ScpiCommand or ScpiQuery
 * wraps a CommandUIAction or QueryUIAction bound to a method of this class, and every such action
 * receives the LIMit suffix element first. Existing DATA nodes under CONTrol, LOWer and UPPer, and
 * the OFFSet and SHIFt nodes under CONTrol, are removed before their replacements are added. The
 * list parameters and limitX nodes are kept in fields of this partial class.
 */
using System.Windows.Forms;
using Agilent.SA.Data;
using Agilent.SA.Graph;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data;
using Agilent.SA.FSP;

namespace Agilent.SA.Measurements.FSP
{
  public partial class FSPMeasurement
  {
    /// <summary>
    /// Expects theTree to already hold CALCulate:LIMit with CONTrol, LOWer and UPPer children,
    /// because those lookups are dereferenced directly and a null result would throw a
    /// NullReferenceException while building. Other members of the class reach the results through
    /// the fields assigned here: m_listP, m_listPFreq, m_listPTime, m_listPLow, m_listPUpp and the
    /// limitX nodes.
    /// </summary>
    public void AddMeasScpi_CALCulateLIMit(ScpiTree theTree)
    {
      ScpiNode measNode = theTree.FindNode("CALCulate").FindChild("LIMit");
      // n6 is the LIMit node's own numeric suffix element. Putting it first in each settings array
      // is how every bound method learns which limit line a command addressed.
      NumericSuffixDataElement n6 = measNode.NumericSuffix;
      // LimActQueryUIAction writes its answer into emptyElement, and the StringParameter response
      // reads that same element, so both must reference one object.
      var emptyElement = new StringDataElement("");
      var calcLimitActive = new ScpiQuery(null,
        new QueryUIAction(new LimActQueryUIActionDelegate(LimActQueryUIAction), emptyElement, new IScpiSetting[] { n6 }),
        new ScpiParameter[] { new StringParameter(emptyElement) });
      // ACTive is given a query and a null command, so it has only a query form.
      measNode.AddChild(new ScpiNode("ACTive", null, calcLimitActive));

      // add ":CALCulate:LIMit<n>:TRACe" control
      IIntParameterArray limitTraceArray = LimitFunctionality.LimitTrace;
      // Registering the array with both a command and a query on one path gives the setting read
      // and write access at the same keyword.
      base.ScpiExtender.SetArrayScpiCommand(limitTraceArray, ":CALCulate:LIMit<6>:TRACe", false);// disable suffix generation(slow)
      base.ScpiExtender.SetArrayScpiQuery(limitTraceArray, ":CALCulate:LIMit<6>:TRACe", false);
      // add ":CALCulate:LIMit<n>:THReshold:STATe" control
      IBooleanParameterArray limitThresholdState = LimitFunctionality.LimitThresholdState;
      limitThresholdState.SaveRecallType = SaveRecallType.Window;

      // add Scpi for limit UI control
      IEnumParameter limitUnit = base.DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.Unit4Power);
      // SafeGet<IEnumParameter> fetches the power unit entry by its FSPNameStrings key. The same
      // parameter backs both the command and query form of LIMit<>:UNIT and is marked
      // SaveRecallType.Window.
      this.ScpiExtender.SetScpiCommand(limitUnit, "CALCulate:LIMit<>:UNIT");
      this.ScpiExtender.SetScpiQuery(limitUnit, "CALCulate:LIMit<>:UNIT");
      limitUnit.SaveRecallType = SaveRecallType.Window;

      // The stock :CALCulate:LIMit:CLEar node is removed first so that the CLEar[:IMMediate]
      // registration below is the only one. The bracketed IMMediate is an optional keyword in SCPI
      // syntax, so CLEar and CLEar:IMMediate both run DeleteLimitImmAction.
      FSPApplication.DeleteScpiNode(theTree, ":CALCulate:LIMit:CLEar");
      var deleteAllLimitsImmAction = LimitFunctionality.DeleteLimitImmAction;
      this.ScpiExtender.SetImmediateActionCommand(deleteAllLimitsImmAction, "CALCulate:LIMit<>:CLEar[:IMMediate]");

      // add ":CALCulate:LIMit<n>:COMMent" to control each limit comment
      IStringParameterArray limitCommentArray = LimitSF.LimitComment;
      base.ScpiExtender.SetArrayScpiCommand(limitCommentArray, ":CALCulate:LIMit<6>:COMMent", false);
      base.ScpiExtender.SetArrayScpiQuery(limitCommentArray, ":CALCulate:LIMit<6>:COMMent", false);

      // ":LIMit<n>:COPY"
      IntDataElement n = new IntDataElement(1);
      // n holds the number parsed from COPY's single argument, and 1 is only its starting
      // contents. The UIAction passes n6 and then n to CopyLimit, in the order of the settings
      // array.
      DecimalNumericParameter<int> copyNumParameter = new DecimalNumericParameter<int>(n);
      CommandUIAction aCopyCommand = new CommandUIAction(new Delegate_int_int(CopyLimit), null, new IScpiSetting[] { n6, n });
      ScpiCommand cCopyCommand = new ScpiCommand(
        new ScpiParameter[] { copyNumParameter },
        aCopyCommand
      );

      // COPY has a command and a null query, so it has no query form.
      ScpiNode aCopy = new ScpiNode("COPY", cCopyCommand, null);
      measNode.AddChild(aCopy);

      // ":LIMit<n>:NAME"
      base.ScpiExtender.SetArrayScpiCommand(LimitSF.LimitName, ":CALCulate:LIMit<6>:NAME", false);
      base.ScpiExtender.SetArrayScpiQuery(LimitSF.LimitName, ":CALCulate:LIMit<6>:NAME", false);

      // ":LIMit<n>:DELete"
      CommandUIAction aDeleteCommand = new CommandUIAction(new Delegate_int(DeleteLimit), null, new IScpiSetting[] { n6 });
      // DELete takes no parameters (null list), and DeleteLimit receives only the LIMit suffix
      // from n6.
      ScpiCommand cDeleteCommand = new ScpiCommand(
        null,
        aDeleteCommand
      );

      ScpiNode aDelete = new ScpiNode("DELete", cDeleteCommand, null);
      measNode.AddChild(aDelete);
      // add ALL to delete
      aDeleteCommand = new CommandUIAction(new Delegate_int_no_param(DeleteLimitAll), null, new IScpiSetting[] { n6 });
      // aDeleteCommand and cDeleteCommand are reassigned for DELete:ALL. The DELete node already
      // holds references to the earlier objects, so reassigning the variables leaves it unchanged.
      // DeleteLimitAll also gets n6 in its settings array.
      cDeleteCommand = new ScpiCommand(
        null,
        aDeleteCommand
      );
      ScpiNode aDeleteAll = new ScpiNode("ALL", cDeleteCommand, null);
      // ALL is added under DELete, giving DELete:ALL alongside plain DELete.
      aDelete.AddChild(aDeleteAll);

      // [CALC]:LIMit<1|2>:ESPectrum:MODE|VALue|RESTore <value*>
      //   MODE {MANual|AUTO}
      IEnumParameter limitEspectrumMode = base.DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.LimitEspectrumMode);
      // MODE, VALue and RESTore share the ESPectrum prefix. Each is looked up by its own
      // FSPNameStrings key and registered separately.
      base.ScpiExtender.SetScpiCommand(limitEspectrumMode, "CALCulate:LIMit<>:ESPectrum:MODE");
      base.ScpiExtender.SetScpiQuery(limitEspectrumMode, "CALCulate:LIMit<>:ESPectrum:MODE");
      //   VALue <numeric>|MIN|MAX|DEFault
      IIntParameter limitEspectrumValue = base.DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.LimitEspectrumValue);
      base.ScpiExtender.SetScpiCommand(limitEspectrumValue, "CALCulate:LIMit<>:ESPectrum:VALue");
      base.ScpiExtender.SetScpiQuery(limitEspectrumValue, "CALCulate:LIMit<>:ESPectrum:VALue");
      //   RESTore
      ImmediateAction limitEspectrumRestore = (ImmediateAction)base.DataDictionary[FSPNameStrings.LimitEspectrumRestore];
      // The entry above is cast directly, unlike the SafeGet lookups, so an entry of another type
      // throws InvalidCastException while the tree is built. RESTore is an immediate action with
      // no query.
      base.ScpiExtender.SetImmediateActionCommand(limitEspectrumRestore, "CALCulate:LIMit<>:ESPectrum:RESTore");

      // add :CALCulate2:LIMit<n>:ACPOWER [:STATe] control
      IBooleanParameter limitAcpState = LimitSF.LimitAcpState;
      // With STATe optional, both ACPower and ACPower:STATe read and write the same LimitSF on/off
      // parameter.
      base.ScpiExtender.SetScpiCommand(limitAcpState, ":CALCulate:LIMit<>:ACPower[:STATe]");
      base.ScpiExtender.SetScpiQuery(limitAcpState, ":CALCulate:LIMit<>:ACPower[:STATe]");

      // add:CALCulate2:LIMit<n>:ACPOWER commands
      // CommonListStrings
      ListDataElement fListDataElement = new ListDataElement(new ListValue(new double[] { }));
      // fListDataElement is the single list element that every ACHannel and ALTernate REL/ABS
      // query fills and that m_listP formats for the response. fDataElement and fListNum describe
      // each list entry.
      DoubleDataElement fDataElement = new DoubleDataElement(
      0.0, AccuracyFactory.Relative(4));
      DecimalNumericParameter fListNum = new DecimalNumericParameter(fDataElement);

      // m_listP accepts ASCII lists only (block input off) and answers in ASCII only, parsing and
      // printing each entry through fListNum. Because it wraps fListDataElement, a query whose
      // UIAction writes into that element returns exactly what its delegate produced.
      m_listP = new ListParameter(fListDataElement);
      m_listP.EnableAsciiListInput = true;
      m_listP.EnableBlockInput = false;
      m_listP.DoLittleEndian = true;
      m_listP.OutputFormat = ListResponseFormat.AsciiOnly;
      m_listP.BlockElementType = typeof(byte);
      m_listP.InputParameter = fListNum;
      m_listP.OutputParameter = fListNum;

      // add:CALCulate2:LIMit<n>:ACPOWER:ACHannel and :ALTernate
      FSPdBUnitCategory categorydBStatisNoMin = new FSPdBUnitCategory();
      // aFixUnit1 and aFixUnit2 receive the two relative ACP values, each held between 0 and 100
      // with two fixed decimals in the FSPdBUnitCategory unit category. The category instance is
      // used only for its runtime type, and aDeci1/aDeci2 parse into these elements.
      FixedUnitDataElement aFixUnit1 = new FixedUnitDataElement(0.0, categorydBStatisNoMin.GetType(), AccuracyFactory.Fixed(2), false,
        new NumericConstraint(0.0), new NumericConstraint(100.0));
      DecimalNumericParameter aDeci1 = new DecimalNumericParameter(aFixUnit1);

      FixedUnitDataElement aFixUnit2 = new FixedUnitDataElement(0.0, categorydBStatisNoMin.GetType(), AccuracyFactory.Fixed(2), false,
        new NumericConstraint(0.0), new NumericConstraint(100.0));
      DecimalNumericParameter aDeci2 = new DecimalNumericParameter(aFixUnit2);

      // dBmElement1 and dBmElement2 receive the two absolute ACP values, each held between -200
      // and 200 and starting at -200. dBmNum1 and dBmNum2 parse into them.
      DbmDataElement dBmElement1 = new DbmDataElement(-200, AccuracyFactory.Fixed(2),
        new NumericConstraint(-200), new NumericConstraint(200));
      DecimalNumericParameter dBmNum1 = new DecimalNumericParameter(dBmElement1);

      DbmDataElement dBmElement2 = new DbmDataElement(-200, AccuracyFactory.Fixed(2),
      new NumericConstraint(-200), new NumericConstraint(200));
      DecimalNumericParameter dBmNum2 = new DecimalNumericParameter(dBmElement2);

      // An ACPower node is reused when FindChild finds one. Otherwise a bare ACPower node is added
      // so that ACHannel and ALTernate have a parent.
      var limitAcpNode = measNode.FindChild("ACPower");
       if (limitAcpNode == null)
       {
          limitAcpNode = measNode.AddChild("ACPower");
       }


      // parameters (1, :ACH)
      CommandUIAction limitAcp1Command = new CommandUIAction(new LimitAcp3ParsDelegate(LimitAcpAdjChannelRelCommand),
          null, new IScpiSetting[] { n6, aFixUnit1, aFixUnit2 });
      // aDeci1 and aDeci2 parse into aFixUnit1 and aFixUnit2, the same elements listed in the
      // settings array. As a result, LimitAcpAdjChannelRelCommand receives n6 and then the two
      // parsed relative values.
      ScpiCommand limitAcp1Cmd = new ScpiCommand(
          new ScpiParameter[] { aDeci1, aDeci2 }, limitAcp1Command
      );

      // There's a problem here.  If I overwrite the list parameter with the response of the RESU query,
      // I overwrite the default parameterization of the LIST and it is not availible for settings queries.
      // So, I need to define a list parameterization specifically for the data for RESult.
      // Also need to do this for the NP4 stuff.
      QueryUIAction list_UIAction_limitAcp1 = new QueryUIAction(new list_Delegate_int(LimitAcpAdjChannelRelQuery), (fListDataElement), new IScpiSetting[] { n6 });
      // LimitAcpAdjChannelRelQuery fills fListDataElement for the addressed limit. m_listP, built
      // on that element, turns it into the ASCII list response.
      ScpiQuery limitAcp1QueryCommand = new ScpiQuery(null, list_UIAction_limitAcp1, new ScpiParameter[] { m_listP });

      ScpiNode aLimitAcp1 = new ScpiNode("ACHannel");
      // ACHannel itself has no handler. Because [RELative] is an optional keyword, both ACHannel
      // and ACHannel:RELative reach the relative command and query.
      aLimitAcp1.AddChild(new ScpiNode("[RELative]", limitAcp1Cmd, limitAcp1QueryCommand));

      // parameters (2, :ACH)
      CommandUIAction limitAcp2Command = new CommandUIAction(new LimitAcp3ParsDelegate(LimitAcpAdjChannelAbsCommand),
          null, new IScpiSetting[] { n6, dBmElement1, dBmElement2 });
      // The absolute form mirrors the relative one with dBm elements: LimitAcpAdjChannelAbsCommand
      // gets n6 and the two values parsed by dBmNum1 and dBmNum2.
      ScpiCommand limitAcp2Cmd = new ScpiCommand(
          new ScpiParameter[] { dBmNum1, dBmNum2 }, limitAcp2Command
      );
      QueryUIAction list_UIAction_limitAcp2 = new QueryUIAction(new list_Delegate_int(LimitAcpAdjChannelAbsQuery), (fListDataElement), new IScpiSetting[] { n6 });
      // The absolute query shares fListDataElement and m_listP with the relative query, so each
      // query's delegate result passes through the same element before it is formatted.
      ScpiQuery limitAcp2QueryCommand = new ScpiQuery(null, list_UIAction_limitAcp2, new ScpiParameter[] { m_listP });
      aLimitAcp1.AddChild(new ScpiNode("ABSolute", limitAcp2Cmd, limitAcp2QueryCommand));
      // LimitAcpAdjChannelRelState
      IBooleanParameter limitAcpAdjChannelRelState = LimitSF.LimitAcpAdjChannelRelState;
      // These on/off parameters come from LimitSF and are registered under paths below the
      // ACHannel node built here.
      base.ScpiExtender.SetScpiCommand(limitAcpAdjChannelRelState, ":CALCulate:LIMit<>:ACPower:ACHannel[:RELative]:STATe");
      base.ScpiExtender.SetScpiQuery(limitAcpAdjChannelRelState, ":CALCulate:LIMit<>:ACPower:ACHannel[:RELative]:STATe");

      // LimitAcpAdjChannelAbsState
      IBooleanParameter limitAcpAdjChannelAbsState = LimitSF.LimitAcpAdjChannelAbsState;
      base.ScpiExtender.SetScpiCommand(limitAcpAdjChannelAbsState, ":CALCulate:LIMit<>:ACPower:ACHannel:ABSolute:STATe");
      base.ScpiExtender.SetScpiQuery(limitAcpAdjChannelAbsState, ":CALCulate:LIMit<>:ACPower:ACHannel:ABSolute:STATe");

      // strParam's string element is filled by LimitAcpAdjChannelRes and sent as an arbitrary
      // ASCII response. The ALTernate RESult query below uses the same strParam and element.
      ArbitraryAsciiResponse strParam = new ArbitraryAsciiResponse(new StringDataElement(""));
      QueryUIAction limitAcp1Query = new QueryUIAction(new LimitAcp1ParQueryStringDelegate(LimitAcpAdjChannelRes),
            strParam.DataElement, new IScpiSetting[] { n6 });
      ScpiQuery limitAcp1ParQuery = new ScpiQuery(null, limitAcp1Query, new ScpiParameter[] { strParam });
      aLimitAcp1.AddChild(new ScpiNode("RESult", null, limitAcp1ParQuery));
      // ACHannel is attached only after its [RELative], ABSolute and RESult children are in place.
      limitAcpNode.AddChild(aLimitAcp1);

      // ":LIMit<n>:ACPower:ALTernate"
      NumericSuffixDataElement n2 = new NumericSuffixDataElement(2);

      // parameters (1, :ALT)
      CommandUIAction limitAcpAlt1Command = new CommandUIAction(new LimitAcp4ParsDelegate(LimitAcpAltChannelRelCommand),
          null, new IScpiSetting[] { n6, n2, aFixUnit1, aFixUnit2 });
      // ALTernate reuses aFixUnit1/aFixUnit2 and aDeci1/aDeci2 from ACHannel. Each command parses
      // into them before its own delegate runs, and LimitAcpAltChannelRelCommand receives n6, n2
      // and the two values in that order.
      ScpiCommand limitAcpAlt1Cmd = new ScpiCommand(
          new ScpiParameter[] { aDeci1, aDeci2 }, limitAcpAlt1Command
      );

      // ALT queries list n2 after n6 and share fListDataElement and m_listP with the ACHannel
      // queries.
      QueryUIAction limitAcpAlt1QueryCommand = new QueryUIAction(new list_Delegate_int_int(LimitAcpAltChannelRelQuery), fListDataElement, new IScpiSetting[] { n6, n2 });
      ScpiQuery limitAcpAlt1QueryCommand2 = new ScpiQuery(null, limitAcpAlt1QueryCommand, new ScpiParameter[] { m_listP });

      // LimitAcpAltChannelRelState, BOOL
      ScpiNode aLimitAcpAlt1Rel = new ScpiNode("[RELative]", limitAcpAlt1Cmd, limitAcpAlt1QueryCommand2);

      ScpiNode aLimitAcpAlt1 = new ScpiNode("ALTernate");
      // Setting n2 as the ALTernate node's suffix lets ALTernate<k> carry k into n2, which every
      // ALT action lists after n6. n2 is created with 2 as its starting value.
      aLimitAcpAlt1.NumericSuffix = n2;
      aLimitAcpAlt1.AddChild(aLimitAcpAlt1Rel);

      // parameters (2, :ALT)
      CommandUIAction limitAcpAlt2Command = new CommandUIAction(new LimitAcp4ParsDelegate(LimitAcpAltChannelAbsCommand),
          null, new IScpiSetting[] { n6, n2, dBmElement1, dBmElement2 });
      // LimitAcpAltChannelAbsCommand receives n6, n2 and the two dBm values parsed into
      // dBmElement1 and dBmElement2.
      ScpiCommand limitAcpAlt2Cmd = new ScpiCommand(
          new ScpiParameter[] { dBmNum1, dBmNum2 }, limitAcpAlt2Command
      );

      QueryUIAction limitAcpAlt2QueryCommand = new QueryUIAction(new list_Delegate_int_int(LimitAcpAltChannelAbsQuery), fListDataElement, new IScpiSetting[] { n6, n2 });
      ScpiQuery limitAcpAlt2QueryCommand2 = new ScpiQuery(null, limitAcpAlt2QueryCommand, new ScpiParameter[] { m_listP });

      // LimitAcpAltChannelAbsState, BOOL
      ScpiNode aLimitAcpAlt2Abs = new ScpiNode("ABSolute", limitAcpAlt2Cmd, limitAcpAlt2QueryCommand2);
      // ALTernate gets the same pair of children as ACHannel: an optional [RELative] node and an
      // ABSolute node.
      aLimitAcpAlt1.AddChild(aLimitAcpAlt2Abs);

      // Alt limitAcpRel
      BooleanDataElement boolElement1 = new BooleanDataElement(false);
      // boolElement1 is the parse target for both ALT STATe commands, and boolElement2 is the
      // result element for both ALT STATe queries. Because commands and queries use separate
      // elements, a query result never lands in a command's input.
      BoolParameter boolParam1 = new BoolParameter(boolElement1);
      BooleanDataElement boolElement2 = new BooleanDataElement(false);
      BoolParameter boolParam2 = new BoolParameter(boolElement2);

      // bool command and query
      CommandUIAction limitAcpAlt1BoolCommand = new CommandUIAction(new LimitAcp3ParsBoolDelegate(LimitAcpAltChannelRelStateCommand),
        null, new IScpiSetting[] { n6, n2, boolElement1 });
      // LimitAcpAltChannelRelStateCommand receives n6, n2 and the parsed on/off value.
      ScpiCommand limitAcpAlt1BoolCmd = new ScpiCommand(
        new ScpiParameter[] { boolParam1 }, limitAcpAlt1BoolCommand
      );

      QueryUIAction limitAcpAltRelStateQueryCommand = new QueryUIAction(new LimitAcp3ParsQueryBoolDelegate(LimitAcpAltChannelRelStateQuery), boolElement2, new IScpiSetting[] { n6, n2 });
      ScpiQuery limitAcpAltRelStateQueryCommand2 = new ScpiQuery(null, limitAcpAltRelStateQueryCommand, new ScpiParameter[] { boolParam2 });
      // STATe sits under [RELative]. With RELative optional, ALTernate<k>:STATe also resolves to
      // this node.
      aLimitAcpAlt1Rel.AddChild(new ScpiNode("STATe", limitAcpAlt1BoolCmd, limitAcpAltRelStateQueryCommand2));

      // Alt limitAcpAbs
      CommandUIAction limitAcpAlt2BoolCommand = new CommandUIAction(new LimitAcp3ParsBoolDelegate(LimitAcpAltChannelAbsStateCommand),
        null, new IScpiSetting[] { n6, n2, boolElement1 });
      ScpiCommand limitAcpAlt2BoolCmd = new ScpiCommand(
        new ScpiParameter[] { boolParam1 }, limitAcpAlt2BoolCommand
      );

      QueryUIAction limitAcpAltAbsStateQueryCommand = new QueryUIAction(new LimitAcp3ParsQueryBoolDelegate(LimitAcpAltChannelAbsStateQuery), boolElement2, new IScpiSetting[] { n6, n2 });
      ScpiQuery limitAcpAltAbsStateQueryCommand2 = new ScpiQuery(null, limitAcpAltAbsStateQueryCommand, new ScpiParameter[] { boolParam2 });
      // ABSolute:STATe mirrors the relative one, using the LimitAcpAltChannelAbsStateCommand and
      // LimitAcpAltChannelAbsStateQuery delegates.
      aLimitAcpAlt2Abs.AddChild(new ScpiNode("STATe", limitAcpAlt2BoolCmd, limitAcpAltAbsStateQueryCommand2));

      // LimitAcpAltChannelRes
      QueryUIAction limitAcpAlt2Query = new QueryUIAction(new LimitAcp2ParsQueryStringDelegate(LimitAcpAltChannelRes),
           strParam.DataElement, new IScpiSetting[] { n6, n2 });
      ScpiQuery limitAcpAlt2ParQuery = new ScpiQuery(null, limitAcpAlt2Query, new ScpiParameter[] { strParam });
      // RESult under ALTernate passes n6 and n2 to LimitAcpAltChannelRes, which fills strParam's
      // shared element.
      aLimitAcpAlt1.AddChild(new ScpiNode("RESult", null, limitAcpAlt2ParQuery));
      // ALTernate is attached under ACPower only after all of its children are in place.
      limitAcpNode.AddChild(aLimitAcpAlt1);
      // end of acp limit control

      // add ":CALCulate:LIMit<n>:CONTrol" command,
      ScpiNode limitControl = measNode.FindChild("CONTrol");

      // CALCulate:LIMit<n>:CONTrol[:DATA]
      // time and Freq list element UI
      ListDataElement fListDataElement1 = new ListDataElement(new ListValue(new double[] { }));
      // Two X-data lists are prepared: a frequency list here for swept limits, and a time list
      // further down for zero-span limits.
      FrequencyDataElement fDataElement1 = new FrequencyDataElement(
      0.0, AccuracyFactory.Relative(9));
      DecimalNumericParameter fListNum1 = new DecimalNumericParameter(fDataElement1);

      // m_listPFreq uses the same ASCII-only list setup as m_listP, with frequency entries from
      // fListNum1.
      m_listPFreq = new ListParameter(fListDataElement1);
      m_listPFreq.EnableAsciiListInput = true;
      m_listPFreq.EnableBlockInput = false;
      m_listPFreq.DoLittleEndian = true;
      m_listPFreq.OutputFormat = ListResponseFormat.AsciiOnly;
      m_listPFreq.BlockElementType = typeof(byte);
      m_listPFreq.InputParameter = fListNum1;
      m_listPFreq.OutputParameter = fListNum1;

      // LimitXCommand receives n6 and the list parsed into fListDataElement1. The time variant
      // below calls the same method with fListDataElement2, so the units depend on which node the
      // tree holds.
      CommandUIAction emptyUIActionX = new CommandUIAction(new Delegate_int_list(LimitXCommand), null, new IScpiSetting[] { n6, fListDataElement1 });
      ScpiCommand emptyCommandX = new ScpiCommand(new ScpiParameter[] { m_listPFreq }, emptyUIActionX);

      // LimitXQuery fills fListDataElement1, which m_listPFreq formats as the response.
      QueryUIAction emptyQueryUIActionX = new QueryUIAction(new list_Delegate_int(this.LimitXQuery), fListDataElement1, new IScpiSetting[] { n6 });
      ScpiQuery emptyQueryX = new ScpiQuery(null, emptyQueryUIActionX, new ScpiParameter[] { m_listPFreq });
      this.limitXDataSweep = new ScpiNode("[DATA]", emptyCommandX, emptyQueryX);

      // time and Freq list element UI
      ListDataElement fListDataElement2 = new ListDataElement(new ListValue(new double[] { }));
      TimeDataElement fDataElement2 = new TimeDataElement(
      0.0, AccuracyFactory.Relative(9));
      DecimalNumericParameter fListNum2 = new DecimalNumericParameter(fDataElement2);

      // m_listPTime mirrors m_listPFreq, with time entries from fListNum2.
      this.m_listPTime = new ListParameter(fListDataElement2);
      m_listPTime.EnableAsciiListInput = true;
      m_listPTime.EnableBlockInput = false;
      m_listPTime.DoLittleEndian = true;
      m_listPTime.OutputFormat = ListResponseFormat.AsciiOnly;
      m_listPTime.BlockElementType = typeof(byte);
      m_listPTime.InputParameter = fListNum2;
      m_listPTime.OutputParameter = fListNum2;

      CommandUIAction emptyUIActionZ = new CommandUIAction(new Delegate_int_list(LimitXCommand), null, new IScpiSetting[] { n6, fListDataElement2 });
      ScpiCommand emptyCommandZ = new ScpiCommand(new ScpiParameter[] { m_listPTime }, emptyUIActionZ);

      QueryUIAction emptyQueryUIActionZ = new QueryUIAction(new list_Delegate_int(this.LimitXQuery), fListDataElement2, new IScpiSetting[] { n6 });
      ScpiQuery emptyQueryZ = new ScpiQuery(null, emptyQueryUIActionZ, new ScpiParameter[] { m_listPTime });
      // The zero-span [DATA] node is only stored in limitXDataZeroSpan; it is not attached to
      // CONTrol in this method.
      this.limitXDataZeroSpan = new ScpiNode("[DATA]", emptyCommandZ, emptyQueryZ);


      //remove the data node before adding new with diff format if present.
      ScpiNode dataLimitControl = limitControl.FindChild("DATA");
      // The replacement is named [DATA], which makes the keyword optional, so CONTrol and
      // CONTrol:DATA both reach LimitXCommand and LimitXQuery.
      if (dataLimitControl != null)
      {
        theTree.RemoveNode(dataLimitControl);
      }

      // common conrol setting for sweep and zero span
      limitControl.AddChild(limitXDataSweep);
      // The frequency [DATA] node is the one attached here. SwitchLimitXUnit runs whenever
      // LimitFunctionality.XUnits changes value.
      this.LimitFunctionality.XUnits.ValueChanged += SwitchLimitXUnit;

      // CONTrol:DOMain
      IEnumParameter enumParameter_limitXUnits = this.DataDictionary.SafeGet("LimitXUnits") as IEnumParameter;
      // DOMain exposes the LimitXUnits dictionary entry. The as cast yields null for an entry of
      // another type, and the SaveRecallType assignment below would then throw a
      // NullReferenceException.
      this.ScpiExtender.SetScpiCommand(enumParameter_limitXUnits, ":CALCulate:LIMit<>:CONTrol:DOMain");
      this.ScpiExtender.SetScpiQuery(enumParameter_limitXUnits, ":CALCulate:LIMit<>:CONTrol:DOMain");
      enumParameter_limitXUnits.SaveRecallType = SaveRecallType.Window;

      // CONTrol:OFFSet[:SWEep]
      FrequencyDataElement fDataElement3 = new FrequencyDataElement(0.0, AccuracyFactory.Fixed(8));
      // The swept offset parses into a frequency element and the zero-span offset into a time
      // element. Both call OffsetControlCommand with n6 and the parsed value.
      DecimalNumericParameter fListNum12 = new DecimalNumericParameter(fDataElement3);

      CommandUIAction limitXOffsetSweepCommandUIAction = new CommandUIAction(new OffsetControlCommandDelegate(this.OffsetControlCommand), null, new IScpiSetting[] { n6, fDataElement3 });
      ScpiCommand limitXOffsetSweepCommandCommand = new ScpiCommand(new ScpiParameter[] { fListNum12 }, limitXOffsetSweepCommandUIAction);

      // query
      FrequencyDataElement fOffsetDataElement = new FrequencyDataElement(0.0, AccuracyFactory.Fixed(8));
      // The query uses its own element, fOffsetDataElement, so results from OffsetControlQuery
      // never overwrite the command's parse target.
      DecimalNumericParameter fOffsetListNum = new DecimalNumericParameter(fOffsetDataElement);

      QueryUIAction limitOffsetSweepQueryUIAction = new QueryUIAction(new OffsetControlQueryDelegate(this.OffsetControlQuery), fOffsetDataElement, new IScpiSetting[] { n6 });
      ScpiQuery limitXOffsetSweepQueryCommand = new ScpiQuery(null, limitOffsetSweepQueryUIAction, new ScpiParameter[] { fOffsetListNum });

      // CONTrol:OFFSet[:ZSPan]
      TimeDataElement fDataElement4 = new TimeDataElement(0.0, AccuracyFactory.Fixed(8));
      DecimalNumericParameter fListNum13 = new DecimalNumericParameter(fDataElement4);

      // The zero-span offset command is built like the swept one but passes fDataElement4, a time
      // element, to the same OffsetControlCommand.
      CommandUIAction limitXOffsetZSpanCommandUIAction = new CommandUIAction(new OffsetControlCommandDelegate(this.OffsetControlCommand), null, new IScpiSetting[] { n6, fDataElement4 });
      ScpiCommand limitXOffsetZSpanCommandCommand = new ScpiCommand(new ScpiParameter[] { fListNum13 }, limitXOffsetZSpanCommandUIAction);

      // query
      TimeDataElement fOffsetDataElement1 = new TimeDataElement(0.0, AccuracyFactory.Fixed(8));
      DecimalNumericParameter fOffsetListNum1 = new DecimalNumericParameter(fOffsetDataElement1);

      QueryUIAction limitOffsetZSpanQueryUIAction = new QueryUIAction(new OffsetControlQueryDelegate(this.OffsetControlQuery), fOffsetDataElement1, new IScpiSetting[] { n6 });
      ScpiQuery limitXOffsetZSpanQueryCommand = new ScpiQuery(null, limitOffsetZSpanQueryUIAction, new ScpiParameter[] { fOffsetListNum1 });

      ScpiNode limitControlOffset = limitControl.FindChild("OFFSet");
      // Any existing OFFSet child of CONTrol is removed so that the hand-built node replaces it.
      if (limitControlOffset != null)
      {
        theTree.RemoveNode(limitControlOffset);
      }

      this.limitXOffsetSweep = new ScpiNode("OFFSet", limitXOffsetSweepCommandCommand, limitXOffsetSweepQueryCommand);
      this.limitXOffsetZeroSpan = new ScpiNode("OFFSet", limitXOffsetZSpanCommandCommand, limitXOffsetZSpanQueryCommand);
      // Both OFFSet nodes are kept in fields, but only the swept one is attached to CONTrol here.
      limitControl.AddChild(limitXOffsetSweep);

      // CONTrol:MODE[:SWEep]
      EnumDataElement fUIEnumAbs = new EnumDataElement(FSPLimitMode.ABSolute);
      EnumParameter LimitEnumAbs = new EnumParameter(fUIEnumAbs);

      // ControlModeUIAction receives n6 and the parsed FSPLimitMode value. ABSolute is only the
      // element's starting value.
      CommandUIAction limitControlModeCommandUIAction = new CommandUIAction(new FSPMeasurement.ControlModeUIActionDelegate(this.ControlModeUIAction), null, new IScpiSetting[] { n6, fUIEnumAbs });
      ScpiCommand limitControlModeCommandCommand = new ScpiCommand(new ScpiParameter[] { LimitEnumAbs }, limitControlModeCommandUIAction);

      EnumDataElement getUIEnumAbs = new EnumDataElement(FSPLimitMode.ABSolute);
      EnumParameter getLimitEnumAbs = new EnumParameter(getUIEnumAbs);

      // A separate enum element receives the result of ControlModeQueryUIAction, so queries leave
      // the command's element untouched.
      QueryUIAction limitControlModeQueryUIAction = new QueryUIAction(new FSPMeasurement.ControlModeQueryUIActionDelegate(this.ControlModeQueryUIAction), getUIEnumAbs, new IScpiSetting[] { n6 });
      ScpiQuery limitControlModeQueryCommand = new ScpiQuery(null, limitControlModeQueryUIAction, new ScpiParameter[] { getLimitEnumAbs });

      ScpiNode limitControlMode = new ScpiNode("MODE", limitControlModeCommandCommand, limitControlModeQueryCommand);
      // MODE is a single node, with no separate swept and zero-span variants.
      limitControl.AddChild(limitControlMode);

      // CONTrol:SHIFt[:SWEep]
      FrequencyDataElement fDataElement5 = new FrequencyDataElement(0.0, AccuracyFactory.Fixed(8));
      DecimalNumericParameter fListNum14 = new DecimalNumericParameter(fDataElement5);

      // ShiftControlCommand gets n6 and the frequency shift. The zero-span version below passes a
      // time element to the same method.
      CommandUIAction fShiftSweepCommandUIAction = new CommandUIAction(new FSPMeasurement.ShiftControlCommandDelegate(this.ShiftControlCommand), null, new IScpiSetting[] { n6, fDataElement5 });
      ScpiCommand fShiftSweepCommandCommand = new ScpiCommand(new ScpiParameter[] { fListNum14 }, fShiftSweepCommandUIAction);

      // query
      FrequencyDataElement fShiftDataElement = new FrequencyDataElement(0.0, AccuracyFactory.Fixed(8));
      DecimalNumericParameter fShiftListNum = new DecimalNumericParameter(fShiftDataElement);

      // ShiftControlQuery writes into fShiftDataElement, which is kept separate from the command's
      // element.
      QueryUIAction limitShiftSweepQueryUIAction = new QueryUIAction(new FSPMeasurement.ShiftQueryDelegate(this.ShiftControlQuery), fShiftDataElement, new IScpiSetting[] { n6 });
      ScpiQuery fShiftSweepQueryCommand = new ScpiQuery(null, limitShiftSweepQueryUIAction, new ScpiParameter[] { fShiftListNum });

      // CONTrol:SHIFt[:ZSPan]
      TimeDataElement fDataElement6 = new TimeDataElement(0.0, AccuracyFactory.Fixed(8));
      DecimalNumericParameter fListNum15 = new DecimalNumericParameter(fDataElement6);

      CommandUIAction fShiftZSpanCommandUIAction = new CommandUIAction(new FSPMeasurement.ShiftControlCommandDelegate(this.ShiftControlCommand), null, new IScpiSetting[] { n6, fDataElement6 });
      ScpiCommand fShiftZSpanCommandCommand = new ScpiCommand(new ScpiParameter[] { fListNum15 }, fShiftZSpanCommandUIAction);

      // query
      TimeDataElement fShiftDataElement1 = new TimeDataElement(0.0, AccuracyFactory.Fixed(8));
      DecimalNumericParameter fShiftListNum1 = new DecimalNumericParameter(fShiftDataElement1);

      QueryUIAction limitShiftZSpanQueryUIAction = new QueryUIAction(new FSPMeasurement.ShiftQueryDelegate(this.ShiftControlQuery), fShiftDataElement1, new IScpiSetting[] { n6 });
      ScpiQuery fShiftZSpanQueryCommand = new ScpiQuery(null, limitShiftZSpanQueryUIAction, new ScpiParameter[] { fShiftListNum1 });

      // Any existing CONTrol:SHIFt node is removed before its replacement is added, as was done
      // for OFFSet.
      ScpiNode limitControlShift = limitControl.FindChild("SHIFt");
      if (limitControlShift != null)
      {
        theTree.RemoveNode(limitControlShift);// remove the original scpi nodes
      }

      // The same pattern applies to SHIFt. Both nodes call ShiftControlCommand and ShiftControlQuery, and
      // only the frequency version is attached here.
      limitXShiftSweep = new ScpiNode("SHIFt", fShiftSweepCommandCommand, fShiftSweepQueryCommand);
      limitXShiftZeroSpan = new ScpiNode("SHIFt", fShiftZSpanCommandCommand, fShiftZSpanQueryCommand);
      limitControl.AddChild(limitXShiftSweep);

      // CONTrol:SPACing
      // add ":CALCulate:LIMit<n>:CONTrol:SPACing" control
      IEnumParameterArray limitControlSpacingArray = LimitFunctionality.ControlInterpolate;
      // CONTrol:SPACing reads and writes the ControlInterpolate array, which is marked
      // SaveRecallType.Window.
      base.ScpiExtender.SetArrayScpiCommand(limitControlSpacingArray, ":CALCulate:LIMit<6>:CONTrol:SPACing", false);
      base.ScpiExtender.SetArrayScpiQuery(limitControlSpacingArray, ":CALCulate:LIMit<6>:CONTrol:SPACing", false);
      limitControlSpacingArray.SaveRecallType = SaveRecallType.Window;

      // LOWer:DATA
      ScpiNode lowerNode = measNode.FindChild("LOWer");
      // fListDataElement3 holds the lower Y list. lowerNode is dereferenced directly below, so the
      // LOWer node must already exist.
      ListDataElement fListDataElement3 = new ListDataElement(new ListValue(new double[] { }));
      // fImpedanceDataElement, starting at 50, and fDbmDataElement, held between -200 and 200, are
      // passed to every Y amplitude element below, the upper ones included.
      ImpedanceDataElement fImpedanceDataElement = new ImpedanceDataElement(50, AccuracyFactory.Fixed(9));
      DbmDataElement fDbmDataElement = new DbmDataElement(0.0, AccuracyFactory.Fixed(9),
      -200, 200);

      // Y list entries are held between -170 and 30 and are parsed and printed through fListNum3.
      DbmDataElement fRelativeDataElement = new DbmDataElement(0.0, AccuracyFactory.Relative(9), -170,
      30, fImpedanceDataElement, fDbmDataElement);
      DecimalNumericParameter fListNum3 = new DecimalNumericParameter(fRelativeDataElement);

      // m_listPLow uses the same ASCII-only list setup as the other list parameters, with entries
      // described by fRelativeDataElement.
      m_listPLow = new ListParameter(fListDataElement3);
      m_listPLow.EnableAsciiListInput = true;
      m_listPLow.EnableBlockInput = false;
      m_listPLow.DoLittleEndian = true;
      m_listPLow.OutputFormat = ListResponseFormat.AsciiOnly;
      m_listPLow.BlockElementType = typeof(byte);
      m_listPLow.InputParameter = fListNum3;
      m_listPLow.OutputParameter = fListNum3;

      // LimitYLowerCommand receives n6 and the parsed list. LimitYLowerQuery fills the same
      // fListDataElement3 that m_listPLow formats.
      CommandUIAction limitYLowerCommandUIAction = new CommandUIAction(new Delegate_int_list(LimitYLowerCommand), null, new IScpiSetting[] { n6, fListDataElement3 });
      ScpiCommand limitYLowerCommandCommand = new ScpiCommand(new ScpiParameter[] { m_listPLow }, limitYLowerCommandUIAction);

      QueryUIAction limitYLowerQueryUIAction = new QueryUIAction(new list_Delegate_int(LimitYLowerQuery), fListDataElement3, new IScpiSetting[] { n6 });
      ScpiQuery limitYLowerQueryCommand = new ScpiQuery(null, limitYLowerQueryUIAction, new ScpiParameter[] { m_listPLow });

      //remove the data node before adding new with diff format if present.
      ScpiNode LimitLowerDataNode = lowerNode.FindChild("DATA");
      // The replacement is named [DATA], so LOWer alone also reaches the list command and query.
      if (LimitLowerDataNode != null)
      {
        theTree.RemoveNode(LimitLowerDataNode);
      }

      LimitLowerDataNode = new ScpiNode("[DATA]", limitYLowerCommandCommand, limitYLowerQueryCommand);
      lowerNode.AddChild(LimitLowerDataNode);


      // add ":CALCulate:LIMit<n>:LOWer:STATe" command,
      BooleanDataElement fBoundaryStateElement = new BooleanDataElement(false);
      BoolParameter limitLowerState = new BoolParameter(fBoundaryStateElement);

      // CALCulate:LIMit<n>:LOWer:STATe ON|OFF
      CommandUIAction fLowerBoundaryStateCmd = new CommandUIAction(new FSPMeasurement.LowerStateUIActionDelegate(this.LowerStateUIAction), null, new IScpiSetting[] { n6, fBoundaryStateElement });
      // fBoundaryStateElement is the command's parse target, and LowerStateUIAction receives n6
      // and the on/off value.
      ScpiCommand fLowerBoundaryStateCmdCmd = new ScpiCommand(new ScpiParameter[] { limitLowerState }, fLowerBoundaryStateCmd);


      BooleanDataElement fBoundaryStateElement1 = new BooleanDataElement(false);
      BoolParameter limitLowerState2 = new BoolParameter(fBoundaryStateElement1);

      // LowerStateQueryUIAction answers through its own element, fBoundaryStateElement1.
      QueryUIAction fLowerBoundaryStateNode = new QueryUIAction(new FSPMeasurement.LowerStateQueryUIActionDelegate(this.LowerStateQueryUIAction), fBoundaryStateElement1, new IScpiSetting[] { n6 });
      ScpiQuery fLowerBoundaryStateQueryCmd = new ScpiQuery(null, fLowerBoundaryStateNode, new ScpiParameter[] { limitLowerState2 });

      ScpiNode aLLowerStateNode = new ScpiNode("STATe", fLowerBoundaryStateCmdCmd, fLowerBoundaryStateQueryCmd);
      lowerNode.AddChild(aLLowerStateNode);

      //=========================================================================
      // LOWer:OFFset
      DbmDataElement fOffsetLowerDataElement = new DbmDataElement(0.0, AccuracyFactory.Fixed(8), -170,
      30, fImpedanceDataElement, fDbmDataElement);
      // The offset command and query elements share the -170 to 30 range and the impedance and dBm
      // helper elements. OffsetCommand receives n6 and the parsed offset.
      DecimalNumericParameter fOffsetLowerListNum = new DecimalNumericParameter(fOffsetLowerDataElement);

      CommandUIAction limitLowerOffsetCommandUIAction = new CommandUIAction(new FSPMeasurement.OffsetCommandDelegate(this.OffsetCommand), null, new IScpiSetting[] { n6, fOffsetLowerDataElement });
      ScpiCommand limitLowerOffsetCommandCommand = new ScpiCommand(new ScpiParameter[] { fOffsetLowerListNum }, limitLowerOffsetCommandUIAction);

      // query

      DbmDataElement fLowerOffsetDataElement = new DbmDataElement(0.0, AccuracyFactory.Fixed(8), -170,
      30, fImpedanceDataElement, fDbmDataElement);
      DecimalNumericParameter fLowerOffsetListNum = new DecimalNumericParameter(fLowerOffsetDataElement);

      QueryUIAction limitLowerOffsetQueryUIAction = new QueryUIAction(new FSPMeasurement.OffsetQueryDelegate(this.OffsetQuery), fLowerOffsetDataElement, new IScpiSetting[] { n6 });
      ScpiQuery limitLowerOffsetQueryCommand = new ScpiQuery(null, limitLowerOffsetQueryUIAction, new ScpiParameter[] { fLowerOffsetListNum });

      // This OFFSet command and query pair is reused by UPPer:OFFSet further down.
      ScpiNode limitLowerOffset = new ScpiNode("OFFSet", limitLowerOffsetCommandCommand, limitLowerOffsetQueryCommand);
      lowerNode.AddChild(limitLowerOffset);

      // LIMit<n>:LOWer:MARGin margin 
      IRelativeAmplitudeParameterArray limitLowerMargin = LimitSF.LimitYMargin;
      // LOWer:MARGin reads and writes LimitSF.LimitYMargin. UPPer:MARGin is registered on the same
      // array later.
      base.ScpiExtender.SetArrayScpiCommand(limitLowerMargin, ":CALCulate:LIMit<6>:LOWer:MARGin", false);
      base.ScpiExtender.SetArrayScpiQuery(limitLowerMargin, ":CALCulate:LIMit<6>:LOWer:MARGin", false);

      // LOWer:MODE
      EnumDataElement fYModeAbsEnum = new EnumDataElement(FSPLimitMode.ABSolute);
      EnumParameter fYModeAbsEnumParameter = new EnumParameter(fYModeAbsEnum);

      // YModeUIAction gets n6 and the parsed mode. YModeQueryUIAction answers through the separate
      // fYModeGetAbsEnum.
      CommandUIAction yModeAbsCommandUIAction = new CommandUIAction(new FSPMeasurement.YModeUIActionDelegate(this.YModeUIAction), null, new IScpiSetting[] { n6, fYModeAbsEnum });
      ScpiCommand yModeAbsCommandCommand = new ScpiCommand(new ScpiParameter[] { fYModeAbsEnumParameter }, yModeAbsCommandUIAction);

      EnumDataElement fYModeGetAbsEnum = new EnumDataElement(FSPLimitMode.ABSolute);
      EnumParameter fYModeGetAbsEnumParameter = new EnumParameter(fYModeGetAbsEnum);

      QueryUIAction YModeAbsGetQueryUIAction = new QueryUIAction(new FSPMeasurement.YModeQueryUIActionDelegate(this.YModeQueryUIAction), fYModeGetAbsEnum, new IScpiSetting[] { n6 });
      ScpiQuery YModeAbsGetQueryCommand = new ScpiQuery(null, YModeAbsGetQueryUIAction, new ScpiParameter[] { fYModeGetAbsEnumParameter });

      // The MODE command and query objects are shared with UPPer:MODE.
      ScpiNode limitLowerMode = new ScpiNode("MODE", yModeAbsCommandCommand, YModeAbsGetQueryCommand);
      lowerNode.AddChild(limitLowerMode);

      // LOWer:SHIFt 
      // command
      DbmDataElement fOffsetShiftDataElement = new DbmDataElement(0.0, AccuracyFactory.Fixed(8), -170,
      30, fImpedanceDataElement, fDbmDataElement);
      DecimalNumericParameter fOffsetShiftListNum = new DecimalNumericParameter(fOffsetShiftDataElement);

      // ShiftCommand receives n6 and the parsed Y shift.
      CommandUIAction limitLowerOffsetShiftSetCommandUIAction = new CommandUIAction(new FSPMeasurement.ShiftCommandDelegate(this.ShiftCommand), null, new IScpiSetting[] { n6, fOffsetShiftDataElement });
      ScpiCommand limitLowerOffsetShiftCommandCommand = new ScpiCommand(new ScpiParameter[] { fOffsetShiftListNum }, limitLowerOffsetShiftSetCommandUIAction);

      // query
      DbmDataElement fLowerOffsetShiftDataElement = new DbmDataElement(0.0, AccuracyFactory.Fixed(8), -170,
      30, fImpedanceDataElement, fDbmDataElement);
      DecimalNumericParameter fLowerOffsetShiftListNum = new DecimalNumericParameter(fLowerOffsetShiftDataElement);

      // ShiftQuery answers the Y shift; the CONTrol:SHIFt queries call ShiftControlQuery for the X shift.
      QueryUIAction limitLowerOffsetShiftGetQueryUIAction = new QueryUIAction(new FSPMeasurement.ShiftQueryDelegate(this.ShiftQuery), fLowerOffsetShiftDataElement, new IScpiSetting[] { n6 });
      ScpiQuery limitLowerOffsetShiftQueryCommand = new ScpiQuery(null, limitLowerOffsetShiftGetQueryUIAction, new ScpiParameter[] { fLowerOffsetShiftListNum });

      // The SHIFt command and query pair is shared with UPPer:SHIFt.
      ScpiNode limitLowerShift = new ScpiNode("SHIFt", limitLowerOffsetShiftCommandCommand, limitLowerOffsetShiftQueryCommand);
      lowerNode.AddChild(limitLowerShift);

      // LOWer:SPACing
      IEnumParameterArray limitLowerInterpolateArray = LimitFunctionality.AmplitudeInterpolate;
      // LOWer:SPACing and LOWer:THReshold register the AmplitudeInterpolate and LimitThreshold
      // arrays. The UPPer paths at the end reuse both arrays.
      base.ScpiExtender.SetArrayScpiCommand(limitLowerInterpolateArray, ":CALCulate:LIMit<6>:LOWer:SPACing", false);
      base.ScpiExtender.SetArrayScpiQuery(limitLowerInterpolateArray, ":CALCulate:LIMit<6>:LOWer:SPACing", false);
      limitLowerInterpolateArray.SaveRecallType = SaveRecallType.Window;

      // LOWer:THRes
      IAmplitudeParameterArray limitLowerThresholdArray = LimitFunctionality.LimitThreshold;
      base.ScpiExtender.SetArrayScpiCommand(limitLowerThresholdArray, ":CALCulate:LIMit<6>:LOWer:THReshold", false);
      base.ScpiExtender.SetArrayScpiQuery(limitLowerThresholdArray, ":CALCulate:LIMit<6>:LOWer:THReshold", false);
      limitLowerThresholdArray.SaveRecallType = SaveRecallType.Window;

      // upper LIMit<n>:UPPer:DATA
      ScpiNode upperNode = measNode.FindChild("UPPer");
      // The upper Y list gets its own list element and its own m_listPUpp, so the upper and lower
      // list commands and queries never share data.
      ListDataElement fUppListDataElement = new ListDataElement(new ListValue(new double[] { }));

      // Upper entries use the same -170 to 30 range and the same helper elements as the lower
      // list.
      DbmDataElement fUppRelativeDataElement = new DbmDataElement(0.0, AccuracyFactory.Relative(9), -170,
      30, fImpedanceDataElement, fDbmDataElement);
      DecimalNumericParameter fListNum11 = new DecimalNumericParameter(fUppRelativeDataElement);

      m_listPUpp = new ListParameter(fUppListDataElement);
      m_listPUpp.EnableAsciiListInput = true;
      m_listPUpp.EnableBlockInput = false;
      m_listPUpp.DoLittleEndian = true;
      m_listPUpp.OutputFormat = ListResponseFormat.AsciiOnly;
      m_listPUpp.BlockElementType = typeof(byte);
      m_listPUpp.InputParameter = fListNum11;
      m_listPUpp.OutputParameter = fListNum11;

      // LimitYUpperCommand and LimitYUpperQuery get n6 and work through fUppListDataElement.
      CommandUIAction limitYUpperDataCommandUIAction = new CommandUIAction(new Delegate_int_list(LimitYUpperCommand), null, new IScpiSetting[] { n6, fUppListDataElement });
      ScpiCommand limitYUpperDataCommandCommand = new ScpiCommand(new ScpiParameter[] { m_listPUpp }, limitYUpperDataCommandUIAction);

      QueryUIAction limitYUpperDataQueryUIAction = new QueryUIAction(new list_Delegate_int(LimitYUpperQuery), fUppListDataElement, new IScpiSetting[] { n6 });
      ScpiQuery limitYUpperDataQueryCommand = new ScpiQuery(null, limitYUpperDataQueryUIAction, new ScpiParameter[] { m_listPUpp });

      // upperNode is dereferenced directly, so the UPPer node must already exist. Its stock DATA
      // node is removed before [DATA] is added, making the DATA keyword optional.
      ScpiNode LimitUpperDataNode = upperNode.FindChild("DATA");
      if (LimitUpperDataNode != null)
      {
        theTree.RemoveNode(LimitUpperDataNode);
      }

      LimitUpperDataNode = new ScpiNode("[DATA]", limitYUpperDataCommandCommand, limitYUpperDataQueryCommand);
      upperNode.AddChild(LimitUpperDataNode);

      // add ":CALCulate:LIMit<n>:UPPer:STATe" command,
      BooleanDataElement fUpperBoundaryStateElement = new BooleanDataElement(false);
      BoolParameter limitUpperState = new BoolParameter(fUpperBoundaryStateElement);

      // CALCulate:LIMit<n>:UPPer[:RESPonse]:STATe ON|OFF
      CommandUIAction fUpperBoundaryStateSCmd = new CommandUIAction(new FSPMeasurement.UpperStateUIActionDelegate(this.UpperStateUIAction), null, new IScpiSetting[] { n6, fUpperBoundaryStateElement });
      // UpperStateUIAction gets n6 and the parsed on/off value, and its query uses a separate
      // element.
      ScpiCommand fUpperBoundaryStateSCmdCmd = new ScpiCommand(new ScpiParameter[] { limitUpperState }, fUpperBoundaryStateSCmd);


      BooleanDataElement fUpperBoundaryStateQElement = new BooleanDataElement(false);
      BoolParameter limitUpperState2 = new BoolParameter(fUpperBoundaryStateQElement);

      QueryUIAction fUpperBoundaryStateQNode = new QueryUIAction(new FSPMeasurement.UpperStateQueryUIActionDelegate(this.UpperStateQueryUIAction), fUpperBoundaryStateQElement, new IScpiSetting[] { n6 });
      ScpiQuery fUpperBoundaryStateQQueryCmd = new ScpiQuery(null, fUpperBoundaryStateQNode, new ScpiParameter[] { limitUpperState2 });

      ScpiNode aUpperStateNode = new ScpiNode("STATe", fUpperBoundaryStateSCmdCmd, fUpperBoundaryStateQQueryCmd);
      upperNode.AddChild(aUpperStateNode);

      // UPPer:OFFset
      ScpiNode limitUpperOffset = new ScpiNode("OFFSet", limitLowerOffsetCommandCommand, limitLowerOffsetQueryCommand);
      // UPPer:OFFSet is built from the LOWer:OFFSet command and query objects. Both keywords
      // therefore run OffsetCommand and OffsetQuery with only n6 and the value, and nothing in
      // those arguments tells upper from lower.
      upperNode.AddChild(limitUpperOffset);

      // LIMit<n>:UPPer:MARGin margin 
      base.ScpiExtender.SetArrayScpiCommand(limitLowerMargin, ":CALCulate:LIMit<6>:UPPer:MARGin", false);
      // UPPer:MARGin is registered on limitLowerMargin, the same LimitYMargin array used by
      // LOWer:MARGin, so a value written through either path is read back through both.
      base.ScpiExtender.SetArrayScpiQuery(limitLowerMargin, ":CALCulate:LIMit<6>:UPPer:MARGin", false);

      // UPPer:MODE
      ScpiNode limitUpperMode = new ScpiNode("MODE", yModeAbsCommandCommand, YModeAbsGetQueryCommand);
      // UPPer:MODE shares the LOWer:MODE command and query, so YModeUIAction and
      // YModeQueryUIAction get identical arguments from either keyword.
      upperNode.AddChild(limitUpperMode);

      // UPPer:SHIFt
      ScpiNode limitUpperShift = new ScpiNode("SHIFt", limitLowerOffsetShiftCommandCommand, limitLowerOffsetShiftQueryCommand);
      // UPPer:SHIFt shares the LOWer:SHIFt objects, and with them ShiftCommand and ShiftQuery.
      upperNode.AddChild(limitUpperShift);

      // UPPer:SPACing
      base.ScpiExtender.SetArrayScpiCommand(limitLowerInterpolateArray, ":CALCulate:LIMit<6>:UPPer:SPACing", false);
      // UPPer:SPACing and UPPer:THReshold are registered on the same AmplitudeInterpolate and
      // LimitThreshold arrays as their LOWer counterparts.
      base.ScpiExtender.SetArrayScpiQuery(limitLowerInterpolateArray, ":CALCulate:LIMit<6>:UPPer:SPACing", false);
      base.ScpiExtender.SetArrayScpiCommand(limitLowerThresholdArray, ":CALCulate:LIMit<6>:UPPer:THReshold", false);
      base.ScpiExtender.SetArrayScpiQuery(limitLowerThresholdArray, ":CALCulate:LIMit<6>:UPPer:THReshold", false);
    }
  }
}
