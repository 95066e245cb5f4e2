/*
 * Builds the spectrum-mode measurement parameters of a state factory registered with
 * StateFactoryBase under its own class name. Each parameter gets a key, a save/recall tag and a
 * default, and its starting value equals that default. All of the work happens in the constructor.
 * The three properties then return the same parameter objects the constructor created, so changes
 * made through them change this factory's state.
 */
using Agilent.SA.Application;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
	/// <summary>
	/// This is the state factory to hold data that is spectrum mode measurement specific.
	/// </summary>
	public class FSPMeasSettingsStateFactory : StateFactoryBase
	{
		#region Member Variables

		/// <summary>
		/// Each field is assigned once, in the constructor, and is not reassigned anywhere in this
		/// class.
		/// </summary>
		IIntParameter				m_2SplitWndLic;
		IIntParameter				m_otherDisplayLicense;
		IBooleanParameter			m_ccdfMeasOnOff;
		IBooleanParameter			m_averageState;
		IIntParameter				m_averageCounter;
		IEnumParameter				m_curMeas;
		IBooleanParameter			m_useIQHandler;
		IBooleanParameter			m_dispWindowA;
		IBooleanParameter			m_systDispUpdate;
		IIntParameterArray			m_numValidBucketArray;
		IEnumParameter				m_unit4Power;
		#endregion Member Variables
		public FSPMeasSettingsStateFactory() : base("FSPMeasSettingsStateFactory")
		{
			m_2SplitWndLic					= new IntParameter();
			// Keys from FSPNameStrings name most parameters; the two averaging parameters below
			// use literal keys instead.
			m_2SplitWndLic.Key				= FSPNameStrings.TwoSeperatedWindowsLicense;
			m_2SplitWndLic.SaveRecallType	= SaveRecallTag.SpecificApp;
			m_2SplitWndLic.DefaultValue		= 0;
            // Value is copied from DefaultValue only after DefaultValue is set, so the starting
            // state matches the default; most blocks below end the same way.
            m_2SplitWndLic.Value            = m_2SplitWndLic.DefaultValue;

            // The generic EnumParameter<CurMeasEnum> is held as the non-generic IEnumParameter and
            // starts at CurMeasEnum.SA.
            m_curMeas                       = new EnumParameter<CurMeasEnum>();
            m_curMeas.Key                   = FSPNameStrings.CurrentMeasurement;
            m_curMeas.DefaultValue          = CurMeasEnum.SA;
            m_curMeas.Value                 = m_curMeas.DefaultValue;
            m_curMeas.SaveRecallType        = SaveRecallTag.SpecificApp;

            m_ccdfMeasOnOff					= new BooleanParameter();
			m_ccdfMeasOnOff.Key				= FSPNameStrings.CCDFMeasOnOff;
			m_ccdfMeasOnOff.SaveRecallType	= SaveRecallTag.SpecificApp;
			m_ccdfMeasOnOff.DefaultValue	= false;
			m_ccdfMeasOnOff.Value			= m_ccdfMeasOnOff.DefaultValue;

			m_averageState					= new BooleanParameter();
			m_averageState.Key				= "Average State";
			m_averageState.FormatProvider	= null;
			m_averageState.FormatString		= null;
			// The formatted text is set by hand to "On", matching the default of true.
			m_averageState.FormattedValue	= "On";
			m_averageState.WrapAround		= true;
			m_averageState.DefaultValue		= true;
			m_averageState.Value			= m_averageState.DefaultValue;
			m_averageState.SaveRecallType	= SaveRecallTag.SpecificApp;

			m_averageCounter					= new IntParameter();
			m_averageCounter.Key				= "Average Counter";
			m_averageCounter.FormatString		= "{0:A4}";
			m_averageCounter.FormattedValue		= "1";
			// The counter is bounded from 0 to 100000, and both its default and its starting value
			// are 1, which matches the hand-set formatted text "1".
			m_averageCounter.MaxValue			= 100000;
			m_averageCounter.MinValue			= 0;
			m_averageCounter.DefaultValue		= 1;
			// Unlike the other blocks, this uses the literal 1 instead of DefaultValue, but the
			// result is the same.
			m_averageCounter.Value				= 1;
			m_averageCounter.SaveRecallType		= SaveRecallTag.SpecificApp;

			m_dispWindowA					= new BooleanParameter();
			m_dispWindowA.Key				= FSPNameStrings.DisplayWindowA;
			m_dispWindowA.SaveRecallType	= SaveRecallTag.SpecificApp;
			m_dispWindowA.DefaultValue		= true;
			m_dispWindowA.Value				= m_dispWindowA.DefaultValue;

			m_otherDisplayLicense				= new IntParameter();
			m_otherDisplayLicense.Key			= FSPNameStrings.OtherDisplayLicense;
			m_otherDisplayLicense.SaveRecallType= SaveRecallTag.SpecificApp;
			m_otherDisplayLicense.DefaultValue	= 888;
			m_otherDisplayLicense.Value			= m_otherDisplayLicense.DefaultValue;

			m_useIQHandler					= new BooleanParameter();
			m_useIQHandler.Key				= FSPNameStrings.UseIQHandler;
			m_useIQHandler.SaveRecallType	= SaveRecallTag.SpecificApp;
			m_useIQHandler.DefaultValue		= false;
			m_useIQHandler.Value			= m_useIQHandler.DefaultValue;

			m_systDispUpdate					= new BooleanParameter();
			m_systDispUpdate.Key				= FSPNameStrings.SystemDisplayUpdate;
			m_systDispUpdate.SaveRecallType		= SaveRecallTag.SpecificApp;
			m_systDispUpdate.DefaultValue		= true;
			m_systDispUpdate.Value				= m_systDispUpdate.DefaultValue;

			m_numValidBucketArray						= new IntParameterArray();
			m_numValidBucketArray.Key					= FSPNameStrings.NumValidBucket;
			m_numValidBucketArray.DefaultValue			= 0;
			m_numValidBucketArray.DisabledErrorMessage	= "";
			// The bounds span the whole int range, so the array sets no limit beyond the int type
			// itself.
			m_numValidBucketArray.MaximumValue			= int.MaxValue;
			m_numValidBucketArray.MinimumValue			= int.MinValue;
			m_numValidBucketArray.CustomerVisible		= true;
			m_numValidBucketArray.SaveRecallType		= SaveRecallTag.SpecificApp;
			m_numValidBucketArray.Size					= 0;
			// The last assignment gives the array one element per trace, FSPMeasurement.TRACE_NUM
			// in all, before the loop below indexes it.
			m_numValidBucketArray.Size					= FSPMeasurement.TRACE_NUM;
			// This later assignment wins, so the array ends up tagged None rather than
			// SpecificApp.
			m_numValidBucketArray.SaveRecallType		= SaveRecallTag.None;
			// Sets elements 0 through TRACE_NUM - 1 to zero; this depends on Size already being
			// TRACE_NUM.
			for (int i = 0; i < FSPMeasurement.TRACE_NUM; i++)
			{
				m_numValidBucketArray[i].Value = 0;
			}

			//State/save/recall accessible
			m_unit4Power						= new EnumParameter<Unit4PowerEnum>();
			m_unit4Power.Key					= FSPNameStrings.Unit4Power;
			// The array above and this parameter are the only ones here marked CustomerVisible.
			m_unit4Power.CustomerVisible		= true;
			m_unit4Power.SaveRecallType			= SaveRecallTag.SpecificApp;
			// The power unit starts as DBM.
			m_unit4Power.DefaultValue			= Unit4PowerEnum.DBM;
			m_unit4Power.Value					= m_unit4Power.DefaultValue;
		}
        public IEnumParameter CurrentMeas
        {
            get
            {
                return m_curMeas;
            }
        }
		public IIntParameter Display2SplitWindowsLicense
		{
			get
			{
				return m_2SplitWndLic;
			}
		}
		public IBooleanParameter DisplayWindowA
		{
			get
			{
				return m_dispWindowA;
			}
		}
	}
}
