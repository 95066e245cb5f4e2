// Stand-in for the analyzer platform: resource strings of the soft panels.
namespace Agilent.SA.Application.ResourceCatalog
{
    public class SoftpanelResources
    {
        public const string Auto = "Auto";
        public const string FFTWidth = "FFT Width";
        public const string FFTWidthTitle = "FFT Width";
        public const string ResBw = "Res BW";
        public const string VideoBw = "Video BW";
        public const string Gaussian = "Gaussian";
        public const string Flattop = "Flattop";
        public const string RefValue = "Ref Value";
        public const string ScalePerDiv = "Scale/Div";
        public const string FilterAlpha = "Filter Alpha";
    }

    // src also writes the qualified forms ResourceCatalog.SoftpanelResources and files.Common.CommonResources.
    public static class ResourceCatalog
    {
        public class SoftpanelResources : global::Agilent.SA.Application.ResourceCatalog.SoftpanelResources { }
    }

    public static class files
    {
        public static class Common
        {
            public class CommonResources : global::Agilent.SA.Application.CommonResources { }
        }
    }
}
