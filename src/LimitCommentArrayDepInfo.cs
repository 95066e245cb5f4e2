/*
 * Pushes a changed entry of the per-limit comment array into the comment list shown by the limit
 * UI. That list has six slots, one per limit. Each change rebuilds all six and assigns a new list,
 * so the other limits' text is kept.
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
    public class LimitCommentArrayDepInfo : ParameterArrayDepInfo
    {
        static private Type[] m_sups = new Type[0];
        private IListParameter mxaComment;
        private IStringParameterArray limitComment;
        private FSPMeasurement m_fspMeas;

        public LimitCommentArrayDepInfo(IDataDictionary dict, IMeasurement theMeas)
            : base(((FSPMeasurement)theMeas).LimitSF.LimitComment, dict, m_sups)
        {
            m_fspMeas = (FSPMeasurement)theMeas;
            mxaComment = m_fspMeas.LimitFunctionality.Comment;
            limitComment = m_fspMeas.LimitSF.LimitComment;
        }

        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);

            // For index 2, slots 0, 1, 3, 4 and 5 are copied from the current UI list and slot 2
            // takes the new comment. An index outside 0 to 5 replaces no slot, and the list is
            // written back as it was.
            string[] newLimitDescription = new string[6];

            // Write limit description from quickmeas to GUI
            // If the GUI resource is shared by multiple Limits, we need to adjust the text to keep consistency
            for (int i = 0; i < 6; i++)
            {
                if (i == indexThatChanged)
                {
                    newLimitDescription[i] = limitComment[indexThatChanged].Value;
                }
                else
                {
                    newLimitDescription[i] = (string)mxaComment.Value[i];
                }
            }

            mxaComment.Value = new ListValue(newLimitDescription);
        }
    }
}
