// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory language pack that keeps the compatibility range it was deployed with.
using System.Collections.ObjectModel;

namespace Microsoft.SharePoint.Administration
{
    public class SPSolutionLanguagePack
    {
        public SPCompatibilityRange CompatibilityRange { get; private set; }

        public void DeployLocal(bool globalInstall, bool force, SPCompatibilityRange compatibilityRange)
        {
            CompatibilityRange = compatibilityRange;
        }

        public void DeployLocal(bool globalInstall, Collection<SPWebApplication> webApplications, bool force, SPCompatibilityRange compatibilityRange)
        {
            CompatibilityRange = compatibilityRange;
        }
    }
}
