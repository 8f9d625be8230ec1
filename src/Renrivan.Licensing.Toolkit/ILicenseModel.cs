/*
 * Exposes the loaded licence read-only; LicenseModel leaves it null when the key is refused.
 */
using Renrivan.Licensing.SharePoint;

namespace Renrivan.Licensing.Toolkit
{
    public interface ILicenseModel
    {
        LicenseData License { get; }
    }
}
