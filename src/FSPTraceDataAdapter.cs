using Agilent.SA.GPSA;
using Agilent.SA.MAC;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// This class provide the interface to get the trace data from the requested engines
    /// </summary>
    public class FSPTraceDataAdapter
    {
        GpsaEngine m_engine;
        FspIqEngine m_iqEngine;
        object m_stateLock;

        /// <summary>
        /// Gets the GPSA Engine instance
        /// </summary>
        public GpsaEngine GPSAEngine
        {
            get { return m_engine; }
        }

        /// <summary>
        /// Gets the Fsp IQ Engine instance
        /// </summary>
        public FspIqEngine IQEngine
        {
            get { return m_iqEngine; }
        }

        /// <summary>
        /// gets the locking object
        /// </summary>
        public object StateLock
        {
            get { return m_stateLock; }
        }

        /// <summary>
        /// Constructs the FSPTraceDataAdapter
        /// </summary>
        /// <param name="engine">Gpsa Engine instance</param>
        /// <param name="iqEngine">Fsp IQ Engine instance</param>
        /// <param name="stateLock">locking object</param>
        public FSPTraceDataAdapter(GpsaEngine engine, FspIqEngine iqEngine, object stateLock)
        {
            m_engine = engine;
            m_iqEngine = iqEngine;
            m_stateLock = stateLock;
        }

        /// <summary>
        /// Gets the trace data for the requested user trace
        /// </summary>
        /// <param name="trace">User trace</param>
        /// <returns>trace data</returns>
        public double[] GetTraceData(FSPTraceMapping trace)
        {
            // The locks are always taken in this order, state lock first and then engine. Other
            // code that holds both must use the same order, or two threads can deadlock.
            lock (m_stateLock)
            {
                lock (m_engine)
                {
                    // The trace enum value is used directly as an index into UserTraces. The
                    // values are copied into a new array, so the caller never holds the engine's
                    // own result buffer.
                    double[] origData = m_engine.UserTraces[(int)trace].Result.Y;
                    double[] data = new double[origData.Length];
                    for (int i = 0; i < origData.Length; i++)
                    {
                        data[i] = origData[i];
                    }
                    return data;
                }
            }
        }

        /// <summary>
        /// Gets the fsp iq data
        /// </summary>
        /// <returns>fsp iq data</returns>
        public double[] GetIqData()
        {
            lock (m_stateLock)
            {
                lock (IQEngine)
                {
                    //Must alloc data size as IQEngine count + 2, where the extra
                    //2 are for current and target counts
                    double[] data = new double[IQEngine.Data.Length + 2];
                    for (int i = 0; i < IQEngine.Data.Length; i++)
                    {
                        data[i] = IQEngine.Data[i];
                    }
                    data[IQEngine.Data.Length] = IQEngine.CurrentCounts;
                    data[IQEngine.Data.Length + 1] = IQEngine.TargetCounts;
                    return data;
                }
            }
        }

        /// <summary>
        /// Gets the spectrum for the requested legacy trace
        /// </summary>
        /// <param name="trace">Legacy trace</param>
        /// <returns>spectrum</returns>
        public ISpectrum GetSpectrum(LegacyTraceMapping trace)
        {
            lock (m_stateLock)
            {
                lock (m_engine)
                {
                    // The Spectrum is built while both locks are held, so the engine's result
                    // cannot change underneath it.
                    return new Spectrum(m_engine.UserTraces[(int)trace].Result);
                }
            }
        }
    }
}
