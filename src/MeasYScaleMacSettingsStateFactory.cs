/*
 * Defines the persistence key for auto-scaling and builds the Y axis parameters for a measurement
 * display: reference level, scale per division, reference position, auto-scaling and the internal
 * preamp switch. The parameterless constructor passes its name to the base class and then runs
 * Initialization. For each parameter, Initialization sets the range, format, save/recall type and
 * default, and starts the value at that default. Of these parameters, only the preamp switch is
 * exposed through a property; the rest stay in private fields.
 */
using System;
using Keysight.SA.Data;
using Keysight.Ccl.Api.UI;
using Agilent.SA.Types;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Application;
using System.ComponentModel;

namespace Agilent.SA.Measurements.FSP
{
    // Strings used for Amplitude persistence
    public class FSPMeasYScaleNameStrings
    {
        /// <summary>
        /// Static readonly, so the key string is fixed once for the type and then reused below as
        /// the auto-scaling parameter's Key.
        /// </summary>
        public readonly static String AutoScale = "AutoScale";
    }

    public class FSPMeasYScaleStateFactory : StateFactoryBase
    {
        /// <summary>
        /// The reference level is held in dBm, bounded to -250 to 250 and starting at 10.
        /// </summary>
        private IAmplitudeParameter m_yRefValue;
        private IRelativeAmplitudeParameter m_yScalePerDiv;
        private IBooleanParameter m_internalPreampOnOff;
        private IEnumParameter m_yRefPosition;
        private IBooleanParameter m_autoScaling;

        #region Construction

        public FSPMeasYScaleStateFactory()
            : base("FSPMeasYScaleStateFactory")
        {
            Initialization();
        }

        void Initialization()
        {
            // Y Axis Scaling
            m_yRefValue = new AmplitudeParameter();
            m_yRefValue.CustomerVisible = true;
            m_yRefValue.DefaultValue = 10;
            m_yRefValue.DisabledErrorMessage = String.Empty;
            m_yRefValue.DisplayName = "YRefValue";
            m_yRefValue.DynamicMax = null;
            m_yRefValue.DynamicMin = null;
            m_yRefValue.EntryQuantizer = null;
            m_yRefValue.FormatString = "{0:A4}dBm";
            // FormattedValue is seeded with the text for the starting value of 10 before Value
            // itself is assigned further down.
            m_yRefValue.FormattedValue = "10.00 dBm";
            m_yRefValue.InternalUnit = Keysight.SA.Data.AntennaAmplitudeUnit.dBm;
            m_yRefValue.Key = "YRefValue";
            m_yRefValue.MaxValue = 250;
            m_yRefValue.MinValue = -250;
            m_yRefValue.NanAllowed = false;
            m_yRefValue.SaveRecallType = Keysight.SA.Data.SaveRecallType.TypeU;
            m_yRefValue.Value = 10;
            m_yRefValue.Accuracy = AccuracyFactory.Fixed(2);
            m_yRefValue.SaveRecallType = SaveRecallType.TypeU;
            m_yRefValue.StepProvider = new LinearSequenceProvider(10);
            m_yRefValue.RpgProvider = new LinearSequenceProvider(1);


            m_autoScaling = new BooleanParameter();
            m_autoScaling.CustomerVisible = true;
            m_autoScaling.DefaultValue = true;
            m_autoScaling.DisabledErrorMessage = String.Empty;
            m_autoScaling.DisplayName = String.Empty;
            m_autoScaling.FormatProvider = null;
            m_autoScaling.FormattedValue = "On";
            m_autoScaling.SaveRecallType = Keysight.SA.Data.SaveRecallType.TypeU;
            m_autoScaling.WrapAround = true;
            // settings
            m_autoScaling.DefaultValue = true;
            // Unlike the other parameters in this factory, which use inline literals for their
            // keys, this one takes its key from the shared name-strings class.
            m_autoScaling.Key = FSPMeasYScaleNameStrings.AutoScale;
            m_autoScaling.Value = true;
            m_autoScaling.SaveRecallType = SaveRecallType.TypeU;


            m_yScalePerDiv = new RelativeAmplitudeParameter();
            m_yScalePerDiv.CustomerVisible = true;
            m_yScalePerDiv.DefaultValue = 10;
            m_yScalePerDiv.DisabledErrorMessage = String.Empty;
            m_yScalePerDiv.DisplayName = "YScalePerDiv";
            m_yScalePerDiv.DynamicMax = null;
            m_yScalePerDiv.DynamicMin = null;
            m_yScalePerDiv.EntryQuantizer = null;
            m_yScalePerDiv.FormatString = "{0:A5}dB";
            m_yScalePerDiv.FormattedValue = "10.000 dB";
            // Scale per division runs from 0.1 to 20 dB and starts at 10 dB, which matches the
            // seeded "10.000 dB" text.
            m_yScalePerDiv.MaxValue = 20;
            m_yScalePerDiv.MinValue = 0.1;
            m_yScalePerDiv.NanAllowed = false;
            m_yScalePerDiv.SaveRecallType = Keysight.SA.Data.SaveRecallType.TypeU;
            m_yScalePerDiv.Value = 10;
            m_yScalePerDiv.Accuracy = AccuracyFactory.Fixed(1);
            m_yScalePerDiv.Key = "YScalePerDiv";
            m_yScalePerDiv.SaveRecallType = SaveRecallType.TypeU;
            m_yScalePerDiv.StepProvider = new LinearSequenceProvider(10);
            m_yScalePerDiv.RpgProvider = new LinearSequenceProvider(1);



            m_internalPreampOnOff = new BooleanParameter();
            m_internalPreampOnOff.CustomerVisible = true;
            m_internalPreampOnOff.DisabledErrorMessage = String.Empty;
            m_internalPreampOnOff.DisplayName = String.Empty;
            m_internalPreampOnOff.FormatProvider = null;
            m_internalPreampOnOff.WrapAround = true;
            m_internalPreampOnOff.Key = "Internal Preamp";
            // This resource-based message replaces the empty DisabledErrorMessage assigned a few
            // lines above, so it is the message the parameter ends up with.
            m_internalPreampOnOff.DisabledErrorMessage = ApplicationResourceHelper.GetMessage(files.Common.CommonResources.RecallTypeTElementShared);
            m_internalPreampOnOff.FormattedValue = "Off";
            m_internalPreampOnOff.SaveRecallType = Keysight.SA.Data.SaveRecallType.TypeU;
            m_internalPreampOnOff.DefaultValue = false;
            // The preamp starts off, which agrees with the "Off" text seeded into FormattedValue.
            m_internalPreampOnOff.Value = m_internalPreampOnOff.DefaultValue;

            m_yRefPosition = new EnumParameter<YRefPosition>(true, null);
            m_yRefPosition.DefaultValue = YRefPosition.Top;
            m_yRefPosition.Key = "YRefPosition";
            m_yRefPosition.SaveRecallType = Keysight.SA.Data.SaveRecallType.TypeU;
            // The reference line starts at the top of the display, matching its default.
            m_yRefPosition.Value = YRefPosition.Top;

        }

        #endregion

        /// <summary>
        /// A read-only accessor that returns the instance built in Initialization. Because there is
        /// no setter, callers change the preamp state through this parameter object and cannot
        /// replace the object itself.
        /// </summary>
        public IBooleanParameter InternalPreampOnOff
        {
            get
            {
                return m_internalPreampOnOff;
            }
        }
        
    }
}
