/*
 * An immutable result of one requirement check, built only through the four factory methods
 * because the constructor is private; ToString joins its two parts, so Fail("x") prints as "Fail:
 * x".
 */
namespace Renrivan.Licensing.Toolkit
{
    public class CheckState
    {
        private CheckState(string state, string message)
        {
            State = state;
            Message = message;
        }

        public string State { get; }
        public string Message { get; }

        public static CheckState Check(string message)
        {
            return new CheckState("Check", message);
        }

        public static CheckState Ok(string message)
        {
            return new CheckState("Ok", message);
        }

        public static CheckState Warn(string message)
        {
            return new CheckState("Warn", message);
        }

        public static CheckState Fail(string message)
        {
            return new CheckState("Fail", message);
        }

        public override string ToString()
        {
            return State + ": " + Message;
        }
    }
}
