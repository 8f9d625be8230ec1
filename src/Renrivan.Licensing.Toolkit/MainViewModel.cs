/*
 * Main model shared through the factory: constructing it registers it as factory.Main.
 * LocalDirectory defaults to the temp path, and both it and CompatibilityMode are static,
 * process-wide state.
 */
using System.IO;

namespace Renrivan.Licensing.Toolkit
{
    public class MainViewModel : IMainModel
    {
        public MainViewModel(IModelFactoy factory)
        {
            factory.Main = this;
        }

        public static string LocalDirectory { get; set; } = Path.GetTempPath();
        public static bool CompatibilityMode { get; set; }

        public ILicenseModel LicenseModel { get; set; }
    }
}
