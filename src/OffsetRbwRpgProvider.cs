/*
 * Knob handler for an offset channel's resolution bandwidth. It picks the MS or BS filter-type and
 * filter-bandwidth arrays from the data dictionary by the device chosen at construction, reads the
 * entries for its channel, and uses them to choose an RBW table from the platform database. The
 * current value is snapped to the nearest table entry, moved by the tick count and clamped to the
 * table ends, so whenever a table is found the result is one of its values.
 */
using System;
using System.Collections;
using Agilent.SA.Types;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class OffsetRbwRpgProvider : INumericSequenceProvider
    {
        RadioDevice m_deviceSelection;
        Measurements.FSP.Offset m_channel;
        IDataDictionary m_data;

        public OffsetRbwRpgProvider(Types.RadioDevice deviceSelection, Measurements.FSP.Offset channel, IDataDictionary data)
        {
            m_deviceSelection = deviceSelection;
            m_channel = channel;
            m_data = data;
        }
        public double GetNextValue(double currentValue, int numTicks)
        {
            Hashtable platDb = m_data.SafeGet<Hashtable>("PlatformDatabase");
            IEnumParameterArray filterTypes;
            IEnumParameterArray filterBw;

            if (m_deviceSelection == RadioDevice.RadioDevMS)
            {
                filterTypes = m_data.SafeGet("AcpOffsetFilterTypeArrayMS") as IEnumParameterArray;
                filterBw = m_data.SafeGet("AcpOffsetFilterBandwidthArrayMS") as IEnumParameterArray;
            }
            else
            {
                filterTypes = m_data.SafeGet("AcpOffsetFilterTypeArrayBS") as IEnumParameterArray;
                filterBw = m_data.SafeGet("AcpOffsetFilterBandwidthArrayBS") as IEnumParameterArray;
            }

            IEnumParameter type = filterTypes[(int)m_channel];
            IEnumParameter bw = filterBw[(int)m_channel];

            if (platDb == null || type == null || bw == null)
            {
                return currentValue;
            }

            // The ten-percent table is the fallback: NativeFFT with a -6 dB bandwidth switches to
            // the six-dB table, Flattop switches to the flattop table, and any other combination
            // keeps this one.
            double[] rbwTable = (double[])platDb["RbwSetTenPercent"];

            if ((FilterType)type.Value == FilterType.NativeFFT)
            {
                if ((FilterBW)bw.Value == FilterBW.Minus6dB)
                {
                    rbwTable = (double[])platDb["RbwSixdBTable"];
                }
            }
            else if ((FilterType)type.Value == FilterType.Flattop)
            {
                rbwTable = (double[])platDb["RbwFlattopTable"];
            }

            int index = 0;
            // The search picks the entry of the chosen table nearest to currentValue; an exact
            // match gives that entry.
            for (int i = 1; i < rbwTable.Length; i++)
            {
                // Strict less-than keeps the earlier entry on a tie: with neighbouring entries 1
                // and 3 and a value of 2, the index stays on the entry 1.
                if (Math.Abs(rbwTable[i] - currentValue) < Math.Abs(rbwTable[index] - currentValue))
                {
                    index = i;
                }
            }

            // Zero ticks still returns the nearest entry, so an off-table value gets snapped. In a
            // 15-entry table, index 13 plus 5 ticks gives 18, which is clamped to 14.
            int newIndex = index + numTicks;
            if (numTicks >= 0)
            {
                if (newIndex >= rbwTable.Length)
                {
                    newIndex = rbwTable.Length - 1;
                }
            }
            else
            {
                if (newIndex < 0)
                {
                    newIndex = 0;
                }
            }

            return rbwTable[newIndex];

        }
    }
}
