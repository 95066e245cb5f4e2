using System.Collections.Generic;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data;
using Agilent.SA.FSP;

namespace Agilent.SA.Measurements.FSP
{ 
    /// <summary>
    /// Measurement class for FSP.
    /// </summary>
    /// 
    public partial class FSPMeasurement : Agilent.SA.Measurements.GPSAMeasurement
    {
        #region -- DISPLay subsystem --

        /// <summary>
        /// :DISPlay:CMAP<n>:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand1(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(1, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP<n>:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery1() { return DisplayCmapHslQueryIndex(1); }

        /// <summary>
        /// :DISPlay:CMAP2:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand2(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(2, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP2:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery2() { return DisplayCmapHslQueryIndex(2); }

        /// <summary>
        /// :DISPlay:CMAP3:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand3(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(3, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP3:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery3() { return DisplayCmapHslQueryIndex(3); }

        /// <summary>
        /// :DISPlay:CMAP4:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand4(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(4, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP4:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery4() { return DisplayCmapHslQueryIndex(4); }

        /// <summary>
        /// :DISPlay:CMAP5:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand5(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(5, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP5:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery5() { return DisplayCmapHslQueryIndex(5); }

        /// <summary>
        /// :DISPlay:CMAP6:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand6(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(6, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP6:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery6() { return DisplayCmapHslQueryIndex(6); }

        /// <summary>
        /// :DISPlay:CMAP7:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand7(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(7, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP7:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery7() { return DisplayCmapHslQueryIndex(7); }

        /// <summary>
        /// :DISPlay:CMAP8:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand8(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(8, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP8:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery8() { return DisplayCmapHslQueryIndex(8); }

        /// <summary>
        /// :DISPlay:CMAP9:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand9(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(9, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP9:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery9() { return DisplayCmapHslQueryIndex(9); }

        /// <summary>
        /// :DISPlay:CMAP10:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand10(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(10, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP10:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery10() { return DisplayCmapHslQueryIndex(10); }

        /// <summary>
        /// :DISPlay:CMAP11:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand11(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(11, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP11:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery11() { return DisplayCmapHslQueryIndex(11); }

        /// <summary>
        /// :DISPlay:CMAP12:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand12(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(12, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP12:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery12() { return DisplayCmapHslQueryIndex(12); }

        /// <summary>
        /// :DISPlay:CMAP13:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand13(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(13, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP13:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery13() { return DisplayCmapHslQueryIndex(13); }

        /// <summary>
        /// :DISPlay:CMAP14:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand14(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(14, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP14:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery14() { return DisplayCmapHslQueryIndex(14); }

        /// <summary>
        /// :DISPlay:CMAP15:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand15(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(15, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP15:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery15() { return DisplayCmapHslQueryIndex(15); }

        /// <summary>
        /// :DISPlay:CMAP16:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand16(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(16, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP16:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery16() { return DisplayCmapHslQueryIndex(16); }

        /// <summary>
        /// :DISPlay:CMAP17:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand17(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(17, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP17:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery17() { return DisplayCmapHslQueryIndex(17); }

        /// <summary>
        /// :DISPlay:CMAP18:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand18(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(18, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP18:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery18() { return DisplayCmapHslQueryIndex(18); }

        /// <summary>
        /// :DISPlay:CMAP19:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand19(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(19, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP19:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery19() { return DisplayCmapHslQueryIndex(19); }

        /// <summary>
        /// :DISPlay:CMAP20:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand20(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(20, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP20:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery20() { return DisplayCmapHslQueryIndex(20); }

        /// <summary>
        /// :DISPlay:CMAP21:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand21(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(21, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP21:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery21() { return DisplayCmapHslQueryIndex(21); }

        /// <summary>
        /// :DISPlay:CMAP22:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand22(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(22, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP22:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery22() { return DisplayCmapHslQueryIndex(22); }

        /// <summary>
        /// :DISPlay:CMAP23:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand23(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(23, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP23:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery23() { return DisplayCmapHslQueryIndex(23); }

        /// <summary>
        /// :DISPlay:CMAP24:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand24(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(24, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP24:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery24() { return DisplayCmapHslQueryIndex(24); }

        /// <summary>
        /// :DISPlay:CMAP25:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand25(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(25, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP25:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery25() { return DisplayCmapHslQueryIndex(25); }

        /// <summary>
        /// :DISPlay:CMAP26:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommand26(double dbHsl1, double dbHsl2, double dbHsl3) { DisplayCmapHslCommandIndex(26, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :DISPlay:CMAP26:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQuery26() { return DisplayCmapHslQueryIndex(26); }

        /// <summary>
        /// :DISPlay:CMAP<n>:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void DisplayCmapHslCommandIndex(int index, double dbHsl1, double dbHsl2, double dbHsl3)
        {
            // The CMAP number is 1-based and the arrays are 0-based, so CMAP 1 writes element 0
            // and CMAP 26 writes element 25. The wrappers above pass only 1 through 26. The three
            // components are written as three separate settings in the order hue, saturation,
            // lightness.
            DisplaySF.DisplayCmapHArray[index - 1].Value = dbHsl1; // Set value to the element indexed
            // Saturation is stored in the element that the query's second value reads.
            DisplaySF.DisplayCmapSArray[index - 1].Value = dbHsl2; // Set value to the element indexed
            // Lightness is written last. Any handler that reacts to the lightness setting sees the
            // new hue and saturation already in place.
            DisplaySF.DisplayCmapLArray[index - 1].Value = dbHsl3; // Set value to the element indexed
        }

        /// <summary>
        /// :DISPlay:CMAP<n>:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue DisplayCmapHslQueryIndex(int index)
        {
            // The values come back in the same order the command takes them: hue, saturation,
            // lightness. A query reply can therefore be sent back unchanged as the command's three
            // arguments.
            return new ListValue(new double[]
                {
				    DisplaySF.DisplayCmapHArray[index - 1].Value, // Return value of the element indexed
					DisplaySF.DisplayCmapSArray[index - 1].Value, // Return value of the element indexed
					DisplaySF.DisplayCmapLArray[index - 1].Value  // Return value of the element indexed
                });
        }
        #endregion

		#region -- HCOPy subsystem --
                
		/// <summary>
        /// :HCOPy:CMAP<n>:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand1(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(1, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP<n>:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery1() { return HcopyCmapHslQueryIndex(1); }

        /// <summary>
        /// :HCOPy:CMAP2:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand2(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(2, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP2:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery2() { return HcopyCmapHslQueryIndex(2); }

        /// <summary>
        /// :HCOPy:CMAP3:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand3(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(3, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP3:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery3() { return HcopyCmapHslQueryIndex(3); }

        /// <summary>
        /// :HCOPy:CMAP4:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand4(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(4, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP4:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery4() { return HcopyCmapHslQueryIndex(4); }

        /// <summary>
        /// :HCOPy:CMAP5:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand5(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(5, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP5:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery5() { return HcopyCmapHslQueryIndex(5); }

        /// <summary>
        /// :HCOPy:CMAP6:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand6(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(6, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP6:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery6() { return HcopyCmapHslQueryIndex(6); }

        /// <summary>
        /// :HCOPy:CMAP7:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand7(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(7, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP7:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery7() { return HcopyCmapHslQueryIndex(7); }

        /// <summary>
        /// :HCOPy:CMAP8:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand8(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(8, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP8:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery8() { return HcopyCmapHslQueryIndex(8); }

        /// <summary>
        /// :HCOPy:CMAP9:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand9(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(9, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP9:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery9() { return HcopyCmapHslQueryIndex(9); }

        /// <summary>
        /// :HCOPy:CMAP10:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand10(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(10, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP10:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery10() { return HcopyCmapHslQueryIndex(10); }

        /// <summary>
        /// :HCOPy:CMAP11:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand11(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(11, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP11:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery11() { return HcopyCmapHslQueryIndex(11); }

        /// <summary>
        /// :HCOPy:CMAP12:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand12(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(12, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP12:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery12() { return HcopyCmapHslQueryIndex(12); }

        /// <summary>
        /// :HCOPy:CMAP13:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand13(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(13, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP13:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery13() { return HcopyCmapHslQueryIndex(13); }

        /// <summary>
        /// :HCOPy:CMAP14:HSL Value1 Value2 Value3
        /// Set specified color map as blend of HSL values
        /// </summary>
        public void HcopyCmapHslCommand14(double dbHsl1, double dbHsl2, double dbHsl3) { HcopyCmapHslCommandIndex(14, dbHsl1, dbHsl2, dbHsl3); }
        /// <summary>
        /// :HCOPy:CMAP14:HSL?
        /// Query the HSL values of the specified color map
        /// </summary>
        public ListValue HcopyCmapHslQuery14() { return HcopyCmapHslQueryIndex(14); }
		
		/// <summary>
        /// Adds the scpi measurement.
        /// </summary>
        /// <param name="theTree">The tree.</param>
        public void AddMeasScpi_HCOPy(ScpiTree theTree)
        {
            #region ----------------- ON/OFF ARROW MENU MODE ---
           
            // Start of placeholder nodes for CMAP arrows
            //Add CMAP placeholder node if needed
            ScpiNode pCmapPlaceHolder = theTree.FindNode("HCOPy");
            // An existing HCOPy node is reused, so the CMAP, DEVice, ITEM and PAGE paths below
            // join that subtree instead of starting a second HCOPy root.
            if (pCmapPlaceHolder == null) { pCmapPlaceHolder = theTree.AddNodeToRoot("HCOPy"); }

			//Repeat for N CMAP index
            for (int iIndex = 1; iIndex <= 26; iIndex++)
            {
                // This registers 26 maps times 3 reset variants, 78 command paths, all bound to
                // the same HcopySF.HcopyCmapDefault action. The CMAP and DEFault suffixes
                // therefore change only the accepted spelling, not which action runs.
                for (int iDefault = 1; iDefault <= 3; iDefault++)
                {
				    // The strings are rebuilt on every pass of the inner loop, because the CMAP
				    // suffix is cleared for index 1 and must be recomputed from iIndex for the
				    // next DEFault variant.
				    string sCmapIndex = iIndex.ToString();
                    // The DEFault suffix follows the same rule as the CMAP suffix: 1 becomes the
                    // bare keyword, and 2 and 3 keep their number.
                    string sDefaultIndex = iDefault.ToString();
				    // A suffix of 1 is dropped, so index 1 registers the bare form. For example,
				    // iIndex 1 with iDefault 1 gives ":HCOPy:CMAP:DEFault", and iIndex 3 with
				    // iDefault 2 gives ":HCOPy:CMAP3:DEFault2". The string test against "1" is the
				    // same as testing the integer for 1.
				    if (sCmapIndex == "1") { sCmapIndex = ""; }
                    if (sDefaultIndex == "1") { sDefaultIndex = ""; }

				    //Create copy of find immediate command for each N state
				    ScpiExtender.SetImmediateActionCommand(HcopySF.HcopyCmapDefault, ":HCOPy:CMAP" + sCmapIndex + ":DEFault" + sDefaultIndex);
                }
            }
            // End of placeholder nodes for CMAP arrows

            // Start CMAP HSL Command/Query definitions

            //Create the 3 commands/queries for Hue-Saturation-Lightness
            DoubleDataElement abHue = new DoubleDataElement(1, AccuracyFactory.Fixed(8));
            // Hue, saturation and lightness use the same accuracy setting as the query's output
            // element below. Values that are set and then read back are therefore handled with one
            // precision.
            DoubleDataElement abSat = new DoubleDataElement(1, AccuracyFactory.Fixed(8));
            // Lightness uses the same initial value and accuracy as hue and saturation, so all
            // three parameters parse alike.
            DoubleDataElement abLgt = new DoubleDataElement(1, AccuracyFactory.Fixed(8));
            // Each DecimalNumericParameter is bound to its data element, so a parsed command
            // argument lands directly in that element before the command delegate is called.
            Keysight.Ccl.Api.UI.Scpi.DecimalNumericParameter abHueParam = new Keysight.Ccl.Api.UI.Scpi.DecimalNumericParameter(abHue);
            // The saturation parameter is bound to abSat in the same way the hue parameter is
            // bound to abHue.
            Keysight.Ccl.Api.UI.Scpi.DecimalNumericParameter abSatParam = new Keysight.Ccl.Api.UI.Scpi.DecimalNumericParameter(abSat);
            // The lightness parameter completes the three-argument list that each HSL command
            // expects.
            Keysight.Ccl.Api.UI.Scpi.DecimalNumericParameter abLgtParam = new Keysight.Ccl.Api.UI.Scpi.DecimalNumericParameter(abLgt);

            // The list starts empty. It only holds the values a query places in it for output.
            double[] dataElement3Values = new double[0];
            Keysight.Ccl.Api.UI.ListDataElement dataElement3 = new Keysight.Ccl.Api.UI.ListDataElement(dataElement3Values);
            // The list parameter wraps dataElement3, so each query's three values leave the
            // instrument as one list, not as three separate replies.
            Keysight.Ccl.Api.UI.Scpi.ListParameter listParameter3 =
            new Keysight.Ccl.Api.UI.Scpi.ListParameter(dataElement3);
			// The output format, together with the element parameter set on the next line, decides
			// how the three HSL values of a query reply are written.
			listParameter3.OutputFormat = ListResponseFormat.Unembellished;
            // Specify the Parameter that the List Parameter is composed of
            listParameter3.OutputParameter = new Keysight.Ccl.Api.UI.Scpi.DecimalNumericParameter(new DoubleDataElement(1, AccuracyFactory.Fixed(8)));

            // Define HSL command and query per arrow
            HcopyCmapHslCommandUIActionDelegate[] CommandDelegateArray = new HcopyCmapHslCommandUIActionDelegate[26] {
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand1), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand2),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand3), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand4),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand5), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand6),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand7), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand8),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand9), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand10),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand11), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand12),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand13), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand14),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand15), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand16),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand17), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand18),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand19), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand20),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand21), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand22),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand23), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand24),
                new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand25), new HcopyCmapHslCommandUIActionDelegate(HcopyCmapHslCommand26)
            };
            // The position in each delegate array is the map number minus one: element 0 is CMAP,
            // element 25 is CMAP26. The loop below indexes both arrays with iIndex - 1, so
            // reordering an entry would send one map's command or query to another map's handler.
            HcopyCmapHslQueryUIActionDelegate[] QueryDelegateArray = new HcopyCmapHslQueryUIActionDelegate[26] {
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery1), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery2),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery3), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery4),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery5), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery6),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery7), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery8),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery9), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery10),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery11), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery12),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery13), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery14),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery15), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery16),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery17), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery18),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery19), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery20),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery21), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery22),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery23), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery24),
                new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery25), new HcopyCmapHslQueryUIActionDelegate(HcopyCmapHslQuery26),
            };
            //Create N CMAP command/query
            for (int iIndex = 1; iIndex <= 26; iIndex++)
            {
                // All 26 commands share the same abHue, abSat and abLgt data elements. The values
                // for whichever CMAP node is addressed pass through these three elements into that
                // node's own delegate.
                CommandUIAction cmdActionCmap1 = new CommandUIAction(new HcopyCmapHslCommandUIActionDelegate(CommandDelegateArray[iIndex -1].Invoke),
                                                                    null, abHue, abSat, abLgt);
                // The parameter order Hue, Saturation, Lightness must match the delegate's
                // argument order dbHsl1, dbHsl2, dbHsl3. Swapping two parameters would store a
                // value in the wrong component.
                ScpiCommand scpiCommandCmap1 = new ScpiCommand(new ScpiParameter[] { abHueParam, abSatParam, abLgtParam }, cmdActionCmap1);

                // All 26 queries write into the one shared dataElement3 and are formatted through
                // the one shared listParameter3.
                QueryUIAction queryActionCmap1 = new QueryUIAction(new HcopyCmapHslQueryUIActionDelegate(QueryDelegateArray[iIndex - 1].Invoke),
                                                                    dataElement3, (IScpiSetting[])null);
                // The null parameter array means the HSL query takes no arguments. The map is
                // chosen only by the node the query is attached to.
                ScpiQuery scpiQueryCmap1 = new ScpiQuery(null, queryActionCmap1, listParameter3);
                // Create Parent nodes if needed
                ScpiNode pCmapNode1 = pCmapPlaceHolder.FindChild("CMAP" + (iIndex == 1 ? "" : iIndex.ToString()));
                // The DEFault loop above may already have created the CMAP node for this index, so
                // an existing child is looked up before one is added. Map 1 uses the bare name
                // "CMAP", matching the suffix rule used for the DEFault paths.
                if (pCmapNode1 == null) { pCmapNode1 = pCmapPlaceHolder.AddChild("CMAP" + (iIndex == 1 ? "" : iIndex.ToString())); }
                // Add leaf nodes
                ScpiNode pCmapNodeHsl1 = new ScpiNode("HSL", scpiCommandCmap1, scpiQueryCmap1);
                // The HSL leaf is added without a lookup, unlike its parent. This assumes the CMAP
                // node has no HSL child yet when this method runs.
                pCmapNode1.AddChild(pCmapNodeHsl1);
            } // End of for loop creating N CMAPS
            // End CMAP HSL Command/Query definitions

            //-- Start DESTination definition
            ScpiExtender.SetArrayScpiCommand(HcopySF.HcopyDestination, ":HCOPy:DESTination<2>", false);
            // DESTination is registered as both a command and a query on the same HcopyDestination
            // array and path.
            ScpiExtender.SetArrayScpiQuery(HcopySF.HcopyDestination, ":HCOPy:DESTination<2>", false);
            // -- End DESTination definition
            // -- Start DEVice
            ScpiExtender.SetScpiCommand(HcopySF.HcopyDeviceColor, "HCOPy:DEVice:COLor");
            // Device color is registered as a command and a query on the one HcopyDeviceColor
            // setting, so the query reports what the command last set.
            ScpiExtender.SetScpiQuery(HcopySF.HcopyDeviceColor, "HCOPy:DEVice:COLor");
            // LANGuage1 and LANGuage2 are bound to the one HcopyDeviceLanguage setting. Writing
            // either suffix changes the value both of them report.
            ScpiExtender.SetScpiCommand(HcopySF.HcopyDeviceLanguage, "HCOPy:DEVice:LANGuage1");
            // The query for LANGuage1 reports the same shared language value that the LANGuage2
            // query reports.
            ScpiExtender.SetScpiQuery(HcopySF.HcopyDeviceLanguage, "HCOPy:DEVice:LANGuage1");
            // LANGuage2 is registered as a command on the same setting as LANGuage1, not on a
            // separate one.
            ScpiExtender.SetScpiCommand(HcopySF.HcopyDeviceLanguage, "HCOPy:DEVice:LANGuage2");
            // The query for LANGuage2 returns the one shared language value.
            ScpiExtender.SetScpiQuery(HcopySF.HcopyDeviceLanguage, "HCOPy:DEVice:LANGuage2");
            // -- End DEVice
            // -- Start ITEM methods
            //Need to remove 
            FSPApplication.DeleteScpiNode(theTree, ":HCOPy[:IMMediate]");
            // These registrations follow the removal of the existing ":HCOPy[:IMMediate]" node.
            // ":HCOPy", ":HCOPy:IMMediate" and ":HCOPy:IMMediate2" are then all bound to the same
            // HcopyImmediate action, so the numeric suffix does not select a different action.
            ScpiExtender.SetImmediateActionCommand(HcopySF.HcopyImmediate, ":HCOPy");
            // IMMediate without a suffix and the bare ":HCOPy" are two spellings of the same
            // action.
            ScpiExtender.SetImmediateActionCommand(HcopySF.HcopyImmediate, ":HCOPy:IMMediate");
            // IMMediate2 exists only as another spelling. It triggers exactly the action that
            // ":HCOPy" alone triggers.
            ScpiExtender.SetImmediateActionCommand(HcopySF.HcopyImmediate, ":HCOPy:IMMediate2");

            // ITEM:ALL is registered as an immediate action with no parameter and no query form.
            ScpiExtender.SetImmediateActionCommand(HcopySF.HcopyItemAll, "HCOPy:ITEM:ALL");

            // Table state for WINDow1 and WINDow2 is registered to one setting, as the trace state
            // is.
            ScpiExtender.SetScpiCommand(HcopySF.HcopyItemWindowTableState, "HCOPy:ITEM:WINDow1:TABLe:STATe");
            // The query for WINDow1 reports the shared table state.
            ScpiExtender.SetScpiQuery(HcopySF.HcopyItemWindowTableState, "HCOPy:ITEM:WINDow1:TABLe:STATe");
            // WINDow2 is bound to the same HcopyItemWindowTableState setting as WINDow1. A table
            // state set through one window is read back through the other.
            ScpiExtender.SetScpiCommand(HcopySF.HcopyItemWindowTableState, "HCOPy:ITEM:WINDow2:TABLe:STATe");
            // The query for WINDow2 returns the shared table state, whichever window suffix last
            // set it.
            ScpiExtender.SetScpiQuery(HcopySF.HcopyItemWindowTableState, "HCOPy:ITEM:WINDow2:TABLe:STATe");

            ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTextDataArray[0], ":HCOPy:ITEM:WINDow1:TEXT");
            ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTextDataArray[0], ":HCOPy:ITEM:WINDow1:TEXT");
            ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTextDataArray[1], ":HCOPy:ITEM:WINDow2:TEXT");
            ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTextDataArray[1], ":HCOPy:ITEM:WINDow2:TEXT");

            // Trace state for WINDow1 and WINDow2 is registered to one setting, as the table state
            // is.
            ScpiExtender.SetScpiCommand(HcopySF.HcopyItemWindowTraceState, "HCOPy:ITEM:WINDow1:TRACe:STATe");
            // The query for WINDow1 reports the shared trace state.
            ScpiExtender.SetScpiQuery(HcopySF.HcopyItemWindowTraceState, "HCOPy:ITEM:WINDow1:TRACe:STATe");
            // WINDow2 shares the HcopyItemWindowTraceState setting with WINDow1. Both window
            // suffixes set and report one trace state.
            ScpiExtender.SetScpiCommand(HcopySF.HcopyItemWindowTraceState, "HCOPy:ITEM:WINDow2:TRACe:STATe");
            // The query for WINDow2 returns the same trace state that the WINDow1 query returns.
            ScpiExtender.SetScpiQuery(HcopySF.HcopyItemWindowTraceState, "HCOPy:ITEM:WINDow2:TRACe:STATe");
            // -- End ITEM methods
			// -- Start PAGE methods
            ScpiExtender.SetScpiCommand(HcopySF.HcopyPageOrienation, "HCOPy:PAGE:ORIentation1");
            // The query for ORIentation1 reports the shared orientation value.
            ScpiExtender.SetScpiQuery(HcopySF.HcopyPageOrienation, "HCOPy:PAGE:ORIentation1");
            // ORIentation2 is bound to the same HcopyPageOrienation setting as ORIentation1. Both
            // suffixes read and write a single page orientation.
            ScpiExtender.SetScpiCommand(HcopySF.HcopyPageOrienation, "HCOPy:PAGE:ORIentation2");
            // The query for ORIentation2 reports the same value that the ORIentation1 query
            // reports.
            ScpiExtender.SetScpiQuery(HcopySF.HcopyPageOrienation, "HCOPy:PAGE:ORIentation2");
            // -- End PAGE methods
			
            #endregion
        }
		
		#endregion
    }
}
