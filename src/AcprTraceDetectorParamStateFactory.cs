/*
 * Creates the parameters that select a trace and hold per-trace type, update and display settings.
 * It also binds each of the three arrays to a SCPI command pattern. The constructor must call
 * InitializeComponent before ConfigureComponent. The first creates the selected-trace parameter
 * and the two boolean arrays. The second overwrites some of their settings, creates the trace-type
 * array, and sets per-element keys and defaults on arrays that must already exist.
 */
using System;
using Agilent.SA.Application;
using Keysight.SA.Data;
using Keysight.Ccl.Api.UI;
using Agilent.SA.Measurements; 
using Agilent.SA.GPSA;

namespace Agilent.SA.Measurements.FSP 
{ 
	public class AcprTraceDetectorParamStateFactory : StateFactoryBase 
	{ 
////Private Members 

		private IIntParameter m_selectedTrace; 
		private IEnumParameterArray m_traceTypeArray;
		private IBooleanParameterArray m_traceUpdateArray;
		private IBooleanParameterArray m_traceVisibleArray;

		////Constructor 
		public AcprTraceDetectorParamStateFactory() 
			: base ("AcprTraceDetectorParamStateFactory")
		{ 
			InitializeComponent(); 
			ConfigureComponent(); 
		} 

		// Initialize the factory Object
		private void InitializeComponent() 
		{ 
			m_selectedTrace = new IntParameter(); 
			m_traceUpdateArray = new BooleanParameterArray();
			m_traceVisibleArray = new BooleanParameterArray();

			m_selectedTrace.CustomerVisible = true;
			m_selectedTrace.DefaultValue = 1;
			m_selectedTrace.DisabledErrorMessage = "";
			m_selectedTrace.DisplayName = "";
			m_selectedTrace.EntryQuantizer = null;
			m_selectedTrace.FormatString = "{0:D}";
			m_selectedTrace.FormattedValue = "1";
			m_selectedTrace.Key = "m_selectedTrace";
			m_selectedTrace.MaxValue = 3;
			m_selectedTrace.MinValue = 1;
			m_selectedTrace.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
			_scpiExtender.SetScpiCommand(m_selectedTrace, null);
			_scpiExtender.SetScpiQuery(m_selectedTrace, null);
			m_selectedTrace.Value = 1;

			int arraySize = 6;

			_scpiExtender.SetArrayScpiCommand(m_traceUpdateArray, null, false);
			_scpiExtender.SetArrayScpiQuery(m_traceUpdateArray, null, false);
			m_traceUpdateArray.CustomerVisible = true;
			m_traceUpdateArray.DefaultValue = true;
			m_traceUpdateArray.DisabledErrorMessage = "";
			m_traceUpdateArray.Key = "m_traceUpdateArray";
			m_traceUpdateArray.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
			m_traceUpdateArray.Size = arraySize;

			_scpiExtender.SetArrayScpiCommand(m_traceVisibleArray, null, false);
			_scpiExtender.SetArrayScpiQuery(m_traceVisibleArray, null, false);
			m_traceVisibleArray.CustomerVisible = true;
			m_traceVisibleArray.DefaultValue = false;
			m_traceVisibleArray.DisabledErrorMessage = "";
			m_traceVisibleArray.Key = "m_traceVisibleArray";
			m_traceVisibleArray.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;
			m_traceVisibleArray.Size = arraySize;
		} 

		/// <summary>
		/// Its assignments to Key, MaxValue and SaveRecallType replace those made in
		/// InitializeComponent, so these are the values in effect.
		/// </summary>
		private void ConfigureComponent() 
		{ 
			m_selectedTrace.Key = AcprNameStrings.SelectedTrace; 
			m_selectedTrace.MaxValue = FSPMeasurement.TRACE_NUM; 
			m_selectedTrace.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.Instrument; 

			int size = 6;

			m_traceTypeArray = EnumParameterArray<TraceType>.EasyCreateEnumParameterArray(TraceType.Normal_1, true);
			m_traceTypeArray.Key = "AcpTraceTypeArray";
			m_traceTypeArray.Size = size;
			m_traceTypeArray.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;

			// With size 6 the format produces ":TRACe<6>:ACPower:TYPE"; the update and display
			// arrays below follow the same pattern.
			base.SetScpiCommand
				((IParameterArray)m_traceTypeArray,
					string.Format(":TRACe<{0}>:ACPower:TYPE", size.ToString()),
					callOnSet:true,
					callOnQuery:true,
					isCompoundCommand:false);

			for (int i = 0; i < FSPMeasurement.TRACE_NUM; i++)
			{
				m_traceTypeArray[i].Key = i.ToString();
				m_traceTypeArray[i].DefaultValue = TraceType.Normal_1;
				m_traceTypeArray[i].Value = TraceType.Normal_1;
			} 
			m_traceUpdateArray.Key = AcprNameStrings.TraceUpdateArray;
			m_traceUpdateArray.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;

			string command = string.Format(":TRACe<{0}>:ACPower:UPDate[:STATe]", size.ToString());
			base.SetScpiCommand
				((IParameterArray)m_traceUpdateArray,
					command,
					callOnSet: true,
					callOnQuery: true,
					isCompoundCommand: false);  

			for (int i = 0; i < FSPMeasurement.TRACE_NUM; i++)
			{
				m_traceUpdateArray[i].Key = i.ToString();
				// Only element 0 defaults to true, overriding the array-wide true from
				// InitializeComponent; the display loop below does the same over an array-wide
				// false.
				m_traceUpdateArray[i].DefaultValue = i == 0 ? true : false;
			} 

			// update the trace visible array (only first trace is visible at powerup)
			m_traceVisibleArray.Key = AcprNameStrings.TraceVisibleArray;
			m_traceVisibleArray.SaveRecallType = Keysight.Ccl.Shared.SaveRecallType.State;

			command = string.Format(":TRACe<{0}>:ACPower:DISPlay[:STATe]", size.ToString());
			base.SetScpiCommand
				((IParameterArray)m_traceVisibleArray,
				command,
				callOnSet: true,
				callOnQuery: true,
				isCompoundCommand: false); 

			for (int i = 0; i < FSPMeasurement.TRACE_NUM; i++)
			{
				m_traceVisibleArray[i].Key = i.ToString();
				m_traceVisibleArray[i].DefaultValue = i == 0 ? true : false;
			} 

		} 
	} 
} 
