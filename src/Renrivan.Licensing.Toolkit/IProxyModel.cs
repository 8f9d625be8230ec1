/*
 * Declares an empty interface with no members, only a type for a model to implement.
 */
namespace Renrivan.Licensing.Toolkit
{
    public interface IProxyModel
    {
    }
}
