// Stand-in for the analyzer platform: namespace Agilent.SA.MAC.PhysicsEnums (hardware-side enums the MACs take).
namespace Agilent.SA.MAC.PhysicsEnums
{
    public enum DetectorMode { Avg, Peak, Quasi, Sample, NegativePeak }
    public enum TriggerSource { Immediate, Video, Extern, ExternReverse, Frame, RFBurst }
    public enum SweepTimeAutoRule { Nrml, Accy }
    public enum PreAmpMode { Off, Low, High }
    public enum BbiqGainRange { Default }
    public enum LocationType { Internal }
    public enum SimulationType { Diag }
    public enum SignalInput { Rf }
    public enum LOMode { Default }
}
