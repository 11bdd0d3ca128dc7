/*
 * Handles a request to enter a room by ID. It reads the ID, a password string and one more integer
 * in that order. An unknown room gets RoomOpenInfo with the ID. A known room has the client's
 * RoomUser replaced and its mEnteringRoomID set, then ModelInfo is sent; nothing in this handler
 * adds the user to the room.
 */
using Chop.Game.Rooms;
using Chop.Game.User;

namespace Chop.Game.Messages.Incoming.room.session
{
    class OpenFlatConnectionMessageComposer: IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            int mRoomID = parser.ReadInt32();
            string mPassword = parser.ReadString();
            int mUnknown = parser.ReadInt32();

            Chop.Rooms.NavigatorRoom mRoomData = Core.NavigatorManager.GetRoom(mRoomID);

            if (mRoomData == null)
            {
                ResponseBuilder response = new ResponseBuilder(Responses.RoomOpenInfo);
                response.AppendInt32(mRoomID);
                client.SendMessage(response);
            }
            else
            {
                 ResponseBuilder response;

                 // As in the public-room path, an existing RoomUser is destroyed before the new
                 // one is made.
                 if (client.mRoom != null)
                 {
                     client.mRoomUser.Destroy();

                 }

                 client.mRoomUser = new RoomUser();
                 client.mRoomUser.mClient = client;
                 client.mRoomUser.mEnteringRoomID = mRoomID;

	           response = new ResponseBuilder(Responses.ModelInfo);
	           response.AppendString(mRoomData.mModel);
	           response.AppendInt32(mRoomID);
	           client.SendMessage(response);
            }
        }
    }
}
