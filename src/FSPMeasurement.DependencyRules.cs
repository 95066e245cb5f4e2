/*
 * Keeps FSP-style emulated parameters and the native parameters in the data dictionary in step,
 * and declares the delegate shapes the partial FSPMeasurement class uses for its UI actions. Each
 * DepInfo class binds to one parameter, the one passed to its base constructor, and looks up its
 * partners with SafeGet. FirstChange runs when the bound parameter is set directly, and usually
 * pushes the emulated value into a native parameter. Adjust, where present, reacts to the rules
 * listed as superiors and usually maps the native value back. The superior type arrays order the
 * rules, so a rule reads values its superiors have already settled.
 */
using System;
using System.Collections.Generic;
using Agilent.SA.Application;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Data;
using Agilent.SA.Dsp;
using Agilent.SA.GPSA;
using Agilent.SA.GPSA.Deps;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MAC;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Common.DR;
using System.Linq;
using Agilent.SA.Instrument.Shared;


namespace Agilent.SA.Measurements.FSP
{
    /*Channel measurment*/

    #region Channel Measurment methods

    public partial class FSPMeasurement
    {
        /// <summary>
        /// Command delegate for the IQ trace setup: filter type, bandwidth, sample rate, trigger
        /// source and slope, pretrigger count and sample count are passed in one call.
        /// </summary>
        public delegate void TraceIQSetCommandUIActionDelegate(TraceIQSetFilterType filterType, double dbRbw, double dbSplRate,  Types.TriggerSource trgSrc,
             Types.Slope trgSlope, int intPreTrg, int intSplCnt);
        public delegate int TraceIqDataCountQueryUIActionDelegate();

        #region copy from Agilent.SA.UIAction.FX.cs

        /// <summary>
        /// Each member carries a GuiName and a ScpiName with the same letter, so the text shown on
        /// screen matches the text used in SCPI.
        /// </summary>
        public enum TDFType
        {
            [GuiName("P")]
            [ScpiName("P")]
            P,

            [GuiName("A")]
            [ScpiName("A")]
            A,

            [ScpiName("I")]
            [GuiName("I")]
            I,

            [GuiName("M")]
            [ScpiName("M")]
            M,

            [GuiName("B")]
            [ScpiName("B")]
            B
        }

        public delegate void VoidDoubleDelegate(Double lg);

        /// <summary>
        /// The Tran delegates come in query/command pairs with matching types: the query returns a
        /// value and the command takes one of the same type.
        /// </summary>
        private delegate string TranCommentQueryUIActionDelegate();
        private delegate void TranCommentUIActionDelegate(string str);
        private delegate string TranDsetQueryUIActionDelegate();
        private delegate EnumLogLin TranScalQueryUIActionDelegate();
        private delegate void TranScalUIActionDelegate(EnumLogLin ll);
        private delegate string TranSelQueryUIActionDelegate();
        private delegate void TranSelUIActionDelegate(String str);
        private delegate bool TranStatQueryUIActionDelegate();
        private delegate void TranStatUIActionDelegate(bool bv);
        private delegate bool TranTablQueryUIActionDelegate();
        private delegate void TranTablUIActionDelegate(bool bv);
        private delegate string TranUnitQueryUIActionDelegate();
        private delegate void TranUnitUIActionDelegate(string str);

        #endregion copy from Agilent.SA.UIAction.FX.cs

        /// <summary>
        /// Trigger, limit and step-link delegates, also in command/query pairs; the ones with an
        /// int parameter take it first, ahead of the value.
        /// </summary>
        public delegate void TrgSeqHoldOffCommandUIActionDelegate(double dbHoldOff);
        public delegate double TrgSeqHoldOffQueryUIActionDelegate();
        public delegate void TrgSeqLevVidCommandUIActionDelegate(double dbPct);
        public delegate double TrgSeqLevVidQueryUIActionDelegate();
        public delegate bool UpperStateQueryUIActionDelegate(int intSuffix);
        public delegate void UpperStateUIActionDelegate(int intSuffix, bool bState);
        public delegate FSPLimitMode YModeQueryUIActionDelegate(int intSuffix);
        public delegate void YModeUIActionDelegate(int intSuffix, FSPLimitMode mode);

        public delegate void freqCenterStepLinkCommandUIActionDelegate(double dbPct);
        public delegate double freqCenterStepLinkQueryUIActionDelegate();

        #region List

        /// <summary>
        /// List delegates take one or two ints and return a ListValue.
        /// </summary>
        private delegate ListValue list_Delegate_int(int limitNum);
        private delegate ListValue list_Delegate_int_int(int limitNum, int limitAlt);


        #endregion List
    }

    #region FSPIQViewSwitchDepInfo

    /// <summary>
    /// Switches the displayed view by the UseIQHandler flag, looking up the view name for its
    /// current value in ViewNameTable.
    /// </summary>
    public class FSPIQViewSwitchDepInfo : WpfViewSwitchDepInfoBase
    {
        private IBooleanParameter _useIQ;
        /// <summary>
        /// Must be set before Adjust runs. When it is not empty it needs entries for both true and
        /// false, because Adjust indexes it by the flag's value.
        /// </summary>
        public Dictionary<bool, string> ViewNameTable { get; set; }

        public FSPIQViewSwitchDepInfo(IDataDictionary dict)
            : base(dict, new string[] { FSPNameStrings.IQHandlerSwitchDepInfo })
        {
            // The flag is read in Adjust rather than copied here, so the view always follows its
            // current value.
            _useIQ = dict.SafeGet<IBooleanParameter>(FSPNameStrings.UseIQHandler);
        }

        public override void FirstChange()
        {
            base.FirstChange();

        }

        public override void Adjust()
        {
            base.Adjust();

            // A user view that is showing is kept when the resolver has no instigator. The switch
            // happens only when a change started the resolve or when a non-user view is active.
            if (IsActiveViewAUserView() && _dependencyResolver.Instigator == null)
                return;

            // An empty table means no mapping is configured, and the current view is left as it
            // is.
            if (ViewNameTable.Count == 0)
                return;

            // For example, with UseIQHandler true the view becomes ViewNameTable[true].
            SetViewName(ViewNameTable[_useIQ.Value]);
        }
    }
    #endregion FSPIQViewSwitchDepInfo

    /// <summary>
    /// Derives the center frequency step from span or RBW while the step link is SPAN or RBW. The
    /// link factor is a percentage of that base. Its superiors include span, RBW and the link rule,
    /// so all three are settled before the step is computed.
    /// </summary>
    public class FSPCFStepDepInfo : DataObjDepInfo
    {
        private static Type[] m_superiors = new Type[] { typeof(SpanDepInfo), typeof(FSPfreqCenterStepLinkDepInfo), typeof(RbwDepInfo) };

        private IEnumParameter m_freqCenterStepLink;
        private IFrequencyParameter m_step;
        private IFrequencyParameter m_span;
        private IFrequencyParameter m_rbw;
        private IDoubleParameter m_freqCenterStepLinkFactor;
        private IFrequencyParameter m_stepPrevious;

        /// <summary>
        /// Constructor
        /// </summary>
        public FSPCFStepDepInfo(IDataDictionary info)
            : base(info["Center Frequency Step"], info, m_superiors)
        {
            m_step = (IFrequencyParameter)_externalObj;
            m_freqCenterStepLink = info.SafeGet(FSPNameStrings.FreqCenterStepLink) as IEnumParameter;
            m_span = info.SafeGet("Span") as IFrequencyParameter;
            m_rbw = info.SafeGet("Resolution Band Width") as IFrequencyParameter;
            m_freqCenterStepLinkFactor = info.SafeGet(FSPNameStrings.FreqCenterStepLinkFactor) as IDoubleParameter;
            m_stepPrevious = info.SafeGet(FSPNameStrings.FSPCFStepPrevious) as IFrequencyParameter;
        }

        /// <summary>
        /// [FirstChange] method to calulate all of its internal object for the first time
        /// </summary>
        public override void FirstChange()
        {
            // The step was set by hand, so the link is switched OFF. The hand-set value is saved
            // in the previous-step parameter, and the link rule restores it when OFF is chosen
            // again.
            m_freqCenterStepLink.Value = FreqCenterStepLinkEnum.OFF;
            m_stepPrevious.Value = m_step.Value;
        }

        // <summary>
        /// [Adjust] method to calulate all of its internal object
        /// </summary>
        public override void Adjust()
        {
            // With the link OFF, Adjust leaves the step alone, which keeps a hand-set step through
            // span and RBW changes.
            if (m_freqCenterStepLink.Value.Equals(FreqCenterStepLinkEnum.SPAN)
                || m_freqCenterStepLink.Value.Equals(FreqCenterStepLinkEnum.RBW))
            {
                // In zero span there is no span to scale, so RBW is the base: a factor of 10 with
                // 3 MHz RBW gives a 300 kHz step.
                if (m_span.Value.Equals(0.0))
                {
                    m_step.Value = m_freqCenterStepLinkFactor.Value * m_rbw.Value / 100.0;
                    return;
                }
                // With a span, the step is factor percent of span: a factor of 10 with a 100 MHz
                // span gives 10 MHz.
                m_step.Value = m_freqCenterStepLinkFactor.Value * m_span.Value / 100.0;
            }
        }
    }

    /// <summary>
    /// Owns the step link mode and keeps it consistent with the span. Its only superior is the span
    /// rule, so Adjust runs after span changes.
    /// </summary>
    public class FSPfreqCenterStepLinkDepInfo : DataObjDepInfo
    {
        private static Type[] m_sups = new Type[] { typeof(SpanDepInfo) };

        private IEnumParameter m_freqCenterStepLink;
        private IDoubleParameter m_freqCenterStepLinkFactor;
        private IFrequencyParameter m_span;
        private IFrequencyParameter m_rbw;
        private IFrequencyParameter m_step;
        private IFrequencyParameter m_stepPrevious;

        /// <summary>
        /// Constructor
        /// </summary>
        public FSPfreqCenterStepLinkDepInfo(IDataDictionary info)
            : base(info[FSPNameStrings.FreqCenterStepLink], info, m_sups)
        {
            m_freqCenterStepLink = (IEnumParameter)_externalObj;
            m_freqCenterStepLinkFactor = info.SafeGet(FSPNameStrings.FreqCenterStepLinkFactor) as IDoubleParameter;
            m_span = info.SafeGet("Span") as IFrequencyParameter;
            m_rbw = info.SafeGet("Resolution Band Width") as IFrequencyParameter;
            m_step = info.SafeGet("Center Frequency Step") as IFrequencyParameter;
            m_stepPrevious = info.SafeGet(FSPNameStrings.FSPCFStepPrevious) as IFrequencyParameter;
        }

        /// <summary>
        /// [FirstChange] method to calulate all of its internal object for the first time
        /// </summary>
        public override void FirstChange()
        {
            // A mode that does not fit the span is refused: SPAN in zero span, or RBW with a
            // nonzero span, is reverted to the link's previous value. Choosing OFF puts back the
            // step saved when the step was last set by hand.
            switch ((FreqCenterStepLinkEnum)m_freqCenterStepLink.Value)
            {
                case FreqCenterStepLinkEnum.SPAN:
                    if (m_span.Value == 0.0)
                        m_freqCenterStepLink.Value = m_freqCenterStepLink.PreviousValue;
                    break;
                case FreqCenterStepLinkEnum.RBW:
                    if (m_span.Value > 0.0)
                        m_freqCenterStepLink.Value = m_freqCenterStepLink.PreviousValue;
                    break;
                case FreqCenterStepLinkEnum.OFF:
                    m_step.Value = m_stepPrevious.Value;
                    break;
            }
        }

        // <summary>
        /// [Adjust] method to calulate all of its internal object
        /// </summary>
        public override void Adjust()
        {
            // Any span change forces the link by the sign of the span: greater than 0 gives SPAN
            // and 0 gives RBW. This happens even when the link was OFF, and the step rule then
            // recomputes the step from the new mode.
            switch (m_span.Value > 0.0)
            {
                case true:
                    m_freqCenterStepLink.Value = FreqCenterStepLinkEnum.SPAN; break;
                case false:
                    m_freqCenterStepLink.Value = FreqCenterStepLinkEnum.RBW; break;
            }
        }
    }

    /// <summary>
    /// Copies the FSP noise correction flag into the native AcpNoiseCorrection flag. There are no
    /// superiors and no Adjust, so the copy goes one way only: changes to the native flag are not
    /// copied back.
    /// </summary>
    public class FSPowerNCorrectionDepInfo : DataObjDepInfo
    {
        private static Type[] m_sups = new Type[] { };

        private IBooleanParameter m_fspPowerNCorrection;
        private IBooleanParameter m_mxaNCorrection;
        /// <summary>
        /// Constructor
        /// </summary>
        public FSPowerNCorrectionDepInfo(IDataDictionary info)
            : base(info[FSPNameStrings.FSPPowerNCorrection], info, m_sups)
        {
            m_fspPowerNCorrection = (IBooleanParameter)_externalObj;
            m_mxaNCorrection = info.SafeGet("AcpNoiseCorrection") as IBooleanParameter;
        }

        /// <summary>
        /// [FirstChange] method to calulate all of its internal object for the first time
        /// </summary>
        public override void FirstChange()
        {
            m_mxaNCorrection.Value = m_fspPowerNCorrection.Value;
        }

    }



    /// <summary>
    /// Maps the FSP high-speed flag onto the native ACP measurement method: true selects HSPeed and
    /// false selects Normal.
    /// </summary>
    public class FSPPowerHSpeedDepInfo : DataObjDepInfo
    {
        private static Type[] m_sups = new Type[] { };

        private IBooleanParameter m_powerHSpeed;
        private IEnumParameter m_measurementMethodSelection;
        /// <summary>
        /// Constructor
        /// </summary>
        public FSPPowerHSpeedDepInfo(IDataDictionary info)
            : base(info[FSPNameStrings.FSPPowerHSpeed], info, m_sups)
        {
            m_powerHSpeed = (IBooleanParameter)_externalObj;
            m_measurementMethodSelection = info.SafeGet("AcpMeasurementMethod") as IEnumParameter;
        }

        /// <summary>
        /// [FirstChange] method to calulate all of its internal object for the first time
        /// </summary>
        public override void FirstChange()           
        {
            // Each branch writes the method only when it differs from the target value, so setting
            // the flag to its current meaning leaves the method parameter untouched.
            if (m_powerHSpeed.Value)
            {
                if ((AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value != AclrEnum.MeasurementMethod.HSPeed) //the value should be 2
                    m_measurementMethodSelection.Value = AclrEnum.MeasurementMethod.HSPeed;
            }
            else
            {
                if ((AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value != AclrEnum.MeasurementMethod.Normal)//the value should be 0
                    m_measurementMethodSelection.Value = AclrEnum.MeasurementMethod.Normal;
            }
        }
    }

    /// <summary>
    /// Bound to the native ACP measurement method itself. When it is set, any method other than
    /// HSPeed or Normal is coerced to Normal, so only these two are accepted.
    /// </summary>
    public class FSPMXAACPMeasMethodDepInfo : DataObjDepInfo
    {
        private static Type[] m_sups = new Type[] { };

        private IEnumParameter m_measurementMethodSelection;
        /// <summary>
        /// Constructor
        /// </summary>
        public FSPMXAACPMeasMethodDepInfo(IDataDictionary info)
            : base(info["AcpMeasurementMethod"], info, m_sups)
        {
            // This is the same parameter as the bound object, fetched again by name.
            m_measurementMethodSelection = info.SafeGet("AcpMeasurementMethod") as IEnumParameter;
        }
        
        /// <summary>
        /// [FirstChange] method to calulate all of its internal object for the first time
        /// </summary>
        public override void FirstChange()
        {
            if ((AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value != AclrEnum.MeasurementMethod.HSPeed && (AclrEnum.MeasurementMethod)m_measurementMethodSelection.Value != AclrEnum.MeasurementMethod.Normal)
                m_measurementMethodSelection.Value = AclrEnum.MeasurementMethod.Normal;
        }

    }

    //FSP Parameter change to mxa;
    public class FSPEgateSourceDepInfo : DataObjDepInfo
    {
        /// <summary>
        /// Keeps the FSP external gate source and the native gate source in step in both
        /// directions. With no superiors, Adjust runs only through the resolver's own handling of
        /// the native parameter.
        /// </summary>
        private static Type[] m_sups = new Type[] { };

        private IEnumParameter m_egateSource;
        private IEnumParameter m_mxaGateSource;

        /// <summary>
        /// Constructor
        /// </summary>
        public FSPEgateSourceDepInfo(IDataDictionary info)
            : base(info[FSPNameStrings.FSPEgateSource], info, m_sups)
        {
            m_egateSource = (IEnumParameter)_externalObj;
            m_mxaGateSource = info.SafeGet("GateSource") as IEnumParameter;
        }

        /// <summary>
        /// [FirstChange] method to calulate all of its internal object for the first time
        /// </summary>
        public override void FirstChange()
        {
            // Only EXTernal and RFPower are forwarded to the native gate source. Any other FSP
            // value, IFPower among them, leaves the native source unchanged.
            switch ((EgateSourceEnum)m_egateSource.Value)
            {
                case EgateSourceEnum.EXTernal:
                    m_mxaGateSource.Value = TriggerSource.External;
                    break;
                case EgateSourceEnum.RFPower:
                    m_mxaGateSource.Value = TriggerSource.RfPower;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// [Adjust] method to calulate all of its internal object
        /// </summary>
        public override void Adjust()
        {
            // Going the other way, native Video maps to the FSP IFPower value, so IFPower can only
            // come from the native side. Native sources with no case here leave the FSP value as
            // it is.
            switch ((TriggerSource)m_mxaGateSource.Value)
            {
                case TriggerSource.External:
                    m_egateSource.Value = EgateSourceEnum.EXTernal;
                    break;
                case TriggerSource.Video:
                    m_egateSource.Value = EgateSourceEnum.IFPower;
                    break;
                case TriggerSource.RfPower:
                    m_egateSource.Value = EgateSourceEnum.RFPower;
                    break;
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// Mirrors the FSP trigger source onto the native trigger source and back. Its superior is the
    /// native TriggerSourceDepInfo, so Adjust sees the native source only after that rule has
    /// settled it.
    /// </summary>
    public class FSPTriggerSourcelfDepInfo : DataObjDepInfo
    {
        private static Type[] m_sups = new Type[] { typeof(TriggerSourceDepInfo) };

        private IEnumParameter m_triggerSource;
        private IEnumParameter m_mxaTriggerSource;

        /// <summary>
        /// Constructor
        /// </summary>
        public FSPTriggerSourcelfDepInfo(IDataDictionary info)
            : base(info[FSPNameStrings.FSPTriggerSource], info, m_sups)
        {
            m_triggerSource = (IEnumParameter)_externalObj;
            m_mxaTriggerSource = info.SafeGet("TriggerSource") as IEnumParameter;
        }

        /// <summary>
        /// [FirstChange] method to calulate all of its internal object for the first time
        /// </summary>
        public override void FirstChange()
        {
            // Immediate, external, video and RF power map one to one onto the native values. Any
            // other FSP value writes nothing.
            switch ((FSPTriggerSource)m_triggerSource.Value)
            {
                case FSPTriggerSource.IMMediate:
                    m_mxaTriggerSource.Value = TriggerSource.Immediate;
                    break;
                case FSPTriggerSource.EXTernal:
                    m_mxaTriggerSource.Value = TriggerSource.External;
                    break;
                case FSPTriggerSource.VIDeo:
                    m_mxaTriggerSource.Value = TriggerSource.Video;
                    break;
                case FSPTriggerSource.RFPower:
                    m_mxaTriggerSource.Value = TriggerSource.RfPower;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// [Adjust] method to calulate all of its internal object
        /// </summary>
        public override void Adjust()
        {
            // This is the inverse of FirstChange over the same four values, so a round trip
            // through both methods keeps the source unchanged. Native sources outside the four
            // leave the FSP value alone.
            switch ((TriggerSource)m_mxaTriggerSource.Value)
            {
                case TriggerSource.External:
                    m_triggerSource.Value = FSPTriggerSource.EXTernal;
                    break;
                case TriggerSource.Video:
                    m_triggerSource.Value = FSPTriggerSource.VIDeo;
                    break;

                case TriggerSource.RfPower:
                    m_triggerSource.Value = FSPTriggerSource.RFPower;
                    break;

                case TriggerSource.Immediate:
                    m_triggerSource.Value = FSPTriggerSource.IMMediate;
                    break;

                default:
                    break;
            }
        }

    }

    /// <summary>
    /// Not bound to any parameter. Its only job is to restart the measurement after any of the ACP
    /// channel, carrier, reference or method rules listed below has adjusted.
    /// </summary>
    public class AcpRestartDepInfo : DependencyInfo
    {
        private static Type[] m_sups = new Type[]{
            typeof(FSPAcpAdjChannelBandwidthDepInfo),
            typeof(FSPAcpAltChannelBandwidthDepInfo),
            typeof(FSPAcpChannelSpacingDepInfo),
            typeof(FSPAcpAdjChannelSpacingDepInfo),
            typeof(FSPAcpAltChannelSpacingDepInfo),
            typeof(MacpTxCHannelCountDepInfo),
            typeof(AcpAdjChannerPairsDepInfo),
            typeof(FSPAcpRefTxCHannelAutoDepInfo),
            typeof(FSPAcpRefTxCHannelMANualDepInfo),
            typeof(FSPAcpChannelBandwidthDepInfo),
            typeof(FSPMXAACPMeasMethodDepInfo),
            typeof(FSPPowerHSpeedDepInfo)
        };
        private FSPMeasurement m_fspMeas;

        public AcpRestartDepInfo(IDataDictionary info, MeasurementBase aMeasurement)
            : base(m_sups)
        {
            m_fspMeas = (FSPMeasurement)aMeasurement;
        }
        public override void Adjust()
        {
            // The restart happens only when the current measurement is ACP or MCAC in high-speed
            // mode. In any other state these changes do not abort the sweep.
            if (m_fspMeas.CurMeasIsAcpMcac && m_fspMeas.CurAcpMcacIsHsp)
            {
                m_fspMeas.AbortAndRestart();
            }
        }
    }

    /// <summary>
    /// Refreshes the ACP display lines each time the current measurement parameter is set.
    /// </summary>
    public class AcpMeasValueDepInfo : DataObjDepInfo
    {
        private static Type[] m_sups = new Type[] { };

        private FSPMeasurement m_fspMeas;
        private IEnumParameter m_curMeas;
        /// <summary>
        /// The dictionary entry is cast to IParameter and then to IEnumParameter before reaching
        /// the base, so the base receives it as an enum parameter.
        /// </summary>
        public AcpMeasValueDepInfo(
            IDataDictionary info,
            IMeasurement theMeas)
            : base((IParameter)info[FSPNameStrings.CurrentMeasurement] as IEnumParameter, info, m_sups)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            m_curMeas = (IEnumParameter)_externalObj;
        }
        public override void FirstChange()
        {
            m_fspMeas.SetDisplayLinesDataForACP();
        }
    }
    public class MacpTxCHannelCountDepInfo : DataObjDepInfo
    {
        // The count TxChannelCountMap2XA gives also follows the current measurement, and the
        // native carrier count.
        private static Type[] m_sups = new Type[] { typeof(AcpMeasValueDepInfo), typeof(AcpNumberOfCarriersDepInfo) };

        private IBooleanParameter m_numOfCarriersChangedFlag;
        private IIntParameterArray m_numberOfCarriers;
        private FSPMeasurement m_fspMeas;

        public MacpTxCHannelCountDepInfo(IDataDictionary info, IMeasurement theMeas)
            : base((IParameter)info[FSPNameStrings.FSPMacpTxCHannelCount] as IIntParameter, info, m_sups)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            m_numOfCarriersChangedFlag = info.SafeGet("NumberOfCarriersChangedFlag") as IBooleanParameter;
            m_numberOfCarriers = info.SafeGet("AcpNumberOfCarriers") as IIntParameterArray;
        }

        public override void FirstChange()
        {
            // The same mapped Tx channel count goes into both elements 0 and 1 of the native
            // carrier array.
            m_numberOfCarriers[0].Value = m_fspMeas.TxChannelCountMap2XA;
            m_numberOfCarriers[1].Value = m_fspMeas.TxChannelCountMap2XA;
            // The changed flag may be missing from the dictionary. Only when it exists is it
            // raised and the display lines rebuilt; otherwise the carrier counts are written but
            // the display is not refreshed.
            if (m_numOfCarriersChangedFlag != null)
            {
                m_numOfCarriersChangedFlag.Value = true; 

                m_fspMeas.SetDisplayLinesDataForACP();
            }
        }

        public override void Adjust()
        {
            // Adjust repeats FirstChange, so a change of current measurement or native carrier
            // count recomputes the carrier array from the mapped count.
            FirstChange();
        }
    }

    /// <summary>
    /// A native carrier count (SENS:ACP|MCP:CARR:COUN) becomes the emulated Tx channel count, which
    /// lays out the results; MacpTxCHannelCountDepInfo then sets the carrier count the engine
    /// measures from it.
    /// </summary>
    public class AcpNumberOfCarriersDepInfo : ParameterArrayDepInfo
    {
        private static Type[] m_sups = new Type[] { };

        private IIntParameterArray m_numberOfCarriers;
        private IIntParameter m_macpTxCHannelCount;

        public AcpNumberOfCarriersDepInfo(IDataDictionary info)
            : base(info.SafeGet("AcpNumberOfCarriers") as IIntParameterArray, info, m_sups)
        {
            m_numberOfCarriers = (IIntParameterArray)_externalObj;
            m_macpTxCHannelCount = (IIntParameter)info[FSPNameStrings.FSPMacpTxCHannelCount];
            // A count equal to the one the array holds (1 under ACP) still reaches the Tx count.
            ConnectDataTouchedEvent();
        }

        /// <summary>
        /// Whichever element changed is copied into the Tx channel count. For example, setting
        /// element 1 to 4 makes the Tx count 4, after which MacpTxCHannelCountDepInfo writes the
        /// mapped count into both elements.
        /// </summary>
        public override void ElementFirstChanged(int indexThatChanged)
        {
            m_macpTxCHannelCount.Value = m_numberOfCarriers[indexThatChanged].Value;
        }
    }

    /// <summary>
    /// Turns the number of adjacent channel pairs into on/off states for six offset frequencies,
    /// and runs again after the spacing and bandwidth rules listed here.
    /// </summary>
    public class AcpAdjChannerPairsDepInfo : DataObjDepInfo
    {
        private static Type[] m_sups = new Type[] { typeof (FSPAcpAdjChannelSpacingDepInfo), 
                                                    typeof (FSPAcpAltChannelSpacingDepInfo), 
                                                    typeof (FSPAcpAdjChannelBandwidthDepInfo), 
                                                    typeof (FSPAcpAltChannelBandwidthDepInfo)  
        };

        private IBooleanParameterArray m_offsetFrequencyStateArrayBS;
        private IIntParameter m_acpAcPairsNumber;
        private FSPMeasurement m_fspMeas;

        public AcpAdjChannerPairsDepInfo(IDataDictionary info, IMeasurement theMeas)
            : base((IParameter)info[FSPNameStrings.FSPAcpAcPairsNumber] as IIntParameter, info, m_sups)
        {
            m_acpAcPairsNumber = (IIntParameter)_externalObj;
            m_offsetFrequencyStateArrayBS = info.SafeGet("AcpOffsetFrequencyStateArrayBS") as IBooleanParameterArray;
            // The touched event lets a write of an unchanged pair count still reach the rule, as
            // with the carrier count.
            ConnectDataTouchedEvent();
            m_fspMeas = (FSPMeasurement)theMeas;
        }

        /// <summary>
        /// With N pairs, offsets 0 to N-1 are enabled and N to 5 disabled. For example, N = 2 gives
        /// two true states followed by four false ones. The state array must hold at least six
        /// elements, and at least N when N is larger.
        /// </summary>
        public override void FirstChange()  
        {
            for (int i = 0; i < m_acpAcPairsNumber.Value; i++)
            {
                m_offsetFrequencyStateArrayBS[i].Value = true;
            }
            for (int i = m_acpAcPairsNumber.Value; i < 6; i++)
            {
                m_offsetFrequencyStateArrayBS[i].Value = false;
            }
            // The display lines are rebuilt after the states change, so the shown offsets match
            // the enabled ones.
            m_fspMeas.SetDisplayLinesDataForACP();
        }
        /// <summary>
        /// Repeats FirstChange's work, so spacing or bandwidth changes re-apply the pair count and
        /// refresh the display.
        /// </summary>
        public override void Adjust()
        {
            for (int i = 0; i < m_acpAcPairsNumber.Value; i++)
            {
                m_offsetFrequencyStateArrayBS[i].Value = true;
            }
            for (int i = m_acpAcPairsNumber.Value; i < 6; i++)
            {
                m_offsetFrequencyStateArrayBS[i].Value = false;
            }
            m_fspMeas.SetDisplayLinesDataForACP();
        }
    }

    /// <summary>
    /// Setting the auto reference channel parameter puts the reference carrier mode back to
    /// automatic. The enum's value is never read: any write has the same effect.
    /// </summary>
    public class FSPAcpRefTxCHannelAutoDepInfo : DataObjDepInfo
    {
        private static Type[] m_sups = new Type[] { };

        private IEnumParameter m_acpRefTxCHannelAuto;
        private IBooleanParameter m_numOfCarriersChangedFlag;
        private IBooleanParameterArray m_referenceCarrierModeArray;

        public FSPAcpRefTxCHannelAutoDepInfo(IDataDictionary info)
            : base((IParameter)info[FSPNameStrings.FSPAcpRefTxCHannelAuto] as IEnumParameter, info, m_sups)
        {
            m_acpRefTxCHannelAuto = (IEnumParameter)_externalObj;
            m_numOfCarriersChangedFlag = info.SafeGet("NumberOfCarriersChangedFlag") as IBooleanParameter;
            m_referenceCarrierModeArray = info.SafeGet("AcpReferenceCarrierModeArray") as IBooleanParameterArray;
            ConnectDataTouchedEvent();
        }
        
        public override void FirstChange()
        {
            // Elements 0 and 1 of the mode array are both set, matching the two carrier array
            // elements written elsewhere. The changed flag is then raised so dependent results are
            // recomputed.
            m_referenceCarrierModeArray[0].Value = true;
            m_referenceCarrierModeArray[1].Value = true;
            m_numOfCarriersChangedFlag.Value = true;
        }
    }


    public class FSPAcpRefTxCHannelMANualDepInfo : DataObjDepInfo
    {
        private static Type[] m_sups = new Type[] { };

        private IIntParameter m_acpRefTxCHannelManual;
        private IIntParameterArray m_referenceCarrierArray;
        private IBooleanParameterArray m_referenceCarrierModeArray;

        public FSPAcpRefTxCHannelMANualDepInfo(IDataDictionary info)
            : base((IParameter)info[FSPNameStrings.FSPAcpRefTxCHannelManual] as IIntParameter, info, m_sups)
        {
            m_acpRefTxCHannelManual = (IIntParameter)_externalObj;
            m_referenceCarrierArray = info.SafeGet("AcpReferenceCarrierArray") as IIntParameterArray;
            m_referenceCarrierModeArray = info.SafeGet("AcpReferenceCarrierModeArray") as IBooleanParameterArray;
            ConnectDataTouchedEvent();
        }

        /// <summary>
        /// Setting a manual reference channel turns automatic mode off in both elements and copies
        /// the channel number into both reference carrier entries. A manual value of 3, for
        /// example, sets both entries to 3.
        /// </summary>
        public override void FirstChange()
        {
            m_referenceCarrierModeArray[0].Value = false;
            m_referenceCarrierModeArray[1].Value = false;
            m_referenceCarrierArray[0].Value = m_acpRefTxCHannelManual.Value;
            m_referenceCarrierArray[1].Value = m_acpRefTxCHannelManual.Value;
        }
    }

    /// <summary>
    /// Turns an FSP ACP preset selection into the native current measurement value.
    /// </summary>
    public class FSPAcpPresetDepInfo  : DataObjDepInfo
    {
        private static Type[] m_sups = new Type[] {};

        private IEnumParameter m_acpPreset;
        private IEnumParameter m_curMeas;

        public FSPAcpPresetDepInfo(IDataDictionary info)
            : base((IParameter)info[FSPNameStrings.FSPAcpPreset] as IEnumParameter, info, m_sups)
        {
            m_acpPreset = (IEnumParameter)_externalObj;
            m_curMeas = info.SafeGet(FSPNameStrings.CurrentMeasurement) as IEnumParameter;
            ConnectDataTouchedEvent();
        }
	
        public override void FirstChange()
        {
            // ACPower and CPOWer both select ACP, MCACpower selects MCAC, and OBANdwidth and
            // OBWidth both select OBW. Any other preset leaves the current measurement unchanged.
            switch ((AcpPresetEnum)m_acpPreset.Value)
            {
                case AcpPresetEnum.ACPower:
                case AcpPresetEnum.CPOWer:
                    m_curMeas.Value = CurMeasEnum.ACP;
                    break;

                case AcpPresetEnum.MCACpower:
                    m_curMeas.Value = CurMeasEnum.MCAC;
                    break;

                case AcpPresetEnum.OBANdwidth:
                case AcpPresetEnum.OBWidth:
                    m_curMeas.Value = CurMeasEnum.OBW;
                    break;

                default:
                    break;
            }
        }

    }
    #endregion Channel Measurment methods
}
