/*
 * Backs remote command handlers for an FSP-style measurement: per-mode identification strings, the
 * emulated instrument type, trace averaging, and a named transducer set layered over the
 * amplitude-correction (Ampcor) slots held in the data dictionary. Transducers live in
 * ListTransducerNames as name/slot pairs. TransducerUsedState marks which slots are taken,
 * CurrentTransducer is a position in that list (not a slot number), and TransducerState records
 * whether correction should be on. A transducer must first be selected with TranSelUIAction; until
 * then, the comment, data, scale-query and state handlers return early or return defaults.
 * StoreOldCsetSetNew and RestoreOldCset must be called as a pair, because they share a FIFO queue
 * of saved values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Agilent.SA.GPSA;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Physics;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Agilent.SA.FSP;
using Agilent.SA.Dsp;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Agilent.SA.Utils;

namespace Agilent.SA.Measurements.FSP
{
    public partial class FSPMeasurement : GPSAMeasurement
    {
        /// <summary>
        /// Stores the identification string for whichever emulated instrument type is current, so
        /// each type keeps its own string; any value outside the five known types writes the FSP
        /// string.
        /// </summary>
        private void IdnStringCommand(string val)
        {
            switch ((FSPRLCType)((FSPApplication)ParentApplication).ModeSF.CurrentRSRLCMode.Value)
            {
                case FSPRLCType.FSP:
                    ((FSPApplication)ParentApplication).ModeSF.RSRLCFSPString.Value = val;
                    break;
                case FSPRLCType.FSE:
                    ((FSPApplication)ParentApplication).ModeSF.RSRLCFSEString.Value = val;
                    break;
                case FSPRLCType.FSU:
                    ((FSPApplication)ParentApplication).ModeSF.RSRLCFSUString.Value = val;
                    break;
                case FSPRLCType.ESU:
                    ((FSPApplication)ParentApplication).ModeSF.RSRLCESUString.Value = val;
                    break;
                case FSPRLCType.FSL:
                    ((FSPApplication)ParentApplication).ModeSF.RSRLCFSLString.Value = val;
                    break;
                default:
                    ((FSPApplication)ParentApplication).ModeSF.RSRLCFSPString.Value = val;
                    break;
            }
        }

        /// <summary>
        /// Mirror of IdnStringCommand: reads the string for the current type, falling back to the
        /// FSP string for unknown values, so a command followed by a query round-trips within one
        /// mode.
        /// </summary>
        private string IdnStringQuery()
        {
            switch ((FSPRLCType)((FSPApplication)ParentApplication).ModeSF.CurrentRSRLCMode.Value)
            {
                case FSPRLCType.FSP:
                    return ((FSPApplication)ParentApplication).ModeSF.RSRLCFSPString.Value;
                case FSPRLCType.FSE:
                    return ((FSPApplication)ParentApplication).ModeSF.RSRLCFSEString.Value;
                case FSPRLCType.FSU:
                    return ((FSPApplication)ParentApplication).ModeSF.RSRLCFSUString.Value;
                case FSPRLCType.ESU:
                    return ((FSPApplication)ParentApplication).ModeSF.RSRLCESUString.Value;
                case FSPRLCType.FSL:
                    return ((FSPApplication)ParentApplication).ModeSF.RSRLCFSLString.Value;
                default:
                    return ((FSPApplication)ParentApplication).ModeSF.RSRLCFSPString.Value;
            }
        }

        /// <summary>
        /// Sets the current emulated type; an unrecognised value is stored as FSP, which matches
        /// the fallback used by the identification string handlers.
        /// </summary>
        public void SystRstUIAction(FSPRLCType type)
        {
            switch (type)
            {
                case FSPRLCType.FSP:
                    ((FSPApplication)ParentApplication).ModeSF.CurrentRSRLCMode.Value = FSPRLCType.FSP;
                    break;
                case FSPRLCType.FSE:
                    ((FSPApplication)ParentApplication).ModeSF.CurrentRSRLCMode.Value = FSPRLCType.FSE;
                    break;
                case FSPRLCType.FSU:
                    ((FSPApplication)ParentApplication).ModeSF.CurrentRSRLCMode.Value = FSPRLCType.FSU;
                    break;
                case FSPRLCType.ESU:
                    ((FSPApplication)ParentApplication).ModeSF.CurrentRSRLCMode.Value = FSPRLCType.ESU;
                    break;
                case FSPRLCType.FSL:
                    ((FSPApplication)ParentApplication).ModeSF.CurrentRSRLCMode.Value = FSPRLCType.FSL;
                    break;
                default:
                    ((FSPApplication)ParentApplication).ModeSF.CurrentRSRLCMode.Value = FSPRLCType.FSP;
                    break;
            }
        }

        public FSPRLCType SystRstQueryUIAction()
        {
            return (FSPRLCType)((FSPApplication)ParentApplication).ModeSF.CurrentRSRLCMode.Value;
        }

        /// <summary>
        /// Writes the count to both AverageNumber and InitiateAverageNumber so the two stay equal;
        /// the query below reads only AverageNumber.
        /// </summary>
        public void AvgCountCommandUIAction(int intAvgCount)
        {
            IIntParameter averageNumber = AverageNumber;
            IIntParameter initiateAverageNumber = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.InitiateAverageNumber);

            averageNumber.Value = intAvgCount;
            initiateAverageNumber.Value = intAvgCount;
        }

        public int AvgCountQueryUIAction()
        {
            IIntParameter averageNumber = AverageNumber;

            return averageNumber.Value;
        }

        /// <summary>
        /// The suffix is 1-based (trace 1 maps to array element 0), so a suffix of 0 indexes
        /// element -1.
        /// </summary>
        public void AvgStateCommandUIAction(int intSuffix, bool bValue)
        {
            IBooleanParameterArray averageStates = DataDictionary.SafeGet<IBooleanParameterArray>(FSPNameStrings.AverageStateArray);
            IEnumParameterArray TypeParameter = DataDictionary.SafeGet("Trace Type") as IEnumParameterArray;
            IBooleanParameterArray UpdateParameter = DataDictionary.SafeGet("Trace Update") as IBooleanParameterArray;
            IBooleanParameterArray DisplayParameter = DataDictionary.SafeGet("Trace Display") as IBooleanParameterArray;
            int suffix = intSuffix - 1;

            // The trace type follows the per-trace average flag: on makes the trace Average, off
            // makes it Clear, and the trace is then forced to update and display.
            averageStates[suffix].Value = bValue;
            if (averageStates[suffix].Value)
            {
                TypeParameter[suffix].Value = TraceType.Average;
            }
            else
            {
                TypeParameter[suffix].Value = TraceType.Clear;
            }
            UpdateParameter[suffix].Value = true;
            DisplayParameter[suffix].Value = true;

            // The global AverageState is true when at least one trace of any index is of type
            // Average, not only the trace just changed; for example, turning trace 2 off while
            // trace 1 averages leaves AverageState true.
            bool bFlag = false;
            foreach (IEnumParameter traceType in TypeParameter)
            {
                if ((TraceType)traceType.Value == TraceType.Average)
                {
                    bFlag = true;
                    break;
                }
            }

            if (bFlag)
            {
                AverageState.Value = true;
            }
            else
            {
                AverageState.Value = false;
            }
        }
        /// <summary>
        /// Reads the per-trace flag using the same 1-based suffix as the command.
        /// </summary>
        public bool AvgStateQueryUIAction(int intSuffix)
        {
            int suffix = intSuffix - 1;
            IBooleanParameterArray averageStates = DataDictionary.SafeGet<IBooleanParameterArray>(FSPNameStrings.AverageStateArray);

            return averageStates[suffix].Value;
        }

        /// <summary>
        /// Marks every correction slot as free; used when the whole transducer set is cleared.
        /// </summary>
        public void InitTransducerUsedState()
        {
            for (int i = 0; i < TransducerUsedState.Length; i++)
            {
                TransducerUsedState[i] = false;
            }
        }

        /// <summary>
        /// Returns the list position (not the slot) of the transducer whose name matches after
        /// trimming and upper-casing, so " abc" matches "ABC"; -1 when no entry matches.
        /// </summary>
        public int FindTransducer(string strName)
        {
            for (int i = 0; i < ListTransducerNames.Count; i++)
            {
                if (ListTransducerNames[i].Name.Trim().ToUpper() == strName.Trim().ToUpper())
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the lowest slot not yet claimed by a transducer, or -1 when all are taken, which
        /// makes TranSelUIAction evict the oldest entry.
        /// </summary>
        public int FindNullTransducerInXA()
        {
            for (int i = 0; i < TransducerUsedState.Length; i++)
            {
                if (TransducerUsedState[i] == false)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Resets the bookkeeping only: names, current selection, slot usage, state and unit; the
        /// Ampcor parameters themselves are left as they are.
        /// </summary>
        public void ClearAllTransducer()
        {
            ListTransducerNames.Clear();
            CurrentTransducer = -1;
            InitTransducerUsedState();
            TransducerState = false;
            TransducerUnit = "";
        }

        /// <summary>
        /// Saves the SaveRecallType of nine Ampcor parameters and sets each to 22; RestoreOldCset
        /// dequeues them in the same order, so the enqueue order here and the dequeue order there
        /// must match one to one.
        /// </summary>
        public void StoreOldCsetSetNew()
        {
            // Any leftover entries are dropped so the queue holds exactly the nine values saved by
            // this call.
            if (QueueSaveRecallType.Count != 0)
            {
                QueueSaveRecallType.Clear();
            }
            //AmpcorSelected
            IIntParameter ampcorSelected = DataDictionary.SafeGet<IIntParameter>("AmpcorSelected");
            QueueSaveRecallType.Enqueue(ampcorSelected.SaveRecallType);
            ampcorSelected.SaveRecallType = 22;

            //AmpcorSelected2
            IEnumParameter ampcorSelected2 = DataDictionary.SafeGet<IEnumParameter>("AmpcorSelected2");
            QueueSaveRecallType.Enqueue(ampcorSelected2.SaveRecallType);
            ampcorSelected2.SaveRecallType = 22;

            //AmpcorState
            IBooleanParameterArray ampcorState = DataDictionary.SafeGet<IBooleanParameterArray>("AmpcorState");
            QueueSaveRecallType.Enqueue(ampcorState.SaveRecallType);
            ampcorState.SaveRecallType = 22;

            //AmpcorFrequencyInterpolation
            IEnumParameterArray ampcorFrequencyInterpolation = DataDictionary.SafeGet<IEnumParameterArray>("AmpcorFrequencyInterpolation");
            QueueSaveRecallType.Enqueue(ampcorFrequencyInterpolation.SaveRecallType);
            ampcorFrequencyInterpolation.SaveRecallType = 22;

            //AmpcorComment
            IListParameter ampcorComment = DataDictionary.SafeGet<IListParameter>("AmpcorComment");
            QueueSaveRecallType.Enqueue(ampcorComment.SaveRecallType);
            ampcorComment.SaveRecallType = 22;

            //AmpcorX
            IListParameterArray ampcorX = DataDictionary.SafeGet<IListParameterArray>("AmpcorX");
            QueueSaveRecallType.Enqueue(ampcorX.SaveRecallType);
            ampcorX.SaveRecallType = 22;

            //AmpcorY
            IListParameterArray ampcorY = DataDictionary.SafeGet<IListParameterArray>("AmpcorY");
            QueueSaveRecallType.Enqueue(ampcorY.SaveRecallType);
            ampcorY.SaveRecallType = 22;

            //AmpcorApplyCorrections
            IBooleanParameter ampcorApplyCorrections = (IBooleanParameter)DataDictionary["AmpcorApplyCorrections"];
            QueueSaveRecallType.Enqueue(ampcorApplyCorrections.SaveRecallType);
            ampcorApplyCorrections.SaveRecallType = 22;

            //AmpcorTableEditorState
            IBooleanParameter ampcorTableEditorState = (IBooleanParameter)DataDictionary["AmpcorTableEditorState"];
            QueueSaveRecallType.Enqueue(ampcorTableEditorState.SaveRecallType);
            ampcorTableEditorState.SaveRecallType = 22;
        }

        public void RestoreOldCset()
        {
            // Restores only when exactly nine saved values are queued, i.e. after a complete
            // StoreOldCsetSetNew; otherwise nothing is changed and the queue is left as is.
            if (QueueSaveRecallType.Count != 9)
            {
                return;
            }

            //AmpcorSelected
            IIntParameter ampcorSelected = DataDictionary.SafeGet<IIntParameter>("AmpcorSelected");
            // The queue is first-in first-out, so each parameter gets back the value it gave up in
            // StoreOldCsetSetNew.
            ampcorSelected.SaveRecallType = QueueSaveRecallType.Dequeue();

            //AmpcorSelected2
            IEnumParameter ampcorSelected2 = DataDictionary.SafeGet<IEnumParameter>("AmpcorSelected2");
            ampcorSelected2.SaveRecallType = QueueSaveRecallType.Dequeue();

            //AmpcorState
            IBooleanParameterArray ampcorState = DataDictionary.SafeGet<IBooleanParameterArray>("AmpcorState");
            ampcorState.SaveRecallType = QueueSaveRecallType.Dequeue();

            //AmpcorFrequencyInterpolation
            IEnumParameterArray ampcorFrequencyInterpolation = DataDictionary.SafeGet<IEnumParameterArray>("AmpcorFrequencyInterpolation");
            ampcorFrequencyInterpolation.SaveRecallType = QueueSaveRecallType.Dequeue();

            //AmpcorComment
            IListParameter ampcorComment = DataDictionary.SafeGet<IListParameter>("AmpcorComment");
            ampcorComment.SaveRecallType = QueueSaveRecallType.Dequeue();

            //AmpcorX
            IListParameterArray ampcorX = DataDictionary.SafeGet<IListParameterArray>("AmpcorX");
            ampcorX.SaveRecallType = QueueSaveRecallType.Dequeue();

            //AmpcorY
            IListParameterArray ampcorY = DataDictionary.SafeGet<IListParameterArray>("AmpcorY");
            ampcorY.SaveRecallType = QueueSaveRecallType.Dequeue();

            //AmpcorApplyCorrections
            IBooleanParameter ampcorApplyCorrections = (IBooleanParameter)DataDictionary["AmpcorApplyCorrections"];
            ampcorApplyCorrections.SaveRecallType = QueueSaveRecallType.Dequeue();

            //AmpcorTableEditorState
            IBooleanParameter ampcorTableEditorState = (IBooleanParameter)DataDictionary["AmpcorTableEditorState"];
            ampcorTableEditorState.SaveRecallType = QueueSaveRecallType.Dequeue();
        }

        /// <summary>
        /// Selects a transducer by name, creating it if unknown; at most one correction slot is
        /// left enabled, and only when TransducerState is on.
        /// </summary>
        public void TranSelUIAction(string str)
        {
            IBooleanParameterArray ampcorStates = DataDictionary.SafeGet<IBooleanParameterArray>("AmpcorState");
            IBooleanParameter ApplyParameter = (IBooleanParameter)DataDictionary["AmpcorApplyCorrections"];

            int iindex = FindTransducer(str);
            // Known name: every enabled slot is switched off first, then only the selected
            // transducer's slot is re-enabled when the transducer state is on.
            if (iindex >= 0)
            {
                foreach (IBooleanParameter ampcorState in ampcorStates)
                {
                    if (ampcorState.Value == true)
                    {
                        ampcorState.Value = false;
                        ApplyParameter.Value = false;
                    }
                }
                CurrentTransducer = iindex;
                if (TransducerState == true)
                {
                    ampcorStates[ListTransducerNames[iindex].Index].Value = true;
                    ApplyParameter.Value = true;
                }
            }
            else
            {
                // Unknown name: a free slot is claimed when one exists; otherwise the oldest list
                // entry (position 0) gives up its slot to the new name.
                iindex = FindNullTransducerInXA();
                if (iindex < 0)
                {
                    //delete the first one
                    TransducerNameIndexClass temp = ListTransducerNames[0];
                    // Reset the old, but save the unit and scale
                    IListParameterArray OneListParameter = DataDictionary.SafeGet<IListParameterArray>("AmpcorX");
                    IListParameterArray TwoListParameter = DataDictionary.SafeGet<IListParameterArray>("AmpcorY");
                    // The evicted slot's correction is switched off if it is on, and its X/Y data are emptied.
                    if (ampcorStates[temp.Index].Value == true)
                    {
                        ampcorStates[temp.Index].Value = false;
                        ApplyParameter.Value = false;
                    }
                    // The evicted slot keeps its interpolation setting, but its X and Y lists are
                    // emptied so the new transducer starts without points.
                    OneListParameter[temp.Index].Value = new ListValue(new double[0]);
                    TwoListParameter[temp.Index].Value = new ListValue(new double[0]);
                    //end of resetting old transducer

                    //add the new one
                    TransducerNameIndexClass tet = new TransducerNameIndexClass();
                    tet.Name = str;
                    // Example: with every slot used and the list [A@0, B@1, ...], selecting "Z"
                    // removes A and appends Z@0; the slot stays marked used in TransducerUsedState
                    // because it is reused, not freed.
                    tet.Index = temp.Index;
                    ListTransducerNames.Remove(temp);
                    ListTransducerNames.Add(tet);
                    // The new entry is always last in the list, so CurrentTransducer becomes Count
                    // - 1 in both branches.
                    iindex = ListTransducerNames.Count - 1;
                }
                else
                {
                    TransducerNameIndexClass tmpTransducerNameIndex = new TransducerNameIndexClass();
                    tmpTransducerNameIndex.Name = str;
                    tmpTransducerNameIndex.Index = iindex;

                    ListTransducerNames.Add(tmpTransducerNameIndex);
                    TransducerUsedState[iindex] = true;
                    iindex = ListTransducerNames.Count - 1;
                }

                foreach (IBooleanParameter ampcorState in ampcorStates)
                {
                    if (ampcorState.Value == true)
                    {
                        ampcorState.Value = false;
                        ApplyParameter.Value = false;
                    }
                }
                // CurrentTransducer must be set before TranCommentUIAction, because that call
                // writes to the current transducer's slot; here it blanks the new transducer's
                // comment.
                CurrentTransducer = iindex;
                TranCommentUIAction("");
                if (TransducerState == true)
                {
                    ampcorStates[ListTransducerNames[iindex].Index].Value = true;
                    ApplyParameter.Value = true;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when nothing is selected; otherwise the stored name, with the
        /// original spelling rather than the upper-cased form used for matching.
        /// </summary>
        public string TranSelQueryUIAction()
        {
            if ((ListTransducerNames.Count < 1) || (CurrentTransducer < 0))
            {
                return "";
            }
            return ListTransducerNames[CurrentTransducer].Name;
        }

        /// <summary>
        /// Builds a comma-separated dump of the transducer list, current selection, per-slot enable
        /// flags, the apply flag and every slot's X/Y points, ending in "OK"; for example one entry
        /// gives "all, 1, name, A, index, 0, cur, listindex, 0, ...".
        /// </summary>
        public string TranDsetQueryUIAction()
        {
            string str = "";
            str = "all, " + ListTransducerNames.Count.ToString() + ", ";
            foreach (TransducerNameIndexClass tmpTransducerNameIndex in ListTransducerNames)
            {
                str = str + "name, " + tmpTransducerNameIndex.Name + ", index, " + tmpTransducerNameIndex.Index.ToString() + ", ";
            }
            if (CurrentTransducer == -1)
            {
                str = str + "cur, listindex, " + CurrentTransducer.ToString() + ", name, (NA), index, (NA), ";
            }
            else
            {
                str = str + "cur, listindex, " + CurrentTransducer.ToString() + ", name, "
                + ListTransducerNames[CurrentTransducer].Name + ", index, " + ListTransducerNames[CurrentTransducer].Index + ", ";
            }

            str += "csetstate, ";
            IBooleanParameterArray ampcorStates = DataDictionary.SafeGet<IBooleanParameterArray>("AmpcorState");
            foreach (IBooleanParameter ampcorState in ampcorStates)
            {
                str = str + ampcorState.Value.ToString() + ", ";
            }

            IBooleanParameter ApplyParameter = (IBooleanParameter)DataDictionary["AmpcorApplyCorrections"];
            str = str + "curapply, " + ApplyParameter.Value.ToString() + ", ";

            str += "data, ";
            IListParameterArray xListParameter = DataDictionary.SafeGet<IListParameterArray>("AmpcorX");
            IListParameterArray yListParameter = DataDictionary.SafeGet<IListParameterArray>("AmpcorY");
            // Walks every Ampcor slot up to AmpcorDefaultNumber, not only the slots owned by
            // transducers, so unused slots also appear, usually as empty arrays.
            for (int i = 0; i < AmpcorPhysicsUtil.AmpcorDefaultNumber; i++)
            {
                str = str + "trace" + i.ToString() + ", ";
                double[] xarr = (double[])(xListParameter[i].Value).ToArray();
                double[] yarr = (double[])(yListParameter[i].Value).ToArray();
                if (xarr == null)
                {
                    str += "xarray null, ";
                }
                else if (xarr.Length < 1)
                {
                    str += "xarray empty, ";
                }
                else
                {
                    str += "xarray, ";
                    for (int j = 0; j < xarr.Length; j++)
                    {
                        str = str + xarr[j].ToString() + ", ";
                    }
                }
                if (yarr == null)
                {
                    str += "yarray null, ";
                }
                else if (yarr.Length < 1)
                {
                    str += "yarray empty, ";
                }
                else
                {
                    str += "yarray, ";
                    for (int j = 0; j < yarr.Length; j++)
                    {
                        str = str + yarr[j].ToString() + ", ";
                    }
                }
            }
            str += "OK";
            return str;
        }

        /// <summary>
        /// The unit is kept with surrounding whitespace removed and is not pushed into any Ampcor
        /// parameter here.
        /// </summary>
        public void TranUnitUIAction(string str)
        {
            TransducerUnit = str.Trim();
        }

        public string TranUnitQueryUIAction()
        {
            return TransducerUnit;
        }

        /// <summary>
        /// Applies the log/lin setting to the interpolation of every correction slot, not only the
        /// current transducer's slot.
        /// </summary>
        public void TranScalUIAction(EnumLogLin ll)
        {
            IEnumParameterArray iEnumParameterArray = DataDictionary.SafeGet<IEnumParameterArray>("AmpcorFrequencyInterpolation");
            foreach (IEnumParameter item in iEnumParameterArray)
            {
                item.Value = ll;
            }
        }

        /// <summary>
        /// Reads the interpolation of the current transducer's slot; with no selection it reports
        /// Log.
        /// </summary>
        public EnumLogLin TranScalQueryUIAction()
        {
            if ((ListTransducerNames.Count < 1) || (CurrentTransducer < 0))
            {
                return EnumLogLin.Log;
            }
            IEnumParameterArray iEnumParameterArray = DataDictionary.SafeGet<IEnumParameterArray>("AmpcorFrequencyInterpolation");
            return (EnumLogLin)iEnumParameterArray[ListTransducerNames[CurrentTransducer].Index].Value;
        }

        /// <summary>
        /// Comments live in one shared list indexed by slot: the list is copied, the current
        /// transducer's slot entry is replaced, and a new ListValue is written back so the
        /// parameter sees a changed value.
        /// </summary>
        public void TranCommentUIAction(string str)
        {
            IListParameter ucLP = DataDictionary.SafeGet<IListParameter>("AmpcorComment");
            if ((ListTransducerNames.Count < 1) || (CurrentTransducer < 0))
            {
                return;
            }
            //connect the comment of a transducer to the list of AmpcorComment
            ListValue lsctemp;
            lsctemp = ucLP.Value;
            string[] listtemp = (string[])lsctemp.ToArray();
            listtemp[ListTransducerNames[CurrentTransducer].Index] = str;
            lsctemp = new ListValue(listtemp);
            ucLP.Value = lsctemp;
        }

        /// <summary>
        /// Reads the comment at the current transducer's slot; empty string when nothing is
        /// selected.
        /// </summary>
        public string TranCommentQueryUIAction()
        {
            if ((ListTransducerNames.Count < 1) || (CurrentTransducer < 0))
            {
                return "";
            }
            //connect the comment of a transducer to the list of AmpcorComment
            IListParameter ucLP = DataDictionary.SafeGet<IListParameter>("AmpcorComment");
            ListValue lsctemp;
            lsctemp = ucLP.Value;
            string[] listtemp = (string[])lsctemp.ToArray();
            return listtemp[ListTransducerNames[CurrentTransducer].Index];
        }

        /// <summary>
        /// Input is interleaved x,y values; at most 4000 values (2000 pairs) are kept, and an error
        /// message is posted when more arrive.
        /// </summary>
        public void LegacyDataCommand(ListValue lv)
        {
            if ((ListTransducerNames.Count < 1) || (CurrentTransducer < 0))
            {
                return;
            }
            int numberpoint = lv.Length;
            if (numberpoint > 4000)
            {
                IMessageService ParserMessageService = InstrumentServiceProvider.GetService<IMessageService>();
                ParserMessageService.PostErrorMsg(ScpiStatusNumber.DataOutOfRange, "Ampcor points clipped to 2000");
                numberpoint = 4000;
            }

            double[] points = (double[])lv.ToArray();
            // Integer division pairs the values and drops an odd trailing value; for example
            // {1,10,2,20,3} gives x={1,2}, y={10,20}.
            double[] x = new double[numberpoint / 2];
            double[] y = new double[numberpoint / 2];
            for (int i = 0; i < x.Length; i++)
            {
                x[i] = points[2 * i];
                y[i] = points[2 * i + 1];
            }

            // The pairs pass through an XYList and are split back into x and y, and the arrays
            // written to the slot are the ones that list returns.
            XYList presortList = new XYList(0);
            for (int i = 0; i < x.Length; i++)
            {
                presortList.Add(new XYPair(x[i], y[i]));
            }
            presortList.toArray(out x, out y); // Convert the processed list back into data arrays.

            IListParameterArray xListParameter = DataDictionary.SafeGet<IListParameterArray>("AmpcorX");
            IListParameterArray yListParameter = DataDictionary.SafeGet<IListParameterArray>("AmpcorY");

            // Only the current transducer's slot is overwritten; the other slots keep their
            // points.
            xListParameter[ListTransducerNames[CurrentTransducer].Index].Value = new ListValue(x);
            yListParameter[ListTransducerNames[CurrentTransducer].Index].Value = new ListValue(y);
        }

        /// <summary>
        /// Returns the current slot's points interleaved as x,y, e.g. x={1,2}, y={10,20} gives
        /// {1,10,2,20}; with no selection the result is empty.
        /// </summary>
        public ListValue LegacyDataQuery()
        {
            if ((ListTransducerNames.Count < 1) || (CurrentTransducer < 0))
            {
                return new ListValue(new double[0]);
            }
            IListParameterArray xListParameter = DataDictionary.SafeGet<IListParameterArray>("AmpcorX");
            IListParameterArray yListParameter = DataDictionary.SafeGet<IListParameterArray>("AmpcorY");
            double[] x = (double[])(xListParameter[ListTransducerNames[CurrentTransducer].Index].Value).ToArray();
            double[] y = (double[])(yListParameter[ListTransducerNames[CurrentTransducer].Index].Value).ToArray();
            // A selected transducer with no points returns a single NaN rather than an empty list,
            // which tells "selected but empty" apart from "nothing selected".
            if ((x.Length == 0) || (y.Length == 0))
            {
                return new ListValue(new double[1] { Double.NaN });
            }
            double[] actualArray = new double[x.Length * 2];
            for (int i = 0; i < x.Length; i++)
            {
                actualArray[2 * i] = x[i];
                actualArray[2 * i + 1] = y[i];
            }
            return new ListValue(actualArray);
        }

        /// <summary>
        /// Stores the requested state, disables every slot, then sets only the current transducer's
        /// slot to that state, so at most one slot stays enabled; the apply flag mirrors the state.
        /// </summary>
        public void TranStatUIAction(bool bv)
        {
            if ((ListTransducerNames.Count < 1) || (CurrentTransducer < 0))
            {
                return;
            }
            TransducerState = bv;
            IBooleanParameterArray ampcorStates = DataDictionary.SafeGet<IBooleanParameterArray>("AmpcorState");
            foreach (IBooleanParameter ampcorState in ampcorStates)
            {
                ampcorState.Value = false;
            }
            ampcorStates[ListTransducerNames[CurrentTransducer].Index].Value = bv;

            IBooleanParameter ApplyParameter = (IBooleanParameter)DataDictionary["AmpcorApplyCorrections"];
            if (bv == true)
            {
                ApplyParameter.Value = true;
            }
            else
            {
                ApplyParameter.Value = false;
            }
        }

        /// <summary>
        /// Reports the current slot's enable flag rather than TransducerState, so the two can
        /// differ if the slot is changed elsewhere; false with no selection.
        /// </summary>
        public bool TranStatQueryUIAction()
        {
            if ((ListTransducerNames.Count < 1) || (CurrentTransducer < 0))
            {
                return false;
            }
            IBooleanParameterArray ampcorStates = DataDictionary.SafeGet<IBooleanParameterArray>("AmpcorState");
            return ampcorStates[ListTransducerNames[CurrentTransducer].Index].Value;
        }


    }
}
