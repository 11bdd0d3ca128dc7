/*
 * Completes the key exchange. It derives a shared key from the client's string, starts RC4 with
 * that key's bytes, then replies with message 1 holding the server's public key.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.Handshake
{
    class GenerateSecretKeyEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            string str = parser.ReadString();
            client.Crypto.InitRc4(client.Crypto.HextoBytes(client.Crypto.GenerateSharedKey(str)));
            ResponseBuilder b = new ResponseBuilder(1);
            b.AppendString(client.Crypto.GetPublicKey());
            client.SendMessage(b);
        }
    }
}
