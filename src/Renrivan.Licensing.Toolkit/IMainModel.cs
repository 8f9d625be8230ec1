/*
 * Gives the factory's models a way to reach the shared licence model.
 */
namespace Renrivan.Licensing.Toolkit
{
    public interface IMainModel
    {
        ILicenseModel LicenseModel { get; }
    }
}
