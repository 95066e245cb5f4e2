/*
 * Stores what an adjacent channel power measurement works from: the application, that
 * application's measurement data dictionary, a trace data adapter and a new Aclr object.
 */
using Agilent.SA.FSP;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MAC;


namespace Agilent.SA.Measurements.FSP
{
    public class ACPowerMeasurement
    {
        private FSPApplication m_thisApp;
        private Aclr m_acpMac;
        private FSPTraceDataAdapter m_traceDataAdapter;

        private IDataDictionary m_data;
        public ACPowerMeasurement(FSPTraceDataAdapter traceDataAdapter, FSPApplication thisApp)
        {
            m_thisApp = thisApp;
            // Reads through thisApp, so a null application throws here.
            m_data = m_thisApp.FSPMeasInstance.DataDictionary;
            m_traceDataAdapter = traceDataAdapter;
            m_acpMac = new Aclr();
        }
    }
}
