/*
 * Builds the adjacent channel power bandwidth settings as parameter objects: resolution bandwidth,
 * VBW/RBW ratio with its auto flag, offset gate delay and filter bandwidth type. The constructor
 * fills in fixed defaults first, then applies the platform's resolution bandwidth table and the
 * final keys from the data dictionary, so the second step overrides parts of the first.
 */
using System.Collections;
using System.ComponentModel;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;


namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Summary description for AcprBandwidthParamStateFactory.
    /// </summary>
    public class AcprBandwidthParamStateFactory : StateFactoryBase
    {
        #region member variables

        private IFrequencyParameter m_resBwHW;
        private IEnumParameter m_filterBw;
        private IDoubleParameter m_vbwRbwRatio;
        private IBooleanParameter m_vbwRbwRatioAuto;
        private ITimeParameter m_offsetGateDelay;

        #endregion
        public AcprBandwidthParamStateFactory(IDataDictionary data) : base("AcprBandwidthParamStateFactory")
        {
            // InitializeComponent must run first, because ConfigureComponent replaces the keys and
            // the null entry quantizer it sets, and the resolution bandwidth parameter must
            // already exist.
            InitializeComponent();
            ConfigureComponent(data);
        }

        private void InitializeComponent()
        {
            m_resBwHW = new FrequencyParameter();
            m_vbwRbwRatio = new DoubleParameter();
            m_vbwRbwRatioAuto = new BooleanParameter();
            m_offsetGateDelay = new TimeParameter();
            // 
            // m_resBwHw
            // 
            m_resBwHW.CustomerVisible = true;
            m_resBwHW.DefaultValue = ((double)(100000));
            m_resBwHW.DisabledErrorMessage = "";
            m_resBwHW.DisplayName = "";
            m_resBwHW.DynamicMax = null;
            m_resBwHW.DynamicMin = null;
            m_resBwHW.EntryQuantizer = null;
            m_resBwHW.FormatString = "{0:A2}Hz";
            m_resBwHW.FormattedValue = "100 kHz";
            m_resBwHW.Key = "m_resBwHw";
            m_resBwHW.MaxValue = ((double)(8000000));
            m_resBwHW.MinValue = ((double)(1));
            m_resBwHW.NanAllowed = false;
            m_resBwHW.SaveRecallType = SaveRecallType.Factory;
            this._scpiExtender.SetScpiCommand(m_resBwHW, null);
            this._scpiExtender.SetScpiQuery(m_resBwHW, null);
            m_resBwHW.Value = ((double)(100000));
            // 
            // m_vbwRbwRatio
            // 
            m_vbwRbwRatio.CustomerVisible = true;
            m_vbwRbwRatio.DefaultValue = ((double)(0.1));
            m_vbwRbwRatio.DisabledErrorMessage = "";
            m_vbwRbwRatio.DisplayName = "";
            m_vbwRbwRatio.DynamicMax = null;
            m_vbwRbwRatio.DynamicMin = null;
            m_vbwRbwRatio.EntryQuantizer = null;
            m_vbwRbwRatio.FormatString = "{0:E5}";
            m_vbwRbwRatio.FormattedValue = "1.00000E-01";
            m_vbwRbwRatio.Key = "m_vbwRbwRatio";
            m_vbwRbwRatio.NanAllowed = false;
            m_vbwRbwRatio.SaveRecallType = SaveRecallType.Factory;
            this._scpiExtender.SetScpiCommand(m_vbwRbwRatio, null);
            this._scpiExtender.SetScpiQuery(m_vbwRbwRatio, null);
            m_vbwRbwRatio.Value = ((double)(0.1));
            // 
            // m_wbwRbwRatioAuto
            // 
            m_vbwRbwRatioAuto.CustomerVisible = true;
            m_vbwRbwRatioAuto.DefaultValue = true;
            m_vbwRbwRatioAuto.DisabledErrorMessage = "";
            m_vbwRbwRatioAuto.DisplayName = "";
            m_vbwRbwRatioAuto.FormatProvider = null;
            m_vbwRbwRatioAuto.FormattedValue = "On";
            m_vbwRbwRatioAuto.Key = "m_vbwRbwRatioAuto";
            m_vbwRbwRatioAuto.SaveRecallType = SaveRecallType.Factory;
            this._scpiExtender.SetScpiCommand(m_vbwRbwRatioAuto, null);
            this._scpiExtender.SetScpiQuery(m_vbwRbwRatioAuto, null);
            m_vbwRbwRatioAuto.Value = true;
            m_vbwRbwRatioAuto.WrapAround = true;
            // 
            // GateDelayOffset
            // 
            m_offsetGateDelay.Key = "CDMA1xEVDO_ACP_OffsetGateDelay";
            m_offsetGateDelay.DisplayName = "CDMA1xEVDO_ACP_OffsetGateDelay";
            m_offsetGateDelay.FormatString = "{0:A5}s";
            m_offsetGateDelay.DefaultValue = 0.0E-6;
            m_offsetGateDelay.MinValue = 0.0E-6;
            m_offsetGateDelay.MaxValue = 5.0E0;
            m_offsetGateDelay.Accuracy = AccuracyFactory.Relative(6);
            m_offsetGateDelay.RpgProvider = new ConstantStepProvider(0.1E-6);
            m_offsetGateDelay.StepProvider = new ConstantStepProvider(1.0E-6);
            m_offsetGateDelay.RpgTicksPerRevolution = 48;
            SetScpiCommand(m_offsetGateDelay, "[:SENSe]:ACPower:GDELay:OFFSet");
        }

        private void ConfigureComponent(IDataDictionary data)
        {
            // The data dictionary must hold a Hashtable under "PlatformDatabase" with a double
            // array under "RbwSetTenPercent", or these casts throw.
            Hashtable platformDB = (Hashtable)data["PlatformDatabase"];
            double[] explicitSeq = (double[])platformDB["RbwSetTenPercent"];
            ExplicitSequence eSeq = new ExplicitSequence(explicitSeq);
            ExplicitSequenceProvider eProvider = new ExplicitSequenceProvider(eSeq);
            // set the proper explicit sequence for this param
            m_resBwHW.EntryQuantizer = eProvider;
            // This key replaces the placeholder key "m_resBwHw" set during initialization.
            m_resBwHW.Key = "AcpResolutionBandwidthHW";
            m_resBwHW.StepProvider = new RbwStepProvider(data);
            m_vbwRbwRatio.Key = "AcpVbwRbwRatio";
            m_vbwRbwRatio.SaveRecallType = SaveRecallType.Factory;
            m_vbwRbwRatioAuto.Key = "AcpVbwRbwRatioAuto";
            m_vbwRbwRatioAuto.SaveRecallType = SaveRecallType.Factory;

            //Initialize filter BW 
            m_filterBw = new EnumParameter<FilterBW>(false);
            m_filterBw.CustomerVisible = true;
            m_filterBw.DefaultValue = FilterBW.Minus3dB;
            m_filterBw.DisabledErrorMessage = "";
            m_filterBw.FormatProvider = null;
            m_filterBw.Members.Add(new EnumMemberInfo(FilterBW.Minus3dB, "-3dB", "DB3", 1, true, true));
            m_filterBw.Members.Add(new EnumMemberInfo(FilterBW.Minus6dB, "-6dB", "DB6", 2, true, true));
            m_filterBw.Key = "AcpFilterBandwidth";
            // The filter type is saved in state files as well as factory state, while the other
            // parameters here are factory only.
            m_filterBw.SaveRecallType = SaveRecallType.StateFile | SaveRecallType.Factory;            
            m_filterBw.Value = FilterBW.Minus3dB;
            m_filterBw.WrapAround = true;
            SetScpiCommand(m_filterBw, "[:SENSe]:ACPower:BANDwidth:TYPE");
            // The alias accepts the BWIDth spelling as the same command.
            SetScpiCommandAlias(m_filterBw, "[:SENSe]:ACPower:BWIDth:TYPE");
        }
    }
}
