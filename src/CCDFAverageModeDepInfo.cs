using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
   /// <summary>
   /// This is the dependency class for the "CCDFAverageMode" parameter.  
   /// As a dependent of this parameter, this object gets called (Derived from "Adjust()")
   /// whenever the "CCDFAverageMode" object is changed.
   /// </summary>
   public class CCDFAverageModeDepInfo : DataObjDepInfo
   {
      /// <summary>
      /// references to the data parameters
      /// </summary>
      private IEnumParameter m_avgMode;
      private IEnumParameter m_curMeas;
      private IBooleanParameter m_ccdfMeasOnOff;
      private IBooleanParameter m_apdMeasOnOff;

      /// <summary>
      /// Places the 'CCDFAverageMode' object in superior dependency
      /// collection of the object on which this dependency info
      /// is being registered.  Also it's superior (needs to be updated
      /// before itself) is the current meas state.
      /// </summary>
      /// <param name="dict">
      /// </param>
      public CCDFAverageModeDepInfo(IDataDictionary dict)
         : base((IParameter)(dict.SafeGet("Average Mode") as IEnumParameter), dict, m_superiors)
      {
         // The field is set only when the "Average Mode" entry also implements
         // IExpRepeatParameter; otherwise it stays null, even though the base registration
         // accepted it as an IEnumParameter.
         m_avgMode = dict["Average Mode"] as IExpRepeatParameter;
         m_curMeas = dict.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
         m_ccdfMeasOnOff = dict[FSPNameStrings.CCDFMeasOnOff] as IBooleanParameter;
         m_apdMeasOnOff = dict[FSPNameStrings.CalcStatApdStat] as IBooleanParameter;
      }

      /// <summary>
      /// Take no action beyond the base adjustment
      /// </summary>
      public override void Adjust()
      {
         // Nothing is enforced on the mode itself. The registration only orders this object after
         // its superiors.
         base.Adjust();
      }

      /// <summary>
      /// These are the same superiors as the average state, so both average settings settle after
      /// the measurement selection.
      /// </summary>
      private static Type[] m_superiors = new Type[] { typeof(CurrentMeasurementDepInfo), typeof(CCDFMeasOnOffDepInfo) };
	  
   }  // class

}  // namespace
