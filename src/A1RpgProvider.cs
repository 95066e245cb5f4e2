namespace Agilent.SA.Measurements.FSP
{
    using Keysight.Ccl.Api.UI;
    using Keysight.SA.Data;
    using Agilent.SA.InstInterfaces;

    /// <summary>
    /// Rpg provider for A1
    /// </summary>
    public class A1RpgProvider : INumericStepProvider
    {
        /// <summary>
        /// Stores and IDataDictionary from main setup
        /// </summary>
        private IDataDictionary m_data;

        /// <summary>
        /// Stores and IDataDictionary from main setup
        /// </summary>
        /// <param name="data">IDataDictionary</param>
        public A1RpgProvider(IDataDictionary data)
        {
            m_data = data;
        }

        /// <summary>
        /// Returns the next step value in the sequence starting from curVal and increasing by rawTicks
        /// </summary>
        /// <param name="curVal">Current StartFrequency</param>
        /// <param name="rawTicks">1 for RPG up, -1 RPG down, higher value for key step</param>
        /// <returns></returns>
        public double GetNextValue(double curVal, int rawTicks)
        {
            // NaN passes through unchanged, so a knob turn never turns an undefined value into a
            // number.
            if (double.IsNaN(curVal))
                return curVal;

            // The scale is read on every call. Unlike the step provider, the magnitude of rawTicks
            // counts: at 10 dB/div, curVal -20 and rawTicks -2 give -22.
            IRelativeAmplitudeParameter _YScale_PerDiv = m_data["YScalePerDiv"] as IRelativeAmplitudeParameter;

            // Observed that y-ticks per div is 10x the Y Scale/Div.
            return curVal + rawTicks * (((double)_YScale_PerDiv.Value) / 10.0);
        }
    }
}
