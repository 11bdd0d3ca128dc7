/*
 * Checks how the server treats connections that never log in: unanswered pings, a connection limit
 * and a block on several connections from one address. Every test waits for its process to report
 * ready before connecting and kills the process at the end. Each test uses a different port, so
 * the processes never share one.
 */
using System.Diagnostics;
using System.Threading;
using Chop.Client;
using Xunit;

namespace Chop.Tests
{
    /// <summary>
    /// Each test starts the server as a process of its own with the settings it tests.
    /// </summary>
    [Collection("server")]
    public class ConnectionTests
    {
        public ConnectionTests(ServerFixture server)
        {
        }

        [Fact]
        public void SilentClientIsDroppedAndAnsweringClientStays()
        {
            using (Process server = ServerFixture.StartProcess(30102, "managers.client.pong.interval", "1000"))
            {
                ServerFixture.ReadUntilReady(server);
                using (var silent = new GameConnection("127.0.0.1", 30102))
                using (var answering = new GameConnection("127.0.0.1", 30102))
                {
                    // Each 50 must arrive within 3 seconds and is answered with 196 before the
                    // next wait.
                    for (int i = 0; i < 4; i++)
                    {
                        Assert.NotNull(answering.WaitFor(50, 3000));
                        answering.Send(196);
                    }
                    // The silent client gets one 50, never answers it, and is then closed instead
                    // of being pinged again.
                    Assert.Equal(50, silent.Receive().Id);
                    Assert.Null(silent.Receive());
                    Assert.True(silent.Closed);
                    Assert.False(answering.Closed);
                }
                server.Kill();
            }
        }

        [Fact]
        public void ConnectionPastTheLimitIsClosed()
        {
            using (Process server = ServerFixture.StartProcess(30103, "socket.maxconnections", "1"))
            {
                ServerFixture.ReadUntilReady(server);
                using (var first = new GameConnection("127.0.0.1", 30103))
                {
                    // The pause lets the server take the first connection before the second
                    // arrives, so the second is the one past the limit of 1.
                    Thread.Sleep(500);
                    using (var second = new GameConnection("127.0.0.1", 30103))
                    {
                        Assert.Null(second.Receive(2000));
                        Assert.True(second.Closed);
                    }
                    // 206 still being answered with 257 shows the first connection was kept.
                    first.Send(206);
                    Assert.Equal(257, first.Receive().Id);
                }
                server.Kill();
            }
        }

        [Fact]
        public void DdosBlockClosesASecondConnectionFromTheSameAddress()
        {
            using (Process server = ServerFixture.StartProcess(30104, "socket.ddos.block", "1"))
            {
                ServerFixture.ReadUntilReady(server);
                using (var first = new GameConnection("127.0.0.1", 30104))
                using (var second = new GameConnection("127.0.0.1", 30104))
                using (var other = new GameConnection("127.0.0.1", 30104, "127.0.0.2"))
                {
                    Assert.Null(second.Receive(2000));
                    Assert.True(second.Closed);
                    first.Send(206);
                    Assert.Equal(257, first.Receive().Id);
                    other.Send(206);
                    Assert.Equal(257, other.Receive().Id);
                }
                server.Kill();
            }
        }
    }
}
