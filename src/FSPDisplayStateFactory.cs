/*
 * Builds and holds the display state of an FSP measurement: the trace y-scale and its mode, the
 * split-window format, frequency annotation, logo and power-save settings, a 26-entry colour map
 * held as hue, saturation, lightness and predefined-colour arrays, and two-entry per-window size,
 * text and time arrays. The constructor stores the measurement and then calls Initialization,
 * which creates every parameter and gives it a key, a range, a default and a starting value.
 * Properties hand out the parameter objects themselves, so callers read and write the same
 * instances this factory created. Three ImmediateActions route callbacks back into this class. The
 * colour-map default action presets the four colour-map arrays. The two window-select actions
 * write one shared boolean in the parent application's measurement settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.Ccl.Api.UI;

using Agilent.SA.FSP;

namespace Agilent.SA.Measurements.FSP
{
    #region class FSPDisplayStateFactory
    /// <summary>
    /// Derives from StateFactoryBase and passes its own name to the base constructor. All of its
    /// state is built inside the constructor.
    /// </summary>
    public class FSPDisplayStateFactory : StateFactoryBase
    {
        // Private member data
        private FSPMeasurement m_fspMeas;

        // Display measurement control groups
        private IRelativeAmplitudeParameter m_yScale;
        /// <summary>
        /// Initialization creates this mode parameter, but none of the properties below hand it
        /// out.
        /// </summary>
        private IEnumParameter m_yScaleMode = null;
        private IEnumParameter m_dispSplit = null;
        private IBooleanParameter m_dispAnnFreq;
        private IBooleanParameter m_dispLogo = null;
        private IBooleanParameter m_dispPsavStat = null;
        private IIntParameter m_dispPsavHold = null;
        private IDoubleParameterArray m_dispCmapHArray = null;
        private IDoubleParameterArray m_dispCmapSArray = null;
        private IDoubleParameterArray m_dispCmapLArray = null;
        private IEnumParameterArray m_dispCmapPdefArray = null;
        private IEnumParameterArray m_dispWindSizeArray = null;
        private IStringParameterArray m_dispWindTextDataArray = null;
        private IBooleanParameterArray m_dispWindTextStatArray = null;
        private IBooleanParameterArray m_dispWindTimeArray = null;
        private ImmediateAction m_dispCmapDef = null;
        private ImmediateAction m_dispWinSel = null;
        private ImmediateAction m_dispWin2Sel = null;

        // Delegate declarations
        private delegate void DoDisplayCmapDefaultDelegate();
        
        /// <summary>
        /// The data argument is accepted but never read here. Passing a null measurement does not
        /// fail at this point; it fails later, when a window-select action dereferences m_fspMeas.
        /// </summary>
        public FSPDisplayStateFactory(IMeasurement theMeas, IDataDictionary data)
            : base("FSPDisplayStateFactory")
        {
            // A non-null measurement that is not an FSPMeasurement makes this cast throw
            // InvalidCastException, so the factory cannot be built for another measurement type.
            m_fspMeas = (FSPMeasurement)theMeas;
            Initialization(); // Create Data Dictionary State  
        }

        /// <summary>
        /// Each block follows the same order: create the parameter, set its key, set its limits,
        /// then its default, and finally copy that default into Value. Because of this order, every
        /// parameter starts at its default. Every stored parameter is tagged SrMeasState, so it
        /// travels with the measurement state on save and recall.
        /// </summary>
        private void Initialization()
        {
            // Define parameter object created from factory methods
            m_yScale = new RelativeAmplitudeParameter();
            // Setup parameter specific properties
            m_yScale.Key = FSPNameStrings.DisplayWindowTraceYScale;
            m_yScale.Accuracy = AccuracyFactory.Fixed(0);
            // The y-scale is limited to the range 1 to 200 and starts at 100.
            m_yScale.DefaultValue = 100.0;
            m_yScale.Value = 100.0;
            m_yScale.MinValue = 1.0;
            m_yScale.MaxValue = 200.0;
            m_yScale.SaveRecallType = (int)SaveRecallTypes.SrMeasState; // ATE parameter

            // Two members are added with indexes 0 and 1. Absolute (index 0) is both the default
            // and the starting value.
            m_yScaleMode = new EnumParameter<AbsoluteRelativeEnum>(false, null);
            m_yScaleMode.Key = FSPNameStrings.DisplayWindowTraceYScaleMode;
            m_yScaleMode.Members.Add(new EnumMemberInfo(AbsoluteRelativeEnum.ABSolute, AbsoluteRelativeEnum.ABSolute.ToString(), "ABSolute", 0, true, true));
            m_yScaleMode.Members.Add(new EnumMemberInfo(AbsoluteRelativeEnum.RELative, AbsoluteRelativeEnum.RELative.ToString(), "RELative", 1, true, true));
            m_yScaleMode.DefaultValue = AbsoluteRelativeEnum.ABSolute;
            m_yScaleMode.Value = AbsoluteRelativeEnum.ABSolute;
            m_yScaleMode.SaveRecallType = (int)SaveRecallTypes.SrMeasState; // ATE parameter

            // The split window starts as Single. Its Value is set by casting the default back to
            // DisplayFormatEnum.
            m_dispSplit = new EnumParameter<DisplayFormatEnum>(true, null);
            m_dispSplit.Key = FSPNameStrings.DisplaySplitWindow;
            m_dispSplit.SaveRecallType = (int)SaveRecallTypes.SrMeasState; // ATE parameter
            m_dispSplit.DefaultValue = DisplayFormatEnum.Single;
            m_dispSplit.Value = (DisplayFormatEnum)m_dispSplit.DefaultValue;

            m_dispAnnFreq = new BooleanParameter();
            // Setup parameter specific properties
            m_dispAnnFreq.Key = "FrequencyAnnotationVisible";
            m_dispAnnFreq.DefaultValue = true;
            m_dispAnnFreq.Value = m_dispAnnFreq.DefaultValue;
            m_dispAnnFreq.SaveRecallType = (int)SaveRecallTypes.SrMeasState; // ATE parameter

            m_dispLogo = new BooleanParameter();
            // Setup parameter specific properties
            m_dispLogo.Key = FSPNameStrings.DispLogo;
            m_dispLogo.DefaultValue = true;
            m_dispLogo.Value = m_dispLogo.DefaultValue;
            m_dispLogo.SaveRecallType = (int)SaveRecallTypes.SrMeasState; // ATE parameter

            // Power save starts off (false). The holdoff below is limited to 1 to 60 and starts at
            // 15.
            m_dispPsavStat = new BooleanParameter();
            // Setup parameter specific properties
            m_dispPsavStat.Key = FSPNameStrings.DispPsavStat;
            m_dispPsavStat.DefaultValue = false;
            m_dispPsavStat.Value = m_dispPsavStat.DefaultValue;
            m_dispPsavStat.SaveRecallType = (int)SaveRecallTypes.SrMeasState; // ATE parameter

            m_dispPsavHold = new IntParameter();
            // Setup parameter specific properties
            m_dispPsavHold.Key = FSPNameStrings.DispPsavHold;
            m_dispPsavHold.MaxValue = 60;
            m_dispPsavHold.MinValue = 1;
            m_dispPsavHold.DefaultValue = 15;
            m_dispPsavHold.Value = m_dispPsavHold.DefaultValue;
            m_dispPsavHold.SaveRecallType = (int)SaveRecallTypes.SrMeasState; // ATE parameter

            // This action is explicitly marked as not an array. When invoked, it calls
            // DoDisplayCmapDefault.
            m_dispCmapDef = new ImmediateAction();
            m_dispCmapDef.IsArray = false;
            m_dispCmapDef.CallbackDelegate = new DoDisplayCmapDefaultDelegate(DoDisplayCmapDefault);

            // Each colour-map channel has 26 entries. Each entry's key is the array key, a space
            // and a 1-based index, so entry 0 becomes "<key> 1" and entry 25 becomes "<key> 26".
            // If the Size changes, the loop bound must change with it, or the indexer will miss or
            // overrun entries.
            m_dispCmapHArray = new DoubleParameterArray();
            m_dispCmapHArray.Key = FSPNameStrings.DispCmapHArray;
            m_dispCmapHArray.Size = 26;
            m_dispCmapHArray.SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            for (int i = 0; i < 26; i++)
            {
                // Each entry uses Fixed(8) accuracy, is limited to 0 to 1, and starts at 1.
                m_dispCmapHArray[i].Accuracy = AccuracyFactory.Fixed(8);
                m_dispCmapHArray[i].Key = FSPNameStrings.DispCmapHArray + " " + (i + 1);
                m_dispCmapHArray[i].MaxValue = 1;
                m_dispCmapHArray[i].MinValue = 0;
                m_dispCmapHArray[i].DefaultValue = 1;
                m_dispCmapHArray[i].Value = m_dispCmapHArray[i].DefaultValue;
                m_dispCmapHArray[i].SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            }

            // The saturation channel mirrors the hue array exactly: 26 entries, a range of 0 to 1,
            // a default of 1, and 1-based keyed entries.
            m_dispCmapSArray = new DoubleParameterArray();
            m_dispCmapSArray.Key = FSPNameStrings.DispCmapSArray;
            m_dispCmapSArray.Size = 26;
            m_dispCmapSArray.SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            for (int i = 0; i < 26; i++)
            {
                m_dispCmapSArray[i].Accuracy = AccuracyFactory.Fixed(8);
                m_dispCmapSArray[i].Key = FSPNameStrings.DispCmapSArray + " " + (i + 1);
                m_dispCmapSArray[i].MaxValue = 1;
                m_dispCmapSArray[i].MinValue = 0;
                m_dispCmapSArray[i].DefaultValue = 1;
                m_dispCmapSArray[i].Value = m_dispCmapSArray[i].DefaultValue;
                m_dispCmapSArray[i].SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            }

            // The lightness channel follows the same pattern, so index i in the hue, saturation
            // and lightness arrays describes the same colour-map slot.
            m_dispCmapLArray = new DoubleParameterArray();
            m_dispCmapLArray.Key = FSPNameStrings.DispCmapLArray;
            m_dispCmapLArray.Size = 26;
            m_dispCmapLArray.SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            for (int i = 0; i < 26; i++)
            {
                m_dispCmapLArray[i].Accuracy = AccuracyFactory.Fixed(8);
                m_dispCmapLArray[i].Key = FSPNameStrings.DispCmapLArray + " " + (i + 1);
                m_dispCmapLArray[i].MaxValue = 1;
                m_dispCmapLArray[i].MinValue = 0;
                m_dispCmapLArray[i].DefaultValue = 1;
                m_dispCmapLArray[i].Value = m_dispCmapLArray[i].DefaultValue;
                m_dispCmapLArray[i].SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            }

            // The member table is built by casting the integers 0 to 15 to HcopyCmapPdefinedEnum.
            // Each member's name comes from ToString and its index is i. If any of these integers
            // is not a declared enum value, ToString returns the digits instead of a name.
            EnumMemberInfoHashtable enumHash = new EnumMemberInfoHashtable();
            for (int i = 0; i <= 15; ++i)
            {
                enumHash.Add(new EnumMemberInfo((HcopyCmapPdefinedEnum)i, ((HcopyCmapPdefinedEnum)i).ToString(), ((HcopyCmapPdefinedEnum)i).ToString(), i, true, true));
            }
            // This array is sized to 26, matching the hue, saturation and lightness arrays. Every
            // slot starts at BLACk.
            m_dispCmapPdefArray = new EnumParameterArray<HcopyCmapPdefinedEnum>(enumHash, true);

            m_dispCmapPdefArray.Key = FSPNameStrings.DispCmapPdefArray;
            m_dispCmapPdefArray.Size = 26;
            m_dispCmapPdefArray.SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            for (int i = 0; i < 26; i++)
            {
                m_dispCmapPdefArray[i].Key = FSPNameStrings.DispCmapPdefArray + " " + (i + 1);

                m_dispCmapPdefArray[i].DefaultValue = HcopyCmapPdefinedEnum.BLACk;
                m_dispCmapPdefArray[i].Value = m_dispCmapPdefArray[i].DefaultValue;

                m_dispCmapPdefArray[i].SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            }

            // A fresh table is created here so the window-size enum does not inherit the 16 colour
            // members built above. It holds only DispWindSizeEnum values 0 and 1.
            enumHash = new EnumMemberInfoHashtable();
            for (int i = 0; i <= 1; ++i)
            {
                enumHash.Add(new EnumMemberInfo((DispWindSizeEnum)i, ((DispWindSizeEnum)i).ToString(), ((DispWindSizeEnum)i).ToString(), i, true, true));
            }
            m_dispWindSizeArray = new EnumParameterArray<DispWindSizeEnum>(enumHash, true);

            m_dispWindSizeArray.Key = FSPNameStrings.DispWindSizeArray;
            // The window arrays all have two entries, one per window. Their keys follow the same
            // 1-based pattern, "<key> 1" and "<key> 2".
            m_dispWindSizeArray.Size = 2;
            m_dispWindSizeArray.SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            for (int i = 0; i < 2; i++)
            {
                m_dispWindSizeArray[i].Key = FSPNameStrings.DispWindSizeArray + " " + (i + 1);

                m_dispWindSizeArray[i].DefaultValue = DispWindSizeEnum.SMALl;
                m_dispWindSizeArray[i].Value = m_dispWindSizeArray[i].DefaultValue;

                m_dispWindSizeArray[i].SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            }

            // Window text starts empty. The matching state array below starts false for both
            // windows.
            m_dispWindTextDataArray = new StringParameterArray();
            m_dispWindTextDataArray.Key = FSPNameStrings.DispWindTextDataArray;
            m_dispWindTextDataArray.Size = 2;
            m_dispWindTextDataArray.SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            for (int i = 0; i < 2; i++)
            {
                m_dispWindTextDataArray[i].Key = FSPNameStrings.DispWindTextDataArray + " " + (i + 1);

                m_dispWindTextDataArray[i].DefaultValue = "";
                m_dispWindTextDataArray[i].Value = m_dispWindTextDataArray[i].DefaultValue;

                m_dispWindTextDataArray[i].SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            }

            m_dispWindTextStatArray = new BooleanParameterArray();
            m_dispWindTextStatArray.Key = FSPNameStrings.DispWindTextStatArray;
            m_dispWindTextStatArray.Size = 2;
            m_dispWindTextStatArray.SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            for (int i = 0; i < 2; i++)
            {
                m_dispWindTextStatArray[i].Key = FSPNameStrings.DispWindTextStatArray + " " + (i + 1);

                m_dispWindTextStatArray[i].DefaultValue = false;
                m_dispWindTextStatArray[i].Value = m_dispWindTextStatArray[i].DefaultValue;

                m_dispWindTextStatArray[i].SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            }
	
            // The per-window time flag starts false for both windows.
            m_dispWindTimeArray = new BooleanParameterArray();
            m_dispWindTimeArray.Key = FSPNameStrings.DispWindTimeArray;
            m_dispWindTimeArray.Size = 2;
            m_dispWindTimeArray.SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            for (int i = 0; i < 2; i++)
            {
                m_dispWindTimeArray[i].Key = FSPNameStrings.DispWindTimeArray + " " + (i + 1);

                m_dispWindTimeArray[i].DefaultValue = false;
                m_dispWindTimeArray[i].Value = m_dispWindTimeArray[i].DefaultValue;

                m_dispWindTimeArray[i].SaveRecallType = (int)SaveRecallTypes.SrMeasState;
            }

            // Unlike the colour-map action, these two actions leave IsArray unset. Their callbacks
            // are DisplayWindowSelect and DisplayWindow2Select.
            m_dispWinSel = new ImmediateAction();
            m_dispWinSel.CallbackDelegate = new DisplayWindowSelectDelegate(DisplayWindowSelect);
            m_dispWin2Sel = new ImmediateAction();
            m_dispWin2Sel.CallbackDelegate = new DisplayWindow2SelectDelegate(DisplayWindow2Select);
        }

        #region Public Properties - state factory members

        public IRelativeAmplitudeParameter DisplayWindowTraceYScale
        {
            get
            {
                return m_yScale;
            }
        }
	

        public IEnumParameter DisplaySplitWindow
        {
            get
            {
                return m_dispSplit;
            }
        }

        public IBooleanParameter DisplayAnnotationFrequency
        {
            get
            {
                return m_dispAnnFreq;
            }
        }

        public IBooleanParameter DisplayLogo
        {
            get
            {
                return m_dispLogo;
            }
        }

        public IBooleanParameter DisplayPsaveState
        {
            get
            {
                return m_dispPsavStat;
            }
        }

        public IIntParameter DisplayPsaveHoldoff
        {
            get
            {
                return m_dispPsavHold;
            }
        }

        public ImmediateAction DisplayCmapDefault
        {
            get
            {
                return m_dispCmapDef;
            }
        }

        public IDoubleParameterArray DisplayCmapHArray
        {
            get
            {
                return m_dispCmapHArray;
            }
        }

        public IDoubleParameterArray DisplayCmapSArray
        {
            get
            {
                return m_dispCmapSArray;
            }
        }

        public IDoubleParameterArray DisplayCmapLArray
        {
            get
            {
                return m_dispCmapLArray;
            }
        }

        public IEnumParameterArray DisplayCmapPdefinedArray
        {
            get
            {
                return m_dispCmapPdefArray;
            }
        }

        public IEnumParameterArray DisplayWindowSizeArray
        {
            get
            {
                return m_dispWindSizeArray;
            }
        }

        public IStringParameterArray DisplayWindowTextDataArray
        {
            get
            {
                return m_dispWindTextDataArray;
            }
        }

        public IBooleanParameterArray DisplayWindowTextStateArray
        {
            get
            {
                return m_dispWindTextStatArray;
            }
        }

        public IBooleanParameterArray DisplayWindowTimeArray
        {
            get
            {
                return m_dispWindTimeArray;
            }
        }

        #endregion

        #region Display Functions

        /// <summary>
        /// Calls Preset on the hue, saturation, lightness and predefined-colour arrays together, so
        /// all 26 colour-map slots are handled in one step. The y-scale, power-save and window
        /// parameters are not touched.
        /// </summary>
        private void DoDisplayCmapDefault()
        {
            m_dispCmapHArray.Preset();
            m_dispCmapSArray.Preset();
            m_dispCmapLArray.Preset();
            m_dispCmapPdefArray.Preset();
        }
        public ImmediateAction Window1Select
        {
            get
            {
                return m_dispWinSel;
            }
        }
        private delegate void DisplayWindowSelectDelegate();
        /// <summary>
        /// Reaches DisplayWindowA by casting the measurement's ParentApplication to FSPApplication
        /// and reading its MeasSettingsSF. The cast throws if the parent is a different application
        /// type. Selecting window 1 is recorded as DisplayWindowA = true.
        /// </summary>
        public void DisplayWindowSelect()
        {
            IBooleanParameter window1 = ((FSPApplication)m_fspMeas.ParentApplication).MeasSettingsSF.DisplayWindowA;
            window1.Value = true;
        }
        public ImmediateAction Window2Select
        {
            get
            {
                return m_dispWin2Sel;
            }
        }
        private delegate void DisplayWindow2SelectDelegate();
        /// <summary>
        /// Writes the same DisplayWindowA flag as DisplayWindowSelect, but sets it to false, so
        /// window 2 is represented as "not window A". Because both actions share this one flag,
        /// whichever action runs last decides the selected window.
        /// </summary>
        public void DisplayWindow2Select()
        {
            IBooleanParameter window1 = ((FSPApplication)m_fspMeas.ParentApplication).MeasSettingsSF.DisplayWindowA;
            window1.Value = false;
        }

        #endregion
    }
    #endregion
}
