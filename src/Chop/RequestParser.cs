namespace Chop
{
    /// <summary>
    /// Reads the body of one client message from the front: ints and booleans are VL64, strings
    /// carry a two-character B64 length.
    /// </summary>
    public class RequestParser
    {
        private readonly string _body;
        private int _pointer;

        public RequestParser(string body)
        {
            _body = body;
        }

        public int ReadInt32()
        {
            // The first character of a VL64 value holds its length in bits 3-5.
            int length = (_body[_pointer] >> 3) & 7;
            int value = HabboEncoding.decodeWired(_body.Substring(_pointer, length));
            _pointer += length;
            return value;
        }

        public bool ReadBoolean()
        {
            return ReadInt32() == 1;
        }

        public string ReadString()
        {
            int length = HabboEncoding.decodeB64(_body.Substring(_pointer, 2));
            string value = _body.Substring(_pointer + 2, length);
            _pointer += 2 + length;
            return value;
        }
    }
}
