using System.Text;

namespace Chop
{
    /// <summary>
    /// Builds one server message: two B64 characters of id, the body, then the byte 1. A builder
    /// made without an id is a fragment whose text other builders append.
    /// </summary>
    public class ResponseBuilder
    {
        /// <summary>
        /// One character is one byte on the wire.
        /// </summary>
        public static readonly Encoding WireEncoding = Encoding.GetEncoding("ISO-8859-1");

        private int _id = -1;
        private StringBuilder _body = new StringBuilder();

        public ResponseBuilder()
        {
        }

        public ResponseBuilder(int id)
        {
            Init(id);
        }

        /// <summary>
        /// Starts a new message with this id, dropping whatever was built before.
        /// </summary>
        public void Init(int id)
        {
            _id = id;
            _body = new StringBuilder();
        }

        public void Append(object value)
        {
            _body.Append(value);
        }

        public void AppendInt32(int value)
        {
            _body.Append(HabboEncoding.encodeWired(value));
        }

        public void AppendBoolean(bool value)
        {
            AppendInt32(value ? 1 : 0);
        }

        public void AppendString(string value)
        {
            _body.Append(value).Append((char)2);
        }

        /// <summary>
        /// The whole message, or only the body for a fragment.
        /// </summary>
        public override string ToString()
        {
            if (_id < 0)
                return _body.ToString();
            return HabboEncoding.encodeB64(_id, 2) + _body + (char)1;
        }

        public byte[] ToBytes()
        {
            return WireEncoding.GetBytes(ToString());
        }
    }
}
