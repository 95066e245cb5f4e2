using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using System;
using Agilent.SA.Application;
using Common.DR;


namespace Agilent.SA.Measurements.FSP
{

   /// <summary>
   /// This is the dependency class that restarts the measurement.  
   /// As a dependent of its superiors, this object gets called (Derived from "Adjust()")
   /// whenever one of them is changed.
   /// </summary>
   public class MeasurmentRestartDepInfo : DependencyInfo
   {
      /// <summary>
      /// This flag is true between the application's Presetting and Presetted events, so the burst
      /// of setting changes during a preset causes no restarts.
      /// </summary>
      bool m_IsPresettingFlag;
      private MeasurementBase m_theMeasurement;
      /// <summary>
      /// Registers the default superiors
      /// </summary>
      /// <param name="aMeasurement">
      /// </param>
      public MeasurmentRestartDepInfo(MeasurementBase aMeasurement)
         : base(m_superiors)
      {
         // Both constructors differ only in their superiors and share the preset-event
         // subscription.
         InitializeDepInfo(aMeasurement);
      }

      /// <summary>
      /// Registers the given superiors
      /// </summary>
      /// <param name="aMeasurement">
      /// </param>
      /// <param name="superiors">
      /// </param>
      public MeasurmentRestartDepInfo(MeasurementBase aMeasurement, string[] superiors)
         : base(superiors)
      {
         InitializeDepInfo(aMeasurement);
      } 

      private void InitializeDepInfo(MeasurementBase aMeasurement)
      {
         m_theMeasurement = aMeasurement;

         m_theMeasurement.ParentApplication.Presetting += new EventHandler(app_Presetting);
         m_theMeasurement.ParentApplication.Presetted += new EventHandler(app_Presetted);
      }

      /// <summary>
      /// In general there is no downside to the
      /// abort and restart. So we may as well
      /// just make all the change functional decisions
      /// on the superiors.
      /// </summary>
      public override void Adjust()
      {
         // During a preset the restart is skipped, and no restart is made up once the preset ends.
         if (m_IsPresettingFlag)
            return;

         //if it wasn't the actual acquisition points that changed
         //then we will do what we came here to do:
         //abort and restart our measurement
         if (!(_dependencyResolver.Instigator is CCDFActualAcqPointsDepInfo)) 
         {
            // Any other instigator, including none at all, leads to a restart, because a null
            // instigator fails the type test.
            m_theMeasurement.AbortAndRestart();
         }

      }

      protected void app_Presetting(object sender, EventArgs e)
      {
         m_IsPresettingFlag = true;
      }

      protected void app_Presetted(object sender, EventArgs e)
      {
         m_IsPresettingFlag = false;
      }

      /// <summary>
      /// These superiors are used only by the single-argument constructor. The other constructor
      /// registers the names it is given instead.
      /// </summary>
      private static Type[] m_superiors = new Type[]
      {
         typeof(CCDFMeasOnOffDepInfo),
         typeof(APDMeasOnOffDepInfo),
         typeof(CurrentMeasurementDepInfo),
         typeof(IQHandlerSwitchDepInfo),
         typeof(InputGainStateDepInfo),
         typeof(InternalPreampModeDepInfo),
         typeof(IQSetPretriggerSamplesDepInfo),
         typeof(IQSetSampleCountDepInfo),
         typeof(Agilent.SA.Measurements.IfGainAutoManDepInfo),
         typeof(Agilent.SA.Measurements.IfGainStateDepInfo),
         typeof(FSPTriggerLevelVideoPctDepInfo),
         typeof(FSPTriggerHoldOffDepInfo),
         typeof(MeasurementSingleContinousDepInfo)
      };

   }  // class
}  // namespace
