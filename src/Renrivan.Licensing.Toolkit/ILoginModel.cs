/*
 * Declares an empty interface with no members, only a type that classes can implement.
 */
namespace Renrivan.Licensing.Toolkit
{
    public interface ILoginModel
    {
    }
}
