using System;
using Agilent.SA.Application;
using Agilent.SA.GPSA;
using Agilent.SA.GPSA.Deps;
using Agilent.SA.InstInterfaces;
using Common;
using Common.DR;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Class customizing DepInfo for managing the MarkerX UI parameter and the internal
    /// raw parameter
    /// </summary>
    public class MarkerXUIDepInfo : SelectMarkerBaseDepInfo
    {
        private FSPMeasurement m_fspMeas;
        IDoubleParameterArray m_markerX;
        private IEnumParameterArray m_markerMode;
        private IEnumParameterArray m_func;
        private IDoubleParameterArray m_markerXBase;

        private static Type[] m_sups = new Type[]
                                            {
                                                typeof(MarkerStateDepInfo),
                                                typeof(PresetEventDepInfo)
                                                
                                            };


        public MarkerXUIDepInfo(IDataDictionary dict, IMeasurement theMeas)
            : base(dict.SafeGet<IDoubleParameterArray>("MarkerX"), dict, m_sups)
        {
            m_fspMeas = (FSPMeasurement) theMeas;
            m_markerX = (IDoubleParameterArray)this._externalObj;

            m_markerMode = _data.SafeGet<IEnumParameterArray>("MarkerMode");
            m_func = _data.SafeGet<IEnumParameterArray>("MarkerFunction");
            m_markerXBase = _data.SafeGet<IDoubleParameterArray>("MarkerXBase");

            this.ConnectDataTouchedEvent();

        }

        /// <summary>
        /// Normalizes a newly set marker X. Infinite values snap to the sweep edges, and finite
        /// values outside the sweep go to a remaining peak. A non-NaN value on an off marker turns
        /// that marker on. Only indexes 0 to 5 are handled, and nothing happens while disabled.
        /// </summary>
        public override void ElementFirstChanged(int indexThatChanged)
        {
            if (!_enable.Value || indexThatChanged > 5)
                return;

            base.ElementFirstChanged(indexThatChanged);
            
            
            double x = m_markerX[indexThatChanged].Value;
            if(m_fspMeas.Span.Value != 0)
            {
                // Sweep edges come from center and span. For example, center 1 GHz and span 200
                // MHz give 900 MHz to 1.1 GHz.
                double fLeft = m_fspMeas.CenterFrequency.Value - m_fspMeas.Span.Value / 2;
                double fRight = m_fspMeas.CenterFrequency.Value + m_fspMeas.Span.Value / 2;

                if (x == Double.NegativeInfinity)
                {
                    // Move to start of sweep
                    m_markerX[indexThatChanged].Value = fLeft;
                }
                else if ((x > Double.NegativeInfinity && x < fLeft) ||
                    (x > fRight && x < Double.PositiveInfinity))
                {
                    // Move to peak in band or on Y max
                    m_fspMeas.SetMarkerXToRemainingPeak(indexThatChanged, m_markerXBase);
                }
                else if (x == Double.PositiveInfinity)
                {
                    // Move to end of sweep
                    m_markerX[indexThatChanged].Value = fRight;
                }
            }
            else
            {
                // In zero span X is a time, so the sweep runs from 0 to the sweep time.
                double maxValue = m_fspMeas.SweepTimePtsUI.SweepTime.Value;

                if (x == Double.NegativeInfinity)
                {
                    m_markerX[indexThatChanged].Value = 0;
                }
                else if ((x > Double.NegativeInfinity && x < 0) ||
                   (x > maxValue && x < Double.PositiveInfinity))
                {
                    // Move to peak in band or on Y max
                    m_fspMeas.SetMarkerXToRemainingPeak(indexThatChanged, m_markerXBase);
                }
                else if (x == Double.PositiveInfinity)
                {
                    // Move to end of sweep
                    m_markerX[indexThatChanged].Value = maxValue;
                }
            }

           
            // Turn markers on/off as necessary
            if (_state[indexThatChanged].Value == false && 
                !Double.IsNaN(m_markerX[indexThatChanged].Value))
            {
                //at this point the marker is off, but we're turning it on
                _state[indexThatChanged].Value = true;
                // Turning the marker on clears the state element at 6 + index, so the two are not
                // on together.
                _state[6 + indexThatChanged].Value = false;

                // Set marker x base to value of marker x
                m_markerXBase[indexThatChanged].Value = m_markerX[indexThatChanged].Value;
            }



            //In band mode with an active band function the marker can't be moved.
            //Then return the marker to the previous position and send an error.
            if (m_markerMode[indexThatChanged].Value.Equals(MarkerMode.Band) &&
               !m_func[indexThatChanged].Value.Equals(BandFunctionMode.Off))
            {
                // This runs after the on/off step, so a marker turned on above keeps its new state
                // and base while its X goes back. The error is posted only when a message service
                // is available.
                m_markerX[indexThatChanged].Value = m_markerX[indexThatChanged].PreviousValue;
                IMessageService raw = InstrumentServiceProvider.GetService<IMessageService>();
                if (raw != null)
                {
                   raw.PostErrorMsg((Keysight.Ccl.Api.ScpiStatusNumber)(-221), ApplicationResourceHelper.GetMessage(CommonResources.SettingDisabledInBandMode));
 
                }
            }
        }

        /// <summary>
        /// Keeps X in step with the marker state for every element, not just the first six. Off
        /// markers hold NaN, and a marker that is on but holds NaN starts at 0.
        /// </summary>
        public override void Adjust()
        {
            base.Adjust();

     
            for (int i = 0; i < m_markerX.Size; i++)
            {
                IDoubleParameter md = m_markerX[i];
                if (_state[i].Value == false)
                {
                    if (!Double.IsNaN(md.Value))
                    {
                        // Marker off, make sure value is NaN, so it won't interfere with PA
                        md.Value = Double.NaN;
                    }
                }
                else
                {
                    // Marker on
                    if (Double.IsNaN(md.Value))
                    {
                        // Marker newly on, move it to 0
                        md.Value = 0;
                    }
                }
            }
        }
    }


}
