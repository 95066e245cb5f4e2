// The start: reads SCPI lines from standard input and writes each query's reply to standard output.
using System;

namespace FSPStart
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool trace = Environment.GetEnvironmentVariable("FSP_TRACE") == "1";
            using (var host = new FspHost(trace ? Console.Error : null))
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    foreach (string reply in host.Send(line))
                        Console.WriteLine(reply);
            }
            return 0;
        }
    }
}
