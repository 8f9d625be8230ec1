/*
 * Check tells whether every requirement passed; CheckStates holds one printable result per check.
 */
namespace Renrivan.Licensing.Toolkit
{
    public interface IRequirementsModel
    {
        CheckState[] CheckStates { get; }

        bool Check();
    }
}
