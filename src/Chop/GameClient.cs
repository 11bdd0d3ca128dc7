using System;
using System.Net.Sockets;
using Chop.Game.Encryption;
using Chop.Game.Messenger;
using Chop.Game.Rooms;
using Chop.Game.User;
using Chop.User;

namespace Chop
{
    /// <summary>
    /// One connection: splits what it reads into messages for the registered handlers and sends
    /// what they build.
    /// </summary>
    public class GameClient
    {
        public uint ID;
        public string IP;
        /// <summary>
        /// Set by every message that arrives; a new client counts as having answered.
        /// </summary>
        public bool Ponged = true;

        public Habbo mHabbo;
        public HabboConsole mConsole;
        public Room mRoom;
        public RoomUser mRoomUser;

        internal Crypto Crypto;
        public ResponseBuilder Response = new ResponseBuilder();

        private readonly Socket _socket;
        private readonly byte[] _buffer;
        private string _received = "";
        private bool _alive = true;

        public bool IsLoggedIn
        {
            get { return mHabbo != null; }
        }

        public GameClient(uint id, Socket socket)
        {
            ID = id;
            _socket = socket;
            IP = Core.ClientManager.GetIP(socket);

            Crypto = new Crypto();
            Crypto.InitDh(new BigInteger("170141183460469231731687303715884105727", 10), new BigInteger(3), Crypto.GenerateRandomHexString(16));

            _buffer = Core.ClientManager.BufferManager.TakeBuffer(1024);
            _socket.BeginReceive(_buffer, 0, _buffer.Length, SocketFlags.None, OnReceive, null);
        }

        private void OnReceive(IAsyncResult result)
        {
            int count;
            try
            {
                count = _socket.EndReceive(result);
            }
            catch
            {
                count = 0;
            }
            if (count == 0)
            {
                Disconnect();
                return;
            }

            Ponged = true;
            // Once the key exchange has keyed RC4, everything the client sends is enciphered.
            if (Crypto.RC4Decode != null)
                Crypto.RC4Decode.Decipher(_buffer, count);
            _received += ResponseBuilder.WireEncoding.GetString(_buffer, 0, count);

            // A message is 3 B64 characters of length, then 2 of id and the body.
            while (_alive && _received.Length >= 3)
            {
                int length = HabboEncoding.decodeB64(_received.Substring(0, 3));
                if (_received.Length < 3 + length)
                    break;
                int id = HabboEncoding.decodeB64(_received.Substring(3, 2));
                string body = _received.Substring(5, length - 2);
                _received = _received.Substring(3 + length);

                if (id >= Core.ClientManager.RequestHandlers.Length || Core.ClientManager.RequestHandlers[id] == null)
                    continue;
                try
                {
                    Core.ClientManager.RequestHandlers[id].Handle(this, new RequestParser(body));
                }
                catch (Exception e)
                {
                    Console.WriteLine("Message " + id + " from client [" + ID + "] failed: " + e);
                }
            }

            try
            {
                if (_alive)
                    _socket.BeginReceive(_buffer, 0, _buffer.Length, SocketFlags.None, OnReceive, null);
            }
            catch
            {
                Disconnect();
            }
        }

        public void SendMessage(ResponseBuilder response)
        {
            byte[] data = response.ToBytes();
            try
            {
                lock (_socket)
                    _socket.Send(data);
            }
            catch
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Removes a client that is still running; one already stopped has been removed, and its id
        /// may belong to a newer client.
        /// </summary>
        private void Disconnect()
        {
            if (_alive)
                Core.ClientManager.RemoveClient(this);
        }

        /// <summary>
        /// Sends what the handler built in Response.
        /// </summary>
        public void SendResponse()
        {
            SendMessage(Response);
        }

        /// <summary>
        /// Leaves the room the client is in, then closes the connection.
        /// </summary>
        public void Stop()
        {
            if (!_alive)
                return;
            _alive = false;

            if (mRoom != null)
                mRoomUser.Destroy();

            try
            {
                _socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            _socket.Close();
            Core.ClientManager.BufferManager.ReturnBuffer(_buffer);
        }

        // RegisterGlobal maps every message id for every client, so entering or leaving a room
        // or the catalogue registers nothing more.
        public void RegisterRoom()
        {
        }

        public void RegisterCatalogue()
        {
        }

        public void UnRegisterRoom()
        {
        }

        public void UnRegisterCatalogue()
        {
        }
    }
}
