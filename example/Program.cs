// The start: reads SCPI lines from standard input and writes each query's reply to standard output.
// With --window it also shows the mode's display in a window (hard keys, soft panel, result views).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace FSPStart
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            bool trace = Environment.GetEnvironmentVariable("FSP_TRACE") == "1";
            using (var host = new FspHost(trace ? Console.Error : null))
            {
                if (args.Contains("--window"))
                    RunWithWindow(host);
                else
                {
                    string line;
                    while ((line = Console.ReadLine()) != null)
                        foreach (string reply in host.Send(line))
                            Console.WriteLine(reply);
                }
            }
            return 0;
        }

        // The window runs on this thread; standard input is read on another one and each line is run on
        // the window's thread. The window closes at the end of the input, or the program ends when the
        // user closes it.
        private static void RunWithWindow(FspHost host)
        {
            Form window = host.OpenWindow();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    IList<string> replies = null;
                    string command = line;
                    try { window.Invoke((MethodInvoker)(() => replies = host.Send(command))); }
                    catch (Exception) when (window.IsDisposed) { return; }
                    foreach (string reply in replies)
                        Console.WriteLine(reply);
                }
                try { window.BeginInvoke((MethodInvoker)window.Close); }
                catch (Exception) when (window.IsDisposed) { }
            }) { IsBackground = true, Name = "SCPI input" };
            window.BeginInvoke((MethodInvoker)reader.Start);
            Application.Run(window);
        }
    }
}
