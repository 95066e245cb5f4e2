/*
 * Builds the DISPlay branch of the SCPI command tree for the FSP measurement, so that remote
 * commands and queries reach existing display, trace-scale, trace and license parameters. It first
 * makes sure a DISPlay root node exists and adds WINDow and WINDow2 children. Most features are
 * then bound through ScpiExtender, pairing each command path with a query on the same path. The
 * colour-map HSL commands are the exception: their ScpiCommand, ScpiQuery and HSL nodes are built
 * by hand from per-index delegate arrays. Many paths are deliberate aliases: one parameter is
 * reached both under DISPlay:WINDow:TRACeN and DISPlay:TRACeN, and for window 1 also under a short
 * form without WINDow.
 */
using Agilent.SA.Data;
using Keysight.SA.Data;
using Agilent.SA.Measurements;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using System.Windows.Forms;

namespace Agilent.SA.Measurements.FSP
{
	// SCPI register ScpiNodes
	public partial class FSPMeasurement : GPSAMeasurement
	{
		/// <summary>
		/// Add Display ScpiTree.
		/// </summary>
		public void AddMeasScpi_DISPlay(ScpiTree theTree)
		{
			// Looks up the DISPlay root first and creates it only when absent, so the branches
			// below attach to an existing DISPlay node instead of making a second one. After the
			// add, the node is fetched again, because the reference used from here on comes from
			// FindNode.
			ScpiNode myNodeOld = theTree.FindNode("DISPlay");
			if (myNodeOld == null)
			{
				theTree.AddNodeToRoot("DISPlay");
				myNodeOld = theTree.FindNode("DISPlay");
			}

			// WINDow and WINDow2 are created and attached without a lookup first, unlike DISPlay
			// and the CMAP nodes further down.
			ScpiNode newNode1 = new ScpiNode("WINDow");
			ScpiNode newNode2 = new ScpiNode("WINDow2");
			myNodeOld.AddChild(newNode1);
			myNodeOld.AddChild(newNode2);

			// Display:FORMat
			// Display enum Display options
			IEnumParameter displayMeasViewType = this.DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.DisplaySplitWindow);
			// The split-window enum comes from the data dictionary by its FSPNameStrings key.
			// Command and query share one path, so a value written with :DISPlay:FORMat can be
			// read back with :DISPlay:FORMat?.
			this.ScpiExtender.SetScpiCommand(displayMeasViewType, ":DISPlay:FORMat");
			this.ScpiExtender.SetScpiQuery(displayMeasViewType,  ":DISPlay:FORMat");

			//Display Annotation Frequency
			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayAnnotationFrequency, ":DISPlay:ANNotation:FREQuency");
			// Annotation, logo and power-save settings are static DisplaySF parameters and need no
			// dictionary lookup; each again gets a command and a query on the same path.
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayAnnotationFrequency, ":DISPlay:ANNotation:FREQuency");

			//Display Logo
			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayLogo, ":DISPlay:LOGO");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayLogo, ":DISPlay:LOGO");

			//Display Psave state
			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayPsaveState, ":DISPlay:PSAVe[:STATe]");
			// The bracketed [:STATe] marks an optional node in SCPI syntax, so the path is
			// reachable with or without the STATe keyword.
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayPsaveState, ":DISPlay:PSAVe[:STATe]");

			//Display Psave holdoff
			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayPsaveHoldoff, ":DISPlay:PSAVe:HOLDoff");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayPsaveHoldoff, ":DISPlay:PSAVe:HOLDoff");

			//Display CMAP default
			for (int defaultIndex = 1; defaultIndex <= 2; defaultIndex++)
			{
				// The inner loop runs 27 times (0 to 26) inside a 2-pass outer loop, so 54 paths
				// are registered, all bound to the single DisplayCmapDefault action.
				for (int cmapIndex = 0; cmapIndex <= 26; cmapIndex++)
				{
					// Index 1 maps to an empty suffix, following the SCPI habit that a bare
					// keyword means instance 1. defaultIndex 1 gives ":DEFault" and 2 gives
					// ":DEFault2".
					string defaultSuffix = defaultIndex == 1 ? "" : defaultIndex.ToString();
					// Only cmapIndex 1 loses its number. For example, cmapIndex 0 gives
					// ":DISPlay:CMAP0:DEFault", 1 gives ":DISPlay:CMAP:DEFault", and 26 with
					// defaultIndex 2 gives ":DISPlay:CMAP26:DEFault2".
					string cmapSuffix = cmapIndex == 1 ? "" : cmapIndex.ToString();
					this.ScpiExtender.SetImmediateActionCommand(DisplaySF.DisplayCmapDefault, ":DISPlay:CMAP" + cmapSuffix + ":DEFault" + defaultSuffix);
				}
			}

			//Display CMAP
			DoubleDataElement displayCmapHue = new DoubleDataElement(1, AccuracyFactory.Fixed(8));
			// The hue, saturation and lightness elements, all starting at 1 with Fixed(8)
			// accuracy, are created once and shared by every one of the 26 HSL commands built
			// below. Whichever CMAP command runs, it is handed these same three elements.
			DoubleDataElement displayCmapSaturation = new DoubleDataElement(1, AccuracyFactory.Fixed(8));
			DoubleDataElement displayCmapLightness = new DoubleDataElement(1, AccuracyFactory.Fixed(8));
			// Each numeric parameter wraps one of the shared elements; the parser uses these to
			// read the three arguments of a :HSL command in hue, saturation, lightness order.
			DecimalNumericParameter dispCmapHueCommand = new DecimalNumericParameter(displayCmapHue);
			DecimalNumericParameter dispCmapSatCommand = new DecimalNumericParameter(displayCmapSaturation);
			DecimalNumericParameter dispCmapLightCommand = new DecimalNumericParameter(displayCmapLightness);

			// The query's list element starts as a zero-length array. It is the element passed to
			// every HSL query action below and is what ends up in the response.
			double[] displayCmapQueryValue = new double[0];
			ListDataElement displayCmaps = new ListDataElement(displayCmapQueryValue);
			ListParameter displayCmapQuery = new ListParameter(displayCmaps);
			// The reply is written as comma-separated values, each formatted through a
			// DecimalNumericParameter whose element has the same Fixed(8) accuracy as the inputs.
			displayCmapQuery.OutputFormat = ListResponseFormat.Csv;
			displayCmapQuery.OutputParameter = new DecimalNumericParameter(new DoubleDataElement(0, AccuracyFactory.Fixed(8)));

			// Position k of this array holds the handler for CMAP k+1, so the array must stay at
			// 26 entries in ascending order. The loop below reads entry i-1 for index i, and a
			// missing or reordered entry would bind a colour map to the wrong handler or go out of
			// range.
			DisplayCmapHslCommandUIActionDelegate[] displayCmapCommandMethods = { DisplayCmapHslCommand1, DisplayCmapHslCommand2, DisplayCmapHslCommand3, DisplayCmapHslCommand4, DisplayCmapHslCommand5, DisplayCmapHslCommand6,
			DisplayCmapHslCommand7, DisplayCmapHslCommand8, DisplayCmapHslCommand9, DisplayCmapHslCommand10, DisplayCmapHslCommand11, DisplayCmapHslCommand12, DisplayCmapHslCommand13, DisplayCmapHslCommand14, DisplayCmapHslCommand15,
			DisplayCmapHslCommand16, DisplayCmapHslCommand17, DisplayCmapHslCommand18, DisplayCmapHslCommand19, DisplayCmapHslCommand20, DisplayCmapHslCommand21, DisplayCmapHslCommand22, DisplayCmapHslCommand23, DisplayCmapHslCommand24,
			DisplayCmapHslCommand25, DisplayCmapHslCommand26};

			// The query handlers follow the same layout: entry i-1 answers the HSL query of CMAP
			// i, and the count must match the command array and the loop bound of 26.
			DisplayCmapHslQueryUIActionDelegate[] displayCmapQueryMethods = { DisplayCmapHslQuery1, DisplayCmapHslQuery2, DisplayCmapHslQuery3, DisplayCmapHslQuery4, DisplayCmapHslQuery5, DisplayCmapHslQuery6, DisplayCmapHslQuery7, DisplayCmapHslQuery8, DisplayCmapHslQuery9,
			DisplayCmapHslQuery10, DisplayCmapHslQuery11, DisplayCmapHslQuery12, DisplayCmapHslQuery13, DisplayCmapHslQuery14, DisplayCmapHslQuery15, DisplayCmapHslQuery16, DisplayCmapHslQuery17, DisplayCmapHslQuery18, DisplayCmapHslQuery19,
			DisplayCmapHslQuery20, DisplayCmapHslQuery21, DisplayCmapHslQuery22, DisplayCmapHslQuery23, DisplayCmapHslQuery24, DisplayCmapHslQuery25, DisplayCmapHslQuery26 };

			
			// Each pass builds a fresh command, query and HSL node for one colour map, but all
			// passes share the parameter objects and data elements made above. Only the delegate
			// differs between indices.
			for (int i = 1; i<=26; i++)
			{
				// Wrapping the array entry in a new delegate of the same type gives a delegate
				// with the same target and method; the chosen handler is fixed by the index i-1.
				DisplayCmapHslCommandUIActionDelegate displayCmapCommandFunctions = new DisplayCmapHslCommandUIActionDelegate(displayCmapCommandMethods[i - 1]);
				DisplayCmapHslQueryUIActionDelegate displayCmapQueryFunctions = new DisplayCmapHslQueryUIActionDelegate(displayCmapQueryMethods[i - 1]);
				// The three elements are passed in the same order as the ScpiParameter array on
				// the next line, so the first parsed argument lands in hue, the second in
				// saturation and the third in lightness.
				CommandUIAction cmdUI1 = new CommandUIAction(displayCmapCommandFunctions, null, displayCmapHue, displayCmapSaturation, displayCmapLightness);
				ScpiCommand DisplayCmapCommand = new ScpiCommand(new ScpiParameter[] { dispCmapHueCommand, dispCmapSatCommand, dispCmapLightCommand }, cmdUI1);
				// The query action is bound to the shared list element; the ScpiQuery below takes
				// no input parameters (null) and returns its data through the CSV list parameter.
				QueryUIAction queryUI1 = new QueryUIAction(displayCmapQueryFunctions, displayCmaps, null);
				ScpiQuery DisplayCmapQuery = new ScpiQuery(null, queryUI1, new ScpiParameter[] { displayCmapQuery });

				// Reuses a CMAP child if one already exists under DISPlay and creates it only when
				// absent, so each colour map has one node and the HSL child hangs beside any other
				// branches under that name. For example, i = 1 looks for "CMAP" and i = 12 for
				// "CMAP12".
				ScpiNode cmapNode = myNodeOld.FindChild("CMAP" + (i == 1 ? "" : i.ToString()));
				if (cmapNode == null)
				{
					cmapNode = myNodeOld.AddChild("CMAP" + (i == 1 ? "" : i.ToString()));
				}
				// The HSL node carries both the command and the query, so for example
				// ":DISPlay:CMAP5:HSL h,s,l" and ":DISPlay:CMAP5:HSL?" both resolve to the fifth
				// handlers.
				ScpiNode DisplayCmapHslNode = new ScpiNode("HSL", DisplayCmapCommand, DisplayCmapQuery);
				cmapNode.AddChild(DisplayCmapHslNode);
			}
			for (int i = 1; i <= 26; i++)
			{
				// PDEFined uses the same suffix rule as HSL and the same index offset. For
				// example, i = 1 binds DisplayCmapPdefinedArray[0] to ":DISPlay:CMAP:PDEFined",
				// and i = 26 binds element 25 to ":DISPlay:CMAP26:PDEFined".
				this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayCmapPdefinedArray[i - 1], ":DISPlay:CMAP" + (i == 1 ? "" : i.ToString()) + ":PDEFined");
				this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayCmapPdefinedArray[i - 1], ":DISPlay:CMAP" + (i == 1 ? "" : i.ToString()) + ":PDEFined");
			}

			// Select a window
			this.ScpiExtender.SetImmediateActionCommand(DisplaySF.Window1Select, "DISPlay:WINDow:SELect");
			// Window1Select is bound to a second path as well, so "DISPlay:SELect" and
			// "DISPlay:WINDow:SELect" trigger the same action; window 2 has only its WINDow2 form.
			this.ScpiExtender.SetImmediateActionCommand(DisplaySF.Window1Select, "DISPlay:SELect");
			this.ScpiExtender.SetImmediateActionCommand(DisplaySF.Window2Select, "DISPlay:WINDow2:SELect");

			// Window Text 
			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTextDataArray[0], ":DISPlay:TEXT[:DATA]");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTextDataArray[0], ":DISPlay:TEXT[:DATA]");

			// Element 0 is registered again under the WINDow form, so ":DISPlay:TEXT" and
			// ":DISPlay:WINDow:TEXT" set and read the same value. Element 1 is reached only
			// through WINDow2.
			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTextDataArray[0], ":DISPlay:WINDow:TEXT[:DATA]");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTextDataArray[0], ":DISPlay:WINDow:TEXT[:DATA]");

			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTextDataArray[1], ":DISPlay:WINDow2:TEXT[:DATA]");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTextDataArray[1], ":DISPlay:WINDow2:TEXT[:DATA]");

			
			// The text-state array follows the same layout: element 0 under both the short and the
			// WINDow form, element 1 under WINDow2 only.
			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTextStateArray[0], ":DISPlay:TEXT:STATe");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTextStateArray[0], ":DISPlay:TEXT:STATe");

			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTextStateArray[0], ":DISPlay:WINDow:TEXT:STATe");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTextStateArray[0], ":DISPlay:WINDow:TEXT:STATe");

			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTextStateArray[1], ":DISPlay:WINDow2:TEXT:STATe");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTextStateArray[1], ":DISPlay:WINDow2:TEXT:STATe");

			
			// The time setting uses the same two-element scheme, with element 0 aliased to both
			// the short and the WINDow path.
			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTimeArray[0], ":DISPlay:TIME");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTimeArray[0], ":DISPlay:TIME");

			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTimeArray[0], ":DISPlay:WINDow:TIME");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTimeArray[0], ":DISPlay:WINDow:TIME");

			this.ScpiExtender.SetScpiCommand(DisplaySF.DisplayWindowTimeArray[1], ":DISPlay:WINDow2:TIME");
			this.ScpiExtender.SetScpiQuery(DisplaySF.DisplayWindowTimeArray[1], ":DISPlay:WINDow2:TIME");

			//Y scale setting
			IRelativeAmplitudeParameter YScale = this.DataDictionary.SafeGet<IRelativeAmplitudeParameter>(FSPNameStrings.DisplayWindowTraceYScale);
			// One Y-scale parameter is behind all twelve paths (six WINDow:TRACeN forms and six
			// TRACeN forms). Writing the scale through TRACe3 therefore changes what a TRACe or
			// TRACe6 query returns, since there is no per-trace value.
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:WINDow:TRACe:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:WINDow:TRACe:Y[:SCALe]");
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:WINDow:TRACe2:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:WINDow:TRACe2:Y[:SCALe]");
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:WINDow:TRACe3:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:WINDow:TRACe3:Y[:SCALe]");
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:WINDow:TRACe4:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:WINDow:TRACe4:Y[:SCALe]");
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:WINDow:TRACe5:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:WINDow:TRACe5:Y[:SCALe]");
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:WINDow:TRACe6:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:WINDow:TRACe6:Y[:SCALe]");

			// The short forms without WINDow point at the same YScale object as the WINDow forms
			// above, so both spellings stay in step.
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:TRACe:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:TRACe:Y[:SCALe]");
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:TRACe2:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:TRACe2:Y[:SCALe]");
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:TRACe3:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:TRACe3:Y[:SCALe]");
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:TRACe4:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:TRACe4:Y[:SCALe]");
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:TRACe5:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:TRACe5:Y[:SCALe]");
			this.ScpiExtender.SetScpiCommand(YScale, "DISPlay:TRACe6:Y[:SCALe]");
			this.ScpiExtender.SetScpiQuery(YScale, "DISPlay:TRACe6:Y[:SCALe]");
		
			//Y scale mode
			IEnumParameter YScaleMODE = this.DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.DisplayWindowTraceYScaleMode);
			// Y-scale mode follows the Y-scale pattern: one dictionary enum, twelve paths, and
			// every trace number reads and writes the same value.
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:WINDow:TRACe:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:WINDow:TRACe:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:WINDow:TRACe2:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:WINDow:TRACe2:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:WINDow:TRACe3:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:WINDow:TRACe3:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:WINDow:TRACe4:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:WINDow:TRACe4:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:WINDow:TRACe5:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:WINDow:TRACe5:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:WINDow:TRACe6:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:WINDow:TRACe6:Y[:SCALe]:MODE");

			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:TRACe:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:TRACe:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:TRACe2:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:TRACe2:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:TRACe3:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:TRACe3:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:TRACe4:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:TRACe4:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:TRACe5:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:TRACe5:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiCommand(YScaleMODE, "DISPlay:TRACe6:Y[:SCALe]:MODE");
			this.ScpiExtender.SetScpiQuery(YScaleMODE, "DISPlay:TRACe6:Y[:SCALe]:MODE");

			//Reference Level
			IAmplitudeParameter ReferenceLevel = AmplitudeFunctionality.RefLevelUI;
			// The reference level comes from AmplitudeFunctionality rather than the data
			// dictionary. Its WINDow paths cover TRACe2 to TRACe6, while the short paths cover
			// TRACe to TRACe6; all of them address the one parameter.
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:WINDow:TRACe2:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:WINDow:TRACe2:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:WINDow:TRACe3:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:WINDow:TRACe3:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:WINDow:TRACe4:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:WINDow:TRACe4:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:WINDow:TRACe5:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:WINDow:TRACe5:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:WINDow:TRACe6:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:WINDow:TRACe6:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:TRACe:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:TRACe:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:TRACe2:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:TRACe2:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:TRACe3:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:TRACe3:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:TRACe4:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:TRACe4:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:TRACe5:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:TRACe5:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiCommand(ReferenceLevel, "DISPlay:TRACe6:Y:[SCALe]:RLEVel");
			this.ScpiExtender.SetScpiQuery(ReferenceLevel, "DISPlay:TRACe6:Y:[SCALe]:RLEVel");

			//Reference offset
			IRelativeAmplitudeParameter ReferenceLevelOffset = this.DataDictionary.SafeGet<IRelativeAmplitudeParameter>("ReferenceLevelOffset");
			// The offset is looked up by a literal key instead of an FSPNameStrings constant, so
			// the string must match the dictionary entry exactly. The WINDow paths run from TRACe2
			// to TRACe6 and the short paths from TRACe to TRACe6, all sharing one value.
			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:WINDow:TRACe2:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:WINDow:TRACe2:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:WINDow:TRACe3:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:WINDow:TRACe3:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:WINDow:TRACe4:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:WINDow:TRACe4:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:WINDow:TRACe5:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:WINDow:TRACe5:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:WINDow:TRACe6:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:WINDow:TRACe6:Y:[SCALe]:RLEVel:OFFSet");

			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:TRACe:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:TRACe:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:TRACe2:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:TRACe2:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:TRACe3:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:TRACe3:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:TRACe4:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:TRACe4:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:TRACe5:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:TRACe5:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiCommand(ReferenceLevelOffset, "DISPlay:TRACe6:Y:[SCALe]:RLEVel:OFFSet");
			this.ScpiExtender.SetScpiQuery(ReferenceLevelOffset, "DISPlay:TRACe6:Y:[SCALe]:RLEVel:OFFSet");

			//Y scale per div
			IRelativeAmplitudeParameter YScalePerDiv = this.DataDictionary.SafeGet<IRelativeAmplitudeParameter>("YScalePerDiv");
			// Scale per division also uses a literal dictionary key and the same trace coverage as
			// the reference-level offset, with one shared parameter behind every path.
			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:WINDow:TRACe2:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:WINDow:TRACe2:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:WINDow:TRACe3:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:WINDow:TRACe3:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:WINDow:TRACe4:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:WINDow:TRACe4:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:WINDow:TRACe5:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:WINDow:TRACe5:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:WINDow:TRACe6:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:WINDow:TRACe6:Y[:SCALe]:PDIVision");

			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:TRACe:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:TRACe:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:TRACe2:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:TRACe2:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:TRACe3:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:TRACe3:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:TRACe4:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:TRACe4:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:TRACe5:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:TRACe5:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiCommand(YScalePerDiv, "DISPlay:TRACe6:Y[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(YScalePerDiv, "DISPlay:TRACe6:Y[:SCALe]:PDIVision");
			
			//Y scale type
			ScaleTypeEnumParam YscaleType = AmplitudeFunctionality.YScaleType;
			// The collision warning is suppressed for this enum before any of its ten SPACing
			// paths are registered.
			this.ScpiExtender.SuppressAmbiguousMnemonicCollisionWarning(YscaleType);
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:WINDow:TRACe2:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:WINDow:TRACe2:Y:SPACing");
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:WINDow:TRACe3:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:WINDow:TRACe3:Y:SPACing");
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:WINDow:TRACe4:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:WINDow:TRACe4:Y:SPACing");
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:WINDow:TRACe5:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:WINDow:TRACe5:Y:SPACing");
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:WINDow:TRACe6:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:WINDow:TRACe6:Y:SPACing");

			// As with the other scale settings, these short forms address the same YscaleType
			// object as the WINDow forms above.
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:TRACe:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:TRACe:Y:SPACing");
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:TRACe2:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:TRACe2:Y:SPACing");
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:TRACe3:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:TRACe3:Y:SPACing");
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:TRACe4:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:TRACe4:Y:SPACing");
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:TRACe5:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:TRACe5:Y:SPACing");
			this.ScpiExtender.SetScpiCommand(YscaleType, "DISPlay:TRACe6:Y:SPACing");
			this.ScpiExtender.SetScpiQuery(YscaleType, "DISPlay:TRACe6:Y:SPACing");

			//Trace mode
			IEnumParameterArray tracesMode = SenseSF.TraceMode;
			// Unlike the scale settings, trace mode has one element per trace. Index n is bound to
			// TRACe(n+1), with index 0 on the bare TRACe keyword, so the array needs at least six
			// entries.
			this.ScpiExtender.SetScpiCommand(tracesMode[0], "DISPlay:WINDow:TRACe:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[0], "DISPlay:WINDow:TRACe:MODE");
			this.ScpiExtender.SetScpiCommand(tracesMode[1], "DISPlay:WINDow:TRACe2:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[1], "DISPlay:WINDow:TRACe2:MODE");
			this.ScpiExtender.SetScpiCommand(tracesMode[2], "DISPlay:WINDow:TRACe3:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[2], "DISPlay:WINDow:TRACe3:MODE");
			this.ScpiExtender.SetScpiCommand(tracesMode[3], "DISPlay:WINDow:TRACe4:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[3], "DISPlay:WINDow:TRACe4:MODE");
			this.ScpiExtender.SetScpiCommand(tracesMode[4], "DISPlay:WINDow:TRACe5:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[4], "DISPlay:WINDow:TRACe5:MODE");
			this.ScpiExtender.SetScpiCommand(tracesMode[5], "DISPlay:WINDow:TRACe6:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[5], "DISPlay:WINDow:TRACe6:MODE");

			// The short TRACe forms reuse the same array elements as the WINDow forms, so for
			// example "DISPlay:TRACe4:MODE" and "DISPlay:WINDow:TRACe4:MODE" act on element 3.
			this.ScpiExtender.SetScpiCommand(tracesMode[0], "DISPlay:TRACe:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[0], "DISPlay:TRACe:MODE");
			this.ScpiExtender.SetScpiCommand(tracesMode[1], "DISPlay:TRACe2:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[1], "DISPlay:TRACe2:MODE");
			this.ScpiExtender.SetScpiCommand(tracesMode[2], "DISPlay:TRACe3:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[2], "DISPlay:TRACe3:MODE");
			this.ScpiExtender.SetScpiCommand(tracesMode[3], "DISPlay:TRACe4:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[3], "DISPlay:TRACe4:MODE");
			this.ScpiExtender.SetScpiCommand(tracesMode[4], "DISPlay:TRACe5:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[4], "DISPlay:TRACe5:MODE");
			this.ScpiExtender.SetScpiCommand(tracesMode[5], "DISPlay:TRACe6:MODE");
			this.ScpiExtender.SetScpiQuery(tracesMode[5], "DISPlay:TRACe6:MODE");

			//Trace state
			IBooleanParameterArray TraceState = UserTraceUI.TraceDisplays;
			// Trace on/off state is taken from UserTraceUI and follows the same index-to-trace
			// mapping as trace mode: element 0 for TRACe, up to element 5 for TRACe6.
			this.ScpiExtender.SetScpiCommand(TraceState[0], "DISPlay:WINDow:TRACe:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[0], "DISPlay:WINDow:TRACe:[STATe]");
			this.ScpiExtender.SetScpiCommand(TraceState[1], "DISPlay:WINDow:TRACe2:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[1], "DISPlay:WINDow:TRACe2:[STATe]");
			this.ScpiExtender.SetScpiCommand(TraceState[2], "DISPlay:WINDow:TRACe3:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[2], "DISPlay:WINDow:TRACe3:[STATe]");
			this.ScpiExtender.SetScpiCommand(TraceState[3], "DISPlay:WINDow:TRACe4:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[3], "DISPlay:WINDow:TRACe4:[STATe]");
			this.ScpiExtender.SetScpiCommand(TraceState[4], "DISPlay:WINDow:TRACe5:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[4], "DISPlay:WINDow:TRACe5:[STATe]");
			this.ScpiExtender.SetScpiCommand(TraceState[5], "DISPlay:WINDow:TRACe6:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[5], "DISPlay:WINDow:TRACe6:[STATe]");

			// The short forms reuse the same six boolean elements, so a trace switched off through
			// either spelling reads back off through both.
			this.ScpiExtender.SetScpiCommand(TraceState[0], "DISPlay:TRACe:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[0], "DISPlay:TRACe:[STATe]");
			this.ScpiExtender.SetScpiCommand(TraceState[1], "DISPlay:TRACe2:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[1], "DISPlay:TRACe2:[STATe]");
			this.ScpiExtender.SetScpiCommand(TraceState[2], "DISPlay:TRACe3:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[2], "DISPlay:TRACe3:[STATe]");
			this.ScpiExtender.SetScpiCommand(TraceState[3], "DISPlay:TRACe4:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[3], "DISPlay:TRACe4:[STATe]");
			this.ScpiExtender.SetScpiCommand(TraceState[4], "DISPlay:TRACe5:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[4], "DISPlay:TRACe5:[STATe]");
			this.ScpiExtender.SetScpiCommand(TraceState[5], "DISPlay:TRACe6:[STATe]");
			this.ScpiExtender.SetScpiQuery(TraceState[5], "DISPlay:TRACe6:[STATe]");

			//Stat max pwr X Scale
			IRelativeAmplitudeParameter xScalePerDiv = this.DataDictionary.SafeGet<IRelativeAmplitudeParameter>(CCDFMeasNameStrings.XScalePerDiv);
			// This x-scale parameter is looked up with a key from the CCDF name strings, not the
			// FSP ones. Its only full path sits under PSTatistic:VIEW:WINDow2.
			this.ScpiExtender.SetScpiCommand(xScalePerDiv, ":DISPlay:PSTatistic:VIEW:WINDow2:TRACe:X[:SCALe]:PDIVision");
			this.ScpiExtender.SetScpiQuery(xScalePerDiv, ":DISPlay:PSTatistic:VIEW:WINDow2:TRACe:X[:SCALe]:PDIVision");
			// The alias gives the same parameter a second, shorter name. The two boolean arguments
			// are passed as true, and both the command and the query still go to xScalePerDiv.
			this.ScpiExtender.SetScpiAlias(xScalePerDiv, ":DISPlay:PSTatistic:XSCale", true, true);

			//Stats enable
			IIntParameter otherDisplayLicense = this.DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.OtherDisplayLicense);
			// The license values are integer dictionary parameters exposed as plain command and
			// query pairs. Each ENABle keyword is bound to its own parameter.
			this.ScpiExtender.SetScpiCommand(otherDisplayLicense, ":DISPlay:WINDow:ENABle:OWIN");
			this.ScpiExtender.SetScpiQuery(otherDisplayLicense, ":DISPlay:WINDow:ENABle:OWIN");

			// The second license parameter is fetched with its own FSPNameStrings key and bound to
			// the SWIN keyword in the same way as OWIN above.
			IIntParameter twoSeperatedWindowsLicense = this.DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.TwoSeperatedWindowsLicense);
			this.ScpiExtender.SetScpiCommand(twoSeperatedWindowsLicense, ":DISPlay:WINDow:ENABle:SWIN");
			this.ScpiExtender.SetScpiQuery(twoSeperatedWindowsLicense, ":DISPlay:WINDow:ENABle:SWIN");
		}
	}
}
