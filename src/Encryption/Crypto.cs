/*
 * Sets up a Diffie-Hellman exchange and an RC4 cipher. InitDh must run before GetPublicKey or
 * GenerateSharedKey, which read the prime and private key it stores.
 */
using System;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace Chop.Game.Encryption
{
    class Crypto
    {
        public RC4 RC4Decode = null;
        private BigInteger _prime = null;
        private BigInteger _publicKey = null;
        private BigInteger _privateKey = null;

        public void InitRc4(byte[] tKey)
        {
            RC4Decode = new RC4();
            RC4Decode.Init(tKey);
        }

        public void InitDh(BigInteger p, BigInteger generator, string bigrand)
        {
            _prime = p;
            // The private exponent is parsed from a base-16 string, and the public key is
            // generator^private mod p.
            _privateKey = new BigInteger(bigrand, 16);
            _publicKey = generator.modPow(_privateKey, _prime);
        }

        public string GenerateSharedKey(string cKey)
        {
            // The peer's key arrives in decimal, and the shared secret is returned as upper-case
            // hexadecimal.
            BigInteger _sharedKey = new BigInteger(cKey, 10);
            return _sharedKey.modPow(_privateKey, _prime).ToString(16).ToUpper();
        }

        public string GetPublicKey()
        {
            return _publicKey.ToString(10);
        }

        public string GenerateRandomHexString(int len)
        {
            string tStr = "";
            using (RNGCryptoServiceProvider rd = new RNGCryptoServiceProvider())
            {
                byte[] one = new byte[1];
                for (int c = 0; c < len; ++c)
                {
                    rd.GetBytes(one);
                    // Each byte maps to 1..254 and is appended in decimal, so the output holds
                    // between len and 3·len digits.
                    int byteNum = 1 + (one[0] % 254);
                    tStr += int.Parse(byteNum.ToString(), System.Globalization.NumberStyles.AllowParentheses);
                }
            }
            return tStr;
        }

        public byte[] HextoBytes(string hexString)
        {
            // Odd lengths get a leading zero, so "ABC" becomes the bytes 0x0A, 0xBC.
            if (hexString.Length % 2 != 0)
                hexString = "0" + hexString;
            byte[] buffer = new byte[hexString.Length / 2];

            int i = 0;
            for (int c = 0; c < buffer.Length; c++)
            {
                buffer[c] = (byte)int.Parse(hexString.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                i += 2;
            }
            return buffer;
        }

    }


}
