using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.Handshake
{
    class GenerateSecretKeyEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            string str = parser.ReadString();
            // RC4 is keyed from the string the client sends, and the server's public key is sent
            // back.
            var init = client.Crypto.InitializeRC4(str);
            ResponseBuilder b = new ResponseBuilder(1);
            b.AppendString(client.Crypto.PublicKey.ToString());
            client.SendMessage(b);
        }
    }
}
