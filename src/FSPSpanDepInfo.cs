/*
 * Sets the internal unit of several X-axis parameters from the span: a zero span selects the
 * Default unit and any nonzero span selects Hertz. The constructor caches the span, the left and
 * right peak-search limit lines, fixed reference point X number 5 and the delta marker X array.
 * FirstChange then rewrites all of their units on each call.
 */
using System;

using Common.DR;
using Agilent.SA.Types;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Application;
using Agilent.SA.PlatformDatabase;


using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
  public class FSPSpanDepInfo : DataObjDepInfo
  {
    private IFrequencyParameter m_span;
    private FSPMeasurement m_fspMeas;
    private ITimeFreqParameterArray m_dMarkerX;
    private ITimeFreqParameter m_dlineLeft;
    private ITimeFreqParameter m_dlineRight;
    private ITimeFreqParameter m_rpoX;

    public FSPSpanDepInfo(IDataDictionary dict, IMeasurement theMeas)
      : base(dict.SafeGet("Span") as IFrequencyParameter, dict)
    {
      // The cast throws InvalidCastException if theMeas is not an FSPMeasurement, so this object
      // can only be built for that measurement.
      m_fspMeas = (FSPMeasurement)theMeas;
      m_span = m_fspMeas.SpanUI.Span;
      m_dMarkerX = m_fspMeas.DeltaMarkerSF.DeltaMarkerX;
      m_dlineLeft = m_fspMeas.DataDictionary.SafeGet<ITimeFreqParameter>(DisplayLinesNameStrings.PeakSearchLimitLeft);
      m_dlineRight = m_fspMeas.DataDictionary.SafeGet<ITimeFreqParameter>(DisplayLinesNameStrings.PeakSearchLimitRight);
      m_rpoX = m_fspMeas.DeltaMarkerSF.DeltaMarkerFuncFixedRpointX[5];
    }

    public override void FirstChange()
    {
      base.FirstChange();
      // A span of exactly 0 gives Default. Any other value, such as 1e6, gives Hertz, and every
      // delta marker in the array is switched along with the three single parameters.
      if (m_span.Value == 0)
      {
        m_dlineLeft.InternalUnit = TimeFrequencyUnit.Default;
        m_dlineRight.InternalUnit = TimeFrequencyUnit.Default;
        m_rpoX.InternalUnit = TimeFrequencyUnit.Default;
        for (int i = 0; i < m_dMarkerX.Size; i++)
        {
          m_dMarkerX[i].InternalUnit = TimeFrequencyUnit.Default;
        }
      }
      else
      {
        m_dlineLeft.InternalUnit = TimeFrequencyUnit.Hertz;
        m_dlineRight.InternalUnit = TimeFrequencyUnit.Hertz;
        m_rpoX.InternalUnit = TimeFrequencyUnit.Hertz; 
        for (int i = 0; i < m_dMarkerX.Size; i++)
        {
          m_dMarkerX[i].InternalUnit = TimeFrequencyUnit.Hertz;
        }
      }
    }
  }
}
