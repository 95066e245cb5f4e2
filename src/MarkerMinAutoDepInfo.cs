/*
 * Keeps marker min auto and marker max auto from both being on. When min auto first changes and
 * both are true, max auto is turned off, so the latest choice wins.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class MarkerMinAutoDepInfo : global::Common.DR.DataObjDepInfo
    {
        public MarkerMinAutoDepInfo(IDataDictionary dict) : base(dict.SafeGet(FSPNameStrings.FSPMarkerMinAuto) as IBooleanParameter, dict, m_superiors)
        {
            m_maxAuto = _data.SafeGet<IBooleanParameter>(FSPNameStrings.FSPMarkerMaxAuto);
            m_minAuto = dict.SafeGet<IBooleanParameter>(FSPNameStrings.FSPMarkerMinAuto);
        }

        public override void FirstChange()
        {
            base.FirstChange();
            // When min auto has just been turned off, the condition fails and max auto keeps its
            // value.
            if (m_minAuto.Value && m_maxAuto.Value)
            {
                m_maxAuto.Value = false;
            }
        }

        private static Type[] m_superiors = new Type[0];

        private IBooleanParameter m_maxAuto;

        private IBooleanParameter m_minAuto;
    }
}
