/*
 * Loads a licence by key through an ActivationClient that is disposed after the one request;
 * License becomes null when the server answers 403.
 */
using Renrivan.Licensing.SharePoint;

namespace Renrivan.Licensing.Toolkit
{
    public class LicenseModel : ILicenseModel
    {
        public LicenseData License { get; set; }

        public void Load(string key)
        {
            using (var client = new ActivationClient())
                License = client.LoadLicense(key);
        }
    }
}
