/*
 * Handles marker, marker-function and power-measurement commands for the FSP measurement by
 * reading and writing shared parameters in the marker, peak-search, sense and data-dictionary
 * objects. Marker handlers take 1-based marker numbers: marker n uses slot n-1 of the marker
 * arrays and its pre-marker uses slot n+5. Turning a marker on picks its position either from its
 * pre-marker or from a peak search, and several queries turn a marker on first, so they can move
 * it before reading. The peak-list queries rebuild the peak list of peak-search item 6 on each
 * call, and the power-result query runs the ACP or OBW calculation and then rescales the results.
 */
namespace Agilent.SA.Measurements.FSP
{
   using System;
using System.Collections.Generic;
   using System.Drawing;
   using System.Windows.Forms;


   using Agilent.SA.Application.ResourceCatalog;
   using Agilent.SA.GPSA;
   using Keysight.SA.Data;
   using Agilent.SA.FSP;
   using Agilent.SA.LogicalLicenseInterfaces;
   using Agilent.SA.Physics;
   using Agilent.SA.Graph.DrawEngine;
   using Agilent.SA.Types;
   using Agilent.SA.Utils;
   
   using Keysight.Ccl.Api.UI;
   using IDataObject = Keysight.SA.Data.IDataObject;
    
    public partial class FSPMeasurement : GPSAMeasurement
   {
      /// <summary>
      /// Turns a 1-based marker on or off. Numbers above 6 are ignored because slot n+5 is the last
      /// pre-marker slot. When turning on, the marker becomes Manual and is positioned; when
      /// turning off, it also clears dependent markers and functions.
      /// </summary>
      public void MarkerStatUIAction(int intMarkerIndex, bool bState)
      {
        if (intMarkerIndex > 6)
         return;

		
        // Marker 3, for example, reads slot 2 here and its pre-marker at slot 8 below.
        IEnumParameter markerMode = (IEnumParameter) this.MarkerUI.MarkerModes[intMarkerIndex - 1];
        IBooleanParameter markerState =
          (IBooleanParameter) MarkerUI.State[intMarkerIndex - 1];

        // The current RLC mode decides how a newly enabled marker is placed: SpectrumAnalysis uses
        // a plain peak search, every other mode reuses the pre-marker or finds a free peak.
        IDataObject rlcModeParam = (IDataObject)((FSPApplication)ParentApplication).ModeSF.CurrentRSRLCMode;
        FSPRLCType rlcMode = (FSPRLCType)rlcModeParam.Value;
        bool isFspEmxType = (rlcMode == FSPRLCType.SpectrumAnalysis);

        if( bState )
        {
            // Mode and X of the pre-marker are read before anything changes, so its Delta state
            // and position are still available when this marker is placed.
            MarkerMode removedMarkerMode = (MarkerMode)
            ((IDataObject)MarkerUI.MarkerModes[intMarkerIndex + 5]).Value;

          IDoubleParameterArray markerArray = (IDoubleParameterArray)MarkerUI.MarkerXBase;
          double removedMarkerXBase = ((IParameter<double>)markerArray[intMarkerIndex + 5]).Value;
          // The state is written only when it differs, so an already-on marker gets no redundant
          // change.
          if (! ((IParameter<bool>)markerState).Value )
            ((IParameter<bool>)markerState).Value = true;
          markerMode.Value = MarkerMode.Manual;
          if (!isFspEmxType)
          {
              if (intMarkerIndex > 1 && (removedMarkerMode == MarkerMode.Delta))
              {
                  //if marker index is > 1 and its pre-marker was in delta mode, I reuse the pre-marker's position.
                  ((IParameter<double>)markerArray[intMarkerIndex - 1]).Value = removedMarkerXBase;
              }
              else
              {
                  // Without a delta pre-marker, the marker goes to the highest peak that no
                  // enabled marker already sits on.
                  SetMarkerXToRemainingPeak(intMarkerIndex - 1, markerArray);
              }
          }
          else
          { 
            
             // Only the first Normal-mode slot among the 12 is switched to Manual and has its line
             // hidden; the break stops at that first match.
             for (int i = 0; i < 12; ++i)
             {
                if ((MarkerMode)((IDataObject)MarkerUI.MarkerModes[i]).Value == MarkerMode.Normal)
                {
                   ((IDataObject)MarkerUI.MarkerModes[i]).Value = MarkerMode.Manual;
                   ((IParameter<bool>)MarkerUI.MarkerLines[i]).Value = false;
                   break;
                }
             }
             //Calculate / Search for max
            PeakSearchUI.DoPeak(intMarkerIndex);
          }
        }
        else
        {
          // The mode is captured before it is set to Off, because the SpectrumAnalysis clean-up
          // below depends on whether the marker was Normal.
          MarkerMode previousMode = (MarkerMode)((IDataObject)markerMode).Value;
          if ( previousMode != MarkerMode.Off )
          {
                ((IDataObject)markerMode).Value = MarkerMode.Off;
                if (intMarkerIndex == 0)
                {
                    ((IParameter<bool>)MarkerUI.MarkerLines[5]).Value = false;

                    //Need to turn off other stuff 
                    if (((IParameter<bool>)this.DeltaMarkerSF.DeltaMarkerFuncPnoiseState).Value)
                    {
                        //This turns all the stuff off
                        ((IParameter<bool>)DeltaMarkerSF.DeltaMarkerFuncPnoiseState).Value = false;
                        // The first six detector slots are reset.
                        for (int detIndex = 0; detIndex < 6; ++detIndex)
                        {
                            ((IParameter<bool>)DetectorUI.DetectorAuto[detIndex]).Value = true;
                            ((IDataObject)DetectorUI.DetectorFunction[detIndex]).Value = Detector.Sample;
                        }
                        ((IParameter<bool>)DeltaMarkerSF.DeltaMarkerFuncPnoiseAuto).Value = false;
                        // Entries 0 and 1 are the two phase-noise display lines, horizontal and
                        // vertical, named by the dictionary key.
                        IBooleanParameterArray stateArray =
                            DataDictionary.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.PnoiseHorzVertStates);
                        ((IParameter<bool>)stateArray[0]).Value = false;
                        ((IParameter<bool>)stateArray[1]).Value = false;
                        for (int i = 6; i < 12; ++i)
                        {
                            ((IDataObject)MarkerUI.MarkerModes[i]).Value = MarkerMode.Off;
                            ((IDataObject)MarkerFuncUI.MarkerFuncMode[i]).Value = BandFunctionMode.Off;
                        }
                    }                  
                }
                else if (intMarkerIndex == 1)
                {
                    // For index 1, slot 5 and all pre-marker slots (6 to 11) lose their mode and
                    // band function.
                    for (int i = 5; i < 12; ++i)
                    {
                        ((IDataObject)MarkerUI.MarkerModes[i]).Value = MarkerMode.Off;
                        ((IDataObject)MarkerFuncUI.MarkerFuncMode[i]).Value = BandFunctionMode.Off;
                    }
                }
                // In SpectrumAnalysis, turning off a marker that was Normal clears all 12 slots,
                // not just this one.
                if (isFspEmxType && previousMode == MarkerMode.Normal)
                {
                    // Turn off the modes and function modes of all markers.
                    for (int i = 0; i < 12; ++i)
                    {
                        ((IDataObject)MarkerUI.MarkerModes[i]).Value = MarkerMode.Off;
                        ((IDataObject)MarkerFuncUI.MarkerFuncMode[i]).Value = BandFunctionMode.Off;
                    }
                }
          }
        }        
      }

        /// <summary>
        /// Finds the remaining peak with the next highest peak amplitude which is not already being used by the other markers.
        /// </summary>
        public void SetMarkerXToRemainingPeak(int index, IDoubleParameterArray markerXBaseArray)
        {
            // The index is 0-based here, so each marker slot uses the peak search handler at the
            // same position.
            IPeakSearch searchHandler = GpsaEngine.PkSearchHandler.PeakSearchArray[index];
            List<XYPair> allPeakList = new List<XYPair>();
            
            XYPair singlePeak = new XYPair();
            
            // CalcMax then repeated CalcNextLower walk the peaks from highest amplitude downward
            // until Results turns invalid, so allPeakList ends up in descending amplitude order.
            // The handler's current position is left on the last peak visited.
            searchHandler.CalcMax();
            if (searchHandler.Results.Valid)
            {
                searchHandler.CurrentPosX = searchHandler.Results.X;
                searchHandler.CurrentPosY = searchHandler.Results.Y;
                singlePeak = new XYPair(searchHandler.CurrentPosX, searchHandler.CurrentPosY);
                allPeakList.Add(singlePeak);
                searchHandler.CalcNextLower();                
                while (searchHandler.Results.Valid)
                {                   
                    searchHandler.CurrentPosX = searchHandler.Results.X;
                    searchHandler.CurrentPosY = searchHandler.Results.Y;
                    singlePeak = new XYPair(searchHandler.CurrentPosX, searchHandler.CurrentPosY);
                    allPeakList.Add(singlePeak);                    
                    searchHandler.CalcNextLower();
                }
            }

            //This is to get rid of the "no value" issue when performing auto search peak on pre-marker
            //which allows us to fall to the policy specified horizontal position in case no peak is available
            ((IParameter<double>)markerXBaseArray[index]).Value = double.NaN;
            // Because this marker's own X was set to NaN above and NaN equals nothing, its old
            // position never counts as taken. A peak counts as taken only when an enabled marker
            // has exactly the same X value.
            bool isAlreadyTaken = false;
            foreach (XYPair peak in allPeakList)
            {
                isAlreadyTaken = false;
                // Example: peaks in amplitude order at X 1.0, 2.0, 3.0 with enabled marker 2 at
                // 1.0: peak 1.0 is taken, 2.0 is free and is stored. If every peak is taken, the X
                // stays NaN.
                for (int i = 0; i < markerXBaseArray.Size && !isAlreadyTaken; ++i)
                {
                    if (peak.X == ((IParameter<double>)markerXBaseArray[i]).Value && ((IParameter<bool>)MarkerUI.State[i]).Value)
                    {
                        isAlreadyTaken = true;
                        break;
                    }
                }                
                if (!isAlreadyTaken) 
                {
                    ((IParameter<double>)markerXBaseArray[index]).Value = peak.X;
                    break;
                }
            }
        }

      /// <summary>
      /// Returns true only for a marker whose mode is neither Delta nor Off, so a delta marker
      /// reports false even though it is displayed.
      /// </summary>
      public bool MarkerStatQueryUIAction(int intMarkerIndex)
      {
          if ( ((MarkerMode)((IDataObject)MarkerUI.MarkerModes[intMarkerIndex - 1]).Value != MarkerMode.Delta)&&
               (((MarkerMode)((IDataObject)MarkerUI.MarkerModes[intMarkerIndex - 1]).Value) != MarkerMode.Off))
         {
            return true;
         }
         else
         {
            return false;
         }
      }

      /// <summary>
      /// Turning the marker on first can move it by pre-marker reuse or peak search, so the
      /// returned X is the position after that placement.
      /// </summary>
      public double MarkerXQueryUIAction(int intSuffix)
      {
        if (((MarkerMode)((IDataObject)MarkerUI.MarkerModes[intSuffix - 1]).Value) == MarkerMode.Off)
        {
          //If the marker is not on, turn it on first
          MarkerStatUIAction(intSuffix, true);
        }

        return ((IParameter<double>)MarkerUI.MarkerXBase[intSuffix - 1]).Value;
      }
      /// <summary>
      /// The marker index is not used; the LO frequency comes from the shared peak-table search.
      /// </summary>
      public double MarkerLoexFreqQueryUIAction(int intMarkerIndex)
      {
          IPeakTableSearch peakTable = GpsaEngine.PkSearchHandler.PeakTableSearch;
          return peakTable.LOFreq;
      }
      /// <summary>
      /// Same turn-on-first rule as the X query, then returns the marker's Y position.
      /// </summary>
      public double MarkerYQueryUIAction(int intSuffix)
      {
        if (((MarkerMode)((IDataObject)MarkerUI.MarkerModes[intSuffix - 1]).Value) == MarkerMode.Off)
        {
          //If the marker is not on, turn it on first
          MarkerStatUIAction(intSuffix, true);
        }
        return ((IParameter<double>)MarkerUI.MarkerYPos[intSuffix - 1]).Value;
      }
      /// <summary>
      /// Stores the percentage in the dictionary parameter; the matching query below reads the same
      /// parameter back.
      /// </summary>
      public void MarkerYPctCommand(double dbPct)
      {
        IDoubleParameter markerYPercent = DataDictionary.SafeGet<IDoubleParameter>(FSPNameStrings.FSPMarkerYPercent);
        markerYPercent.Value = dbPct;
      }

      public double MarkerYPctQuery()
      {
        IDoubleParameter markerYPercent = DataDictionary.SafeGet<IDoubleParameter>(FSPNameStrings.FSPMarkerYPercent);
        return markerYPercent.Value;
      }

      /// <summary>
      /// After ensuring the marker is on, the marker's displayed X position (MarkerXPos, not
      /// MarkerXBase) becomes the center frequency.
      /// </summary>
      public void MarkerFunctionCenterUIAction(int intMarkerIndex)
      {
          if (((MarkerMode)((IDataObject)MarkerUI.MarkerModes[intMarkerIndex - 1]).Value) == MarkerMode.Off)
        {
          //If the marker is not on, turn it on first
          MarkerStatUIAction(intMarkerIndex, true);
        }

        IFrequencyParameter freqCenter = DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency UI");
        freqCenter.Value = MarkerUI.MarkerXPos[intMarkerIndex - 1].Value;
      } 
 
      /// <summary>
      /// Same as the center action, but the marker X is copied into the center frequency step.
      /// </summary>
      public void MarkerFunctionCstepUIAction(int intMarkerIndex)
      {
          if (((MarkerMode)((IDataObject)MarkerUI.MarkerModes[intMarkerIndex - 1]).Value) == MarkerMode.Off)
        {
          //If the marker is not on, turn it on first
          MarkerStatUIAction(intMarkerIndex, true);
        }

        IFrequencyParameter freqCenterStep = DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency Step");
        freqCenterStep.Value = MarkerUI.MarkerXPos[intMarkerIndex - 1].Value;
      }

      private void MarkerFunctionFpeaksCmdUIAction(int fpeaksCount)
      {
         MarkerFunctionPF.MarkerFuncFPECount.Value = fpeaksCount;
      }

      /// <summary>
      /// Rebuilds the peak list of peak-search item 6 and caps the requested peak count at the
      /// number actually found. The cap is written back, so a request for 10 with 4 peaks found
      /// leaves the stored count at 4 for later calls too.
      /// </summary>
      private int MarkerFunctionFpeaksQryUIAction()
      {
            //Change to the first peak search column and call peak search method
        BasePeakSearch peakSearchMethod = (BasePeakSearch)
          PeakSearchUI.Engine.PkSearchHandler.Items[6];
        peakSearchMethod.BuildPeakList();

        int totalPeaksFound = peakSearchMethod.PeaksLength;
        if (totalPeaksFound < (int)MarkerFunctionPF.MarkerFuncFPECount.Value)
        {
          //Limit peaks to those found
          MarkerFunctionPF.MarkerFuncFPECount.Value = totalPeaksFound;
        }
        return (int)MarkerFunctionPF.MarkerFuncFPECount.Value;
      }

      public event ListQueryDelegate MarkerFunctionFPeaksXQueryUIActionDelegate;

       /// <summary>
       /// Returns the X values of the first N peaks, N being the capped count from the query above,
       /// ordered by the selected sort mode.
       /// </summary>
       public ListValue MarkerFunctionFPeaksXResultQryUIAction()
      {
         int fpeaksCount = MarkerFunctionFpeaksQryUIAction();
       
         double[] results = new double[fpeaksCount];
         // With no peaks, an empty list is returned and the peak-search item is not touched again.
         if (fpeaksCount == 0)
         {
             //No peaks were found
            return new ListValue(results);
         }

         IEnumParameter markerListSortMode = MarkerFunctionPF.MarkerFuncFPESortMode;
         //use the 1st peak table 
         BasePeakSearch peakSearchMethod = (BasePeakSearch)PeakSearchUI.Engine.PkSearchHandler.Items[6];
            
         int[] resultIndex = new int[0];
         // X sort mode takes peaks in the order the Peaks array holds them; any other mode sorts
         // by amplitude, highest first.
         if ((FSPMarkerFuncFPESortMode)((IDataObject)markerListSortMode).Value == FSPMarkerFuncFPESortMode.X)
         {
             resultIndex = fpeXResIndex(fpeaksCount);
         }
         else
         {
             resultIndex = fpeYResIndex(fpeaksCount);
         }

         for (int i = 0; i < fpeaksCount; ++i)
         {
             // The result indexes are trace bin numbers, so they select X values from the peak
             // search's target trace.
             results[i] = peakSearchMethod.TargetTrace.X[resultIndex[i]];
         }
             return new ListValue(results);
      }

      /// <summary>
      /// Copies the first fpeCount trace indexes from the Peaks array, keeping that array's own
      /// order. The caller has already capped fpeCount at PeaksLength.
      /// </summary>
      private int[] fpeXResIndex(int fpeCount)
      {
          int[] resultsIndex = new int[fpeCount];

          BasePeakSearch peakSearchMethod = (BasePeakSearch)PeakSearchUI.Engine.PkSearchHandler.Items[6];
          int[] npeaks = peakSearchMethod.Peaks;

          for (int i = 0; i < fpeCount; ++i)
          {
              resultsIndex[i] = npeaks[i];
          }
          return resultsIndex;
      }

      public event ListQueryDelegate MarkerFunctionFPeaksYQueryUIActionDelegate;

      /// <summary>
      /// Same flow as the X result query, but returns trace Y values for the chosen peaks.
      /// </summary>
      public ListValue MarkerFunctionFPeaksYResultQryUIAction()
      {
          int fpeaksCount = MarkerFunctionFpeaksQryUIAction();

          double[] results = new double[fpeaksCount];
          if (fpeaksCount == 0)
          {
              //No peaks were found
              return new ListValue(results);
          }

          IEnumParameter markerListSortMode = MarkerFunctionPF.MarkerFuncFPESortMode;
          //use the 1st peak table 
          BasePeakSearch peakSearchMethod = (BasePeakSearch)PeakSearchUI.Engine.PkSearchHandler.Items[6];

          int[] resultIndex = new int[0];
          if ((FSPMarkerFuncFPESortMode)((IDataObject)markerListSortMode).Value == FSPMarkerFuncFPESortMode.X)
          {
              resultIndex = fpeXResIndex(fpeaksCount);
          }
          else
          {
              resultIndex = fpeYResIndex(fpeaksCount);
          }

          for (int i = 0; i < fpeaksCount; ++i)
          {
              results[i] = peakSearchMethod.TargetTrace.Y[resultIndex[i]];
          }          
          return new ListValue(results);
      }

      /// <summary>
      /// Orders all found peaks by trace amplitude, highest first, and returns the first fpeCount
      /// trace indexes.
      /// </summary>
      private int[] fpeYResIndex(int fpeCount)
      {
          int[] resultsIndex = new int[fpeCount];

          BasePeakSearch peakSearchMethod = (BasePeakSearch)PeakSearchUI.Engine.PkSearchHandler.Items[6];
          int[] npeaks = peakSearchMethod.Peaks;
          int othercount = peakSearchMethod.PeaksLength;

          // The amplitudes are copied into newresult so they can be sorted while npeaks is swapped
          // in step, keeping each amplitude paired with its trace index.
          double[] newresult = new double[othercount];
          for (int i = 0; i < othercount; ++i)
          {
              newresult[i] = peakSearchMethod.TargetTrace.Y[npeaks[i]];
          }

          //sort in descending order.
      
          for (int i = 1; i < othercount; ++i)
          {
              // Bubble sort: pass i leaves the i-th smallest value at the end. Swapping only on
              // strict less-than keeps equal amplitudes in their original order. Example: Y [-40,
              // -10, -25] with indexes [a, b, c] becomes [-10, -25, -40] with [b, c, a], so a
              // count of 2 returns b and c.
              for (int j = 0; j < (othercount - i); ++j)                
              {
                  if (newresult[j] < newresult[j + 1])
                  {
                      double temp = newresult[j];
                      newresult[j] = newresult[j + 1];
                      newresult[j + 1] = temp;

                      int tmp1 = npeaks[j];
                      npeaks[j] = npeaks[j + 1];
                      npeaks[j + 1] = tmp1;
                  }
              }
          }

          for (int i = 0; i < fpeCount; ++i)
          {
              resultsIndex[i] = npeaks[i];
          }
          return resultsIndex;
      }     
      
      /// <summary>
      /// Comparison for descending order: the larger value sorts first, returning -1 when x is
      /// larger and 1 when it is smaller.
      /// </summary>
      private static int MyComp(double x, double y)
      {
          if (x > y)
          {
              return -1;
          }
          else if (x < y)
          {
              return 1;
          }
          else
          {
              return 0;
          }

      }

      /// <summary>
      /// Returns the summary RMS of trace A, or NaN unless the span is zero and both the summary
      /// and RMS states are on.
      /// </summary>
      private double MarkerFunctionSummaryRmsResultQuerUIAction(int intMarkerIndex)
      {
         if (((IParameter<double>)SpanUI.Span).Value != 0)
         {
            return double.NaN;
         }

         if (!MarkerFunctionPF.MarkerFuncSummaryState.Value ||
            !MarkerFunctionPF.MarkerFuncRMSState.Value)
         {
            return double.NaN;
         }
         double[] tmp;
         IEnumParameter unitType = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.Unit4Power);
         // For the five logarithmic units the trace is first turned into linear voltage, so the
         // mean below is taken in the linear domain; other units are treated as already linear.
         if ((Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.DBM ||
             (Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.DBMV ||
            (Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.DBUA ||
            (Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.DBPW ||
            (Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.DBUV)
         {
             tmp = ConvertDBmToVolt(m_traceDataAdapter.GetTraceData(FSPTraceMapping.TraceA));
         }
         else
         {
             //We are in W
             tmp = m_traceDataAdapter.GetTraceData(FSPTraceMapping.TraceA);
         }
         double sum = 0.0;
         for (int i = 0; i < tmp.Length; i++)
         {
             sum += tmp[i];
         }
         // An empty trace gives 0.0 divided by 0, which is NaN in double arithmetic.
         sum = sum / tmp.Length;

         double dbtoWatt = IoUtils.GetVoltsSqToDbmForInput();
         double off= DataDictionary.SafeGet<IRelativeAmplitudeParameter>("ReferenceLevelOffset").Value;
         if ((Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.DBM ||
             (Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.DBMV ||
            (Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.DBUA ||
            (Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.DBPW ||
            (Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.DBUV)
       {
         // The mean voltage goes back to the log unit through 20·log10 plus the
         // volts-squared-to-dBm constant, then the reference level offset is added in dB.
         sum = 20 * Math.Log10(sum) + dbtoWatt + off;
         return sum;
       }
       else 
       {
         // For linear units the offset in dB becomes a factor: divided by 10 for watts, by 20
         // otherwise. An offset of 10 dB multiplies watts by 10 and other linear units by about
         // 3.162.
         return sum * Math.Pow(10, off/((Unit4PowerEnum)((IDataObject)unitType).Value == Unit4PowerEnum.WATT ? 10.0 : 20.0));
       }
      }



      /// <summary>
      /// Inverse of ConvertVoltToDBm: each value v becomes 10^((v - k)/20), k being the
      /// volts-squared-to-dBm constant. A value equal to k maps to 1.0, and k + 20 maps to 10.0.
      /// </summary>
      private double[] ConvertDBmToVolt(double[] input)
      {
         double dbtoWatt = IoUtils.GetVoltsSqToDbmForInput();
         double[] result = new double[input.Length];
         for (int i = 0; i < input.Length; ++i)
         {
            result[i] = Math.Pow(10.0, ((input[i] - dbtoWatt) / 20.0));
         }
         return result;
      }
      /// <summary>
      /// Each voltage v becomes 20·log10(v) + k with the same constant k, so it reverses
      /// ConvertDBmToVolt element by element.
      /// </summary>
      private double[] ConvertVoltToDBm(double[] input)
      {
         double dbtoWatt = IoUtils.GetVoltsSqToDbmForInput();
         double[] result = new double[input.Length];
         for (int i = 0; i < input.Length; ++i)
         {
            result[i] = 20 * Math.Log10(input[i]) + dbtoWatt;
         }
         return result;
      }

      //Marker Function: Band Function: Noise state
      public void MarkerFuncNoisStatUIAction(int intMarkerIndex, bool bState)
      {
         // There is one noise state flag for all markers. The marker number is 1-based, like the
         // other marker handlers fed by the same suffix.
         intMarkerIndex = intMarkerIndex - 1;
         // The noise flag is set before the marker changes, so it is on even while the marker is
         // being placed.
         MarkerFunctionPF.MarkerFunctionNoiseState.Value = bState;
         IDoubleParameterArray markerXBaseArray = MarkerUI.MarkerXBase;
         // Enabling makes the marker Manual, moves it to the highest free peak and sets its band
         // function to Noise. Disabling keeps it Manual and only clears the band function.
         if (bState)
         {
            ((IDataObject)MarkerUI.MarkerModes[intMarkerIndex]).Value = MarkerMode.Manual;
            SetMarkerXToRemainingPeak(intMarkerIndex, markerXBaseArray);
            ((IDataObject)MarkerFuncUI.MarkerFuncMode[intMarkerIndex]).Value = BandFunctionMode.Noise;
         }
         else
         {
            ((IDataObject)MarkerUI.MarkerModes[intMarkerIndex]).Value = MarkerMode.Manual;
            ((IDataObject)MarkerFuncUI.MarkerFuncMode[intMarkerIndex]).Value = BandFunctionMode.Off;
         }
      }

      /// <summary>
      /// The marker index is not used because a single noise flag covers all markers.
      /// </summary>
      public bool MarkerFuncNoisStatQryUIAction(int intMarkerIndex)
      {
        return MarkerFunctionPF.MarkerFunctionNoiseState.Value;
      }

      /// <summary>
      /// Marker numbers above 6 are ignored. The pre-marker in slot n+5 is turned off before the
      /// marker's level is moved to the reference level.
      /// </summary>
      public void MarkerFunctionReferenceUIAction(int intMarkerIndex)
      {
        if (intMarkerIndex > 6)
          return;
        
        //Turn off the selected marker's pre-marker
        if (MarkerUI.State[intMarkerIndex + 5].Value)
          MarkerUI.State[intMarkerIndex + 5].Value = false;

        MarkerToUI.MkrToRefLvl(intMarkerIndex);
      }

      /// <summary>
      /// Clears the IQ-handler flag, then maps the power category to the current measurement
      /// setting.
      /// </summary>
      public void PowerSelectUIAction(SAMeasCategory curMeas)
      {
        IBooleanParameter param = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.UseIQHandler);
        if (param.Value)
          param.Value = false;
        
        IEnumParameter exProcMode = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
        IBooleanParameter powerResultsState = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.FSPPowerHSpeed);
        switch (curMeas)
        {
          // SANalyzer and any category not listed select SA.
          case SAMeasCategory.SANalyzer:
          default:
          exProcMode.Value = CurMeasEnum.SA;
          break;

          case SAMeasCategory.ACPower:
          case SAMeasCategory.CPOWer:
          exProcMode.Value = CurMeasEnum.ACP;
          break;
          
          case SAMeasCategory.MCACpower:
          exProcMode.Value = CurMeasEnum.MCAC;
          break;
          
          case SAMeasCategory.OBANdwidth:
          case SAMeasCategory.OBWidth:
          case SAMeasCategory.FOBWidth:
          // For the OBW categories, OBW is selected only when FSPPowerHSpeed is off; otherwise the
          // current measurement setting keeps its previous value.
          if (!powerResultsState.Value)
          {
            exProcMode.Value = CurMeasEnum.OBW;
          }
          break;

          // CN and CN0 leave the current measurement setting unchanged.
          case SAMeasCategory.CN:
          case SAMeasCategory.CN0:
          break;
        }
      }

      /// <summary>
      /// Sets the current power measurement at UI level.
      /// </summary>
      public SAMeasCategory CurrentMeasureQuery
      {
         get {
            // Holds the category last passed to PowerResultUIAction; TxChannelCountMap2XAQueryOnly
            // reads it.
            return m_curMeasQuery;
         }
         set {
            m_curMeasQuery = value;
         }
      }

      /// <summary>
      /// Custom Query With a List Received
      /// </summary>
      public ListValue PowerResultUIAction(SAMeasCategory curMeasQuery)
      { 
          // When the IQ-mode state differs from the IQ-handler flag, or IQ mode is on, an empty
          // list is returned without calculating anything.
          if (_fspInIqMode != m_useIQhandler.Value)
         {
            //The app changed the Use IQ handler but
            //didn't perform an initiate first.
            //No results to show.
            return new ListValue(new double[0]);
         }

         if (_fspInIqMode)
         {
            //MEMF mode does not use flexible FFT $$ IQ Handler.
            return new ListValue(new double[0]);
         }

         // The category is stored before the switch, so the query-only channel count reflects this
         // request even when the result is empty.
         this.CurrentMeasureQuery = curMeasQuery;
         switch (CurrentMeasureQuery)
         {

            //Power Measurement - Query the FSP GPSA for the
            //results based on the front panel selection of
            //the power measurement selection.

            case SAMeasCategory.ACPower:
            case SAMeasCategory.CPOWer:
            case SAMeasCategory.MCACpower:
            case SAMeasCategory.OBANdwidth:
            case SAMeasCategory.OBWidth:
            case SAMeasCategory.FOBWidth:
               {
                  double[] results = new double[0];

                  // With CurAcpMcacIsHsp true, only the ACP-type categories are calculated; OBW
                  // categories keep the empty array and return an empty list. CPOWer passes true
                  // to PerformACPMeasurement in both branches.
                  if (CurAcpMcacIsHsp)
                  {
                      if (curMeasQuery == SAMeasCategory.MCACpower)
                      {
                          results = (double[])PerformACPMeasurement();
                      }
                      else if (curMeasQuery == SAMeasCategory.ACPower)
                      {
                          results = (double[])PerformACPMeasurement();
                      }
                      else if (curMeasQuery == SAMeasCategory.CPOWer)
                      {
                          results = (double[])PerformACPMeasurement(true);
                      }
                  }
                  else
                  { 
                      if (curMeasQuery == SAMeasCategory.MCACpower)
                      {
                          results = (double[])PerformACPMeasurement();
                      }
                      else if (curMeasQuery == SAMeasCategory.ACPower)
                      {
                          results = (double[])PerformACPMeasurement();
                      }
                      else if (curMeasQuery == SAMeasCategory.CPOWer)
                      {
                          results = (double[])PerformACPMeasurement(true);
                      }
                      else if (curMeasQuery == SAMeasCategory.OBANdwidth ||
                               curMeasQuery == SAMeasCategory.OBWidth ||
                               curMeasQuery == SAMeasCategory.FOBWidth)
                      {
                          results = (double[])PerformOBWMeasurement(curMeasQuery == SAMeasCategory.FOBWidth);
                      }
                  }

                  // Density scaling applies only to the ACP-type results, in Absolute ACP mode
                  // with per-Hz results on.
                  if (CurrentMeasureQuery != SAMeasCategory.OBANdwidth && CurrentMeasureQuery!= SAMeasCategory.OBWidth && CurrentMeasureQuery != SAMeasCategory.FOBWidth)
                  {
                     if (((IParameter<bool>)this.SenseSF.ACPPowResultsPhz).Value &&
                        ((AcpModeEnum)((IDataObject)this.SenseSF.ACPMode).Value) == AcpModeEnum.Absolute)
                      {
                        // Subtracting 10·log10 of the channel bandwidth turns channel power into
                        // power per Hz. For 3.84 MHz that is about 65.84 dB. A zero bandwidth is
                        // treated as 1 Hz, giving log 0 and no change.
                        double ch = Math.Abs(((IParameter<double>)this.SenseSF.ACPChannelBandWidth).Value);
                        if (ch == 0) ch = 1;
                        ch = Math.Log10(ch);
                        if (results != null && results.Length != 0)
                        {
                          for (int taux = 0; taux < results.Length; taux++)
                          {
                            results[taux] = results[taux] - 10 * ch;
                          }
                        }
                     }
                  }

                  return new ListValue(results);
               }
         }

         // Categories that are not power measurements get an empty list.
         return new ListValue(new double[0]);
      }
      
      /// <summary>
      /// Returns the # of tx channels count but only if the current measurement is MCAC
      /// </summary>
      public int TxChannelCountMap2XA
      {
         get
         {
            // Uses the current measurement setting from the dictionary, so the count follows
            // PowerSelectUIAction; any measurement other than MCAC reports one channel.
            IEnumParameter exProcMode = DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
            IIntParameter txChannelCount = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.FSPMacpTxCHannelCount);
            if ((CurMeasEnum)((IDataObject)exProcMode).Value == CurMeasEnum.MCAC)
            {
               return txChannelCount.Value;
            }
            return 1;
         }
      }

      /// <summary>
      /// Returns the # of tx channels count but only if the measurement is MCAC
      /// </summary>
      public int TxChannelCountMap2XAQueryOnly
      {
         get
         {
            // Unlike TxChannelCountMap2XA, this uses the category of the last result query and not
            // the current measurement setting.
            IIntParameter txChannelCount = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.FSPMacpTxCHannelCount);
            if (this.CurrentMeasureQuery == SAMeasCategory.MCACpower)
            {
               return txChannelCount.Value;
            }
            return 1;
         }
      }

      /// <summary>
      /// Runs the OBW calculation and returns the occupied bandwidth alone, or five values when all
      /// results are requested.
      /// </summary>
      public double[] PerformOBWMeasurement(bool bAllResults)
      {
         OBWMeasurment.Calculate();
         double obWidth = OBWMeasurment.ObwResult.Value;
         double totalPower = OBWMeasurment.TotalPowerResult.Value;
         double obCenter = OBWMeasurment.CenterOfOBWRange.Value;

         if (!bAllResults)
         {
            return new double[] {obWidth};
         }
         //Occuured bandwidth, Total power, Center of the OBW range, Lower OBW range, Upper OBW range
         return new double[] { obWidth, totalPower, obCenter, obCenter - obWidth / 2, obCenter + obWidth / 2 };
      }

      /// <summary>
      /// Runs the channel power calculation and returns channel power alone, or channel power
      /// followed by PSD.
      /// </summary>
      public double[] PerformCHPMeasurement(bool bAllResults)
      {
         CHPMeasurment.Calculate();
         double channelPower = CHPMeasurment.ChannelPowerResult.Value;
         double psd = CHPMeasurment.PSDResult.Value;

         if (!bAllResults)
         {
            return new double[]{channelPower};
         }
         return new double[] { channelPower, psd };
      }

      /// <summary>
      /// All markers and the marker table are turned off before the ACP standard is stored.
      /// </summary>
      public void PowerPresetUIAction(SAAcpStandardCategory curStandard)
      {
        MarkerUI.MarkerAllOff();
        MarkerUI.MarkerTableState.Value = false;   
        switch (curStandard)
        {
          case SAAcpStandardCategory.NADC:
          case SAAcpStandardCategory.TETRA:
          case SAAcpStandardCategory.PDC:
          case SAAcpStandardCategory.PHS:
          case SAAcpStandardCategory.CDPD:
          case SAAcpStandardCategory.FWCDma:
          case SAAcpStandardCategory.RWCDma:
          case SAAcpStandardCategory.F8CDma:
          case SAAcpStandardCategory.R8CDma:
          case SAAcpStandardCategory.F19Cdma:
          case SAAcpStandardCategory.R19Cdma:
          case SAAcpStandardCategory.FW3Gppcdma:
          case SAAcpStandardCategory.RW3Gppcdma:
          case SAAcpStandardCategory.D2CDma:
          case SAAcpStandardCategory.S2CDma:
          case SAAcpStandardCategory.M2CDma:
          case SAAcpStandardCategory.FIS95A:
          case SAAcpStandardCategory.RIS95A:
          case SAAcpStandardCategory.FIS95C0:
          case SAAcpStandardCategory.RIS95C0:
          case SAAcpStandardCategory.FJ008:
          case SAAcpStandardCategory.RJ008:
          case SAAcpStandardCategory.FIS95C1:
          case SAAcpStandardCategory.RIS95C1:
          case SAAcpStandardCategory.TCDMa:
          case SAAcpStandardCategory.NONE:
            break;
        }
        // The standard is stored in the dictionary parameter that PowerPresetQueryUIAction reads
        // back.
        IEnumParameter acpStandard = DataDictionary.SafeGet<IEnumParameter>(AcpMeasNameStrings.AcpStandard);
        acpStandard.Value = curStandard;
      }

      public SAAcpStandardCategory PowerPresetQueryUIAction()
      {
        IEnumParameter acpStandard = DataDictionary.SafeGet<IEnumParameter>(AcpMeasNameStrings.AcpStandard);
        return (SAAcpStandardCategory)acpStandard.Value;
      }
    }
}
