/*
 * Checks how the server starts: the shared in-process start reaches "Emulator ready!" and answers
 * the first packet; the settings reader adds, replaces and edits keys in a fresh folder; and a
 * separate Chop.exe with a wrong database password stops with exit code 2 before it is ready.
 */
using System.Diagnostics;
using System.IO;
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
                // Packet 206 should get reply 257, whose first int is 9.
                Assert.Equal(257, reply.Id);
                Assert.Equal(9, reply.ReadInt32());
            }
        }

        [Fact]
        public void SettingsAddedOrEditedAreReadAgain()
        {
            // Only the folder is made and no server is started, so the FileReader calls work on a
            // fresh copy of config.ini.
            string folder = ServerFixture.MakeServerFolder(ServerFixture.Port);
            string debug = Path.Combine(folder, "debug.txt");
            new FileReader(debug).AddValue("startlog", "first");
            new FileReader(debug).AddValue("startlog", "second");
            // Adding the same key twice must leave the later value readable.
            Assert.Equal("second", new FileReader(debug).GetString("startlog"));

            string config = Path.Combine(folder, "config.ini");
            // The value contains '=', and the assertion below expects it to read back whole.
            new FileReader(config).EditValue("database.password", "a=b");
            new FileReader(config).EditValue("socket.port", "30001");
            Assert.Equal("a=b", new FileReader(config).GetString("database.password"));
            Assert.Equal(30001, new FileReader(config).GetInt("socket.port"));
        }

        [Fact]
        public void RefusedDatabaseLoginStopsWithCode2()
        {
            // Port 30101 keeps this process apart from the shared server on 30100.
            using (Process process = ServerFixture.StartProcess(30101, "database.password", "wrong-password"))
            {
                // Reading to the end before WaitForExit keeps a full output pipe from stalling the
                // child; the wait gives up after 30000 ms.
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(30000));
                Assert.Contains("Starting MySQL connection...failed! (check your connection details)", output);
                Assert.DoesNotContain("Emulator ready!", output);
                Assert.Equal(2, process.ExitCode);
            }
        }
    }
}
