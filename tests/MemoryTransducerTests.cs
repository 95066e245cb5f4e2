/*
 * Tests drive an FspHost with SCPI lines and check either the reply strings or the settings held
 * in the measurement's data dictionary. Mass memory commands are run through a separate SCPI
 * engine built over a tree holding only the MMEMory commands, because the host's own engine
 * rejects them while disk access is unlicensed. The transducer tests trace how names, units,
 * comments and points land in the platform's six Ampcor slots. The command log tests point
 * TextFileLog's static paths at a fresh temporary folder, and always close the logger and delete
 * the folder in finally. The ACP tests drive parameters through their knob and arrow providers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Agilent.SA.FSP;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.FSP;
using Agilent.SA.Types;
using FSPStart;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;
using Xunit;

namespace FSP.Tests
{
    // Mass memory (behind the disk-access licence), the transducer, the command log and the ACP knob
    // and arrow providers.
    public class MemoryTransducerTests
    {
        /// <summary>
        /// Sends one line and requires exactly one reply. Single throws when the reply is empty or
        /// has several entries, so a query that answers nothing must use Send directly, as the
        /// licence check does.
        /// </summary>
        private static string One(FspHost host, string line) => host.Send(line).Single();

        /// <summary>
        /// Uses SafeGet and an as-cast, so a missing key or a parameter of another type gives null.
        /// The caller then fails with a NullReferenceException at its first use rather than with an
        /// assertion message.
        /// </summary>
        private static T Get<T>(FspHost host, string key) where T : class => host.App.FSPMeasInstance.DataDictionary.SafeGet(key) as T;

        /// <summary>
        /// Reads one slot of a list-parameter array, for example the frequencies of Ampcor slot 0,
        /// as an array of doubles.
        /// </summary>
        private static double[] Points(FspHost host, string key, int slot) => (double[])Get<IListParameterArray>(host, key)[slot].Value.ToArray();

        // What the host does on a knob turn or an arrow press: the provider gives the next value, which is then entered.
        private static double Turn(IDoubleParameter p, int ticks, bool knob = true)
        {
            // The cast to ParameterBase is needed because the providers are reached through the
            // base class, not through IDoubleParameter.
            var b = (ParameterBase)p;
            // The provider only proposes a value. Writing it back through Value lets the parameter
            // apply its own limits and snapping, so the returned value is what the parameter holds
            // afterwards.
            p.Value = ((INumericStepProvider)(knob ? b.RpgProvider : b.StepProvider)).GetNextValue(p.Value, ticks);
            return p.Value;
        }

        /// <summary>
        /// Runs with disk access unlicensed: the host's engine refuses the commands, and a
        /// hand-built engine shows that they still work.
        /// </summary>
        [Fact]
        public void MassMemoryCommandsWorkBehindTheDiskLicence()
        {
            using (var host = new FspHost())
            {
                // This precondition holds on the test machine. With the licence on, the next two
                // assertions would not hold.
                Assert.False(LicenseUtil.IsDiskAccessAllowed);
                Assert.Empty(host.Send("MMEM:NAME?"));
                // -113 is the undefined-header error, which also appears in the command log test.
                Assert.StartsWith("-113,", One(host, "SYST:ERR?"));

                var meas = host.App.FSPMeasInstance;
                var tree = new ScpiTree();
                // Clearing the extender's table first ensures that only the MMEMory commands added
                // next are registered in the new tree.
                meas.ScpiExtender.ScpiTable.Clear();
                meas.AddMeasScpi_MMEMory(tree);
                ScpiUtil.AddScpiExtender(new SAScpiFactory { ScpiTree = tree }, meas.ScpiExtender, meas.Name, "Meas SCPI");
                // Commands go through this engine from here on, so the licence refusal seen above
                // does not apply to them.
                var mmem = new ScpiEngine(tree);

                mmem.Execute("MMEM:NAME 'sweep1.png'");
                // The query answers the name in quotes, while the parameter keeps it without them.
                Assert.Equal("\"sweep1.png\"", mmem.Execute("MMEM:NAME?").Single());
                Assert.Equal("sweep1.png", meas.MmemorySF.MmemoryName.Value);

                // INIT and COMMent both write the first HCOPy destination entry, so the later
                // command overwrites the earlier one.
                mmem.Execute("MMEM:INIT 'A:'");
                Assert.Equal("A:", meas.HcopySF.HcopyDestination[0].Value);
                mmem.Execute("MMEM:COMM 'bench 3'");
                Assert.Equal("bench 3", meas.HcopySF.HcopyDestination[0].Value);

                // HWSettings, LINes:ALL and TRANsducer:ALL share one setting, TRACe and SCData another.
                Assert.Equal("1", mmem.Execute("MMEM:SEL:HWS?").Single());
                mmem.Execute("MMEM:SEL:TRAN:ALL OFF");
                Assert.Equal("0", mmem.Execute("MMEM:SELect:ITEM:HWSettings?").Single());
                Assert.Equal("0", mmem.Execute("MMEM:SEL:TRAC?").Single());
                mmem.Execute("MMEM:SEL:SCD ON");
                Assert.Equal("1", mmem.Execute("MMEM:SEL:TRAC:ACT?").Single());

                // Each ';:' starts the next command at the root, so the whole chain runs in one
                // Execute. The error query afterwards checks that none of the commands queued an
                // error.
                mmem.Execute("MMEM:LOAD:AUTO 1,'power_on.dfl'; :MMEM:CLE:STAT 1,'power_on.dfl'; :MMEM:CLE:ALL; :MMEM:SEL:ALL; :MMEM:SEL:NONE; :MMEM:SEL:DEF");
                Assert.Equal("0,\"No error\"", mmem.Execute("SYST:ERR?").Single());
            }
        }

        /// <summary>
        /// Transducer commands are mapped onto the platform's Ampcor correction arrays.
        /// </summary>
        [Fact]
        public void TransducerCommandsWorkOnTheAmpcorTables()
        {
            using (var host = new FspHost())
            {
                // The unit is trimmed, so ' dB ' reads back as "dB". The points are stored sorted
                // by frequency: 3e9,-2.5,1e6,-0.5,1e9,-1 reads back as 1e6,-0.5,1e9,-1,3e9,-2.5.
                host.Send("CORR:TRAN:SEL 'Cable1';:CORR:TRAN:UNIT ' dB ';:CORR:TRAN:SCAL LIN;:CORR:TRAN:COMM 'N cable';:CORR:TRAN:DATA 3e9,-2.5,1e6,-0.5,1e9,-1");
                // The SENS prefix is optional. CORR:TRAN and SENS:CORR:TRAN reach the same state.
                host.Send("SENS:CORR:TRAN ON;:SENS:CORR:TRAN:TABL ON");
                Assert.Equal("\"Cable1\"", One(host, "CORR:TRAN:SEL?"));
                Assert.Equal("\"dB\"", One(host, "CORR:TRAN:UNIT?"));
                Assert.Equal("LIN", One(host, "CORR:TRAN:SCAL?"));
                Assert.Equal("\"N cable\"", One(host, "CORR:TRAN:COMM?"));
                Assert.Equal("1000000,-0.5,1000000000,-1,3000000000,-2.5", One(host, "CORR:TRAN:DATA?"));
                Assert.Equal("1", One(host, "CORR:TRAN?"));
                Assert.Equal("1", One(host, "CORR:TRAN:TABL?"));

                // The first free slot, 0, holds the set in the platform's correction settings.
                Assert.Equal(new[] { 1e6, 1e9, 3e9 }, Points(host, "AmpcorX", 0));
                Assert.Equal(new[] { -0.5, -1, -2.5 }, Points(host, "AmpcorY", 0));
                Assert.True(Get<IBooleanParameterArray>(host, "AmpcorState")[0].Value);
                Assert.True(Get<IBooleanParameter>(host, "AmpcorApplyCorrections").Value);
                Assert.True(Get<IBooleanParameter>(host, "AmpcorTableEditorState").Value);
                Assert.Equal("N cable", Get<IListParameter>(host, "AmpcorComment").Value[0]);
                // SCAL LIN is stored as linear frequency interpolation for the slot.
                Assert.True(Get<IEnumParameterArray>(host, "AmpcorFrequencyInterpolation")[0].Value == ScaleType.Linear);
                // DSET? lists the count of names, each name with its slot index, and then the
                // current list position.
                Assert.StartsWith("all, 1, name, Cable1, index, 0, cur, listindex, 0,", One(host, "CORR:TRAN:DSET?"));

                // Deleting clears the selection, the slot's state, the global apply flag and the
                // slot's points.
                host.Send("CORR:TRAN:DEL");
                Assert.Equal("\"\"", One(host, "CORR:TRAN:SEL?"));
                Assert.False(Get<IBooleanParameterArray>(host, "AmpcorState")[0].Value);
                Assert.False(Get<IBooleanParameter>(host, "AmpcorApplyCorrections").Value);
                Assert.Empty(Points(host, "AmpcorX", 0));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        // A transducer that is on adds its table, interpolated over frequency, to the trace: 5 dB at 1 GHz here.
        [Fact]
        public void TransducerThatIsOnLiftsTheTraceByItsTableInterpolated()
        {
            using (var host = new FspHost())
            {
                foreach (string line in new[] { "INIT:CONT OFF", "CF 1GHz", "SP 10MHz", "INIT", "CALC:MARK1:MAX" }) host.Send(line);
                double plain = double.Parse(One(host, "CALC:MARK1:Y?"), System.Globalization.CultureInfo.InvariantCulture);
                // The table runs from 0 dB at 0 Hz to 10 dB at 2 GHz. Linear interpolation at 1
                // GHz gives 0 + 10 × 1e9 / 2e9 = 5 dB.
                host.Send("CORR:TRAN:SEL 'Amp';:CORR:TRAN:DATA 0,0,2e9,10;:CORR:TRAN ON;:INIT");
                Assert.Equal(plain + 5, double.Parse(One(host, "CALC:MARK1:Y?"), System.Globalization.CultureInfo.InvariantCulture), 0.01);
            }
        }

        // A name given after a delete takes the freed list position, with an empty comment.
        [Fact]
        public void TransducerNamedAfterADeleteWorks()
        {
            using (var host = new FspHost())
            {
                // The comment 'first' belongs to T1 and is dropped with it, so T2 starts with an
                // empty comment.
                host.Send("CORR:TRAN:SEL 'T1';:CORR:TRAN:COMM 'first';:CORR:TRAN:DEL;:CORR:TRAN:SEL 'T2';:CORR:TRAN:DATA 1e6,2");
                Assert.Equal("\"T2\"", One(host, "CORR:TRAN:SEL?"));
                Assert.Equal("\"\"", One(host, "CORR:TRAN:COMM?"));
                Assert.Equal("1000000,2", One(host, "CORR:TRAN:DATA?"));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        // A deleted transducer frees its slot: after six names made and deleted a new name finds room
        // without evicting a listed one, and shows no table of the deleted ones.
        [Fact]
        public void DeletedTransducerFreesItsSlot()
        {
            using (var host = new FspHost())
            {
                host.Send("CORR:TRAN:SEL 'Keep'");
                // Six create-and-delete rounds use up as many names as there are slots. Without
                // slot reuse, 'New' would have to evict 'Keep'.
                foreach (string name in new[] { "T1", "T2", "T3", "T4", "T5", "T6" }) host.Send("CORR:TRAN:SEL '" + name + "';:CORR:TRAN:DATA 1e6,2;:CORR:TRAN:DEL");
                host.Send("CORR:TRAN:SEL 'New'");
                Assert.Equal("\"New\"", One(host, "CORR:TRAN:SEL?"));
                // 'New' shows the empty set and not the 1e6,2 points left by a deleted name.
                Assert.Equal("9.91E+37", One(host, "CORR:TRAN:DATA?"));
                // 'Keep' stays at slot 0 and 'New' takes slot 1.
                Assert.StartsWith("all, 2, name, Keep, index, 0, name, New, index, 1,", One(host, "CORR:TRAN:DSET?"));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        [Fact]
        public void TransducerSelectionFollowsStateAndReusesTheOldestSlot()
        {
            using (var host = new FspHost())
            {
                // With nothing selected, comment, data and state are ignored.
                host.Send("CORR:TRAN:COMM 'lost';:CORR:TRAN:DATA 1e6,1;:CORR:TRAN ON");
                // With nothing selected, the query gives one empty reply. This differs from a
                // selected empty set, which answers the NaN value.
                Assert.Equal("0", One(host, "CORR:TRAN?"));
                Assert.Equal("", One(host, "CORR:TRAN:DATA?"));

                // An empty set reads as one NaN; an odd trailing value is dropped.
                host.Send("CORR:TRAN:SEL 'T1'");
                Assert.Equal("9.91E+37", One(host, "CORR:TRAN:DATA?"));
                // Five values make two pairs plus 5e6. The odd value is dropped and the pairs are
                // sorted, giving 1e6,3 then 2e6,4.
                host.Send("CORR:TRAN:DATA 2e6,4,1e6,3,5e6");
                Assert.Equal("1000000,3,2000000,4", One(host, "CORR:TRAN:DATA?"));

                // The remembered state switches the next selection on, and only that slot.
                host.Send("CORR:TRAN ON;:CORR:TRAN:SEL 'T2'");
                var state = Get<IBooleanParameterArray>(host, "AmpcorState");
                Assert.Equal(new[] { false, true, false, false, false, false }, state.Select(s => s.Value));
                // Matching is trimmed and case-insensitive: 't1 ' selects T1 again, and its slot
                // turns on from the remembered state.
                host.Send("CORR:TRAN:SEL 't1 '");
                Assert.Equal("\"T1\"", One(host, "CORR:TRAN:SEL?"));
                Assert.True(state[0].Value);

                // Six slots: a seventh name takes the slot of the oldest name and clears its points, though it was off.
                host.Send("CORR:TRAN OFF");
                foreach (string name in new[] { "T3", "T4", "T5", "T6" }) host.Send("CORR:TRAN:SEL '" + name + "'");
                // Reselecting T1 does not protect it. T7 still takes slot 0, T1 leaves the list,
                // and T7 is appended at list position 5.
                host.Send("CORR:TRAN:SEL 'T1';:CORR:TRAN:SEL 'T7'");
                Assert.StartsWith("all, 6, name, T2, index, 1,", One(host, "CORR:TRAN:DSET?"));
                Assert.Contains("name, T7, index, 0, cur, listindex, 5, name, T7, index, 0,", One(host, "CORR:TRAN:DSET?"));
                Assert.Equal("9.91E+37", One(host, "CORR:TRAN:DATA?"));
                Assert.False(state[0].Value);

                // More than 2000 points are cut to 2000.
                host.Send("CORR:TRAN:DATA " + string.Join(",", Enumerable.Range(0, 4002).Select(i => (i / 2 * 1000 + i % 2).ToString())));
                Assert.Equal(2000, Points(host, "AmpcorX", 0).Length);

                // A preset forgets the names and, as the mode holds the corrections while it runs, switches
                // them off and empties their tables.
                host.Send("*RST");
                Assert.Equal("\"\"", One(host, "CORR:TRAN:SEL?"));
                Assert.False(state[0].Value);
                Assert.Empty(Points(host, "AmpcorY", 0));
            }
        }

        /// <summary>
        /// FileShare.ReadWrite lets the file be read while the logger still holds it open. Every
        /// record has the fixed length lineLength including its CRLF, so the file length must be a
        /// whole multiple of it.
        /// </summary>
        private static string[] Records(string file)
        {
            using (var s = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var r = new StreamReader(s, Encoding.ASCII))
            {
                string all = r.ReadToEnd();
                Assert.Equal(0, all.Length % TextFileLog.lineLength);
                return Enumerable.Range(0, all.Length / TextFileLog.lineLength).Select(i => all.Substring(i * TextFileLog.lineLength, TextFileLog.lineLength)).ToArray();
            }
        }

        /// <summary>
        /// Pointing TextFileLog's static paths at a new unique folder keeps each test away from any
        /// other log. This must happen before Open, which uses these paths.
        /// </summary>
        private static string NewLogFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fsp-log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            TextFileLog.filePath = Path.Combine(folder, "CommandLog.txt");
            TextFileLog.tempFilePath = Path.Combine(folder, "tmpCommandLog.txt");
            return folder;
        }

        [Fact]
        public void CommandLogWritesReadsBackAndPages()
        {
            string folder = NewLogFolder();
            try
            {
                // Only the time of day appears in a record, as hh:mm:ss:fff, for example
                // 07:08:09:123.
                var stamp = new DateTime(2024, 5, 6, 7, 8, 9, 123);
                TextFileLog.Open(true);
                // At detail 3, the plain command is not written and returns false, while the
                // command error still is written.
                TextFileLog.LogDetail = 3;
                Assert.False(TextFileLog.LogCommand("CF 1GHz", stamp));
                Assert.True(TextFileLog.LogCommandError("-113,Undefined header", stamp));
                TextFileLog.LogDetail = 255;
                Assert.True(TextFileLog.LogCommand("CF 1GHz", stamp));
                Assert.True(TextFileLog.LogScpi("*IDN?", true, stamp));
                // A parameter takes two records: the name after a timestamp, then the value on a
                // line whose timestamp field is twelve spaces.
                Assert.True(TextFileLog.LogParameter("Span", "10 MHz"));
                // The 300-character state is cut to 254 characters plus CRLF, which makes each
                // record 256 characters long.
                Assert.True(TextFileLog.LogState(new string('x', 300), stamp));

                string[] lines = Records(TextFileLog.filePath);
                // Six records: the error, the command, the SCPI line, two for the parameter, and
                // the state.
                Assert.Equal(6, lines.Length);
                Assert.All(lines, l => Assert.EndsWith("\r\n", l));
                Assert.Equal("07:08:09:123|Cmd Error|-113,Undefined header", lines[0].TrimEnd());
                Assert.Equal("07:08:09:123|Command|CF 1GHz", lines[1].TrimEnd());
                Assert.Equal("07:08:09:123|Scpi Send|*IDN?", lines[2].TrimEnd());
                Assert.EndsWith("|Span", lines[3].TrimEnd());
                Assert.Equal("            |10 MHz", lines[4].TrimEnd());
                Assert.Equal(254, lines[5].TrimEnd('\r', '\n').Length);

                // Reopened without createNew, the log goes on after its records.
                TextFileLog.CloseLogger();
                // Once the logger is closed, logging returns false and writes nothing, so the
                // reopened file still holds six records.
                Assert.False(TextFileLog.LogCommand("lost", stamp));
                TextFileLog.Open(false);
                TextFileLog.LogComment("after reopen");
                lines = Records(TextFileLog.filePath);
                Assert.Equal(7, lines.Length);
                Assert.Contains("|Comment|after reopen", lines[6]);

                // The panel events reach their handlers with the sender.
                var raised = new System.Collections.Generic.List<string>();
                // The events are static and outlive this test, so the handlers are detached again
                // right after use.
                EventHandler up = (s, e) => raised.Add("up " + s), down = (s, e) => raised.Add("down " + s), refresh = (s, e) => raised.Add("refresh " + s), clear = (s, e) => raised.Add("clear " + s);
                TextFileLog.PageUp += up; TextFileLog.PageDown += down; TextFileLog.Refresh += refresh; TextFileLog.ClearErrors += clear;
                TextFileLog.RaisePageDown("panel"); TextFileLog.RaisePageUp("panel"); TextFileLog.RaiseRefresh("panel"); TextFileLog.RaiseClearErrors("panel");
                TextFileLog.PageUp -= up; TextFileLog.PageDown -= down; TextFileLog.Refresh -= refresh; TextFileLog.ClearErrors -= clear;
                // The handlers run in the order the events were raised, and each receives the
                // sender passed to Raise.
                Assert.Equal(new[] { "down panel", "up panel", "refresh panel", "clear panel" }, raised);

                TextFileLog.ClearLog();
                Assert.Empty(Records(TextFileLog.filePath));
                Assert.True(TextFileLog.LogStatusByte("0x20", stamp));
                Assert.Single(Records(TextFileLog.filePath));
            }
            finally
            {
                // Closing first releases the log file, so the delete can remove the folder even
                // when the test fails.
                TextFileLog.CloseLogger();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// With 256-character records, 40960 records fill exactly 10,485,760 bytes. The trim count
        /// is checked against linesToTrim.
        /// </summary>
        [Fact]
        public void CommandLogDropsTheOldestThousandRecordsPastTenMegabytes()
        {
            string folder = NewLogFolder();
            try
            {
                // A full log of 40960 numbered records; one more goes past the size limit.
                var full = new StringBuilder(TextFileLog.maxFileSize);
                // Each record is padded to lineLength - 2 characters and then ended with CRLF,
                // matching the logger's own record length.
                for (int i = 0; i < TextFileLog.maxNumLines; i++) full.Append(("record " + i).PadRight(TextFileLog.lineLength - 2)).Append("\r\n");
                File.WriteAllText(TextFileLog.filePath, full.ToString(), Encoding.ASCII);
                TextFileLog.Open(false);
                TextFileLog.LogDetail = 255;
                Assert.True(TextFileLog.LogCommand("SWE:POIN 1001", new DateTime(2024, 1, 1, 12, 0, 0)));

                string[] lines = Records(TextFileLog.filePath);
                // 40960 + 1 - 1000 = 39961 records remain after the trim.
                Assert.Equal(TextFileLog.maxNumLines + 1 - TextFileLog.linesToTrim, lines.Length);
                // Records 0 to 999 are dropped, so the oldest one kept is record 1000.
                Assert.Equal("record 1000", lines[0].TrimEnd());
                Assert.Equal("12:00:00:000|Command|SWE:POIN 1001", lines.Last().TrimEnd());
                // The trim goes through the temporary file, which is gone once it finishes.
                Assert.False(File.Exists(TextFileLog.tempFilePath));

                // Logging goes on at the end of the trimmed file.
                TextFileLog.LogCommand("INIT", DateTime.Now);
                Assert.Equal(lines.Length + 1, Records(TextFileLog.filePath).Length);
            }
            finally
            {
                TextFileLog.CloseLogger();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// ACP knob and arrow providers step the platform parameters.
        /// </summary>
        [Fact]
        public void AcpKnobAndArrowProvidersStepFromThePlatformEntries()
        {
            using (var host = new FspHost())
            {
                Get<IFrequencyParameter>(host, "Span").Value = 10e6;
                Get<IFrequencyParameter>(host, "Center Frequency Step").Value = 2e6;
                var carrierFreq = Get<IFrequencyParameterArray>(host, "AcpReferenceCarrierFrequencyArray")[0];
                carrierFreq.Value = 1e9;
                // Three knob ticks add 150 kHz, which is 50 kHz a tick with the 10 MHz span set
                // above.
                Assert.Equal(1e9 + 150e3, Turn(carrierFreq, 3));
                // Five arrow presses down move the value by the 2 MHz centre frequency step only
                // once.
                Assert.Equal(1e9 + 150e3 - 2e6, Turn(carrierFreq, -5, knob: false));

                var powerRef = Get<IAmplitudeParameterArray>(host, "AcpPowerReferenceArray")[0];
                powerRef.Value = -20;
                // On the power reference, each knob tick moves the value by 1 dB.
                Assert.Equal(-22, Turn(powerRef, -2));
                Get<IRelativeAmplitudeParameter>(host, "YScalePerDiv").Value = 5;
                // With 5 dB per division, three arrow presses from -22 move the value up by one
                // division, to -17.
                Assert.Equal(-17, Turn(powerRef, 3, knob: false));

                var spacing = Get<IFrequencyParameterArray>(host, "AcpCarrierSpacingArray_BS")[0];
                spacing.Value = 4e6;
                // The arrow moves the spacing between table entries: 4 MHz goes up to 5 MHz, and 5
                // MHz goes down to 2 MHz.
                Assert.Equal(5e6, Turn(spacing, 1, knob: false));
                Assert.Equal(2e6, Turn(spacing, -2, knob: false));
                var noiseBw = Get<IFrequencyParameterArray>(host, "AcpCarrierMeasurementNoiseBandwidthArray_BS")[0];
                Assert.Equal(15e3, Turn(noiseBw, 1, knob: false));

                // The offset defaults (200 kHz x 1.1, 20 kHz x 1.1) sit on the platform's ten-percent tables.
                var rbw = Get<IFrequencyParameterArray>(host, "AcpOffsetResolutionBandwidthArrayUI_BS")[0];
                Assert.Equal(220e3, rbw.Value);
                Assert.Equal(240e3, Turn(rbw, 1));
                Assert.Equal(300e3, Turn(rbw, 1, knob: false));
                var vbw = Get<IFrequencyParameterArray>(host, "AcpOffsetVideoBandwidthArray_BS")[0];
                Assert.Equal(20e3, Turn(vbw, -1));

                var sweepTime = Get<ITimeParameter>(host, "Sweep Time");
                Assert.Equal(0.021, Turn(sweepTime, 1));
                Assert.Equal(0.03, Turn(sweepTime, 1, knob: false));
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                // The culture is restored in finally, so later tests on this thread keep their
                // culture. The step from 0.03 to 0.031 equals one knob step in the same decade.
                try { Assert.Equal(0.031, Turn(sweepTime, 1)); }      // a decimal comma steps by the same decade
                finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

                // The offset filter alpha: a tenth an arrow press, stopping at 1.
                var alpha = Get<IDoubleParameter>(host, "AcpOffsetFilterAlpha");
                Assert.Equal(1.0, Turn(alpha, 9, knob: false));
                // Three presses down from 1 take the value back by three tenths.
                Assert.Equal(0.7, Turn(alpha, -3, knob: false), 9);
            }
        }

        [Fact]
        public void StepProvidersStopAtTheTableEndsAndEntriesSnapToTheTables()
        {
            using (var host = new FspHost())
            {
                var spacing = Get<IFrequencyParameterArray>(host, "AcpCarrierSpacingArray_BS")[0];
                spacing.Value = 1e9;
                // At the table's top end, the arrow up leaves the value where it is. The next two
                // checks show the same at the low ends.
                Assert.Equal(1e9, Turn(spacing, 2, knob: false));
                spacing.Value = 0;
                Assert.Equal(0, Turn(spacing, -1, knob: false));
                var noiseBw = Get<IFrequencyParameterArray>(host, "AcpCarrierMeasurementNoiseBandwidthArray_BS")[0];
                noiseBw.Value = 10;
                Assert.Equal(10, Turn(noiseBw, -1, knob: false));

                // FFT at -6 dB: the knob walks the six-dB table and stops at its ends.
                Get<IEnumParameterArray>(host, "AcpOffsetFilterTypeArrayBS")[0].Value = FilterType.NativeFFT;
                Get<IEnumParameterArray>(host, "AcpOffsetFilterBandwidthArrayBS")[0].Value = FilterBW.Minus6dB;
                var rbw = Get<IFrequencyParameterArray>(host, "AcpOffsetResolutionBandwidthArrayUI_BS")[0];
                // The entry 118 kHz snaps to the 120 kHz table entry.
                rbw.Value = 118e3;
                Assert.Equal(120e3, rbw.Value);
                Assert.Equal(1e6, Turn(rbw, 5));
                Assert.Equal(9e3, Turn(rbw, -2));
                // Nine ticks down from 9 kHz stop at the table's lowest entry, 200 Hz.
                Assert.Equal(200, Turn(rbw, -9));

                // Flat top: the arrow from the lowest hardware RBW is raised to 3 Hz.
                Get<IEnumParameterArray>(host, "AcpOffsetFilterTypeArrayBS")[0].Value = FilterType.Flattop;
                Get<IFrequencyParameterArray>(host, "AcpOffsetResolutionBandwidthArrayHW_BS")[0].Value = 0.5;
                Assert.Equal(3, Turn(rbw, -1, knob: false));
                Assert.Equal(10e3, Turn(rbw, 1));                     // 3 Hz is no table entry: the knob steps from the nearest

                var vbw = Get<IFrequencyParameterArray>(host, "AcpOffsetVideoBandwidthArray_BS")[0];
                vbw.Value = 60e6;
                // 60 MHz is above the table, so the entry is held at 50 MHz, and the knob cannot
                // raise it further.
                Assert.Equal(50e6, vbw.Value);
                Assert.Equal(50e6, Turn(vbw, 1));

                // Sweep time entries round up onto the (points - 1) / 15 MHz grid; an arrow down
                // that the grid would undo takes one more six-per-decade step.
                var sweepTime = Get<ITimeParameter>(host, "Sweep Time");
                Get<IIntParameter>(host, "Sweep Points").Value = 1001;
                sweepTime.Value = 0.0201;
                // The grid is (1001 - 1) / 15 MHz ≈ 66.667 µs. 0.0201 s is 301.5 grid steps, which
                // rounds up to 302, giving 302 × 66.667 µs ≈ 0.0201333 s.
                Assert.Equal(0.020133333333, sweepTime.Value);
                Get<IIntParameter>(host, "Sweep Points").Value = 8001;
                sweepTime.Value = 0.0016;
                // With 8001 points the grid is 8000 / 15 MHz ≈ 533.33 µs. 0.0016 s is exactly 3
                // grid steps, so the entry is kept.
                Assert.Equal(0.0016, sweepTime.Value);
                // The result is two grid steps, 2 × 533.33 µs ≈ 1.0667 ms.
                Assert.Equal(0.001066666667, Turn(sweepTime, -1, knob: false));
            }
        }
    }
}
