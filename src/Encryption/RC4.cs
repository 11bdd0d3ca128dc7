namespace Chop.Game.Encryption
{
    /// <summary>
    /// The RC4 stream cipher; one instance keeps its state from one call to the next.
    /// </summary>
    class RC4
    {
        private readonly byte[] _table = new byte[256];
        private int _i;
        private int _j;

        public void Init(byte[] key)
        {
            for (int k = 0; k < 256; k++)
                _table[k] = (byte)k;

            int j = 0;
            for (int k = 0; k < 256; k++)
            {
                j = (j + _table[k] + key[k % key.Length]) & 0xff;
                Swap(k, j);
            }
            _i = 0;
            _j = 0;
        }

        /// <summary>
        /// Deciphers the bytes in place; the same call enciphers, as RC4 only adds its key stream.
        /// </summary>
        public void Decipher(byte[] data, int count)
        {
            for (int k = 0; k < count; k++)
            {
                _i = (_i + 1) & 0xff;
                _j = (_j + _table[_i]) & 0xff;
                Swap(_i, _j);
                data[k] ^= _table[(_table[_i] + _table[_j]) & 0xff];
            }
        }

        private void Swap(int a, int b)
        {
            byte tmp = _table[a];
            _table[a] = _table[b];
            _table[b] = tmp;
        }
    }
}
