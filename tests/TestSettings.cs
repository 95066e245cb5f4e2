using Xunit;

// The stand-in platform keeps instrument-wide state (the input signal, the services), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FSP.Tests
{
    // Puts a test's own signal at the simulated input until disposed, then the one before it.
    internal sealed class TestSignal : System.IDisposable
    {
        private readonly Agilent.SA.MAC.SimulatedSignal _before = Agilent.SA.MAC.SimulatedSignal.Current;
        public TestSignal(string text) { Agilent.SA.MAC.SimulatedSignal.Current = Agilent.SA.MAC.SimulatedSignal.Parse(text); }
        public void Dispose() { Agilent.SA.MAC.SimulatedSignal.Current = _before; }
    }
}
