/*
 * Keeps the measurement cycle count equal to the target count divided by the actual acquisition
 * points, and recomputes it after the target count and acquisition points dependency infos have
 * been adjusted.
 */
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;
using System;


namespace Agilent.SA.Measurements.FSP
{
   public class CCDFMeasCyclesDepInfo : DataObjDepInfo
   {
      /// <summary>
      /// Reference to the data parameters
      /// </summary>
      private IDoubleParameter m_measCycles;
      private IIntParameter m_targetCounts;
      private IIntParameter m_actualAcqPoints;
      
      public CCDFMeasCyclesDepInfo(IDataDictionary dict)
         : base(dict.SafeGet(CCDFMeasNameStrings.MeasCycles) as IDoubleParameter, dict, m_superiors)
      {
         m_measCycles = dict[CCDFMeasNameStrings.MeasCycles] as IDoubleParameter;
         m_targetCounts = dict[CCDFMeasNameStrings.TargetCounts] as IIntParameter;
         m_actualAcqPoints = dict[FSPNameStrings.ActualAcquisitionPoints] as IIntParameter;
      }


      public override void Adjust()
      {
         // Multiplying by 1.0 makes this a floating point division, so 1000 counts over 400 points
         // gives 2.5 cycles rather than the integer quotient 2.
         m_measCycles.Value = m_targetCounts.Value / (m_actualAcqPoints.Value * 1.0);
      }

      private static Type[] m_superiors = new Type[] { typeof(CCDFTargetCountsDepInfo), typeof(CCDFActualAcqPointsDepInfo) };

   }  // class
}  // namespace
