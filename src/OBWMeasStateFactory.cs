using System; 
using Agilent.SA.Application; 
using Agilent.SA.Measurements; 
using Keysight.SA.Data;
using Keysight.Ccl.Api.UI;

namespace Agilent.SA.Measurements.FSP 
{ 
	/** 
	*  This class defines all the parameters used in obwMeas, it provide the
	*  initialization and configuration of those measurement beheaviour.
	*/ 
	public class OBWMeasStateFactory : StateFactoryBase 
	{ 

		#region Private Member Variables 
		/// <summary>
		/// Settings: the power percentage, the x dB level, the limit and its switch.
		/// </summary>
		private IDoubleParameter m_percentagePwr; 
		private IRelativeAmplitudeParameter m_xdb; 
		private IFrequencyParameter m_obwLimit; 
		private IBooleanParameter m_activatePassFail; 

		/// <summary>
		/// Results. They start as NaN so an unmeasured result differs from any real reading, and
		/// they are saved with trace data.
		/// </summary>
		private IFrequencyParameter m_occupiedBWResult; 
		private IAmplitudeParameter m_totalPowerResult; 
		private IFrequencyParameter m_transmitFrequencyErrorResult; 
		private IFrequencyParameter m_xdbBandwidthResult; 
		private IFrequencyParameter m_centerOfOBWRange; 
		private IBooleanParameter m_passFailStatus; 

		#endregion 

		#region Constructors 
		public OBWMeasStateFactory() 
			: base("OBWMeasStateFactory") 
		{ 
			this.Initialization();
		}
		#endregion // Constructors

		#region Methods
		#region private Methods

		private void Initialization() 
		{ 
			// The occupied bandwidth holds this percentage of the total power, 10 to 99.9 %,
			// default 99 %.
			this.m_percentagePwr = new DoubleParameter();
			m_percentagePwr.Key = OBWMeasNameStrings.PercentagePwr;
			m_percentagePwr.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
			m_percentagePwr.MinValue = 10.0;
			m_percentagePwr.MaxValue = 99.9;
			m_percentagePwr.DefaultValue = 99.0;
			m_percentagePwr.Value = m_percentagePwr.DefaultValue;

			// The x dB bandwidth is measured this far below the peak, -100 to -0.1 dB, default
			// -26 dB.
			this.m_xdb = new RelativeAmplitudeParameter();
			m_xdb.Key = OBWMeasNameStrings.Xdb;
			m_xdb.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
			m_xdb.MinValue = -100.0;
			m_xdb.MaxValue = -0.1;
			m_xdb.DefaultValue = -26.0;
			m_xdb.Value = m_xdb.DefaultValue;

			// An occupied bandwidth up to the limit passes. The test is off by default, and the
			// status then reads as pass.
			this.m_obwLimit = new FrequencyParameter();
			m_obwLimit.Key = OBWMeasNameStrings.OBWLimit;
			m_obwLimit.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
			m_obwLimit.MinValue = 0.0;
			m_obwLimit.DefaultValue = 10e6;
			m_obwLimit.Value = m_obwLimit.DefaultValue;

			this.m_activatePassFail = new BooleanParameter();
			m_activatePassFail.Key = OBWMeasNameStrings.ActivatePassFail;
			m_activatePassFail.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
			m_activatePassFail.DefaultValue = false;
			m_activatePassFail.Value = m_activatePassFail.DefaultValue;

			this.m_passFailStatus = new BooleanParameter();
			m_passFailStatus.Key = OBWMeasNameStrings.PassFailStatus;
			m_passFailStatus.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;
			m_passFailStatus.DefaultValue = true;
			m_passFailStatus.Value = m_passFailStatus.DefaultValue;

			this.m_occupiedBWResult = new FrequencyParameter();
			m_occupiedBWResult.Key = OBWMeasNameStrings.OccupiedBWResult;
			m_occupiedBWResult.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;
			m_occupiedBWResult.NanAllowed = true;
			m_occupiedBWResult.DefaultValue = Double.NaN;
			m_occupiedBWResult.Value = m_occupiedBWResult.DefaultValue;

			this.m_totalPowerResult = new AmplitudeParameter();
			m_totalPowerResult.Key = OBWMeasNameStrings.TotalPowerResult;
			m_totalPowerResult.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;
			m_totalPowerResult.Accuracy = AccuracyFactory.Fixed(2);
			m_totalPowerResult.NanAllowed = true;
			m_totalPowerResult.DefaultValue = Double.NaN;
			m_totalPowerResult.Value = m_totalPowerResult.DefaultValue;

			this.m_transmitFrequencyErrorResult = new FrequencyParameter();
			m_transmitFrequencyErrorResult.Key = OBWMeasNameStrings.TransmitFrequencyErrorResult;
			m_transmitFrequencyErrorResult.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;
			m_transmitFrequencyErrorResult.NanAllowed = true;
			m_transmitFrequencyErrorResult.DefaultValue = Double.NaN;
			m_transmitFrequencyErrorResult.Value = m_transmitFrequencyErrorResult.DefaultValue;

			this.m_xdbBandwidthResult = new FrequencyParameter();
			m_xdbBandwidthResult.Key = OBWMeasNameStrings.XdbBandwidthResult;
			m_xdbBandwidthResult.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;
			m_xdbBandwidthResult.NanAllowed = true;
			m_xdbBandwidthResult.DefaultValue = Double.NaN;
			m_xdbBandwidthResult.Value = m_xdbBandwidthResult.DefaultValue;

			this.m_centerOfOBWRange = new FrequencyParameter();
			m_centerOfOBWRange.Key = OBWMeasNameStrings.CenterOfOBWRange;
			m_centerOfOBWRange.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;
			m_centerOfOBWRange.NanAllowed = true;
			m_centerOfOBWRange.DefaultValue = Double.NaN;
			m_centerOfOBWRange.Value = m_centerOfOBWRange.DefaultValue;
		} 
        #endregion // Private Methods

        #endregion // Methods

    } 
} 
