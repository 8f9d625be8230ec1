/*
 * Holds an activation key's raw bytes, read from Base64 by Parse and written back as Base64 by
 * ToString; Parse throws FormatException on text that is not Base64.
 */
using System;

namespace Renrivan.Licensing
{
    public sealed class ActivationKey
    {
        private readonly byte[] _value;

        private ActivationKey(byte[] value)
        {
            _value = value;
        }

        public static ActivationKey Parse(string text)
        {
            return new ActivationKey(Convert.FromBase64String(text));
        }

        public override string ToString()
        {
            return Convert.ToBase64String(_value);
        }
    }
}
