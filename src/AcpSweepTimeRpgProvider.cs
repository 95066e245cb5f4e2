using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using System;
using System.Linq;

namespace Agilent.SA.Measurements.FSP
{
    /*------------------------------------------------------------------
     * <summary>
     * A TimeParameter can be assigned an implementation of the INumericStepProvider interface as its RpgProvider
     * parameter property.  The GetNextValue method will be called with that parameter's current value and the number of
     * ticks the RPG has moved (positive or negative).
     * </summary>
     *-----------------------------------------------------------------*/
    /// <summary>
    /// The RPG step handler that works in conjunction with the Time Parameter object.
    /// </summary>
    public class AcpSweepTimeRpgProvider : INumericStepProvider
    {
        /// <summary>
        /// Used to find the first significant digit of the formatted value.
        /// </summary>
        private static readonly char[] nonzero = new char[]
        {
            '1',
            '2',
            '3',
            '4',
            '5',
            '6',
            '7',
            '8',
            '9'
        };

        private IDataDictionary m_data;
        private IIntParameter m_sweepPoints;

        public AcpSweepTimeRpgProvider(IDataDictionary data)
        {
            m_data = data;
        }

        /*------------------------------------------------------------------
         * Function:      GetNextValue
         * <summary>
         * Calculates the quantized sweep time.
         * </summary>
         *-----------------------------------------------------------------*/
        public double GetNextValue(double currentVal, int rawTicks)
        {
            // Read on every call so the current point count sets the quantization grid.
            m_sweepPoints = m_data["Sweep Points"] as IIntParameter;

            if (m_sweepPoints == null)
            {
                return currentVal;
            }

            // The increment is one tenth of the leading decade. For 0.02, "0.020000000000" puts
            // the first nonzero digit two places after the point, giving an exponent of -2, then
            // -3, so each tick moves 1 ms.
            string s = currentVal.ToString("F12", System.Globalization.CultureInfo.InvariantCulture);
            int indexOfNonZero = s.IndexOfAny(nonzero);
            int point = s.IndexOf(".");
            int exponent = (indexOfNonZero < point) ? ((point - indexOfNonZero) - 1) : (point - indexOfNonZero);
            exponent--;
            double increment = Math.Pow(10.0, (double)exponent);
            // Ticks never move by less than 1 µs.
            increment = Math.Max(increment, 1E-06);
            double candidate = currentVal + (rawTicks * increment);
            // The stepped value is then rounded up onto the sweep-point grid.
            return SweepTimeRule.CalcQuantizedSweepTime(candidate, m_sweepPoints.Value);
        }
    }
}
