/*
 * Registers the FSP measurement's SCPI commands, applies its SCPI error-reporting settings, keeps
 * the FFT limit width in step with its selector, and manages buffers and sub-measurements across
 * the measurement's lifecycle. AddScpi is the entry point for command registration: it stores the
 * tree, replays the disabled error-detection settings against it, runs the base and
 * measurement-specific builders, and registers application-level node maps. PrepareResources and
 * ReleaseResources bracket data acquisition by sizing and resetting the copy, ACLR and CCDF
 * segments and by switching the ACP engine and the IQ MAC on and off. CreateParameterGroups builds
 * the trace holders, read/fetch support and ACP members.
 */
namespace Agilent.SA.Measurements.FSP {
    using Agilent.Common.MemoryManager;
    using Agilent.Physics;
    using Agilent.SA.AppCommon;
    using Agilent.SA.Application;
    using Agilent.SA.Application.ResourceCatalog;
    using Agilent.SA.Data;
    using Agilent.SA.FSP;
    using Agilent.SA.Instrument;
    using Agilent.SA.Instrument.Shared;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.MAC;
    using Agilent.SA.Measurements;
    using Agilent.SA.Types;
    using Agilent.SA.Utils;
    using Keysight.Ccl.Api;
    using Keysight.Ccl.Api.UI.Scpi;
    using Keysight.SA.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class FSPMeasurement : GPSAMeasurement {
        /// <summary>
        /// Handles a change of the data-out-of-range detection setting by turning the
        /// SenseDataTooBig event off or on in the SCPI error queue. The
        /// _dataOutOfRangeDisableExecuted flag records whether this handler has already disabled
        /// it, so the queue change happens only on an actual transition and repeated selections
        /// only post an "already" message.
        /// </summary>
        private void DataOutOfRangeDetection_AfterValueChanged(object sender, EventArgs e) {
            // Both messages default to shown, so a call with plain EventArgs or null posts them;
            // only ErrorDetectionEventArgs can suppress either one.
            bool isShowMessageOn = true;
            bool isShowMessageOff = true;
            ErrorDetectionEventArgs errArg = e as ErrorDetectionEventArgs;
            if (errArg != null) {
                isShowMessageOn = errArg.ShowONMessage;
                isShowMessageOff = errArg.ShowOFFMessage;
            }

            #region for -222 error
            // Nothing happens while no tree is stored. AddScpi stores the tree first and then
            // calls this handler itself when the setting is Off, so an Off chosen before any tree
            // existed is still applied.
            if (this.m_currentScpiTree != null) {
                if (_dataOutOfRangeDetection.Value == OnOff.Off) // refers to the event of -222 error
                {
                    // The first Off disables the event and sets the flag; any later Off while the
                    // flag is set only reports that the report is already disabled.
                    if (!_dataOutOfRangeDisableExecuted) {
                        m_currentScpiTree.StatusSystem.ScpiErrorQueue.SADisableEvent(ScpiStatusNumber.SenseDataTooBig);

                        if (isShowMessageOff)
                            _messageServiceRef.PostAdvisoryMsg("The data out of range report is disabled.");
                        // The Contains check keeps DisabledEvents free of duplicates when the same
                        // event is disabled more than once.
                        if (!_messageServiceRef.DisabledEvents.Contains(ScpiStatusNumber.SenseDataTooBig)) {
                            _messageServiceRef.DisabledEvents.Add(ScpiStatusNumber.SenseDataTooBig);
                        }
                        this._dataOutOfRangeDisableExecuted = true;
                    } else {
                        if (isShowMessageOff)
                            _messageServiceRef.PostAdvisoryMsg("The data out of range report is already disabled.");
                    }
                } else // On selected
                  {
                    // Re-enabling happens only if this handler disabled the event earlier;
                    // otherwise On just reports that the report is already enabled.
                    if (this._dataOutOfRangeDisableExecuted) {
                        m_currentScpiTree.StatusSystem.ScpiErrorQueue.SAEnableEvent(ScpiStatusNumber.SenseDataTooBig);

                        if (isShowMessageOff)
                            _messageServiceRef.PostAdvisoryMsg("The data out of range report is enabled.");
                        // The event is removed only if present, so enabling leaves DisabledEvents
                        // unchanged when another path already removed it.
                        if (_messageServiceRef.DisabledEvents.Contains(ScpiStatusNumber.SenseDataTooBig))
                            _messageServiceRef.DisabledEvents.Remove(ScpiStatusNumber.SenseDataTooBig);
                        this._dataOutOfRangeDisableExecuted = false;
                    } else {
                        if (isShowMessageOn)
                            _messageServiceRef.PostAdvisoryMsg("The data out of range report is already enabled.");
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Converts the FftLimitWidthSel enum into a concrete FftLimitWidth value and clears
        /// FftLimitWidthAuto. For Auto or any unlisted value it only sets Auto to true and leaves
        /// the width as it was.
        /// </summary>
        public void AdjustFFTLimitWidth() {
            // The platform width table is read from the data dictionary on every call, so the two
            // table-derived widths follow whatever table is loaded at that moment.
            Hashtable hash = DataDictionary.SafeGet<Hashtable>("PlatformDatabase");
            List<double> widthList = (List<double>)hash["FftWidths"];

            // The last table entry becomes the MaxXMHz width. The table must hold at least two
            // entries, because the next line also reads the second-to-last one.
            double max = widthList[widthList.Count - 1];
            double max40m = -1;
            // The second-to-last entry is kept only when it exceeds 40e6; otherwise max40m stays
            // -1. For a table ending {45e6, 160e6}: max is 160e6 and max40m is 45e6. For one
            // ending {25e6, 40e6}: max is 40e6 and max40m is -1.
            if (widthList[widthList.Count - 2] > 40e6) {
                // There are models with 35M. 
                max40m = widthList[widthList.Count - 2];
            }
            IEnumParameter fftLimitWidthSelector = DataDictionary.SafeGet<IEnumParameter>("FftLimitWidthSel");
            IBooleanParameter fftLimitWidthAuto = DataDictionary.SafeGet<IBooleanParameter>("FftLimitWidthAuto");
            IFrequencyParameter fftLimitWidth = DataDictionary.SafeGet<IFrequencyParameter>("FftLimitWidth");
            // Each fixed case writes the width and then sets Auto false, so choosing a specific
            // limit always takes the width out of auto.
            switch ((MAXFFTWidth)fftLimitWidthSelector.Value) {
                case MAXFFTWidth.Max4kHz:
                    fftLimitWidth.Value = 4010.0;
                    fftLimitWidthAuto.Value = false;
                    break;
                case MAXFFTWidth.Max30kHz:
                    fftLimitWidth.Value = 28810.0;
                    fftLimitWidthAuto.Value = false;
                    break;
                case MAXFFTWidth.Max200kHz:
                    fftLimitWidth.Value = 167400.0;
                    fftLimitWidthAuto.Value = false;
                    break;
                case MAXFFTWidth.Max500kHz:
                    fftLimitWidth.Value = 411900.0;
                    fftLimitWidthAuto.Value = false;
                    break;
                case MAXFFTWidth.Max7d99MHz:
                    fftLimitWidth.Value = 7.99E+6;
                    fftLimitWidthAuto.Value = false;
                    break;
                case MAXFFTWidth.Max10MHz:
                    fftLimitWidth.Value = 10E+6;
                    fftLimitWidthAuto.Value = false;
                    break;
                case MAXFFTWidth.Max25MHz:
                    fftLimitWidth.Value = 25E+6;
                    fftLimitWidthAuto.Value = false;
                    break;
                case MAXFFTWidth.Max40MHz:
                    fftLimitWidth.Value = 40E+6;
                    fftLimitWidthAuto.Value = false;
                    break;
                // Max35MHz takes the table-derived max40m instead of a constant, so the value it
                // writes depends on the loaded table, as traced above.
                case MAXFFTWidth.Max35MHz:
                    fftLimitWidth.Value = max40m;
                    fftLimitWidthAuto.Value = false;
                    break;
                case MAXFFTWidth.MaxXMHz:
                    fftLimitWidth.Value = max;
                    fftLimitWidthAuto.Value = false;
                    break;
                // Auto does not touch FftLimitWidth; the previous numeric width remains in the
                // parameter while Auto is true.
                case MAXFFTWidth.Auto:
                    fftLimitWidthAuto.Value = true;
                    break;
                default:
                    fftLimitWidthAuto.Value = true;
                    break;
            }
        }

        /// <summary>
        /// The base class restores the state first. The width is then recomputed from the recalled
        /// selector only when the recalled data holds the platform table and all three FFT limit
        /// keys, so partial recalls keep the width as the base restored it.
        /// </summary>
        public override void RecallingState(Hashtable data) {
            base.RecallingState(data);
            if (data.Contains("PlatformDatabase") && data.Contains("FftLimitWidthSel") && data.Contains("FftLimitWidth") && data.Contains("FftLimitWidthAuto")) {
                AdjustFFTLimitWidth();
            }
        }

        /// <summary>
        /// Builds the measurement's SCPI tree. The order matters: the tree is stored before the
        /// error-detection handlers run, the base commands are added before the measurement
        /// builders, and the INP:ATT copies are made last because they read nodes that exist only
        /// after the builders have run.
        /// </summary>
        public override void AddScpi(ScpiTree theTree) {
            m_currentScpiTree = theTree;

            #region Adjust the settings of the INV&-224 error
            // Only Off settings are replayed here, with the On message suppressed and the Off
            // message shown. An On setting needs no action because the event is enabled unless a
            // handler disabled it.
            if (_invalidCharacterDetection.Value == OnOff.Off) {
                InvalidCharacterDetection_AfterValueChanged(_invalidCharacterDetection, new ErrorDetectionEventArgs() { ShowONMessage = false, ShowOFFMessage = true });
            }
            if (_dataOutOfRangeDetection.Value == OnOff.Off) {
                DataOutOfRangeDetection_AfterValueChanged(_dataOutOfRangeDetection, new ErrorDetectionEventArgs() { ShowONMessage = false, ShowOFFMessage = true });
            }
            #endregion

            base.AddScpi(theTree);

            SAScpiFactory saScpiFactory = new SAScpiFactory();
            // The factory is grouped under the application's name, and the application's current
            // tree is updated to the tree being built, so the factory and application refer to the
            // same tree.
            saScpiFactory.GroupName = ((FSPApplication)this.ParentApplication).ApplicationName;
            ((FSPApplication)this.ParentApplication).CurrentScpiTree = theTree;
            saScpiFactory.ScpiTree = ((FSPApplication)this.ParentApplication).CurrentScpiTree;
            // The extender table is emptied before the builders run and before AddScpiExtender
            // registers it, so entries from an earlier AddScpi call do not remain.
            this.ScpiExtender.ScpiTable.Clear();

            AddMeasScpi(theTree);
            AddAppScpi(theTree);

            // The extender is registered after both AddMeasScpi and AddAppScpi have run, under
            // this measurement's Name with the label "Meas SCPI".
            ScpiUtil.AddScpiExtender(saScpiFactory, this.ScpiExtender, this.Name, "Meas SCPI");

            // nodeCoupled is INP:ATT and attNode is INP:XA:ATT. None of these lookups is
            // null-checked, so the code relies on every one of these nodes being present in the
            // tree at this point.
            ScpiNode nodeRoot = theTree.FindNode("INP");
            ScpiNode nodeCoupled = nodeRoot.FindChild("ATT");

            ScpiNode attNode = theTree.FindNode("INP").FindChild("XA").FindChild("ATT");
            ScpiNode nodeTotal = attNode.FindChild("TOTal");
            ScpiNode nodeProtect = attNode.FindChild("PROTection");
            ScpiNode nodeAuto = attNode.FindChild("AUTO");

            // Deep copies of TOTal, PROTection and AUTO are attached under INP:ATT while the
            // originals stay under INP:XA:ATT, so these commands can be reached through both
            // paths.
            nodeCoupled.AddChild(nodeTotal.DeepCopy());
            nodeCoupled.AddChild(nodeProtect.DeepCopy());
            nodeCoupled.AddChild(nodeAuto.DeepCopy());
        }

        /// <summary>
        /// Runs the per-subsystem command builders in a fixed order. The MMEMory commands are added
        /// only when the license allows disk access, so without it that subsystem is absent from
        /// the tree.
        /// </summary>
        private void AddMeasScpi(ScpiTree theTree) {
            AddMeasScpi_CALCulateDELTamarker(theTree);
            AddMeasScpi_CALCulateLIMit(theTree);
            AddMeasScpi_CALCulateMARKer(theTree);
            AddMeasScpi_CALCulate(theTree);
            AddMeasScpi_CALCulateSTATistics(theTree);
            AddMeasScpi_CALCulateTHReshold(theTree);
            AddMeasScpi_CALibration(theTree);
            AddMeasScpi_DISPlay(theTree);
            AddMeasScpi_HCOPy(theTree);
            AddMeasScpi_INITiate(theTree);
            AddMeasScpi_INPut(theTree);
            if (LicenseUtil.IsDiskAccessAllowed) {
                AddMeasScpi_MMEMory(theTree);
            }
            AddMeasScpi_SENSe(theTree);
            AddMeasScpi_SENSe_R2D2(theTree);
            AddMeasScpi_SYSTem(theTree);
            AddMeasScpi_STATus(theTree);
            AddMeasScpi_TRACe(theTree);
            AddMeasScpi_TRIGger(theTree);
        }

        /// <summary>
        /// Pairs each listed command path with the node found for it in this tree and appends the
        /// pairs to the application's RSRLCNodesFSU list (six entries) and RSRLCNodesFSE list (the
        /// rest). Nothing here clears those lists before appending, so each call adds its entries
        /// after any already held.
        /// </summary>
        private void AddAppScpi(ScpiTree theTree) {
            // This method adds measure application scpi layer for rsrlc and various... 
            var application = (FSPApplication)this.ParentApplication;
            // Every ScpiNodeMap keeps the path text together with the node that FindScpiNode
            // returns for that same path, so both values come from one string.
            application.RSRLCNodesFSU.Add(new FSPApplication.ScpiNodeMap("CALCulate:LIMit:ACTive",
                                        FSPApplication.FindScpiNode(theTree, "CALCulate:LIMit:ACTive")));
            application.RSRLCNodesFSU.Add(new FSPApplication.ScpiNodeMap("CALCulate:DELTamarker:LINK",
                                        FSPApplication.FindScpiNode(theTree, "CALCulate:DELTamarker:LINK")));
            application.RSRLCNodesFSU.Add(new FSPApplication.ScpiNodeMap("CALCulate:DELTamarker:FUNCtion:PNOise:AUTO",
                                        FSPApplication.FindScpiNode(theTree, "CALCulate:DELTamarker:FUNCtion:PNOise:AUTO")));
            application.RSRLCNodesFSU.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:CCDF:X",
                                        FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:CCDF:X")));
            application.RSRLCNodesFSU.Add(new FSPApplication.ScpiNodeMap("CALCulate:MARKer:MAXimum:AUTO",
                                        FSPApplication.FindScpiNode(theTree, "CALCulate:MARKer:MAXimum:AUTO")));
            application.RSRLCNodesFSU.Add(new FSPApplication.ScpiNodeMap("CALCulate:MARKer:MINimum:AUTO",
                                        FSPApplication.FindScpiNode(theTree, "CALCulate:MARKer:MINimum:AUTO")));

            // From here on, every entry goes to RSRLCNodesFSE rather than RSRLCNodesFSU.
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:DELTamarker:FUNCtion:FIXed:RPOint:MAXimum:PEAK",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:DELTamarker:FUNCtion:FIXed:RPOint:MAXimum:PEAK")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:MARKer:X:SLIMits:LEFT",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:MARKer:X:SLIMits:LEFT")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:MARKer:X:SLIMits:RIGHt",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:MARKer:X:SLIMits:RIGHt")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:MARKer:Y:PERCent",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:MARKer:Y:PERCent")));

            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:APD:STATe",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:APD:STATe")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:CCDF:STATe",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:CCDF:STATe")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:NSAMples",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:NSAMples")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:SCALe:AUTO",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:SCALe:AUTO")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:SCALe:X:RLEVel",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:SCALe:X:RLEVel")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:SCALe:X:RANGe",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:SCALe:X:RANGe")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:SCALe:Y:UPPer",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:SCALe:Y:UPPer")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:SCALe:Y:LOWer",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:SCALe:Y:LOWer")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:PRESet",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:PRESet")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("CALCulate:STATistics:RESult",
                            FSPApplication.FindScpiNode(theTree, "CALCulate:STATistics:RESult")));

            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("DISPlay:WINDow:SIZE",
                            FSPApplication.FindScpiNode(theTree, "DISPlay:WINDow:SIZE")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("HCOPy:CMAP:HSL",
                            FSPApplication.FindScpiNode(theTree, "HCOPy:CMAP:HSL")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("HCOPy:CMAP:PDEFined",
                            FSPApplication.FindScpiNode(theTree, "HCOPy:CMAP:PDEFined")));

            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("INPut:EATTenuation:AUTO",
                            FSPApplication.FindScpiNode(theTree, "INPut:EATTenuation:AUTO")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("INPut:EATTenuation:STATe",
                            FSPApplication.FindScpiNode(theTree, "INPut:EATTenuation:STATe")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("INPut:GAIN:STATe",
                            FSPApplication.FindScpiNode(theTree, "INPut:GAIN:STATe")));

            // The BANDwidth and BWIDth spellings of the resolution-bandwidth type are registered
            // as two separate entries, each with its own lookup.
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:BANDwidth:RESolution:TYPE",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:BANDwidth:RESolution:TYPE")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:BWIDth:RESolution:TYPE",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:BWIDth:RESolution:TYPE")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:CORRection:EGAin:INPut:MAGNitude",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:CORRection:EGAin:INPut:MAGNitude")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:POWer:ACHannel:TXCHannel:COUNt",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:POWer:ACHannel:TXCHannel:COUNt")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:POWer:ACHannel:REFerence:TXCHannel:AUTO",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:POWer:ACHannel:REFerence:TXCHannel:AUTO")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:POWer:ACHannel:REFerence:TXCHannel:MANual",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:POWer:ACHannel:REFerence:TXCHannel:MANual")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:POWer:ACHannel:PRESet:RLEVel",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:POWer:ACHannel:PRESet:RLEVel")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:POWer:HSPeed",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:POWer:HSPeed")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:POWer:NCORrection",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:POWer:NCORrection")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:POWer:TRACe",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:POWer:TRACe")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("[:SENSe]:SWEep:POINts",
                            FSPApplication.FindScpiNode(theTree, "[:SENSe]:SWEep:POINts")));

            // Error-list and clear-all commands are registered alongside the measurement commands
            // in the same FSE list.
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("SYSTem:ERRor:LIST",
                            FSPApplication.FindScpiNode(theTree, "SYSTem:ERRor:LIST")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("SYSTem:ERRor:CLEar:ALL",
                            FSPApplication.FindScpiNode(theTree, "SYSTem:ERRor:CLEar:ALL")));

            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("TRACe:IQ:DATA",
                            FSPApplication.FindScpiNode(theTree, "TRACe:IQ:DATA")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("TRACe:IQ:SET",
                            FSPApplication.FindScpiNode(theTree, "TRACe:IQ:SET")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("TRACe:IQ:SRATe",
                            FSPApplication.FindScpiNode(theTree, "TRACe:IQ:SRATe")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("TRACe:IQ:STATe",
                            FSPApplication.FindScpiNode(theTree, "TRACe:IQ:STATe")));

            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("TRIGger:SEQuence:LEVel:IFPower",
                            FSPApplication.FindScpiNode(theTree, "TRIGger:SEQuence:LEVel:IFPower")));
            application.RSRLCNodesFSE.Add(new FSPApplication.ScpiNodeMap("TRIGger:SEQuence:LEVel:RFPower",
                            FSPApplication.FindScpiNode(theTree, "TRIGger:SEQuence:LEVel:RFPower")));
        }
        /// <summary>
        /// Creates the shared trace-data adapter and then the OBW, channel-power and CCDF
        /// measurements. The adapter must exist first because all three receive it, so they read
        /// through one adapter.
        /// </summary>
        public void InitializeOtherMeasurements() {
            // The adapter gets the data dictionary's ICollection SyncRoot as its lock object,
            // tying its access to the dictionary's synchronization object.
            m_traceDataAdapter = new FSPTraceDataAdapter(GpsaEngine, FspIqMac.FspIqMacEngine, ((System.Collections.ICollection)this.DataDictionary).SyncRoot);
            m_obwMeas = new OBWidthMeasurement(m_traceDataAdapter, (FSPApplication)base._parentApp, ArrayManagerObserver);
            m_chpMeas = new CHPowerMeasurement(m_traceDataAdapter, (FSPApplication)base._parentApp);
            m_ccdfMeas = new CCDFMeasurement(m_traceDataAdapter, (FSPApplication)base._parentApp, ArrayManagerObserver, FspIqMac);
        }

        public override void PrepareResources() {
            base.PrepareResources();

            base.AllocSegment<float>(m_RawIQDataTrace_Copy, 2 * this.MAX_ACQ_POINTS);
            m_RawIQDataTrace_Copy.Resize(0);
            base.AllocSegment<float>(m_RfEnvelopeTrace_Copy, this.MAX_ACQ_POINTS);
            m_RfEnvelopeTrace_Copy.Resize(0);
            base.AllocSegment<float>(m_ITrace_Copy, this.MAX_ACQ_POINTS);
            m_ITrace_Copy.Resize(0);
            base.AllocSegment<float>(m_QTrace_Copy, this.MAX_ACQ_POINTS);
            m_QTrace_Copy.Resize(0);

            var sweepPointsParameter = this.DataDictionary.SafeGet<IIntParameter>("Sweep Points");
            // The ACLR buffer is sized to the Sweep Points parameter's MaxValue, so any allowed
            // point count fits. The ACP engine is enabled and noise correction re-acquired before
            // the buffer is resized to 0.
            base.AllocSegment<float>(m_aclrRawData, sweepPointsParameter.MaxValue);
            m_acprEngine.Enabled = true;

            ReAcqNoiseCorrection(this, null);

            m_aclrRawData.Resize(0);
            // The format string is the fixed "{0:A5}" prefix followed by the unit's name; for a
            // unit named dBm it would be "{0:A5}dBm".
            if (this.DataDictionary.Contains("UnitConversionForYAxisUnit")) {

                IAmplitudeParameter p = DataDictionary.SafeGet<IAmplitudeParameter>("UnitConversionForYAxisUnit");
                p.FormatString = "{0:A5}" + p.AmplitudeUnit.ToString();
            }
            // Each CCDF segment is allocated with 5001 doubles; InitializeArray below then resets
            // each length to 0 while keeping that capacity.
            for (int i = 0; i < m_ccdfTraceArraySegment.Length; i++) {
                base.AllocSegment<double>(m_ccdfTraceArraySegment[i], 5001);
            }
            // The IQ MAC is enabled before its own PrepareResources, and the trigger-parameter
            // resources are prepared last.
            m_fspIqMac.Enabled = true;

            m_fspIqMac.PrepareResources();
            InitializeArray();
            _triggerParamEvents.PrepareResources();
        }

        /// <summary>
        /// Undoes PrepareResources roughly in reverse: the measurement's own state is torn down
        /// first and the base is released last.
        /// </summary>
        public override void ReleaseResources() {
            // Disabling the ACP engine, marking its results not ready and dropping the averaged
            // results all happen under m_lock, so code taking the same lock sees all three changes
            // together.
            lock (this.m_lock) {
                m_acprEngine.Enabled = false;
                m_acpResultsHolder.IsDataReady = false;
                this.m_averagedAbsResults = null;
                this.m_averagedRelResults = null;
            }
            // CCDF segments are reset to zero length; they keep their allocations until the base
            // release that follows.
            InitializeArray();
            // The IQ MAC is disabled before its ReleaseResources, the mirror of the
            // enable-then-prepare order in PrepareResources.
            m_fspIqMac.Enabled = false;
            m_fspIqMac.ReleaseResources();
            base.ReleaseResources();
        }

        /// <summary>
        /// Sets every CCDF segment's length to 0 without freeing it; this is used both after
        /// allocation and during release.
        /// </summary>
        private void InitializeArray() {
            foreach (ArraySegmentEx<double> seg in m_ccdfTraceArraySegment) {
                seg.Resize(0);
            }
        }

        /// <summary>
        /// Builds the measurement's parameter-related objects after the base groups and data
        /// objects exist. The MeasReadFetch is created with this measurement's ScpiName and
        /// UpdateMeasReadFetchData as its list query delegate.
        /// </summary>
        protected override void CreateParameterGroups() {
            base.CreateParameterGroups();
            this.InitializeDataObjects();
            this._measReadFetch = new MeasReadFetch(this.ScpiName, 4, true, new MeasReadFetch.ListValueQueryDelagate(this.UpdateMeasReadFetchData));

            // One DeltaTraceHolder and one ZeroSpanTraceHolder are created for each of the
            // TRACE_NUM traces, so index i in each array belongs to trace i.
            m_resultTraceHolders = new DeltaTraceHolder[TRACE_NUM];
            for (int i = 0; i < TRACE_NUM; i++) {
                m_resultTraceHolders[i] = new DeltaTraceHolder();
            }


            m_zeroSpanTraceHolders = new ZeroSpanTraceHolder[TRACE_NUM];
            for (int i = 0; i < TRACE_NUM; i++) {
                m_zeroSpanTraceHolders[i] = new ZeroSpanTraceHolder();
            }

            // Generates the keys of the user traces. The keys are required for the distinction of the keys when the recall occurs.  
            for (int i = 0; i < this.UserTraceUI.TraceUpdates.Size; i++) {
                // Each key is the index as text, so the third trace update gets the key "2"; trace
                // displays receive keys the same way.
                this.UserTraceUI.TraceUpdates[i].Key = i.ToString();
            }
            for (int i = 0; i < this.UserTraceUI.TraceDisplays.Size; i++) {
                this.UserTraceUI.TraceDisplays[i].Key = i.ToString();
            }
            // SENSe and CALCulate parameter changes run after the trace keys are set and before
            // the ACP setup.
            ModifyParameters_SENSe();
            ModifyParameters_CALCulate();

            // ACP setup runs in the fixed order component initialization, member creation, then
            // initialization.
            InitializeComponentACP();
            CreateMembersACP();
            InitializeACP();
        }


    }

}
