/*
 * Splits the request at its first space into a target user name and text. The text is filtered,
 * then message 25 goes to that user and to the sender, but only when the target is in the sender's
 * room.
 */
using System;

namespace Chop.Game.Messages.Incoming.room.chat
{
    class WhisperMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            var message = parser.ReadString();

            // Example: "user1 hi there" gives the user "user1" and the text "hi there". A request
            // containing no space is dropped.
            var spaceIndex = message.IndexOf(' ');
            if (spaceIndex < 0)
                return;

            var username = message.Substring(0, spaceIndex);
            var rawmessage = Core.BobbaFilter.FilterText(message.Substring(username.Length + 1));

            if (!client.mRoom.ContainsUser(username))
                return;

            var response = new ResponseBuilder((short)25);
            response.AppendInt32(client.mRoomUser.mDynamicID);
            response.AppendString(rawmessage);
            response.AppendInt32(1);
            response.AppendInt32(0);
            response.AppendInt32(1);

            Core.ClientManager.GetClientByHabbo(username).SendMessage(response);
            client.SendMessage(response);
        }
    }
}
