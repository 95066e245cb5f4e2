/*
 * Builds a two-page soft-key panel for choosing the maximum FFT width, either Auto or one of a
 * fixed set of widths. The panel reads three parameters from the data dictionary: the auto flag,
 * the width in Hz and the enum selection. It also reads the platform database, which decides which
 * of the wide keys appear. The constructor fills the static labels first, then builds both pages,
 * then groups the shown keys as one one-of-N set. Each key's click writes all three parameters and
 * goes back to the previous panel. Changes to the width or auto flag re-highlight the key that
 * covers the current width.
 */
using System;
using System.Collections.Generic;
using Agilent.SA.Application;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.InstInterfaces;
using Agilent.SA.AppCommon;
using Keysight.SA.Data;
using System.Collections;
using Agilent.SA.Types;
using Agilent.SA.Measurements.FSP;

namespace Agilent.SA.Measurements
{
    class FftLimitWidthPanelInfo : SoftPanelInfo
    {
        /// <summary>
        /// Soft keys for Auto and each width band, named by their upper limit; CreateInstance in
        /// AddPage1 and AddPage2 assigns them.
        /// </summary>
        private IOneOfNSelectionSoftKeyInfo m_auto;
        private IOneOfNSelectionSoftKeyInfo m_4p01k;
        private IOneOfNSelectionSoftKeyInfo m_28p81k;
        private IOneOfNSelectionSoftKeyInfo m_167p4k;
        private IOneOfNSelectionSoftKeyInfo m_411p9k;
        private IOneOfNSelectionSoftKeyInfo m_8M;
        private IOneOfNSelectionSoftKeyInfo m_10M;
        private IOneOfNSelectionSoftKeyInfo m_25M;
        private IOneOfNSelectionSoftKeyInfo m_40M;
        private IOneOfNSelectionSoftKeyInfo m_intermed;
        private IOneOfNSelectionSoftKeyInfo m_max;
        /// <summary>
        /// One-of-N group holding only the keys that ended up visible; built in AddKeys.
        /// </summary>
        private OneOfNInfoList _keyList;

        private IBooleanParameter m_fftAuto;
        private IFrequencyParameter m_fftWidth;
        private IEnumParameter m_fftWidthSel;

        /// <summary>
        /// Platform database; "MaxIFBW" and "FftWidths" are read from it.
        /// </summary>
        private Hashtable m_platform;

        /// <summary>
        /// Key labels; each matches the width in Hz that its key's click writes to m_fftWidth.
        /// </summary>
        internal const string Fourp01kLabel = "<4.01 kHz";
        internal const string Twenty8p81kLabel = "<28.81 kHz";
        internal const string One67p4kLabel = "<167.4 kHz";
        internal const string Four11p9kLabel = "<411.9 kHz";
        internal const string EightMLabel = "≤7.99 MHz";
        internal const string TenMLabel = "≤10 MHz";
        internal const string Twenty5MLabel = "≤25 MHz";
        internal const string FortyMLabel = "≤40 MHz";
        /// <summary>
        /// Static and shared by every instance. It stays -1 until InitStaticElements finds a
        /// second-largest FFT width above 40 MHz; while it is -1, the intermediate key is never
        /// shown.
        /// </summary>
        static private double s_intermedBw = -1;
        internal static string s_intermedLabel;
        internal static string s_maxLabel;

        /// <summary>
        /// InitStaticElements must run before AddKeys, because AddPage2 reads MaxLabel,
        /// IntermedLabel and s_intermedBw when it labels and shows keys.
        /// </summary>
        public FftLimitWidthPanelInfo(IDataDictionary data)
            : base(data, new object[] { data })
        {
            m_fftAuto = _dataDictionary.SafeGet<IBooleanParameter>("FftLimitWidthAuto");
            m_fftWidth = _dataDictionary.SafeGet<IFrequencyParameter>("FftLimitWidth");
            m_fftWidthSel = _dataDictionary.SafeGet<IEnumParameter>("FftLimitWidthSel");

            m_platform = _dataDictionary.SafeGet<Hashtable>("PlatformDatabase");
            InitStaticElements(m_platform);

            AddKeys();

            // The active-context handler is the same refresh used for parameter changes, so the
            // highlight is brought up to date when the panel becomes active.
            ActiveContext = (sender, e) => AutoWidthChanged(sender, e);
        }

        /// <summary>
        /// Fills the static labels from the platform table. "MaxIFBW" must hold a boxed double, and
        /// "FftWidths" must hold at least two entries, or the casts and the count - 2 index fail.
        /// MaxLabel truncates to whole MHz, so 40.5e6 gives "≤40 MHz". IntermedLabel formats the
        /// double as it is, so 62.5e6 gives "≤62.5 MHz". If the second-largest width is 40 MHz or
        /// less, s_intermedBw and IntermedLabel keep whatever they held before.
        /// </summary>
        public static void InitStaticElements(Hashtable platform)
        {
            double maxIfBw = (double)platform["MaxIFBW"];
            int bw = (int)(maxIfBw / 1e6);
            MaxLabel = String.Format("≤{0} MHz", bw);

            List<double> lst = platform.SafeGet<List<double>>("FftWidths");
            int count = lst.Count;
            // The list is read as ascending here: the last entry is treated as the maximum and the
            // one before it as the intermediate width.
            if (lst[count - 2] > 40e6)
            {
                s_intermedBw = lst[count - 2];
                double intPart = (s_intermedBw / 1e6);
                IntermedLabel = String.Format("≤{0} MHz", intPart);
            }
        }

        /// <summary>
        /// Both the width and the auto flag drive the highlight, so both are subscribed; null
        /// checks cover a dictionary that lacks either entry.
        /// </summary>
        protected override void ConnectEvents()
        {
            if (null != m_fftWidth)
                m_fftWidth.ValueChanged += AutoWidthChanged;
            if (null != m_fftAuto)
                m_fftAuto.ValueChanged += AutoWidthChanged;

            base.ConnectEvents();
        }

        /// <summary>
        /// Unsubscribes exactly what ConnectEvents added, so a disconnected panel gets no more
        /// highlight updates.
        /// </summary>
        protected override void DisconnectEvents()
        {
            if (null != m_fftWidth)
                m_fftWidth.ValueChanged -= AutoWidthChanged;
            if (null != m_fftAuto)
                m_fftAuto.ValueChanged -= AutoWidthChanged;

            base.DisconnectEvents();
        }

        private void AddKeys()
        {
            Title = "Max " + ResourceCatalog.SoftpanelResources.FFTWidthTitle;

            // Page 1 holds Auto and the widths up to 7.99 MHz; page 2 holds 10 MHz and the
            // platform-dependent wide keys.
            AddPage1();

            AddPageBreak();

            AddPage2();

            List<IOneOfNSelectionInfo> oneOfNOptions =
                new List<IOneOfNSelectionInfo>(
                new IOneOfNSelectionInfo[] { m_auto, 
                                             m_4p01k, 
                                             m_28p81k, 
                                             m_167p4k, 
                                             m_411p9k, 
                                             m_8M, 
                                             m_10M, 
                                             m_25M, 
                                             m_40M, 
                                             m_intermed, 
                                             m_max });
            
            // AddPage2 leaves unsupported wide keys hidden and does not add them, so they are
            // removed here to keep the one-of-N group to keys that are on the panel. This relies
            // on AddPage2 having already set Visible.
            if (!m_25M.Visible)
            {
                oneOfNOptions.Remove(m_25M);
            }
            if (!m_40M.Visible)
            {
                oneOfNOptions.Remove(m_40M);
            }
            if (!m_intermed.Visible)
            {
                oneOfNOptions.Remove(m_intermed);
            }
            if (!m_max.Visible)
            {
                oneOfNOptions.Remove(m_max);
            }

            _keyList = new OneOfNInfoList(oneOfNOptions.ToArray());

            OneOfNInfoListCollection.Add(_keyList);
        }

        private void AddPage1()
        {
            // CreateInstance receives the still-null field and its result is stored back; these
            // calls must come before any property is set.
            m_auto = SoftKeyInfoFactory.CreateInstance(m_auto);
            m_8M = SoftKeyInfoFactory.CreateInstance(m_8M);
            m_411p9k = SoftKeyInfoFactory.CreateInstance(m_411p9k);
            m_167p4k = SoftKeyInfoFactory.CreateInstance(m_167p4k);
            m_28p81k = SoftKeyInfoFactory.CreateInstance(m_28p81k);
            m_4p01k = SoftKeyInfoFactory.CreateInstance(m_4p01k);

            HelpContext = 3289;
            m_8M.HelpContext               = 3289;
            m_411p9k.HelpContext           = 3289;
            m_167p4k.HelpContext           = 3289;
            m_28p81k.HelpContext           = 3289;
            m_4p01k.HelpContext            = 3289;

            m_4p01k.Name = "m_4p01k";
            m_28p81k.Name = "m_28p81k";
            m_167p4k.Name = "m_167p4k";
            m_411p9k.Name = "m_411p9k";
            m_8M.Name = "m_8M";
            m_auto.Name = "m_auto";

            m_auto.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_auto.SetMultilineLabels(SoftpanelResources.Auto);
            // Auto only sets the flag and the Auto selection; m_fftWidth keeps its last value.
            m_auto.Click =
                (e, s) =>
                {
                    m_fftAuto.Value = true;
                    m_fftWidthSel.Value = MAXFFTWidth.Auto;
                    Previous();
                };

            Add(m_auto);

            m_4p01k.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_4p01k.LabelText1 = Fourp01kLabel;
            // Each fixed-width click writes the width, clears auto and sets the matching enum,
            // then Previous() leaves the panel.
            m_4p01k.Click =
                 (e, s) =>
                 {
                     m_fftWidth.Value = 4010;
                     m_fftAuto.Value = false;
                     m_fftWidthSel.Value = MAXFFTWidth.Max4kHz;
                     Previous();
                 };

            Add(m_4p01k);

            m_28p81k.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_28p81k.LabelText1 = Twenty8p81kLabel;
            m_28p81k.Click =
                (e, s) =>
                {
                    m_fftWidth.Value = 28810;
                    m_fftAuto.Value = false;
                    m_fftWidthSel.Value = MAXFFTWidth.Max30kHz;
                    Previous();
                };

            Add(m_28p81k);

            m_167p4k.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_167p4k.LabelText1 = One67p4kLabel;
            m_167p4k.Click =
                (e, s) =>
                {
                    m_fftWidth.Value = 167400;
                    m_fftAuto.Value = false;
                    m_fftWidthSel.Value = MAXFFTWidth.Max200kHz;
                    Previous();
                };

            Add(m_167p4k);

            m_411p9k.Name = "m_411p9k";
            m_411p9k.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_411p9k.LabelText1 = Four11p9kLabel;
            m_411p9k.Click =
                (e, s) =>
                {
                    m_fftWidth.Value = 411900;
                    m_fftAuto.Value = false;
                    m_fftWidthSel.Value = MAXFFTWidth.Max500kHz;
                    Previous();
                };

            Add(m_411p9k);

            m_8M.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_8M.LabelText1 = EightMLabel;
            m_8M.Click =
                (e, s) =>
                {
                    m_fftWidth.Value = 7.99e6;
                    m_fftAuto.Value = false;
                    m_fftWidthSel.Value = MAXFFTWidth.Max7d99MHz;
                    Previous();
                };

            Add(m_8M);
        }

        private void AddPage2()
        {
            m_10M = SoftKeyInfoFactory.CreateInstance(m_10M);
            m_25M = SoftKeyInfoFactory.CreateInstance(m_25M);
            m_40M = SoftKeyInfoFactory.CreateInstance(m_40M);
            m_intermed = SoftKeyInfoFactory.CreateInstance(m_intermed);
            m_max = SoftKeyInfoFactory.CreateInstance(m_max);

            m_10M.HelpContext = 3289;
            m_25M.HelpContext = 3289;
            m_40M.HelpContext = 3289;
            m_intermed.HelpContext = 3289;
            m_max.HelpContext = 3289;

            m_10M.Name = "m_10M";
            m_25M.Name = "m_25M";
            m_40M.Name = "m_40M";
            m_intermed.Name = "m_intermed";
            m_max.Name = "m_max";

            m_10M.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_10M.LabelText1 = TenMLabel;
            m_10M.Click =
                (sender, args) =>
                {
                    m_fftWidth.Value = 10e6;
                    m_fftAuto.Value = false;
                    m_fftWidthSel.Value = MAXFFTWidth.Max10MHz;
                    Previous();
                };

            Add(m_10M);

            // The last FftWidths entry is the widest the platform supports. The m_max click
            // captures this local, so a key built now keeps that value.
            List<double> lst = (List<double>)m_platform["FftWidths"];
            double maxIf = lst[lst.Count - 1];

            m_25M.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_25M.LabelText1 = Twenty5MLabel;
            // The wide keys start hidden; the checks at the end of this method show and add only
            // those the platform supports.
            m_25M.Visible = false;
            m_25M.Click =
                (sender, args) =>
                {
                    m_fftWidth.Value = 25e6;
                    m_fftAuto.Value = false;
                    m_fftWidthSel.Value = MAXFFTWidth.Max25MHz;
                    Previous();
                };
            

            m_40M.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_40M.LabelText1 = FortyMLabel;
            m_40M.Visible = false;
            m_40M.Click =
                (sender, args) =>
                {
                    m_fftWidth.Value = 40e6;
                    m_fftAuto.Value = false;
                    m_fftWidthSel.Value = MAXFFTWidth.Max40MHz;
                    Previous();
                };

            m_intermed.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_intermed.LabelText1 = IntermedLabel;
            m_intermed.Visible = false;
            // Unlike m_max, this click reads the static s_intermedBw when the key is pressed, not
            // when the panel is built.
            m_intermed.Click =
                (e, s) =>
                {
                    m_fftWidth.Value = s_intermedBw;
                    m_fftAuto.Value = false;
                    m_fftWidthSel.Value = MAXFFTWidth.Max35MHz;
                    Previous();
                };

            m_max.ButtonStyle = ImmediateActionStyle.OneOfN;
            m_max.LabelText1 = MaxLabel;
            m_max.Visible = false;
            m_max.Click =
                (e, s) =>
                {
                    m_fftWidth.Value = maxIf;
                    m_fftAuto.Value = false;
                    m_fftWidthSel.Value = MAXFFTWidth.MaxXMHz;
                    Previous();
                };

            // Example: with maxIf = 40e6, the 25 MHz and 40 MHz keys are added but m_max is not,
            // since it needs strictly more than 40 MHz. With maxIf = 160e6, all three are added,
            // and m_intermed is added too if s_intermedBw is above 40 MHz.
            if (maxIf >= 25e6)
            {
                m_25M.Visible = true;
                Add(m_25M);
            }
            if (maxIf >= 40e6)
            {
                m_40M.Visible = true;
                Add(m_40M);
            }
            if (s_intermedBw > 40e6)
            {
                m_intermed.Visible = true;
                Add(m_intermed);
            }
            if (maxIf > 40e6)
            {
                m_max.Visible = true;
                Add(m_max);
            }
        }

        /// <summary>
        /// Handles both parameter events and the active context; the sender and arguments are
        /// ignored.
        /// </summary>
        private void AutoWidthChanged(object sender, EventArgs args)
        {
            this.UpdateHighlight();
        }

        /// <summary>
        /// Set by InitStaticElements; null until that runs.
        /// </summary>
        public static string MaxLabel
        {
            get { return s_maxLabel; }
            internal set { s_maxLabel = value; }
        }

        public static string IntermedLabel
        {
            get { return s_intermedLabel; }
            internal set { s_intermedLabel = value; }
        }

        public static double IntermedBw
        {
            get { return s_intermedBw; }
        }

        /// <summary>
        /// Every key is first reset to Default, so at most one key ends Active. Auto wins over any
        /// width. Otherwise the first band whose upper limit is at or above the width is chosen.
        /// For example, 30000 Hz is above 28810, so m_167p4k is lit, and 20e6 lights m_25M. Past 40
        /// MHz, a width at or below s_intermedBw lights m_intermed; when s_intermedBw is -1, every
        /// such width falls through to m_max.
        /// </summary>
        private void UpdateHighlight()
        {
            m_auto.KeyState = SoftKeyStates.Default;
            m_4p01k.KeyState = SoftKeyStates.Default;
            m_28p81k.KeyState = SoftKeyStates.Default;
            m_167p4k.KeyState = SoftKeyStates.Default;
            m_411p9k.KeyState = SoftKeyStates.Default;
            m_8M.KeyState = SoftKeyStates.Default;
            m_10M.KeyState = SoftKeyStates.Default;
            m_25M.KeyState = SoftKeyStates.Default;
            m_40M.KeyState = SoftKeyStates.Default;
            m_intermed.KeyState = SoftKeyStates.Default;
            m_max.KeyState = SoftKeyStates.Default;

            if (m_fftAuto.Value)
            {
                m_auto.KeyState = SoftKeyStates.Active;
                return;
            }

            double bw = m_fftWidth.Value;
            if (bw <= 4010)
                m_4p01k.KeyState = SoftKeyStates.Active;
            else if (bw <= 28810)
                m_28p81k.KeyState = SoftKeyStates.Active;
            else if (bw <= 167400)
                m_167p4k.KeyState = SoftKeyStates.Active;
            else if (bw <= 411900)
                m_411p9k.KeyState = SoftKeyStates.Active;
            else if (bw <= 7.99e6)
                m_8M.KeyState = SoftKeyStates.Active;
            else if (bw <= 10e6)
                m_10M.KeyState = SoftKeyStates.Active;
            else if (bw <= 25e6)
                m_25M.KeyState = SoftKeyStates.Active;
            else if (bw <= 40e6)
                m_40M.KeyState = SoftKeyStates.Active;
            else if (bw <= s_intermedBw)
                m_intermed.KeyState = SoftKeyStates.Active;
            else
                m_max.KeyState = SoftKeyStates.Active;
        }
    }
}
