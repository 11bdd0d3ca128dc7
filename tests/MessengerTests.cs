/*
 * Drives the buddy console between logged-in clients: requests, the request list, accepting, the
 * buddy list, messages, invites, removal, declines and following into a room. Each client opens
 * its console with message 12 and waits for reply 12 before anything else. console_friends rows
 * are counted after the steps. Sending 8 and waiting for reply 6 marks the point by which the
 * earlier message on that connection has been handled, which relies on the server handling one
 * connection's messages in order.
 */
using Chop.Client;
using Xunit;

namespace Chop.Tests
{
    [Collection("server")]
    public class MessengerTests
    {
        public MessengerTests(ServerFixture server)
        {
        }

        private static GameConnection Messenger(string name)
        {
            GameConnection client = ServerFixture.Login(name);
            client.Send(12);
            // Returns only once reply 12 has come, so every test starts with the console open.
            Assert.NotNull(client.WaitFor(12));
            return client;
        }

        private static long Rows(string sql, params object[] values)
        {
            // The sql fragment goes after WHERE, and its @p0 and @p1 placeholders take the values
            // in order.
            return (long)ServerFixture.Scalar("SELECT COUNT(*) FROM console_friends WHERE " + sql, values);
        }

        [Fact]
        public void RequestListAcceptAndMessage()
        {
            using (var ann = Messenger("ann"))
            using (var bob = Messenger("bob"))
            {
                int annID = ServerFixture.HabboID("ann"), bobID = ServerFixture.HabboID("bob");

                ann.Send(39, "bob");
                var request = bob.WaitFor(132);
                Assert.Equal(annID, request.ReadInt32());
                Assert.Equal("ann", request.ReadString());
                // The request is stored unaccepted with ann as sender, and bob, being online, gets
                // 132 with her id and name.
                Assert.Equal(1L, Rows("senderid = @p0 AND receiverid = @p1 AND accepted = 0", annID, bobID));

                bob.Send(233);
                var requests = bob.WaitFor(314);
                Assert.Equal(1, requests.ReadInt32());
                Assert.Equal(1, requests.ReadInt32());
                Assert.Equal(annID, requests.ReadInt32());
                Assert.Equal("ann", requests.ReadString());

                // 37 with a count of 1 and ann's id accepts her request; both sides get 137 naming
                // the other, and the same row turns accepted.
                bob.Send(37, 1, annID);
                var added = bob.WaitFor(137);
                Assert.Equal(annID, added.ReadInt32());
                Assert.Equal("ann", added.ReadString());
                added = ann.WaitFor(137);
                Assert.Equal(bobID, added.ReadInt32());
                Assert.Equal("bob", added.ReadString());
                Assert.Equal(1L, Rows("senderid = @p0 AND receiverid = @p1 AND accepted = 1", annID, bobID));

                ann.Send(12);
                var list = ann.WaitFor(12);
                // Five leading ints are skipped, then come the buddy count 1, bob's id and name,
                // an int, and a boolean expected true while bob is connected.
                for (int i = 0; i < 5; i++)
                    list.ReadInt32();
                Assert.Equal(1, list.ReadInt32());
                Assert.Equal(bobID, list.ReadInt32());
                Assert.Equal("bob", list.ReadString());
                list.ReadInt32();
                Assert.True(list.ReadBoolean());

                // 33 carries the buddy id and the text, and bob gets 134 with the sender's id.
                ann.Send(33, bobID, "hi bob");
                var whisper = bob.WaitFor(134);
                Assert.Equal(annID, whisper.ReadInt32());
                Assert.Equal("hi bob", whisper.ReadString());

                // 34 takes a count, that many ids and then the text.
                ann.Send(34, 1, bobID, "come over");
                var invite = bob.WaitFor(135);
                Assert.Equal(annID, invite.ReadInt32());
                Assert.Equal("come over", invite.ReadString());

                // Bob's console holds Ann from the accept: a count above it removes nothing.
                bob.Send(40, 2, annID, annID);
                bob.Send(8);
                bob.WaitFor(6);
                Assert.Equal(1L, Rows("senderid = @p0 AND receiverid = @p1", annID, bobID));

                bob.Send(40, 1, annID);
                bob.Send(8);
                bob.WaitFor(6);
                // With a count of 1 and ann's id, the row is deleted from the table.
                Assert.Equal(0L, Rows("senderid = @p0 AND receiverid = @p1", annID, bobID));
                // Ann's console dropped Bob too, so she can't invite him any more.
                ann.Send(34, 1, bobID, "again");
                Assert.Null(bob.WaitFor(135, 1000));
            }
        }

        [Fact]
        public void MessageToAnOfflineBuddyGoesNowhere()
        {
            ServerFixture.Execute("INSERT INTO habbos(name) VALUES('offline1')");
            using (var cat = Messenger("cat"))
            {
                // offline1 has no connection; after 6 arrives nothing else comes within half a
                // second, so cat gets no error reply either.
                cat.Send(33, ServerFixture.HabboID("offline1"), "anyone?");
                cat.Send(8);
                Assert.NotNull(cat.WaitFor(6));
                Assert.Null(cat.Receive(500));
            }
        }

        [Fact]
        public void DeclineOneThenAll()
        {
            using (var dan = Messenger("dan"))
            {
                int danID = ServerFixture.HabboID("dan");
                ServerFixture.Execute("INSERT INTO habbos(name) VALUES('eve'),('fay'),('gus')");
                foreach (string name in new[] { "eve", "fay", "gus" })
                    ServerFixture.Execute("INSERT INTO console_friends(senderid,receiverid) VALUES(@p0,@p1)", ServerFixture.HabboID(name), danID);

                // false with a count of 1 declines only eve's request, leaving the other 2.
                dan.Send(38, false, 1, ServerFixture.HabboID("eve"));
                dan.Send(8);
                dan.WaitFor(6);
                Assert.Equal(2L, Rows("receiverid = @p0", danID));
                Assert.Equal(0L, Rows("senderid = @p0", ServerFixture.HabboID("eve")));

                // true with nothing after it declines every pending request towards dan.
                dan.Send(38, true);
                dan.Send(8);
                dan.WaitFor(6);
                Assert.Equal(0L, Rows("receiverid = @p0", danID));
            }
        }

        [Fact]
        public void RequestToAnUnknownNameWritesNothing()
        {
            using (var hal = Messenger("hal"))
            {
                hal.Send(39, "nobody-has-this-name");
                hal.Send(8);
                hal.WaitFor(6);
                // An unknown name leaves no row with hal as sender.
                Assert.Equal(0L, Rows("senderid = @p0", ServerFixture.HabboID("hal")));
            }
        }

        [Fact]
        public void FollowGivesTheBuddysRoom()
        {
            using (var ivy = Messenger("ivy"))
            using (var jon = Messenger("jon"))
            {
                int ivyID = ServerFixture.HabboID("ivy"), jonID = ServerFixture.HabboID("jon");
                ivy.Send(39, "jon");
                jon.WaitFor(132);
                jon.Send(37, 1, ivyID);
                ivy.WaitFor(137);

                ivy.Send(262, jonID);
                // jon is not in a room yet, so following him brings no 286 within a second.
                Assert.Null(ivy.WaitFor(286, 1000));

                int room = RoomTests.EnterNewRoom(jon, "jon");
                ivy.Send(262, jonID);
                var forward = ivy.WaitFor(286);
                Assert.False(forward.ReadBoolean());
                // 286 carries false and then the id that EnterNewRoom returned for jon's room.
                Assert.Equal(room, forward.ReadInt32());
            }
        }
    }
}
