using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
   /// <summary>
   /// This is the dependency class for the "CCDFAverageSate" parameter.  
   /// As a dependent of this parameter, this object gets called (Derived from "Adjust()")
   /// whenever the "CCDFAverageState" object is changed.
   /// </summary>
   public class CCDFAverageStateDepInfo : DataObjDepInfo
   {
      /// <summary>
      /// references to the data parameters
      /// </summary>
      private IBooleanParameter m_avgState;
      private IEnumParameter m_curMeas;
      private IBooleanParameter m_ccdfMeasOnOff;
      private IBooleanParameter m_apdMeasOnOff;

      /// <summary>
      /// Places the 'CCDFAverageSate' object in superior dependency
      /// collection of the object on which this dependency info
      /// is being registered.  Also it's superior (needs to be updated
      /// before itself) is the current meas state.
      /// </summary>
      /// <param name="dict">
      /// </param>
      public CCDFAverageStateDepInfo(IDataDictionary dict)
         : base((IParameter)(dict.SafeGet("Average State") as IBooleanParameter), dict, m_superiors)
      {
         m_avgState = dict["Average State"] as IBooleanParameter;
         m_curMeas = dict.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
         m_ccdfMeasOnOff = dict[FSPNameStrings.CCDFMeasOnOff] as IBooleanParameter;
         m_apdMeasOnOff = dict[FSPNameStrings.CalcStatApdStat] as IBooleanParameter;
      }

      /// <summary>
      /// If the CCDF or APD measurement is on then we turn
      /// on Averaging 
      /// </summary>
      public override void Adjust()
      {
         base.Adjust();

         // If CCDF is running OR CalcState->APD (ie Amplitude Probability Distribution) just 
         // enforce averaging to be ON
         if (m_ccdfMeasOnOff.Value || m_apdMeasOnOff.Value)
         {
            // Averaging is only ever forced on here. When neither measurement runs, the average
            // state keeps its value, so turning CCDF or APD off leaves averaging on.
            m_avgState.Value = true;  
         }
      }

      /// <summary>
      /// The current measurement and the CCDF on/off state are resolved before this object, so
      /// Adjust reads their settled values. This static array already exists when the base
      /// constructor receives it.
      /// </summary>
      private static Type[] m_superiors = new Type[] { typeof(CurrentMeasurementDepInfo), typeof(CCDFMeasOnOffDepInfo) };

   }  // class

}  // namespace
