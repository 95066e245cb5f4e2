/*
 * Handles the delta-marker fixed-reference and phase-noise settings for the FSP spectrum
 * measurement. The two setters pick a working marker slot, put it into DeltaToFixed mode and copy
 * its position into slot 5 of the fixed reference point arrays. They then make sure the paired
 * delta marker is on and set the phase-noise state through DeltaPeakSearchSF. The query methods
 * read back the shared marker and reference parameters. The result query combines those same
 * stored values, so it depends on a setter having captured a reference point first.
 */
using System;
using Keysight.SA.Data;
using Agilent.SA.FSP;
using Agilent.SA.GPSA;
using Agilent.SA.Graph;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI.Scpi;

namespace Agilent.SA.Measurements.FSP {
   /// <summary>
   /// A Spectrum Analyzer Measurement
   /// </summary>
   public partial class FSPMeasurement : GPSAMeasurement {


      #region User Interface Action Section
      /// <summary>
      /// Turns the fixed reference point on or off for the working marker; intSuffix selects the
      /// delta marker, which lives at marker slot intSuffix + 5.
      /// </summary>
      public void DeltaMarkerFuncFixStatUIAction(int intSuffix, bool bOnOff) {
         bool bPnoise = ((IParameter<bool>)this.DeltaMarkerSF.DeltaMarkerFuncPnoiseState).Value;

         var rSAMode = ((FSPApplication)this.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
         bool isMarkerType = rSAMode == FSPRLCType.MarkerMode;
         // In marker mode the selected marker is 1-based, so selection 1 maps to slot 0; in any
         // other mode the working slot is fixed at 5.
         int intMarkerIndex = isMarkerType ? this.MarkerUI.SelectMarker.Value - 1 : 5;
         IEnumParameterArray enumMarkerModes = this.MarkerUI.MarkerModes;
         IEnumParameter enumMarkerMode = enumMarkerModes[intMarkerIndex];
         IDoubleParameterArray markerXBaseArray = this.MarkerUI.MarkerXBase;

         if (bOnOff) {
            IEnumParameter currentmeasurement = this.DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);

            if (currentmeasurement.Value == CurMeasEnum.OBW) {
               IBooleanParameterArray displayline_array = this.DataDictionary.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.FrequencyLineStateArray);
               displayline_array[0].Value = false;
               displayline_array[1].Value = false;
            }

            if (currentmeasurement.Value != CurMeasEnum.SA) {
               currentmeasurement.Value = CurMeasEnum.SA;
            }

            if (enumMarkerMode.Value == MarkerMode.MarkerOff) {
               // Outside marker mode, the working slot 5 takes marker 1's X base, so marker 1
               // (slot 0) is switched on first if it is off.
               if (!isMarkerType) {
                  if (enumMarkerModes[0].Value == MarkerMode.MarkerOff) {
                     MarkerStatUIAction(1, true);
                  }

                  markerXBaseArray[intMarkerIndex].Value = markerXBaseArray[0].Value;
               }
               else {
                  // Checks all six normal marker slots; a peak search on marker 1 runs only when
                  // every one is off, so the new reference has a marker to follow.
                  bool boolMarkerOn = false;
                  for (int intMarkerCount = 0; intMarkerCount < 6; intMarkerCount++) {
                     if (this.MarkerUI.MarkerModes[intMarkerCount].Value != MarkerMode.MarkerOff) {
                        boolMarkerOn = true;
                     }
                  }
                  if (!boolMarkerOn) {
                     this.PeakSearchUI.DoPeak(1);
                  }
               }
               this.MarkerUI.MarkerLines[intMarkerIndex].Value = true;
               enumMarkerMode.Value = MarkerMode.DeltaToFixed;
               // Entering DeltaToFixed from off or Normal resets the reference Y offset to zero.
               this.DeltaMarkerSF.DeltaMarkerFuncFixedRpointYOffset[5].Value = 0;
            }
            else if (enumMarkerMode.Value == MarkerMode.Normal) {
               this.MarkerUI.MarkerLines[intMarkerIndex].Value = true;
               enumMarkerMode.Value = MarkerMode.DeltaToFixed;
               this.DeltaMarkerSF.DeltaMarkerFuncFixedRpointYOffset[5].Value = 0;
            }
            else if (enumMarkerMode.Value == MarkerMode.DeltaToFixed) {
               this.MarkerUI.MarkerLines[intMarkerIndex].Value = true;
               if (bPnoise) {
                  this.DeltaMarkerSF.DeltaMarkerFuncFixedRpointYOffset[5].Value = 0;
               }
            }
            else {
               this.MarkerUI.MarkerLines[intMarkerIndex].Value = true;
               enumMarkerMode.Value = MarkerMode.DeltaToFixed;
            }


            // The reference point is captured after the mode change and any peak search, so it
            // takes the marker's current X and Y.
            this.DeltaMarkerSF.DeltaMarkerFuncFixedRpointX[5].Value = this.MarkerUI.MarkerXPos[intMarkerIndex].Value;
            this.DeltaMarkerSF.DeltaMarkerFuncFixedRpointY[5].Value = this.MarkerUI.MarkerYPos[intMarkerIndex].Value;
            // The paired delta marker is switched on only if it is not already in Delta mode.
            if (enumMarkerModes[intSuffix + 5].Value != MarkerMode.Delta) {
               DeltaMarkerStateUIAction(intSuffix, true);
            }

            // Enabling the fixed reference turns phase noise off; the slot index is passed 1-based
            // here.
            if (bPnoise)
               this.DeltaPeakSearchSF.SwitchPnoiseState(intMarkerIndex + 1, false);
         }
         else {
            // Turning off removes the working slot outside marker mode; in marker mode the marker
            // stays as a Normal marker with its line hidden.
            if (!isMarkerType) {
               enumMarkerMode.Value = MarkerMode.MarkerOff;
            }
            else {
               this.MarkerUI.MarkerLines[intMarkerIndex].Value = false;
               enumMarkerMode.Value = MarkerMode.Normal;
            }
         }
      }

      /// <summary>
      /// True only when the working marker is in DeltaToFixed and phase noise is off, so a
      /// phase-noise reference reads as fixed-reference off.
      /// </summary>
      public bool DeltaMarkerFuncFixStatQryUIAction(int intSuffix) {
         IEnumParameterArray enumMarkerModes = this.MarkerUI.MarkerModes;

         var rSAMode = ((FSPApplication)this.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
         bool isMarkerType = rSAMode == FSPRLCType.MarkerMode;
         int intMarkerIndex = isMarkerType ? this.MarkerUI.SelectMarker.Value - 1 : 5;

         bool boolCurrentMarkerOn = enumMarkerModes[intMarkerIndex].Value == MarkerMode.DeltaToFixed;

         if (boolCurrentMarkerOn) {
            if (!this.DeltaMarkerSF.DeltaMarkerFuncPnoiseState.Value)
               return true;
            return false;
         }
         return false;
      }

      /// <summary>
      /// Turns phase-noise measurement on or off; it sets up the same DeltaToFixed reference as the
      /// fixed-reference setter, but with the marker line hidden and the offset always zero.
      /// </summary>
      public void DeltaMarkerFuncPnoStatUIAction(int intMarkerIndex, bool bState) {
         var rSAMode = ((FSPApplication)this.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
         bool isMarkerType = rSAMode == FSPRLCType.MarkerMode;
         int intCurMarkerIndex = isMarkerType ? this.MarkerUI.SelectMarker.Value - 1 : 5;
         IEnumParameterArray enumMarkerModes = this.MarkerUI.MarkerModes;
         IEnumParameter enumCurMarkerMode = enumMarkerModes[intCurMarkerIndex];
         IDoubleParameterArray markerXBaseArray = this.MarkerUI.MarkerXBase;

         if (bState) {
            IEnumParameter currentmeasurement = this.DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);

            if (currentmeasurement.Value == CurMeasEnum.OBW) {
               IBooleanParameterArray displayline_array = this.DataDictionary.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.FrequencyLineStateArray);
               displayline_array[0].Value = false;
               displayline_array[1].Value = false;
            }

            if (currentmeasurement.Value != CurMeasEnum.SA) {
               currentmeasurement.Value = CurMeasEnum.SA;
            }

            // The offset is cleared before any mode change, unlike the fixed-reference path, which
            // keeps it when DeltaToFixed is already set.
            this.DeltaMarkerSF.DeltaMarkerFuncFixedRpointYOffset[5].Value = 0;
            this.MarkerUI.MarkerLines[intCurMarkerIndex].Value = false;

            if (enumCurMarkerMode.Value == MarkerMode.MarkerOff) {
               if (!isMarkerType) {
                  if (enumMarkerModes[0].Value == MarkerMode.MarkerOff) {
                     MarkerStatUIAction(1, true);
                  }

                  markerXBaseArray[intCurMarkerIndex].Value = markerXBaseArray[0].Value;
               }
               else {
                  bool boolMarkerOn = false;
                  for (int intMarkerCount = 0; intMarkerCount < 6; intMarkerCount++) {
                     if (this.MarkerUI.MarkerModes[intMarkerCount].Value != MarkerMode.MarkerOff) {
                        boolMarkerOn = true;
                     }
                  }
                  if (!boolMarkerOn) {
                     this.PeakSearchUI.DoPeak(1);
                  }
               }
               // Every starting mode ends in DeltaToFixed; only MarkerOff needs the extra marker
               // set-up first.
               enumCurMarkerMode.Value = MarkerMode.DeltaToFixed;
            }
            else if (enumCurMarkerMode.Value == MarkerMode.Normal) {
               enumCurMarkerMode.Value = MarkerMode.DeltaToFixed;
            }
            else if (enumCurMarkerMode.Value != MarkerMode.DeltaToFixed) {
               enumCurMarkerMode.Value = MarkerMode.DeltaToFixed;
            }

            // Unlike the fixed-reference path, no reference X or Y is captured here, so the stored
            // point is left as it was.
            if (enumMarkerModes[intMarkerIndex + 5].Value != MarkerMode.Delta) {
               DeltaMarkerStateUIAction(intMarkerIndex, true);
            }

            // intMarkerIndex is passed to SwitchPnoiseState as given, without the + 1 used in the
            // fixed-reference path.
            this.DeltaPeakSearchSF.SwitchPnoiseState(intMarkerIndex, true);
         }
         else {

            // Turning off changes the mode and phase-noise state but leaves the marker line and
            // the reference point as they are.
            if (!isMarkerType) {
               enumCurMarkerMode.Value = MarkerMode.MarkerOff;
            }
            else {
               enumCurMarkerMode.Value = MarkerMode.Normal;
            }

            this.DeltaPeakSearchSF.SwitchPnoiseState(intMarkerIndex, false);
         }
      }

      /// <summary>
      /// Reports the single shared phase-noise flag; the marker index argument is not read.
      /// </summary>
      public bool DeltaMarkerFuncPnoStatQryUIAction(int intMarkerIndex) {
         return this.DeltaMarkerSF.DeltaMarkerFuncPnoiseState.Value;
      }


      /// <summary>
      /// Computes the phase-noise result from the working marker's Y, the stored reference Y and
      /// offset, and the Y of the delta marker at slot intMarkerIndex + 5.
      /// </summary>
      public double DeltaMarkerFuncPnoResQryUIAction(int intMarkerIndex) {

         var rSAMode = ((FSPApplication)this.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
         bool isMarkerType = rSAMode == FSPRLCType.MarkerMode;
         int intCurMarkerIndex = isMarkerType ? this.MarkerUI.SelectMarker.Value - 1 : 5;

         double dblCurMarkerY = this.MarkerUI.MarkerYPos[intCurMarkerIndex].Value;
         double dblCFRpoint = this.DeltaMarkerSF.DeltaMarkerFuncFixedRpointY[5].Value;
         double dblFixedRpointOffset = this.DeltaMarkerSF.DeltaMarkerFuncFixedRpointYOffset[5].Value;
         double dblAbsMarkerY = this.MarkerUI.MarkerYPos[intMarkerIndex + 5].Value;

         // For example, with current Y -20, reference Y -10, offset 0 and delta-marker Y -30, the
         // result is -20 + 10 - 0 - 30 = -40.
         double dblDeltaMarkerY = dblCurMarkerY - dblCFRpoint - dblFixedRpointOffset + dblAbsMarkerY;

         return dblDeltaMarkerY;
      }
      #endregion
   }
}
