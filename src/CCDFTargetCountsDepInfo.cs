/*
 * Derives the target count as acquisition points times measurement cycles after the cycles
 * dependency runs, capping it at the count's maximum and bringing the cycles back in line when
 * capped.
 */
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;
using System;


namespace Agilent.SA.Measurements.FSP
{
   public class CCDFTargetCountsDepInfo : DataObjDepInfo
   {
      /// <summary>
      /// Reference to the data parameters
      /// </summary>
      private IIntParameter m_targetCounts;
      private IDoubleParameter m_measCycles;
      private IIntParameter m_actualAcqPoints;

      public CCDFTargetCountsDepInfo(IDataDictionary dict)
         : base(dict.SafeGet(CCDFMeasNameStrings.TargetCounts) as IIntParameter, dict, m_superiors)
      {
         m_measCycles = dict[CCDFMeasNameStrings.MeasCycles] as IDoubleParameter;
         m_targetCounts = dict[CCDFMeasNameStrings.TargetCounts] as IIntParameter;
         m_actualAcqPoints = dict[FSPNameStrings.ActualAcquisitionPoints] as IIntParameter;
      }


      public override void Adjust()
      {
         if (_dependencyResolver.Instigator == null)
         {
            return;
         }
 
         double targetCounts = m_actualAcqPoints.Value * m_measCycles.Value;

         // Above the maximum, the count is set to the maximum and the cycles become maximum
         // divided by points, so the two values stay consistent.
         if (targetCounts > m_targetCounts.MaxValue)
         {
            m_targetCounts.Value = m_targetCounts.MaxValue;
            m_measCycles.Value = m_targetCounts.Value / (m_actualAcqPoints.Value * 1.0);
         }
         else
         {
            // The cast truncates: 400 points times 2.5 cycles gives 1000, while 400 times 2.004
            // gives 801, not 801.6.
            m_targetCounts.Value = (int)targetCounts;
         }

      }

      private static Type[] m_superiors = new Type[] { typeof(CCDFMeasCyclesDepInfo) };

   }  // class
}  // namespace
