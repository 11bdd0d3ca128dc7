/*
 * Sends message 5 with the logged-in user's id, name, figure, gender, motto and real name,
 * followed by four fixed 1s and true. It needs mHabbo to be set at login.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.Handshake
{
    class InfoRetrieveMessageHandler : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            client.Response.Init(5);
            client.Response.AppendInt32(client.mHabbo.mID);
            client.Response.AppendString(client.mHabbo.mName);
            client.Response.AppendString(client.mHabbo.mFigure);
            // Gender is a char sent as a one-character string, so 'M' becomes "M".
            client.Response.AppendString(client.mHabbo.mGender.ToString());
            client.Response.AppendString(client.mHabbo.mMotto);
            client.Response.AppendString(client.mHabbo.mRealName);
            client.Response.AppendInt32(1);
            client.Response.AppendInt32(1);
            client.Response.AppendInt32(1);
            client.Response.AppendInt32(1);
            client.Response.AppendBoolean(true);
            client.SendResponse();
        }
    }
}
