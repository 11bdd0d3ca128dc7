/*
 * Creates a room from a name and a model read from the request, in that order. The room is owned
 * by the current user's name. The handler then replies with message 59 holding the new room id and
 * the name.
 */
using Chop.Game.Messages;
using Chop.Database;

namespace Chop.Game.Messages.Incoming.navigator
{
    class CreateFlatMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            string FlatName = parser.ReadString();
            string FlatModel = parser.ReadString();
            int ID;
            using (var dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("name", FlatName);
                dbClient.AddParamWithValue("model", FlatModel);
                dbClient.AddParamWithValue("owner", client.mHabbo.mName);
                // The state and showowner columns are written as the fixed values '0' and '1'.
                dbClient.ExecuteQuery("INSERT INTO rooms(name,owner,state,model,showowner) VALUES(@name,@owner,'0',@model,'1')");
                // The new id is read on the connection that inserted the row.
                ID = dbClient.ReadInt32("SELECT LAST_INSERT_ID()");
            }
            // The reply is sent only when the id is positive; otherwise the client receives
            // nothing.
            if (ID > 0)
            {
                ResponseBuilder nb = new ResponseBuilder(59);
                nb.AppendInt32(ID);
                nb.AppendString(FlatName);
                client.SendMessage(nb);
            }
        }
    }
}
