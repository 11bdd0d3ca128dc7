/*
 * Holds one row of the official_rooms table and writes it as an entry of a navigator packet.
 * NavigatorManager.Init builds one instance per row. For every instance, the constructor also
 * loads the linked room through NavigatorManager.GetRoom, which queries the rooms table.
 * AddToPacket writes the shared fields and then a tail that depends on the entry type.
 */
using System;
using System.Security.Principal;
using MySql.Data.MySqlClient;

using System.Data;
using Chop;
using Chop.Game.Habbos;
using Chop.Rooms;

namespace Chop.Game.Rooms {
    public class OfficialRoom {
        /// <summary>
        /// These values match the cases of the switch in AddToPacket.
        /// </summary>
        public const int TYPE_ROOMTAG = 1;
        public const int TYPE_GUESTROOM = 2;
        public const int TYPE_PUBLICROOM = 3;
        public const int TYPE_CATEGORY = 4;

        public int _index;
        public string _popupCaption;
        public string _popupDesc;
        public bool _showDetails;
        public string _picText;
        public string _picRef;
        public int _folderID;
        public string _tag;
        public int _type;
        public int _userCount;
        public bool _open;
        public int _roomID;
        public NavigatorRoom _room;

        public void AddToPacket(ResponseBuilder message) {
            message.AppendInt32(_index);
            message.AppendString(_popupCaption);
            message.AppendString(_popupDesc);
            message.AppendInt32(_showDetails ? 1 : 0);
            message.AppendString(_picText);
            message.AppendString(_picRef);
            message.AppendInt32(_folderID);
            message.AppendInt32(_userCount);
            message.AppendInt32(_type);

            // Type 1 adds the tag, types 2 and 3 add the nested room's own layout, and type 4 adds
            // the open flag. Any other type ends after the shared fields.
            switch (_type) {
                case 1:
                    message.AppendString(_tag);
                    break;
                case 2:
                case 3:
                    _room.AddToPacket(message);
                    break;
                case 4:
                    message.AppendBoolean(_open);
                    break;
                default:
                    break;
            }
        }

        public OfficialRoom(DataRow row) {
            _index = Convert.ToInt32(row["id"]);
            _popupCaption = Convert.ToString(row["popup_caption"]);
            _popupDesc = Convert.ToString(row["popup_desc"]);
            // The column's string form must equal "1" exactly. Values such as "true" or "2" give
            // false, and so does NULL.
            _showDetails = (Convert.ToString(row["show_details"]) == "1");
            _picText = Convert.ToString(row["picture_text"]);
            _picRef = Convert.ToString(row["picture_ref"]);
            _folderID = Convert.ToInt32(row["folder_id"]);
            _tag = Convert.ToString(row["tag"]);
            _type = Convert.ToInt32(row["type"]);
            _open = (Convert.ToString(row["open"]) == "1");
            _roomID = Convert.ToInt32(row["room_id"]);

            // This runs one rooms query per official room during Init. It holds null when no rooms
            // row has this ID.
            _room = Core.NavigatorManager.GetRoom(_roomID);
        }
    }
}
