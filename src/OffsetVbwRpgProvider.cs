/*
 * Knob handler for offset video bandwidth. It snaps the current value to the nearest entry of the
 * platform database's VbwSetRpgTenPercent table and moves by the tick count, clamped to the table
 * ends. Unlike the RBW handlers, it uses one table regardless of device or channel.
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
    public class OffsetVbwRpgProvider : INumericSequenceProvider
    {
        IDataDictionary m_data;

        public OffsetVbwRpgProvider(IDataDictionary dic)
        {
            m_data = dic;
        }
        public double GetNextValue(double currentValue, int stepCount)
        {
            Hashtable platDb = (Hashtable)m_data["PlatformDatabase"];

            if(platDb == null)
            {
                return currentValue;
            }

            double[] rpgTable = (double[])platDb["VbwSetRpgTenPercent"];

            int index = 0;
            // currentValue is matched to the nearest table entry. The new index is then clamped to the
            // first and last entries.
            for (int i = 1; i < rpgTable.Length; i++)
            {
                if (Math.Abs(rpgTable[i] - currentValue) < Math.Abs(rpgTable[index] - currentValue))
                {
                    index = i;
                }
            }

            // A tie in the nearest search keeps the lower index, and zero ticks still snaps an
            // off-table value to its nearest entry.
            int newIndex = index + stepCount;
            if (stepCount >= 0)
            {
                if(newIndex >= rpgTable.Length)
                {
                    newIndex = rpgTable.Length - 1;
                }
            }
            else
            {
                if (newIndex < 0)
                {
                    newIndex = 0;
                }
            }

            return rpgTable[newIndex];

        }
    }
}
