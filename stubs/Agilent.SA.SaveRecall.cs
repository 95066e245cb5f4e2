// Stand-in for the analyzer platform: the save/recall kinds as the mode's files name them unqualified
// (they import both Agilent.SA.InstInterfaces and Keysight.SA.Data, which each hold the same enum).
namespace Agilent.SA
{
    public enum SaveRecallType
    {
        None = 0, Immediate = 1, Always = 2, CurrentValue = 4, Factory = 8, StateFile = 16, FactoryColdStart = 32,
        SweepRecallOnly = 64, Recallable = 128, Instrument = 256, State = 512, Trace = 1024, Window = 2048,
        ExecuteCommand = 4096, ForApplication = 8192, MeasurementLocalState = 16384, DerivedState = 32768,
        TypeT = 65536, TypeU = 131072, StateParameter = 262144, MultipleMeasurement = 524288, MultipleChannel = 1048576
    }
}
