// Stand-in for the analyzer platform: measurement configuration (namespace Xsa.Measurement.Core).
namespace Xsa.Measurement.Core
{
    public interface IMeasConfig { bool SupportUsbPreamp { get; set; } }
    public class MeasConfig : IMeasConfig { public bool SupportUsbPreamp { get; set; } }
}
