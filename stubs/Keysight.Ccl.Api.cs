// Stand-in for the analyzer platform: namespace Keysight.Ccl.Api (SCPI status numbers, instrument exception).
namespace Keysight.Ccl.Api
{
    // SCPI error numbers. SenseDataTooBig is the data-out-of-range report the mode switches off
    // ("for -222 error"), so it shares DataOutOfRange's number.
    public enum ScpiStatusNumber
    {
        InvalidCharacter = -101,
        DataOutOfRange = -222,
        SenseDataTooBig = DataOutOfRange,
        IoError_OperationComplete = -250,
    }

    public class InstrumentException : System.Exception
    {
        public InstrumentException(ScpiStatusNumber statusNumber, System.Exception innerException)
            : base(statusNumber.ToString(), innerException)
        {
            StatusNumber = statusNumber;
        }

        public ScpiStatusNumber StatusNumber { get; }
    }
}
