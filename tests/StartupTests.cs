using System.Diagnostics;
using Xunit;

namespace Chop.Tests
{
    [Collection("server")]
    public class StartupTests
    {
        private readonly ServerFixture _server;

        public StartupTests(ServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void StartsOnAFreshDatabaseAndAnswersInitCrypto()
        {
            Assert.Contains("Emulator ready!", _server.StartOutput);
            using (var client = ServerFixture.Connect())
            {
                client.Send(206);
                var reply = client.Receive();
                Assert.Equal(257, reply.Id);
                Assert.Equal(9, reply.ReadInt32());
            }
        }

        [Fact]
        public void RefusedDatabaseLoginStopsWithCode2()
        {
            using (Process process = ServerFixture.StartProcess(30101, "database.password", "wrong-password"))
            {
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(30000));
                Assert.Contains("Starting MySQL connection...failed! (check your connection details)", output);
                Assert.DoesNotContain("Emulator ready!", output);
                Assert.Equal(2, process.ExitCode);
            }
        }
    }
}
