using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Provides the next value for the Filter Alpha property.  The sequence for this parameter is simple enough
    /// that we can implement arrow/knob support by just adding/subtracting .1.
    /// </summary>
    public class AcpFilterAlphaStepProvider : INumericSequenceProvider
    {
        /*------------------------------------------------------------------
         * Function:      <class constructor>
         * <summary>        
         * This constructor stores the Filter Alpha parameter.
         * </summary>
         *-----------------------------------------------------------------*/
        public AcpFilterAlphaStepProvider(IDoubleParameter offsetFilterAlpha)
        {
            m_offsetFilterAlpha = offsetFilterAlpha;
        }

        /*------------------------------------------------------------------
         * Function:      GetNextValue
         * <summary>
         * Calculates the next value (but doesn't go outside the minimum and
         * maximum values) for the filter alpha.
         * </summary>
         *-----------------------------------------------------------------*/
        /// <summary>
        /// Called by the Keysight.SA.Data Filter Alpha Parameter object.
        /// </summary>
        public double GetNextValue(double currentValue, int stepCount)
        {
            // The limits are applied only after all steps, and a stepCount of zero returns the
            // value unclamped. Repeated addition of .1 carries binary rounding, e.g. 0.2 + 0.1
            // gives 0.30000000000000004.
            if (stepCount < 0)
            {
                for (int i = 0; i < -1 * stepCount; i++)
                {
                    currentValue -= .1;
                }

                // Don't allow value to go less than minimum value
                if (currentValue < m_offsetFilterAlpha.MinValue)
                {
                    currentValue = m_offsetFilterAlpha.MinValue;
                }
            }
            else if (stepCount > 0)
            {
                for (int i = 0; i < stepCount; i++)
                {
                    currentValue += .1;
                }

                // Don't allow value to go greater than the maximum value
                if (currentValue > m_offsetFilterAlpha.MaxValue)
                {
                    currentValue = m_offsetFilterAlpha.MaxValue;
                }
            }
            return currentValue;
        }

        IDoubleParameter m_offsetFilterAlpha;
    }
}
