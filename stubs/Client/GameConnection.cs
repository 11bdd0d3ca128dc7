// Stand-in for the game client, the host program that talks to this server and can't be had here:
// it frames, enciphers and sends messages as the server's own encoders imply, and reads replies.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Chop.Game.Encryption;
using BigNumber = System.Numerics.BigInteger;

namespace Chop.Client
{
    /// <summary>
    /// One connection to the server.
    /// </summary>
    public class GameConnection : IDisposable
    {
        public static readonly Encoding WireEncoding = Encoding.GetEncoding("ISO-8859-1");

        // The server's fixed key exchange constants: prime 2^127-1 and generator 3.
        private static readonly BigNumber Prime = BigNumber.Pow(2, 127) - 1;
        private static readonly BigNumber Generator = 3;

        private readonly Socket _socket;
        private readonly byte[] _buffer = new byte[4096];
        private string _received = "";
        private BigNumber _privateKey;
        private RC4 _rc4;

        /// <summary>
        /// True once the server has closed the connection.
        /// </summary>
        public bool Closed { get; private set; }

        /// <summary>
        /// Connects to the server, from localAddress where one is given.
        /// </summary>
        public GameConnection(string host, int port, string localAddress = null)
        {
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            if (localAddress != null)
                _socket.Bind(new IPEndPoint(IPAddress.Parse(localAddress), 0));
            _socket.Connect(host, port);
        }

        /// <summary>
        /// Sends one message: ints and booleans go as VL64, strings with a two-character length.
        /// </summary>
        public void Send(int id, params object[] values)
        {
            StringBuilder message = new StringBuilder(HabboEncoding.encodeB64(id, 2));
            foreach (object value in values)
            {
                if (value is bool)
                    message.Append(HabboEncoding.encodeWired((bool)value ? 1 : 0));
                else if (value is int)
                    message.Append(HabboEncoding.encodeWired((int)value));
                else
                    message.Append(HabboEncoding.encodeB64(value.ToString())).Append(value);
            }
            byte[] data = WireEncoding.GetBytes(HabboEncoding.encodeB64(message.Length, 3) + message);
            if (_rc4 != null)
                _rc4.Decipher(data, data.Length);
            _socket.Send(data);
        }

        /// <summary>
        /// Sends this side's public key (2002); the reply 1 that carries the server's keys RC4, and
        /// everything sent after it is enciphered.
        /// </summary>
        public void StartKeyExchange()
        {
            byte[] random = new byte[16];
            new Random().NextBytes(random);
            _privateKey = BigNumber.Abs(new BigNumber(random));
            Send(2002, BigNumber.ModPow(Generator, _privateKey, Prime).ToString());
        }

        private void FinishKeyExchange(string serverKey)
        {
            // The shared secret as the server writes it: upper-case hex, no leading zeros, then a
            // 0 in front where the length is odd, two digits a byte.
            string hex = BigNumber.ModPow(BigNumber.Parse(serverKey), _privateKey, Prime).ToString("X").TrimStart('0');
            if (hex.Length % 2 != 0)
                hex = "0" + hex;
            byte[] key = new byte[hex.Length / 2];
            for (int i = 0; i < key.Length; i++)
                key[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            _rc4 = new RC4();
            _rc4.Init(key);
        }

        /// <summary>
        /// The next reply, or null when none comes within the timeout or the connection closed.
        /// </summary>
        public Reply Receive(int timeoutMs = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            int stop;
            while ((stop = _received.IndexOf((char)1)) < 0)
            {
                int left = (int)(end - DateTime.Now).TotalMilliseconds;
                if (Closed || left <= 0 || !_socket.Poll(left * 1000, SelectMode.SelectRead))
                    return null;
                int count;
                try
                {
                    count = _socket.Receive(_buffer);
                }
                catch (SocketException)
                {
                    count = 0;
                }
                if (count == 0)
                    Closed = true;
                _received += WireEncoding.GetString(_buffer, 0, count);
            }

            Reply reply = new Reply(HabboEncoding.decodeB64(_received.Substring(0, 2)), _received.Substring(2, stop - 2));
            _received = _received.Substring(stop + 1);
            if (reply.Id == 1 && _privateKey != BigNumber.Zero && _rc4 == null)
                FinishKeyExchange(new Reply(1, reply.Body).ReadString());
            return reply;
        }

        /// <summary>
        /// Skips other replies until one with this id comes; null when none does in time.
        /// </summary>
        public Reply WaitFor(int id, int timeoutMs = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            Reply reply;
            do
            {
                reply = Receive(Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds));
            }
            while (reply != null && reply.Id != id);
            return reply;
        }

        public void Dispose()
        {
            _socket.Close();
        }
    }

    /// <summary>
    /// One server message, read from the front of its body.
    /// </summary>
    public class Reply
    {
        public readonly int Id;
        public readonly string Body;
        private int _pointer;

        public Reply(int id, string body)
        {
            Id = id;
            Body = body;
        }

        public int ReadInt32()
        {
            int length = (Body[_pointer] >> 3) & 7;
            int value = HabboEncoding.decodeWired(Body.Substring(_pointer, length));
            _pointer += length;
            return value;
        }

        public bool ReadBoolean()
        {
            return ReadInt32() == 1;
        }

        /// <summary>
        /// Text up to the next byte 2.
        /// </summary>
        public string ReadString()
        {
            int end = Body.IndexOf((char)2, _pointer);
            string value = Body.Substring(_pointer, end - _pointer);
            _pointer = end + 1;
            return value;
        }

        /// <summary>
        /// The id and the body, with each string's end shown as '|'.
        /// </summary>
        public override string ToString()
        {
            return Id + " " + Body.Replace((char)2, '|');
        }
    }
}
