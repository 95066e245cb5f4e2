/*
 * Step-key handler for an offset channel's resolution bandwidth. It ignores the value it is handed
 * and starts from the channel's hardware RBW parameter, taken from the MS or BS arrays according
 * to the device given at construction. That value is walked through a fixed 1-3-10 ladder once per
 * step, up or down, and the result is then adjusted for the channel's filter type and bandwidth by
 * capping, scaling or flooring it.
 */
using Agilent.SA.Types;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class OffsetRbwStepProvider : INumericSequenceProvider
    {
        RadioDevice m_deviceSelection;
        Measurements.FSP.Offset m_channel;
        IDataDictionary m_data;

        public OffsetRbwStepProvider(Types.RadioDevice deviceSelection, Measurements.FSP.Offset channel, IDataDictionary data)
        {
            m_deviceSelection = deviceSelection;
            m_channel = channel;
            m_data = data;
        }

        /// <summary>
        /// Both tables hold the same fifteen values in opposite order; the top rung is 8e6, not
        /// 1e7.
        /// </summary>
        private static double[] m_upTable = new double[] { 1, 3, 10, 30, 100, 300, 1000, 3000, 10000, 30000, 100000, 300000, 1000000, 3000000, 8000000 };
        private static double[] m_downTable = new double[] { 8000000, 3000000, 1000000, 300000, 100000, 30000, 10000, 3000, 1000, 300, 100, 30, 10, 3, 1 };
        public double GetNextValue(double currentValue, int stepCount)
        {
            IEnumParameterArray filterTypes;
            IEnumParameterArray filterBw;
            IFrequencyParameterArray resolutionBw;

            if (m_deviceSelection == RadioDevice.RadioDevMS)
            {
                filterTypes = m_data.SafeGet("AcpOffsetFilterTypeArrayMS") as IEnumParameterArray;
                filterBw = m_data.SafeGet("AcpOffsetFilterBandwidthArrayMS") as IEnumParameterArray;
                resolutionBw = m_data.SafeGet("AcpOffsetResolutionBandwidthArrayHW_MS") as IFrequencyParameterArray;
            }
            else
            {
                filterTypes = m_data.SafeGet("AcpOffsetFilterTypeArrayBS") as IEnumParameterArray;
                filterBw = m_data.SafeGet("AcpOffsetFilterBandwidthArrayBS") as IEnumParameterArray;
                resolutionBw = m_data.SafeGet("AcpOffsetResolutionBandwidthArrayHW_BS") as IFrequencyParameterArray;
            }

            if (filterTypes == null || filterBw == null || resolutionBw == null)
            {
                return currentValue;
            }

            IEnumParameter type = filterTypes[(int)m_channel];
            IEnumParameter bw = filterBw[(int)m_channel];
            IFrequencyParameter hw = resolutionBw[(int)m_channel];

            // Stepping starts from the hardware value because the displayed value can be scaled:
            // with a -6 dB NativeFFT filter and a hardware value of 1000, the display shows 1407,
            // and one step up goes from 1000 to 3000 and returns 4221.
            currentValue = hw.Value;

            // A step count of zero skips the ladder, so an off-ladder hardware value such as 50
            // passes through without being snapped.
            if (stepCount < 0)
            {
                for (int i = 0; i < -1 * stepCount; i++)
                {
                    currentValue = GetNextValueDown(currentValue);
                }
            }
            else if (stepCount > 0)
            {
                for (int i = 0; i < stepCount; i++)
                {
                    currentValue = GetNextValueUp(currentValue);
                }
            }

            if ((FilterType)type.Value == FilterType.NativeFFT)
            {
                if ((FilterBW)bw.Value == FilterBW.TenPercent)
                {
                    if (currentValue > 8000000)
                    {
                        currentValue = 8000000;
                    }
                    return currentValue;
                }
                else if ((FilterBW)bw.Value == FilterBW.Minus6dB)
                {
                    // The top rung maps to 9.7e6 rather than 8e6 × 1.407 = 11.256e6; every other
                    // value is scaled by 1.407.
                    if (currentValue == 8000000)
                    {
                        return 9700000;
                    }
                    return currentValue * (double)1.407;
                }
            }
            else if ((FilterType)type.Value == FilterType.Flattop)
            {
                // Flattop gets no 1 rung: stepping down from 3 reaches 1, which is raised back to
                // 3.
                if (currentValue < 3)
                {
                    currentValue = 3;
                }
                return currentValue;
            }

            return currentValue;
        }

        /// <summary>
        /// Returns the first ladder value strictly above currentValue: 30 skips 1, 3, 10 and 30 and
        /// gives 100, and 50 also gives 100. At or above 8e6 the scan runs off the end and the last
        /// rung, 8e6, is returned.
        /// </summary>
        private double GetNextValueUp(double currentValue)
        {
            int index = 0;
            for (; index < m_upTable.Length && currentValue >= m_upTable[index]; index++)
            {

            }

            if (index == m_upTable.Length)
            {
                index--;
            }
            return m_upTable[index];
        }

        /// <summary>
        /// Mirror of the up search on the descending table: returns the first value strictly below,
        /// so 50 gives 30, and at or below 1 the result stays 1.
        /// </summary>
        private double GetNextValueDown(double currentValue)
        {
            int index = 0;
            for (; index < m_downTable.Length && currentValue <= m_downTable[index]; index++)
            {

            }

            if (index == m_downTable.Length)
            {
                index--;
            }
            return m_downTable[index];
        }
    }
}
