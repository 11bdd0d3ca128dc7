using System;
using System.Collections.Generic;
using System.IO;
using Chop.Client;
using Xunit;

namespace Chop.Tests
{
    [Collection("server")]
    public class RoomTests
    {
        public RoomTests(ServerFixture server)
        {
        }

        /// <summary>
        /// Creates a model_a room owned by this user through 29 and enters it; returns its id.
        /// </summary>
        public static int EnterNewRoom(GameConnection client, string owner)
        {
            // The room is named after the owner, as in "jon's room".
            client.Send(29, owner + "'s room", "model_a");
            int room = client.WaitFor(59).ReadInt32();
            Enter(client, room);
            return room;
        }

        /// <summary>
        /// Enters a private room (391, then 385) and returns the user list (28) that ends it.
        /// </summary>
        public static Reply Enter(GameConnection client, int room)
        {
            // 391 with an empty text and 0, then 385. The model info (69) must name model_a and
            // this room before the rest follows.
            client.Send(391, room, "", 0);
            var model = client.WaitFor(69);
            Assert.Equal("model_a", model.ReadString());
            Assert.Equal(room, model.ReadInt32());
            client.Send(385, room, false, false);
            Assert.NotNull(client.WaitFor(454));
            // The first heightmap row of model_a is twelve closed tiles, ended by a carriage
            // return.
            Assert.StartsWith("xxxxxxxxxxxx\r", client.WaitFor(31).ReadString());
            Assert.NotNull(client.WaitFor(470));
            return client.WaitFor(28);
        }

        /// <summary>
        /// The status entries of one ROOM_UPDATE (34): dynamic id, x, y, body rotation, statuses.
        /// </summary>
        private static List<Tuple<int, int, int, int, string>> Statuses(Reply update)
        {
            // Each entry is id, x, y, a skipped string, rotation, a skipped int and the status
            // text. Item4 is the rotation and Item5 the status.
            var statuses = new List<Tuple<int, int, int, int, string>>();
            int count = update.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int id = update.ReadInt32(), x = update.ReadInt32(), y = update.ReadInt32();
                update.ReadString();
                int rotation = update.ReadInt32();
                update.ReadInt32();
                statuses.Add(Tuple.Create(id, x, y, rotation, update.ReadString()));
            }
            return statuses;
        }

        [Fact]
        public void EnterPrivateRoomAndSeeTheNextUser()
        {
            using (var kim = ServerFixture.Login("kim"))
            using (var lou = ServerFixture.Login("lou"))
            {
                int room = EnterNewRoom(kim, "kim");
                kim.Send(390);
                var entry = kim.WaitFor(471);
                Assert.True(entry.ReadBoolean());
                Assert.Equal(room, entry.ReadInt32());
                Assert.True(entry.ReadBoolean());
                Assert.NotNull(kim.WaitFor(30));

                // Entering opens no web page: the model info comes first.
                lou.Send(391, room, "", 0);
                // Receive, not WaitFor, so the very first message after 391 has to be 69.
                Assert.Equal(69, lou.Receive().Id);
                var users = Enter(lou, room);
                Assert.Equal(2, users.ReadInt32());
                var newcomer = kim.WaitFor(28);
                Assert.Equal(1, newcomer.ReadInt32());
                Assert.Equal(ServerFixture.HabboID("lou"), newcomer.ReadInt32());
                Assert.Equal("lou", newcomer.ReadString());

                // Category "-1" lists at least one room, and kim's new room comes first.
                lou.Send(430, "-1", 0);
                var list = lou.WaitFor(451);
                list.ReadInt32();
                list.ReadString();
                Assert.True(list.ReadInt32() >= 1);
                Assert.Equal(room, list.ReadInt32());
            }
        }

        [Fact]
        public void WalkToAFreeTileAndNotToAClosedOne()
        {
            using (var max = ServerFixture.Login("max"))
            {
                EnterNewRoom(max, "max");
                // The door is at 3,5; 0,0 is closed.
                max.Send(75, 0, 0);
                // No 34 within 1.5 seconds: the walk to a closed tile is refused without any
                // status update.
                Assert.Null(max.WaitFor(34, 1500));
                // A refused walk leaves later status updates, such as looking, to be sent.
                max.Send(79, 3, 1);
                // From the door at 3,5, looking at 3,1 (same x, smaller y) gives rotation 0.
                Assert.Equal(0, Statuses(max.WaitFor(34))[0].Item4);

                max.Send(75, 5, 7);
                bool moved = false;
                Tuple<int, int, int, int, string> status;
                // Reads updates until one has no "mv". moved records that at least one update was
                // a step, and the last update gives the end tile 5,7.
                do
                {
                    status = Statuses(max.WaitFor(34))[0];
                    moved |= status.Item5.StartsWith("mv ");
                }
                while (status.Item5.Contains("mv"));
                Assert.True(moved);
                Assert.Equal(5, status.Item2);
                Assert.Equal(7, status.Item3);
            }
        }

        [Fact]
        public void GesturesAndTyping()
        {
            using (var ned = ServerFixture.Login("ned"))
            {
                EnterNewRoom(ned, "ned");
                // The 480 that arrives carries 1, the second gesture's value.
                ned.Send(93, 7);
                ned.Send(93, 1);
                var dance = ned.WaitFor(480);
                Assert.Equal(0, dance.ReadInt32());
                Assert.Equal(1, dance.ReadInt32());
                ned.Send(94);
                Assert.NotNull(ned.WaitFor(481));
                // 317 sets the typing flag to 1 and 318 sets it back to 0.
                ned.Send(317);
                var typing = ned.WaitFor(361);
                typing.ReadInt32();
                Assert.Equal(1, typing.ReadInt32());
                ned.Send(318);
                typing = ned.WaitFor(361);
                typing.ReadInt32();
                Assert.Equal(0, typing.ReadInt32());
            }
        }

        [Fact]
        public void ChatShoutAndWhisper()
        {
            ServerFixture.Execute("INSERT INTO bobbafilter(word) VALUES('darn')");
            // Init runs again so 'darn' is read; the others see it as 'bobba'.
            Core.BobbaFilter.Init();
            using (var oli = ServerFixture.Login("oli"))
            using (var pam = ServerFixture.Login("pam"))
            using (var quy = ServerFixture.Login("quy"))
            {
                int room = EnterNewRoom(oli, "oli");
                Enter(pam, room);
                Enter(quy, room);

                oli.Send(52, "oh darn it");
                Assert.Equal("oh bobba it", ReadChat(pam.WaitFor(24)));
                Assert.Equal("oh bobba it", ReadChat(quy.WaitFor(24)));
                oli.Send(55, "hey");
                Assert.Equal("hey", ReadChat(quy.WaitFor(26)));

                // The whisper starts with the target's name, which is cut from the text. Only the
                // target and the sender get 25, and an unknown name gets nothing back, not even to
                // the sender.
                oli.Send(56, "pam psst");
                Assert.Equal("psst", ReadChat(pam.WaitFor(25)));
                Assert.Equal("psst", ReadChat(oli.WaitFor(25)));
                Assert.Null(quy.WaitFor(25, 500));
                oli.Send(56, "nobody psst");
                Assert.Null(oli.WaitFor(25, 500));
            }
        }

        private static string ReadChat(Reply chat)
        {
            chat.ReadInt32();
            return chat.ReadString();
        }

        [Fact]
        public void MottoAndFigureAreSentAndStored()
        {
            using (var ray = ServerFixture.Login("ray"))
            {
                // Outside a room only the user is told of the new figure, and the handler doesn't fail.
                TextWriter console = Console.Out;
                // The server runs in this process, so its console output is captured here and
                // restored in finally even when an assert fails.
                StringWriter log = new StringWriter();
                Console.SetOut(log);
                try
                {
                    ray.Send(44, "M", "hd-100-1");
                    // -1 marks the user's own figure update.
                    Assert.Equal(-1, ray.WaitFor(266).ReadInt32());
                    ray.Send(8);
                    Assert.NotNull(ray.WaitFor(6));
                }
                finally
                {
                    Console.SetOut(console);
                }
                Assert.DoesNotContain("Message 44 from", log.ToString());

                EnterNewRoom(ray, "ray");
                ray.Send(484, "new motto");
                var own = ray.WaitFor(266);
                Assert.Equal(-1, own.ReadInt32());
                // Inside a room a second 266 follows, with 0, for the room.
                var room = ray.WaitFor(266);
                Assert.Equal(0, room.ReadInt32());
                Assert.Equal("new motto", ServerFixture.Scalar("SELECT motto FROM habbos WHERE name = 'ray'"));

                ray.Send(44, "F", "hd-600-1");
                own = ray.WaitFor(266);
                Assert.Equal(-1, own.ReadInt32());
                Assert.Equal("hd-600-1", own.ReadString());
                Assert.NotNull(ray.WaitFor(266));
                Assert.Equal("hd-600-1", ServerFixture.Scalar("SELECT figure FROM habbos WHERE name = 'ray'"));
                Assert.Equal("F", ServerFixture.Scalar("SELECT gender FROM habbos WHERE name = 'ray'"));
            }
        }

        [Fact]
        public void LeavingAndDisconnectingTellTheOthers()
        {
            using (var sue = ServerFixture.Login("sue"))
            using (var tom = ServerFixture.Login("tom"))
            {
                int room = EnterNewRoom(sue, "sue");
                Enter(tom, room);
                tom.Send(53);
                // 53 leaves the room, and the one left inside gets 29 with "1".
                Assert.Equal("1", sue.WaitFor(29).ReadString());

                Enter(tom, room);
                // Dropping the connection without 53 must tell sue as well.
                tom.Dispose();
                Assert.NotNull(sue.WaitFor(29));

                sue.Send(53);
                sue.Send(8);
                sue.WaitFor(6);
                // Once the last user has left, the room is no longer held by the room manager.
                Assert.False(Core.RoomManager.ContainsRoom(room));
            }
        }

        [Fact]
        public void PublicRoomTriggerClosesTheCurtains()
        {
            // Every tile is open, so a search can open them all; another model's items text ends
            // with a line break.
            ServerFixture.Execute("INSERT INTO room_modeldata(model,door_x,door_y,door_z,heightmap) VALUES('pub_test',0,0,2,'000\r000\r')");
            // The items text of pub_items ends with a line break, which loading the templates has
            // to accept.
            ServerFixture.Execute("INSERT INTO room_modeldata(model,door_x,door_y,door_z,heightmap,publicroom_items) VALUES('pub_items',0,0,2,'00\r00\r','lamp1 lamp 1 1 0 2\n')");
            ServerFixture.Execute("INSERT INTO room_modeldata_triggers(name,model,x,y) VALUES('curtains1','pub_test',2,1)");
            ServerFixture.Execute("INSERT INTO rooms(name,model,casts) VALUES('Pub','pub_test','hh_room_pub')");
            int room = Convert.ToInt32(ServerFixture.Scalar("SELECT id FROM rooms WHERE model = 'pub_test'"));
            // A new manager is made so that it loads the models and triggers inserted above.
            Core.RoomTemplateManager = new Chop.Game.Rooms.RoomTemplateManager();
            Core.RoomTemplateManager.Init();

            using (var uma = ServerFixture.Login("uma"))
            {
                uma.Send(2, false, room, 0);
                // Public rooms are entered with 2, and the first reply must be 5.
                Assert.Equal(5, uma.Receive().Id);
                Assert.Equal("000\r000\r", uma.WaitFor(31).ReadString());
                Assert.NotNull(uma.WaitFor(470));
                Assert.Equal(1, uma.WaitFor(28).ReadInt32());

                // 2,1 is the curtains1 trigger of pub_test, so walking there sends 4002 and then
                // "curtains1 close".
                uma.Send(75, 2, 1);
                Assert.NotNull(uma.WaitFor(4002));
                Assert.Equal("curtains1 close", uma.WaitFor(71).Body);
            }
        }
    }
}
