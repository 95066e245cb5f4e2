// Stand-in for the analyzer platform: common application UI (text entry editor, help state, string event args).
using System;
using System.Windows.Forms;

namespace Agilent.SA.AppCommon
{
    public class StringEventArgs : EventArgs
    {
        public StringEventArgs(string value) { Value = value; }
        public string Value { get; }
    }

    public static class AppHelpProvider
    {
        public static bool State { get; set; }
    }

    // Text entry shown in the soft-panel area: a box with Done and Cancel.
    public class AlphaEditorPanel : Panel
    {
        private readonly TextBox _box = new TextBox { Dock = DockStyle.Top };
        public AlphaEditorPanel(Control owner)
        {
            var done = new Button { Text = "Done", Dock = DockStyle.Top };
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Top };
            done.Click += (s, e) => Done();
            cancel.Click += (s, e) => Cancel();
            Controls.Add(cancel);
            Controls.Add(done);
            Controls.Add(_box);
        }
        public event EventHandler DoneEvent;
        public event EventHandler CancelEvent;
        public string EditText { get => _box.Text; set => _box.Text = value; }
        public void ShowEditBox(string text) { _box.Text = text ?? ""; Visible = true; }
        public void Done() { DoneEvent?.Invoke(this, new StringEventArgs(_box.Text)); }
        public void Cancel() { CancelEvent?.Invoke(this, EventArgs.Empty); }
    }
}
