/*
 * Accepts IPv4 TCP connections on one port and passes each socket to the ClientManager; nothing
 * listens until Init runs.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Chop
{
    /// <summary>
    /// Listens on every local address and hands each accepted connection to the ClientManager.
    /// </summary>
    public class GameSocket
    {
        private readonly int _port;
        private Socket _listener;

        public GameSocket(int port)
        {
            _port = port;
        }

        public void Init()
        {
            _listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _listener.Bind(new IPEndPoint(IPAddress.Any, _port));
            // Up to 100 connections can wait unaccepted in the backlog.
            _listener.Listen(100);
            _listener.BeginAccept(OnAccept, null);
        }

        private void OnAccept(IAsyncResult result)
        {
            try
            {
                Core.ClientManager.AddClient(_listener.EndAccept(result));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            // Accepting again after the catch keeps the loop alive when one accept or AddClient
            // call fails.
            _listener.BeginAccept(OnAccept, null);
        }
    }
}
