/*
 * Tests the navigator packets against the one server that ServerFixture starts for the "server"
 * collection. Each test inserts rows straight into the test database and, where needed, runs
 * Core.NavigatorManager.Init again. It then logs in a new account, sends a packet and reads the
 * reply field by field in the order the server writes it. A field that is not asserted must still
 * be read so that the next reads line up. SkipEntryHeader and RoomNames read those fixed layouts.
 */
using System;
using Xunit;

namespace Chop.Tests
{
    [Collection("server")]
    public class NavigatorTests
    {
        /// <summary>
        /// xUnit passes in the shared fixture because of the collection attribute; the tests use
        /// its static helpers, so the instance is not kept.
        /// </summary>
        public NavigatorTests(ServerFixture server)
        {
        }

        [Fact]
        public void FlatCategoriesUpToTheUsersRank()
        {
            // With rank 2, the assertions below expect only 501: 502 needs rank 5 and 503 has type
            // 0.
            ServerFixture.Execute("INSERT INTO room_categories(id,name,type,mincreaterank) VALUES(501,'Chill',2,1),(502,'Staff',2,5),(503,'Publics',0,1)");
            Core.NavigatorManager.Init();
            using (var client = ServerFixture.Login("nav1", rank: 2))
            {
                client.Send(151);
                var cats = client.WaitFor(221);
                Assert.Equal(1, cats.ReadInt32());
                Assert.Equal(501, cats.ReadInt32());
                Assert.Equal("Chill", cats.ReadString());
            }
        }

        [Fact]
        public void OfficialRoomsListACategoryThenItsRoom()
        {
            ServerFixture.Execute("INSERT INTO rooms(id,name,owner,model) VALUES(601,'Featured','nav2','model_a')");
            // 701 is a top-level entry (folder_id 0) of type 4 with no room; 702 has type 2, sits
            // in folder 701 and points at room 601.
            ServerFixture.Execute("INSERT INTO official_rooms(id,popup_caption,type,folder_id,room_id) VALUES(701,'Picks',4,0,0),(702,'Featured room',2,701,601)");
            Core.NavigatorManager.Init();
            using (var client = ServerFixture.Login("nav2"))
            {
                client.Send(380);
                var list = client.WaitFor(450);
                // The leading int is not checked, but reading it moves the cursor to the first
                // entry.
                list.ReadInt32();
                Assert.Equal(701, list.ReadInt32());
                Assert.Equal("Picks", list.ReadString());
                SkipEntryHeader(list);
                // After the header, each entry gives its folder id (0 here), an unchecked int, its
                // type and a bool.
                Assert.Equal(0, list.ReadInt32());
                list.ReadInt32();
                Assert.Equal(4, list.ReadInt32());
                list.ReadBoolean();
                // The second entry has the same layout, then adds its room id and, after a bool,
                // the name taken from the rooms row.
                Assert.Equal(702, list.ReadInt32());
                Assert.Equal("Featured room", list.ReadString());
                SkipEntryHeader(list);
                Assert.Equal(701, list.ReadInt32());
                list.ReadInt32();
                Assert.Equal(2, list.ReadInt32());
                Assert.Equal(601, list.ReadInt32());
                list.ReadBoolean();
                Assert.Equal("Featured", list.ReadString());
            }
        }

        /// <summary>
        /// Skips an official entry's description, details flag and picture texts.
        /// </summary>
        private static void SkipEntryHeader(Chop.Client.Reply list)
        {
            // The reads must match the order of the server's fields; each test calls this right
            // after an entry's caption.
            list.ReadString();
            list.ReadInt32();
            list.ReadString();
            list.ReadString();
        }

        [Fact]
        public void RoomListsByCategoryOwnerAndSearch()
        {
            // No ids are given, so they are auto-numbered; only 'Cat room' is in category 801, and
            // only 'Mine' is owned by the test user.
            ServerFixture.Execute("INSERT INTO rooms(name,owner,model,category) VALUES('Cat room','xyz',  'model_a',801),('Ab one','abner','model_a',0),('Mine','nav3','model_a',0)");
            using (var client = ServerFixture.Login("nav3"))
            {
                // The category id goes out as the string "801", followed by an int 0.
                client.Send(430, "801", 0);
                Assert.Equal(new[] { "Cat room" }, RoomNames(client.WaitFor(451)));
                client.Send(434);
                Assert.Equal(new[] { "Mine" }, RoomNames(client.WaitFor(451)));
                // The expected result has one element, so no other room in the shared database may
                // match "ab".
                client.Send(437, "ab");
                Assert.Equal(new[] { "Ab one" }, RoomNames(client.WaitFor(451)));
            }
        }

        /// <summary>
        /// The names in a room list (451) of private rooms.
        /// </summary>
        private static string[] RoomNames(Chop.Client.Reply list)
        {
            // A leading int and string come before the room count and are not checked.
            list.ReadInt32();
            list.ReadString();
            string[] names = new string[list.ReadInt32()];
            for (int i = 0; i < names.Length; i++)
            {
                list.ReadInt32();
                list.ReadBoolean();
                // Only the third field of each room is kept; every other field is read and
                // dropped. A change to the layout throws every later read off.
                names[i] = list.ReadString();
                list.ReadString();
                for (int j = 0; j < 3; j++)
                    list.ReadInt32();
                list.ReadString();
                list.ReadInt32();
                list.ReadBoolean();
                list.ReadInt32();
                list.ReadInt32();
                list.ReadInt32();
                for (int j = 0; j < 3; j++)
                    list.ReadString();
                list.ReadInt32();
                list.ReadString();
                list.ReadString();
                for (int j = 0; j < 3; j++)
                    list.ReadInt32();
                list.ReadBoolean();
                list.ReadBoolean();
            }
            return names;
        }

        [Fact]
        public void CreateRoom()
        {
            using (var client = ServerFixture.Login("nav4"))
            {
                // The reply starts with the new room's id, which the database check below uses as
                // @p0.
                client.Send(29, "My new room", "model_a");
                var created = client.WaitFor(59);
                int id = created.ReadInt32();
                Assert.Equal("My new room", created.ReadString());
                Assert.Equal("nav4", ServerFixture.Scalar("SELECT owner FROM rooms WHERE id = @p0 AND name = 'My new room'", id));
            }
        }

        [Fact]
        public void FixedRepliesAndPublicRoomCasts()
        {
            ServerFixture.Execute("INSERT INTO rooms(id,name,model,casts) VALUES(901,'Lobby','pub_a','hh_room_lobby')");
            using (var client = ServerFixture.Login("nav5"))
            {
                client.Send(387);
                Assert.NotNull(client.WaitFor(512));
                client.Send(19, 901);
                // Only the first int of reply 33 is checked.
                Assert.Equal(-9001, client.WaitFor(33).ReadInt32());
                client.Send(388, 901);
                var casts = client.WaitFor(453);
                Assert.Equal(901, casts.ReadInt32());
                Assert.Equal("hh_room_lobby", casts.ReadString());
                // For an id with no room, no reply 453 should come, so WaitFor must give up and
                // return null.
                client.Send(388, 999999);
                Assert.Null(client.WaitFor(453, 1000));
            }
        }

        [Fact]
        public void ConvertCopiesRooms2IntoRooms()
        {
            // Room 9101 has casts and 40 visitors; room 9102 has NULL ccts.
            ServerFixture.Execute("INSERT INTO rooms2(id,name,model,ccts,visitors_max) VALUES(9101,'Old one','model_a','hh_a',30),(9102,'Old two','model_a',NULL,40)");
            Core.Convert();
            // COUNT(*) comes back as a long, hence 2L. The query expects ccts to map to casts and
            // visitors_max to maxvisitors, a NULL to stay NULL, and category 3 on the second room.
            Assert.Equal(2L, ServerFixture.Scalar("SELECT COUNT(*) FROM rooms WHERE (id = 9101 AND name = 'Old one' AND casts = 'hh_a' AND maxvisitors = 30) OR (id = 9102 AND name = 'Old two' AND casts IS NULL AND category = 3)"));
        }
    }
}
