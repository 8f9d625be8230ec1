/*
 * Creates the toolkit's models. Main is set by MainViewModel's constructor, which in the console
 * tool runs before any Create method is called.
 */
namespace Renrivan.Licensing.Toolkit
{
    public interface IModelFactoy
    {
        IMainModel Main { get; set; }
        bool LoginRequired { get; }

        ILicenseAgreementModel CreateLicenseAgreement();
        IProxyModel CreateProxy();
        ILicenseModel CreateLicense();
        ILoginModel CreateLogin();
        IRequirementsModel CreateRequirements();
        ISelectionModel CreateSelection();
        IDeploymentModel CreateDeployment();
    }
}
