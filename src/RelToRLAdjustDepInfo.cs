/*
 * Rebases one limit line's points when its relative-to-reference-level flag changes, so the line
 * keeps its position on screen. The limit type at that index picks the upper or the lower point
 * list. That list's element type is switched to the relative or absolute amplitude parameter for
 * the same index, and every point is shifted by the reference level. The one changed index
 * addresses the flag, type, list and element arrays alike.
 */
using System;
using Agilent.SA.InstInterfaces;
using Agilent.SA.GPSA;
using Agilent.SA.Types;
using Agilent.SA.Application;
using Common.DR;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    public class RelToRLAdjustDepInfo : ParameterArrayDepInfo
    {
        static private Type[] m_sups = new Type[0];
        private FSPMeasurement m_fspMeas;
        private IBooleanParameterArray m_relToRL;
        private IEnumParameterArray m_limitType;
        private IListParameterArray m_upper;
        private IListParameterArray m_lower;
        private IAmplitudeParameter m_rl;

        public RelToRLAdjustDepInfo(IDataDictionary dict, IMeasurement theMeas)
            : base(dict.SafeGet<IBooleanParameterArray>("LimitRelToRL"), dict, m_sups)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            m_relToRL = (IBooleanParameterArray)_externalObj;
            m_limitType = dict.SafeGet<IEnumParameterArray>("LimitType");
            m_upper = dict.SafeGet<IListParameterArray>("LimitUpper");
            m_lower = dict.SafeGet<IListParameterArray>("LimitLower");
            m_rl = dict.SafeGet<IAmplitudeParameter>("YRefValue");
        }

        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);

            IListParameter limit;
            // Any type other than UPPer, including unexpected values, selects the lower list.
            if ((LimitUpperLower)m_limitType[indexThatChanged].Value == LimitUpperLower.UPPer)
            {
                limit = m_upper[indexThatChanged];
            }
            else
            {
                limit = m_lower[indexThatChanged];
            }

            // The points are copied out as doubles before the element type changes, and the
            // shifted copy is later written back as a new list. An empty list is written back
            // empty.
            double[] doubles = (double[])limit.Value.ToArray();
            bool state = m_relToRL[indexThatChanged].Value;
            if (state == true)
            {
                IRelativeAmplitudeParameterArray theArray = _data.SafeGet<IRelativeAmplitudeParameterArray>("LimitRelAmpls");
                // When the flag is on, the points use the relative element type; the other branch
                // uses the absolute array.
                limit.ElementType = theArray[indexThatChanged];
            }
            else
            {
                IAmplitudeParameterArray theArray = _data.SafeGet<IAmplitudeParameterArray>("LimitAbsAmpls");
                limit.ElementType = theArray[indexThatChanged];
            }
            
            double rlSign;
            // On subtracts the reference level and off adds it, so the line stays in place. With a
            // reference level of -20 and a point of 5, on gives 25 and off gives -15.
            if (state == true)
            {
                rlSign = -1 * m_rl.Value;
            }
            else
            {
                rlSign = 1 * m_rl.Value;
            }

            for (int j = 0; j < doubles.Length; ++j)
            {
                doubles[j] += rlSign;
            }
            limit.Value = new SAListValue<double>(doubles);
        }
    }
}
