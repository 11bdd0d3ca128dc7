/*
 * Reads the greeting string from the request and discards it, so no reply is ever sent.
 */
namespace Game.Messages.Incoming.Handshake { 
    class SayHelloMessageHandler : Chop.Game.Messages.IMessageHandler
    {
        public void Handle(Chop.GameClient client, Chop.RequestParser parser)
        {
            string Hello = parser.ReadString();
            return;
        }
    }
}
