/*
 * Copies the sixth fixed reference point X element into the phase noise vertical display line. The
 * copy happens when the line first changes and whenever it is adjusted after its superior, the
 * fixed reference point X dependency, has run.
 */
using Agilent.SA.Application;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class DeltaMarkerFunctionPnoiseVertDLValueDepInfo : global::Common.DR.DataObjDepInfo
    {
        public DeltaMarkerFunctionPnoiseVertDLValueDepInfo(IDataDictionary dict) : base(dict.SafeGet(DisplayLinesNameStrings.PnoiseVertLine) as IFrequencyParameter, dict, m_sups)
        {
            // Index 5 is read once, here, so the array must already hold at least six elements
            // when this object is built.
            m_rpoX = dict.SafeGet<ITimeFreqParameterArray>(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoX)[5];
            m_vertDL = dict.SafeGet<IFrequencyParameter>(DisplayLinesNameStrings.PnoiseVertLine);
        }

        public override void Adjust()
        {
            base.Adjust();
            m_vertDL.Value = m_rpoX.Value;
        }

        public override void FirstChange()
        {
            base.FirstChange();
            m_vertDL.Value = m_rpoX.Value;
        }

        private static Type[] m_sups = new Type[]
        {
            typeof(DeltaMarkerFunctionFixedRpointXDepInfo)
        };

        private ITimeFreqParameter m_rpoX;

        private IFrequencyParameter m_vertDL;
    }
}
