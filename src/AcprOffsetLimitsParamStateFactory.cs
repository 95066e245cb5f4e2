/*
 * Builds and wires the ACP offset parameters in a single constructor pass. InitializeComponent
 * creates the plain per-band arrays with six elements each. ConfigureComponent then renames them,
 * creates the enum and list arrays, and calls ConfigureOffsetElement once per offset A to F to
 * give each element its range, format and knob providers. ConfigureDataObjectsSAMS runs after that
 * and overrides the defaults and values of most value arrays, so its numbers are the start state.
 * The nine Set*List methods then fill the two-slot lists from the arrays, and only after that does
 * JoinList attach the change handlers that keep lists and arrays in step.
 */
using System;
using System.Collections;

using Keysight.SA.Data;
using Keysight.Ccl.Api.UI;

using Agilent.SA.Application;
using Agilent.SA.Data;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Physics;
using Agilent.SA.Types;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Measurements;


namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Builds the parameters for six ACP offsets twice, once as the BS set and once as the MS set.
    /// Each setting the class exposes over SCPI goes through a two-slot list parameter, with slot 0
    /// holding BS and slot 1 holding MS. All setup happens in the constructor. A list receives
    /// values from SCPI and from the private Set*List methods, which JoinList runs on every
    /// change of a per-band element.
    /// </summary>
    public class AcprOffsetLimitsParamStateFactory : StateFactoryBase
    {
        /// <summary>
        /// Offsets per band. It is the Size of every per-offset array, and it bounds both the copy
        /// loop and the length check in JoinList. The Set*List methods and ConfigureDataObjectsSAMS
        /// do not read it: they build new bool[6] and similar arrays and index 0 to 5 directly.
        /// Changing this value therefore also means changing those literals, or the lists built
        /// there would no longer match the array Size.
        /// </summary>
        internal const int c_NumberOfOffsets = 6;
        /// <summary>
        /// Chooses one offset by the Offset enum. It is set up in ConfigureComponent with Channel_A
        /// as both default and value. It is the only parameter here marked Recallable rather than
        /// SweepRecallOnly or FactoryColdStart.
        /// </summary>
        private IEnumParameter m_selectedOffset;
        /// <summary>
        /// Offset frequencies in Hz for the BS band, one element per offset. ConfigureOffsetElement
        /// gives each element a 0 to 500 MHz range with Fixed(0) accuracy. ConfigureDataObjectsSAMS
        /// then sets 20, 40 and 60 kHz on the first three elements and 0 Hz on the rest. No list or
        /// JoinList covers these arrays, and InitializeComponent set their own SCPI command and
        /// query to null.
        /// </summary>
        private IFrequencyParameterArray m_offsetFrequencyArrayBS;
        /// <summary>
        /// MS counterpart of the offset frequency array, with the same range and the same
        /// 20/40/60/0/0/0 kHz start values.
        /// </summary>
        private IFrequencyParameterArray m_offsetFrequencyArrayMS;
        /// <summary>
        /// Two-slot list behind the LIST:STATe header. JoinList ties slot 0 to
        /// m_offsetFrequencyStateArrayBS and slot 1 to m_offsetFrequencyStateArrayMS, and
        /// SetOffsetFrequencyStateList refills both slots from those arrays.
        /// </summary>
        private IListParameterArray m_offsetFrequencyStateListArray;
        /// <summary>
        /// On/off per BS offset. Every element starts false in ConfigureOffsetElement. Element 0 is
        /// then turned on twice, once in ConfigureComponent right after the six
        /// ConfigureOffsetElement calls and again in ConfigureDataObjectsSAMS, so only the first
        /// offset starts enabled.
        /// </summary>
        private IBooleanParameterArray m_offsetFrequencyStateArrayBS;
        private IBooleanParameterArray m_offsetFrequencyStateArrayMS;
        /// <summary>
        /// Integration bandwidth per BS offset, 10 Hz to 1 GHz. Its array default is 14000, while
        /// the MS array's default is 0. ConfigureDataObjectsSAMS later sets 14 kHz on every element
        /// of both bands.
        /// </summary>
        private IFrequencyParameterArray m_offsetIntegrationBandWidthArrayBS;
        private IFrequencyParameterArray m_offsetIntegrationBandWidthArrayMS;
        /// <summary>
        /// RBW the user enters for each BS offset. Each element gets its own OffsetRbwRpgProvider
        /// and OffsetRbwStepProvider, built with RadioDevice.BbSa and the offset. Its entry
        /// quantizer is the single sequence built from the RbwSetTenPercent table for that offset.
        /// </summary>
        private IFrequencyParameterArray m_offsetResBwArrayBS_UI;
        /// <summary>
        /// MS RBW entry array. Its settings match the BS one, except that its knob and step
        /// providers are built with RadioDevice.MmSa.
        /// </summary>
        private IFrequencyParameterArray m_offsetResBwArrayMS_UI;
        /// <summary>
        /// Second RBW array per band. It has the same 1 Hz to 8 MHz range and quantizer as the UI
        /// array, but no knob or step provider and an empty display name. ConfigureComponent sets
        /// its array-level save/recall type to FactoryColdStart. No code in this class copies
        /// values between it and the UI array.
        /// </summary>
        private IFrequencyParameterArray m_offsetResBwArrayBS_HW;
        private IFrequencyParameterArray m_offsetResBwArrayMS_HW;
        /// <summary>
        /// List for the RBW auto state, reachable under both the BANDwidth and the BWIDth spelling
        /// of the header. SetOffsetInfoBwModeList fills it from the two RBW mode arrays.
        /// </summary>
        private IListParameterArray m_offsetResBwModeListArray;
        /// <summary>
        /// RBW auto state per BS offset, true at start. Its element keys use the prefix
        /// m_offsetInfoBwModeBS_, and ConfigureComponent replaces the array key.
        /// </summary>
        private IBooleanParameterArray m_offsetResBwModeArrayBS;
        private IBooleanParameterArray m_offsetResBwModeArrayMS;
        /// <summary>
        /// Video bandwidth per BS offset, 1 Hz to 50 MHz, quantized by the sequence built from the
        /// VbwSetRpgTenPercent table. ConfigureDataObjectsSAMS sets 22 kHz on every element. Like
        /// the frequencies, it has no list.
        /// </summary>
        private IFrequencyParameterArray m_offsetVideoBwArrayBS;
        private IFrequencyParameterArray m_offsetVideoBwArrayMS;
        /// <summary>
        /// List for the VBW auto state, with a BANDwidth header and a BWIDth alias, joined to the
        /// two VBW state arrays.
        /// </summary>
        private IListParameterArray m_offsetVideoBwStateListArray;
        private IBooleanParameterArray m_offsetVideoBwStateArrayBS;
        private IBooleanParameterArray m_offsetVideoBwStateArrayMS;
        /// <summary>
        /// List for the filter shape. The per-band enum arrays it binds to are created only in
        /// ConfigureComponent, so until then m_offsetFilterTypeArrayBS and
        /// m_offsetFilterTypeArrayMS are null.
        /// </summary>
        private IListParameterArray m_offsetFilterTypeListArray;
        /// <summary>
        /// Filter type per BS offset, Gaussian at start. ConfigureDataObjectsSAMS does not touch
        /// it, so the value from ConfigureOffsetElement stands.
        /// </summary>
        private IEnumParameterArray m_offsetFilterTypeArrayBS;
        private IEnumParameterArray m_offsetFilterTypeArrayMS;
        /// <summary>
        /// List for the filter bandwidth type under the BANDwidth:TYPE and BWIDth:TYPE headers. It
        /// is joined to FilterBW arrays that start at Minus3dB.
        /// </summary>
        private IListParameterArray m_offsetFilterBwListArray;
        private IEnumParameterArray m_offsetFilterBwArrayBS;
        private IEnumParameterArray m_offsetFilterBwArrayMS;
        /// <summary>
        /// List behind the LIST:FILTer[:RRC][:STATe] header. It binds to the boolean method arrays,
        /// not to the OffsetMethod UI arrays.
        /// </summary>
        private IListParameterArray m_offsetMethodListArray;
        /// <summary>
        /// Boolean per-offset filter state for BS, false at start for all six offsets. The method
        /// list writes into and reads from this array.
        /// </summary>
        private IBooleanParameterArray m_offsetMethodArrayBS;
        private IBooleanParameterArray m_offsetMethodArrayMS;             
        /// <summary>
        /// OffsetMethod choice per BS offset, IBW at start. No list or JoinList covers it, and
        /// ConfigureDataObjectsSAMS leaves it alone. No code in this class relates it to the
        /// boolean method array.
        /// </summary>
        private IEnumParameterArray m_offsetMethodArrayBS_UI;
        private IEnumParameterArray m_offsetMethodArrayMS_UI;             

        /// <summary>
        /// Filter alpha list, typed as SAListParameterArray&lt;double&gt; rather than
        /// ListParameterArray, so SetOffsetFilterAlphaList fills it with SAListValue&lt;double&gt;.
        /// Unlike the other eight lists, ConfigureComponent gives it no ElementType.
        /// </summary>
        private SAListParameterArray<double> m_offsetFilterAlphaListArray;
        /// <summary>
        /// Filter alpha per BS offset: 0.01 to 1.0, two-decimal format, and 0.22 as both default
        /// and start value.
        /// </summary>
        private IDoubleParameterArray m_offsetFilterAlphaArrayBS;
        private IDoubleParameterArray m_offsetFilterAlphaArrayMS;
        /// <summary>
        /// List for the side selection under LIST:SIDE, joined to enum arrays that start at
        /// OffsetSideSelection.Both.
        /// </summary>
        private IListParameterArray m_offsetSideListArray;
        private IEnumParameterArray m_offsetSideArrayBS;
        private IEnumParameterArray m_offsetSideArrayMS;
        /// <summary>
        /// Absolute limit per BS offset in dBm, range -200 to 50. ConfigureOffsetElement sets the
        /// default to 50, and ConfigureDataObjectsSAMS then sets default and value to 0. No list
        /// covers it.
        /// </summary>
        private IAmplitudeParameterArray m_offsetAbsLimitArrayBS;
        private IAmplitudeParameterArray m_offsetAbsLimitArrayMS;
        /// <summary>
        /// List for the fail condition, reachable under the ACPower header and under an alias in
        /// the MCPower subsystem.
        /// </summary>
        private IListParameterArray m_offsetFailConditionListArray;
        /// <summary>
        /// Fail condition per BS offset. It starts at Relative, both as the EasyCreate default and
        /// on each element.
        /// </summary>
        private IEnumParameterArray m_offsetFailConditionArrayBS;
        private IEnumParameterArray m_offsetFailConditionArrayMS;

        /// <summary>
        /// Limit relative to the carrier per BS offset, -150 to 50, with step sizes of 1 and 5.
        /// ConfigureDataObjectsSAMS sets -45 and -60 on the first two offsets and 0 on the others.
        /// </summary>
        private IRelativeAmplitudeParameterArray m_offsetCarRelLimArrayBS;
        private IRelativeAmplitudeParameterArray m_offsetCarRelLimArrayMS;
        /// <summary>
        /// Relative PSD limit per BS offset, with the same range and steps as the carrier-relative
        /// limit. Start values are -28.87 and -43.87 on the first two offsets and 0 on the rest.
        /// </summary>
        private IRelativeAmplitudeParameterArray m_offsetPsdRelLimArrayBS;
        private IRelativeAmplitudeParameterArray m_offsetPsdRelLimArrayMS;

        //NR Specific parameters
        private IEnumParameterArray m_offsetFreqDefineArray;
        /// <summary>
        /// Positive-side relative limit per BS offset, -150 to 50, starting at -45, -60, then 0.
        /// Unlike the carrier and PSD limits, its elements get no DisplayName.
        /// </summary>
        private IRelativeAmplitudeParameterArray m_positiveOffsetLimArrayBS;
        private IRelativeAmplitudeParameterArray m_positiveOffsetLimArrayMS;
        /// <summary>
        /// Negative-side counterpart, with the same range, steps and start values as the
        /// positive-side arrays.
        /// </summary>
        private IRelativeAmplitudeParameterArray m_negativeOffsetLimArrayBS;
        private IRelativeAmplitudeParameterArray m_negativeOffsetLimArrayMS;


        #region Constructor

        /// <summary>
        /// The base constructor receives the factory name. The two setup calls must stay in this
        /// order, because ConfigureComponent reads and indexes the arrays that InitializeComponent
        /// creates and sizes.
        /// </summary>
        public AcprOffsetLimitsParamStateFactory(IDataDictionary data)
            : base("AcprOffsetLimitsParamStateFactory")
        {
            // Creates the frequency, boolean, double, amplitude and relative-amplitude arrays and
            // sets their Size to six. The enum and list arrays are not made here.
            InitializeComponent();
            // data must hold a Hashtable under "PlatformDatabase" whose "RbwSetTenPercent" and
            // "VbwSetRpgTenPercent" entries are double arrays. ConfigureOffsetElement casts these
            // directly, so a wrong type throws InvalidCastException during construction. The same
            // dictionary is also passed to the RBW and VBW providers and to StepFactory.Param.
            ConfigureComponent(data);
        }

        #endregion

        #region Initialize Component

        /// <summary>
        /// Creates the per-offset arrays that have plain constructors and gives each the same base
        /// setup: SCPI command and query set to null through _scpiExtender, customer visible, an
        /// empty disabled message, a default, a key, SweepRecallOnly, and Size six.
        /// ConfigureComponent later overwrites most of these keys; for instance,
        /// m_offsetFrequencyArrayBS becomes AcpOffsetFrequencyArray_BS. It also turns both HW RBW
        /// arrays to FactoryColdStart. Array-level defaults here are 0 or false, except the BS
        /// integration bandwidth at 14000.
        /// </summary>
        private void InitializeComponent()
        {
            m_offsetFrequencyArrayBS = new FrequencyParameterArray();
            m_offsetFrequencyArrayMS = new FrequencyParameterArray();

            m_offsetFrequencyStateArrayBS = new BooleanParameterArray();
            m_offsetFrequencyStateArrayMS = new BooleanParameterArray();

            m_offsetIntegrationBandWidthArrayBS = new FrequencyParameterArray();
            m_offsetIntegrationBandWidthArrayMS = new FrequencyParameterArray();

            m_offsetResBwArrayBS_UI = new FrequencyParameterArray();
            m_offsetResBwArrayMS_UI = new FrequencyParameterArray();
            m_offsetResBwArrayBS_HW = new FrequencyParameterArray();
            m_offsetResBwArrayMS_HW = new FrequencyParameterArray();

            m_offsetResBwModeArrayBS = new BooleanParameterArray();
            m_offsetResBwModeArrayMS = new BooleanParameterArray();

            m_offsetVideoBwArrayBS = new FrequencyParameterArray();
            m_offsetVideoBwArrayMS = new FrequencyParameterArray();

            m_offsetVideoBwStateArrayBS = new BooleanParameterArray();
            m_offsetVideoBwStateArrayMS = new BooleanParameterArray();

            m_offsetMethodArrayBS = new BooleanParameterArray();
            m_offsetMethodArrayMS = new BooleanParameterArray();

            m_offsetFilterAlphaArrayBS = new DoubleParameterArray();
            m_offsetFilterAlphaArrayMS = new DoubleParameterArray();

            m_offsetAbsLimitArrayBS = new AmplitudeParameterArray();
            m_offsetAbsLimitArrayMS = new AmplitudeParameterArray();

            m_offsetCarRelLimArrayBS = new RelativeAmplitudeParameterArray();
            m_offsetCarRelLimArrayMS = new RelativeAmplitudeParameterArray();

            m_offsetPsdRelLimArrayBS = new RelativeAmplitudeParameterArray();
            m_offsetPsdRelLimArrayMS = new RelativeAmplitudeParameterArray();

            //NR Specific parameters
            m_positiveOffsetLimArrayBS = new RelativeAmplitudeParameterArray();
            m_positiveOffsetLimArrayMS = new RelativeAmplitudeParameterArray();

            m_negativeOffsetLimArrayBS = new RelativeAmplitudeParameterArray();
            m_negativeOffsetLimArrayMS = new RelativeAmplitudeParameterArray();

            //
            // m_offsetFrequencyArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetFrequencyArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetFrequencyArrayBS, null);
            m_offsetFrequencyArrayBS.CustomerVisible = true;
            m_offsetFrequencyArrayBS.DefaultValue = 0;
            m_offsetFrequencyArrayBS.DisabledErrorMessage = "";
            m_offsetFrequencyArrayBS.Key = "m_offsetFrequencyArrayBS";
            m_offsetFrequencyArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFrequencyArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetFrequencyArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetFrequencyArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetFrequencyArrayMS, null);
            m_offsetFrequencyArrayMS.CustomerVisible = true;
            m_offsetFrequencyArrayMS.DefaultValue = 0;
            m_offsetFrequencyArrayMS.DisabledErrorMessage = "";
            m_offsetFrequencyArrayMS.Key = "m_offsetFrequencyArrayMS";
            m_offsetFrequencyArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFrequencyArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetFrequencyStateArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetFrequencyStateArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetFrequencyStateArrayBS, null);
            m_offsetFrequencyStateArrayBS.CustomerVisible = true;
            m_offsetFrequencyStateArrayBS.DefaultValue = false;
            m_offsetFrequencyStateArrayBS.DisabledErrorMessage = "";
            m_offsetFrequencyStateArrayBS.Key = "m_offsetFrequencyStateArrayBS";
            m_offsetFrequencyStateArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFrequencyStateArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetFrequencyStateArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetFrequencyStateArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetFrequencyStateArrayMS, null);
            m_offsetFrequencyStateArrayMS.CustomerVisible = true;
            m_offsetFrequencyStateArrayMS.DefaultValue = false;
            m_offsetFrequencyStateArrayMS.DisabledErrorMessage = "";
            m_offsetFrequencyStateArrayMS.Key = "m_offsetFrequencyStateArrayMS";
            m_offsetFrequencyStateArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFrequencyStateArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetIntegrationBandWidthArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetIntegrationBandWidthArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetIntegrationBandWidthArrayBS, null);
            m_offsetIntegrationBandWidthArrayBS.CustomerVisible = true;
            m_offsetIntegrationBandWidthArrayBS.DefaultValue = 14000;
            m_offsetIntegrationBandWidthArrayBS.DisabledErrorMessage = "";
            m_offsetIntegrationBandWidthArrayBS.Key = "m_offsetIntegrationBandWidthArrayBS";
            m_offsetIntegrationBandWidthArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetIntegrationBandWidthArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetIntegrationBandWidthArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetIntegrationBandWidthArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetIntegrationBandWidthArrayMS, null);
            m_offsetIntegrationBandWidthArrayMS.CustomerVisible = true;
            m_offsetIntegrationBandWidthArrayMS.DefaultValue = 0;
            m_offsetIntegrationBandWidthArrayMS.DisabledErrorMessage = "";
            m_offsetIntegrationBandWidthArrayMS.Key = "m_offsetIntegrationBandWidthArrayMS";
            m_offsetIntegrationBandWidthArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetIntegrationBandWidthArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetResBwArrayBS_UI
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetResBwArrayBS_UI, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetResBwArrayBS_UI, null);
            m_offsetResBwArrayBS_UI.CustomerVisible = true;
            m_offsetResBwArrayBS_UI.DefaultValue = 0;
            m_offsetResBwArrayBS_UI.DisabledErrorMessage = "";
            m_offsetResBwArrayBS_UI.Key = "m_offsetResBwArrayBS_UI";
            m_offsetResBwArrayBS_UI.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetResBwArrayBS_UI.Size = c_NumberOfOffsets;
            //
            // m_offsetResBwArrayMS_UI
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetResBwArrayMS_UI, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetResBwArrayMS_UI, null);
            m_offsetResBwArrayMS_UI.CustomerVisible = true;
            m_offsetResBwArrayMS_UI.DefaultValue = 0;
            m_offsetResBwArrayMS_UI.DisabledErrorMessage = "";
            m_offsetResBwArrayMS_UI.Key = "m_offsetResBwArrayMS_UI";
            m_offsetResBwArrayMS_UI.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetResBwArrayMS_UI.Size = c_NumberOfOffsets;
            //
            // m_offsetResBwArrayBS_HW
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetResBwArrayBS_HW, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetResBwArrayBS_HW, null);
            m_offsetResBwArrayBS_HW.CustomerVisible = true;
            m_offsetResBwArrayBS_HW.DefaultValue = 0;
            m_offsetResBwArrayBS_HW.DisabledErrorMessage = "";
            m_offsetResBwArrayBS_HW.Key = "m_offsetResBwArrayBS_HW";
            m_offsetResBwArrayBS_HW.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetResBwArrayBS_HW.Size = c_NumberOfOffsets;
            //
            // m_offsetResBwArrayMS_HW
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetResBwArrayMS_HW, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetResBwArrayMS_HW, null);
            m_offsetResBwArrayMS_HW.CustomerVisible = true;
            m_offsetResBwArrayMS_HW.DefaultValue = 0;
            m_offsetResBwArrayMS_HW.DisabledErrorMessage = "";
            m_offsetResBwArrayMS_HW.Key = "m_offsetResBwArrayMS_HW";
            m_offsetResBwArrayMS_HW.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetResBwArrayMS_HW.Size = c_NumberOfOffsets;
            //
            // m_offsetResBwModeArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetResBwModeArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetResBwModeArrayBS, null);
            m_offsetResBwModeArrayBS.CustomerVisible = true;
            m_offsetResBwModeArrayBS.DefaultValue = false;
            m_offsetResBwModeArrayBS.DisabledErrorMessage = "";
            m_offsetResBwModeArrayBS.Key = "m_offsetInfoBwModeArrayBS";
            m_offsetResBwModeArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetResBwModeArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetResBwModeArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetResBwModeArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetResBwModeArrayMS, null);
            m_offsetResBwModeArrayMS.CustomerVisible = true;
            m_offsetResBwModeArrayMS.DefaultValue = false;
            m_offsetResBwModeArrayMS.DisabledErrorMessage = "";
            m_offsetResBwModeArrayMS.Key = "m_offsetInfoBwModeArrayMS";
            m_offsetResBwModeArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetResBwModeArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetVideoBwArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetVideoBwArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetVideoBwArrayBS, null);
            m_offsetVideoBwArrayBS.CustomerVisible = true;
            m_offsetVideoBwArrayBS.DefaultValue = 0;
            m_offsetVideoBwArrayBS.DisabledErrorMessage = "";
            m_offsetVideoBwArrayBS.Key = "m_offsetVideoBwArrayBS";
            m_offsetVideoBwArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetVideoBwArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetVideoBwArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetVideoBwArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetVideoBwArrayMS, null);
            m_offsetVideoBwArrayMS.CustomerVisible = true;
            m_offsetVideoBwArrayMS.DefaultValue = 0;
            m_offsetVideoBwArrayMS.DisabledErrorMessage = "";
            m_offsetVideoBwArrayMS.Key = "m_offsetVideoBwArrayMS";
            m_offsetVideoBwArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetVideoBwArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetVideoBwStateArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetVideoBwStateArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetVideoBwStateArrayBS, null);
            m_offsetVideoBwStateArrayBS.CustomerVisible = true;
            m_offsetVideoBwStateArrayBS.DefaultValue = false;
            m_offsetVideoBwStateArrayBS.DisabledErrorMessage = "";
            m_offsetVideoBwStateArrayBS.Key = "m_offsetVideoBwStateArrayBS";
            m_offsetVideoBwStateArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetVideoBwStateArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetVideoBwStateArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetVideoBwStateArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetVideoBwStateArrayMS, null);
            m_offsetVideoBwStateArrayMS.CustomerVisible = true;
            m_offsetVideoBwStateArrayMS.DefaultValue = false;
            m_offsetVideoBwStateArrayMS.DisabledErrorMessage = "";
            m_offsetVideoBwStateArrayMS.Key = "m_offsetVideoBwStateArrayMS";
            m_offsetVideoBwStateArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetVideoBwStateArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetMethodArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetMethodArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetMethodArrayBS, null);
            m_offsetMethodArrayBS.CustomerVisible = true;
            m_offsetMethodArrayBS.DefaultValue = false;
            m_offsetMethodArrayBS.DisabledErrorMessage = "";
            m_offsetMethodArrayBS.Key = "m_offsetMethodArrayBS";
            m_offsetMethodArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetMethodArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetMethodArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetMethodArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetMethodArrayMS, null);
            m_offsetMethodArrayMS.CustomerVisible = true;
            m_offsetMethodArrayMS.DefaultValue = false;
            m_offsetMethodArrayMS.DisabledErrorMessage = "";
            m_offsetMethodArrayMS.Key = "m_offsetMethodArrayMS";
            m_offsetMethodArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetMethodArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetFilterAlphaArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetFilterAlphaArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetFilterAlphaArrayBS, null);
            m_offsetFilterAlphaArrayBS.CustomerVisible = true;
            m_offsetFilterAlphaArrayBS.DefaultValue = 0;
            m_offsetFilterAlphaArrayBS.DisabledErrorMessage = "";
            m_offsetFilterAlphaArrayBS.Key = "m_offsetFilterAlphaArrayBS";
            m_offsetFilterAlphaArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFilterAlphaArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetFilterAlphaArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetFilterAlphaArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetFilterAlphaArrayMS, null);
            m_offsetFilterAlphaArrayMS.CustomerVisible = true;
            m_offsetFilterAlphaArrayMS.DefaultValue = 0;
            m_offsetFilterAlphaArrayMS.DisabledErrorMessage = "";
            m_offsetFilterAlphaArrayMS.Key = "m_offsetFilterAlphaArrayMS";
            m_offsetFilterAlphaArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFilterAlphaArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetAbsLimitArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetAbsLimitArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetAbsLimitArrayBS, null);
            m_offsetAbsLimitArrayBS.CustomerVisible = true;
            m_offsetAbsLimitArrayBS.DefaultValue = 0;
            m_offsetAbsLimitArrayBS.DisabledErrorMessage = "";
            m_offsetAbsLimitArrayBS.Key = "m_offsetAbsLimitArrayBS";
            m_offsetAbsLimitArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetAbsLimitArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetAbsLimitArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetAbsLimitArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetAbsLimitArrayMS, null);
            m_offsetAbsLimitArrayMS.CustomerVisible = true;
            m_offsetAbsLimitArrayMS.DefaultValue = 0;
            m_offsetAbsLimitArrayMS.DisabledErrorMessage = "";
            m_offsetAbsLimitArrayMS.Key = "m_offsetAbsLimitArrayMS";
            m_offsetAbsLimitArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetAbsLimitArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetCarRelLimArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetCarRelLimArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetCarRelLimArrayBS, null);
            m_offsetCarRelLimArrayBS.CustomerVisible = true;
            m_offsetCarRelLimArrayBS.DefaultValue = 0;
            m_offsetCarRelLimArrayBS.DisabledErrorMessage = "";
            m_offsetCarRelLimArrayBS.Key = "m_offsetCarRelLimArrayBS";
            m_offsetCarRelLimArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetCarRelLimArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetCarRelLimArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetCarRelLimArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetCarRelLimArrayMS, null);
            m_offsetCarRelLimArrayMS.CustomerVisible = true;
            m_offsetCarRelLimArrayMS.DefaultValue = 0;
            m_offsetCarRelLimArrayMS.DisabledErrorMessage = "";
            m_offsetCarRelLimArrayMS.Key = "m_offsetCarRelLimArrayMS";
            m_offsetCarRelLimArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetCarRelLimArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetPsdRelLimArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetPsdRelLimArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetPsdRelLimArrayBS, null);
            m_offsetPsdRelLimArrayBS.CustomerVisible = true;
            m_offsetPsdRelLimArrayBS.DefaultValue = 0;
            m_offsetPsdRelLimArrayBS.DisabledErrorMessage = "";
            m_offsetPsdRelLimArrayBS.Key = "m_offsetPsdRelLimArrayBS";
            m_offsetPsdRelLimArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetPsdRelLimArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetPsdRelLimArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_offsetPsdRelLimArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_offsetPsdRelLimArrayMS, null);
            m_offsetPsdRelLimArrayMS.CustomerVisible = true;
            m_offsetPsdRelLimArrayMS.DefaultValue = 0;
            m_offsetPsdRelLimArrayMS.DisabledErrorMessage = "";
            m_offsetPsdRelLimArrayMS.Key = "m_offsetPsdRelLimArrayMS";
            m_offsetPsdRelLimArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetPsdRelLimArrayMS.Size = c_NumberOfOffsets;

            //------------  NR Specific Parameters-------------------//

            //
            // m_offsetPosLimArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_positiveOffsetLimArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_positiveOffsetLimArrayBS, null);
            m_positiveOffsetLimArrayBS.CustomerVisible = true;
            m_positiveOffsetLimArrayBS.DefaultValue = 0;
            m_positiveOffsetLimArrayBS.DisabledErrorMessage = "";
            m_positiveOffsetLimArrayBS.Key = "m_offsetPosLimArrayBS";
            m_positiveOffsetLimArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_positiveOffsetLimArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetPosLimArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_positiveOffsetLimArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_positiveOffsetLimArrayMS, null);
            m_positiveOffsetLimArrayMS.CustomerVisible = true;
            m_positiveOffsetLimArrayMS.DefaultValue = 0;
            m_positiveOffsetLimArrayMS.DisabledErrorMessage = "";
            m_positiveOffsetLimArrayMS.Key = "m_offsetPosLimArrayMS";
            m_positiveOffsetLimArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_positiveOffsetLimArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetNegLimArrayBS
            //
            this._scpiExtender.SetArrayScpiCommand(m_negativeOffsetLimArrayBS, null);
            _scpiExtender.SetArrayScpiQuery(m_negativeOffsetLimArrayBS, null);
            m_negativeOffsetLimArrayBS.CustomerVisible = true;
            m_negativeOffsetLimArrayBS.DefaultValue = 0;
            m_negativeOffsetLimArrayBS.DisabledErrorMessage = "";
            m_negativeOffsetLimArrayBS.Key = "m_offsetNegLimArrayBS";
            m_negativeOffsetLimArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_negativeOffsetLimArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetNegLimArrayMS
            //
            this._scpiExtender.SetArrayScpiCommand(m_negativeOffsetLimArrayMS, null);
            _scpiExtender.SetArrayScpiQuery(m_negativeOffsetLimArrayMS, null);
            m_negativeOffsetLimArrayMS.CustomerVisible = true;
            m_negativeOffsetLimArrayMS.DefaultValue = 0;
            m_negativeOffsetLimArrayMS.DisabledErrorMessage = "";
            m_negativeOffsetLimArrayMS.Key = "m_offsetNegLimArrayMS";
            m_negativeOffsetLimArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_negativeOffsetLimArrayMS.Size = c_NumberOfOffsets;
        }

        #endregion

        #region Configure Component

        /// <summary>
        /// Runs after InitializeComponent and finishes setup in a fixed order: the selected-offset
        /// parameter, final keys and save/recall types, the enum arrays, the two-slot lists with
        /// their SCPI headers, list ElementTypes, per-offset setup for A to F, the start values
        /// from ConfigureDataObjectsSAMS, the first fill of every list, and last the JoinList
        /// hooks. Moving the JoinList calls ahead of the first Set*List calls would let those
        /// initial list writes flow back into the arrays through the new handlers.
        /// </summary>
        private void ConfigureComponent(IDataDictionary data)
        {
            // Created here rather than in InitializeComponent and fully set up in the lines below.
            // FormatProvider stays null.
            m_selectedOffset = new EnumParameter<Offset>();
            m_selectedOffset.CustomerVisible = true;
            m_selectedOffset.DefaultValue = Offset.Channel_A;
            m_selectedOffset.DisabledErrorMessage = "";
            m_selectedOffset.FormatProvider = null;
            m_selectedOffset.Key = "AcpSelectedOffset";
            m_selectedOffset.SaveRecallType = SaveRecallType.Recallable;
            // Value is set to the same Channel_A as DefaultValue, so the parameter starts on the
            // first offset.
            m_selectedOffset.Value = Offset.Channel_A;
            m_selectedOffset.WrapAround = true;

            //
            // m_offsetFrequencyArrayBS
            //
            m_offsetFrequencyArrayBS.Key = "AcpOffsetFrequencyArray_BS";
            // Assigned again with the value InitializeComponent already gave. The same pattern
            // repeats for most per-band arrays below, while the Key lines just above each replace
            // the earlier key.
            m_offsetFrequencyArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetFrequencyArrayMS
            //
            m_offsetFrequencyArrayMS.Key = "AcpOffsetFrequencyArray_MS";
            m_offsetFrequencyArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetFrequencyStateListArray
            //
            this.m_offsetFrequencyStateListArray = new ListParameterArray();
            this.m_offsetFrequencyStateListArray.CustomerVisible = true;
            // Lists start with a null default. Their first real value comes from the Set*List
            // calls near the end of this method.
            this.m_offsetFrequencyStateListArray.DefaultValue = null;
            this.m_offsetFrequencyStateListArray.DisabledErrorMessage = "";
            this.m_offsetFrequencyStateListArray.Key = "AcpOffsetFrequencyStateListArray";
            // The list is FactoryColdStart while the per-band arrays behind it are
            // SweepRecallOnly. Its values come from SCPI and from SetOffsetFrequencyStateList.
            this.m_offsetFrequencyStateListArray.SaveRecallType = SaveRecallType.FactoryColdStart;
            // Two slots, 0 for BS and 1 for MS. Size must be set before
            // m_offsetFrequencyStateListArray[0] and [1] are accessed, both for ElementType and in
            // JoinList.
            this.m_offsetFrequencyStateListArray.Size = 2;
            // Binds this header to the list, not to the per-band arrays, whose own SCPI command
            // and query were set to null in InitializeComponent.
            this.SetScpiCommand(this.m_offsetFrequencyStateListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:STATe", false);
            //
            // m_offsetFrequencyStateArrayBS
            //
            m_offsetFrequencyStateArrayBS.Key = "AcpOffsetFrequencyStateArrayBS";
            m_offsetFrequencyStateArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetFrequencyStateArrayMS
            //
            m_offsetFrequencyStateArrayMS.Key = "AcpOffsetFrequencyStateArrayMS";
            m_offsetFrequencyStateArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetIntegrationBandWidthArrayBS
            //
            m_offsetIntegrationBandWidthArrayBS.Key = "AcpOffsetIntegrationBandwidthArray_BS";
            m_offsetIntegrationBandWidthArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetIntegrationBandWidthArrayMS
            //
            m_offsetIntegrationBandWidthArrayMS.Key = "AcpOffsetIntegrationBandwidthArray_MS";
            m_offsetIntegrationBandWidthArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetResBwArrayBS_UI
            //
            m_offsetResBwArrayBS_UI.Key = "AcpOffsetResolutionBandwidthArrayUI_BS";
            m_offsetResBwArrayBS_UI.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetResBwArrayMS_UI
            //
            m_offsetResBwArrayMS_UI.Key = "AcpOffsetResolutionBandwidthArrayUI_MS";
            m_offsetResBwArrayMS_UI.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetResBwArrayBS_HW
            //
            m_offsetResBwArrayBS_HW.Key = "AcpOffsetResolutionBandwidthArrayHW_BS";
            // The HW RBW arrays are the only per-offset value arrays switched to FactoryColdStart
            // here. The UI RBW arrays above stay SweepRecallOnly.
            m_offsetResBwArrayBS_HW.SaveRecallType = SaveRecallType.FactoryColdStart;
            //
            // m_offsetResBwArrayMS_HW
            //
            m_offsetResBwArrayMS_HW.Key = "AcpOffsetResolutionBandwidthArrayHW_MS";
            m_offsetResBwArrayMS_HW.SaveRecallType = SaveRecallType.FactoryColdStart;
            //
            // m_offsetResBwModeListArray
            //
            this.m_offsetResBwModeListArray = new ListParameterArray();            
            this.m_offsetResBwModeListArray.CustomerVisible = true;
            this.m_offsetResBwModeListArray.DefaultValue = null;
            this.m_offsetResBwModeListArray.DisabledErrorMessage = "";
            this.m_offsetResBwModeListArray.Key = "AcpOffsetResolutionBandwidthModeListArray";
            this.m_offsetResBwModeListArray.SaveRecallType = SaveRecallType.FactoryColdStart;
            this.m_offsetResBwModeListArray.Size = 2;
            // The primary header uses BANDwidth, and the alias call that follows registers the
            // BWIDth spelling for the same list.
            this.SetScpiCommand(this.m_offsetResBwModeListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:BANDwidth:RESolution:AUTO", false);
            this.SetScpiCommandAlias(this.m_offsetResBwModeListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:BWIDth:RESolution:AUTO", false);
            //
            // m_offsetResBwModeArrayBS
            //
            m_offsetResBwModeArrayBS.Key = "AcpOffsetResolutionBandwidthModeArrayBS";
            m_offsetResBwModeArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetResBwModeArrayMS
            //
            m_offsetResBwModeArrayMS.Key = "AcpOffsetResolutionBandwidthModeArrayMS";
            m_offsetResBwModeArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetVideoBwArrayBS
            //
            m_offsetVideoBwArrayBS.Key = "AcpOffsetVideoBandwidthArray_BS";
            m_offsetVideoBwArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetVideoBwArrayMS
            //
            m_offsetVideoBwArrayMS.Key = "AcpOffsetVideoBandwidthArray_MS";
            m_offsetVideoBwArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetVideoBwStateListArray
            //
            this.m_offsetVideoBwStateListArray = new ListParameterArray();
            this.m_offsetVideoBwStateListArray.CustomerVisible = true;
            this.m_offsetVideoBwStateListArray.DefaultValue = null;
            this.m_offsetVideoBwStateListArray.DisabledErrorMessage = "";
            this.m_offsetVideoBwStateListArray.Key = "AcpOffsetVideoBandwidthStateListArray";
            this.m_offsetVideoBwStateListArray.SaveRecallType = SaveRecallType.FactoryColdStart;
            this.m_offsetVideoBwStateListArray.Size = 2;
            // Video bandwidth auto state list. Like the RBW one, it has a BANDwidth header and a
            // BWIDth alias.
            this.SetScpiCommand(this.m_offsetVideoBwStateListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:BANDwidth:VIDeo:AUTO", false);
            this.SetScpiCommandAlias(this.m_offsetVideoBwStateListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:BWIDth:VIDeo:AUTO", false);
            //
            // m_offsetVideoBwStateArrayBS
            //
            m_offsetVideoBwStateArrayBS.Key = "AcpOffsetVideoBandwidthStateArrayBS";
            m_offsetVideoBwStateArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetVideoBwStateArrayMS
            //
            m_offsetVideoBwStateArrayMS.Key = "AcpOffsetVideoBandwidthStateArrayMS";
            m_offsetVideoBwStateArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetFilterTypeListArray
            //
            this.m_offsetFilterTypeListArray = new ListParameterArray();
            this.m_offsetFilterTypeListArray.CustomerVisible = true;
            this.m_offsetFilterTypeListArray.DefaultValue = null;
            this.m_offsetFilterTypeListArray.DisabledErrorMessage = "";
            this.m_offsetFilterTypeListArray.Key = "AcpOffsetFilterTypeListArray";
            this.m_offsetFilterTypeListArray.SaveRecallType = SaveRecallType.FactoryColdStart;
            this.m_offsetFilterTypeListArray.Size = 2;
            // Filter shape list, under BANDwidth:SHAPe with a BWIDth:SHAPe alias.
            this.SetScpiCommand(this.m_offsetFilterTypeListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:BANDwidth:SHAPe", false);
            this.SetScpiCommandAlias(this.m_offsetFilterTypeListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:BWIDth:SHAPe", false);
            //
            // m_offsetFilterTypeArrayBS
            //
            this.m_offsetFilterTypeArrayBS = EnumParameterArray<FilterType>.EasyCreateEnumParameterArray(FilterType.Gaussian, true);
            // The enum arrays come from EasyCreateEnumParameterArray with Gaussian as default and
            // then get key, save/recall type and Size here. Size must be six before
            // ConfigureOffsetElement indexes them by offset.
            m_offsetFilterTypeArrayBS.Key = "AcpOffsetFilterTypeArrayBS";
            m_offsetFilterTypeArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFilterTypeArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetFilterTypeArrayMS
            //
            this.m_offsetFilterTypeArrayMS = EnumParameterArray<FilterType>.EasyCreateEnumParameterArray(FilterType.Gaussian, true);
            m_offsetFilterTypeArrayMS.Key = "AcpOffsetFilterTypeArrayMS";
            m_offsetFilterTypeArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFilterTypeArrayMS.Size = c_NumberOfOffsets;

            // m_offsetFilterBwListArray
            //
            this.m_offsetFilterBwListArray = new ListParameterArray();
            this.m_offsetFilterBwListArray.CustomerVisible = true;
            this.m_offsetFilterBwListArray.DefaultValue = null;
            this.m_offsetFilterBwListArray.DisabledErrorMessage = "";
            this.m_offsetFilterBwListArray.Key = "AcpOffsetFilterBandwidthListArray";
            this.m_offsetFilterBwListArray.SaveRecallType = SaveRecallType.FactoryColdStart;
            this.m_offsetFilterBwListArray.Size = 2;
            // Filter bandwidth type list, with BANDwidth:TYPE and BWIDth:TYPE headers.
            this.SetScpiCommand(this.m_offsetFilterBwListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:BANDwidth:TYPE", false);
            this.SetScpiCommandAlias(this.m_offsetFilterBwListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:BWIDth:TYPE", false);
            //
            // m_offsetFilterBwArrayBS
            //
            this.m_offsetFilterBwArrayBS = EnumParameterArray<FilterBW>.EasyCreateEnumParameterArray(FilterBW.Minus3dB, true);
            // FilterBW arrays default to Minus3dB, both here and per element in
            // ConfigureOffsetElement.
            m_offsetFilterBwArrayBS.Key = "AcpOffsetFilterBandwidthArrayBS";
            m_offsetFilterBwArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFilterBwArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetFilterBwArrayMS
            //
            this.m_offsetFilterBwArrayMS = EnumParameterArray<FilterBW>.EasyCreateEnumParameterArray(FilterBW.Minus3dB, true);
            m_offsetFilterBwArrayMS.Key = "AcpOffsetFilterBandwidthArrayMS";
            m_offsetFilterBwArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFilterBwArrayMS.Size = c_NumberOfOffsets;

            //
            // m_offsetMethodListArray
            //
            this.m_offsetMethodListArray = new ListParameterArray();
            this.m_offsetMethodListArray.CustomerVisible = true;
            this.m_offsetMethodListArray.DefaultValue = null;
            this.m_offsetMethodListArray.DisabledErrorMessage = "";
            this.m_offsetMethodListArray.Key = "AcpOffsetMethodListArray";
            this.m_offsetMethodListArray.SaveRecallType = SaveRecallType.FactoryColdStart;
            this.m_offsetMethodListArray.Size = 2;
            // This header has no alias. The list binds to the boolean m_offsetMethodArrayBS and
            // m_offsetMethodArrayMS, not to the OffsetMethod UI arrays created next.
            this.SetScpiCommand(this.m_offsetMethodListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:FILTer[:RRC][:STATe]", false);
            //
            // m_offsetMethodArrayBS
            //
            m_offsetMethodArrayBS.Key = "AcpOffsetMethodArrayBS";
            m_offsetMethodArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;        
            //
            // m_offsetMethodArrayMS
            //
            m_offsetMethodArrayMS.Key = "AcpOffsetMethodArrayMS";
            m_offsetMethodArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;        

            //
            // m_offsetMethodArrayBS_UI
            //
            m_offsetMethodArrayBS_UI = EnumParameterArray<OffsetMethod>.EasyCreateEnumParameterArray(OffsetMethod.IBW, true);
            // OffsetMethod arrays with default IBW. They are not joined to any list, so writes to
            // the method list do not change them.
            m_offsetMethodArrayBS_UI.Key = "AcpOffsetMethodArrayBS_UI";
            m_offsetMethodArrayBS_UI.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetMethodArrayBS_UI.Size = c_NumberOfOffsets;
            //
            // m_offsetMethodArrayMS_UI
            //
            m_offsetMethodArrayMS_UI = EnumParameterArray<OffsetMethod>.EasyCreateEnumParameterArray(OffsetMethod.IBW, true);
            m_offsetMethodArrayMS_UI.Key = "AcpOffsetMethodArrayMS_UI";
            m_offsetMethodArrayMS_UI.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetMethodArrayMS_UI.Size = c_NumberOfOffsets;

            //
            // m_offsetFilterAlphaListArray
            //
            this.m_offsetFilterAlphaListArray = new SAListParameterArray<double>();
            // Typed list holding doubles. SetOffsetFilterAlphaList writes SAListValue<double> into
            // its slots.
            this.m_offsetFilterAlphaListArray.CustomerVisible = true;
            this.m_offsetFilterAlphaListArray.DefaultValue = null;
            this.m_offsetFilterAlphaListArray.DisabledErrorMessage = "";
            this.m_offsetFilterAlphaListArray.Key = "AcpOffsetFilterAlphaListArray";
            this.m_offsetFilterAlphaListArray.SaveRecallType = SaveRecallType.FactoryColdStart;
            this.m_offsetFilterAlphaListArray.Size = 2;
            // The alpha list has a single header and no alias.
            this.SetScpiCommand(this.m_offsetFilterAlphaListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:FILTer:ALPHa", false);
            //
            // m_offsetFilterAlphaArrayBS
            //
            m_offsetFilterAlphaArrayBS.Key = "AcpOffsetFilterAlphaArrayBS";
            m_offsetFilterAlphaArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetFilterAlphaArrayMS
            //
            m_offsetFilterAlphaArrayMS.Key = "AcpOffsetFilterAlphaArrayMS";
            m_offsetFilterAlphaArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetSideListArray
            //
            this.m_offsetSideListArray = new ListParameterArray();
            this.m_offsetSideListArray.CustomerVisible = true;
            this.m_offsetSideListArray.DefaultValue = null;
            this.m_offsetSideListArray.DisabledErrorMessage = "";
            this.m_offsetSideListArray.Key = "AcpOffsetSideListArray";
            this.m_offsetSideListArray.SaveRecallType = SaveRecallType.FactoryColdStart;
            this.m_offsetSideListArray.Size = 2;
            // Side list under LIST:SIDE, with no alias.
            this.SetScpiCommand(this.m_offsetSideListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:SIDE", false);
            //
            // m_offsetSideArrayBS
            //
            this.m_offsetSideArrayBS = EnumParameterArray<OffsetSideSelection>.EasyCreateEnumParameterArray(OffsetSideSelection.Both, true);
            // Side arrays default to Both, which ConfigureOffsetElement repeats per element.
            m_offsetSideArrayBS.Key = "AcpOffsetSideArrayBS";
            m_offsetSideArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetSideArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetSideArrayMS
            //
            this.m_offsetSideArrayMS = EnumParameterArray<OffsetSideSelection>.EasyCreateEnumParameterArray(OffsetSideSelection.Both, true);
            m_offsetSideArrayMS.Key = "AcpOffsetSideArrayMS";
            m_offsetSideArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetSideArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetAbsLimitArrayBS
            //
            m_offsetAbsLimitArrayBS.Key = "AcpOffsetAbsoluteLimitArrayBS";
            m_offsetAbsLimitArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetAbsLimitArrayMS
            //
            m_offsetAbsLimitArrayMS.Key = "AcpOffsetAbsoluteLimitArrayMS";
            m_offsetAbsLimitArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetFailConditionListArray
            //
            this.m_offsetFailConditionListArray = new ListParameterArray();
            this.m_offsetFailConditionListArray.CustomerVisible = true;
            this.m_offsetFailConditionListArray.DefaultValue = null;
            this.m_offsetFailConditionListArray.DisabledErrorMessage = "";
            this.m_offsetFailConditionListArray.Key = "AcpOffsetFailConditionListArray";
            this.m_offsetFailConditionListArray.SaveRecallType = SaveRecallType.FactoryColdStart;
            this.m_offsetFailConditionListArray.Size = 2;
            this.SetScpiCommand(this.m_offsetFailConditionListArray, "[:SENSe]:ACPower:OFFSet<2>:LIST:TEST", false);
            // Alias under the MCPower subsystem, so the same fail-condition list answers both
            // headers.
            this.SetScpiCommandAlias(this.m_offsetFailConditionListArray, "[:SENSe]:MCPower:OFFSet<2>:LIST:TEST", false);
            //
            // m_offsetFailConditionArrayBS
            //
            this.m_offsetFailConditionArrayBS = EnumParameterArray<FailCondition>.EasyCreateEnumParameterArray(FailCondition.Relative, true);
            // Fail condition arrays default to Relative, which ConfigureOffsetElement repeats per
            // element.
            m_offsetFailConditionArrayBS.Key = "AcpOffsetFailConditionArrayBS";
            m_offsetFailConditionArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFailConditionArrayBS.Size = c_NumberOfOffsets;
            //
            // m_offsetFailConditionArrayMS
            //
            this.m_offsetFailConditionArrayMS = EnumParameterArray<FailCondition>.EasyCreateEnumParameterArray(FailCondition.Relative, true);
            m_offsetFailConditionArrayMS.Key = "AcpOffsetFailConditionArrayMS";
            m_offsetFailConditionArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            m_offsetFailConditionArrayMS.Size = c_NumberOfOffsets;
            //
            // m_offsetCarRelLimArrayBS
            //
            m_offsetCarRelLimArrayBS.Key = "AcpOffsetCarrierRelativeLimitArrayBS";
            m_offsetCarRelLimArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetCarRelLimArrayMS
            //
            m_offsetCarRelLimArrayMS.Key = "AcpOffsetCarrierRelativeLimitArrayMS";
            m_offsetCarRelLimArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetPsdRelLimArrayBS
            //
            m_offsetPsdRelLimArrayBS.Key = "AcpOffsetPsdRelativeLimitArrayBS";
            m_offsetPsdRelLimArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_offsetPsdRelLimArrayMS
            //
            m_offsetPsdRelLimArrayMS.Key = "AcpOffsetPsdRelativeLimitArrayMS";
            m_offsetPsdRelLimArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;

            //-----------------------------NR Specific ScpiCommands----------------------------
            //    

            //
            //m_offsetFreqDefineArray
            //
            this.m_offsetFreqDefineArray = EnumParameterArray<OffsetFreqDefineType>.EasyCreateEnumParameterArray(OffsetFreqDefineType.Center, true);
            // Two-element enum array, one element per band rather than per offset, with default
            // Center. Its SCPI command is set on the array itself, with no list and no JoinList,
            // and its elements are indexed only as 0 and 1.
            m_offsetFreqDefineArray.Key = "AcpOffsetFreqDefineArray";
            m_offsetFreqDefineArray.SaveRecallType = SaveRecallType.SweepRecallOnly;
            // Size is 2, not c_NumberOfOffsets, so indexes 0 and 1 are the only valid ones.
            m_offsetFreqDefineArray.Size = 2;
            this.SetScpiCommand(this.m_offsetFreqDefineArray, "[:SENSe]:ACPower:OFFSet<2>:TYPE", false);
            //m_positiveOffsetLimArrayBS
            //
            m_positiveOffsetLimArrayBS.Key = "AcpPositiveOffsetLimitArrayBS";
            m_positiveOffsetLimArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_positiveOffsetLimArrayMS
            //
            m_positiveOffsetLimArrayMS.Key = "AcpPositiveOffsetLimitArrayMS";
            m_positiveOffsetLimArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_negativeOffsetLimArrayBS
            //
            m_negativeOffsetLimArrayBS.Key = "AcpNegativeOffsetLimitArrayBS";
            m_negativeOffsetLimArrayBS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //
            // m_negativeOffsetLimArrayMS
            //
            m_negativeOffsetLimArrayMS.Key = "AcpNegativeOffsetLimitArrayMS";
            m_negativeOffsetLimArrayMS.SaveRecallType = SaveRecallType.SweepRecallOnly;
            //-----------------------------------Parameter Array Entry-----------------------------------//          
            m_offsetFrequencyStateListArray[0].ElementType = m_offsetFrequencyStateArrayBS[0];
            // Each list slot takes element 0 of its band's array as ElementType, so the list
            // entries are described by that parameter. All eight ListParameterArray lists get
            // this; the filter alpha list does not.
            m_offsetFrequencyStateListArray[1].ElementType = m_offsetFrequencyStateArrayMS[0];

            m_offsetResBwModeListArray[0].ElementType = m_offsetResBwModeArrayBS[0];
            m_offsetResBwModeListArray[1].ElementType = m_offsetResBwModeArrayMS[0];

            m_offsetVideoBwStateListArray[0].ElementType = m_offsetVideoBwStateArrayBS[0];
            m_offsetVideoBwStateListArray[1].ElementType = m_offsetVideoBwStateArrayMS[0];

            // Enum lists take the first element of the enum array, so their entry type is that
            // enum parameter.
            m_offsetFilterTypeListArray[0].ElementType = m_offsetFilterTypeArrayBS[0];
            m_offsetFilterTypeListArray[1].ElementType = m_offsetFilterTypeArrayMS[0];

            m_offsetFilterBwListArray[0].ElementType = m_offsetFilterBwArrayBS[0];
            m_offsetFilterBwListArray[1].ElementType = m_offsetFilterBwArrayMS[0];

            m_offsetMethodListArray[0].ElementType = m_offsetMethodArrayBS[0];
            m_offsetMethodListArray[1].ElementType = m_offsetMethodArrayMS[0];                        

            m_offsetSideListArray[0].ElementType = m_offsetSideArrayBS[0];
            m_offsetSideListArray[1].ElementType = m_offsetSideArrayMS[0];

            m_offsetFailConditionListArray[0].ElementType = m_offsetFailConditionArrayBS[0];
            m_offsetFailConditionListArray[1].ElementType = m_offsetFailConditionArrayMS[0];

            // The two freq-define elements get defaults, values and keys here.
            // ConfigureOffsetElement and ConfigureDataObjectsSAMS set Center again afterwards.
            m_offsetFreqDefineArray[0].DefaultValue = OffsetFreqDefineType.Center;
            m_offsetFreqDefineArray[0].DisabledErrorMessage = "";
            // String.Format gives m_offsetFreqDefineArray_0 here and m_offsetFreqDefineArray_1 for
            // the second element.
            m_offsetFreqDefineArray[0].Key = String.Format("m_offsetFreqDefineArray_{0}", 0);
            m_offsetFreqDefineArray[0].Value = OffsetFreqDefineType.Center;

            m_offsetFreqDefineArray[1].DefaultValue = OffsetFreqDefineType.Center;
            m_offsetFreqDefineArray[1].DisabledErrorMessage = "";
            m_offsetFreqDefineArray[1].Key = String.Format("m_offsetFreqDefineArray_{0}", 1);
            m_offsetFreqDefineArray[1].Value = OffsetFreqDefineType.Center;


            //------------------------------------------------------------------------
            //

            // Configure Object A
            //
            ConfigureOffsetElement(Offset.Channel_A, "A", data);
            //
            // Configure Object B
            //
            ConfigureOffsetElement(Offset.Channel_B, "B", data);
            //
            // Configure Object C
            //
            ConfigureOffsetElement(Offset.Channel_C, "C", data);
            //
            // Configure Object D
            //
            ConfigureOffsetElement(Offset.Channel_D, "D", data);
            //
            // Configure Object E
            //
            ConfigureOffsetElement(Offset.Channel_E, "E", data);
            //
            // Configure Object F
            //
            ConfigureOffsetElement(Offset.Channel_F, "F", data);

            // Runs after the six ConfigureOffsetElement calls, because those set every frequency
            // state element's default and value to false. Only offset 0 of each band is turned
            // back on here, and ConfigureDataObjectsSAMS repeats the same assignment.
            m_offsetFrequencyStateArrayBS[0].DefaultValue = true;
            // Value follows the new default, so the first offset is active at start and not only
            // by default.
            m_offsetFrequencyStateArrayBS[0].Value = m_offsetFrequencyStateArrayBS[0].DefaultValue;

            m_offsetFrequencyStateArrayMS[0].DefaultValue = true;
            m_offsetFrequencyStateArrayMS[0].Value = m_offsetFrequencyStateArrayMS[0].DefaultValue;

            // Must come after the per-offset setup. It replaces defaults and values for
            // frequencies, bandwidths, method state, alpha and limits, and the Set*List calls
            // below read its numbers. Enum settings, the RBW and VBW auto states and the UI method
            // arrays keep what ConfigureOffsetElement gave them.
            ConfigureDataObjectsSAMS();
            // Each Set*List call takes a snapshot: the six values are copied into a fresh local
            // array. JoinList below runs the matching method again on every change of a per-band
            // element. Lists exist only for frequency state, RBW mode, video BW state, filter type,
            // filter BW, method, side, filter alpha and fail condition. Frequencies, bandwidth
            // values and limits have no list in this class.
            SetOffsetFrequencyStateList();

            SetOffsetInfoBwModeList();

            SetOffsetVideoBwStateList();

            SetOffsetFilterTypeList();            
            SetOffsetFilterBwList();

            SetOffsetMethodList();
            SetOffsetSideList();
            SetOffsetFilterAlphaList();           
            // All nine fills happen before any JoinList call. These writes therefore reach lists
            // that have no ValueChanged handlers yet, and nothing is copied back into the arrays.
            SetOffsetFailConditionList();

            // Each call pairs a list with the same two arrays its Set method reads. If a pairing
            // differed, list writes would land in one array while the list was rebuilt from
            // another.
            JoinList(m_offsetFrequencyStateListArray, m_offsetFrequencyStateArrayBS, m_offsetFrequencyStateArrayMS, SetOffsetFrequencyStateList);
            JoinList(m_offsetResBwModeListArray, m_offsetResBwModeArrayBS, m_offsetResBwModeArrayMS, SetOffsetInfoBwModeList);
            JoinList(m_offsetVideoBwStateListArray, m_offsetVideoBwStateArrayBS, m_offsetVideoBwStateArrayMS, SetOffsetVideoBwStateList);
            JoinList(m_offsetFilterTypeListArray, m_offsetFilterTypeArrayBS, m_offsetFilterTypeArrayMS, SetOffsetFilterTypeList);
            JoinList(m_offsetFilterBwListArray, m_offsetFilterBwArrayBS, m_offsetFilterBwArrayMS, SetOffsetFilterBwList);
            JoinList(m_offsetMethodListArray, m_offsetMethodArrayBS, m_offsetMethodArrayMS, SetOffsetMethodList);
            JoinList(m_offsetSideListArray, m_offsetSideArrayBS, m_offsetSideArrayMS, SetOffsetSideList);
            // The filter alpha list goes through the same IParameterArray path as the
            // ListParameterArray lists.
            JoinList(m_offsetFilterAlphaListArray, m_offsetFilterAlphaArrayBS, m_offsetFilterAlphaArrayMS, SetOffsetFilterAlphaList);
            JoinList(m_offsetFailConditionListArray, m_offsetFailConditionArrayBS, m_offsetFailConditionArrayMS, SetOffsetFailConditionList);
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Sets up element (int)channel of each per-offset array, plus both elements of the
        /// freq-define array. The enum value serves directly as the index, so the six Offset values
        /// passed from ConfigureComponent must map to distinct indexes 0 to 5. suffix is used only
        /// to build element keys: with Offset.Channel_C and "C", the BS offset frequency key
        /// becomes m_offsetFrequencyBS_C. Quantizers and providers are created per call, so each
        /// offset gets its own instances.
        /// </summary>
        private void ConfigureOffsetElement(Offset channel, string suffix, IDataDictionary data)
        {
            // These are direct casts, so a PlatformDatabase entry of another type throws
            // InvalidCastException. An absent key yields null from the Hashtable, and the cast
            // passes that null on to ExplicitSequence.
            Hashtable _platformDB = (Hashtable)data["PlatformDatabase"];
            double[] rbwSetTenPercent = (double[])_platformDB["RbwSetTenPercent"];
            // Sequence built from the RBW table. Through resProvider it becomes the EntryQuantizer
            // for the BS and MS UI RBW and both HW RBW elements of this offset, so four elements
            // share one object.
            var accuracyNewObj = new ExplicitSequence(rbwSetTenPercent);
            var resProvider = new ExplicitSequenceProvider(accuracyNewObj);
            double[] vbwSetTenPercent = (double[])_platformDB["VbwSetRpgTenPercent"];
            // Same pattern for VBW: one quantizer object shared by the BS and MS video bandwidth
            // elements of this offset.
            var vbwSequence = new ExplicitSequence(vbwSetTenPercent);
            var vbwProvider = new ExplicitSequenceProvider(vbwSequence);

            //
            // m_offsetFrequencyArrayBS
            //
            m_offsetFrequencyArrayBS[(int)channel].Accuracy = AccuracyFactory.Fixed(0);
            // Among the arrays set up here, only the offset frequency elements disallow reentrant
            // calls.
            m_offsetFrequencyArrayBS[(int)channel].AllowReentrantCalls = false;
            m_offsetFrequencyArrayBS[(int)channel].DefaultValue = 0;
            m_offsetFrequencyArrayBS[(int)channel].DisabledErrorMessage = "";
            m_offsetFrequencyArrayBS[(int)channel].DisplayName = "Offset Freq";
            m_offsetFrequencyArrayBS[(int)channel].EntryQuantizer = null;
            m_offsetFrequencyArrayBS[(int)channel].FormatString = "{0:A8}Hz";
            m_offsetFrequencyArrayBS[(int)channel].FormattedValue = "1.0000 MHz";
            // Range 0 to 500 MHz. The 20, 40 and 60 kHz start values written later lie inside it.
            m_offsetFrequencyArrayBS[(int)channel].MaxValue = 500000000;
            m_offsetFrequencyArrayBS[(int)channel].MinValue = 0;
            // Keys get the suffix, giving m_offsetFrequencyBS_A through m_offsetFrequencyBS_F
            // across the six calls.
            m_offsetFrequencyArrayBS[(int)channel].Key = "m_offsetFrequencyBS_" + suffix;
            m_offsetFrequencyArrayBS[(int)channel].RpgProvider = new LogarithmicSequenceProvider(24, AccuracyFactory.Relative(2));
            m_offsetFrequencyArrayBS[(int)channel].StepProvider = new LogarithmicSequenceProvider(24, AccuracyFactory.Relative(2));
            // Start value of 0 Hz for now; ConfigureDataObjectsSAMS replaces it for every offset.
            m_offsetFrequencyArrayBS[(int)channel].Value = 0;
            //
            // m_offsetFrequencyArrayMS
            //
            m_offsetFrequencyArrayMS[(int)channel].Accuracy = AccuracyFactory.Fixed(0);
            m_offsetFrequencyArrayMS[(int)channel].AllowReentrantCalls = false;
            m_offsetFrequencyArrayMS[(int)channel].DefaultValue = 0;
            m_offsetFrequencyArrayMS[(int)channel].DisabledErrorMessage = "";
            m_offsetFrequencyArrayMS[(int)channel].DisplayName = "Offset Freq";
            m_offsetFrequencyArrayMS[(int)channel].EntryQuantizer = null;
            m_offsetFrequencyArrayMS[(int)channel].FormatString = "{0:A8}Hz";
            m_offsetFrequencyArrayMS[(int)channel].FormattedValue = "1.0000 MHz";
            m_offsetFrequencyArrayMS[(int)channel].MaxValue = 500000000;
            m_offsetFrequencyArrayMS[(int)channel].MinValue = 0;
            m_offsetFrequencyArrayMS[(int)channel].Key = "m_offsetFrequencyMS_" + suffix;
            m_offsetFrequencyArrayMS[(int)channel].RpgProvider = new LogarithmicSequenceProvider(24, AccuracyFactory.Relative(2));
            m_offsetFrequencyArrayMS[(int)channel].StepProvider = new LogarithmicSequenceProvider(24, AccuracyFactory.Relative(2));
            m_offsetFrequencyArrayMS[(int)channel].Value = 0;
            //
            // m_offsetFrequencyStateArrayBS
            //
            m_offsetFrequencyStateArrayBS[(int)channel].DefaultValue = false;
            // All six state elements start false here. ConfigureComponent and
            // ConfigureDataObjectsSAMS switch element 0 of each band to true afterwards.
            m_offsetFrequencyStateArrayBS[(int)channel].DisabledErrorMessage = "";
            m_offsetFrequencyStateArrayBS[(int)channel].FormatProvider = null;
            m_offsetFrequencyStateArrayBS[(int)channel].FormattedValue = "Off";
            m_offsetFrequencyStateArrayBS[(int)channel].Key = "m_offsetFrequencyStateBS_" + suffix;
            m_offsetFrequencyStateArrayBS[(int)channel].Value = false;
            m_offsetFrequencyStateArrayBS[(int)channel].WrapAround = true;
            //
            // m_offsetFrequencyStateArrayMS
            //
            m_offsetFrequencyStateArrayMS[(int)channel].DefaultValue = false;
            m_offsetFrequencyStateArrayMS[(int)channel].DisabledErrorMessage = "";
            m_offsetFrequencyStateArrayMS[(int)channel].FormatProvider = null;
            m_offsetFrequencyStateArrayMS[(int)channel].FormattedValue = "Off";
            m_offsetFrequencyStateArrayMS[(int)channel].Key = "m_offsetFrequencyStateMS_" + suffix;
            m_offsetFrequencyStateArrayMS[(int)channel].Value = false;
            m_offsetFrequencyStateArrayMS[(int)channel].WrapAround = true;
            //
            // m_offsetIntegrationBandWidthArrayBS
            //
            m_offsetIntegrationBandWidthArrayBS[(int)channel].Accuracy = AccuracyFactory.Fixed(0);
            // The BS default is 14000 Hz and the MS default a few lines down is 0. Both become 14
            // kHz in ConfigureDataObjectsSAMS.
            m_offsetIntegrationBandWidthArrayBS[(int)channel].DefaultValue = 14000;
            m_offsetIntegrationBandWidthArrayBS[(int)channel].DisabledErrorMessage = "";
            m_offsetIntegrationBandWidthArrayBS[(int)channel].DisplayName = "Integ BW";
            m_offsetIntegrationBandWidthArrayBS[(int)channel].EntryQuantizer = null;
            m_offsetIntegrationBandWidthArrayBS[(int)channel].FormatString = "{0:A8}Hz";
            m_offsetIntegrationBandWidthArrayBS[(int)channel].FormattedValue = "1.0000 MHz";
            m_offsetIntegrationBandWidthArrayBS[(int)channel].Key = "m_offsetIntegrationBandWidthBS_" + suffix;
            // Range 10 Hz to 1 GHz for both bands.
            m_offsetIntegrationBandWidthArrayBS[(int)channel].MaxValue = 1000000000;
            m_offsetIntegrationBandWidthArrayBS[(int)channel].MinValue = 10.0;
            // The knob provider comes from StepFactory.Param with the data dictionary and the
            // arguments Span and 0.005. Step keys use a logarithmic PPD sequence.
            m_offsetIntegrationBandWidthArrayBS[(int)channel].RpgProvider = StepFactory.Param(data, "Span", 0.005);
            m_offsetIntegrationBandWidthArrayBS[(int)channel].StepProvider = StepFactory.PPD(SequenceTypeEnum.Logarithmic);
            //
            // m_offsetIntegrationBandWidthArrayMS
            //
            m_offsetIntegrationBandWidthArrayMS[(int)channel].Accuracy = AccuracyFactory.Fixed(0);
            m_offsetIntegrationBandWidthArrayMS[(int)channel].DefaultValue = 0;
            m_offsetIntegrationBandWidthArrayMS[(int)channel].DisabledErrorMessage = "";
            m_offsetIntegrationBandWidthArrayMS[(int)channel].DisplayName = "Integ BW";
            m_offsetIntegrationBandWidthArrayMS[(int)channel].EntryQuantizer = null;
            m_offsetIntegrationBandWidthArrayMS[(int)channel].FormatString = "{0:A8}Hz";
            m_offsetIntegrationBandWidthArrayMS[(int)channel].FormattedValue = "1.0000 MHz";
            m_offsetIntegrationBandWidthArrayMS[(int)channel].Key = "m_offsetIntegrationBandWidthMS_" + suffix;
            m_offsetIntegrationBandWidthArrayMS[(int)channel].MaxValue = 1000000000;
            m_offsetIntegrationBandWidthArrayMS[(int)channel].MinValue = 10.0;
            m_offsetIntegrationBandWidthArrayMS[(int)channel].RpgProvider = StepFactory.Param(data, "Span", 0.005);
            m_offsetIntegrationBandWidthArrayMS[(int)channel].StepProvider = StepFactory.PPD(SequenceTypeEnum.Logarithmic);

            //
            // m_offsetResBwArrayBS_UI
            //
            var offsetRBWRpgProvider = new OffsetRbwRpgProvider(RadioDevice.BbSa, channel, data);
            // Knob and step providers depend on band and offset: the BbSa pair built with this
            // channel serves BS, and MmSa versions are built for MS below.
            var offsetRBWStepProvider = new OffsetRbwStepProvider(RadioDevice.BbSa, channel, data);
            // Fixed(2) accuracy here, unlike the Fixed(0) of the frequencies and integration
            // bandwidth.
            m_offsetResBwArrayBS_UI[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            m_offsetResBwArrayBS_UI[(int)channel].CustomerVisible = true;
            m_offsetResBwArrayBS_UI[(int)channel].DefaultValue = 100000;
            m_offsetResBwArrayBS_UI[(int)channel].DisabledErrorMessage = "";
            m_offsetResBwArrayBS_UI[(int)channel].DisplayName = "RBW";
            m_offsetResBwArrayBS_UI[(int)channel].DynamicMax = null;
            m_offsetResBwArrayBS_UI[(int)channel].DynamicMin = null;
            m_offsetResBwArrayBS_UI[(int)channel].EntryQuantizer = resProvider;
            m_offsetResBwArrayBS_UI[(int)channel].FormatString = "{0:A2}Hz";
            m_offsetResBwArrayBS_UI[(int)channel].FormattedValue = "100 kHz";
            // Range 1 Hz to 8 MHz. ConfigureDataObjectsSAMS later writes 220 kHz, which lies
            // inside it.
            m_offsetResBwArrayBS_UI[(int)channel].MaxValue = 8000000;
            m_offsetResBwArrayBS_UI[(int)channel].MinValue = 1;
            m_offsetResBwArrayBS_UI[(int)channel].NanAllowed = false;
            m_offsetResBwArrayBS_UI[(int)channel].RpgProvider = offsetRBWRpgProvider;
            m_offsetResBwArrayBS_UI[(int)channel].StepProvider = offsetRBWStepProvider;
            // 100 kHz start value, replaced by 220 kHz in ConfigureDataObjectsSAMS.
            m_offsetResBwArrayBS_UI[(int)channel].Value = 100000;
            //
            // m_offsetResBwArrayMS_UI
            //
            offsetRBWRpgProvider = new OffsetRbwRpgProvider(RadioDevice.MmSa, channel, data);
            offsetRBWStepProvider = new OffsetRbwStepProvider(RadioDevice.MmSa, channel, data);
            m_offsetResBwArrayMS_UI[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            m_offsetResBwArrayMS_UI[(int)channel].CustomerVisible = true;
            m_offsetResBwArrayMS_UI[(int)channel].DefaultValue = 100000;
            m_offsetResBwArrayMS_UI[(int)channel].DisabledErrorMessage = "";
            m_offsetResBwArrayMS_UI[(int)channel].DisplayName = "RBW";
            m_offsetResBwArrayMS_UI[(int)channel].DynamicMax = null;
            m_offsetResBwArrayMS_UI[(int)channel].DynamicMin = null;
            m_offsetResBwArrayMS_UI[(int)channel].EntryQuantizer = resProvider;
            m_offsetResBwArrayMS_UI[(int)channel].FormatString = "{0:A2}Hz";
            m_offsetResBwArrayMS_UI[(int)channel].FormattedValue = "100 kHz";
            m_offsetResBwArrayMS_UI[(int)channel].MaxValue = 8000000;
            m_offsetResBwArrayMS_UI[(int)channel].MinValue = 1;
            m_offsetResBwArrayMS_UI[(int)channel].NanAllowed = false;
            m_offsetResBwArrayMS_UI[(int)channel].RpgProvider = offsetRBWRpgProvider;
            m_offsetResBwArrayMS_UI[(int)channel].StepProvider = offsetRBWStepProvider;
            m_offsetResBwArrayMS_UI[(int)channel].Value = 100000;
            //
            // m_offsetResBwArrayBS_HW
            //
            m_offsetResBwArrayBS_HW[(int)channel].DefaultValue = 100000;
            // HW RBW elements get the same default, quantizer and range as the UI ones, but no
            // knob or step provider and an empty DisplayName. Their key prefix is
            // m_offsetInfoBwBS_.
            m_offsetResBwArrayBS_HW[(int)channel].DisplayName = "";
            m_offsetResBwArrayBS_HW[(int)channel].EntryQuantizer = resProvider;
            m_offsetResBwArrayBS_HW[(int)channel].FormatString = "{0:A2}Hz";
            m_offsetResBwArrayBS_HW[(int)channel].FormattedValue = "100 kHz";
            m_offsetResBwArrayBS_HW[(int)channel].Key = "m_offsetInfoBwBS_" + suffix;
            m_offsetResBwArrayBS_HW[(int)channel].MaxValue = 8000000;
            m_offsetResBwArrayBS_HW[(int)channel].MinValue = 1;
            //
            // m_offsetResBwArrayMS_HW
            //
            m_offsetResBwArrayMS_HW[(int)channel].DefaultValue = 100000;
            m_offsetResBwArrayMS_HW[(int)channel].DisplayName = "";
            m_offsetResBwArrayMS_HW[(int)channel].EntryQuantizer = resProvider;
            m_offsetResBwArrayMS_HW[(int)channel].FormatString = "{0:A2}Hz";
            m_offsetResBwArrayMS_HW[(int)channel].FormattedValue = "100 kHz";
            m_offsetResBwArrayMS_HW[(int)channel].Key = "m_offsetInfoBwMS_" + suffix;
            m_offsetResBwArrayMS_HW[(int)channel].MaxValue = 8000000;
            m_offsetResBwArrayMS_HW[(int)channel].MinValue = 1;
            //
            // m_offsetResBwModeArrayBS
            //
            m_offsetResBwModeArrayBS[(int)channel].DefaultValue = true;
            // RBW auto state starts true for every offset, and ConfigureDataObjectsSAMS does not
            // touch it.
            m_offsetResBwModeArrayBS[(int)channel].FormattedValue = "Off";
            m_offsetResBwModeArrayBS[(int)channel].Key = "m_offsetInfoBwModeBS_" + suffix;
            m_offsetResBwModeArrayBS[(int)channel].Value = true;
            m_offsetResBwModeArrayBS[(int)channel].WrapAround = true;
            //
            // m_offsetResBwModeArrayMS
            //
            m_offsetResBwModeArrayMS[(int)channel].DefaultValue = true;
            m_offsetResBwModeArrayMS[(int)channel].FormattedValue = "Off";
            m_offsetResBwModeArrayMS[(int)channel].Key = "m_offsetInfoBwModeMS_" + suffix;
            m_offsetResBwModeArrayMS[(int)channel].Value = true;
            m_offsetResBwModeArrayMS[(int)channel].WrapAround = true;

            //
            // m_offsetVideoBwArrayBS
            //
            m_offsetVideoBwArrayBS[(int)channel].DefaultValue = 1000000;
            // VBW default of 1 MHz within 1 Hz to 50 MHz; ConfigureDataObjectsSAMS replaces it
            // with 22 kHz.
            m_offsetVideoBwArrayBS[(int)channel].DisplayName = SoftpanelResources.VideoBw;
            m_offsetVideoBwArrayBS[(int)channel].EntryQuantizer = vbwProvider;
            m_offsetVideoBwArrayBS[(int)channel].FormatString = "{0:A5}Hz";
            m_offsetVideoBwArrayBS[(int)channel].FormattedValue = "1.0000 MHz";
            m_offsetVideoBwArrayBS[(int)channel].Key = "m_offsetVideoBwBS_" + suffix;
            m_offsetVideoBwArrayBS[(int)channel].MaxValue = 50000000;
            m_offsetVideoBwArrayBS[(int)channel].MinValue = 1;
            // A new OffsetVbwRpgProvider per element. It takes only the data dictionary, not the
            // band or the offset.
            m_offsetVideoBwArrayBS[(int)channel].RpgProvider = new OffsetVbwRpgProvider(data);
            // Step keys use a decade PPD sequence, unlike the logarithmic one used for the
            // integration bandwidth.
            m_offsetVideoBwArrayBS[(int)channel].StepProvider = StepFactory.PPD(SequenceTypeEnum.Decade);
            m_offsetVideoBwArrayBS[(int)channel].Value = 1000000;
            //
            // m_offsetVideoBwArrayMS
            //
            m_offsetVideoBwArrayMS[(int)channel].DefaultValue = 1000000;
            m_offsetVideoBwArrayMS[(int)channel].DisplayName = SoftpanelResources.VideoBw;
            m_offsetVideoBwArrayMS[(int)channel].EntryQuantizer = vbwProvider;
            m_offsetVideoBwArrayMS[(int)channel].FormatString = "{0:A5}Hz";
            m_offsetVideoBwArrayMS[(int)channel].FormattedValue = "1.0000 MHz";
            m_offsetVideoBwArrayMS[(int)channel].Key = "m_offsetVideoBwMS_" + suffix;
            m_offsetVideoBwArrayMS[(int)channel].MaxValue = 50000000;
            m_offsetVideoBwArrayMS[(int)channel].MinValue = 1;
            m_offsetVideoBwArrayMS[(int)channel].RpgProvider = new OffsetVbwRpgProvider(data);
            m_offsetVideoBwArrayMS[(int)channel].StepProvider = StepFactory.PPD(SequenceTypeEnum.Decade);
            m_offsetVideoBwArrayMS[(int)channel].Value = 1000000;
            //
            // m_offsetVideoBwStateArrayBS
            //
            m_offsetVideoBwStateArrayBS[(int)channel].DefaultValue = true;
            // VBW auto state starts true for every offset in both bands.
            m_offsetVideoBwStateArrayBS[(int)channel].FormattedValue = "Off";
            m_offsetVideoBwStateArrayBS[(int)channel].Key = "m_offsetVideoBwStateBS_" + suffix;
            m_offsetVideoBwStateArrayBS[(int)channel].Value = true;
            m_offsetVideoBwStateArrayBS[(int)channel].WrapAround = true;
            //
            // m_offsetVideoBwStateArrayMS
            //
            m_offsetVideoBwStateArrayMS[(int)channel].DefaultValue = true;
            m_offsetVideoBwStateArrayMS[(int)channel].FormattedValue = "Off";
            m_offsetVideoBwStateArrayMS[(int)channel].Key = "m_offsetVideoBwStateMS_" + suffix;
            m_offsetVideoBwStateArrayMS[(int)channel].Value = true;
            m_offsetVideoBwStateArrayMS[(int)channel].WrapAround = true;           

            //
            // m_offsetFilterTypeArrayBS
            //
            m_offsetFilterTypeArrayBS[(int)channel].DefaultValue = FilterType.Gaussian;
            // Element defaults repeat the Gaussian that the array was created with.
            m_offsetFilterTypeArrayBS[(int)channel].Value = FilterType.Gaussian;
            //
            // m_offsetFilterTypeArrayMS
            //
            m_offsetFilterTypeArrayMS[(int)channel].DefaultValue = FilterType.Gaussian;
            m_offsetFilterTypeArrayMS[(int)channel].Value = FilterType.Gaussian;
            //
            // m_offsetFilterBwArrayBS
            //
            m_offsetFilterBwArrayBS[(int)channel].DefaultValue = FilterBW.Minus3dB;
            m_offsetFilterBwArrayBS[(int)channel].Value = FilterBW.Minus3dB;
            //
            // m_offsetFilterBwArrayMS
            //
            m_offsetFilterBwArrayMS[(int)channel].DefaultValue = FilterBW.Minus3dB;
            m_offsetFilterBwArrayMS[(int)channel].Value = FilterBW.Minus3dB;
            //
            // m_offsetMethodArrayBS
            //
            m_offsetMethodArrayBS[(int)channel].DefaultValue = false;
            // The boolean filter state starts false, and this is the value the method list
            // reports.
            m_offsetMethodArrayBS[(int)channel].Value = false;
            //
            // m_offsetMethodArrayMS
            //
            m_offsetMethodArrayMS[(int)channel].DefaultValue = false;
            m_offsetMethodArrayMS[(int)channel].Value = false;

            //
            // m_offsetMethodArrayBS_UI
            //
            m_offsetMethodArrayBS_UI[(int)channel].DefaultValue = OffsetMethod.IBW;
            // The UI method starts at IBW on each element.
            m_offsetMethodArrayBS_UI[(int)channel].Value = OffsetMethod.IBW;
            //
            // m_offsetMethodArrayMS_UI
            //
            m_offsetMethodArrayMS_UI[(int)channel].DefaultValue = OffsetMethod.IBW;
            m_offsetMethodArrayMS_UI[(int)channel].Value = OffsetMethod.IBW;

            //
            // m_offsetFilterAlphaArrayBS
            //
            m_offsetFilterAlphaArrayBS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            // Alpha settings: two decimals, 0.01 to 1.0, NaN rejected, a linear knob provider with
            // 0.01, and default and value 0.22.
            m_offsetFilterAlphaArrayBS[(int)channel].CustomerVisible = true;
            m_offsetFilterAlphaArrayBS[(int)channel].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayBS[(int)channel].DisplayName = "Offset Filter Alpha";
            m_offsetFilterAlphaArrayBS[(int)channel].DisabledErrorMessage = "";
            m_offsetFilterAlphaArrayBS[(int)channel].DynamicMax = null;
            m_offsetFilterAlphaArrayBS[(int)channel].DynamicMin = null;
            m_offsetFilterAlphaArrayBS[(int)channel].EntryQuantizer = null;
            m_offsetFilterAlphaArrayBS[(int)channel].FormatString = "{0:F2}";
            m_offsetFilterAlphaArrayBS[(int)channel].FormattedValue = "0.22";
            m_offsetFilterAlphaArrayBS[(int)channel].Key = "m_offsetFilterAlphaBS_" + suffix;
            m_offsetFilterAlphaArrayBS[(int)channel].MaxValue = 1.0;
            m_offsetFilterAlphaArrayBS[(int)channel].MinValue = 0.01;
            m_offsetFilterAlphaArrayBS[(int)channel].NanAllowed = false;
            m_offsetFilterAlphaArrayBS[(int)channel].RpgProvider = new LinearSequenceProvider(0.01);
            m_offsetFilterAlphaArrayBS[(int)channel].Value = 0.22;
            //
            // m_offsetFilterAlphaArrayMS
            //
            m_offsetFilterAlphaArrayMS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            m_offsetFilterAlphaArrayMS[(int)channel].CustomerVisible = true;
            m_offsetFilterAlphaArrayMS[(int)channel].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayMS[(int)channel].DisplayName = "Offset Filter Alpha";
            m_offsetFilterAlphaArrayMS[(int)channel].DisabledErrorMessage = "";
            m_offsetFilterAlphaArrayMS[(int)channel].DynamicMax = null;
            m_offsetFilterAlphaArrayMS[(int)channel].DynamicMin = null;
            m_offsetFilterAlphaArrayMS[(int)channel].EntryQuantizer = null;
            m_offsetFilterAlphaArrayMS[(int)channel].FormatString = "{0:F2}";
            m_offsetFilterAlphaArrayMS[(int)channel].FormattedValue = "0.22";
            m_offsetFilterAlphaArrayMS[(int)channel].Key = "m_offsetFilterAlphaMS_" + suffix;
            m_offsetFilterAlphaArrayMS[(int)channel].MaxValue = 1.0;
            m_offsetFilterAlphaArrayMS[(int)channel].MinValue = 0.01;
            m_offsetFilterAlphaArrayMS[(int)channel].NanAllowed = false;
            m_offsetFilterAlphaArrayMS[(int)channel].RpgProvider = new LinearSequenceProvider(0.01);
            m_offsetFilterAlphaArrayMS[(int)channel].Value = 0.22;
            //
            // m_offsetSideArrayBS
            //
            m_offsetSideArrayBS[(int)channel].Key = "m_offsetSideArrayBS_" + suffix;
            // The key is set before the value here, and the side starts at Both.
            m_offsetSideArrayBS[(int)channel].DefaultValue = OffsetSideSelection.Both;
            m_offsetSideArrayBS[(int)channel].Value = OffsetSideSelection.Both;
            //
            // m_offsetSideArrayMS
            //
            m_offsetSideArrayMS[(int)channel].Key = "m_offsetSideArrayMS_" + suffix;
            m_offsetSideArrayMS[(int)channel].DefaultValue = OffsetSideSelection.Both;
            m_offsetSideArrayMS[(int)channel].Value = OffsetSideSelection.Both;

            //
            // m_offsetFreqDefineArray
            //
            m_offsetFreqDefineArray[0].DefaultValue = OffsetFreqDefineType.Center;
            // Not indexed by channel: each of the six calls sets both elements of the two-element
            // freq-define array to Center again.
            m_offsetFreqDefineArray[0].Value = OffsetFreqDefineType.Center;
            m_offsetFreqDefineArray[1].DefaultValue = OffsetFreqDefineType.Center;
            m_offsetFreqDefineArray[1].Value = OffsetFreqDefineType.Center;

            //
            // m_offsetAbsLimitArrayBS
            //
            m_offsetAbsLimitArrayBS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            // Each element gets its own AmplitudeUnitParameter in dBm, matching its InternalUnit.
            m_offsetAbsLimitArrayBS[(int)channel].AmplitudeUnit = new AmplitudeUnitParameter();
            m_offsetAbsLimitArrayBS[(int)channel].AmplitudeUnit.DefaultValue = AntennaAmplitudeUnit.Dbm;
            m_offsetAbsLimitArrayBS[(int)channel].AmplitudeUnit.Value = AntennaAmplitudeUnit.Dbm;
            m_offsetAbsLimitArrayBS[(int)channel].CustomerVisible = true;
            // The default of 50 equals MaxValue, and no Value is set here.
            // ConfigureDataObjectsSAMS lowers default and value to 0.
            m_offsetAbsLimitArrayBS[(int)channel].DefaultValue = 50;
            m_offsetAbsLimitArrayBS[(int)channel].DisabledErrorMessage = "";
            m_offsetAbsLimitArrayBS[(int)channel].DisplayName = "Abs Limit";
            m_offsetAbsLimitArrayBS[(int)channel].DynamicMax = null;
            m_offsetAbsLimitArrayBS[(int)channel].DynamicMin = null;
            m_offsetAbsLimitArrayBS[(int)channel].EntryQuantizer = null;
            m_offsetAbsLimitArrayBS[(int)channel].FormattedValue = "1.0000 dBm";
            m_offsetAbsLimitArrayBS[(int)channel].InternalUnit = AntennaAmplitudeUnit.Dbm;
            m_offsetAbsLimitArrayBS[(int)channel].Key = "m_offsetAbsLimitBS_" + suffix;
            m_offsetAbsLimitArrayBS[(int)channel].MaxValue = 50;
            m_offsetAbsLimitArrayBS[(int)channel].MinValue = -200;
            m_offsetAbsLimitArrayBS[(int)channel].NanAllowed = false;
            // Knob steps of 1 and step keys of 5, the same pair the relative limits use.
            m_offsetAbsLimitArrayBS[(int)channel].RpgProvider = StepFactory.Fixed(1);
            m_offsetAbsLimitArrayBS[(int)channel].StepProvider = StepFactory.Fixed(5);
            //
            // m_offsetAbsLimitArrayMS
            //
            m_offsetAbsLimitArrayMS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            m_offsetAbsLimitArrayMS[(int)channel].AmplitudeUnit = new AmplitudeUnitParameter();
            m_offsetAbsLimitArrayMS[(int)channel].AmplitudeUnit.DefaultValue = AntennaAmplitudeUnit.Dbm;
            m_offsetAbsLimitArrayMS[(int)channel].AmplitudeUnit.Value = AntennaAmplitudeUnit.Dbm;
            m_offsetAbsLimitArrayMS[(int)channel].CustomerVisible = true;
            m_offsetAbsLimitArrayMS[(int)channel].DefaultValue = 50;
            m_offsetAbsLimitArrayMS[(int)channel].DisabledErrorMessage = "";
            m_offsetAbsLimitArrayMS[(int)channel].DisplayName = "Abs Limit";
            m_offsetAbsLimitArrayMS[(int)channel].DynamicMax = null;
            m_offsetAbsLimitArrayMS[(int)channel].DynamicMin = null;
            m_offsetAbsLimitArrayMS[(int)channel].EntryQuantizer = null;
            m_offsetAbsLimitArrayMS[(int)channel].FormattedValue = "1.0000 dBm";
            m_offsetAbsLimitArrayMS[(int)channel].InternalUnit = AntennaAmplitudeUnit.Dbm;
            m_offsetAbsLimitArrayMS[(int)channel].Key = "m_offsetAbsLimitMS_" + suffix;
            m_offsetAbsLimitArrayMS[(int)channel].MaxValue = 50;
            m_offsetAbsLimitArrayMS[(int)channel].MinValue = -200;
            m_offsetAbsLimitArrayMS[(int)channel].NanAllowed = false;
            m_offsetAbsLimitArrayMS[(int)channel].RpgProvider = StepFactory.Fixed(1);
            m_offsetAbsLimitArrayMS[(int)channel].StepProvider = StepFactory.Fixed(5);
            //
            // m_offsetFailConditionArrayBS
            //
            m_offsetFailConditionArrayBS[(int)channel].Key = "m_offsetFailConditionBS_" + suffix;
            // Fail condition starts at Relative on each element.
            m_offsetFailConditionArrayBS[(int)channel].DefaultValue = FailCondition.Relative;
            m_offsetFailConditionArrayBS[(int)channel].Value = FailCondition.Relative;
            //
            // m_offsetFailConditionArrayMS
            //
            m_offsetFailConditionArrayMS[(int)channel].Key = "m_offsetFailConditionMS_" + suffix;
            m_offsetFailConditionArrayMS[(int)channel].DefaultValue = FailCondition.Relative;
            m_offsetFailConditionArrayMS[(int)channel].Value = FailCondition.Relative;
            //
            // m_offsetCarRelLimArrayBS
            //
            m_offsetCarRelLimArrayBS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            // Carrier-relative limit: -150 to 50, default 0 here, and no Value set.
            // ConfigureDataObjectsSAMS sets both.
            m_offsetCarRelLimArrayBS[(int)channel].DefaultValue = 0;
            m_offsetCarRelLimArrayBS[(int)channel].DisabledErrorMessage = "";
            m_offsetCarRelLimArrayBS[(int)channel].DisplayName = "Rel Lim (Car)";
            m_offsetCarRelLimArrayBS[(int)channel].Key = "m_offsetCarRelLimBS_" + suffix;
            m_offsetCarRelLimArrayBS[(int)channel].MaxValue = 50;
            m_offsetCarRelLimArrayBS[(int)channel].MinValue = -150;
            m_offsetCarRelLimArrayBS[(int)channel].RpgProvider = StepFactory.Fixed(1);
            m_offsetCarRelLimArrayBS[(int)channel].StepProvider = StepFactory.Fixed(5);
            //
            // m_offsetCarRelLimArrayMS
            //
            m_offsetCarRelLimArrayMS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            m_offsetCarRelLimArrayMS[(int)channel].DefaultValue = 0;
            m_offsetCarRelLimArrayMS[(int)channel].DisabledErrorMessage = "";
            m_offsetCarRelLimArrayMS[(int)channel].DisplayName = "Rel Lim (Car)";
            m_offsetCarRelLimArrayMS[(int)channel].Key = "m_offsetCarRelLimMS_" + suffix;
            m_offsetCarRelLimArrayMS[(int)channel].MaxValue = 50;
            m_offsetCarRelLimArrayMS[(int)channel].MinValue = -150;
            m_offsetCarRelLimArrayMS[(int)channel].RpgProvider = StepFactory.Fixed(1);
            m_offsetCarRelLimArrayMS[(int)channel].StepProvider = StepFactory.Fixed(5);
            //
            // m_offsetPsdRelLimArrayBS
            //
            m_offsetPsdRelLimArrayBS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            // PSD-relative limit, with the same range, accuracy and steps as the carrier-relative
            // one.
            m_offsetPsdRelLimArrayBS[(int)channel].DefaultValue = 0;
            m_offsetPsdRelLimArrayBS[(int)channel].DisabledErrorMessage = "";
            m_offsetPsdRelLimArrayBS[(int)channel].DisplayName = "Rel Lim (PSD)";
            m_offsetPsdRelLimArrayBS[(int)channel].Key = "m_offsetPsdRelLimBS_" + suffix;
            m_offsetPsdRelLimArrayBS[(int)channel].MaxValue = 50;
            m_offsetPsdRelLimArrayBS[(int)channel].MinValue = -150;
            m_offsetPsdRelLimArrayBS[(int)channel].RpgProvider = StepFactory.Fixed(1);
            m_offsetPsdRelLimArrayBS[(int)channel].StepProvider = StepFactory.Fixed(5);
            //
            // m_offsetPsdRelLimArrayMS
            //
            m_offsetPsdRelLimArrayMS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            m_offsetPsdRelLimArrayMS[(int)channel].DefaultValue = 0;
            m_offsetPsdRelLimArrayMS[(int)channel].DisabledErrorMessage = "";
            m_offsetPsdRelLimArrayMS[(int)channel].DisplayName = "Rel Lim (PSD)";
            m_offsetPsdRelLimArrayMS[(int)channel].Key = "m_offsetPsdRelLimMS_" + suffix;
            m_offsetPsdRelLimArrayMS[(int)channel].MaxValue = 50;
            m_offsetPsdRelLimArrayMS[(int)channel].MinValue = -150;
            m_offsetPsdRelLimArrayMS[(int)channel].RpgProvider = StepFactory.Fixed(1);
            m_offsetPsdRelLimArrayMS[(int)channel].StepProvider = StepFactory.Fixed(5);

            //
            // m_offsetPosLimArrayBS
            //
            m_positiveOffsetLimArrayBS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            // Positive-side limit, with the same numbers as the carrier-relative limit but no
            // DisplayName.
            m_positiveOffsetLimArrayBS[(int)channel].DefaultValue = 0;
            m_positiveOffsetLimArrayBS[(int)channel].DisabledErrorMessage = "";
            m_positiveOffsetLimArrayBS[(int)channel].Key = "m_positiveOffsetLimArrayBS_" + suffix;
            m_positiveOffsetLimArrayBS[(int)channel].MaxValue = 50;
            m_positiveOffsetLimArrayBS[(int)channel].MinValue = -150;
            m_positiveOffsetLimArrayBS[(int)channel].RpgProvider = StepFactory.Fixed(1);
            m_positiveOffsetLimArrayBS[(int)channel].StepProvider = StepFactory.Fixed(5);
            //
            // m_offsetPosLimArrayMS
            //
            m_positiveOffsetLimArrayMS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            m_positiveOffsetLimArrayMS[(int)channel].DefaultValue = 0;
            m_positiveOffsetLimArrayMS[(int)channel].DisabledErrorMessage = "";
            m_positiveOffsetLimArrayMS[(int)channel].Key = "m_PositiveOffsetLimArrayMS_" + suffix;
            m_positiveOffsetLimArrayMS[(int)channel].MaxValue = 50;
            m_positiveOffsetLimArrayMS[(int)channel].MinValue = -150;
            m_positiveOffsetLimArrayMS[(int)channel].RpgProvider = StepFactory.Fixed(1);
            m_positiveOffsetLimArrayMS[(int)channel].StepProvider = StepFactory.Fixed(5);
            //
            // m_offsetNegLimArrayBS
            //
            m_negativeOffsetLimArrayBS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            // Negative-side limit, with the same settings as the positive side.
            m_negativeOffsetLimArrayBS[(int)channel].DefaultValue = 0;
            m_negativeOffsetLimArrayBS[(int)channel].DisabledErrorMessage = "";
            m_negativeOffsetLimArrayBS[(int)channel].Key = "m_negativeOffsetLimArrayBS_" + suffix;
            m_negativeOffsetLimArrayBS[(int)channel].MaxValue = 50;
            m_negativeOffsetLimArrayBS[(int)channel].MinValue = -150;
            m_negativeOffsetLimArrayBS[(int)channel].RpgProvider = StepFactory.Fixed(1);
            m_negativeOffsetLimArrayBS[(int)channel].StepProvider = StepFactory.Fixed(5);
            //
            // m_offsetNegLimArrayMS
            //
            m_negativeOffsetLimArrayMS[(int)channel].Accuracy = AccuracyFactory.Fixed(2);
            m_negativeOffsetLimArrayMS[(int)channel].DefaultValue = 0;
            m_negativeOffsetLimArrayMS[(int)channel].DisabledErrorMessage = "";
            m_negativeOffsetLimArrayMS[(int)channel].Key = "m_negativeOffsetLimArrayMS_" + suffix;
            m_negativeOffsetLimArrayMS[(int)channel].MaxValue = 50;
            m_negativeOffsetLimArrayMS[(int)channel].MinValue = -150;
            m_negativeOffsetLimArrayMS[(int)channel].RpgProvider = StepFactory.Fixed(1);
            m_negativeOffsetLimArrayMS[(int)channel].StepProvider = StepFactory.Fixed(5);
        }

        /// <summary>
        /// Writes fixed start values into elements 0 to 5 of most value arrays. Each time it sets
        /// DefaultValue first and then copies it to Value, so default and current value match. It
        /// leaves filter type, filter BW, side, fail condition, the RBW and VBW auto states and the
        /// UI method arrays as ConfigureOffsetElement left them. The indexes are literal, so every
        /// array touched here must hold six elements.
        /// </summary>
        private void ConfigureDataObjectsSAMS()
        {
            // 20.0 * 1e3 = 20000 Hz for offset 0, then 40000 and 60000 Hz for offsets 1 and 2, and
            // 0 Hz for offsets 3 to 5.
            m_offsetFrequencyArrayBS[0].DefaultValue = 20.0 * 1e3;
            m_offsetFrequencyArrayBS[0].Value = m_offsetFrequencyArrayBS[0].DefaultValue;
            m_offsetFrequencyArrayBS[1].DefaultValue = 40.0 * 1e3;
            m_offsetFrequencyArrayBS[1].Value = m_offsetFrequencyArrayBS[1].DefaultValue;
            m_offsetFrequencyArrayBS[2].DefaultValue = 60.0 * 1e3;
            m_offsetFrequencyArrayBS[2].Value = m_offsetFrequencyArrayBS[2].DefaultValue;
            m_offsetFrequencyArrayBS[3].DefaultValue = 0.0 * 1e3;
            m_offsetFrequencyArrayBS[3].Value = m_offsetFrequencyArrayBS[3].DefaultValue;
            m_offsetFrequencyArrayBS[4].DefaultValue = 0.0 * 1e3;
            m_offsetFrequencyArrayBS[4].Value = m_offsetFrequencyArrayBS[4].DefaultValue;
            m_offsetFrequencyArrayBS[5].DefaultValue = 0.0 * 1e3;
            m_offsetFrequencyArrayBS[5].Value = m_offsetFrequencyArrayBS[5].DefaultValue;

            m_offsetFrequencyArrayMS[0].DefaultValue = 20.0 * 1e3;
            m_offsetFrequencyArrayMS[0].Value = m_offsetFrequencyArrayMS[0].DefaultValue;
            m_offsetFrequencyArrayMS[1].DefaultValue = 40.0 * 1e3;
            m_offsetFrequencyArrayMS[1].Value = m_offsetFrequencyArrayMS[1].DefaultValue;
            m_offsetFrequencyArrayMS[2].DefaultValue = 60.0 * 1e3;
            m_offsetFrequencyArrayMS[2].Value = m_offsetFrequencyArrayMS[2].DefaultValue;
            m_offsetFrequencyArrayMS[3].DefaultValue = 0.0 * 1e3;
            m_offsetFrequencyArrayMS[3].Value = m_offsetFrequencyArrayMS[3].DefaultValue;
            m_offsetFrequencyArrayMS[4].DefaultValue = 0.0 * 1e3;
            m_offsetFrequencyArrayMS[4].Value = m_offsetFrequencyArrayMS[4].DefaultValue;
            m_offsetFrequencyArrayMS[5].DefaultValue = 0.0 * 1e3;
            m_offsetFrequencyArrayMS[5].Value = m_offsetFrequencyArrayMS[5].DefaultValue;

            // Only offset 0 starts on; offsets 1 to 5 start off. Element 0 was already set true in
            // ConfigureComponent.
            m_offsetFrequencyStateArrayBS[0].DefaultValue = true;
            m_offsetFrequencyStateArrayBS[0].Value = m_offsetFrequencyStateArrayBS[0].DefaultValue;
            m_offsetFrequencyStateArrayBS[1].DefaultValue = false;
            m_offsetFrequencyStateArrayBS[1].Value = m_offsetFrequencyStateArrayBS[1].DefaultValue;
            m_offsetFrequencyStateArrayBS[2].DefaultValue = false;
            m_offsetFrequencyStateArrayBS[2].Value = m_offsetFrequencyStateArrayBS[2].DefaultValue;
            m_offsetFrequencyStateArrayBS[3].DefaultValue = false;
            m_offsetFrequencyStateArrayBS[3].Value = m_offsetFrequencyStateArrayBS[3].DefaultValue;
            m_offsetFrequencyStateArrayBS[4].DefaultValue = false;
            m_offsetFrequencyStateArrayBS[4].Value = m_offsetFrequencyStateArrayBS[4].DefaultValue;
            m_offsetFrequencyStateArrayBS[5].DefaultValue = false;
            m_offsetFrequencyStateArrayBS[5].Value = m_offsetFrequencyStateArrayBS[5].DefaultValue;

            m_offsetFrequencyStateArrayMS[0].DefaultValue = true;
            m_offsetFrequencyStateArrayMS[0].Value = m_offsetFrequencyStateArrayMS[0].DefaultValue;
            m_offsetFrequencyStateArrayMS[1].DefaultValue = false;
            m_offsetFrequencyStateArrayMS[1].Value = m_offsetFrequencyStateArrayMS[1].DefaultValue;
            m_offsetFrequencyStateArrayMS[2].DefaultValue = false;
            m_offsetFrequencyStateArrayMS[2].Value = m_offsetFrequencyStateArrayMS[2].DefaultValue;
            m_offsetFrequencyStateArrayMS[3].DefaultValue = false;
            m_offsetFrequencyStateArrayMS[3].Value = m_offsetFrequencyStateArrayMS[3].DefaultValue;
            m_offsetFrequencyStateArrayMS[4].DefaultValue = false;
            m_offsetFrequencyStateArrayMS[4].Value = m_offsetFrequencyStateArrayMS[4].DefaultValue;
            m_offsetFrequencyStateArrayMS[5].DefaultValue = false;
            m_offsetFrequencyStateArrayMS[5].Value = m_offsetFrequencyStateArrayMS[5].DefaultValue;

            // 14.0 * 1e3 = 14000 Hz for all offsets in both bands. For MS this replaces the 0 set
            // in ConfigureOffsetElement.
            m_offsetIntegrationBandWidthArrayBS[0].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayBS[0].Value = m_offsetIntegrationBandWidthArrayBS[0].DefaultValue;
            m_offsetIntegrationBandWidthArrayBS[1].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayBS[1].Value = m_offsetIntegrationBandWidthArrayBS[1].DefaultValue;
            m_offsetIntegrationBandWidthArrayBS[2].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayBS[2].Value = m_offsetIntegrationBandWidthArrayBS[2].DefaultValue;
            m_offsetIntegrationBandWidthArrayBS[3].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayBS[3].Value = m_offsetIntegrationBandWidthArrayBS[3].DefaultValue;
            m_offsetIntegrationBandWidthArrayBS[4].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayBS[4].Value = m_offsetIntegrationBandWidthArrayBS[4].DefaultValue;
            m_offsetIntegrationBandWidthArrayBS[5].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayBS[5].Value = m_offsetIntegrationBandWidthArrayBS[5].DefaultValue;

            m_offsetIntegrationBandWidthArrayMS[0].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayMS[0].Value = m_offsetIntegrationBandWidthArrayMS[0].DefaultValue;
            m_offsetIntegrationBandWidthArrayMS[1].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayMS[1].Value = m_offsetIntegrationBandWidthArrayMS[1].DefaultValue;
            m_offsetIntegrationBandWidthArrayMS[2].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayMS[2].Value = m_offsetIntegrationBandWidthArrayMS[2].DefaultValue;
            m_offsetIntegrationBandWidthArrayMS[3].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayMS[3].Value = m_offsetIntegrationBandWidthArrayMS[3].DefaultValue;
            m_offsetIntegrationBandWidthArrayMS[4].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayMS[4].Value = m_offsetIntegrationBandWidthArrayMS[4].DefaultValue;
            m_offsetIntegrationBandWidthArrayMS[5].DefaultValue = 14.0 * 1e3;
            m_offsetIntegrationBandWidthArrayMS[5].Value = m_offsetIntegrationBandWidthArrayMS[5].DefaultValue;

            // 200.0 * 1e3 * 1.1 gives 220 kHz, within the 1 Hz to 8 MHz range. The same figure is
            // used for both bands and for the HW arrays.
            m_offsetResBwArrayBS_UI[0].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_UI[0].Value = m_offsetResBwArrayBS_UI[0].DefaultValue;
            m_offsetResBwArrayBS_UI[1].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_UI[1].Value = m_offsetResBwArrayBS_UI[1].DefaultValue;
            m_offsetResBwArrayBS_UI[2].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_UI[2].Value = m_offsetResBwArrayBS_UI[2].DefaultValue;
            m_offsetResBwArrayBS_UI[3].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_UI[3].Value = m_offsetResBwArrayBS_UI[3].DefaultValue;
            m_offsetResBwArrayBS_UI[4].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_UI[4].Value = m_offsetResBwArrayBS_UI[4].DefaultValue;
            m_offsetResBwArrayBS_UI[5].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_UI[5].Value = m_offsetResBwArrayBS_UI[5].DefaultValue;

            m_offsetResBwArrayMS_UI[0].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_UI[0].Value = m_offsetResBwArrayMS_UI[0].DefaultValue;
            m_offsetResBwArrayMS_UI[1].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_UI[1].Value = m_offsetResBwArrayMS_UI[1].DefaultValue;
            m_offsetResBwArrayMS_UI[2].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_UI[2].Value = m_offsetResBwArrayMS_UI[2].DefaultValue;
            m_offsetResBwArrayMS_UI[3].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_UI[3].Value = m_offsetResBwArrayMS_UI[3].DefaultValue;
            m_offsetResBwArrayMS_UI[4].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_UI[4].Value = m_offsetResBwArrayMS_UI[4].DefaultValue;
            m_offsetResBwArrayMS_UI[5].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_UI[5].Value = m_offsetResBwArrayMS_UI[5].DefaultValue;

            // The HW RBW start value equals the UI RBW start value, 220 kHz.
            m_offsetResBwArrayBS_HW[0].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_HW[0].Value = m_offsetResBwArrayBS_HW[0].DefaultValue;
            m_offsetResBwArrayBS_HW[1].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_HW[1].Value = m_offsetResBwArrayBS_HW[1].DefaultValue;
            m_offsetResBwArrayBS_HW[2].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_HW[2].Value = m_offsetResBwArrayBS_HW[2].DefaultValue;
            m_offsetResBwArrayBS_HW[3].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_HW[3].Value = m_offsetResBwArrayBS_HW[3].DefaultValue;
            m_offsetResBwArrayBS_HW[4].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_HW[4].Value = m_offsetResBwArrayBS_HW[4].DefaultValue;
            m_offsetResBwArrayBS_HW[5].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayBS_HW[5].Value = m_offsetResBwArrayBS_HW[5].DefaultValue;

            m_offsetResBwArrayMS_HW[0].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_HW[0].Value = m_offsetResBwArrayMS_HW[0].DefaultValue;
            m_offsetResBwArrayMS_HW[1].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_HW[1].Value = m_offsetResBwArrayMS_HW[1].DefaultValue;
            m_offsetResBwArrayMS_HW[2].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_HW[2].Value = m_offsetResBwArrayMS_HW[2].DefaultValue;
            m_offsetResBwArrayMS_HW[3].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_HW[3].Value = m_offsetResBwArrayMS_HW[3].DefaultValue;
            m_offsetResBwArrayMS_HW[4].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_HW[4].Value = m_offsetResBwArrayMS_HW[4].DefaultValue;
            m_offsetResBwArrayMS_HW[5].DefaultValue = 200.0 * 1e3 * 1.1;
            m_offsetResBwArrayMS_HW[5].Value = m_offsetResBwArrayMS_HW[5].DefaultValue;

            // 20.0 * 1e3 * 1.1 gives a 22 kHz VBW for every offset, within 1 Hz to 50 MHz.
            m_offsetVideoBwArrayBS[0].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayBS[0].Value = m_offsetVideoBwArrayBS[0].DefaultValue;
            m_offsetVideoBwArrayBS[1].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayBS[1].Value = m_offsetVideoBwArrayBS[1].DefaultValue;
            m_offsetVideoBwArrayBS[2].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayBS[2].Value = m_offsetVideoBwArrayBS[2].DefaultValue;
            m_offsetVideoBwArrayBS[3].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayBS[3].Value = m_offsetVideoBwArrayBS[3].DefaultValue;
            m_offsetVideoBwArrayBS[4].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayBS[4].Value = m_offsetVideoBwArrayBS[4].DefaultValue;
            m_offsetVideoBwArrayBS[5].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayBS[5].Value = m_offsetVideoBwArrayBS[5].DefaultValue;

            m_offsetVideoBwArrayMS[0].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayMS[0].Value = m_offsetVideoBwArrayMS[0].DefaultValue;
            m_offsetVideoBwArrayMS[1].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayMS[1].Value = m_offsetVideoBwArrayMS[1].DefaultValue;
            m_offsetVideoBwArrayMS[2].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayMS[2].Value = m_offsetVideoBwArrayMS[2].DefaultValue;
            m_offsetVideoBwArrayMS[3].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayMS[3].Value = m_offsetVideoBwArrayMS[3].DefaultValue;
            m_offsetVideoBwArrayMS[4].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayMS[4].Value = m_offsetVideoBwArrayMS[4].DefaultValue;
            m_offsetVideoBwArrayMS[5].DefaultValue = 20.0 * 1e3 * 1.1;
            m_offsetVideoBwArrayMS[5].Value = m_offsetVideoBwArrayMS[5].DefaultValue;

            // The boolean method stays false for all offsets, as ConfigureOffsetElement already
            // set it.
            m_offsetMethodArrayBS[0].DefaultValue = false;
            m_offsetMethodArrayBS[0].Value = m_offsetMethodArrayBS[0].DefaultValue;
            m_offsetMethodArrayBS[1].DefaultValue = false;
            m_offsetMethodArrayBS[1].Value = m_offsetMethodArrayBS[1].DefaultValue;
            m_offsetMethodArrayBS[2].DefaultValue = false;
            m_offsetMethodArrayBS[2].Value = m_offsetMethodArrayBS[2].DefaultValue;
            m_offsetMethodArrayBS[3].DefaultValue = false;
            m_offsetMethodArrayBS[3].Value = m_offsetMethodArrayBS[3].DefaultValue;
            m_offsetMethodArrayBS[4].DefaultValue = false;
            m_offsetMethodArrayBS[4].Value = m_offsetMethodArrayBS[4].DefaultValue;
            m_offsetMethodArrayBS[5].DefaultValue = false;
            m_offsetMethodArrayBS[5].Value = m_offsetMethodArrayBS[5].DefaultValue;

            m_offsetMethodArrayMS[0].DefaultValue = false;
            m_offsetMethodArrayMS[0].Value = m_offsetMethodArrayMS[0].DefaultValue;
            m_offsetMethodArrayMS[1].DefaultValue = false;
            m_offsetMethodArrayMS[1].Value = m_offsetMethodArrayMS[1].DefaultValue;
            m_offsetMethodArrayMS[2].DefaultValue = false;
            m_offsetMethodArrayMS[2].Value = m_offsetMethodArrayMS[2].DefaultValue;
            m_offsetMethodArrayMS[3].DefaultValue = false;
            m_offsetMethodArrayMS[3].Value = m_offsetMethodArrayMS[3].DefaultValue;
            m_offsetMethodArrayMS[4].DefaultValue = false;
            m_offsetMethodArrayMS[4].Value = m_offsetMethodArrayMS[4].DefaultValue;
            m_offsetMethodArrayMS[5].DefaultValue = false;
            m_offsetMethodArrayMS[5].Value = m_offsetMethodArrayMS[5].DefaultValue;

            // Alpha of 0.22, matching the per-element default already set.
            m_offsetFilterAlphaArrayBS[0].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayBS[0].Value = m_offsetFilterAlphaArrayBS[0].DefaultValue;
            m_offsetFilterAlphaArrayBS[1].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayBS[1].Value = m_offsetFilterAlphaArrayBS[1].DefaultValue;
            m_offsetFilterAlphaArrayBS[2].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayBS[2].Value = m_offsetFilterAlphaArrayBS[2].DefaultValue;
            m_offsetFilterAlphaArrayBS[3].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayBS[3].Value = m_offsetFilterAlphaArrayBS[3].DefaultValue;
            m_offsetFilterAlphaArrayBS[4].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayBS[4].Value = m_offsetFilterAlphaArrayBS[4].DefaultValue;
            m_offsetFilterAlphaArrayBS[5].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayBS[5].Value = m_offsetFilterAlphaArrayBS[5].DefaultValue;

            m_offsetFilterAlphaArrayMS[0].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayMS[0].Value = m_offsetFilterAlphaArrayMS[0].DefaultValue;
            m_offsetFilterAlphaArrayMS[1].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayMS[1].Value = m_offsetFilterAlphaArrayMS[1].DefaultValue;
            m_offsetFilterAlphaArrayMS[2].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayMS[2].Value = m_offsetFilterAlphaArrayMS[2].DefaultValue;
            m_offsetFilterAlphaArrayMS[3].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayMS[3].Value = m_offsetFilterAlphaArrayMS[3].DefaultValue;
            m_offsetFilterAlphaArrayMS[4].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayMS[4].Value = m_offsetFilterAlphaArrayMS[4].DefaultValue;
            m_offsetFilterAlphaArrayMS[5].DefaultValue = 0.22;
            m_offsetFilterAlphaArrayMS[5].Value = m_offsetFilterAlphaArrayMS[5].DefaultValue;

            //--------------------NR Specific----------------------//
            //
            // m_offsetFreqDefineArray
            //
            m_offsetFreqDefineArray[0].DefaultValue = OffsetFreqDefineType.Center;
            // Freq define is set to Center for both elements once more.
            m_offsetFreqDefineArray[0].Value = OffsetFreqDefineType.Center;
            m_offsetFreqDefineArray[1].DefaultValue = OffsetFreqDefineType.Center;
            m_offsetFreqDefineArray[1].Value = OffsetFreqDefineType.Center;
            //
            // m_offsetAbsLimitArrayBS
            //
            m_offsetAbsLimitArrayBS[0].DefaultValue = 0;
            // Absolute limit default and value become 0 dBm, replacing the default of 50 from
            // ConfigureOffsetElement.
            m_offsetAbsLimitArrayBS[0].Value = m_offsetAbsLimitArrayBS[0].DefaultValue;
            m_offsetAbsLimitArrayBS[1].DefaultValue = 0;
            m_offsetAbsLimitArrayBS[1].Value = m_offsetAbsLimitArrayBS[1].DefaultValue;
            m_offsetAbsLimitArrayBS[2].DefaultValue = 0;
            m_offsetAbsLimitArrayBS[2].Value = m_offsetAbsLimitArrayBS[2].DefaultValue;
            m_offsetAbsLimitArrayBS[3].DefaultValue = 0;
            m_offsetAbsLimitArrayBS[3].Value = m_offsetAbsLimitArrayBS[3].DefaultValue;
            m_offsetAbsLimitArrayBS[4].DefaultValue = 0;
            m_offsetAbsLimitArrayBS[4].Value = m_offsetAbsLimitArrayBS[4].DefaultValue;
            m_offsetAbsLimitArrayBS[5].DefaultValue = 0;
            m_offsetAbsLimitArrayBS[5].Value = m_offsetAbsLimitArrayBS[5].DefaultValue;
            //
            // m_offsetAbsLimitArrayMS
            //
            m_offsetAbsLimitArrayMS[0].DefaultValue = 0;
            m_offsetAbsLimitArrayMS[0].Value = m_offsetAbsLimitArrayMS[0].DefaultValue;
            m_offsetAbsLimitArrayMS[1].DefaultValue = 0;
            m_offsetAbsLimitArrayMS[1].Value = m_offsetAbsLimitArrayMS[1].DefaultValue;
            m_offsetAbsLimitArrayMS[2].DefaultValue = 0;
            m_offsetAbsLimitArrayMS[2].Value = m_offsetAbsLimitArrayMS[2].DefaultValue;
            m_offsetAbsLimitArrayMS[3].DefaultValue = 0;
            m_offsetAbsLimitArrayMS[3].Value = m_offsetAbsLimitArrayMS[3].DefaultValue;
            m_offsetAbsLimitArrayMS[4].DefaultValue = 0;
            m_offsetAbsLimitArrayMS[4].Value = m_offsetAbsLimitArrayMS[4].DefaultValue;
            m_offsetAbsLimitArrayMS[5].DefaultValue = 0;
            m_offsetAbsLimitArrayMS[5].Value = m_offsetAbsLimitArrayMS[5].DefaultValue;
            //
            // m_offsetCarRelLimArrayBS
            //
            m_offsetCarRelLimArrayBS[0].DefaultValue = -45;
            // Carrier-relative limits of -45 and -60 for offsets 0 and 1 and 0 for the rest, all
            // inside -150 to 50.
            m_offsetCarRelLimArrayBS[0].Value = m_offsetCarRelLimArrayBS[0].DefaultValue;
            m_offsetCarRelLimArrayBS[1].DefaultValue = -60;
            m_offsetCarRelLimArrayBS[1].Value = m_offsetCarRelLimArrayBS[1].DefaultValue;
            m_offsetCarRelLimArrayBS[2].DefaultValue = 0;
            m_offsetCarRelLimArrayBS[2].Value = m_offsetCarRelLimArrayBS[2].DefaultValue;
            m_offsetCarRelLimArrayBS[3].DefaultValue = 0;
            m_offsetCarRelLimArrayBS[3].Value = m_offsetCarRelLimArrayBS[3].DefaultValue;
            m_offsetCarRelLimArrayBS[4].DefaultValue = 0;
            m_offsetCarRelLimArrayBS[4].Value = m_offsetCarRelLimArrayBS[4].DefaultValue;
            m_offsetCarRelLimArrayBS[5].DefaultValue = 0;
            m_offsetCarRelLimArrayBS[5].Value = m_offsetCarRelLimArrayBS[5].DefaultValue;
            //
            // m_offsetCarRelLimArrayMS
            //
            m_offsetCarRelLimArrayMS[0].DefaultValue = -45;
            m_offsetCarRelLimArrayMS[0].Value = m_offsetCarRelLimArrayMS[0].DefaultValue;
            m_offsetCarRelLimArrayMS[1].DefaultValue = -60;
            m_offsetCarRelLimArrayMS[1].Value = m_offsetCarRelLimArrayMS[1].DefaultValue;
            m_offsetCarRelLimArrayMS[2].DefaultValue = 0;
            m_offsetCarRelLimArrayMS[2].Value = m_offsetCarRelLimArrayMS[2].DefaultValue;
            m_offsetCarRelLimArrayMS[3].DefaultValue = 0;
            m_offsetCarRelLimArrayMS[3].Value = m_offsetCarRelLimArrayMS[3].DefaultValue;
            m_offsetCarRelLimArrayMS[4].DefaultValue = 0;
            m_offsetCarRelLimArrayMS[4].Value = m_offsetCarRelLimArrayMS[4].DefaultValue;
            m_offsetCarRelLimArrayMS[5].DefaultValue = 0;
            m_offsetCarRelLimArrayMS[5].Value = m_offsetCarRelLimArrayMS[5].DefaultValue;
            //
            // m_offsetPsdRelLimArrayBS
            //
            m_offsetPsdRelLimArrayBS[0].DefaultValue = -28.87;
            // PSD-relative limits of -28.87 and -43.87 for offsets 0 and 1 and 0 for the rest.
            // Each is 16.13 above the carrier-relative value at the same offset: -45 + 16.13 =
            // -28.87 and -60 + 16.13 = -43.87.
            m_offsetPsdRelLimArrayBS[0].Value = m_offsetPsdRelLimArrayBS[0].DefaultValue;
            m_offsetPsdRelLimArrayBS[1].DefaultValue = -43.87;
            m_offsetPsdRelLimArrayBS[1].Value = m_offsetPsdRelLimArrayBS[1].DefaultValue;
            m_offsetPsdRelLimArrayBS[2].DefaultValue = 0;
            m_offsetPsdRelLimArrayBS[2].Value = m_offsetPsdRelLimArrayBS[2].DefaultValue;
            m_offsetPsdRelLimArrayBS[3].DefaultValue = 0;
            m_offsetPsdRelLimArrayBS[3].Value = m_offsetPsdRelLimArrayBS[3].DefaultValue;
            m_offsetPsdRelLimArrayBS[4].DefaultValue = 0;
            m_offsetPsdRelLimArrayBS[4].Value = m_offsetPsdRelLimArrayBS[4].DefaultValue;
            m_offsetPsdRelLimArrayBS[5].DefaultValue = 0;
            m_offsetPsdRelLimArrayBS[5].Value = m_offsetPsdRelLimArrayBS[5].DefaultValue;
            //
            // m_offsetPsdRelLimArrayMS
            //
            m_offsetPsdRelLimArrayMS[0].DefaultValue = -28.87;
            m_offsetPsdRelLimArrayMS[0].Value = m_offsetPsdRelLimArrayMS[0].DefaultValue;
            m_offsetPsdRelLimArrayMS[1].DefaultValue = -43.87;
            m_offsetPsdRelLimArrayMS[1].Value = m_offsetPsdRelLimArrayMS[1].DefaultValue;
            m_offsetPsdRelLimArrayMS[2].DefaultValue = 0;
            m_offsetPsdRelLimArrayMS[2].Value = m_offsetPsdRelLimArrayMS[2].DefaultValue;
            m_offsetPsdRelLimArrayMS[3].DefaultValue = 0;
            m_offsetPsdRelLimArrayMS[3].Value = m_offsetPsdRelLimArrayMS[3].DefaultValue;
            m_offsetPsdRelLimArrayMS[4].DefaultValue = 0;
            m_offsetPsdRelLimArrayMS[4].Value = m_offsetPsdRelLimArrayMS[4].DefaultValue;
            m_offsetPsdRelLimArrayMS[5].DefaultValue = 0;
            m_offsetPsdRelLimArrayMS[5].Value = m_offsetPsdRelLimArrayMS[5].DefaultValue;
            //
            // m_offsetPosLimArrayBS
            //
            m_positiveOffsetLimArrayBS[0].DefaultValue = -45;
            // Positive-side limits copy the carrier-relative pattern: -45, -60, then 0.
            m_positiveOffsetLimArrayBS[0].Value = m_positiveOffsetLimArrayBS[0].DefaultValue;
            m_positiveOffsetLimArrayBS[1].DefaultValue = -60;
            m_positiveOffsetLimArrayBS[1].Value = m_positiveOffsetLimArrayBS[1].DefaultValue;
            m_positiveOffsetLimArrayBS[2].DefaultValue = 0;
            m_positiveOffsetLimArrayBS[2].Value = m_positiveOffsetLimArrayBS[2].DefaultValue;
            m_positiveOffsetLimArrayBS[3].DefaultValue = 0;
            m_positiveOffsetLimArrayBS[3].Value = m_positiveOffsetLimArrayBS[3].DefaultValue;
            m_positiveOffsetLimArrayBS[4].DefaultValue = 0;
            m_positiveOffsetLimArrayBS[4].Value = m_positiveOffsetLimArrayBS[4].DefaultValue;
            m_positiveOffsetLimArrayBS[5].DefaultValue = 0;
            m_positiveOffsetLimArrayBS[5].Value = m_positiveOffsetLimArrayBS[5].DefaultValue;
            //
            // m_offsetPosLimArrayMS
            //
            m_positiveOffsetLimArrayMS[0].DefaultValue = -45;
            m_positiveOffsetLimArrayMS[0].Value = m_positiveOffsetLimArrayMS[0].DefaultValue;
            m_positiveOffsetLimArrayMS[1].DefaultValue = -60;
            m_positiveOffsetLimArrayMS[1].Value = m_positiveOffsetLimArrayMS[1].DefaultValue;
            m_positiveOffsetLimArrayMS[2].DefaultValue = 0;
            m_positiveOffsetLimArrayMS[2].Value = m_positiveOffsetLimArrayMS[2].DefaultValue;
            m_positiveOffsetLimArrayMS[3].DefaultValue = 0;
            m_positiveOffsetLimArrayMS[3].Value = m_positiveOffsetLimArrayMS[3].DefaultValue;
            m_positiveOffsetLimArrayMS[4].DefaultValue = 0;
            m_positiveOffsetLimArrayMS[4].Value = m_positiveOffsetLimArrayMS[4].DefaultValue;
            m_positiveOffsetLimArrayMS[5].DefaultValue = 0;
            m_positiveOffsetLimArrayMS[5].Value = m_positiveOffsetLimArrayMS[5].DefaultValue;
            //
            // m_offsetNegLimArrayBS
            //
            m_negativeOffsetLimArrayBS[0].DefaultValue = -45;
            // Negative-side limits use the same -45, -60, 0 pattern.
            m_negativeOffsetLimArrayBS[0].Value = m_negativeOffsetLimArrayBS[0].DefaultValue;
            m_negativeOffsetLimArrayBS[1].DefaultValue = -60;
            m_negativeOffsetLimArrayBS[1].Value = m_negativeOffsetLimArrayBS[1].DefaultValue;
            m_negativeOffsetLimArrayBS[2].DefaultValue = 0;
            m_negativeOffsetLimArrayBS[2].Value = m_negativeOffsetLimArrayBS[2].DefaultValue;
            m_negativeOffsetLimArrayBS[3].DefaultValue = 0;
            m_negativeOffsetLimArrayBS[3].Value = m_negativeOffsetLimArrayBS[3].DefaultValue;
            m_negativeOffsetLimArrayBS[4].DefaultValue = 0;
            m_negativeOffsetLimArrayBS[4].Value = m_negativeOffsetLimArrayBS[4].DefaultValue;
            m_negativeOffsetLimArrayBS[5].DefaultValue = 0;
            m_negativeOffsetLimArrayBS[5].Value = m_negativeOffsetLimArrayBS[5].DefaultValue;
            //
            // m_offsetNegLimArrayMS
            //
            m_negativeOffsetLimArrayMS[0].DefaultValue = -45;
            m_negativeOffsetLimArrayMS[0].Value = m_negativeOffsetLimArrayMS[0].DefaultValue;
            m_negativeOffsetLimArrayMS[1].DefaultValue = -60;
            m_negativeOffsetLimArrayMS[1].Value = m_negativeOffsetLimArrayMS[1].DefaultValue;
            m_negativeOffsetLimArrayMS[2].DefaultValue = 0;
            m_negativeOffsetLimArrayMS[2].Value = m_negativeOffsetLimArrayMS[2].DefaultValue;
            m_negativeOffsetLimArrayMS[3].DefaultValue = 0;
            m_negativeOffsetLimArrayMS[3].Value = m_negativeOffsetLimArrayMS[3].DefaultValue;
            m_negativeOffsetLimArrayMS[4].DefaultValue = 0;
            m_negativeOffsetLimArrayMS[4].Value = m_negativeOffsetLimArrayMS[4].DefaultValue;
            m_negativeOffsetLimArrayMS[5].DefaultValue = 0;
            m_negativeOffsetLimArrayMS[5].Value = m_negativeOffsetLimArrayMS[5].DefaultValue;
        }

        /// <summary>
        /// Joins a two-slot list with its per-band arrays both ways. A list written (slot 0 BS,
        /// slot 1 MS) sets the per-offset elements its entries stand for, which the measurement
        /// reads; every change of such an element, and a list written with other than six
        /// entries, runs setList again, so the list answers the six current values.
        /// </summary>
        private void JoinList(IParameterArray list, IParameterArray arrayBS, IParameterArray arrayMS, Action setList)
        {
            // Indexed by slot, so slot 0 pairs with the BS array and slot 1 with the MS array.
            IParameterArray[] arrays = new IParameterArray[] { arrayBS, arrayMS };
            for (int slot = 0; slot < 2; slot++)
            {
                // entry and array are declared inside the loop body, so each anonymous handler
                // captures its own slot's pair rather than the last one.
                IParameter entry = list[slot];
                IParameterArray array = arrays[slot];
                // Runs whenever a list slot changes, whether the change comes from SCPI or from
                // setList itself.
                entry.ValueChanged += delegate
                {
                    // The slot's value is read through IDataObject and cast to ListValue.
                    ListValue value = (ListValue)((IDataObject)entry).Value;
                    // Copies min(Length, 6) values in order. A three-entry BS write of [true,
                    // false, true] sets BS elements 0 to 2 and leaves 3 to 5 as they were; an
                    // eight-entry write copies only the first six. Each element write can fire
                    // that element's handler below, which runs setList.
                    for (int i = 0; i < value.Length && i < c_NumberOfOffsets; i++)
                    {
                        ((IDataObject)array[i]).Value = value[i];
                    }
                    // Any length other than six runs setList, which rewrites both slots with the
                    // six current values. The three-entry example ends as a six-entry list whose
                    // last three entries are the untouched elements. An empty list copies nothing
                    // and is replaced the same way.
                    if (value.Length != c_NumberOfOffsets) setList();
                };
                // Every element of the band's array, all six, gets a handler.
                for (int i = 0; i < c_NumberOfOffsets; i++)
                {
                    // setList rebuilds both slots, so a change in one BS element also rewrites the
                    // MS slot with its unchanged values.
                    array[i].ValueChanged += delegate { setList(); };
                }
            }
        }

        /// <summary>
        /// Reads the current Value of elements 0 to 5 into a new bool[6] and wraps it as a
        /// ListValue for each band. Later element changes reach the list only when this runs again
        /// through the JoinList handlers.
        /// </summary>
        private void SetOffsetFrequencyStateList()
        {
            bool[] value_array_BS = new bool[6] { m_offsetFrequencyStateArrayBS[0].Value, m_offsetFrequencyStateArrayBS[1].Value, m_offsetFrequencyStateArrayBS[2].Value, m_offsetFrequencyStateArrayBS[3].Value, m_offsetFrequencyStateArrayBS[4].Value, m_offsetFrequencyStateArrayBS[5].Value };
            // Once JoinList has run, this assignment fires the slot-0 handler, which copies the
            // same six values back into the BS array.
            this.m_offsetFrequencyStateListArray[0].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_BS);

            // Boolean and bool are the same type. The MS slot gets its own six-value copy.
            Boolean[] value_array_MS = new bool[6] { m_offsetFrequencyStateArrayMS[0].Value, m_offsetFrequencyStateArrayMS[1].Value, m_offsetFrequencyStateArrayMS[2].Value, m_offsetFrequencyStateArrayMS[3].Value, m_offsetFrequencyStateArrayMS[4].Value, m_offsetFrequencyStateArrayMS[5].Value };
            this.m_offsetFrequencyStateListArray[1].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_MS);
        }

        /// <summary>
        /// Builds the RBW mode lists the same way, from m_offsetResBwModeArrayBS and
        /// m_offsetResBwModeArrayMS.
        /// </summary>
        private void SetOffsetInfoBwModeList()
        {
            Boolean[] value_array_BS = new bool[6] { m_offsetResBwModeArrayBS[0].Value, m_offsetResBwModeArrayBS[1].Value, m_offsetResBwModeArrayBS[2].Value, m_offsetResBwModeArrayBS[3].Value, m_offsetResBwModeArrayBS[4].Value, m_offsetResBwModeArrayBS[5].Value };
            this.m_offsetResBwModeListArray[0].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_BS);

            Boolean[] value_array_MS = new bool[6] { m_offsetResBwModeArrayMS[0].Value, m_offsetResBwModeArrayMS[1].Value, m_offsetResBwModeArrayMS[2].Value, m_offsetResBwModeArrayMS[3].Value, m_offsetResBwModeArrayMS[4].Value, m_offsetResBwModeArrayMS[5].Value };
            this.m_offsetResBwModeListArray[1].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_MS);
        }

        /// <summary>
        /// Same pattern for the VBW auto state arrays.
        /// </summary>
        private void SetOffsetVideoBwStateList()
        {
            Boolean[] value_array_BS = new bool[6] { m_offsetVideoBwStateArrayBS[0].Value, m_offsetVideoBwStateArrayBS[1].Value, m_offsetVideoBwStateArrayBS[2].Value, m_offsetVideoBwStateArrayBS[3].Value, m_offsetVideoBwStateArrayBS[4].Value, m_offsetVideoBwStateArrayBS[5].Value };
            this.m_offsetVideoBwStateListArray[0].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_BS);

            Boolean[] value_array_MS = new bool[6] { m_offsetVideoBwStateArrayMS[0].Value, m_offsetVideoBwStateArrayMS[1].Value, m_offsetVideoBwStateArrayMS[2].Value, m_offsetVideoBwStateArrayMS[3].Value, m_offsetVideoBwStateArrayMS[4].Value, m_offsetVideoBwStateArrayMS[5].Value };
            this.m_offsetVideoBwStateListArray[1].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_MS);
        }

        /// <summary>
        /// Each enum element's Value is read through an explicit cast to FilterType, so it must
        /// hold a FilterType. The typed array then goes into a ListValue.
        /// </summary>
        private void SetOffsetFilterTypeList()
        {
            FilterType[] value_array_BS = new FilterType[6] { (FilterType)m_offsetFilterTypeArrayBS[0].Value, (FilterType)m_offsetFilterTypeArrayBS[1].Value, (FilterType)m_offsetFilterTypeArrayBS[2].Value, (FilterType)m_offsetFilterTypeArrayBS[3].Value, (FilterType)m_offsetFilterTypeArrayBS[4].Value, (FilterType)m_offsetFilterTypeArrayBS[5].Value };
            this.m_offsetFilterTypeListArray[0].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_BS);

            FilterType[] value_array_MS = new FilterType[6] { (FilterType)m_offsetFilterTypeArrayMS[0].Value, (FilterType)m_offsetFilterTypeArrayMS[1].Value, (FilterType)m_offsetFilterTypeArrayMS[2].Value, (FilterType)m_offsetFilterTypeArrayMS[3].Value, (FilterType)m_offsetFilterTypeArrayMS[4].Value, (FilterType)m_offsetFilterTypeArrayMS[5].Value };
            this.m_offsetFilterTypeListArray[1].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_MS);
        }      

        /// <summary>
        /// Same cast-and-wrap pattern for FilterBW.
        /// </summary>
        private void SetOffsetFilterBwList()
        {

            FilterBW[] value_array_BS = new FilterBW[6] { (FilterBW)m_offsetFilterBwArrayBS[0].Value, (FilterBW)m_offsetFilterBwArrayBS[1].Value, (FilterBW)m_offsetFilterBwArrayBS[2].Value, (FilterBW)m_offsetFilterBwArrayBS[3].Value, (FilterBW)m_offsetFilterBwArrayBS[4].Value, (FilterBW)m_offsetFilterBwArrayBS[5].Value };
            this.m_offsetFilterBwListArray[0].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_BS);

            FilterBW[] value_array_MS = new FilterBW[6] { (FilterBW)m_offsetFilterBwArrayMS[0].Value, (FilterBW)m_offsetFilterBwArrayMS[1].Value, (FilterBW)m_offsetFilterBwArrayMS[2].Value, (FilterBW)m_offsetFilterBwArrayMS[3].Value, (FilterBW)m_offsetFilterBwArrayMS[4].Value, (FilterBW)m_offsetFilterBwArrayMS[5].Value };
            this.m_offsetFilterBwListArray[1].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_MS);
        }

        /// <summary>
        /// Reads the boolean method arrays, not the OffsetMethod UI arrays.
        /// </summary>
        private void SetOffsetMethodList()
        {
            Boolean[] value_array_BS = new bool[6] { m_offsetMethodArrayBS[0].Value, m_offsetMethodArrayBS[1].Value, m_offsetMethodArrayBS[2].Value, m_offsetMethodArrayBS[3].Value, m_offsetMethodArrayBS[4].Value, m_offsetMethodArrayBS[5].Value };
            this.m_offsetMethodListArray[0].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_BS);

            Boolean[] value_array_MS = new bool[6] { m_offsetMethodArrayMS[0].Value, m_offsetMethodArrayMS[1].Value, m_offsetMethodArrayMS[2].Value, m_offsetMethodArrayMS[3].Value, m_offsetMethodArrayMS[4].Value, m_offsetMethodArrayMS[5].Value };
            this.m_offsetMethodListArray[1].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_MS);
        }

        /// <summary>
        /// Side selection per band, cast to OffsetSideSelection.
        /// </summary>
        private void SetOffsetSideList()
        {
            OffsetSideSelection[] value_array_BS = new OffsetSideSelection[6] { (OffsetSideSelection)m_offsetSideArrayBS[0].Value, (OffsetSideSelection)m_offsetSideArrayBS[1].Value, (OffsetSideSelection)m_offsetSideArrayBS[2].Value, (OffsetSideSelection)m_offsetSideArrayBS[3].Value, (OffsetSideSelection)m_offsetSideArrayBS[4].Value, (OffsetSideSelection)m_offsetSideArrayBS[5].Value };
            this.m_offsetSideListArray[0].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_BS);

            OffsetSideSelection[] value_array_MS = new OffsetSideSelection[6] { (OffsetSideSelection)m_offsetSideArrayMS[0].Value, (OffsetSideSelection)m_offsetSideArrayMS[1].Value, (OffsetSideSelection)m_offsetSideArrayMS[2].Value, (OffsetSideSelection)m_offsetSideArrayMS[3].Value, (OffsetSideSelection)m_offsetSideArrayMS[4].Value, (OffsetSideSelection)m_offsetSideArrayMS[5].Value };
            this.m_offsetSideListArray[1].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_MS);
        }

        /// <summary>
        /// Uses SAListValue&lt;double&gt; instead of ListValue, matching the typed alpha list. The
        /// values are the doubles of elements 0 to 5.
        /// </summary>
        private void SetOffsetFilterAlphaList()
        {
            double[] value_array_BS = new double[6] { m_offsetFilterAlphaArrayBS[0].Value, m_offsetFilterAlphaArrayBS[1].Value, m_offsetFilterAlphaArrayBS[2].Value, m_offsetFilterAlphaArrayBS[3].Value, m_offsetFilterAlphaArrayBS[4].Value, m_offsetFilterAlphaArrayBS[5].Value };
            this.m_offsetFilterAlphaListArray[0].Value = new SAListValue<double>(value_array_BS);

            double[] value_array_MS = new double[6] { m_offsetFilterAlphaArrayMS[0].Value, m_offsetFilterAlphaArrayMS[1].Value, m_offsetFilterAlphaArrayMS[2].Value, m_offsetFilterAlphaArrayMS[3].Value, m_offsetFilterAlphaArrayMS[4].Value, m_offsetFilterAlphaArrayMS[5].Value };
            this.m_offsetFilterAlphaListArray[1].Value = new SAListValue<double>(value_array_MS);
        }

        /// <summary>
        /// Fail condition per band, cast to FailCondition and wrapped the same way.
        /// </summary>
        private void SetOffsetFailConditionList()
        {
            FailCondition[] value_array_BS = new FailCondition[6] { (FailCondition)m_offsetFailConditionArrayBS[0].Value, (FailCondition)m_offsetFailConditionArrayBS[1].Value, (FailCondition)m_offsetFailConditionArrayBS[2].Value, (FailCondition)m_offsetFailConditionArrayBS[3].Value, (FailCondition)m_offsetFailConditionArrayBS[4].Value, (FailCondition)m_offsetFailConditionArrayBS[5].Value };
            this.m_offsetFailConditionListArray[0].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_BS);

            FailCondition[] value_array_MS = new FailCondition[6] { (FailCondition)m_offsetFailConditionArrayMS[0].Value, (FailCondition)m_offsetFailConditionArrayMS[1].Value, (FailCondition)m_offsetFailConditionArrayMS[2].Value, (FailCondition)m_offsetFailConditionArrayMS[3].Value, (FailCondition)m_offsetFailConditionArrayMS[4].Value, (FailCondition)m_offsetFailConditionArrayMS[5].Value };
            this.m_offsetFailConditionListArray[1].Value = new Keysight.Ccl.Api.UI.ListValue(value_array_MS);
        }
        #endregion
    }
}
