/*
 * Keeps marker max auto and marker min auto from both being on. When max auto first changes and
 * both are true, min auto is turned off, so the latest choice wins.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class MarkerMaxAutoDepInfo : global::Common.DR.DataObjDepInfo
    {
        public MarkerMaxAutoDepInfo(IDataDictionary dict) : base(dict.SafeGet(FSPNameStrings.FSPMarkerMaxAuto) as IBooleanParameter, dict, m_superiors)
        {
            m_maxAuto = _data.SafeGet<IBooleanParameter>(FSPNameStrings.FSPMarkerMaxAuto);
            m_minAuto = dict.SafeGet<IBooleanParameter>(FSPNameStrings.FSPMarkerMinAuto);
        }

        public override void FirstChange()
        {
            base.FirstChange();
            // When max auto has just been turned off, the condition fails and min auto keeps its
            // value.
            if (m_maxAuto.Value && m_minAuto.Value)
            {
                m_minAuto.Value = false;
            }
        }

        private static Type[] m_superiors = new Type[0];

        private IBooleanParameter m_maxAuto;

        private IBooleanParameter m_minAuto;
    }
}
