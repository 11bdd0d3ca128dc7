/*
 * Broadcasts message 481 with the waving user's dynamic ID to everyone in the room. Nothing is
 * read from the request.
 */
namespace Chop.Game.Messages.Incoming.room.avatar
{
    internal class WaveMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            var response = new ResponseBuilder((short)481);
            response.AppendInt32(client.mRoomUser.mDynamicID);
            client.mRoom.SendMessage(response);
        }
    }
}
