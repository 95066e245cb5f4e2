using System;
using Agilent.SA.FSP;

using Agilent.SA.Types;
using Agilent.SA.GPSA;
using Keysight.SA.Data;
using Agilent.SA.Measurements;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;

namespace Agilent.SA.Measurements.FSP
{
public partial class FSPMeasurement : GPSAMeasurement
{
	/// <summary>
	/// Adds the CALC subsystem SCPI command nodes to the Scpi tree
	/// </summary>
	/// <param name="theTree">The Scpi tree to which the command nodes are added</param>
	public void AddMeasScpi_CALCulate(ScpiTree theTree)
	{
        IEnumParameter powerUnitParam = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.Unit4Power);
        this.ScpiExtender.SetScpiCommand((IParameter)powerUnitParam, "CALCulate:UNIT:POWer");
        this.ScpiExtender.SetScpiQuery((IParameter)powerUnitParam, "CALCulate:UNIT:POWer");

        //In 5.08, unit:power was moved from SENSe subsystem to a dual mode via CALCulate.  
        //This would cause a validation error because there would be two nodes with the same scpi; this removes the node that was not used.
        ScpiNode jPower = theTree.FindNode("UNIT").FindChild("POWer");
        // Run this removal before the UNIT:POWer registration below, so the lookup can only match
        // the pre-existing SENSe-side node and not the new binding.
        if (jPower != null)
        {
            theTree.RemoveNode(jPower);
        }

        // The same parameter is also bound under CALCulate:UNIT:POWer above, so either path reads
        // and writes one shared value.
        this.ScpiExtender.SetScpiCommand((IParameter)powerUnitParam, "UNIT:POWer");
        this.ScpiExtender.SetScpiQuery((IParameter)powerUnitParam, "UNIT:POWer");

        IBooleanParameter ccdfMathParam = (IBooleanParameter)DataDictionary[FSPNameStrings.FspMathState];
        this.ScpiExtender.SetScpiCommand((IParameter)ccdfMathParam, "CALCulate:MATH:STATe");
        this.ScpiExtender.SetScpiQuery((IParameter)ccdfMathParam, "CALCulate:MATH:STATe");

        IFrequencyParameter vLine = this.DataDictionary.SafeGet<IFrequencyParameter>(Agilent.SA.GPSA.DisplayLinesNameStrings.PnoiseVertLine);
        this.ScpiExtender.SetScpiCommand(vLine, ":CALCulate:PNOise:DISPlay:X");
        this.ScpiExtender.SetScpiQuery(vLine, ":CALCulate:PNOise:DISPlay:X");
        IAmplitudeParameter hLine = this.DataDictionary.SafeGet<IAmplitudeParameter>(Agilent.SA.GPSA.DisplayLinesNameStrings.PnoiseHorzLine);
        this.ScpiExtender.SetScpiCommand(hLine, ":CALCulate:PNOise:DISPlay:Y");
        this.ScpiExtender.SetScpiQuery(hLine, ":CALCulate:PNOise:DISPlay:Y");

        IBooleanParameterArray hvHLineStates = this.DataDictionary.SafeGet<IBooleanParameterArray>(Agilent.SA.GPSA.DisplayLinesNameStrings.PnoiseHorzVertStates);
        // Index 0 maps to STATe and index 1 to STATe2, so the array needs at least two elements.
        this.ScpiExtender.SetScpiCommand(hvHLineStates[0], ":CALCulate:PNOise:DISPlay:STATe");
        this.ScpiExtender.SetScpiQuery(hvHLineStates[0], ":CALCulate:PNOise:DISPlay:STATe");
        this.ScpiExtender.SetScpiCommand(hvHLineStates[1], ":CALCulate:PNOise:DISPlay:STATe2");
        this.ScpiExtender.SetScpiQuery(hvHLineStates[1], ":CALCulate:PNOise:DISPlay:STATe2");
    }

	/// <summary>
	/// Adds the CALC STATistics subsystem SCPI command nodes
	/// </summary>
	/// <param name="theTree">The Scpi tree to which the command nodes are added</param>
	public void AddMeasScpi_CALCulateSTATistics(ScpiTree theTree)
	{
        //find or add :CALCulate
        ScpiNode calc = theTree.FindNode("CALCulate");
        // Each level is looked up before it is added, so sharing CALCulate or STATistics with
        // other registrations never creates duplicate nodes.
        if (calc == null) calc = theTree.AddNodeToRoot("CALCulate");

        //find or add :CALCulate:STATistics
        ScpiNode calcsta = calc.FindChild("STATistics");
        if (calcsta == null) calcsta = calc.AddChild("STATistics");

        //find or add :CALCulate:STATistics:CCDF
        ScpiNode calcstaccdf = calcsta.FindChild("CCDF");
        if (calcstaccdf == null) calcstaccdf = calcsta.AddChild("CCDF");
        
        //Make queries for :CALCulate:STATistics:CCDF:X?
        EnumDataElement xType = new EnumDataElement(SACCDFXCategory.P0_01);
        EnumParameter xParam = new EnumParameter(xType);

        // This element is given to both the query action and the response parameter, so the value
        // the handler returns is the value the query reports.
        DecibelDataElement ampDataElement = new DecibelDataElement(0);
        DecimalNumericParameter ampParam = new DecimalNumericParameter(ampDataElement);
        // The same suffix element is set on the X node below, so the suffix in the received
        // command reaches the handler as intX; 3 is the initial value.
        NumericSuffixDataElement sfx_IntXArray = new NumericSuffixDataElement(3);

        QueryUIAction ccdfXUIAction = new QueryUIAction(
            new CalcStateCCDFXQueryUIActionDelegate(CalcStateCCDFXQueryUIAction), ampDataElement, sfx_IntXArray, xType);

        // xParam wraps xType, the same element the action reads, so the category argument in the
        // query selects the branch in CalcStateCCDFXQueryUIAction.
        ScpiQuery ccdfXQuery = new ScpiQuery(new ScpiParameter[] { xParam }, ccdfXUIAction, ampParam);

        ScpiNode calcstaccdfx = new ScpiNode("X", null, ccdfXQuery);
        calcstaccdfx.NumericSuffix = sfx_IntXArray;
        calcstaccdf.AddChild(calcstaccdfx);

        //Make queries for :CALCulate:STATistics:RESult?
        EnumDataElement resType = new EnumDataElement(SACCDFResultCategory.ALL);
        EnumParameter resParam = new EnumParameter(resType);

        // This starts as an empty list; each query fills it with whatever PerformCCDFMeasurement
        // returns.
        double [] ccdfResData = new double[0];
        ListDataElement ccdfResListData = new ListDataElement(ccdfResData);
        ListParameter ccdfResListParam = new ListParameter(ccdfResListData);
        ccdfResListParam.OutputFormat = ListResponseFormat.Csv;
        // Each list entry is written as a fixed-accuracy decimal with 8 digits, comma-separated.
        ccdfResListParam.OutputParameter = new DecimalNumericParameter(new DoubleDataElement(0, AccuracyFactory.Fixed(8)));

        NumericSuffixDataElement statNum = new NumericSuffixDataElement(3);

        QueryUIAction ccdfResultUIAction = new QueryUIAction(
            new StatisticsResultUIActionDelegate(StatisticsResultUIAction),
            ccdfResListData, statNum, resType);

        ScpiQuery ccdfResQuery = new ScpiQuery(new ScpiParameter[] { resParam }, ccdfResultUIAction, ccdfResListParam);

        ScpiNode calcstaccdfres = new ScpiNode("RESult", null, ccdfResQuery);
        calcstaccdfres.NumericSuffix = statNum;
        // RESult is attached to STATistics, not CCDF, so the query path is
        // :CALCulate:STATistics:RESult while X sits under :CALCulate:STATistics:CCDF.
        calcsta.AddChild(calcstaccdfres);
    }      

    /// <summary>
    /// Handler for the MAPP:PSAF:CALC:STAT:CCDF:X query action.
    /// Returns the appropriate XCategory CCDF CDFx value
    /// </summary>
    public double CalcStateCCDFXQueryUIAction(int intX, SACCDFXCategory xType)
    {
        // intX does not affect the result; only the category does. Unlisted categories fall back
        // to the same value as P0_01.
        switch (xType)
        {
            case SACCDFXCategory.P0_01:
                // The cast throws InvalidCastException if the parent application is not an
                // FSPApplication.
                return ((FSPApplication)this.ParentApplication).CCDFMeasSF.OneHundredPercentValue.Value;
            case SACCDFXCategory.P0_1:
                return ((FSPApplication)this.ParentApplication).CCDFMeasSF.OneTenthPercentValue.Value;
            case SACCDFXCategory.P1:
                return ((FSPApplication)this.ParentApplication).CCDFMeasSF.OnePercentValue.Value;
            case SACCDFXCategory.P10:
                return ((FSPApplication)this.ParentApplication).CCDFMeasSF.TenPercentValue.Value;
            default:
                return ((FSPApplication)this.ParentApplication).CCDFMeasSF.OneHundredPercentValue.Value;
        }
    }

    /// <summary>
    /// Handler for the MAPP:PSAF:CALC:STAT:RES query action.
    /// Returns the CCDF results for the requested result category.
    /// </summary>
    /// <param name="intRes">The numeric suffix of the query.</param>
    /// <param name="resType">The result category</param>
    /// <returns>returns a ListValue, a list of dB values</returns>
    public ListValue StatisticsResultUIAction(int intRes, SACCDFResultCategory resType)
    {
        return new ListValue(PerformCCDFMeasurement(intRes, resType));
    }

    /// <summary>
    /// Based on the SACCDFResultCategory given, execute the proper method; values are returned as an array of decimal values
    /// </summary>
    /// <param name="resType"></param>
    /// <param name="intRes"></param>
    public double[] PerformCCDFMeasurement(int intRes, SACCDFResultCategory resType)
    {
        IBooleanParameter ccdfParam = this.DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.CCDFMeasOnOff);
        IBooleanParameter calcStatParam = this.DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.CalcStatApdStat);
        // The measurement runs if either flag is on. If both are off, every category, including
        // TRACe, gets three NaN entries rather than an empty list.
        if (ccdfParam.Value == false && calcStatParam.Value == false)
        {
            return new double[] { Double.NaN, Double.NaN, Double.NaN };
        }
        else
        {
            // TRACe returns the trace data; every other category is computed from resType.
            if (resType != SACCDFResultCategory.TRACe)
            {
                return this.CCDFMeasurment.Calculate(resType);
            }
            else
            {
                return this.CCDFMeasurment.GetTrace();
            }
        }
    }

	/// <summary>
	/// Adds the CALC THRESHOLD subsystem SCPI command nodes
	/// </summary>
	/// <param name="theTree">The Scpi tree to which the command nodes are added</param>
	public void AddMeasScpi_CALCulateTHReshold(ScpiTree theTree)
	{
        IAmplitudeParameterArray dLine = this.DataDictionary.SafeGet<IAmplitudeParameterArray>(Agilent.SA.GPSA.DisplayLinesNameStrings.DefinedLineArray);
        this.ScpiExtender.SetArrayScpiCommand(dLine, ":CALCulate:DLINe<4>");
        this.ScpiExtender.SetArrayScpiQuery(dLine, ":CALCulate:DLINe<4>");
        IBooleanParameterArray dLineState = this.DataDictionary.SafeGet<IBooleanParameterArray>(Agilent.SA.GPSA.DisplayLinesNameStrings.DefinedLineStateArray);
        this.ScpiExtender.SetArrayScpiCommand(dLineState, ":CALCulate:DLINe<4>:STATe");
        this.ScpiExtender.SetArrayScpiQuery(dLineState, ":CALCulate:DLINe<4>:STATe");

        // The threshold is the peak-search parameter itself, not a separate copy, so changing it
        // over SCPI also changes the peak-search threshold.
        IAmplitudeParameter thresholdLine = base.PeakSearchUI.Threshold;
        this.ScpiExtender.SetScpiCommand(thresholdLine, ":CALCulate:THReshold");
        this.ScpiExtender.SetScpiQuery(thresholdLine, ":CALCulate:THReshold");
        IBooleanParameter thresholdState = base.PeakSearchUI.ThresholdOn;
        this.ScpiExtender.SetScpiCommand(thresholdState, ":CALCulate:THReshold:STATe");
        this.ScpiExtender.SetScpiQuery(thresholdState, ":CALCulate:THReshold:STATe");

        IFrequencyParameterArray fLine = this.DataDictionary.SafeGet<IFrequencyParameterArray>(Agilent.SA.GPSA.DisplayLinesNameStrings.FrequencyLineArray);
        this.ScpiExtender.SetArrayScpiCommand(fLine, ":CALCulate:FLINe<4>");
        this.ScpiExtender.SetArrayScpiQuery(fLine, ":CALCulate:FLINe<4>");
        IBooleanParameterArray fLineState = this.DataDictionary.SafeGet<IBooleanParameterArray>(Agilent.SA.GPSA.DisplayLinesNameStrings.FrequencyLineStateArray);
        this.ScpiExtender.SetArrayScpiCommand(fLineState, ":CALCulate:FLINe<4>:STATe");
        this.ScpiExtender.SetArrayScpiQuery(fLineState, ":CALCulate:FLINe<4>:STATe");

        ITimeParameterArray tLine = this.DataDictionary.SafeGet<ITimeParameterArray>(Agilent.SA.GPSA.DisplayLinesNameStrings.TimeLineArray);
        this.ScpiExtender.SetArrayScpiCommand(tLine, ":CALCulate:TLINe<4>");
        this.ScpiExtender.SetArrayScpiQuery(tLine, ":CALCulate:TLINe<4>");
        IBooleanParameterArray tLineState = this.DataDictionary.SafeGet<IBooleanParameterArray>(Agilent.SA.GPSA.DisplayLinesNameStrings.TimeLineStateArray);
        this.ScpiExtender.SetArrayScpiCommand(tLineState, ":CALCulate:TLINe<4>:STATe");
        this.ScpiExtender.SetArrayScpiQuery(tLineState, ":CALCulate:TLINe<4>:STATe");
    }
}
}
