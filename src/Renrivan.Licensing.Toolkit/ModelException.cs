/*
 * Failure with a message for the user; the console tool prints the message and exits with 1.
 */
using System;

namespace Renrivan.Licensing.Toolkit
{
    public class ModelException : Exception
    {
        public ModelException(string message)
            : base(message)
        {
        }
    }
}
