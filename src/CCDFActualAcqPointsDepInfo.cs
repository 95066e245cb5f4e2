using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;


namespace Agilent.SA.Measurements.FSP
{
   /// <summary>
   /// This is the dependency class for ActualAcqPoints.
   /// </summary>
   public class CCDFActualAcqPointsDepInfo : DataObjDepInfo
   {
      /// <summary>
      /// This sets up our IDataDictionary
      /// </summary>
      public CCDFActualAcqPointsDepInfo(IDataDictionary dict)
         : base(dict.SafeGet(FSPNameStrings.ActualAcquisitionPoints) as IIntParameter, dict)
      {
      }

   }  // class
}  // namespace
