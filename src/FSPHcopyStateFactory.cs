/*
 * Builds and holds the hardcopy settings of an FSP measurement: three 26-entry color-map arrays, a
 * predefined-map choice, a two-entry destination array, device language, page orientation, a color
 * flag, two window-selection flags and three immediate actions. The constructor casts the
 * measurement and runs Initialization once, which gives each parameter its key from FSPNameStrings
 * and its default, and registers only the three actions in the base DataDictionary. Each action's
 * callback works on this shared state. The color-map default presets the arrays and the predefined
 * map, item-all turns both window flags on, and the immediate action saves a PNG screen image into
 * the save/recall service's screen folder, named from the measurement's memory state factory. Most
 * parameters, all but the color and window flags, are set to SaveRecallType.None.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using System;
using System.Linq;
namespace Agilent.SA.Measurements.FSP
{
    public class FSPHcopyStateFactory : StateFactoryBase
     {
         #region private Fields
         /// <summary>
         /// Owning measurement, cast once in the constructor; DoMmemStorScr reads the target file
         /// name through its MmemorySF.
         /// </summary>
         FSPMeasurement m_fspMeas;
         //HCOPy
         private IDoubleParameterArray m_hcopCmapHArray;
         /// <summary>
         /// Like the H array, the S and L arrays each hold 26 values in the range 0 to 1,
         /// defaulting to 1, and are preset together by HcopyCmapDefaultMethod.
         /// </summary>
         private IDoubleParameterArray m_hcopCmapSArray;
         private IDoubleParameterArray m_hcopCmapLArray;
         /// <summary>
         /// Action registered in the DataDictionary; its callback presets the three color-map
         /// arrays and the predefined-map choice.
         /// </summary>
         private ImmediateAction m_hcopyCmapDefault;
         private IEnumParameter m_hcopyCmapPdefined;
         /// <summary>
         /// Two string entries, each keyed with a 1-based suffix and defaulting to "MMEM".
         /// </summary>
         private IStringParameterArray m_hcopyDestination;
         private IEnumParameter m_hcopyDeviceLanguage;
         private IEnumParameter m_hcopyPageOrienation;
         private IBooleanParameter m_hcopyDeviceColor;
         private IBooleanParameter m_hcopyItemWindowTableState;
         private IBooleanParameter m_hcopyItemWindowTraceState;
         /// <summary>
         /// Action registered in the DataDictionary whose callback, DoMmemStorScr, writes the
         /// screen image file.
         /// </summary>
         private ImmediateAction m_hcopyImmediate;
         /// <summary>
         /// Action registered in the DataDictionary whose callback sets both window-selection flags
         /// to true.
         /// </summary>
         private ImmediateAction m_hcopyItemAll;
         #endregion private Fields

         #region Properties

         /// <summary>
         /// This is additional
         ///  </summary>
         public IDoubleParameterArray HcopyCmapHArray
         { get { return m_hcopCmapHArray; } }
         /// <summary>
         /// This is additional
         ///  </summary>
         public IDoubleParameterArray HcopyCmapSArray
         { get { return m_hcopCmapSArray; } }
         /// <summary>
         /// This is additional
         ///  </summary>
         public IDoubleParameterArray HcopyCmapLArray
         { get { return m_hcopCmapLArray; } }
         /// <summary>
         /// Selects a default set of hard copy device color maps.
         ///   </summary>
         public ImmediateAction HcopyCmapDefault
         { get { return m_hcopyCmapDefault; } }
         /// <summary>
         /// Selects whether the output device is a color printer. This parameter only affects the
         /// hard copy output to a device and does not affect screen images or hard copy output to
         /// a file
         ///   </summary>
         public IBooleanParameter HcopyDeviceColor
         { get { return m_hcopyDeviceColor; } }
         /// <summary>
         /// Sets or indicates whether the measurement Table window is selected to be printed or not. 
         /// This parameter is only valid when the hardcopy is printed  Setting this parameter does not 
         /// change the instrument front panel state.
         ///   </summary>
         public IBooleanParameter HcopyItemWindowTableState
         { get { return m_hcopyItemWindowTableState; } }
         /// <summary>
         /// Sets or indicates whether the measurement Trace window is selected to be printed or not. 
         /// This parameter is only valid when the hardcopy is printed  Setting this parameter does not 
         /// change the instrument front panel state.
         ///   </summary>
         public IBooleanParameter HcopyItemWindowTraceState
         { get { return m_hcopyItemWindowTraceState; } }
         /// <summary>
         /// Print the current instrument screen to the destination device/file
         /// selected by HCOPy:DEVice[:DEFault]1.
         ///   </summary>
         public ImmediateAction HcopyImmediate
         { get { return m_hcopyImmediate; } }
         /// <summary>
         /// Selects from three predefined color maps when HCOPy:CMAPp
         /// DEFault is executed.
         ///   </summary>
         public IEnumParameter HcopyCmapPdefined
         { get { return m_hcopyCmapPdefined; } }
         /// <summary>
         /// Selects where the instrument sends hardcopy data when
         /// HCOPy[:IMMediate] is actuated.
         ///   </summary>
         public IStringParameterArray HcopyDestination
         { get { return m_hcopyDestination; } }
         /// <summary>
         /// Selects the language of hardcopy output. If the destination
         /// parameter is not DEVice or the device is not a printer, this command
         /// has no effect.
         ///   </summary>
         public IEnumParameter HcopyDeviceLanguage
         { get { return m_hcopyDeviceLanguage; } }
         /// <summary>
         /// Selects landscape or portrait print orientation. If the destination
         /// parameter is not DEVice or the device is not a printer, this command
         /// has no effect.
         ///   </summary>
         public IEnumParameter HcopyPageOrienation
         { get { return m_hcopyPageOrienation; } }
         /// <summary>
         /// Set or indicates whether both tables and graphs will be printed.
         ///   </summary>
         public ImmediateAction HcopyItemAll
         { get { return m_hcopyItemAll; } }
         #endregion Properties


         #region Constructor
         /// <summary>
         /// The data argument is not read; every property stays null until Initialization has run
         /// here.
         /// </summary>
         public FSPHcopyStateFactory(IMeasurement theMeas, IDataDictionary data)
             : base("FSPHcopyStateFactory")
         {
             // A direct cast, so any IMeasurement that is not an FSPMeasurement throws
             // InvalidCastException before any parameter exists.
             m_fspMeas = (FSPMeasurement)theMeas;
             Initialization();
             
         }
         #endregion Constructor

         #region Initialization
         /// <summary>
         /// Creates every parameter and action in a fixed order; only the three actions go into the
         /// DataDictionary, so the other parameters are reached through the properties alone.
         /// </summary>
         void Initialization()
         {
             DoubleParameterArray hcopCmapHArray = new DoubleParameterArray();
             hcopCmapHArray.Key = FSPNameStrings.HcopCmapHArray;
             // Size must be set before the loop so that the indexer exposes elements 0 through 25.
             hcopCmapHArray.Size = 26;
             hcopCmapHArray.SaveRecallType = SaveRecallType.None;
            for (int num = 0; num < 26; num++)
            {
                 ((IFloatingPointParameter<double>)hcopCmapHArray[num]).Accuracy = AccuracyFactory.Fixed(8);
                 // Element keys are the array key, a space and a 1-based index, so element 0 gets
                 // "<key> 1" and element 25 gets "<key> 26".
                 hcopCmapHArray[num].Key = FSPNameStrings.HcopCmapHArray + " " + (num + 1).ToString();
                 ((INumericParameter<double>)hcopCmapHArray[num]).MaxValue = 1E+00;
                 ((INumericParameter<double>)hcopCmapHArray[num]).MinValue = 0E+00;
                 // The default sits at the top of the 0 to 1 range, and the value starts at the
                 // default so that a fresh map matches a preset one.
                 hcopCmapHArray[num].DefaultValue = 1E+00;
                 hcopCmapHArray[num].Value = hcopCmapHArray[num].DefaultValue;
                 hcopCmapHArray[num].SaveRecallType = SaveRecallType.None;
             }
             m_hcopCmapHArray = hcopCmapHArray;
             // Same construction as the H array: 26 elements, range 0 to 1, default 1, with no
             // save/recall on the array or its elements.
             DoubleParameterArray hcopCmapSArray = new DoubleParameterArray();
             hcopCmapSArray.Key = FSPNameStrings.HcopCmapSArray;
             hcopCmapSArray.Size = 26;
             hcopCmapSArray.SaveRecallType = SaveRecallType.None;
            for (int num2 = 0; num2 < 26; num2++)
            {
                 ((IFloatingPointParameter<double>)hcopCmapSArray[num2]).Accuracy = AccuracyFactory.Fixed(8);
                 hcopCmapSArray[num2].Key = FSPNameStrings.HcopCmapSArray + " " + (num2 + 1).ToString();
                 ((INumericParameter<double>)hcopCmapSArray[num2]).MaxValue = 1E+00;
                 ((INumericParameter<double>)hcopCmapSArray[num2]).MinValue = 0E+00;
                 hcopCmapSArray[num2].DefaultValue = 1E+00;
                 hcopCmapSArray[num2].Value = hcopCmapSArray[num2].DefaultValue;
                 hcopCmapSArray[num2].SaveRecallType = SaveRecallType.None;
             }
             m_hcopCmapSArray = hcopCmapSArray;
             // Same construction again for the L array.
             DoubleParameterArray hcopCmapLArray = new DoubleParameterArray();
             hcopCmapLArray.Key = FSPNameStrings.HcopCmapLArray;
             hcopCmapLArray.Size = 26;
             hcopCmapLArray.SaveRecallType = SaveRecallType.None;
            for (int num3 = 0; num3 < 26; num3++)
            {
                 ((IFloatingPointParameter<double>)hcopCmapLArray[num3]).Accuracy = AccuracyFactory.Fixed(8);
                 hcopCmapLArray[num3].Key = FSPNameStrings.HcopCmapLArray + " " + (num3 + 1).ToString();
                 ((INumericParameter<double>)hcopCmapLArray[num3]).MaxValue = 1E+00;
                 ((INumericParameter<double>)hcopCmapLArray[num3]).MinValue = 0E+00;
                 hcopCmapLArray[num3].DefaultValue = 1E+00;
                 hcopCmapLArray[num3].Value = hcopCmapLArray[num3].DefaultValue;
                 hcopCmapLArray[num3].SaveRecallType = SaveRecallType.None;
             }
             m_hcopCmapLArray = hcopCmapLArray;
             m_hcopyCmapDefault = new ImmediateAction();
             m_hcopyCmapDefault.IsArray = false;
             // The delegate wraps the private method so the framework can invoke it when the
             // action fires.
             m_hcopyCmapDefault.CallbackDelegate = new HcopyCmapDefaultDelegate(HcopyCmapDefaultMethod);
            base.DataDictionary.Add(FSPNameStrings.HcopyCmapDefault, m_hcopyCmapDefault);
             // Defaults to BLACk and is preset along with the color maps.
             m_hcopyCmapPdefined = new EnumParameter<HcopyCmapPdefinedEnum>(true);
             m_hcopyCmapPdefined.Key = FSPNameStrings.HcopyCmapPdefined;
             m_hcopyCmapPdefined.DefaultValue = HcopyCmapPdefinedEnum.BLACk;
             m_hcopyCmapPdefined.Value = m_hcopyCmapPdefined.DefaultValue;
             m_hcopyCmapPdefined.SaveRecallType = SaveRecallType.None;
             m_hcopyDestination = new StringParameterArray();
             m_hcopyDestination.Key = FSPNameStrings.HcopyDestination;
            (m_hcopyDestination as StringParameterArray).Size = 2;
             m_hcopyDestination.SaveRecallType = SaveRecallType.None;
            // Runs j from 1 to 2 and writes index j - 1; keys take the suffix with no space, as in
            // "<key>1", unlike the color-map element keys.
            for (int j = 1; j <= 2; j++)
            {
                 m_hcopyDestination[j - 1].Key = FSPNameStrings.HcopyDestination + j.ToString();
                (m_hcopyDestination[j - 1] as IStringParameter).DefaultValue = "MMEM";
                (m_hcopyDestination[j - 1] as IStringParameter).Value = (m_hcopyDestination[j - 1] as IStringParameter).DefaultValue;
                 m_hcopyDestination[j - 1].SaveRecallType = SaveRecallType.None;
             }
             m_hcopyDeviceLanguage = new EnumParameter<HcopyDeviceLanguageEnum>(true);
             m_hcopyDeviceLanguage.Key = FSPNameStrings.HcopyDeviceLanguage;
             m_hcopyDeviceLanguage.DefaultValue = HcopyDeviceLanguageEnum.WMF;
             m_hcopyDeviceLanguage.Value = m_hcopyDeviceLanguage.DefaultValue;
             m_hcopyDeviceLanguage.SaveRecallType = SaveRecallType.None;
             // The color flag and both window flags set no SaveRecallType, so they keep the
             // parameter type's own setting.
             m_hcopyDeviceColor = new BooleanParameter();
             m_hcopyDeviceColor.Key = FSPNameStrings.HcopyDeviceColor;
             m_hcopyDeviceColor.DefaultValue = false;
             m_hcopyDeviceColor.Value = m_hcopyDeviceColor.DefaultValue;
             // The table and trace flags start false; only HcopyItemAllMethod turns them on here.
             m_hcopyItemWindowTableState = new BooleanParameter();
             m_hcopyItemWindowTableState.Key = FSPNameStrings.HcopyItemWindowTableState;
             m_hcopyItemWindowTableState.DefaultValue = false;
             m_hcopyItemWindowTableState.Value = m_hcopyItemWindowTableState.DefaultValue;
             m_hcopyItemWindowTraceState = new BooleanParameter();
             m_hcopyItemWindowTraceState.Key = FSPNameStrings.HcopyItemWindowTraceState;
             m_hcopyItemWindowTraceState.DefaultValue = false;
             m_hcopyItemWindowTraceState.Value = m_hcopyItemWindowTraceState.DefaultValue;
             m_hcopyPageOrienation = new EnumParameter<HcopyPageOrientationEnum>(true);
             m_hcopyPageOrienation.Key = FSPNameStrings.HcopyPageOrientation;
             m_hcopyPageOrienation.DefaultValue = HcopyPageOrientationEnum.LANDscape;
             m_hcopyPageOrienation.Value = m_hcopyPageOrienation.DefaultValue;
             m_hcopyPageOrienation.SaveRecallType = SaveRecallType.None;
             m_hcopyImmediate = new ImmediateAction();
             m_hcopyImmediate.IsArray = false;
             m_hcopyImmediate.CallbackDelegate = new MmemStorScreenDelegate(DoMmemStorScr);
            base.DataDictionary.Add(FSPNameStrings.HcopyImmediate, m_hcopyImmediate);
             m_hcopyItemAll = new ImmediateAction();
             m_hcopyItemAll.IsArray = false;
             m_hcopyItemAll.CallbackDelegate = new HcopyItemAllDelegate(HcopyItemAllMethod);
            base.DataDictionary.Add(FSPNameStrings.HcopyItemAll, m_hcopyItemAll);
         }
         #endregion Initialization

         #region Callback Method Delegates
         /// <summary>
         /// Parameterless void signatures that match the three callback methods assigned to
         /// CallbackDelegate.
         /// </summary>
         private delegate void HcopyCmapDefaultDelegate();
         private delegate void MmemStorScreenDelegate();
         private delegate void HcopyItemAllDelegate();
         #endregion Callback Method Delegates

         #region Callback Method
         /// <summary>
         /// Calls Preset on the three color-map arrays and the predefined-map enum; destination,
         /// language, orientation and the flags are left untouched.
         /// </summary>
         private void HcopyCmapDefaultMethod()
         {
             m_hcopCmapHArray.Preset();
             m_hcopCmapSArray.Preset();
             m_hcopCmapLArray.Preset();
             m_hcopyCmapPdefined.Preset();
         }
         /// <summary>
         /// Normalizes the memory file name, writes it back into MmemoryName so it persists for
         /// later calls, resolves it under the screen folder, rejects any name that escapes that
         /// folder and then saves the screen image.
         /// </summary>
         private void DoMmemStorScr()
         {
             ISaveRecallService saveRecallService = InstrumentServiceProvider.GetService<ISaveRecallService>();
            IStringParameter immediateMmemory = m_fspMeas.MmemorySF.MmemoryName;
            // With no name set, a name is generated from "Screen", the current time fields and
            // ".png"; the fields are not zero-padded, so generated names vary in length.
            if (immediateMmemory.Value == null)
            {
                 immediateMmemory.Value = "Screen" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + DateTime.Now.Millisecond.ToString() + ".png";
             }
             else if (immediateMmemory.Value.Length < 5)
             {
                 // Any name shorter than 5 characters cannot be a base name plus ".png", so it is
                 // replaced by a generated name; "ab" becomes "Screen…png".
                 immediateMmemory.Value = "Screen" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + DateTime.Now.Millisecond.ToString() + ".png";
             }
             else if (immediateMmemory.Value.Substring(immediateMmemory.Value.Length - 4, 4).ToUpper() != ".PNG")
             {
                 // The extension test ignores case, so "A.PNG" is kept as it is, while "trace"
                 // (whose last four characters are "race") becomes "trace.png".
                 immediateMmemory.Value += ".png";
             }
             // Path.Combine returns the second argument when it is rooted, so an absolute name
             // bypasses the folder here and is caught by the check below.
             string file = System.IO.Path.Combine(saveRecallService.ScreenDefaultDirectory, immediateMmemory.Value);
             if (!IsInsideFolder(saveRecallService.ScreenDefaultDirectory, file))
             {
                 // Raised for names such as "..\x.png" or an absolute path that resolves outside
                 // the screen folder; in that case no file is written.
                 throw new ArgumentException("The file name must refer to a file in the screen image folder.");
             }
            // The path is passed by ref, so the service may change it; it is not read afterwards.
            saveRecallService.DoSaveScreenImageToFile(ref file);
         }
         /// <summary>
         /// Resolves both paths to full form and checks that the path begins with the folder; an
         /// empty or null folder means the current directory.
         /// </summary>
         private static bool IsInsideFolder(string folder, string path)
         {
             string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
             if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
             {
                 // The trailing separator stops a sibling such as "Screens2" from matching the
                 // folder "Screens", and it also makes the folder path itself fail the test.
                 root += System.IO.Path.DirectorySeparatorChar;
             }
             // The prefix comparison is ordinal and ignores case, so "SCREENS" and "screens" count
             // as the same folder.
             return System.IO.Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
         }
         /// <summary>
         /// Only sets both window flags to true; nothing in this class turns them back off.
         /// </summary>
         private void HcopyItemAllMethod()
         {
             m_hcopyItemWindowTableState.Value = true;
             m_hcopyItemWindowTraceState.Value = true;
         }
         #endregion Callback Method
     }//FSPHcopyStateFactory class
}
