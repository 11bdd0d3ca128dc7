// Stand-in for the outside BigInteger class that Crypto and InitCryptoMessageHandler were written
// against (text in any radix, modPow); no package serves that API, so the arithmetic is handed
// on to System.Numerics.BigInteger.
using System;

namespace Chop.Game.Encryption
{
    /// <summary>
    /// Text is read as a number when the value is first used, and text that is not a number in its
    /// radix throws FormatException then. A key that is declared and never read, as the placeholder
    /// exponent in InitCryptoMessageHandler, so doesn't stop the server.
    /// </summary>
    class BigInteger
    {
        private const string Digits = "0123456789abcdefghijklmnopqrstuvwxyz";
        private readonly Lazy<System.Numerics.BigInteger> _value;

        private BigInteger(System.Numerics.BigInteger value)
        {
            _value = new Lazy<System.Numerics.BigInteger>(() => value);
        }

        public BigInteger(long value) : this(new System.Numerics.BigInteger(value))
        {
        }

        public BigInteger(string value, int radix)
        {
            _value = new Lazy<System.Numerics.BigInteger>(() => Parse(value, radix));
        }

        private static System.Numerics.BigInteger Parse(string value, int radix)
        {
            string text = value.ToLowerInvariant();
            bool negative = text.StartsWith("-");
            if (negative)
                text = text.Substring(1);
            if (text.Length == 0)
                throw new FormatException("No digits in \"" + value + "\".");

            System.Numerics.BigInteger result = 0;
            foreach (char c in text)
            {
                int digit = Digits.IndexOf(c);
                if (digit < 0 || digit >= radix)
                    throw new FormatException("\"" + value + "\" is not a number in radix " + radix + ".");
                result = result * radix + digit;
            }
            return negative ? -result : result;
        }

        public BigInteger modPow(BigInteger exponent, BigInteger modulus)
        {
            return new BigInteger(System.Numerics.BigInteger.ModPow(_value.Value, exponent._value.Value, modulus._value.Value));
        }

        public string ToString(int radix)
        {
            System.Numerics.BigInteger value = _value.Value;
            if (value.IsZero)
                return "0";

            string text = "";
            System.Numerics.BigInteger rest = System.Numerics.BigInteger.Abs(value);
            while (!rest.IsZero)
            {
                text = Digits[(int)(rest % radix)] + text;
                rest /= radix;
            }
            return value.Sign < 0 ? "-" + text : text;
        }
    }
}
