/*
 * Keeps FSP-specific analyzer parameters in step with the standard parameters they mirror, using
 * one dependency object per FSP parameter. Each constructor passes its FSP parameter from the data
 * dictionary to the base class as the external object. It also caches the related parameters it
 * reads or writes. FirstChange or ElementFirstChanged push a new FSP value outward, and Adjust
 * recomputes the FSP value from the other parameters. The m_sups arrays name the dependency types
 * each class is linked to. The ACP classes copy channel spacings and bandwidths into the
 * per-offset and per-carrier arrays, then ask the measurement to rebuild its ACP display lines
 * from those arrays.
 */
using System;
using System.Linq;
using Agilent.SA.Application;
using Agilent.SA.GPSA;
using Agilent.SA.Types;
using Agilent.SA.LogicalLicenseInterfaces;
using Common;
using Common.DR;
using Keysight.SA.Data;
using System.Windows.Forms;
using Agilent.SA.Graph;
using Agilent.SA.InstInterfaces;
using Agilent.SA;
using Agilent.SA.Graph.DrawEngine;



#region FSP files

namespace Agilent.SA.Measurements.FSP
{
    #region Acp dep files
    #region copy from Measurements/DataDependencies/AcpDepInfo.DCE
    /// <summary>
    /// Here the ACP channel spacing dependencies are specified.  When ACP
    /// Channel spacing is changed then all of the carrier spacings are
    /// changed to the same value.
    /// </summary>
    public class FSPAcpChannelSpacingDepInfo : DataObjDepInfo
    {
       /// <summary>
       /// Empty: the channel spacing dependency is linked to no other dependency type.
       /// </summary>
       private static Type[] m_sups = new Type[] { };

        private IFrequencyParameter m_acpChannelSpacing;
        private IFrequencyParameterArray m_carrierSpacingArrayBS;
        private FSPMeasurement m_fspMeas;

        public FSPAcpChannelSpacingDepInfo(IDataDictionary info, IMeasurement theMeas)
         : base((IFrequencyParameter)info[FSPNameStrings.FSPAcpChannelSpacing], info, m_sups)
        {
            // _externalObj is the channel spacing parameter handed to the base constructor, so the
            // cast cannot fail once base construction succeeded.
            m_acpChannelSpacing = (IFrequencyParameter)_externalObj;
            // Requires an IFrequencyParameterArray under this key, holding at least 12 elements; a
            // missing entry leaves the field null and FirstChange would fail on the first index.
            m_carrierSpacingArrayBS = info.SafeGet("AcpCarrierSpacingArray_BS") as IFrequencyParameterArray;
            m_fspMeas = (FSPMeasurement)theMeas;
        }

        public override void FirstChange()
        {
            // Every carrier slot, index 0 through 11, receives the single channel spacing value.
            for (int i = 0; i < 12; i++)
            {
                m_carrierSpacingArrayBS[i].Value = m_acpChannelSpacing.Value;
            }
            // Runs after the copy so the display lines are built from the updated carrier
            // spacings.
            m_fspMeas.SetDisplayLinesDataForACP();
        }
    }

    /// <summary>
    /// Here the ACP Adjacent channel spacing dependencies are specified.
    /// When the Adjacent channel spacing is changed then the first offset
    /// frequency is changed to the same value.
    /// </summary>
    public class FSPAcpAdjChannelSpacingDepInfo : DataObjDepInfo
    {
       private static Type[] m_sups = new Type[] { };

        private IFrequencyParameter m_acpAdjChannelSpacing;
        private IFrequencyParameterArray m_offsetFrequencyArrayBS;
        private FSPMeasurement m_fspMeas;

        public FSPAcpAdjChannelSpacingDepInfo(IDataDictionary info, IMeasurement theMeas)
         : base((IFrequencyParameter)info[FSPNameStrings.FSPAcpAdjChannelSpacing], info, m_sups)
        {
            m_acpAdjChannelSpacing = (IFrequencyParameter)_externalObj;
            // In this offset array, index 0 holds the adjacent channel, and indices 1 to 5 are
            // filled by FSPAcpAltChannelSpacingDepInfo from the alternate spacings.
            m_offsetFrequencyArrayBS = info.SafeGet("AcpOffsetFrequencyArray_BS") as IFrequencyParameterArray;
            m_fspMeas = (FSPMeasurement)theMeas;
        }

        public override void FirstChange()
        {
            // Only offset index 0 changes; alternate offsets 1 to 5 keep their values.
            m_offsetFrequencyArrayBS[0].Value = m_acpAdjChannelSpacing.Value;
            m_fspMeas.SetDisplayLinesDataForACP();
        }
    }

    /// <summary>
    /// Here the ACP Alternate channel spacing dependencies are specified.
    /// When an Alternate channel spacing is changed then the following
    /// Alternate channel spacings and the offset frequencies are changed too.
    /// </summary>
    public class FSPAcpAltChannelSpacingDepInfo : ParameterArrayDepInfo
    {
       /// <summary>
       /// Linked to the adjacent spacing dependency because Adjust derives every alternate spacing
       /// from the adjacent spacing value.
       /// </summary>
       private static Type[] m_sups = new Type[] { typeof(FSPAcpAdjChannelSpacingDepInfo) };

        private IFrequencyParameterArray m_acpAltChannelSpacing;
        private IFrequencyParameter m_acpAdjChannelSpacing;
        private IFrequencyParameterArray m_offsetFrequencyArrayBS;
        private FSPMeasurement m_fspMeas;

        public FSPAcpAltChannelSpacingDepInfo(IDataDictionary info, IMeasurement theMeas)
         : base((IFrequencyParameterArray)info[FSPNameStrings.FSPAcpAltChannelSpacing], info, m_sups)
        {
            m_acpAltChannelSpacing = (IFrequencyParameterArray)_externalObj;
            // Read with a direct cast rather than SafeGet, so this dictionary entry must exist and
            // be a frequency parameter.
            m_acpAdjChannelSpacing = (IFrequencyParameter)info[FSPNameStrings.FSPAcpAdjChannelSpacing];
            m_offsetFrequencyArrayBS = info.SafeGet("AcpOffsetFrequencyArray_BS") as IFrequencyParameterArray;
            m_fspMeas = (FSPMeasurement)theMeas;
        }

        /// <summary>
        /// Keeps the changed element and every element before it, and rescales only the elements
        /// after it.
        /// </summary>
        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);
            for (int i = indexThatChanged + 1; i < 5; i++)
            {
                // Treats element i as (i + 2) times a base spacing: it recovers the base from the
                // changed element and scales it up. Example: element 1 set to 9 MHz gives base 9 /
                // 3 = 3 MHz, so elements 2, 3 and 4 become 12, 15 and 18 MHz.
                m_acpAltChannelSpacing[i].Value = m_acpAltChannelSpacing[indexThatChanged].Value / (indexThatChanged + 2) * (2 + i);
            }
            // Offsets 1 to 5 mirror alternates 0 to 4, shifted by one because offset 0 belongs to
            // the adjacent channel.
            m_offsetFrequencyArrayBS[1].Value = m_acpAltChannelSpacing[0].Value;
            m_offsetFrequencyArrayBS[2].Value = m_acpAltChannelSpacing[1].Value;
            m_offsetFrequencyArrayBS[3].Value = m_acpAltChannelSpacing[2].Value;
            m_offsetFrequencyArrayBS[4].Value = m_acpAltChannelSpacing[3].Value;
            m_offsetFrequencyArrayBS[5].Value = m_acpAltChannelSpacing[4].Value;
            m_fspMeas.SetDisplayLinesDataForACP();
        }

        /// <summary>
        /// Discards any user-set alternate values and rebuilds all five from the adjacent spacing.
        /// </summary>
        public override void Adjust()
        {
            base.Adjust();
            for (int i = 0; i < 5; i++)
            {
                // Example: adjacent spacing 1 MHz gives alternates 2, 3, 4, 5 and 6 MHz, the same
                // (i + 2) rule that ElementFirstChanged uses.
                m_acpAltChannelSpacing[i].Value = (2 + i)*m_acpAdjChannelSpacing.Value;
            }
            m_offsetFrequencyArrayBS[1].Value = m_acpAltChannelSpacing[0].Value;
            m_offsetFrequencyArrayBS[2].Value = m_acpAltChannelSpacing[1].Value;
            m_offsetFrequencyArrayBS[3].Value = m_acpAltChannelSpacing[2].Value;
            m_offsetFrequencyArrayBS[4].Value = m_acpAltChannelSpacing[3].Value;
            m_offsetFrequencyArrayBS[5].Value = m_acpAltChannelSpacing[4].Value;
            m_fspMeas.SetDisplayLinesDataForACP();
        }
    }

    /// <summary>
    /// Here the ACP Channel Bandwidth dependencies are specified.  When
    /// ACP Channel Bandwidth is changed then all of the carrier measure
    /// noise bandwiths are changed to the same value.
    /// </summary>
    public class FSPAcpChannelBandwidthDepInfo : DataObjDepInfo
    {
       private static Type[] m_sups = new Type[] { };

        private IFrequencyParameter m_acpChannelBandwidth;
        private IFrequencyParameterArray m_carrierMeasurementNoiseBwArrayBS;
        private FSPMeasurement m_fspMeas;

        public FSPAcpChannelBandwidthDepInfo(IDataDictionary info, IMeasurement theMeas)
         : base((IFrequencyParameter)info[FSPNameStrings.FSPAcpChannelBandwidth], info, m_sups)
        {
            m_acpChannelBandwidth = (IFrequencyParameter)_externalObj;
            // The carrier noise bandwidth array must exist and hold at least 12 elements for the
            // loop in FirstChange.
            m_carrierMeasurementNoiseBwArrayBS = info.SafeGet("AcpCarrierMeasurementNoiseBandwidthArray_BS") as IFrequencyParameterArray;
            m_fspMeas = (FSPMeasurement)theMeas;
        }

        public override void FirstChange()
        {
            // All 12 carrier noise bandwidths receive the one channel bandwidth value.
            for (int i = 0; i < 12; i++)
            {
                m_carrierMeasurementNoiseBwArrayBS[i].Value = m_acpChannelBandwidth.Value;
            }
            m_fspMeas.SetDisplayLinesDataForACP();
        }
    }

    /// <summary>
    /// Here the ACP Adjacent Channel Bandwidth dependencies are specified.  When
    /// ACP Adjacent Channel Bandwidth is changed then the first offset integration
    /// bandwidth is changed to the same value.
    /// </summary>
    public class FSPAcpAdjChannelBandwidthDepInfo : DataObjDepInfo
    {
       private static Type[] m_sups = new Type[] { };

        private IFrequencyParameter m_acpAdjChannelBandwidth;
        private IFrequencyParameterArray m_offsetIntegrationBandWidthArrayBS;
        private FSPMeasurement m_fspMeas;

        public FSPAcpAdjChannelBandwidthDepInfo(IDataDictionary info, IMeasurement theMeas)
         : base((IFrequencyParameter)info[FSPNameStrings.FSPAcpAdjChannelBandwidth], info, m_sups)
        {
            m_acpAdjChannelBandwidth = (IFrequencyParameter)_externalObj;
            // Index 0 of the integration bandwidth array is the adjacent channel; indices 1 to 5
            // are filled by FSPAcpAltChannelBandwidthDepInfo.
            m_offsetIntegrationBandWidthArrayBS = info.SafeGet("AcpOffsetIntegrationBandwidthArray_BS") as IFrequencyParameterArray;
            m_fspMeas = (FSPMeasurement)theMeas;
        }

        public override void FirstChange()
        {
            // Only integration bandwidth index 0 changes; the alternate entries are left alone.
            m_offsetIntegrationBandWidthArrayBS[0].Value = m_acpAdjChannelBandwidth.Value;
            m_fspMeas.SetDisplayLinesDataForACP();
        }
    }

    /// <summary>
    /// Here the ACP Alternate Channel Bandwidth dependencies are specified.  When
    /// an ACP Alternate Channel Bandwidth is changed then the following Alternate
    /// Channel Bandwidths and the offset integration bandwidths are changed too.
    /// </summary>
    public class FSPAcpAltChannelBandwidthDepInfo : ParameterArrayDepInfo
    {
       /// <summary>
       /// Linked to the adjacent bandwidth dependency, whose value Adjust copies into every
       /// alternate bandwidth.
       /// </summary>
       private static Type[] m_sups = new Type[] { typeof(FSPAcpAdjChannelBandwidthDepInfo) };

        private IFrequencyParameterArray m_acpAltChannelBandwidth;
        private IFrequencyParameter m_acpAdjChannelBandwidth;
        private IFrequencyParameterArray m_offsetIntegrationBandWidthArrayBS;
        private FSPMeasurement m_fspMeas;

        public FSPAcpAltChannelBandwidthDepInfo(IDataDictionary info, IMeasurement theMeas)
         : base((IFrequencyParameterArray)info[FSPNameStrings.FSPAcpAltChannelBandwidth], info, m_sups)
        {
            m_acpAltChannelBandwidth = (IFrequencyParameterArray)_externalObj;
            m_acpAdjChannelBandwidth = (IFrequencyParameter)info[FSPNameStrings.FSPAcpAdjChannelBandwidth];
            m_offsetIntegrationBandWidthArrayBS = info.SafeGet("AcpOffsetIntegrationBandwidthArray_BS") as IFrequencyParameterArray;
            m_fspMeas = (FSPMeasurement)theMeas;
        }

        /// <summary>
        /// Earlier elements keep their values; only elements after the changed one are rewritten.
        /// </summary>
        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);
            for (int i = indexThatChanged + 1; i < 5; i++)
            {
                // Bandwidths are copied unscaled, unlike the spacing rule. Example: element 2 set
                // to 100 kHz makes elements 3 and 4 also 100 kHz.
                m_acpAltChannelBandwidth[i].Value = m_acpAltChannelBandwidth[indexThatChanged].Value;
            }
            // Integration bandwidths 1 to 5 mirror alternates 0 to 4, offset by one because entry
            // 0 belongs to the adjacent channel.
            m_offsetIntegrationBandWidthArrayBS[1].Value = m_acpAltChannelBandwidth[0].Value;
            m_offsetIntegrationBandWidthArrayBS[2].Value = m_acpAltChannelBandwidth[1].Value;
            m_offsetIntegrationBandWidthArrayBS[3].Value = m_acpAltChannelBandwidth[2].Value;
            m_offsetIntegrationBandWidthArrayBS[4].Value = m_acpAltChannelBandwidth[3].Value;
            m_offsetIntegrationBandWidthArrayBS[5].Value = m_acpAltChannelBandwidth[4].Value;
            m_fspMeas.SetDisplayLinesDataForACP();
        }

        public override void Adjust()
        {
            base.Adjust();
            // All five alternate bandwidths become equal to the adjacent bandwidth, replacing any
            // user-set values.
            for (int i = 0; i < 5; i++)
            {
                m_acpAltChannelBandwidth[i].Value = m_acpAdjChannelBandwidth.Value;
            }
            m_offsetIntegrationBandWidthArrayBS[1].Value = m_acpAltChannelBandwidth[0].Value;
            m_offsetIntegrationBandWidthArrayBS[2].Value = m_acpAltChannelBandwidth[1].Value;
            m_offsetIntegrationBandWidthArrayBS[3].Value = m_acpAltChannelBandwidth[2].Value;
            m_offsetIntegrationBandWidthArrayBS[4].Value = m_acpAltChannelBandwidth[3].Value;
            m_offsetIntegrationBandWidthArrayBS[5].Value = m_acpAltChannelBandwidth[4].Value;
            m_fspMeas.SetDisplayLinesDataForACP();
        }
    }
    #endregion
    #endregion



    #region Rbw dep files
    #region copy from Measurements/DataDependencies/SpanRbwRatio_DepInfo.DCE
    /// <summary>
    /// rbw span ratio
    /// </summary>
    public class FSPRbwSpanRatioDepInfo : DataObjDepInfo
    {
       /// <summary>
       /// Linked to the standard span-to-RBW ratio dependency, which owns the ratio this class
       /// inverts.
       /// </summary>
       private static Type[] m_sups = new Type[] { typeof(Agilent.SA.Measurements.SpanRbwRatioDepInfo) };

        private IDoubleParameter m_rbwSpanRatio;
        private IDoubleParameter m_spanRbwRatio;

        /// <summary>
        /// The span/RBW ratio parameter is passed in by the caller rather than looked up in the
        /// dictionary.
        /// </summary>
        public FSPRbwSpanRatioDepInfo(IDataDictionary info, IDoubleParameter spanRbwRatio)
         : base((IDoubleParameter)info[FSPNameStrings.FSPRbwSpanRatio], info, m_sups)
        {
            m_rbwSpanRatio = (IDoubleParameter)_externalObj;
            m_spanRbwRatio = spanRbwRatio;
        }

        public override void FirstChange()
        {
            // The two ratios are reciprocals. An RBW/span ratio of 0.01 sets the span/RBW ratio to
            // 100.
            m_spanRbwRatio.Value = 1 / m_rbwSpanRatio.Value;
        }

        public override void Adjust()
        {
            // Inverse direction: a span/RBW ratio of 50 gives an RBW/span ratio of 0.02.
            m_rbwSpanRatio.Value = 1 / m_spanRbwRatio.Value;
        }
    }
    #endregion


    #region copy from Measurements/DataDependencies/SpanRbwRatio_DepInfo.DCE
    /// <summary>
    /// Rbw Type dep files
    /// </summary>
    public class FSPRbwTypeDepInfo : DataObjDepInfo
    {
       /// <summary>
       /// Linked to the standard RBW dependency; the FFT branches below read the current RBW value.
       /// </summary>
       private static Type[] m_sups = new Type[] { typeof(Agilent.SA.Measurements.RbwDepInfo) };

        private IEnumParameter m_rsRBWType;
        private IEnumParameter m_maxRbwFiltBw;
        private IEnumParameter m_bandTypeFftAuto;
        private SweepTypeUIEnumParam m_sweepTypeUI;
        private IFrequencyParameter m_rbw;
        private IEnumParameter m_emcStd;
        private IEnumParameter m_rsSimulaionType;

        public FSPRbwTypeDepInfo(IDataDictionary info)
         : base((IEnumParameter)info[FSPNameStrings.FSPRbwType], info, m_sups)
        {
            m_rsRBWType = (IEnumParameter)_externalObj;
            m_maxRbwFiltBw = info.SafeGet("Resolution Bandwidth Filter Bandwidth") as IEnumParameter;
            // The 'as' cast yields null if the entry is missing or of another type, and every
            // branch below dereferences this field.
            m_sweepTypeUI = info.SafeGet("SweepTypeUI") as SweepTypeUIEnumParam;
            m_bandTypeFftAuto = info.SafeGet("BandTypeFftAuto") as IEnumParameter;
            m_rbw = _data.SafeGet<IFrequencyParameter>("Resolution Band Width");
            m_emcStd = info.SafeGet<IEnumParameter>(Agilent.SA.Names.EmcStandard);
            m_rsSimulaionType = info.SafeGet<IEnumParameter>("Current RSRLC Mode");
        }
        /// <summary>
        /// if RS RBW Type changed...
        /// </summary>
        public override void FirstChange()
        {
            // In every branch, a parameter is written only when its value differs from the target,
            // so no set is issued for an unchanged value.
            switch ((RSRbwType)m_rsRBWType.Value)
            {
                case RSRbwType.FFT:
                    // Sweep type is chosen here only when FFT band auto is Off; with it On, the
                    // sweep type is left as it is.
                    if ((OnOff)m_bandTypeFftAuto.Value == OnOff.Off)
                    {
                        // The 30 kHz limit is inclusive. Example: RBW 10 kHz or exactly 30 kHz
                        // selects the FFT sweep, and RBW 100 kHz selects the Accuracy sweep.
                        if (m_rbw.Value <= 30e3)
                        {
                            if (m_sweepTypeUI.Value != SweepTypeUI.Fft)
                            {
                                m_sweepTypeUI.Value = SweepTypeUI.Fft;
                            }
                        }
                        else
                        {
                            if (m_sweepTypeUI.Value != SweepTypeUI.Accuracy)
                            {
                                m_sweepTypeUI.Value = SweepTypeUI.Accuracy;
                            }
                        }
                    }
                    if ((RbwFilterBw)m_maxRbwFiltBw.Value != RbwFilterBw.Auto)
                    {
                        m_maxRbwFiltBw.Value = RbwFilterBw.Auto;
                    }
                    break;
                // NORMal and any RBW type not listed elsewhere share this branch: Accuracy sweep
                // and filter bandwidth Auto.
                case RSRbwType.NORMal:
                default:
                    if (m_sweepTypeUI.Value != SweepTypeUI.Accuracy)
                    {
                        m_sweepTypeUI.Value = SweepTypeUI.Accuracy;
                    }
                    if ((RbwFilterBw)m_maxRbwFiltBw.Value != RbwFilterBw.Auto)
                    {
                        m_maxRbwFiltBw.Value = RbwFilterBw.Auto;
                    }
                    break;
                // The noise type forces the Accuracy sweep and fixes the filter bandwidth at the
                // BW_1000kHz setting instead of Auto.
                case RSRbwType.NOISe:
                    if (m_sweepTypeUI.Value != SweepTypeUI.Accuracy)
                    {
                        m_sweepTypeUI.Value = SweepTypeUI.Accuracy;
                    }
                    if ((RbwFilterBw)m_maxRbwFiltBw.Value != RbwFilterBw.BW_1000kHz)
                    {
                        m_maxRbwFiltBw.Value = RbwFilterBw.BW_1000kHz;
                    }
                    break;
                case RSRbwType.PULSe:
                    if (m_sweepTypeUI.Value != SweepTypeUI.Accuracy)
                    {
                        m_sweepTypeUI.Value = SweepTypeUI.Accuracy;
                    }
                    if ((RbwFilterBw)m_maxRbwFiltBw.Value != RbwFilterBw.BW_5000kHz)
                    {
                        m_maxRbwFiltBw.Value = RbwFilterBw.BW_5000kHz;
                    }
                    // The EMC standard is touched only for pulse type in POWer mode; other modes
                    // leave it unchanged.
                    if ((FSPRLCType)m_rsSimulaionType.Value == FSPRLCType.POWer)
                    {
                        // The RBW window 10 kHz to 100 kHz, both ends inclusive, selects
                        // CISPR16_Auto. Example: 120 kHz or 9 kHz gives CISPR16, and 50 kHz gives
                        // CISPR16_Auto.
                        if (m_rbw.Value > 100e3 || m_rbw.Value < 10e3)
                        {
                            m_emcStd.Value = EmcStandard.CISPR16;
                        }
                        else
                        {
                            m_emcStd.Value = EmcStandard.CISPR16_Auto;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// if RS RBW Type Adjust...
        /// </summary>
        public override void Adjust()
        {
            // Adjust repeats only the FFT rule. For the other RBW types nothing is changed, so a
            // new RBW re-evaluates only the FFT sweep choice.
            RSRbwType enumVal = (RSRbwType)m_rsRBWType.Value;
            switch (enumVal)
            {
                case RSRbwType.FFT:
                    if ((OnOff)m_bandTypeFftAuto.Value == OnOff.Off)
                    {
                        if (m_rbw.Value <= 30e3)
                        {
                            if (m_sweepTypeUI.Value != SweepTypeUI.Fft)
                            {
                                m_sweepTypeUI.Value = SweepTypeUI.Fft;
                            }
                        }
                        else
                        {
                            if (m_sweepTypeUI.Value != SweepTypeUI.Accuracy)
                            {
                                m_sweepTypeUI.Value = SweepTypeUI.Accuracy;
                            }
                        }
                    }
                    if ((RbwFilterBw)m_maxRbwFiltBw.Value != RbwFilterBw.Auto)
                    {
                        m_maxRbwFiltBw.Value = RbwFilterBw.Auto;
                    }
                    break;
            }
        }
    }
    #endregion
    #endregion



    #region copy from Measurements/DataDependencies/AverageNumber_DepInfo.DCE
    /// <summary>
    /// Dependency info for the average number.
    /// </summary>
    public class AverageNumberDepInfo : DataObjDepInfo
    {
        /// <summary>
        /// Wraps the Average Number parameter with no linked types, so other dependencies such as
        /// FSPAverageCountDepInfo can name this type in their m_sups lists.
        /// </summary>
        public AverageNumberDepInfo(IDataDictionary dict)
            : base(dict.SafeGet("Average Number") as IIntParameter, dict)
        {
        }
    }
    #endregion



    #region copy from Measurements/DataDependencies/FSPDataObjDepInfo.cs
    /// <summary>
    /// Keeps the FSP average count and the average number in step.
    /// </summary>
    public class FSPAverageCountDepInfo : DataObjDepInfo
    {
       /// <summary>
       /// Linked to the average number dependency, which Adjust reads back into the FSP count.
       /// </summary>
       private static Type[] m_sups = new Type[] { typeof(AverageNumberDepInfo) };

        private IIntParameter m_fspAverageCount;
        private IIntParameter m_averageNumber;
        private FSPMeasurement m_fspMeas;
        private IIntParameter initAvgNumber;


        public FSPAverageCountDepInfo(IDataDictionary info, IMeasurement imeas)
         : base((IIntParameter)info[FSPNameStrings.FSPAverageCount], info, m_sups)
        {
            m_fspMeas = (FSPMeasurement)imeas;
            m_fspAverageCount = (IIntParameter)_externalObj;
            // The average number parameter is taken from the measurement object rather than looked
            // up in the dictionary.
            m_averageNumber = m_fspMeas.AverageNumber;
            // The initiate average number is kept equal to the average number whenever FirstChange
            // runs.
            initAvgNumber = _data.SafeGet<IIntParameter>(FSPNameStrings.InitiateAverageNumber);
        }

        public override void FirstChange()
        {
            base.FirstChange();
            // A count of 0 maps to 1 for both targets, and any other count is copied unchanged.
            // Example: count 0 gives average number 1, and count 16 gives 16 for both.
            if (m_fspAverageCount.Value == 0)
            {
                if (m_averageNumber.Value != 1)
                {
                    m_averageNumber.Value = 1;
                }
                if (initAvgNumber.Value != 1)
                {
                    initAvgNumber.Value = 1;
                }
            }
            else
            {
                if (m_averageNumber.Value != m_fspAverageCount.Value)
                {
                    m_averageNumber.Value = m_fspAverageCount.Value;
                }
                if (initAvgNumber.Value != m_fspAverageCount.Value)
                {
                    initAvgNumber.Value = m_fspAverageCount.Value;
                }

            }
        }

        public override void Adjust()
        {
            base.Adjust();
            // Copies the average number back into the count. When a count of 0 had set the average
            // number to 1, Adjust running afterwards turns the count into 1.
            if (m_fspAverageCount.Value != m_averageNumber.Value)
            {
                m_fspAverageCount.Value = m_averageNumber.Value;
            }
        }
    }

    /// <summary>
    /// Remembers the previous average type.
    /// </summary>
    public class FSPAverageTypePreviousDepInfo : DataObjDepInfo
    {
       /// <summary>
       /// Linked to the standard average type dependency, whose current value Adjust inspects.
       /// </summary>
       private static Type[] m_sups = new Type[] { typeof(Agilent.SA.GPSA.Deps.AverageTypeDepInfo) };

        private IEnumParameter m_averageTypePrevious;
        private IEnumParameter m_averageType;

        public FSPAverageTypePreviousDepInfo(IDataDictionary info)
         : base((IEnumParameter)info[FSPNameStrings.FSPAverageTypePrevious], info, m_sups)
        {
            m_averageTypePrevious = (IEnumParameter)_externalObj;
            m_averageType = info.SafeGet("Average Type") as IEnumParameter;
        }

        /// <summary>
        /// Only None and RmsAveraging are recorded. Any other average type leaves the previous
        /// value as it was, so this field holds the last of these two types seen.
        /// </summary>
        public override void Adjust()
        {
            switch ((AverageType)m_averageType.Value)
            {
                case AverageType.None:
                    {
                        m_averageTypePrevious.Value = AverageType.None;
                        break;
                    }
                case AverageType.RmsAveraging:
                    {
                        m_averageTypePrevious.Value = AverageType.RmsAveraging;
                        break;
                    }
                default:
                    break;
            }
        }
    }
    #endregion


    #region copy from Measurements/DataDependencies/FSPDataObjDepInfo.cs
    /// <summary>
    /// Remembers the most recent nonzero span, linked to the standard span dependency.
    /// </summary>
    public class FSPSpanPreviousDepInfo : DataObjDepInfo
    {
       private static Type[] m_sups = new Type[] { typeof(Agilent.SA.Measurements.SpanDepInfo) };

        private IFrequencyParameter m_spanPrevious;
        private IFrequencyParameter m_span;

        public FSPSpanPreviousDepInfo(IDataDictionary info)
         : base((IFrequencyParameter)info[FSPNameStrings.FSPSpanPrevious], info, m_sups)
        {
            m_spanPrevious = (IFrequencyParameter)_externalObj;
            m_span = info.SafeGet("Span") as IFrequencyParameter;
        }


        public override void Adjust()
        {
            // A span of 0 is never stored. Example: span 10 MHz then 0 leaves the previous span at
            // 10 MHz.
            if (m_span.Value != 0)
            {
                m_spanPrevious.Value = m_span.Value;
            }
        }
    }
    #endregion



}

#endregion
