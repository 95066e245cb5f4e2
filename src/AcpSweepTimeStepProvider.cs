using System;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    /*------------------------------------------------------------------
     * <summary>        
     * 
     * The AcpSweepTimeStepProvider class uses the CommonPPDSequence class to 
     *  produce a "six per decade" sequence of numbers.  (Traditional log f(x)^10 multiples).  Convert to current
     *  toggle direction, and also feed into the SweepTimeRule.CalcQuantizedSweepTime function, so the 6PD
     *  sequence differences are less perceptible.
     * </summary>
     *-----------------------------------------------------------------*/
    /// <summary>
    /// Provides the next value for sweep time, when auto sweep time is turned off.
    /// </summary>
    public class AcpSweepTimeStepProvider : INumericSequenceProvider
    {
        IDataDictionary m_data;
        IIntParameter m_sweepPoints;

        /*------------------------------------------------------------------
         * Function:      <class constructor>
         * <summary>        
         * This constructor sets the Sweep Time parameter data dictionary.
         * </summary>
         *-----------------------------------------------------------------*/
        public AcpSweepTimeStepProvider(IDataDictionary data)
        {
            m_data = data;
        }

        /*------------------------------------------------------------------
         * Function:      GetNextValue
         * <summary>
         * Calculates the next quantized value for the sweep time.
         * </summary>
         *-----------------------------------------------------------------*/
        /// <summary>
        /// Called by the Keysight.SA.Data Sweep Time Parameter object.
        /// </summary>
        public double GetNextValue(double currentVal, int stepCount)
        {
            // Read on every call so the current point count sets the grid.
            m_sweepPoints = m_data["Sweep Points"] as IIntParameter;

            if (m_sweepPoints == null)
            {
                return currentVal;
            }

            // A stepCount of zero is treated as a step up.
            StepDirection dir = ((stepCount >= 0) ? StepDirection.Up : StepDirection.Down);
            
            // Step may move one tick up or down, depending on 6PD toggle rules.
            // NOTE: 6PD means "six per decade" (traditional log f(x)^10 multiples).
            // NOTE: These six PPD values are fed into the SweepTimeRule.CalcQuantizedSweepTime function, for larger ms output.
            double newTime = CommonPPDSequence.NextVal(currentVal, 0.001, CommonPPDSequence.sixPPD, dir);

            // The 6PD next stepped value could possibly move DOWN to an equal (or unchanged) value because of the quantization.  
            // So force gradient decrementing (stepping).
            if (dir == StepDirection.Down)
            {
                // One grid step, e.g. 1000/15e6 s for 1001 points.
                double sweepTimeResolution = SweepTimeRule.GetSTQM(m_sweepPoints.Value);

                // If the newly qualified sweep time is not below the current one, step down one more.
                double incDown = newTime + sweepTimeResolution;
                // Rounding to 12 decimals keeps floating-point noise from forcing an unneeded
                // extra step down.
                string incDownStr = incDown.ToString("F12");
                incDown = Double.Parse(incDownStr);

                // Quantizing rounds up by at most one grid step, so if newTime plus one step still
                // reaches currentVal, the final result could equal currentVal. Taking one more
                // six-per-decade value down guarantees that a step down really lowers the sweep
                // time.
                if (incDown >= currentVal) // strip floating digits beyond 12 decimals
                {
                    newTime = CommonPPDSequence.NextVal(newTime, 0.001, CommonPPDSequence.sixPPD, dir);
                }
            }

            // Every value returned here lies on the sweep-point grid.
            return SweepTimeRule.CalcQuantizedSweepTime(newTime, m_sweepPoints.Value);
        }
    }
}
