/*
 * Dependency handlers that keep related FSP parameters consistent with each other. The pairs are
 * input gain and preamp mode, the auto align boolean and its enum, and the two-split-window
 * license value and the display window settings. They also tie the current measurement to the
 * CCDF, APD and IQ handler switches, push the IQ save flag into FspIqMac, reset averaging and
 * derive the CCDF average number. Each class reads its parameters from the data dictionary and
 * binds one of them through the base constructor, sometimes with a list of superior types. In most
 * classes FirstChange writes related parameters from the bound one, and Adjust rewrites the bound
 * one from them.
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
  public class InputGainStateDepInfo : DataObjDepInfo
  {
    private PreampModeEnumParam m_preMode;
    private IBooleanParameter m_inputGainState;
    /// <summary>
    /// Names InternalPreampModeDepInfo as the only superior passed to the base.
    /// </summary>
    static private Type[] m_superiors = new Type[] { typeof(InternalPreampModeDepInfo) };

    public InputGainStateDepInfo(PreampModeEnumParam preMode, IDataDictionary dict)
      : base(dict.SafeGet(FSPNameStrings.InputGainState) as IBooleanParameter, dict, m_superiors)
    {
      m_preMode = preMode;
      m_inputGainState = dict.SafeGet<IBooleanParameter>(FSPNameStrings.InputGainState);
    }

    public override void FirstChange()
    {
      base.FirstChange();
      // False maps to Off and true maps to Low. Adjust maps back the other way, so true becomes
      // Low and then reads back as true.
      if (m_inputGainState.Value == false)
      {
        m_preMode.Value = PreampMode.Off;
      }
      else
      {
        m_preMode.Value = PreampMode.Low;
      }
    }

    public override void Adjust()
    {
      base.Adjust();
      // Any mode other than Off counts as gain on. A preamp mode set elsewhere to some other
      // non-Off value therefore still reads back as true.
      if (m_preMode.Value == PreampMode.Off)
      {
        m_inputGainState.Value = false;
      }
      else
      {
        m_inputGainState.Value = true;
      }
    }
  }

  /// <summary>
  /// Binds the preamp mode parameter with no superiors and adds nothing beyond the base. It gives
  /// InputGainStateDepInfo a type to name in its superiors array.
  /// </summary>
  public class InternalPreampModeDepInfo : DataObjDepInfo
  {
    private static Type[] m_superiors = new Type[0];
    public InternalPreampModeDepInfo(PreampModeEnumParam preMode, IDataDictionary dict)
      : base(preMode, dict, m_superiors) { }
  }

  public class AutoAlignDepInfo : DataObjDepInfo
  {
    private static Type[] m_superiors = new Type[] { typeof(AutoAlignMXADepInfo) };

    private IBooleanParameter m_autoAlign;
    private IEnumParameter m_autoAlignMXA;

    public AutoAlignDepInfo(IDataDictionary dict)
      : base(dict.SafeGet(FSPNameStrings.AutoAlign) as IBooleanParameter, dict, m_superiors)
    {
      m_autoAlign = dict.SafeGet<IBooleanParameter>(FSPNameStrings.AutoAlign);
      // Fetched by a literal key, the same key that AutoAlignMXADepInfo binds to.
      m_autoAlignMXA = dict.SafeGet<IEnumParameter>("Auto Align Type");
    }

    public override void FirstChange()
    {
      base.FirstChange();
      // True forces the enum to On and false forces it to Off. The enum is written only when it
      // differs from the target.
      if (m_autoAlign.Value)
      {
        if ((AutoAlignType)m_autoAlignMXA.Value != AutoAlignType.On)
        {
          m_autoAlignMXA.Value = AutoAlignType.On;
        }
      }
      else
      {
        if ((AutoAlignType)m_autoAlignMXA.Value != AutoAlignType.Off)
        {
          m_autoAlignMXA.Value = AutoAlignType.Off;
        }
      }
    }

    public override void Adjust()
    {
      base.Adjust();

      // Only an enum value of On makes the boolean true. Off or any other value makes it false,
      // and the boolean is written only when it changes.
      if ((AutoAlignType)m_autoAlignMXA.Value != AutoAlignType.On)
      {
        if (m_autoAlign.Value)
        {
          m_autoAlign.Value = false;
        }
      }
      else
      {
        if (!m_autoAlign.Value)
        {
          m_autoAlign.Value = true;
        }
      }
    }
  }

  public class AutoAlignMXADepInfo : DataObjDepInfo
  {
    private static Type[] m_superiors = new Type[0];
    private IEnumParameter m_autoAlignMXA;

    public AutoAlignMXADepInfo(IDataDictionary dict)
      : base(dict.SafeGet("Auto Align Type") as IEnumParameter, dict, m_superiors)
    {
      m_autoAlignMXA = dict.SafeGet<IEnumParameter>("Auto Align Type");
    }

    public override void FirstChange()
    {
      base.FirstChange();
      // Any enum value other than On or Off is coerced to Off, so the enum holds only the two
      // states that AutoAlignDepInfo maps to the boolean.
      if ((AutoAlignType)m_autoAlignMXA.Value != AutoAlignType.On && (AutoAlignType)m_autoAlignMXA.Value != AutoAlignType.Off)
      {
        m_autoAlignMXA.Value = AutoAlignType.Off;
      }

    }
  }

  /// <summary>
  /// Bound to the integer license parameter. Whenever it changes to any value other than 888,
  /// window A is forced on and the split-window format is forced to Single.
  /// </summary>
  public class TwoSplitWindowsLicenseDepInfo : DataObjDepInfo
  {
    private IIntParameter m_2SplitWndLic;
    private IBooleanParameter m_dispWindowA;
    private IEnumParameter m_dispSplitWindow;

    public TwoSplitWindowsLicenseDepInfo(IDataDictionary dict) 
      : base(dict.SafeGet(FSPNameStrings.TwoSeperatedWindowsLicense) as IIntParameter, dict)
    {
      m_2SplitWndLic = dict.SafeGet<IIntParameter>(FSPNameStrings.TwoSeperatedWindowsLicense);
      m_dispWindowA = dict[FSPNameStrings.DisplayWindowA] as IBooleanParameter;
      m_dispSplitWindow = dict[FSPNameStrings.DisplaySplitWindow] as IEnumParameter;
    }

    public override void FirstChange()
    {
      base.FirstChange();
      // A value of exactly 888 leaves both display settings untouched. Any other value, for
      // example 0, resets them.
      if (m_2SplitWndLic.Value != 888)
      {
        m_dispWindowA.Value = true;
        m_dispSplitWindow.Value = DisplayFormatEnum.Single;
      }
    }
  }

  /// <summary>
  /// Holds window A on whenever the license value is not 888. It does this both when the window
  /// flag itself changes and in Adjust, so switching the flag off is immediately undone without
  /// that value.
  /// </summary>
  public class DisplayWindowADepInfo : DataObjDepInfo
  {
    private IIntParameter m_2SplitWndLic;
    private IBooleanParameter m_dispWindowA;

    public DisplayWindowADepInfo(IDataDictionary dict)
      :base(dict.SafeGet(FSPNameStrings.DisplayWindowA) as IBooleanParameter, dict)
    {
      m_2SplitWndLic = dict.SafeGet<IIntParameter>(FSPNameStrings.TwoSeperatedWindowsLicense);
      m_dispWindowA = dict[FSPNameStrings.DisplayWindowA] as IBooleanParameter;

    }

    public override void Adjust()
    {
      base.Adjust();
      if (m_2SplitWndLic.Value != 888)
      {
        m_dispWindowA.Value = true;
      }
    }

    public override void FirstChange()
    {
      base.FirstChange();
      if (m_2SplitWndLic.Value != 888)
      {
        m_dispWindowA.Value = true;
      }
    }
  }

  /// <summary>
  /// Same rule as DisplayWindowADepInfo, applied to the split-window format: without a license
  /// value of 888 the format is pinned to Single.
  /// </summary>
  public class DisplaySplitWindowsDepInfo : DataObjDepInfo
  {
    private IIntParameter m_2SplitWndLic;
    private IEnumParameter m_dispSplitWindow;

    public DisplaySplitWindowsDepInfo(IDataDictionary dict)
      : base(dict.SafeGet(FSPNameStrings.DisplaySplitWindow) as IEnumParameter, dict)
    {

      m_2SplitWndLic = dict.SafeGet<IIntParameter>(FSPNameStrings.TwoSeperatedWindowsLicense);
      m_dispSplitWindow = dict[FSPNameStrings.DisplaySplitWindow] as IEnumParameter;
    }
    public override void Adjust()
    {
      base.Adjust();
      if (m_2SplitWndLic.Value != 888)
      {
        m_dispSplitWindow.Value = DisplayFormatEnum.Single;
      }
    }

    public override void FirstChange()
    {
      base.FirstChange();
      if (m_2SplitWndLic.Value != 888)
      {
        m_dispSplitWindow.Value = DisplayFormatEnum.Single;
      }
    }
  }
  public class CurrentMeasurementDepInfo : DataObjDepInfo
  {
    private IEnumParameter m_curMeas;
    private IBooleanParameter m_ccdfMeasOnOff;
    private IBooleanParameter m_apdMeasOnOff;
    private FSPMeasurement m_fspMeas;

    public IBooleanParameter m_useIQhandler;

    public CurrentMeasurementDepInfo(IDataDictionary dict, IMeasurement theMeas)
      : base(dict.SafeGet(FSPNameStrings.CurrentMeasurement) as IEnumParameter, dict)
    {
      m_curMeas = dict.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
      m_ccdfMeasOnOff = dict[FSPNameStrings.CCDFMeasOnOff] as IBooleanParameter;
      m_apdMeasOnOff = dict[FSPNameStrings.CalcStatApdStat] as IBooleanParameter;
      m_useIQhandler = dict.SafeGet<IBooleanParameter>(FSPNameStrings.UseIQHandler);
      // The cast throws if theMeas is not an FSPMeasurement.
      m_fspMeas = (FSPMeasurement)theMeas;
    }

    public override void FirstChange()
    {
      base.FirstChange();
      // CCDF, APD and WAVeform turn the IQ handler on, and at most one of the CCDF and APD flags
      // is set. SA and every other value, for example ACP, clear all three.
      switch ((CurMeasEnum)m_curMeas.Value)
      {
        case CurMeasEnum.SA:
          m_ccdfMeasOnOff.Value = false;
          m_apdMeasOnOff.Value = false;
          m_useIQhandler.Value = false;
          break;
        case CurMeasEnum.CCDF:
          m_ccdfMeasOnOff.Value = true;
          m_apdMeasOnOff.Value = false;
          m_useIQhandler.Value = true;
          break;
        case CurMeasEnum.APD:
          m_ccdfMeasOnOff.Value = false;
          m_apdMeasOnOff.Value = true;
          m_useIQhandler.Value = true;
          break;
        case CurMeasEnum.WAVeform:
          m_ccdfMeasOnOff.Value = false;
          m_apdMeasOnOff.Value = false;
          m_useIQhandler.Value = true;
          break;
        default:
          m_ccdfMeasOnOff.Value = false;
          m_apdMeasOnOff.Value = false;
          m_useIQhandler.Value = false;
          break;
      }

      // Any measurement other than SA switches off the delta marker Pnoise function through
      // DeltaMarkerFuncPnoStatUIAction(1, false), but only when its state is currently on.
      if (((CurMeasEnum)m_curMeas.Value != CurMeasEnum.SA) &&
          m_fspMeas.DeltaMarkerSF.DeltaMarkerFuncPnoiseState.Value == true)
      {
        m_fspMeas.DeltaMarkerFuncPnoStatUIAction(1, false);
      }
      // ACP, MCAC and OBW pin detector 0 to RmsLog with auto off. Every other measurement restores
      // PosPeak with auto on, so leaving one of these three undoes the fixed detector.
      if ((CurMeasEnum)m_curMeas.Value == CurMeasEnum.ACP ||
          (CurMeasEnum)m_curMeas.Value == CurMeasEnum.MCAC ||
          (CurMeasEnum)m_curMeas.Value == CurMeasEnum.OBW)
      {
        m_fspMeas.DetectorUI.DetectorFunction[0].Value = Detector.RmsLog;
        m_fspMeas.DetectorUI.DetectorAuto[0].Value = false;
      }
      else
      {
        m_fspMeas.DetectorUI.DetectorFunction[0].Value = Detector.PosPeak;
        m_fspMeas.DetectorUI.DetectorAuto[0].Value = true;
      }
    }
  }

  public class IQSetPretriggerSamplesDepInfo : DataObjDepInfo
  {
    public IQSetPretriggerSamplesDepInfo(IDataDictionary dict)
      : base(dict.SafeGet(FSPNameStrings.IQSetPretriggerSamples) as IIntParameter, dict) { }
  }

  public class IQSetSampleCountDepInfo : DataObjDepInfo
  {
    public IQSetSampleCountDepInfo(IDataDictionary dict)
      : base(dict.SafeGet(FSPNameStrings.IQSetSampleCount) as IIntParameter, dict) { }

    public override void Adjust()
    {
      base.Adjust();
    }

    public override void FirstChange()
    {
      base.FirstChange();
    }
  }

  public class IQSaveDepInfo : DataObjDepInfo
  {
    private IBooleanParameter m_curMeas;
    private FSPMeasurement m_fspMeas;

    public IQSaveDepInfo(IDataDictionary dict, IMeasurement theMeas)
      : base(dict.SafeGet(FSPNameStrings.SaveRawData) as IBooleanParameter, dict)
    {
      // Taken from the base field _externalObj, and the cast throws if that field is not an
      // IBooleanParameter.
      m_curMeas = (IBooleanParameter)_externalObj;
      m_fspMeas = (FSPMeasurement)theMeas;
    }

    public override void Adjust()
    {
      base.Adjust();
    }

    public override void FirstChange()
    {
      base.FirstChange();
      // Copies the save flag into FspIqMac.SaveData on each change. Adjust does not copy it.
      m_fspMeas.FspIqMac.SaveData = m_curMeas.Value;
    }
  }

  /// <summary>
  /// Turning CCDF on selects CCDF and clears APD. Turning it off falls back to SA without the IQ
  /// handler unless APD is on.
  /// </summary>
  public class CCDFMeasOnOffDepInfo : DataObjDepInfo
  {
    private IEnumParameter m_curMeas;
    private IBooleanParameter m_ccdfMeasOnOff;

    public IBooleanParameter m_useIQhandler;

    private IBooleanParameter m_apdMeasOnOff;

    public CCDFMeasOnOffDepInfo(IDataDictionary dict) : base(dict.SafeGet(FSPNameStrings.CCDFMeasOnOff) as IBooleanParameter, dict)
    {
      m_curMeas = dict.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
      m_ccdfMeasOnOff = dict[FSPNameStrings.CCDFMeasOnOff] as IBooleanParameter;
      m_apdMeasOnOff = dict[FSPNameStrings.CalcStatApdStat] as IBooleanParameter;
      m_useIQhandler = dict.SafeGet<IBooleanParameter>(FSPNameStrings.UseIQHandler);
    }

    public override void FirstChange()
    {
      base.FirstChange();
      if (m_ccdfMeasOnOff.Value)
      {
        m_curMeas.Value = CurMeasEnum.CCDF;
        m_useIQhandler.Value = true;
        // Tracing CCDF on while APD is on: the current measurement becomes CCDF, the IQ handler
        // turns on and APD is written false.
        if (m_apdMeasOnOff.Value)
        {
          m_apdMeasOnOff.Value = false;
        }
      }
      else
      {
        // With APD still on, turning CCDF off changes nothing, so the current measurement stays as
        // it was.
        if (!m_apdMeasOnOff.Value)
        {
          m_curMeas.Value = CurMeasEnum.SA;
          m_useIQhandler.Value = false;
        }
      }
    }
  }

  /// <summary>
  /// Mirrors CCDFMeasOnOffDepInfo with CCDF and APD swapped. APD on selects APD, turns the IQ
  /// handler on and clears CCDF. APD off returns to SA with the IQ handler off, but only when CCDF
  /// is also off.
  /// </summary>
  public class APDMeasOnOffDepInfo : DataObjDepInfo
  {
    private IEnumParameter m_curMeas;
    private IBooleanParameter m_ccdfMeasOnOff;
    private IBooleanParameter m_apdMeasOnOff;
    public IBooleanParameter m_useIQhandler;

    public APDMeasOnOffDepInfo(IDataDictionary dict) : base(dict.SafeGet(FSPNameStrings.CalcStatApdStat) as IBooleanParameter, dict)
    {
      m_curMeas = dict.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
      m_ccdfMeasOnOff = dict[FSPNameStrings.CCDFMeasOnOff] as IBooleanParameter;
      m_apdMeasOnOff = dict[FSPNameStrings.CalcStatApdStat] as IBooleanParameter;
      m_useIQhandler = dict.SafeGet<IBooleanParameter>(FSPNameStrings.UseIQHandler);
    }

    public override void FirstChange()
    {
      base.FirstChange();
      if (m_apdMeasOnOff.Value)
      {
        m_curMeas.Value = CurMeasEnum.APD;
        m_useIQhandler.Value = true;
        if (m_ccdfMeasOnOff.Value)
        {
          m_ccdfMeasOnOff.Value = false;
        }
      }
      else
      {
        if (!m_ccdfMeasOnOff.Value)
        {
          m_curMeas.Value = CurMeasEnum.SA;
          m_useIQhandler.Value = false;
        }
      }
    }
  }

  public class IQHandlerSwitchDepInfo : DataObjDepInfo
  {
    /// <summary>
    /// Lists the three handlers that write the IQ handler switch as superiors passed to the base.
    /// </summary>
    private static Type[] m_superiors = new Type[]
    {
      typeof(CurrentMeasurementDepInfo),
      typeof(CCDFMeasOnOffDepInfo),
      typeof(APDMeasOnOffDepInfo),
    };

    private IEnumParameter m_curMeas;
    private IBooleanParameter m_useIQhandler;
    private IBooleanParameterArray m_markerCountResolutionAuto;

    public IQHandlerSwitchDepInfo(IDataDictionary dict)
      : base(dict.SafeGet(FSPNameStrings.UseIQHandler) as IBooleanParameter, dict, m_superiors,FSPNameStrings.IQHandlerSwitchDepInfo)
    {
      m_curMeas = dict.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
      m_useIQhandler = dict.SafeGet<IBooleanParameter>(FSPNameStrings.UseIQHandler);
      // Read under the key MarkerCountState, and each element is cleared whenever the IQ handler
      // is on.
      m_markerCountResolutionAuto = dict.SafeGet<IBooleanParameterArray>("MarkerCountState");
    }

    public override void FirstChange()
    {
      base.FirstChange();
      // Turning the switch on selects WAVeform and turning it off selects SA. A direct change here
      // therefore replaces CCDF or APD with WAVeform or SA.
      if (m_useIQhandler.Value)
      {
        m_curMeas.Value = CurMeasEnum.WAVeform;
      }
      else
      {
        m_curMeas.Value = CurMeasEnum.SA;
      }

      AdjustMarkerCountState();
    }

    public override void Adjust()
    {
      base.Adjust();
      // Derives the switch from the measurement. CCDF, APD and WAVeform need it on, and every
      // other value, for example OBW, sets it off.
      CurMeasEnum curMeasEnum = (CurMeasEnum)m_curMeas.Value;
      switch (curMeasEnum)
      {
        case CurMeasEnum.CCDF:
        case CurMeasEnum.APD:
        case CurMeasEnum.WAVeform:
          m_useIQhandler.Value = true;
          break;
        default:
          m_useIQhandler.Value = false;
          break;
      }

      AdjustMarkerCountState();
    }

    /// <summary>
    /// Runs after both FirstChange and Adjust. When the IQ handler is off it returns early and
    /// leaves the MarkerCountState elements as they are.
    /// </summary>
    private void AdjustMarkerCountState()
    {
      if (!m_useIQhandler.Value)
        return;
      foreach (IBooleanParameter item in m_markerCountResolutionAuto)
      {
        item.Value = false;
      }
    }
  }
  /// <summary>
  /// Binds AcquisitionTime with an empty superiors array and adds no overrides.
  /// </summary>
  public class IQMeasMeasIntervalDepInfo : DataObjDepInfo
  {
    static private Type[] m_superiors = new Type[] { };
    public IQMeasMeasIntervalDepInfo(IDataDictionary dict)
      : base(dict.SafeGet(FSPNameStrings.AcquisitionTime) as ITimeParameter, dict, m_superiors)
    {
    }
  }

  public class MeasurementSingleContinousDepInfo : DataObjDepInfo
  {
    private IIntParameter m_initAvgNumber;
    private IIntParameter m_avgNumber;
    private IBooleanParameter m_contMode;
    private FSPMeasurement m_fspMeas;

    public MeasurementSingleContinousDepInfo(IDataDictionary dict, IMeasurement theMeas) 
      : base(dict.SafeGet("Continuous Mode") as IBooleanParameter, dict)
    {
      m_fspMeas = (FSPMeasurement)theMeas;
      m_initAvgNumber = _data.SafeGet<IIntParameter>(FSPNameStrings.InitiateAverageNumber);
      m_avgNumber = m_fspMeas.AverageNumber;
      m_contMode = _data.SafeGet<IBooleanParameter>("Continuous Mode");
    }

    public override void FirstChange()
    {
      base.FirstChange();
      // Each change of Continuous Mode restores the average number to the initiate average number,
      // whichever mode is selected.
      m_avgNumber.Value = m_initAvgNumber.Value;
    }
  }

  public class AverageCountDepInfo : DataObjDepInfo
  {
    static private Type[] m_superiors = new Type[]
    {
    };
    private IIntParameter avgCount;
    private IIntParameter avgNumber;
    private IIntParameter initAvgNumber;

    private FSPMeasurement m_fspMeas;

    /// <summary>
    /// The base is bound to the measurement's AverageCounter, and the cast throws if theMeas is not
    /// an FSPMeasurement.
    /// </summary>
    public AverageCountDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(((FSPMeasurement)theMeas).AverageCounter, dict, m_superiors)
    {
      m_fspMeas = (FSPMeasurement)theMeas;
      avgCount = m_fspMeas.AverageCounter;
      avgNumber = m_fspMeas.AverageNumber;
      initAvgNumber = _data.SafeGet<IIntParameter>(FSPNameStrings.InitiateAverageNumber);
    }
    public override void FirstChange()
    {
      base.FirstChange();
      // Both conditions must hold. For example, count 10 with number 10 and initial 1 sets the
      // number to 1 and the count to 1. If the number already equals the initial value, nothing is
      // reset.
      if (avgCount.Value >= avgNumber.Value && avgNumber.Value != initAvgNumber.Value)
      {
        avgNumber.Value = initAvgNumber.Value;
        avgCount.Value = 1;
      }
    }
  }


  public class CCDFAverageNumberDepInfo : DataObjDepInfo
  {
    static private Type[] m_superiors = 
    {
      typeof(CCDFMeasCyclesDepInfo),
      typeof(CCDFMeasOnOffDepInfo)
    };
    private IIntParameter m_averNum;
    private IDoubleParameter m_measCycles;
    private IEnumParameter m_curMeas;
    private IBooleanParameter m_avgState;
    
    public CCDFAverageNumberDepInfo(IDataDictionary dict) 
      : base(dict.SafeGet("Average Number") as IIntParameter, dict, m_superiors)
    {
      m_averNum = dict["Average Number"] as IIntParameter;
      m_measCycles = dict[CCDFMeasNameStrings.MeasCycles] as IDoubleParameter;
      m_curMeas = dict.SafeGet<IEnumParameter>(FSPNameStrings.CurrentMeasurement);
      m_avgState = dict["Average State"] as IBooleanParameter;
    }

    public override void FirstChange()
    {
      base.FirstChange();
      // CCDF and APD force averaging on. Other measurements leave the average state unchanged.
      if ((CurMeasEnum)m_curMeas.Value == CurMeasEnum.CCDF || (CurMeasEnum)m_curMeas.Value == CurMeasEnum.APD)
      {
        m_avgState.Value = true;
      }
    }

    public override void Adjust()
    {
      // For CCDF or APD the measurement cycles are rounded up, so 2.3 gives an average number of 3
      // and 3.0 stays 3. For other measurements the average number is left as is.
      if ((CurMeasEnum)m_curMeas.Value == CurMeasEnum.CCDF || (CurMeasEnum)m_curMeas.Value == CurMeasEnum.APD)
      {
        m_averNum.Value = (int)Math.Ceiling(m_measCycles.Value);
      }
    }
  }
}
