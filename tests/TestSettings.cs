using Xunit;

// The stand-in platform keeps instrument-wide state (the input signal, the services), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
