/*
 * Converts between integers and the short character encodings used on the wire. There are two
 * schemes. The fixed-width "B64" scheme puts 6 bits in each character, offset by 64. The
 * variable-length "Wired" scheme packs a sign flag, a byte count and the low 2 bits into the first
 * character, then 6 bits in each character after it. Each decode method reverses the matching
 * encode method.
 */
using System;
using System.Data;
using System.Text;


namespace Chop
{
    class HabboEncoding
    {
        /// <summary>
        /// Writes `value` as `length` characters, most significant 6-bit group first, each group
        /// offset by 64. For example, encodeB64(65, 2) gives 'A' for 65&gt;&gt;6=1 and 'A' for
        /// 65&amp;63=1, so the result is "AA". Bits above 6*length are dropped.
        /// </summary>
        public static string encodeB64(int value, int length)
        {
            string str = "";
            for (int i = 1; i <= length; i++)
            {
                int pos = (6 * (length - i));
                byte b64 = (byte)(64 + ((value >> pos) & 0x3f));
                str = str + (char)b64;
            }
            return str;
        }

        /// <summary>
        /// Encodes the length of the string, not its contents, as two B64 characters, so only
        /// lengths up to 4095 survive unchanged.
        /// </summary>
        public static string encodeB64(string Val)
        {
            int value = Val.Length;
            int length = 2;
            string str = "";
            for (int i = 1; i <= length; i++)
            {
                int pos = (6 * (length - i));
                byte b64 = (byte)(64 + ((value >> pos) & 0x3f));
                str = str + (char)b64;
            }
            return str;
        }

        public static string encodeB64(int value)
        {
            int length = 2;
            string str = "";
            for (int i = 1; i <= length; i++)
            {
                int pos = (6 * (length - i));
                byte b64 = (byte)(64 + ((value >> pos) & 0x3f));
                str = str + ((char)b64);
            }
            return str;
        }

        /// <summary>
        /// Reads the characters from the last one back to the first, multiplying each (char-64) by
        /// a rising power of 64. decodeB64("AA") is 1 + 1*64 = 65. An empty string gives 0.
        /// </summary>
        public static int decodeB64(string Val)
        {
            char[] val = Val.ToCharArray();
            int i = 0, pow = 0;
            for (int pos = val.Length - 1; pos >= 0; pos--)
            {
                int bval = (byte)(val[pos] - 64);
                if (pow > 0)
                {
                    bval *= (int)Math.Pow(64, pow);
                }
                i += bval;
                pow++;
            }
            return i;
        }

        /// <summary>
        /// The first character holds the low 2 bits, the negative flag in bit 2 and the character
        /// count in bits 3-5. Each later character holds the next 6 bits. For example, 5 gives a
        /// first byte of 64+1, then one more byte of 64+1. The count of 2 is ORed in as 16, so the
        /// result is "QA". Zero encodes as "H". The unused tail of the 6-byte buffer stays zero,
        /// and those zero characters are removed.
        /// </summary>
        public static string encodeWired(int i)
        {
            byte[] raw = new byte[6];
            int pos = 0;
            int firstPos = pos;
            int numBytes = 1;
            int neg = (i >= 0 ? 0 : 4);
            i = Math.Abs(i);
            raw[pos++] = (byte)(64 + (i & 3));
            i >>= 2;
            while (i != 0)
            {
                numBytes++;
                raw[pos++] = (byte)(64 + (i & 0x3f));
                i >>= 6;
            }
            raw[firstPos] = (byte)(raw[firstPos] | (numBytes << 3) | neg);

            var ascii = new ASCIIEncoding();
            string cur = ascii.GetString(raw);
            return cur.Replace("\0", "");
        }

        public static int decodeWired(string data)
        {
           return decodeWired(data.ToCharArray());
        }

        public static int decodeWired(char[] raw)
        {
            try
            {
                int pos = 0;
                int totalBytes, i;

                bool neg = ((raw[pos] & 4) == 4);
                // The count includes the first character, so only totalBytes-1 further characters
                // are read. Each one is shifted by 2, then 8, then 14 bits, and so on.
                totalBytes = (raw[pos] >> 3) & 7;
                i = raw[pos] & 3;

                pos++;

                int bits = 2;
                for (int j = 1; j < totalBytes; j++)
                {
                    i |= (raw[pos] & 63) << bits;
                    bits = 2 + (6 * j);
                    pos++;
                }

                return (neg ? i *= -1 : i);
            }
            catch
            {
                // Any read past the end of the input, such as an empty string or a count larger
                // than the data, lands here and yields 0.
                return 0;
            }
        }
    }
}
