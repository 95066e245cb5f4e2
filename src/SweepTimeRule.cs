using System;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    
    /// <summary>
    /// Common really high level stuff between different implementations.
    /// </summary>

    public class SweepTimeRule
    {
        /*------------------------------------------------------------------
         * Function:      CalcQuantizedSweepTime
         * <summary>
         * Utility function for calculating quantized sweep times for GPSA
         * "type T" measurements.
         * </summary>
         *-----------------------------------------------------------------*/
        /// <summary>
        /// Calculates a quantized sweep time based the user entered and the number of points.
        /// </summary>
        public static double CalcQuantizedSweepTime(double candidate, int pts)
        {
            double result = 0;
            double stqm = GetSTQM(pts);

            // count is the number of whole grid steps in the candidate.
            double dCnt = candidate / stqm;
            int count = (int)dCnt;
            double remainder = dCnt - count;
            
            // The remainder threshold scales with the count (count / 10.0E6).
            double zeroPt5counts = count / 10.0E6;

            // Smart real number epsilon comparison. 
            if (remainder < zeroPt5counts)
            {
                // A candidate within count/1e7 of a step above a grid multiple is kept unchanged.
                // Any larger remainder rounds up, e.g. with 1001 points 0.0201 s (301.5 steps)
                // becomes 302 steps, about 0.0201333 s. A zero candidate has count 0 and becomes
                // one step.
                result = candidate;
            }
            else
            {
                long newCnt = (long)(candidate / stqm);
                ++newCnt;
                result = ((newCnt * stqm));
            }

                // Rounding to 12 decimals removes floating-point noise from the multiplication.
                string str = (result).ToString("F12");
                result = Double.Parse(str);

            return result;
        }


        /// <summary>
        /// Returns Sweep Time Quantization Multiplier (qm) for a single instance of the sweep time.
        /// </summary>
        public static double GetSTQM(int pts)
        {
            // Fewer than two points are treated as one interval, so the grid step is never zero.
            return Math.Max(1, pts - 1) / 15.0E6;
        }
    }
}
