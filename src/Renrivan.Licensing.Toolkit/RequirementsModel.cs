/*
 * Base for a model with four requirement checks. Subclasses implement the checks and record each
 * result with the matching SetCheckState method in a fixed four-slot array. Slots stay null until
 * they are set.
 */
namespace Renrivan.Licensing.Toolkit
{
    public abstract class RequirementsModel : IRequirementsModel
    {
        public CheckState[] CheckStates { get; } = new CheckState[4];

        public bool Check()
        {
            // Each result is stored first, so all four checks run in order 1 to 4. Using && on the
            // calls directly would stop at the first false and leave the later slots unset.
            var requirement1 = CheckRequirement1();
            var requirement2 = CheckRequirement2();
            var requirement3 = CheckRequirement3();
            var requirement4 = CheckRequirement4();
            return requirement1 && requirement2 && requirement3 && requirement4;
        }

        protected void SetCheckState1(CheckState state)
        {
            CheckStates[0] = state;
        }

        protected void SetCheckState2(CheckState state)
        {
            CheckStates[1] = state;
        }

        protected void SetCheckState3(CheckState state)
        {
            CheckStates[2] = state;
        }

        protected void SetCheckState4(CheckState state)
        {
            CheckStates[3] = state;
        }

        protected abstract bool CheckRequirement1();
        protected abstract bool CheckRequirement2();
        protected abstract bool CheckRequirement3();
        protected abstract bool CheckRequirement4();
    }
}
