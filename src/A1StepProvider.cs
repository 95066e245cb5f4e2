namespace Agilent.SA.Measurements.FSP
{
    using Keysight.Ccl.Api.UI;
    using Keysight.SA.Data;
    using Agilent.SA.InstInterfaces;

    /// <summary>
    /// Step provider for A1
    /// </summary>
    public class A1StepProvider : INumericStepProvider
    {
        /// <summary>
        /// Stores and IDataDictionary from main setup
        /// </summary>
        private IDataDictionary m_data;

        /// <summary>
        /// Stores and IDataDictionary from main setup
        /// </summary>
        /// <param name="data">IDataDictionary</param>
        public A1StepProvider(IDataDictionary data)
        {
            m_data = data;
        }

        /// <summary>
        /// Returns the next step value in the sequence starting from curVal and increasing by stepCount
        /// </summary>
        /// <param name="curVal">Current Frequency</param>
        /// <param name="stepCount">1 for RPG up, -1 RPG down, higher value for key step</param>
        /// <returns></returns>
        public double GetNextValue(double curVal, int stepCount)
        {
            // NaN passes through unchanged, so stepping never turns an undefined value into a
            // number.
            if (double.IsNaN(curVal))
                return curVal;

            // The step size is read from the data dictionary on every call, so a change to
            // YScalePerDiv applies to the very next step.
            IRelativeAmplitudeParameter _YScale_PerDiv = m_data["YScalePerDiv"] as IRelativeAmplitudeParameter;

            // Only the sign of stepCount counts: each call moves exactly one Y Scale/Div. For
            // example, with 10 dB/div, curVal -20 and stepCount 3 give -10.
            if (stepCount < 0)
            {
                return curVal - (double)_YScale_PerDiv.Value;
            }

            return curVal + (double)_YScale_PerDiv.Value;
        }
    }
}
