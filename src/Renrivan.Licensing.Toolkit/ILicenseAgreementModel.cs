/*
 * Declares an empty interface that adds no members, only a type to implement.
 */
namespace Renrivan.Licensing.Toolkit
{
    public interface ILicenseAgreementModel
    {
    }
}
