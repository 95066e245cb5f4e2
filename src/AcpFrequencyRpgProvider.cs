using System;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    /*------------------------------------------------------------------
     * <summary>
     * A FrequencyParameter can be assigned an implementation of the INumericStepProvider interface as its RpgProvider
     * parameter property.  The GetNextValue method will be called with that parameter's current value and the number of
     * ticks the RPG has moved (positive or negative).
     * </summary>
     *-----------------------------------------------------------------*/
    /// <summary>
    /// The RPG step handler that works in conjunction with the Frequency Parameter object.
    /// </summary>
    internal class AcpFrequencyRpgProvider : INumericStepProvider
    {
        /*------------------------------------------------------------------
         * Function:      <class constructor>
         * <summary>        
         * This constructor sets the data dictionary.
         * </summary>
         *-----------------------------------------------------------------*/
        public AcpFrequencyRpgProvider(IDataDictionary data)
        {
            this.m_data = data;
        }

        /*------------------------------------------------------------------
         * Function:      GetNextValue
         * <summary>
         * Calculates the next center frequency from the span.
         * </summary>
         *-----------------------------------------------------------------*/
        /// <summary>
        /// Called by the Frequency Parameter object.
        /// </summary>
        public double GetNextValue(double curVal, int rawTicks)
        {
            // Span is looked up once and cached, so a later replacement of the dictionary entry is
            // not seen.
            if (m_span == null)
            {
                m_span = m_data["Span"] as IFrequencyParameter;
            }

            // Each tick moves the frequency by span/200 with no clamping, e.g. a 10 MHz span and 3
            // ticks add 150 kHz.
            return curVal + rawTicks * (m_span.Value / 200.0);

        }

        IDataDictionary m_data;
        IFrequencyParameter m_span;
        
    }


    /// <summary>
    /// Arrow-key stepping of center frequency by the user's CF step value.
    /// </summary>
    public class AcpCenterFrequencyStepProvider : INumericStepProvider
    {
        IDataDictionary m_data;
        IFrequencyParameter m_cfStep;


        public AcpCenterFrequencyStepProvider(IDataDictionary data)
        {
            m_data = data;
        }


        public double GetNextValue(double curVal, int stepCount)
        {
            // The CF step parameter is looked up once and cached on first use.
            if (m_cfStep == null)
            {
                m_cfStep = m_data["Center Frequency Step"] as IFrequencyParameter;
            }

            // Only the sign of stepCount matters: any count moves exactly one step, and zero
            // counts as a step up.
            if (stepCount < 0)
            {
                return (curVal - m_cfStep.Value);
            }

            return (curVal + m_cfStep.Value);
        }

    }
}
