using System;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Measurements;
using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// This class is to link display->window->y scale with y scale per divisions
    /// </summary>
    public class DisplayWindowTraceYScale : DataObjDepInfo
    {
        /// <summary>
        /// The full-screen y scale.
        /// </summary>
        private IRelativeAmplitudeParameter m_yScale;
        private IRelativeAmplitudeParameter m_yScalePdiv;

        /// <summary>
        /// Lists DisplayWindowTraceYScalePdiv as its superior.
        /// </summary>
        static private Type[] m_sups =
            new Type[1] { 
                typeof(DisplayWindowTraceYScalePdiv)
                };

        public DisplayWindowTraceYScale(IDataDictionary dict)
            : base(dict.SafeGet(FSPNameStrings.DisplayWindowTraceYScale) as IRelativeAmplitudeParameter, dict, m_sups)
        {
            m_yScale = dict.SafeGet<IRelativeAmplitudeParameter>(FSPNameStrings.DisplayWindowTraceYScale);
            m_yScalePdiv = dict.SafeGet<IRelativeAmplitudeParameter>("YScalePerDiv");
        }

        /// <summary>
        /// Base class method override that does the common changes for this dependent object.
        /// This method will be called automatically by the framework.
        /// </summary>
        public override void Adjust()
        {
            base.Adjust();
            // The full scale spans ten divisions, so 5 per division gives 50.
            m_yScale.Value = m_yScalePdiv.Value * 10;
        }

        /// <summary>
        /// Base class method override that does the common changes for this dependent object.
        /// This method will be called automatically by the framework.
        /// </summary>
        public override void FirstChange()
        {
            base.FirstChange();
            // This is the inverse: a full scale of 100 gives 10 per division.
            m_yScalePdiv.Value = m_yScale.Value / 10;
        }
    }

    /// <summary>
    /// Registers the scale per division so DisplayWindowTraceYScale can list it as a superior.
    /// </summary>
    public class DisplayWindowTraceYScalePdiv : DataObjDepInfo
    {
        public DisplayWindowTraceYScalePdiv(IDataDictionary dict)
            : base(dict.SafeGet("YScalePerDiv") as IRelativeAmplitudeParameter, dict)
        {
        }

    }

}
