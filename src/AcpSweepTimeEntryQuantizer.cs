using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    /*------------------------------------------------------------------
     * Function:    AcpSweepTimeEntryQuantizer
     * <summary>
     * An implementation of the INumericQuantizationProvider interface.  The method AdjustValue will be called when
     * the user enters a new value.
     * </summary>
     *-----------------------------------------------------------------*/
    /// <summary>
    /// An implementation of the INumericQuantizationProvider interface.  The method AdjustValue will be called when
    /// the user enters a new value.
    /// </summary>
    public class AcpSweepTimeEntryQuantizer : INumericQuantizationProvider
    {
        /*------------------------------------------------------------------
         * Function:      <class constructor>
         * <summary>        
         * This constructor sets the Sweep Time parameter data dictionary.
         * </summary>
         *-----------------------------------------------------------------*/
        /// <summary>
        /// Constructor
        /// </summary>
        public AcpSweepTimeEntryQuantizer(IDataDictionary dataDictionary, FSPMeasurement acpMeasurement)
        {
            m_dataDictionary = dataDictionary;
            m_acpMeasurement = acpMeasurement;
        }

        /*------------------------------------------------------------------
         * Function:      AdjustValue
         * <summary>
         * Calculates the quantized sweep time.
         * </summary>
         *-----------------------------------------------------------------*/
        /// <summary>
        /// Called by the Keysight.SA.Data Sweep Time Parameter object.
        /// </summary>
        public double AdjustValue(double candidate)
        {
            // During state recall the stored sweep time is returned as is, so a recalled value is
            // not moved onto the grid.
            if (m_acpMeasurement.ParentApplication.IsStateRecalling) return candidate;

            // Sweep Points is read on every call so the current point count sets the grid.
            IIntParameter sweepPoints = m_dataDictionary["Sweep Points"] as IIntParameter;

            if (sweepPoints == null)
            {
                return candidate;
            }

            // Rounds the entry up to a multiple of (points-1)/15e6, e.g. 1001 points gives steps
            // of about 66.67 µs.
            return (SweepTimeRule.CalcQuantizedSweepTime(candidate, sweepPoints.Value));
        }

        IDataDictionary m_dataDictionary;
        FSPMeasurement m_acpMeasurement;
    }
}
