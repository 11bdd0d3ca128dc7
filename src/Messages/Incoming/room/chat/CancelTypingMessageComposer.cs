/*
 * Broadcasts message 361 to the room with the user's dynamic ID and 0. StartTyping sends the same
 * message with 1.
 */
namespace Chop.Game.Messages.Incoming.room.chat
{
    class CancelTypingMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            var response = new ResponseBuilder((short)361);
            response.AppendInt32(client.mRoomUser.mDynamicID);
            response.AppendInt32(0);
            client.mRoom.SendMessage(response);
        }
    }
}
