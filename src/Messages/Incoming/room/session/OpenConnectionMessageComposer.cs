/*
 * Handles a request to enter a room. It reads a boolean, the room ID and an integer password in
 * that order, then looks the room up in NavigatorManager. An unknown ID gets a RoomOpenInfo reply
 * carrying that ID. A known room resets the client's RoomUser and sends UserObject and ModelInfo.
 * Only public rooms are then joined, and for them the height maps and the user list are sent.
 */
using System;

using Chop.Game.Rooms;
using Chop.Game.User;

namespace Chop.Game.Messages.Incoming.room.session
{
    class OpenConnectionMessageComposer: IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            bool mForceLoad = parser.ReadBoolean();
            int mRoomID = parser.ReadInt32();
            int mPassword = parser.ReadInt32();

            Chop.Rooms.NavigatorRoom mRoomData = Core.NavigatorManager.GetRoom(mRoomID);

            // With no room data, only the ID is echoed back and nothing about the client changes.
            if (mRoomData == null)
            {
                ResponseBuilder response = new ResponseBuilder(Responses.RoomOpenInfo);
                response.AppendInt32(mRoomID);
                client.SendMessage(response);
            }
            else
            {
                 ResponseBuilder response;
                
                // A client already in a room has its old RoomUser destroyed before a new one takes
                // its place.
                if (client.mRoom != null)
                {
                    client.mRoomUser.Destroy();

                }

                client.mRoomUser = new RoomUser();
                client.mRoomUser.mClient = client;
                client.mRoomUser.mEnteringRoomID = mRoomID;

	           // UserObject goes out with no body, ahead of ModelInfo, which carries the model
	           // name and then the room ID.
	           response = response = new ResponseBuilder(Responses.UserObject);
	           client.SendMessage(response);
	
	
	           response = new ResponseBuilder(Responses.ModelInfo);
	           response.AppendString(mRoomData.mModel);
	           response.AppendInt32(mRoomID);
	           client.SendMessage(response);
	

               // For a room that is not public, nothing more is sent and client.mRoom is not set
               // in this method.
               if (mRoomData.IsPublic)
               {
                   // A public room is kept as one shared instance. A loaded one from RoomManager
                   // is reused; otherwise Room.Load builds it and AddRoom registers it so later
                   // visitors find it.
                   if (Core.RoomManager.ContainsRoom(client.mRoomUser.mEnteringRoomID))
                   {
                       client.mRoom = Core.RoomManager.GetRoom(client.mRoomUser.mEnteringRoomID);
                   }

                   else
                   {
                       client.mRoom = Room.Load(client.mRoomUser.mEnteringRoomID);
                       Core.RoomManager.AddRoom(client.mRoom);
                   }
                   client.mRoom.AddUser(client.mRoomUser);

                   // HeightMap and RelativeMap both carry the same template Heightmap string.
                   response = new ResponseBuilder(Responses.HeightMap);
                   response.AppendString(client.mRoom.mTemplate.Heightmap);
                   client.SendMessage(response);

                   response = new ResponseBuilder(Responses.RelativeMap);
                   response.AppendString(client.mRoom.mTemplate.Heightmap);
                   client.SendMessage(response);
                   response = new ResponseBuilder(Responses.Users);
                   // The count is taken after AddUser, so it includes the entering user, and each
                   // user then appends its own entry.
                   response.AppendInt32(client.mRoom.mUsers.Count);
                   foreach (RoomUser u in client.mRoom.mUsers.Values)
                   {
                       u.AddToMessage(response);
                   }
                   client.SendMessage(response);
               }
            }
        }
    }
}
