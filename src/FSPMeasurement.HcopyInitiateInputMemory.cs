/*
 * Wires SCPI commands into the command tree for the FSP measurement and holds the handlers those
 * commands call. The numbered colour-map methods, 15 to 26, forward to one index-based pair that
 * writes or reads the H, S and L entries of the HcopySF arrays. Each AddMeasScpi_ method finds or
 * creates a root node (INITiate, INPut, INPut2 or MMEMory). It then attaches hand-built nodes
 * whose actions call handlers here, such as InitConMeas, InpAttCommand and InpAttQuery, or binds
 * existing parameters to command paths through ScpiExtender. AddMeasScpi_INPut calls
 * AddMeasScpi_INPut2 at its end, so INPut2 is registered only through it.
 */
using Agilent.SA.Data;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.Ccl.Api.UI.Scpi;
using Agilent.SA.FSP;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Agilent.SA.Types;
using Agilent.SA.PlatformDatabase;
using System.Collections;
using System.Threading;

namespace Agilent.SA.Measurements.FSP {
    public partial class FSPMeasurement : GPSAMeasurement {
        /// <summary>
        /// Each numbered wrapper passes its fixed number to the index-based pair below. Because
        /// that index is 1-based, colour-map entry 15 is stored at array position 14.
        /// </summary>
        public void HcopyCmapHslCommand15(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(15, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery15() {
            return HcopyCmapHslQueryIndex(15);
        }
        public void HcopyCmapHslCommand16(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(16, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery16() {
            return HcopyCmapHslQueryIndex(16);
        }
        public void HcopyCmapHslCommand17(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(17, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery17() {
            return HcopyCmapHslQueryIndex(17);
        }
        public void HcopyCmapHslCommand18(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(18, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery18() {
            return HcopyCmapHslQueryIndex(18);
        }
        public void HcopyCmapHslCommand19(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(19, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery19() {
            return HcopyCmapHslQueryIndex(19);
        }
        public void HcopyCmapHslCommand20(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(20, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery20() {
            return HcopyCmapHslQueryIndex(20);
        }
        public void HcopyCmapHslCommand21(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(21, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery21() {
            return HcopyCmapHslQueryIndex(21);
        }
        public void HcopyCmapHslCommand22(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(22, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery22() {
            return HcopyCmapHslQueryIndex(22);
        }
        public void HcopyCmapHslCommand23(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(23, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery23() {
            return HcopyCmapHslQueryIndex(23);
        }
        public void HcopyCmapHslCommand24(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(24, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery24() {
            return HcopyCmapHslQueryIndex(24);
        }
        public void HcopyCmapHslCommand25(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(25, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery25() {
            return HcopyCmapHslQueryIndex(25);
        }
        public void HcopyCmapHslCommand26(double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopyCmapHslCommandIndex(26, dbHsl1, dbHsl2, dbHsl3);
        }
        public ListValue HcopyCmapHslQuery26() {
            return HcopyCmapHslQueryIndex(26);
        }

        /// <summary>
        /// Writes one colour-map entry across three parallel arrays (H, S and L) at position index
        /// - 1, so each array must hold at least index items. Example: index 26 writes element 25
        /// of each array.
        /// </summary>
        public void HcopyCmapHslCommandIndex(int index, double dbHsl1, double dbHsl2, double dbHsl3) {
            HcopySF.HcopyCmapHArray[index - 1].Value = dbHsl1;
            HcopySF.HcopyCmapSArray[index - 1].Value = dbHsl2;
            HcopySF.HcopyCmapLArray[index - 1].Value = dbHsl3;
        }
        /// <summary>
        /// Reads the same position from all three arrays and packs the values into a three-item
        /// list in H, S, L order, matching the argument order of the command.
        /// </summary>
        public ListValue HcopyCmapHslQueryIndex(int index) {
            return new ListValue(
            new double[] { 
            HcopySF.HcopyCmapHArray[index-1].Value, 
            HcopySF.HcopyCmapSArray[index-1].Value,
            HcopySF.HcopyCmapLArray[index-1].Value 
            });
        }

        /// <summary>
        /// Registers :INITiate:CONMeas, with no parameters and no query form. The :INITiate root is
        /// reused if it already exists, so other registrations can share it without creating a
        /// duplicate root.
        /// </summary>
        public void AddMeasScpi_INITiate(ScpiTree theTree) {
            ScpiNode node1 = theTree.FindNode(":INITiate");
            if (node1 == null) {
                node1 = new ScpiNode(":INITiate", null);
                theTree.AddNodeToRoot(node1);
            }
            // The overlapped-operation wrapper hands InitConMeas an event object. On both of its
            // paths, InitConMeas calls Set on that object before it starts its blocking wait.
            OverlappedOperationUIAction observeoverlapcommand = new OverlappedOperationUIAction(
                new DoOverlapOperationDelegate(
                    InitConMeas),
                                null,
                                OverlappedOperationEventDataElement.Instance);
            ScpiCommand inner = new ScpiCommand(null, observeoverlapcommand);
            ScpiNode node2 = new ScpiNode("CONMeas", inner, null);
            node1.AddChild(node2);
        }

        /// <summary>
        /// Runs a continuous-measurement initiate and blocks until its wait ends. _inConMeas is
        /// true for the whole call and is cleared at the end of both paths.
        /// </summary>
        private void InitConMeas(OverlappedOperationEvent obj) {
            _inConMeas = true;//set inConMeas as true
            // The average-count path is taken only when averaging is on and _dirtyMarker is false.
            // In every other case the measurement is aborted and started again.
            if (AverageState.Value && !_dirtyMarker.Value) {
                IIntParameter initiateAverageNumber = DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.InitiateAverageNumber);
                IIntParameter orgAvgNum = AverageNumber;
                // The target is twice the configured initiate count: with InitiateAverageNumber at
                // 10, AverageNumber becomes 20 and the loop below waits for AverageCounter to
                // reach 20. This writes AverageNumber itself, so the doubled value remains after
                // the call returns.
                orgAvgNum.Value = initiateAverageNumber.Value * 2;
                //In Continous Mode, the trace will be cleard shown only one trace.
                //Therefore, trace count must be increased twice the original.
                obj.Set();
                // Polls every 100 ms. The loop ends when the counter reaches the target or when
                // _inConMeas becomes false, so clearing that field ends the wait early.
                while (AverageCounter.Value < orgAvgNum.Value && _inConMeas) {
                    Thread.Sleep(100);//wait 100ms
                }
            } else {
                // In this order: abort, start a new measurement, signal the event, then block in
                // WaitMeasureDone.
                Abort();
                InitiateMeasurement();
                obj.Set();
                WaitMeasureDone();
            }
            _inConMeas = false;
        }
        /// <summary>
        /// Registers the INPut commands in three steps: a hand-built ATTenuation command and query,
        /// then parameter bindings made through ScpiExtender, then the INPut2 node.
        /// </summary>
        public void AddMeasScpi_INPut(ScpiTree theTree) {
            ScpiNode node1 = theTree.FindNode("INPut");
            if (node1 == null) {
                node1 = theTree.AddNodeToRoot("INPut");
            }
            Hashtable dictPlatform = DataDictionary.SafeGet<Hashtable>("PlatformDatabase");
            double dbMechAttenMax = (double)dictPlatform["MaxMechAttenuation"];
            #region INPut:ATT or INPut:ATTenuation - mechanical attenuation
            // The command and the query each get their own data element with the same settings: a
            // relative-amplitude value bounded by numeric constraints of -1000 and 1000. A value
            // accepted here is then range-checked again in InpAttCommand against the Mechanical
            // Atten limits.
            FixedUnitDataElement datael = new FixedUnitDataElement(10, typeof(RelativeAmplitudeUnit), AccuracyFactory.Fixed(0), false, new NumericConstraint(-1000), new NumericConstraint(1000));
            ScpiNumericParameter par1 = new ScpiNumericParameter(datael);
            DoubleCommandUIActionDelegate actionattcommand = new DoubleCommandUIActionDelegate(InpAttCommand);
            CommandUIAction action2 = new CommandUIAction(actionattcommand, null, datael);
            ScpiCommand inner = new ScpiCommand(new ScpiParameter[1] { par1 }, action2);

            FixedUnitDataElement datael2 = new FixedUnitDataElement(10, typeof(RelativeAmplitudeUnit), AccuracyFactory.Fixed(0), false, new NumericConstraint(-1000), new NumericConstraint(1000));
            ScpiNumericParameter par2 = new ScpiNumericParameter(datael2);
            DoubleQueryUIActionDelegate actiondelegateattquery = new DoubleQueryUIActionDelegate(InpAttQuery);
            QueryUIAction actionatt = new QueryUIAction(actiondelegateattquery, datael2, null);
            ScpiQuery innerquery = new ScpiQuery(null, actionatt, par2);
            ScpiNode innernode = new ScpiNode("ATTenuation", inner, innerquery);

            node1.AddChild(innernode);
            #endregion
            // Binds TotalAtten to the :INPut:XA:ATTenuation:TOTal path for both setting and
            // reading.
            IRelativeAmplitudeParameter pval = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("TotalAtten");
            ScpiExtender.SetScpiCommand(pval, ":INPut:XA:ATTenuation:TOTal");
            ScpiExtender.SetScpiQuery(pval, ":INPut:XA:ATTenuation:TOTal");
            // This call runs before the two INPut:MIXer bindings below, which bind mixer power and
            // mixer auto under that same path.
            Agilent.SA.FSP.FSPApplication.DeleteScpiNode(theTree, "INPut:MIXer");
            IAmplitudeParameter mixerpower = InputSF.InputMixerPower;
            ScpiExtender.SetScpiCommand(mixerpower, "INPut:MIXer[:POWer]");
            ScpiExtender.SetScpiQuery(mixerpower, "INPut:MIXer[:POWer]");
            IBooleanParameter mixerauto = InputSF.InputMixerAuto;
            ScpiExtender.SetScpiCommand(mixerauto, "INPut:MIXer:AUTO");
            ScpiExtender.SetScpiQuery(mixerauto, "INPut:MIXer:AUTO");
            // InputUportState is bound to two INPut paths here and to a third under INPut2, so all
            // three set and read the same parameter.
            IBooleanParameter uportstate1 = InputSF.InputUportState;
            ScpiExtender.SetScpiCommand(uportstate1, ":INPut:XA:ATTenuation:PROTection[:STATe]");
            ScpiExtender.SetScpiQuery(uportstate1, ":INPut:XA:ATTenuation:PROTection[:STATe]");
            IBooleanParameter uportstate2 = InputSF.InputUportState;
            ScpiExtender.SetScpiCommand(uportstate2, "INPut:UPORt:STATe");
            ScpiExtender.SetScpiQuery(uportstate2, "INPut:UPORt:STATe");
            // OUTPut:UPORt:STATe is bound to a separate parameter, OututUportState, even though it
            // is registered from this INPut method.
            IBooleanParameter uportstate3 = InputSF.OututUportState;
            ScpiExtender.SetScpiCommand(uportstate3, "OUTPut:UPORt:STATe");
            ScpiExtender.SetScpiQuery(uportstate3, "OUTPut:UPORt:STATe");

            //New INPut2 node for indexable protection commands
            AddMeasScpi_INPut2(theTree);
        }

        /// <summary>
        /// Adds the INPut2 root if it is absent and binds its protection path to InputUportState,
        /// the same parameter used by INPut:UPORt:STATe.
        /// </summary>
        private void AddMeasScpi_INPut2(ScpiTree theTree) {
            ScpiNode node1 = theTree.FindNode("INPut2");
            if (node1 == null) {
                node1 = theTree.AddNodeToRoot("INPut2");
            }

            IBooleanParameter uportstate = InputSF.InputUportState;
            ScpiExtender.SetScpiCommand(uportstate, ":INPut2:ATTenuation:PROTection[:STATe]");
            ScpiExtender.SetScpiQuery(uportstate, ":INPut2:ATTenuation:PROTection[:STATe]");
        }

        /// <summary>
        /// Sets Mechanical Atten from a SCPI value. An in-range value is stored as given. A value
        /// above MaxValue or below MinValue, with DataOutOfRangeDetection On, is clamped to that
        /// limit and a DataOutOfRange error naming both numbers is posted. Example: with MaxValue
        /// 70, sending 75 stores 70. When detection is not On, an out-of-range value leaves the
        /// parameter unchanged.
        /// </summary>
        public void InpAttCommand(double dbPct) {
            IEnumParameter pardataoutofrange = DataDictionary.SafeGet<IEnumParameter>("DataOutOfRangeDetection");
            IRelativeAmplitudeParameter parmechaten = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("Mechanical Atten");
            if (dbPct > parmechaten.MaxValue) {
                if ((OnOff)pardataoutofrange.Value == OnOff.On) {
                    IMessageService ims = InstrumentServiceProvider.GetService<IMessageService>();
                    // The clamp below still happens when no message service is found; only the
                    // error message is skipped.
                    if (ims != null) {
                        string str = @"The value " + dbPct.ToString() + @" was clipped to the maximum value of " + parmechaten.MaxValue.ToString() + @".";
                        ims.PostErrorMsg(ScpiStatusNumber.DataOutOfRange, str);
                    }
                    parmechaten.Value = parmechaten.MaxValue;
                    return;
                }
            } else if (dbPct < parmechaten.MinValue) {
                if ((OnOff)pardataoutofrange.Value == OnOff.On) {
                    IMessageService ims = InstrumentServiceProvider.GetService<IMessageService>();
                    if (ims != null) {
                        string str = @"The value " + dbPct.ToString() + @" was clipped to the minimum value of " + parmechaten.MinValue.ToString() + @".";
                        ims.PostErrorMsg(ScpiStatusNumber.DataOutOfRange, str);
                    }
                    parmechaten.Value = parmechaten.MinValue;
                    return;
                }
            } else {
                parmechaten.Value = dbPct;
            }
        }
        /// <summary>
        /// Returns the current Mechanical Atten value, so the query reports any clamped value that
        /// InpAttCommand stored.
        /// </summary>
        public double InpAttQuery() {
            IRelativeAmplitudeParameter parmechaten = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("Mechanical Atten");
            return parmechaten.Value;
        }
        /// <summary>
        /// Registers the MMEMory commands. Most entries bind existing HcopySF or MmemorySF
        /// parameters to paths; only LOAD:AUTO and CLEar:STATe are built as nodes by hand.
        /// </summary>
        public void AddMeasScpi_MMEMory(ScpiTree theTree) {
            ScpiNode node1 = theTree.FindNode("MMEMory");
            if (node1 == null) {
                node1 = theTree.AddNodeToRoot("MMEMory");
            }
            ScpiExtender.SetScpiCommand(
                HcopySF.HcopyDestination[0], ":MMEMory:INITialize");//invoke even disable. All Destination buttons takes on this scpi command
            #region :MMEMory:LOAD:AUTO File
            // LOAD:AUTO takes an integer followed by a string, with initial values 1 and empty.
            // The action passes them to MmemLoadAutoCommand in that order.
            IntDataElement integerdata = new IntDataElement(1);
            StringDataElement stringdata = new StringDataElement("");
            DecimalNumericParameter<int> parint = new DecimalNumericParameter<int>(integerdata);
            StringParameter parstring = new StringParameter(stringdata);
            MmemLoadAutoCommandUIActionDelegate action = new MmemLoadAutoCommandUIActionDelegate(MmemLoadAutoCommand);
            CommandUIAction action2 = new CommandUIAction(action, null, integerdata, stringdata);
            ScpiCommand innercommand = new ScpiCommand(new ScpiParameter[2] { parint, parstring }, action2);
            // LOAD is looked up first so that AUTO joins an existing LOAD node instead of creating
            // a second one; CLEar below follows the same pattern.
            ScpiNode innoder = node1.FindChild("LOAD");
            if (innoder == null) {
                innoder = node1.AddChild("LOAD");
            }
            ScpiNode innerinner = new ScpiNode("AUTO", innercommand, null);
            innoder.AddChild(innerinner);
            #endregion//LOAD ENDS</:MMEMory:LOAD:AUTO File>

            ScpiExtender.SetScpiCommand(HcopySF.HcopyDestination[0], ":MMEMory:MSIS");//this is just a dummy scpi. 
            ScpiExtender.SetScpiCommand(MmemorySF.MmemoryName, ":MMEMory:NAME");
            ScpiExtender.SetScpiQuery(MmemorySF.MmemoryName, ":MMEMory:NAME");

            #region :MMEMORY:CLEar:STATe - current state
            ScpiNode innoder1 = node1.FindChild("CLEar");
            if (innoder1 == null) {
                innoder1 = node1.AddChild("CLEar");
            }
            ScpiNode innerinner1 = new ScpiNode("STATe", innercommand, null);
            innoder1.AddChild(innerinner1);
            #endregion//<:MMEMORY:CLEar:STATe - current state>

            ScpiExtender.SetImmediateActionCommand(HcopySF.HcopyItemAll, ":MMEMory:CLEar:ALL");//Very same command executes when in Select:All For MMEM select ALL

            // The select-item paths are bound to two booleans in turn. HWSettings, LINes:ALL and
            // TRANsducer:ALL share MmemoryNoUseOnBoolean, while TRACe and SCData share
            // MmemoryNoUseOffBoolean.
            ScpiExtender.SetScpiCommand(MmemorySF.MmemoryNoUseOnBoolean, ":MMEMory:SELect[:ITEM]:HWSettings");
            ScpiExtender.SetScpiQuery(MmemorySF.MmemoryNoUseOnBoolean, ":MMEMory:SELect[:ITEM]:HWSettings");

            ScpiExtender.SetScpiCommand(MmemorySF.MmemoryNoUseOffBoolean, ":MMEMory:SELect[:ITEM]:TRACe[:ACTive]");
            ScpiExtender.SetScpiQuery(MmemorySF.MmemoryNoUseOffBoolean, ":MMEMory:SELect[:ITEM]:TRACe[:ACTive]");

            ScpiExtender.SetScpiCommand(MmemorySF.MmemoryNoUseOnBoolean, ":MMEMory:SELect[:ITEM]:LINes:ALL");
            ScpiExtender.SetScpiQuery(MmemorySF.MmemoryNoUseOnBoolean, ":MMEMory:SELect[:ITEM]:LINes:ALL");

            ScpiExtender.SetScpiCommand(MmemorySF.MmemoryNoUseOffBoolean, ":MMEMory:SELect[:ITEM]:SCData");
            ScpiExtender.SetScpiQuery(MmemorySF.MmemoryNoUseOffBoolean, ":MMEMory:SELect[:ITEM]:SCData");

            ScpiExtender.SetScpiCommand(MmemorySF.MmemoryNoUseOnBoolean, ":MMEMory:SELect[:ITEM]:TRANsducer:ALL");
            ScpiExtender.SetScpiQuery(MmemorySF.MmemoryNoUseOnBoolean, ":MMEMory:SELect[:ITEM]:TRANsducer:ALL");

            // ALL, NONE and DEFault are all immediate actions on HcopyItemAll, the same parameter
            // used for :MMEMory:CLEar:ALL.
            ScpiExtender.SetImmediateActionCommand(HcopySF.HcopyItemAll, ":MMEMory:SELect[:ITEM]:ALL");
            ScpiExtender.SetImmediateActionCommand(HcopySF.HcopyItemAll, ":MMEMory:SELect[:ITEM]:NONE");
            ScpiExtender.SetImmediateActionCommand(HcopySF.HcopyItemAll, ":MMEMory:SELect[:ITEM]:DEFault");
            // COMMent is one more path bound to HcopyDestination[0], which also carries
            // :MMEMory:INITialize and :MMEMory:MSIS.
            ScpiExtender.SetScpiCommand(HcopySF.HcopyDestination[0], ":MMEMory:COMMent");
        }
        public void MmemLoadAutoCommand(int intIndex, string strFile) {
        }
    }
}
