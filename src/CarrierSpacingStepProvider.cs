namespace Agilent.SA.Measurements.FSP
{
    using Keysight.Ccl.Api.UI;

    // Generate a sequence of numbers following an approximately 1, 2, 3, 5 sequence bounded by
    // a minimum and maximum value, inclusive.  In addition to the sequence of values, it 
    // employes a step function that generates a value in the sequence at a specified step from
    // the given current value.  The step function supports the +/- ticker wheel operations via
    // a single interger step parameter.
    //
    public class CarrierSpacingStepProvider : INumericSequenceProvider
    {
        // Define the up provider sequence
        private static readonly double[] m_upTable = { 0.0, 1.0, 2.0, 3.0, 5.0, 
                10.0, 15.0, 20.0, 30.0, 50.0, 
                75.0, 100.0, 150.0, 200.0, 300.0, 
                500.0, 750.0, 1000.0, 1500.0, 2000.0, 
                3000.0, 5000.0, 7500.0, 10E3, 15E3, 
                20E3, 30E3, 50E3, 75E3, 100E3, 
                150E3, 200E3, 300E3, 500E3, 750E3,
                1E6, 1.5E6, 2E6, 3E6, 5E6,
                7.5E6, 10E6, 15E6, 20E6, 30E6,
                50E6, 75E6, 100E6, 150E6, 200E6,
                300E6, 500E6, 750E6, 1E9 };

        // Define the down provider sequence
        private static readonly double[] m_downTable = { 1E9, 750E6, 500E6, 300E6, 200E6,
                150E6, 100E6, 75E6, 50E6, 30E6,
                20E6, 15E6, 10E6, 7.5E6, 5E6,
                3E6, 2E6, 1.5E6, 1E6, 750E3,
                500E3, 300E3, 200E3, 150E3, 100E3,
                75E3, 50E3, 30E3, 20E3, 15E3,
                10E3, 7.5E3, 5E3, 3E3, 2E3,
                1.5E3, 1E3, 750.0, 500.0, 300.0,
                200.0, 150.0, 100.0, 75.0, 50.0,
                30.0, 20.0, 15.0, 10.0,  5.0,
                3.0, 2.0, 1.0, 0.0 };

        public CarrierSpacingStepProvider()
        {

        }

        /// <summary>
        /// Each unit of stepCount moves one table entry, and zero returns currentValue as is. An
        /// off-table value snaps to the neighbouring entry: 4.0 goes up to 5.0 and down to 3.0.
        /// </summary>
        public double GetNextValue(double currentValue, int stepCount)
        {
            if (stepCount < 0)
            {
                for (int i = 0; i < (-1) * stepCount; i++)
                    currentValue = GetNextValueDown(currentValue);
            }
            else if (stepCount > 0)
            {
                for (int i = 0; i < stepCount; i++)
                    currentValue = GetNextValueUp(currentValue);
            }
            return currentValue;
        }

        /// <summary>
        /// The table must stay strictly ascending, and it must hold the same values as m_downTable
        /// in reverse, or up and down steps stop mirroring each other.
        /// </summary>
        private double GetNextValueUp(double currentValue)
        {
            int i = 0;
            // This stops at the first entry strictly above currentValue, so 5.0 gives 10.0. A NaN
            // compares false at once and gives 0.0.
            for (; i < m_upTable.Length && currentValue >= m_upTable[i]; i++ ) ;
            // At or above 1E9, the value stays at 1E9.
            if (i == m_upTable.Length)
                i--;
            return m_upTable[i];
        }

        private double GetNextValueDown(double currentValue)
        {
            int i = 0;
            // This stops at the first entry strictly below currentValue, so 10.0 gives 5.0. A NaN
            // compares false at once and gives 1E9.
            for (; i < m_downTable.Length && currentValue <= m_downTable[i]; i++ ) ;
            // At or below 0.0, including negative values, the result is 0.0.
            if (i == m_downTable.Length)
                i--;
            return m_downTable[i];
        }
    }
}
