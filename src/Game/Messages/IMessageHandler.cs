namespace Chop.Game.Messages
{
    /// <summary>
    /// One incoming message type; ClientManager.RegisterGlobal puts an instance on each message id.
    /// </summary>
    interface IMessageHandler
    {
        void Handle(GameClient client, RequestParser parser);
    }
}
