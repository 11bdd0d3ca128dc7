/*
 * Logs in over raw connections with message 415 and a session ticket, then checks the replies that
 * follow. Also covers bans, a second login with the same ticket, info requests, the RC4 key
 * exchange and a handler that throws. Rows are seeded with Execute and read back with Scalar, and
 * ban expiries are written as en-GB date text.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Chop.Tests
{
    [Collection("server")]
    public class LoginTests
    {
        public LoginTests(ServerFixture server)
        {
        }

        [Fact]
        public void LoginRepliesInOrderAndStoresLastVisit()
        {
            ServerFixture.Execute("INSERT INTO habbos(name,session,`rank`) VALUES('login1','ticket-login1',4)");
            using (var client = ServerFixture.Connect())
            {
                client.Send(415, "ticket-login1");
                // Receive rather than WaitFor pins the order: first 2, carrying 2 and then the
                // rank 4 seeded for login1, then 290, 517, 458 and 3 with nothing in between.
                var rights = client.Receive();
                Assert.Equal(2, rights.Id);
                Assert.Equal(2, rights.ReadInt32());
                Assert.Equal(4, rights.ReadInt32());
                Assert.Equal(290, client.Receive().Id);
                Assert.Equal(517, client.Receive().Id);
                Assert.Equal(458, client.Receive().Id);
                Assert.Equal(3, client.Receive().Id);
                // lastvisit must be text for the (string) cast: two digits, dot, two digits, dot,
                // a four-digit year, then hours and minutes.
                Assert.Matches(new Regex(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d$"), (string)ServerFixture.Scalar("SELECT lastvisit FROM habbos WHERE name = 'login1'"));
            }
        }

        [Fact]
        public void UnknownTicketClosesWithoutReply()
        {
            using (var client = ServerFixture.Connect())
            {
                client.Send(415, "no-such-ticket");
                // An unknown ticket brings no reply at all, and the server closes the socket.
                Assert.Null(client.Receive());
                Assert.True(client.Closed);
            }
        }

        [Fact]
        public void ActiveBanSendsItsMessageThenCloses()
        {
            ServerFixture.Execute("INSERT INTO habbos(name,session) VALUES('banned1','ticket-banned1')");
            // The expiry is two days ahead, so the ban is still active when the ticket is sent.
            ServerFixture.Execute("INSERT INTO bans(habboid,expires,message) VALUES(@p0,@p1,'go away')", ServerFixture.HabboID("banned1"), DateTime.Now.AddDays(2).ToString(new CultureInfo("en-GB")));
            using (var client = ServerFixture.Connect())
            {
                client.Send(415, "ticket-banned1");
                var ban = client.Receive();
                Assert.Equal(35, ban.Id);
                // Body is exactly the ban text, with no string end after it.
                Assert.Equal("go away", ban.Body);
                // The close is allowed to come up to 15 seconds after the ban message.
                Assert.Null(client.Receive(15000));
                Assert.True(client.Closed);
            }
        }

        [Fact]
        public void ExpiredBanIsDeletedAndLoginGoesOn()
        {
            ServerFixture.Execute("INSERT INTO habbos(name,session) VALUES('banned2','ticket-banned2')");
            int id = ServerFixture.HabboID("banned2");
            ServerFixture.Execute("INSERT INTO bans(habboid,expires,message) VALUES(@p0,@p1,'old')", id, DateTime.Now.AddDays(-2).ToString(new CultureInfo("en-GB")));
            using (var client = ServerFixture.Connect())
            {
                client.Send(415, "ticket-banned2");
                // Reaching reply 3 shows the login went past the expired ban, and its row is then
                // gone.
                Assert.NotNull(client.WaitFor(3));
                Assert.Equal(0L, ServerFixture.Scalar("SELECT COUNT(*) FROM bans WHERE habboid = @p0", id));
            }
        }

        [Fact]
        public void SecondLoginClosesTheFirstConnection()
        {
            using (var first = ServerFixture.Login("twice"))
            using (var second = ServerFixture.Connect())
            {
                // The test expects Login to have given the user twice the ticket ticket-twice;
                // using it again closes the first connection within 2 seconds.
                second.Send(415, "ticket-twice");
                Assert.NotNull(second.WaitFor(3));
                Assert.Null(first.Receive(2000));
                Assert.True(first.Closed);
            }
        }

        [Fact]
        public void UserInfoAfterLogin()
        {
            using (var client = ServerFixture.Login("info1", credits: 42))
            {
                client.Send(7);
                var info = client.WaitFor(5);
                // Reply 5 carries id, name, figure, sex and motto in that order; the values are
                // the ones this test expects Login to have stored for info1.
                Assert.Equal(ServerFixture.HabboID("info1"), info.ReadInt32());
                Assert.Equal("info1", info.ReadString());
                Assert.Equal("hd-180-1", info.ReadString());
                Assert.Equal("M", info.ReadString());
                Assert.Equal("motto of info1", info.ReadString());

                client.Send(8);
                // Credits come as text with one decimal, so 42 shows as 42.0.
                Assert.Equal("42.0", client.WaitFor(6).ReadString());
                client.Send(26);
                Assert.Equal("club_habbo", client.WaitFor(7).ReadString());
                client.Send(3110);
                // For 810 and 436 only their arrival is checked.
                Assert.NotNull(client.WaitFor(810));
                client.Send(370);
                Assert.NotNull(client.WaitFor(436));
            }
        }

        [Fact]
        public void MessagesAfterKeyExchangeAreDeciphered()
        {
            using (var client = ServerFixture.Login("crypto1", credits: 5))
            {
                client.StartKeyExchange();
                // Receive keys RC4 from this reply before returning it, so the Send below is the
                // first enciphered message.
                var key = client.WaitFor(1);
                // The server's key must be decimal digits, because the client reads it with
                // BigInteger.Parse.
                Assert.Matches(new Regex("^[0-9]+$"), key.ReadString());
                client.Send(8);
                // Getting the right credits back shows the server deciphered message 8.
                Assert.Equal("5.0", client.WaitFor(6).ReadString());
            }
        }

        [Fact]
        public void FailingHandlerKeepsTheConnection()
        {
            using (var client = ServerFixture.Login("fails1", credits: 3))
            {
                // Chat outside a room throws in the handler.
                client.Send(52, "hello");
                // The credits still arriving shows the exception did not close the connection.
                client.Send(8);
                Assert.Equal("3.0", client.WaitFor(6).ReadString());
            }
        }
    }
}
