/*
 * Builds and holds the measurement-local parameters for limit lines: a name, comment, Y margin, Y
 * offset, Y shift reference, control-axis offset and control-axis shift reference for each of six
 * limits, plus an emission-mask mode and value and a set of ACP limit settings. The constructor
 * creates each parameter and gives it a key, a default equal to its starting value and the
 * MeasurementLocalState save/recall type. It then copies the initial comments and names into the
 * measurement's LimitFunctionality lists. Read-only properties hand out the live parameter
 * objects. The one action, the emission-mask restore, goes into the base data dictionary and
 * resets the mode and value through DoLimitEspectrumRestore.
 */
using System;
using Agilent.SA.Application;
using Keysight.SA.Data;
using Agilent.SA.InstInterfaces;


using Keysight.Ccl.Api.UI;


namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Derives from StateFactoryBase, passing it a fixed name string; its DataDictionary is where
    /// the restore action is registered.
    /// </summary>
    public class FSPLimitStateFactory : StateFactoryBase
    {
        /// <summary>
        /// Comment and name for each limit, both NumLimits long; the constructor mirrors their
        /// starting values into the measurement's LimitFunctionality comment and description lists.
        /// </summary>
        private IStringParameterArray m_limitComment;
        private IStringParameterArray m_limitName;
        /// <summary>
        /// Action whose callback is DoLimitEspectrumRestore; it is the only object this class adds
        /// to the base DataDictionary itself.
        /// </summary>
        private ImmediateAction m_limEspRestore;
        private IEnumParameter m_limEspMode;
        private IIntParameter m_limEspValue;
        /// <summary>
        /// Per-limit Y margin, Y offset and Y shift reference in relative amplitude; each has no
        /// upper or lower bound and starts at 0.
        /// </summary>
        private IRelativeAmplitudeParameterArray m_limitYMargin;
        private IRelativeAmplitudeParameterArray m_limitYOffset;
        private IRelativeAmplitudeParameterArray m_limitYShiftRef;
        /// <summary>
        /// Per-limit control-axis shift reference and offset in time or frequency units, also
        /// unbounded and starting at 0.
        /// </summary>
        private ITimeFreqParameterArray m_limitControlShiftRef;
        private ITimeFreqParameterArray m_limitControlOffset;

        // ACP parameters
        private IBooleanParameter m_limitAcpState;
        /// <summary>
        /// Adjacent-channel limit, as a relative value and an absolute value, each paired with a
        /// boolean state flag.
        /// </summary>
        private IRelativeAmplitudeParameter m_limitAcpAdjChannelRel;
        private IBooleanParameter m_limitAcpAdjChannelRelState;

        private IAmplitudeParameter m_limitAcpAdjChannelAbs;
        private IBooleanParameter m_limitAcpAdjChannelAbsState;

        /// <summary>
        /// Alternate-channel limits are two-element arrays sized by literals in the constructor,
        /// not by NumLimits.
        /// </summary>
        private IRelativeAmplitudeParameterArray m_limitAcpAltChannelRel;
        private IBooleanParameterArray m_limitAcpAltChannelRelState;

        private IAmplitudeParameterArray m_limitAcpAltChannelAbs;
        private IBooleanParameterArray m_limitAcpAltChannelAbsState;

        
        /// <summary>
        /// Number of limit lines; it sizes the name and comment arrays, the lists copied to
        /// LimitFunctionality and the five per-limit offset and margin arrays. Changing it resizes
        /// all of these together.
        /// </summary>
        private const int NumLimits = 6;

        /// <summary>
        /// Cast from the constructor's measurement argument and used there to reach
        /// LimitFunctionality.
        /// </summary>
        private FSPMeasurement m_fspMeas;

        /// <summary>
        /// Parameterless void signature matching DoLimitEspectrumRestore, so that method can be
        /// wrapped as the action's callback.
        /// </summary>
        private delegate void DoLimitEspectrumRestoreDelegate();

        /// <summary>
        /// Each property returns the field reference, so edits made through it act on the same
        /// parameter object this class built.
        /// </summary>
        public ITimeFreqParameterArray LimitControlShiftRef
        {
            get
            {
                return m_limitControlShiftRef;
            }
        }

        public ITimeFreqParameterArray LimitControlOffset
        {
            get
            {
                return m_limitControlOffset;
            }
        }

        public IRelativeAmplitudeParameterArray LimitYMargin
        {
            get
            {
                return m_limitYMargin;
            }
        }

        public IRelativeAmplitudeParameterArray LimitYOffset
        {
            get
            {
                return m_limitYOffset;
            }
        }

        public IRelativeAmplitudeParameterArray LimitYShiftRef
        {
            get
            {
                return m_limitYShiftRef;
            }
        }

        public IStringParameterArray LimitComment
        {
            get {
                return m_limitComment;
            }
        }

        public IStringParameterArray LimitName
        {
            get
            {
                return m_limitName;
            }
        }

        /// <summary>
        /// ACP properties: the ones ending in Array expose the two-element alternate-channel
        /// arrays, the rest expose the single adjacent-channel parameters.
        /// </summary>
        public IBooleanParameter LimitAcpState
        {
            get
            {
                return m_limitAcpState;
            }
        }

        public IRelativeAmplitudeParameter LimitAcpAdjChannelRel
        {
            get
            {
                return m_limitAcpAdjChannelRel;
            }
        }

        public IBooleanParameter LimitAcpAdjChannelRelState
        {
            get
            {
                return m_limitAcpAdjChannelRelState;
            }
        }

        public IAmplitudeParameter LimitAcpAdjChannelAbs
        {
            get
            {
                return m_limitAcpAdjChannelAbs;
            }
        }

        public IBooleanParameter LimitAcpAdjChannelAbsState
        {
            get
            {
                return m_limitAcpAdjChannelAbsState;
            }
        }

        public IRelativeAmplitudeParameterArray LimitAcpAltChannelRelArray
        {
            get
            {
                return m_limitAcpAltChannelRel;
            }
        }

        public IBooleanParameterArray LimitAcpAltChannelRelStateArray
        {
            get
            {
                return m_limitAcpAltChannelRelState;
            }
        }

        public IAmplitudeParameterArray LimitAcpAltChannelAbsArray
        {
            get
            {
                return m_limitAcpAltChannelAbs;
            }
        }

        public IBooleanParameterArray LimitAcpAltChannelAbsStateArray
        {
            get
            {
                return m_limitAcpAltChannelAbsState;
            }
        }



        public FSPLimitStateFactory(IMeasurement meas, IDataDictionary data)
            : base("FSPLimitStateFactory")
        {
            // Direct cast, so a measurement of another type throws InvalidCastException before any
            // parameter is created.
            m_fspMeas = (FSPMeasurement)meas;

            // Add CCL data parameters
            m_limitComment = new StringParameterArray();
            // The loops below index 0 through NumLimits - 1 and rely on this Size.
            m_limitComment.Size = NumLimits;
            m_limitComment.Key = FSPNameStrings.LimitComment;
            m_limitComment.SaveRecallType = SaveRecallType.MeasurementLocalState;

            for (int i = 0; i < NumLimits; i++)
            {
                m_limitComment[i].DefaultValue = "";
                m_limitComment[i].Value = "";
            }

            // Copies the six comments, all empty at this point, into the measurement's comment
            // list; it runs after the loop so the copy holds the initialised values. Nothing in
            // this class pushes later comment edits into that list.
            IListParameter parentCommentList = m_fspMeas.LimitFunctionality.Comment;
            String[] tmp = new String[NumLimits];
            for (int i = 0; i < NumLimits; i++)
            {
                tmp[i] = m_limitComment[i].Value;
            }
            parentCommentList.Value = new ListValue(tmp); 


            m_limitName = new StringParameterArray();
            m_limitName.Size = NumLimits;
            m_limitName.Key = FSPNameStrings.LimitName;
            m_limitName.SaveRecallType = SaveRecallType.MeasurementLocalState;
            
            for (int i = 0; i < NumLimits; i++)
            {
                // Names default to REM followed by the one-based index: i = 0 gives REM1 and i = 5
                // gives REM6.
                m_limitName[i].DefaultValue = "REM" + (i + 1).ToString();
                m_limitName[i].Value = m_limitName[i].DefaultValue;
            }
            // Same copy step as for comments, so the measurement's description list starts as REM1
            // through REM6.
            IListParameter parentDescriptionList = m_fspMeas.LimitFunctionality.Description;
            tmp = new String[NumLimits];
            for (int i = 0; i < NumLimits; i++)
            {
                tmp[i] = m_limitName[i].Value;
            }
            parentDescriptionList.Value = new ListValue(tmp); 


            // Mode over FSPLimitEspectrumMode, starting at AUTO; the restore callback returns it
            // to this default.
            m_limEspMode = new EnumParameter<FSPLimitEspectrumMode>(true, null);
            m_limEspMode.Key = FSPNameStrings.LimitEspectrumMode;
            m_limEspMode.SaveRecallType = SaveRecallType.MeasurementLocalState;
            m_limEspMode.DefaultValue = FSPLimitEspectrumMode.AUTO;  // per D2479Rsa6630_stextras_nopkg.pdf
            m_limEspMode.Value = FSPLimitEspectrumMode.AUTO;
            
            m_limEspValue = new IntParameter();
            m_limEspValue.Key = FSPNameStrings.LimitEspectrumValue;
            // Bounded by MinValue 0 and MaxValue 100; it starts at its default 0, which the
            // restore also returns to.
            m_limEspValue.MinValue = 0;
            m_limEspValue.MaxValue = 100;
            m_limEspValue.DefaultValue = 0;
            m_limEspValue.Value = 0;
            m_limEspValue.SaveRecallType = SaveRecallType.MeasurementLocalState;

            // Unlike the parameters, the action gets no Key; it is registered under the
            // LimitEspectrumRestore name directly in the base DataDictionary.
            m_limEspRestore = new ImmediateAction();
            m_limEspRestore.CallbackDelegate = new DoLimitEspectrumRestoreDelegate(DoLimitEspectrumRestore);
            m_limEspRestore.IsArray = false;
            base.DataDictionary.Add(FSPNameStrings.LimitEspectrumRestore, m_limEspRestore);

            // Each per-limit numeric array sets its default twice, once on the array and once on
            // every element. The foreach runs after Size is set so it covers all NumLimits
            // elements.
            m_limitYMargin = new RelativeAmplitudeParameterArray();
            m_limitYMargin.Size = NumLimits;
            m_limitYMargin.Key = FSPNameStrings.LimitYMargin;
            m_limitYMargin.MaximumValue = double.PositiveInfinity;
            m_limitYMargin.MinimumValue = double.NegativeInfinity;
            m_limitYMargin.DefaultValue = 0;
            m_limitYMargin.SaveRecallType = SaveRecallType.MeasurementLocalState;
            foreach(IRelativeAmplitudeParameter p in m_limitYMargin)
            {
                p.DefaultValue = 0;
                p.Value = 0;
            }

            // Same pattern as the margin array; here Key is assigned before Size, which changes
            // nothing since the elements are only touched in the loop that follows.
            m_limitYOffset = new RelativeAmplitudeParameterArray();
            m_limitYOffset.Key = FSPNameStrings.LimitYOffset;
            m_limitYOffset.Size = NumLimits;
            m_limitYOffset.MaximumValue = double.PositiveInfinity;
            m_limitYOffset.MinimumValue = double.NegativeInfinity;
            m_limitYOffset.DefaultValue = 0;
            m_limitYOffset.SaveRecallType = SaveRecallType.MeasurementLocalState;
            foreach (IRelativeAmplitudeParameter p in m_limitYOffset)
            {
                p.DefaultValue = 0;
                p.Value = 0;
            }

            m_limitYShiftRef = new RelativeAmplitudeParameterArray();
            m_limitYShiftRef.Key = FSPNameStrings.LimitYShiftRef;
            m_limitYShiftRef.Size = NumLimits;
            m_limitYShiftRef.MaximumValue = double.PositiveInfinity;
            m_limitYShiftRef.MinimumValue = double.NegativeInfinity;
            m_limitYShiftRef.DefaultValue = 0;
            m_limitYShiftRef.SaveRecallType = SaveRecallType.MeasurementLocalState;
            foreach (IRelativeAmplitudeParameter p in m_limitYShiftRef)
            {
                p.DefaultValue = 0;
                p.Value = 0;
            }

            // Control-axis arrays use TimeFreqParameterArray, so their values are in time or
            // frequency rather than amplitude; they are otherwise unbounded and zeroed like the Y
            // arrays.
            m_limitControlOffset = new TimeFreqParameterArray();
            m_limitControlOffset.Key = FSPNameStrings.LimitControlOffset;
            m_limitControlOffset.Size = NumLimits;
            m_limitControlOffset.MaximumValue = double.PositiveInfinity;
            m_limitControlOffset.MinimumValue = double.NegativeInfinity;
            m_limitControlOffset.DefaultValue = 0;
            m_limitControlOffset.SaveRecallType = SaveRecallType.MeasurementLocalState;
            foreach (ITimeFreqParameter p in m_limitControlOffset)
            {
                p.DefaultValue = 0;
                p.Value = 0;
            }

            m_limitControlShiftRef = new TimeFreqParameterArray();
            m_limitControlShiftRef.Key = FSPNameStrings.LimitControlShiftRef;
            m_limitControlShiftRef.Size = NumLimits;
            m_limitControlShiftRef.MaximumValue = double.PositiveInfinity;
            m_limitControlShiftRef.MinimumValue = double.NegativeInfinity;
            m_limitControlShiftRef.DefaultValue = 0;
            m_limitControlShiftRef.SaveRecallType = SaveRecallType.MeasurementLocalState;
            foreach (ITimeFreqParameter p in m_limitControlShiftRef)
            {
                p.DefaultValue = 0;
                p.Value = 0;
            }


            // Add CCL data parameters
            m_limitAcpState = new BooleanParameter();
            // The overall ACP limit switch starts off.
            m_limitAcpState.Key = FSPNameStrings.LimitAcpState;
            m_limitAcpState.DefaultValue = false;
            m_limitAcpState.Value = m_limitAcpState.DefaultValue;
            m_limitAcpState.SaveRecallType = SaveRecallType.MeasurementLocalState;
            
            // Single parameters take bounds through MaxValue and MinValue, whereas the arrays
            // above use MaximumValue and MinimumValue.
            m_limitAcpAdjChannelRel = new RelativeAmplitudeParameter();
            m_limitAcpAdjChannelRel.Key = FSPNameStrings.LimitAcpAdjChannelRel;
            m_limitAcpAdjChannelRel.DefaultValue = 0;  // supposedly 0 as per: D2479Rsa6630_stextras_nopkg.pdf - RSX-ACP-TABLE:ADJACENT
            m_limitAcpAdjChannelRel.Value = m_limitAcpAdjChannelRel.DefaultValue;
            m_limitAcpAdjChannelRel.MaxValue = double.PositiveInfinity;
            m_limitAcpAdjChannelRel.MinValue = double.NegativeInfinity;
            m_limitAcpAdjChannelRel.SaveRecallType = SaveRecallType.MeasurementLocalState;

            // State flag paired with the relative adjacent-channel limit; it starts false.
            m_limitAcpAdjChannelRelState = new BooleanParameter();
            m_limitAcpAdjChannelRelState.Key = FSPNameStrings.LimitAcpAdjChannelRelState;
            m_limitAcpAdjChannelRelState.DefaultValue = false;  // AKA 'Abs' default is the first radio button option seen in the support panel of the limit PP
            m_limitAcpAdjChannelRelState.Value = m_limitAcpAdjChannelRelState.DefaultValue;
            m_limitAcpAdjChannelRelState.SaveRecallType = SaveRecallType.MeasurementLocalState;


            // Absolute adjacent-channel limit starts at -200 and, like the relative one, has no
            // bounds.
            m_limitAcpAdjChannelAbs = new AmplitudeParameter();
            m_limitAcpAdjChannelAbs.Key = FSPNameStrings.LimitAcpAdjChannelAbs;
            m_limitAcpAdjChannelAbs.DefaultValue = -200;  // supposedly -200 as per: PACP on ESEQ25 screenshot; also D2479Rsa6630_stextras_nopkg.pdf - RSX-ACP-TABLE:ADJACENT
            m_limitAcpAdjChannelAbs.Value = m_limitAcpAdjChannelAbs.DefaultValue;
            m_limitAcpAdjChannelAbs.MaxValue = double.PositiveInfinity;
            m_limitAcpAdjChannelAbs.MinValue = double.NegativeInfinity;
            m_limitAcpAdjChannelAbs.SaveRecallType = SaveRecallType.MeasurementLocalState;

            // State flag paired with the absolute adjacent-channel limit, also starting false.
            m_limitAcpAdjChannelAbsState = new BooleanParameter();
            m_limitAcpAdjChannelAbsState.Key = FSPNameStrings.LimitAcpAdjChannelAbsState;
            m_limitAcpAdjChannelAbsState.DefaultValue = false;  // AKA 'Abs' default is the first radio button option seen in the support panel of the limit PP
            m_limitAcpAdjChannelAbsState.Value = m_limitAcpAdjChannelAbsState.DefaultValue;
            m_limitAcpAdjChannelAbsState.SaveRecallType = SaveRecallType.MeasurementLocalState;

            
            // For the alternate-channel arrays, the default, value, bounds and save/recall type
            // are set on each element inside the loop; the array itself only receives key, size
            // and its own save/recall type.
            m_limitAcpAltChannelRel = new RelativeAmplitudeParameterArray();
            m_limitAcpAltChannelRel.Key = FSPNameStrings.LimitAcpAltChannelRel;
            m_limitAcpAltChannelRel.Size = 2;
            m_limitAcpAltChannelRel.SaveRecallType = SaveRecallType.MeasurementLocalState;
            foreach (IRelativeAmplitudeParameter p in m_limitAcpAltChannelRel)
            {
                p.DefaultValue = 0;  // supposedly 0 as per: D2479Rsa6630_stextras_nopkg.pdf - RSX-ACP-TABLE:ALTERNATE
                p.Value = p.DefaultValue;
                p.MaxValue = double.PositiveInfinity;
                p.MinValue = double.NegativeInfinity;
                p.SaveRecallType = SaveRecallType.MeasurementLocalState;
            }

            // Relative-limit state flags for the two alternate channels, one element per entry of
            // the relative array.
            m_limitAcpAltChannelRelState = new BooleanParameterArray();
            m_limitAcpAltChannelRelState.Key = FSPNameStrings.LimitAcpAltChannelRelState;
            m_limitAcpAltChannelRelState.Size = 2;
            m_limitAcpAltChannelRelState.SaveRecallType = SaveRecallType.MeasurementLocalState;
            foreach (IBooleanParameter p in m_limitAcpAltChannelRelState)
            {
                p.DefaultValue = false;  // AKA 'Abs' default is the first radio button option seen in the support panel of the limit PP
                p.Value = p.DefaultValue;
                p.SaveRecallType = SaveRecallType.MeasurementLocalState;
            }


            // Absolute alternate-channel limits mirror the adjacent one: each of the two elements
            // starts at -200 with no bounds.
            m_limitAcpAltChannelAbs = new AmplitudeParameterArray();
            m_limitAcpAltChannelAbs.Key = FSPNameStrings.LimitAcpAltChannelAbs;
            m_limitAcpAltChannelAbs.Size = 2;
            m_limitAcpAltChannelAbs.SaveRecallType = SaveRecallType.MeasurementLocalState;
            foreach (IAmplitudeParameter p in m_limitAcpAltChannelAbs)
            {
                p.DefaultValue = -200;  // supposedly -200 as per: PACP on ESEQ25 screenshot and D2479Rsa6630_stextras_nopkg.pdf - RSX-ACP-TABLE:ALTERNATE
                p.Value = p.DefaultValue;
                p.MaxValue = double.PositiveInfinity;
                p.MinValue = double.NegativeInfinity;
                p.SaveRecallType = SaveRecallType.MeasurementLocalState;
            }

            // Absolute-limit state flags for the two alternate channels, all starting false.
            m_limitAcpAltChannelAbsState = new BooleanParameterArray();
            m_limitAcpAltChannelAbsState.Key = FSPNameStrings.LimitAcpAltChannelAbsState;
            m_limitAcpAltChannelAbsState.Size = 2;
            m_limitAcpAltChannelAbsState.SaveRecallType = SaveRecallType.MeasurementLocalState;
            foreach (IBooleanParameter p in m_limitAcpAltChannelAbsState)
            {
                p.DefaultValue = false;  // AKA 'Abs' default is the first radio button option seen in the support panel of the limit PP
                p.Value = p.DefaultValue;
                p.SaveRecallType = SaveRecallType.MeasurementLocalState;
            }

        }


        /// <summary>
        /// This is the callback target of m_limEspRestore and runs when that action is invoked. It
        /// restores the emission-mask mode and value to their defaults.
        /// </summary>
        public void DoLimitEspectrumRestore()
        {
            // The defaults are those assigned in the constructor, so after a restore the mode
            // reads AUTO and the value 0. Names, comments, offsets and ACP settings are left as
            // they were.
            m_limEspMode.Value = m_limEspMode.DefaultValue;
            m_limEspValue.Value = m_limEspValue.DefaultValue;
        }
    }
}
