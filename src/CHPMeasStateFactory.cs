/*
 * Creates the channel power and power spectral density results as amplitude parameters. Each
 * allows NaN, defaults to NaN, starts with that default as its Value, is formatted with
 * "{0:A4}dBm" and is saved with trace data.
 */
using System; 
using Agilent.SA.Application; 
using Agilent.SA.Measurements; 
using Keysight.SA.Data;
using Keysight.Ccl.Api.UI;

namespace Agilent.SA.Measurements.FSP 
{ 
	/** 
	*  This class defines all the parameters used in chpMeas, it provide the
	*  initialization and configuration of those measurement beheaviour.
	*/ 
	public class CHPMeasStateFactory : StateFactoryBase 
	{ 

		#region Private Member Variables 
		private IAmplitudeParameter m_chpResult; 
		private IAmplitudeParameter m_psdResult; 

		#endregion 

		#region Constructors 
		public CHPMeasStateFactory() 
			: base("CHPMeasStateFactory") 
		{ 
			this.Initialization();
		}
		#endregion // Constructors

		#region Methods
		#region private Methods

		private void Initialization() 
		{ 
			this.m_chpResult = new AmplitudeParameter();
			m_chpResult.Key = "ChannelPowerResult";
			m_chpResult.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;
			// Only the channel power result sets an accuracy, AccuracyFactory.Fixed(2); the
			// density result leaves Accuracy as constructed.
			m_chpResult.Accuracy = AccuracyFactory.Fixed(2);
			m_chpResult.FormatString = "{0:A4}dBm";
			m_chpResult.NanAllowed = true;
			m_chpResult.DefaultValue = Double.NaN;
			m_chpResult.NanAllowed = true;
			m_chpResult.Value = m_chpResult.DefaultValue;

			this.m_psdResult = new AmplitudeParameter();
			// The key is spelled "PowerSpecralDensityResult" and must be used exactly so.
			m_psdResult.Key = "PowerSpecralDensityResult";
			m_psdResult.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Trace;
			m_psdResult.FormatString = "{0:A4}dBm";
			m_psdResult.NanAllowed = true;
			m_psdResult.DefaultValue = Double.NaN;
			m_psdResult.Value = m_psdResult.DefaultValue;
		} 
        #endregion // Private Methods

        #endregion // Methods

    } 
} 
