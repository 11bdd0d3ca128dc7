/*
 * Broadcasts message 361 with the user's dynamic ID and 1. CancelTyping sends the same message
 * with 0.
 */
namespace Chop.Game.Messages.Incoming.room.chat
{
    class StartTypingMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            var response = new ResponseBuilder((short)361);
            response.AppendInt32(client.mRoomUser.mDynamicID);
            response.AppendInt32(1);
            client.mRoom.SendMessage(response);
        }
    }
}
