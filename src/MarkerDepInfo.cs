/*
 * Keeps the FSP measurement's marker parameters consistent with each other. Most classes wrap one
 * marker parameter array (X position, Y position, state, mode, reference, delta X, or the fixed
 * reference point Y and Y offset). They react through the ElementFirstChanged, ElementChanged and
 * Adjust overrides by rewriting related parameters reached through FSPMeasurement.MarkerUI and
 * DeltaMarkerSF. One class instead drives the PnoiseHorzLine display line through Adjust and
 * FirstChange. Marker arrays are handled as twelve slots: slots 0–5 are paired with slots 6–11,
 * which only hold DELTA or OFF modes, and delta X values are measured against slot 0. The fixed
 * reference point Y and offset arrays are kept uniform, so consumers here read only element 5.
 */
#region Using directives

using System;
using Common.DR;
using Agilent.SA.Application;
using Keysight.SA.Data;
using Agilent.SA.InstInterfaces;
using Agilent.SA.GPSA;
using Agilent.SA.FSP;
using Agilent.SA.LogicalLicenseInterfaces;

#endregion using

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// DepInfo Class For Marker X Arraey.
    /// </summary>
    public class MarkerXArrayDepInfo : ParameterArrayDepInfo
    {
        #region Public

        /// <summary>
        /// Marker X Pos Array
        /// </summary>
        public ITimeFreqParameterArray MarkerXPosArray
        {
            get
            {
                return this.m_markerXPosArray;
            }
        }

        /// <summary>
        /// FSPMeasurement instance
        /// </summary>
        public FSPMeasurement FspMeasInstance
        {
            get
            {
                return this.m_fspMeas;
            }
        }

        /// <summary>
        /// Marker mode Array
        /// </summary>
        public IEnumParameterArray MarkerModeArray
        {
            get
            {
                return this.m_markerModeArray;
            }
        }

        /// <summary>
        /// Marker X links Value
        /// </summary>
        public IBooleanParameter DeltaMarkerLike
        {
            get
            {
                return this.m_deltaMarkerLink;
            }
        }

        #endregion Public

        #region private members
        /// <summary>
        /// Handed to the base constructor together with the wrapped MarkerXPos array and the
        /// dictionary; names the fixed reference point X dep info.
        /// </summary>
        private static Type[] m_sups = { typeof(DeltaMarkerFunctionFixedRpointXDepInfo) };

        /// <summary>
        /// Single element of the fixed reference point X array, captured once in the constructor
        /// and copied into the selected marker by Adjust.
        /// </summary>
        private ITimeFreqParameter m_rpoX;
        private ITimeFreqParameterArray m_markerXPosArray;
        private FSPMeasurement m_fspMeas;
        private IEnumParameterArray m_markerModeArray;
        private IBooleanParameter m_deltaMarkerLink;
        #endregion private members

        #region ExternalParameterInterface Members

        /// <summary>
        /// create new instance.
        /// </summary>
        /// <param name="dict">datadictionary instance.</param>
        /// <param name="theMeas">FSP Measurement instance.</param>
        public MarkerXArrayDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGetIfExists<ITimeFreqParameterArray>("MarkerXPos"), dict, m_sups)
        {
            // Only element 5 of the fixed reference point X array is kept. Adjust uses the same
            // index as the selected slot whenever the current RLC mode is not ModeRSA.
            this.m_rpoX = dict.SafeGet<ITimeFreqParameterArray>(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoX)[5];
            // The cast requires theMeas to be an FSPMeasurement; any other IMeasurement throws
            // InvalidCastException here.
            this.m_fspMeas = (FSPMeasurement)theMeas;
            this.m_markerXPosArray = this.m_fspMeas.MarkerUI.MarkerXPos;
            this.m_deltaMarkerLink = this.m_fspMeas.DeltaMarkerSF.DeltaMarkerLink;
            this.m_markerModeArray = this.m_fspMeas.MarkerUI.MarkerModes;
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void ElementFirstChanged(int indexThatChanged)
        {
            // Base handling runs first, so the position read below is already the newly written
            // value.
            base.ElementFirstChanged(indexThatChanged);
            ITimeFreqParameter timeFreq = this.MarkerXPosArray[indexThatChanged];
            // Mode fix-ups apply only to positions strictly between -1e15 and 1e15. Infinite or
            // larger magnitudes leave every mode untouched but still reach the slot 0 link
            // handling below.
            if (timeFreq.Value < 1e15 && timeFreq.Value > -1e15)
            {
                // Slots 6 and above are delta slots. Moving one forces it to DELTA and forces slot
                // 0, its reference, to NORMAL. Each write happens only when the value differs,
                // which avoids raising change handling needlessly.
                if (indexThatChanged >= 6)
                {
                    if ((MarkerMode)this.MarkerModeArray[indexThatChanged].Value != MarkerMode.DELTA)
                    {
                        this.MarkerModeArray[indexThatChanged].Value = MarkerMode.DELTA;
                    }

                    if ((MarkerMode)this.MarkerModeArray[0].Value != MarkerMode.NORMAL)
                    {
                        this.MarkerModeArray[0].Value = MarkerMode.NORMAL;
                    }
                }
                else
                {
                    // Moving a slot below 6 to a finite position makes it a NORMAL marker,
                    // replacing any delta or fixed reference point mode it held.
                    if ((MarkerMode)this.MarkerModeArray[indexThatChanged].Value != MarkerMode.NORMAL)
                    {
                        this.MarkerModeArray[indexThatChanged].Value = MarkerMode.NORMAL;
                    }
                }
            }

            // The rest only concerns moves of slot 0, the reference marker.
            if (indexThatChanged != 0)
            {
                return;
            }

            ITimeFreqParameter firstKey = this.MarkerXPosArray[0];
            // Without a finite previous position there is no meaningful step to carry over, so
            // linked delta markers stay where they are.
            if (firstKey.PreviousValue > 1e15 || firstKey.PreviousValue < -1e15)
            {
                return;
            }

            // When the delta link is on and slot 6 is nonzero after truncation to int, slot 6
            // moves by the same step as slot 0. For example, slot 0 going from 1.000e9 to 1.001e9
            // shifts slot 6 by 1e6. A slot 6 value with magnitude below 1 truncates to 0 and is
            // not shifted.
            if (this.DeltaMarkerLike.Value && (int)this.MarkerXPosArray[6].Value != 0)
            {
                double valueChange = firstKey.Value - firstKey.PreviousValue;
                this.MarkerXPosArray[6].Value = this.MarkerXPosArray[6].Value + valueChange;
            }
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void Adjust()
        {
            base.Adjust();
            // The parent application's current RLC mode decides which slot counts as selected.
            FSPRLCType type = (FSPRLCType)((FSPApplication)this.m_fspMeas.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
            bool isRLCModeNotPresent = type == FSPRLCType.ModeRSA;

            // In ModeRSA the user's 1-based SelectMarker is turned into a slot index (SelectMarker
            // 3 gives slot 2). In any other RLC mode slot 5 is always used.
            int selectedMarkerIndex = isRLCModeNotPresent ? this.m_fspMeas.MarkerUI.SelectMarker.Value - 1 : 5;
            IEnumParameterArray curMarkerModeArray = this.m_fspMeas.MarkerUI.MarkerModes;
            // Only a selected marker in fixed reference point mode is pinned to the captured
            // reference X value.
            if ((MarkerMode)curMarkerModeArray[selectedMarkerIndex].Value == MarkerMode.DELTAMARKERFIXEDRPT)
            {
                this.MarkerXPosArray[selectedMarkerIndex].Value = this.m_rpoX.Value;
            }
        }
        #endregion ExternalParameterInterface Members
    }

    /// <summary>
    /// DepInfo Class For Marker Y Array.
    /// </summary>
    public class MarkerYArrayDepInfo : ParameterArrayDepInfo
    {
        #region Public

        /// <summary>
        /// Marker Y Pos Array
        /// </summary>
        public IMarkerYParameterArray MarkerYPosArray
        {
            get
            {
                return this.m_markerYPosArray;
            }
        }

        /// <summary>
        /// FSPMeasurement instance
        /// </summary>
        public FSPMeasurement FspMeasInstance
        {
            get
            {
                return this.m_fspMeas;
            }
        }
        #endregion Public
        #region private members

        /// <summary>
        /// Handed to the base constructor with the MarkerY array; names the fixed reference point Y
        /// and Y offset dep infos.
        /// </summary>
        private static Type[] m_sups = { typeof(DeltaMarkerFunctionFixedRpointYDepInfo), typeof(DeltaMarkerFunctionFixedRpointYOffsetDepInfo) };

        private IMarkerYParameter m_rpoY;
        /// <summary>
        /// Per-slot base Y values. Delta marker Y positions are recomputed as differences of these.
        /// </summary>
        private IDoubleParameterArray m_markerYBase;
        private IRelativeAmplitudeParameter m_rpoYOffset;
        private IIntParameterArray m_ref;
        private IEnumParameterArray m_mode;
        private IMarkerYParameterArray m_markerYPosArray;
        private FSPMeasurement m_fspMeas;

        #endregion private members

        #region ExternalParameterInterface Members

        /// <summary>
        /// create new instance.
        /// </summary>
        /// <param name="dict">datadictionary instance.</param>
        /// <param name="theMeas">FSP Measurement instance.</param>
        public MarkerYArrayDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet<IMarkerYParameterArray>("MarkerY"), dict, m_sups)
        {
            // Element 5 is read from both the reference Y and reference Y offset arrays.
            // DeltaMarkerFunctionFixedRpointYDepInfo and its offset counterpart copy every edit to
            // all elements, so element 5 carries the latest value.
            this.m_rpoY = dict.SafeGet<IMarkerYParameterArray>(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoY)[5];
            this.m_markerYBase = this._data.SafeGet<IDoubleParameterArray>("MarkerYBase");
            this.m_fspMeas = (FSPMeasurement)theMeas;
            this.m_rpoYOffset = dict.SafeGet<IRelativeAmplitudeParameterArray>(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoYOffset)[5];
            // The MarkerUI MarkerYPos array must implement IMarkerYParameterArray, or this cast
            // throws.
            this.m_markerYPosArray = (IMarkerYParameterArray)this.m_fspMeas.MarkerUI.MarkerYPos;
            // MarkerRef and MarkerMode are taken from the base's dictionary. In Adjust the size of
            // MarkerRef bounds the loop over modes and base values.
            this.m_ref = this._data.SafeGet<IIntParameterArray>("MarkerRef");
            this.m_mode = this._data.SafeGet<IEnumParameterArray>("MarkerMode");
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void Adjust()
        {
            base.Adjust();
            FSPRLCType type = (FSPRLCType)((FSPApplication)this.m_fspMeas.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
            bool isRLCModeNotPresent = type == FSPRLCType.ModeRSA;

            // Same selection rule as MarkerXArrayDepInfo.Adjust: ModeRSA uses SelectMarker minus
            // 1, any other RLC mode uses slot 5.
            int selectedMarkerIndex = isRLCModeNotPresent ? this.m_fspMeas.MarkerUI.SelectMarker.Value - 1 : 5;
            IEnumParameterArray curMarkerModeArray = this.m_fspMeas.MarkerUI.MarkerModes;
            if ((MarkerMode)curMarkerModeArray[selectedMarkerIndex].Value == MarkerMode.DELTAMARKERFIXEDRPT)
            {
                // The chained assignment gives both the selected slot's Y position and its base Y
                // the reference Y plus offset. For example, -30 plus an offset of 2 gives -28 in
                // both.
                this.m_markerYBase[selectedMarkerIndex].Value = this.MarkerYPosArray[selectedMarkerIndex].Value = this.m_rpoY.Value + this.m_rpoYOffset.Value;
                // Each DELTA slot's Y becomes its own base minus the selected slot's new base. A
                // base of -20 against -28 gives a delta Y of 8. Slots in other modes keep their Y
                // unchanged.
                for (int i = 0; i < this.m_ref.Size; i++)
                {
                    if ((MarkerMode)this.m_mode[i].Value == MarkerMode.DELTA)
                    {
                        this.MarkerYPosArray[i].Value = this.m_markerYBase[i].Value - this.m_markerYBase[selectedMarkerIndex].Value;
                    }
                }
            }
        }
        #endregion ExternalParameterInterface Members
    }

    /// <summary>
    /// DepInfo Class For MarkerState Array.
    /// </summary>
    public class MarkerStateArrayDepInfo : ParameterArrayDepInfo
    {
        #region private members

        /// <summary>
        /// Empty list handed to the base constructor.
        /// </summary>
        private static Type[] m_sups = new Type[] { };

        private FSPMeasurement m_fspMeas;
        private IBooleanParameterArray m_markerStateArray;
        #endregion private members

        #region ExternalParameterInterface Members

        /// <summary>
        /// create new instance.
        /// </summary>
        /// <param name="dict">datadictionary instance.</param>
        /// <param name="theMeas">FSP Measurement instance.</param>
        public MarkerStateArrayDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet<IBooleanParameterArray>("MarkerState"), dict, m_sups)
        {
            this.m_fspMeas = (FSPMeasurement)theMeas;
            // The wrapped external object from the base is the MarkerState array, so writes below
            // go to the same array that raised the change.
            this.m_markerStateArray = (IBooleanParameterArray)this._externalObj;
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);
            FSPRLCType type = (FSPRLCType)((FSPApplication)this.m_fspMeas.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
            bool isRLCModeNotPresent = type == FSPRLCType.ModeRSA;

            // The pairing rule is enforced only outside ModeRSA and only when a marker is switched
            // on. Switching a marker off never touches its partner.
            if (!isRLCModeNotPresent && this.m_markerStateArray[indexThatChanged].Value)
            {
                // Turning on slot i below 6 switches off slot i+6, and turning on slot i above 6
                // switches off slot i-6, so at most one slot of each pair stays on. Slot 6 matches
                // neither branch and leaves slot 0 alone.
                if (indexThatChanged < 6)
                {
                    this.m_markerStateArray[indexThatChanged + 6].Value = false;
                }
                else if (indexThatChanged > 6)
                {
                    this.m_markerStateArray[indexThatChanged - 6].Value = false;
                }
            }
        }
        #endregion ExternalParameterInterface Members
    }

    /// <summary>
    /// DepInfo Class For MarkerX Array.
    /// </summary>
    public class DeltaMarkerXArrayDepInfo : ParameterArrayDepInfo
    {
        #region Public

        /// <summary>
        /// Marker X Pos Array
        /// </summary>
        public ITimeFreqParameterArray MarkerXPosArray
        {
            get
            {
                return this.m_markerXPosArray;
            }
        }

        /// <summary>
        /// Delta Marker X(Base + Delta).
        /// </summary>
        public ITimeFreqParameterArray DeltaMarkerXPosArray
        {
            get
            {
                return this.m_deltaMarkerXPosArray;
            }
        }

        /// <summary>
        /// Delta marker value mode. Normal/Absolute
        /// </summary>
        public IEnumParameterArray DeltaMarkerValueMode
        {
            get
            {
                return this.m_deltaMarkerValueMode;
            }
        }

        /// <summary>
        /// FSPMeasurement instance
        /// </summary>
        public FSPMeasurement FspMeasInstance
        {
            get
            {
                return this.m_fspMeas;
            }
        }

        /// <summary>
        /// Marker mode Array
        /// </summary>
        public IEnumParameterArray MarkerModeArray
        {
            get
            {
                return this.m_markerModeArray;
            }
        }
        #endregion Public
        #region private members

        /// <summary>
        /// Handed to the base constructor; names DeltaMarkerModeArrayDepInfo.
        /// </summary>
        private static Type[] m_sups = new Type[] { typeof(DeltaMarkerModeArrayDepInfo) };

        private ITimeFreqParameterArray m_markerXPosArray;
        /// <summary>
        /// DeltaMarkerSF's delta X array, indexed from 0. Element i corresponds to marker slot i+6.
        /// </summary>
        private ITimeFreqParameterArray m_deltaMarkerXPosArray;
        /// <summary>
        /// Per-element delta value mode. DELTA means the entered X is an absolute position that
        /// still needs the reference marker's X subtracted.
        /// </summary>
        private IEnumParameterArray m_deltaMarkerValueMode;
        private FSPMeasurement m_fspMeas;
        private IBooleanParameterArray m_markerStateArray;
        private IEnumParameterArray m_markerModeArray;
        /// <summary>
        /// Base X values per slot, checked against the span and passed to
        /// SetMarkerXToRemainingPeak.
        /// </summary>
        private IDoubleParameterArray m_markerXBaseArray;
        #endregion private members

        #region ExternalParameterInterface Members

        /// <summary>
        /// create new instance.
        /// </summary>
        /// <param name="dict">datadictionary instance.</param>
        /// <param name="theMeas">FSP Measurement instance.</param>
        public DeltaMarkerXArrayDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet<ITimeFreqParameterArray>(FSPNameStrings.FSPDeltaMarkerX), dict, m_sups)
        {
            this.m_fspMeas = (FSPMeasurement)theMeas;
            this.m_markerXPosArray = this.m_fspMeas.MarkerUI.MarkerXPos;
            this.m_deltaMarkerValueMode = this.m_fspMeas.DeltaMarkerSF.DeltaMarkerMode;
            this.m_deltaMarkerXPosArray = this.m_fspMeas.DeltaMarkerSF.DeltaMarkerX;
            this.m_markerModeArray = this.m_fspMeas.MarkerUI.MarkerModes;
            this.m_markerStateArray = this.m_fspMeas.MarkerUI.State;
            this.m_markerXBaseArray = this.m_fspMeas.MarkerUI.MarkerXBase;
            // Subscription happens after every array reference above has been assigned.
            this.ConnectDataTouchedEvent();
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void ElementChanged(int indexThatChanged)
        {
            // indexThatChanged indexes the delta X array, and the matching marker slot is
            // indexThatChanged + 6.
            base.ElementChanged(indexThatChanged);
            // A delta marker needs slot 0 as its reference. If slot 0 is off, it is switched on as
            // NORMAL and placed by SetMarkerXToRemainingPeak.
            if (!this.m_markerStateArray[0].Value)
            {
                this.m_markerStateArray[0].Value = true;
                this.m_markerModeArray[0].Value = MarkerMode.NORMAL;
                this.m_fspMeas.SetMarkerXToRemainingPeak(0, this.m_markerXBaseArray);
            }

            // If the delta slot is off, it is turned on in DELTA mode. The normal marker at the
            // same index is then switched off, except at index 0, which keeps its current state.
            if (!this.m_markerStateArray[indexThatChanged + 6].Value)
            {
                this.m_markerStateArray[indexThatChanged + 6].Value = true;
                this.m_markerModeArray[indexThatChanged + 6].Value = MarkerMode.DELTA;
                this.m_markerStateArray[indexThatChanged].Value = (indexThatChanged <= 0) && this.m_markerStateArray[indexThatChanged].Value;
            }

            FSPRLCType rlcMode = (FSPRLCType)((FSPApplication)this.m_fspMeas.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
            bool isRLCModeNotPresent = rlcMode == FSPRLCType.ModeRSA;

            // The selected slot follows the same rule as the Adjust methods above and is used only
            // for the fixed reference point correction.
            int selectedMarkerIndex = isRLCModeNotPresent ? this.m_fspMeas.MarkerUI.SelectMarker.Value - 1 : 5;
            FSPDeltaMarkerMode deltaMarkerMode = (FSPDeltaMarkerMode)this.DeltaMarkerValueMode[indexThatChanged].Value;
            // In DELTA value mode the entered X is absolute, so the stored marker X is the offset
            // from slot 0. An entry of 1.2e9 with slot 0 at 1.0e9 stores 2e8. In any other value
            // mode the entry is stored as is.
            if (deltaMarkerMode == FSPDeltaMarkerMode.DELTA)
            {
                this.MarkerXPosArray[indexThatChanged + 6].Value = this.DeltaMarkerXPosArray[indexThatChanged].Value - this.MarkerXPosArray[0].Value;
            }
            else
            {
                this.MarkerXPosArray[indexThatChanged + 6].Value = this.DeltaMarkerXPosArray[indexThatChanged].Value;
            }

            // When the selected slot is a fixed reference point, the stored offset also gains the
            // distance from slot 0 to that slot. With the selected slot at 1.05e9 and slot 0 at
            // 1.0e9, 5e7 is added.
            if ((MarkerMode)this.m_markerModeArray[selectedMarkerIndex].Value == MarkerMode.DELTAMARKERFIXEDRPT)
            {
                this.MarkerXPosArray[indexThatChanged + 6].Value += this.MarkerXPosArray[selectedMarkerIndex].Value - this.MarkerXPosArray[0].Value;
            }

            double deltaMarkerXPos = this.m_markerXBaseArray[indexThatChanged + 6].Value;
            double mXPos = this.MarkerXPosArray[indexThatChanged + 6].Value;
            // The span edges are center ± span/2. A center of 1e9 with a span of 2e8 gives 9e8 and
            // 1.1e9.
            double leftXposi = this.m_fspMeas.CenterFrequency.Value - (this.m_fspMeas.Span.Value / 2);
            double rightXposi = this.m_fspMeas.CenterFrequency.Value + (this.m_fspMeas.Span.Value / 2);
            // A finite base X outside the span moves the delta slot to a remaining peak. This test
            // reads the base array, while the infinity cases below read the freshly computed
            // marker X.
            if ((double.NegativeInfinity < deltaMarkerXPos && deltaMarkerXPos < leftXposi) || (rightXposi < deltaMarkerXPos && deltaMarkerXPos < double.PositiveInfinity))
            {
                this.m_fspMeas.SetMarkerXToRemainingPeak(indexThatChanged + 6, this.m_markerXBaseArray);
            }
            else if (mXPos == double.NegativeInfinity)
            {
                if (deltaMarkerMode == FSPDeltaMarkerMode.DELTA)
                {
                    this.DeltaMarkerXPosArray[indexThatChanged].Value = leftXposi;
                    this.MarkerXPosArray[indexThatChanged + 6].Value = this.DeltaMarkerXPosArray[indexThatChanged].Value - this.MarkerXPosArray[0].Value;
                }
                else
                {
                    this.DeltaMarkerXPosArray[indexThatChanged].Value = leftXposi - this.MarkerXPosArray[0].Value;
                    this.MarkerXPosArray[indexThatChanged + 6].Value = this.DeltaMarkerXPosArray[indexThatChanged].Value;
                }
            }
            else if (mXPos == double.PositiveInfinity)
            {
                if (deltaMarkerMode == FSPDeltaMarkerMode.DELTA)
                {
                    this.DeltaMarkerXPosArray[indexThatChanged].Value = rightXposi;
                    this.MarkerXPosArray[indexThatChanged + 6].Value = this.DeltaMarkerXPosArray[indexThatChanged].Value - this.MarkerXPosArray[0].Value;
                }
                else
                {
                    this.DeltaMarkerXPosArray[indexThatChanged].Value = rightXposi - this.MarkerXPosArray[0].Value;
                    this.MarkerXPosArray[indexThatChanged + 6].Value = this.DeltaMarkerXPosArray[indexThatChanged].Value;
                }
            }
        }
        #endregion ExternalParameterInterface Members
    }

    /// <summary>
    /// DepInfo Class For Delta marker Display Line Amplitude(fixed) Value.
    /// </summary>
    public class DeltaMarkerFunctionPnoiseHorzDLValueDepInfo : DataObjDepInfo
    {
        #region private members

        /// <summary>
        /// Handed to the base constructor with the display line; names the fixed reference point Y
        /// and Y offset dep infos.
        /// </summary>
        private static Type[] m_sups = { typeof(DeltaMarkerFunctionFixedRpointYDepInfo), typeof(DeltaMarkerFunctionFixedRpointYOffsetDepInfo) };

        private IMarkerYParameter m_rpoY;
        private IRelativeAmplitudeParameter m_rpoYOffset;
        private IAmplitudeParameter m_horzDL;
        #endregion private members

        /// <summary>
        /// instance of DeltaMarkerFunctionPnoiseHorzDLValueDepInfo
        /// </summary>
        /// <param name="dict">data dictionary instance</param>
        public DeltaMarkerFunctionPnoiseHorzDLValueDepInfo(IDataDictionary dict)
            : base(dict.SafeGet(DisplayLinesNameStrings.PnoiseHorzLine) as IAmplitudeParameter, dict, m_sups)
        {
            // Element 5 of each array is read, which holds the current value because the array dep
            // infos below copy every edit to all elements.
            this.m_rpoY = dict.SafeGet<IMarkerYParameterArray>(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoY)[5];
            this.m_rpoYOffset = dict.SafeGet<IRelativeAmplitudeParameterArray>(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoYOffset)[5];
            // The same PnoiseHorzLine parameter that is passed to the base, fetched again with the
            // typed SafeGet.
            this.m_horzDL = dict.SafeGet<IAmplitudeParameter>(DisplayLinesNameStrings.PnoiseHorzLine);
        }

        /// <summary>
        /// depInfo Adjust() method
        /// </summary>
        public override void Adjust()
        {
            base.Adjust();
            // The display line level is reference Y plus offset. A reference of -40 and an offset
            // of 3 give -37.
            this.m_horzDL.Value = this.m_rpoY.Value + this.m_rpoYOffset.Value;
        }

        /// <summary>
        /// depInfo FirstChange() method
        /// </summary>
        public override void FirstChange()
        {
            base.FirstChange();
            // FirstChange applies the same sum as Adjust, so the line is placed on either entry
            // point.
            this.m_horzDL.Value = this.m_rpoY.Value + this.m_rpoYOffset.Value;
        }
    }

    /// <summary>
    /// DepInfo Class For Delta marker function fixed rpoint y Array.
    /// </summary>
    public class DeltaMarkerFunctionFixedRpointYDepInfo : ParameterArrayDepInfo
    {
        #region private members

        /// <summary>
        /// Empty list declared for this class. The base constructor call below does not receive it.
        /// </summary>
        private static Type[] m_sups = new Type[] { };

        private IMarkerYParameterArray m_deltaMarkerFuncFixedRpointY;
        private FSPMeasurement m_fspMeas;
        #endregion private members

        #region ExternalParameterInterface Members

        /// <summary>
        /// create new instance.
        /// </summary>
        /// <param name="dict">datadictionary instance.</param>
        /// <param name="theMeas">FSP Measurement instance.</param>
        public DeltaMarkerFunctionFixedRpointYDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoY) as IMarkerYParameterArray, dict)
        {
            this.m_fspMeas = (FSPMeasurement)theMeas;
            // ExternalObject is the fixed reference point Y array passed to the base, cached with
            // its concrete interface.
            this.m_deltaMarkerFuncFixedRpointY = (IMarkerYParameterArray)this.ExternalObject;
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void ElementFirstChanged(int intIndex)
        {
            base.ElementFirstChanged(intIndex);
            // Only indexes 0–4 trigger DeltaMarkerStateUIAction, which receives them as 1-based
            // numbers (index 2 passes 3) with true. Index 5 and above skip the call.
            if (intIndex < 5)
            {
                this.m_fspMeas.DeltaMarkerStateUIAction(intIndex + 1, true);
            }

            // Copies the changed element into every element, so every position in the array holds
            // the same reference Y. This is why consumers can read any single element.
            for (int i = 0; i < this.m_deltaMarkerFuncFixedRpointY.Size; i++)
            {
                this.m_deltaMarkerFuncFixedRpointY[i].Value = this.m_deltaMarkerFuncFixedRpointY[intIndex].Value;
            }
        }
        #endregion ExternalParameterInterface Members
    }

    /// <summary>
    /// DepInfo Class For Delta marker function fixed rpoint y offset Array.
    /// </summary>
    public class DeltaMarkerFunctionFixedRpointYOffsetDepInfo : ParameterArrayDepInfo
    {
        #region private members

        /// <summary>
        /// Empty list declared for this class. The base constructor call below does not receive it.
        /// </summary>
        private static Type[] m_sups = new Type[] { };

        private IRelativeAmplitudeParameterArray m_deltaMarkerFuncFixedRpointYOffset;
        private FSPMeasurement m_fspMeas;
        #endregion private members

        #region ExternalParameterInterface Members

        /// <summary>
        /// create new instance.
        /// </summary>
        /// <param name="dict">datadictionary instance.</param>
        /// <param name="theMeas">FSP Measurement instance.</param>
        public DeltaMarkerFunctionFixedRpointYOffsetDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet(FSPNameStrings.FSPDeltaMarkerFuncFixedRpoYOffset) as IRelativeAmplitudeParameterArray, dict)
        {
            this.m_fspMeas = (FSPMeasurement)theMeas;
            this.m_deltaMarkerFuncFixedRpointYOffset = (IRelativeAmplitudeParameterArray)this.ExternalObject;
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void ElementFirstChanged(int intIndex)
        {
            base.ElementFirstChanged(intIndex);
            // Same handling as the Y array: indexes below 5 call DeltaMarkerStateUIAction with
            // index + 1, then the offset is copied into every element.
            if (intIndex < 5)
            {
                this.m_fspMeas.DeltaMarkerStateUIAction(intIndex + 1, true);
            }

            for (int i = 0; i < this.m_deltaMarkerFuncFixedRpointYOffset.Size; i++)
            {
                this.m_deltaMarkerFuncFixedRpointYOffset[i].Value = this.m_deltaMarkerFuncFixedRpointYOffset[intIndex].Value;
            }
        }
        #endregion ExternalParameterInterface Members
    }

    /// <summary>
    /// DepInfo Class For Marker Reference Array.
    /// </summary>
    public class DeltaMarkerReferenceArrayDepInfo : ParameterArrayDepInfo
    {
        #region private members

        private static Type[] m_sups = { };
        /// <summary>
        /// MarkerUI's RefMarker array, used to force reference values back to 1.
        /// </summary>
        private IIntParameterArray m_markerRefArray;
        private FSPMeasurement m_fspMeas;
        #endregion private members

        #region ExternalParameterInterface Members

        /// <summary>
        /// create new instance.
        /// </summary>
        /// <param name="dict">datadictionary instance.</param>
        /// <param name="theMeas">FSP Measurement instance.</param>
        public DeltaMarkerReferenceArrayDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet<IIntParameterArray>("MarkerRef"), dict, m_sups)
        {
            this.m_fspMeas = (FSPMeasurement)theMeas;
            this.m_markerRefArray = this.m_fspMeas.MarkerUI.RefMarker;
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void ElementFirstChanged(int indexThatChanged)
        {
            // First changes and later changes both go through ProcessRefChange, so the rule holds
            // whichever path fires.
            base.ElementFirstChanged(indexThatChanged);
            this.ProcessRefChange(indexThatChanged);
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void ElementChanged(int indexThatChanged)
        {
            base.ElementChanged(indexThatChanged);
            this.ProcessRefChange(indexThatChanged);
        }
        #endregion ExternalParameterInterface Members

        #region private methods
        /// <summary>
        /// Any edited reference value other than 1 is reset to 1; a value already at 1 is not
        /// rewritten. For example, setting slot 8's reference to 3 puts it back to 1.
        /// </summary>
        private void ProcessRefChange(int intIndex)
        {
            if (this.m_markerRefArray[intIndex].Value != 1)
            {
                this.m_markerRefArray[intIndex].Value = 1;
            }
        }
        #endregion private methods
    }

    /// <summary>
    /// DepInfo Class For Marker Mode Array.
    /// </summary>
    public class DeltaMarkerModeArrayDepInfo : ParameterArrayDepInfo
    {
        #region Public

        /// <summary>
        /// Marker mode Array
        /// </summary>
        public IEnumParameterArray MarkerModeArray
        {
            get
            {
                return this.m_markerModeArray;
            }
        }

        /// <summary>
        /// FSPMeasurement instance
        /// </summary>
        public FSPMeasurement FspMeasInstance
        {
            get
            {
                return this.m_fspMeas;
            }
        }

        /// <summary>
        /// MarkerLine State Array
        /// </summary>
        public IBooleanParameterArray MarkerLineStateArray
        {
            get
            {
                return this.m_markerLineStateArray;
            }
        }

        /// <summary>
        /// Marker Link
        /// </summary>
        public IBooleanParameter DeltaMarkerLink
        {
            get
            {
                return this.m_deltaMarkerLink;
            }
        }
        #endregion Public
        #region private members

        private static Type[] m_sups = { };

        private IEnumParameterArray m_markerModeArray;
        private FSPMeasurement m_fspMeas;
        private IBooleanParameterArray m_markerLineStateArray;
        private IBooleanParameter m_deltaMarkerLink;
        #endregion private members

        #region ExternalParameterInterface Members

        /// <summary>
        /// create new instance.
        /// </summary>
        /// <param name="dict">datadictionary instance.</param>
        /// <param name="theMeas">FSP Measurement instance.</param>
        public DeltaMarkerModeArrayDepInfo(IDataDictionary dict, IMeasurement theMeas) : base(dict.SafeGet<IEnumParameterArray>("MarkerMode"), dict, m_sups)
        {
            this.m_fspMeas = (FSPMeasurement)theMeas;
            // Mode, marker line and delta link parameters come from the measurement, not from the
            // dictionary lookup passed to the base.
            this.m_markerModeArray = this.m_fspMeas.MarkerUI.MarkerModes;
            this.m_markerLineStateArray = this.m_fspMeas.MarkerUI.MarkerLines;
            this.m_deltaMarkerLink = m_fspMeas.DeltaMarkerSF.DeltaMarkerLink;
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void ElementFirstChanged(int indexThatChanged)
        {
            base.ElementFirstChanged(indexThatChanged);
            // Mode edits are processed the same way on first change and on later changes.
            this.ProcessModeChange(indexThatChanged);
        }

        /// <summary>
        /// Same as complex DepInfo's Adjust() method.
        /// This method will update the value of parameter array.
        /// </summary>
        public override void ElementChanged(int indexThatChanged)
        {
            base.ElementChanged(indexThatChanged);
            this.ProcessModeChange(indexThatChanged);
        }
        #endregion ExternalParameterInterface Members
        #region private methods
        /// <summary>
        /// Both the changed slot's mode and slot 0's mode are read before any write.
        /// </summary>
        private void ProcessModeChange(int intIndex)
        {
            MarkerMode markerMode = (MarkerMode)this.MarkerModeArray[intIndex].Value;
            MarkerMode firstMarkerMode = (MarkerMode)this.MarkerModeArray[0].Value;
            // The local markerMode is normalized: slots below 6 treat DELTA as OFF, and slots 6
            // and above treat anything but OFF or DELTA as OFF. The normalized value drives the
            // marker line decision below.
            if (intIndex < 6)
            {
                 if (markerMode == MarkerMode.DELTA)
                 {
                     markerMode = MarkerMode.OFF;
                 }
            }
            else
            {
                 if (markerMode != MarkerMode.OFF && markerMode != MarkerMode.DELTA)
                 {
                     markerMode = MarkerMode.OFF;
                 }
            }

            // A marker line is switched off for any slot whose normalized mode is OFF and for
            // every delta slot (6 and above), whatever its mode.
            if (markerMode == MarkerMode.OFF || intIndex >= 6)
            {
                if (this.MarkerLineStateArray[intIndex].Value)
                {
                    this.MarkerLineStateArray[intIndex].Value = false;
                }
            }

            // Uses slot 0's mode as read at entry. With the reference marker off, the delta link
            // is cleared.
            if (firstMarkerMode == MarkerMode.OFF && this.DeltaMarkerLink.Value)
            {
                this.DeltaMarkerLink.Value = false;
            }

            // rule1Satisfied is true when slots 6–11 are all OFF.
            bool rule1Satisfied = true;
            for (int i = 6; i < 12; i++)
            {
                if ((MarkerMode)this.MarkerModeArray[i].Value != MarkerMode.OFF)
                {
                    rule1Satisfied = false;
                }
            }

            // rule2Satisfied is true when all twelve slots are OFF.
            bool rule2Satisfied = true;
            for (int i = 0; i < 12; i++)
            {
                if ((MarkerMode)this.MarkerModeArray[i].Value != MarkerMode.OFF)
                {
                    rule2Satisfied = false;
                }
            }

            // Since all twelve being OFF implies slots 6–11 are OFF, this test passes exactly when
            // rule1Satisfied holds. With slot 8 in DELTA it fails, and the Pnoise state is left
            // alone.
            if (rule2Satisfied || !rule2Satisfied && rule1Satisfied != false)
            {
                this.FspMeasInstance.DeltaPeakSearchSF.SwitchPnoiseState(intIndex, false);
            }
        }
        #endregion private methods
    }

}
