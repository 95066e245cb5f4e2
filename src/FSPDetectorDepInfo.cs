/*
 * Translates between the FSP detector choice, held in its own per-trace array, and the shared
 * detector array. When one FSP element changes, ElementFirstChanged writes the matching shared
 * detector for that trace, turns that trace's detector auto flag off, and sets the single average
 * type. RmsAverage sets that type to Rms, and every other mapped choice sets it to the value saved
 * in the previous-average-type parameter. Adjust runs the other way, rebuilding every FSP element
 * from the shared detector. The shared array, auto flags and both average-type parameters are
 * looked up by key once in the constructor.
 */
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.SA.Data;
using System;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPDetectorDepInfo : global::Common.DR.ParameterArrayDepInfo
    {
        private IEnumParameterArray m_fspDetector;
        private IEnumParameterArray m_detector;
        private IBooleanParameterArray m_detectorAuto;
        private IEnumParameter m_averType;
        private IEnumParameter m_averageTypePrevious;

        private static Type[] m_sups = new Type[1] { typeof(Measurements.DetectorDepInfo) };
        public FSPDetectorDepInfo(IDataDictionary info)
          : base((IParameterArray)info[FSPNameStrings.FSPDetector] as IEnumParameterArray, info, m_sups)
        {
            m_fspDetector = _externalObj as IEnumParameterArray;
            m_detector = info["Detector"] as IEnumParameterArray;
            m_detectorAuto = info.SafeGet("Detector Auto") as IBooleanParameterArray;
            m_averType = info["Average Type"] as IEnumParameter;
            m_averageTypePrevious = info[FSPNameStrings.FSPAverageTypePrevious] as IEnumParameter;
            ConnectDataTouchedEvent();
        }

        /// <summary>
        /// Only the element at indexThatChanged is touched in the arrays, but the average type is
        /// one value, so a change on any trace rewrites it for all of them.
        /// </summary>
        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);
            // FSP values without a case below change nothing.
            switch ((DetectorEnum)m_fspDetector[indexThatChanged].Value)
            {
                case DetectorEnum.AutoPeak:
                    m_detector[indexThatChanged].Value = global::Agilent.SA.Types.Detector.AutoPeak;
                    m_detectorAuto[indexThatChanged].Value = false;
                    // Non-RMS choices copy the saved previous average type back, replacing the Rms
                    // that an RmsAverage choice writes.
                    m_averType.Value = m_averageTypePrevious.Value;
                    break;
                case DetectorEnum.Pit:
                    m_detector[indexThatChanged].Value = global::Agilent.SA.Types.Detector.Pit;
                    m_detectorAuto[indexThatChanged].Value = false;
                    m_averType.Value = m_averageTypePrevious.Value;
                    break;
                case DetectorEnum.PositivePeak:
                    m_detector[indexThatChanged].Value = global::Agilent.SA.Types.Detector.Positive;
                    m_detectorAuto[indexThatChanged].Value = false;
                    m_averType.Value = m_averageTypePrevious.Value;
                    break;
                case DetectorEnum.Sample:
                    m_detector[indexThatChanged].Value = global::Agilent.SA.Types.Detector.Sample;
                    m_detectorAuto[indexThatChanged].Value = false;
                    m_averType.Value = m_averageTypePrevious.Value;
                    break;
                case DetectorEnum.RmsAverage:
                    // RmsAverage and Average both write Detector.V, so here the two differ only in
                    // the average type that goes with them.
                    m_detector[indexThatChanged].Value = global::Agilent.SA.Types.Detector.V;
                    m_detectorAuto[indexThatChanged].Value = false;
                    // Only this case forces Rms, and the previous-average-type parameter is read,
                    // never written, so it keeps its value.
                    m_averType.Value = AverageType.Rms;
                    break;
                case DetectorEnum.Average:
                    m_detector[indexThatChanged].Value = global::Agilent.SA.Types.Detector.V;
                    m_detectorAuto[indexThatChanged].Value = false;
                    m_averType.Value = m_averageTypePrevious.Value;
                    break;
                case DetectorEnum.QuasiPeak:
                    m_detector[indexThatChanged].Value = global::Agilent.SA.Types.Detector.Quasi;
                    m_detectorAuto[indexThatChanged].Value = false;
                    m_averType.Value = m_averageTypePrevious.Value;
                    break;
            }
        }

        public override void Adjust()
        {
            base.Adjust();
            // The bound is the shared detector array's size, and the FSP array is written at the
            // same indices.
            for (int index = 0; index < m_detector.Size; ++index)
            {
                switch ((global::Agilent.SA.Types.Detector)m_detector[index].Value)
                {
                    // Unknown and NoForceUpdate detector values are skipped, so the FSP element
                    // keeps its last choice.
                    case global::Agilent.SA.Types.Detector.DetectorUnknown:
                    case global::Agilent.SA.Types.Detector.DetectorIdle_NoForceUpdate:
                    case global::Agilent.SA.Types.Detector.Auto_NoForceUpdate:
                    case global::Agilent.SA.Types.Detector.Positive_NoForceUpdate:
                    case global::Agilent.SA.Types.Detector.V_NoForceUpdate:
                        continue;
                    case global::Agilent.SA.Types.Detector.AutoPeak:
                        m_fspDetector[index].Value = DetectorEnum.AutoPeak;
                        continue;
                    case global::Agilent.SA.Types.Detector.Pit:
                        m_fspDetector[index].Value = DetectorEnum.Pit;
                        continue;
                    case global::Agilent.SA.Types.Detector.Positive:
                        m_fspDetector[index].Value = DetectorEnum.PositivePeak;
                        continue;
                    case global::Agilent.SA.Types.Detector.Sample:
                        m_fspDetector[index].Value = DetectorEnum.Sample;
                        continue;
                    case global::Agilent.SA.Types.Detector.Rms:
                        m_fspDetector[index].Value = DetectorEnum.RmsAverage;
                        continue;
                    // Detector.V reads back as Average, and only Detector.Rms reads back as
                    // RmsAverage. After an RmsAverage choice writes V, an Adjust pass therefore
                    // reports Average.
                    case global::Agilent.SA.Types.Detector.V:
                        m_fspDetector[index].Value = DetectorEnum.Average;
                        continue;
                    case global::Agilent.SA.Types.Detector.Quasi:
                        m_fspDetector[index].Value = DetectorEnum.QuasiPeak;
                        continue;
                    // Detector values with no FSP equivalent also leave the FSP element unchanged.
                    default:
                        continue;
                }
            }
        }
    }
}
