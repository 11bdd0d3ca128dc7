/*
 * Sets up the environment that the server tests share, and offers static helpers for them. The
 * constructor empties and rebuilds the chop_test database from schema.sql, writes a fresh config
 * folder and runs Core.Main in this process while capturing what it prints. xUnit creates the
 * fixture once for the "server" collection through ServerCollection. Tests then use Execute and
 * Scalar for direct SQL, and Connect or Login to reach the server on Port. StartProcess and
 * ReadUntilReady run a separate Chop.exe with its own settings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Chop.Client;
using MySql.Data.MySqlClient;
using Xunit;

namespace Chop.Tests
{
    /// <summary>
    /// Creates the test database from schema.sql and starts the server in this process through
    /// Core.Main, once for every test in the "server" collection.
    /// </summary>
    public class ServerFixture
    {
        public const int Port = 30100;
        public const string DatabaseName = "chop_test";
        /// <summary>
        /// The directory of the test assembly, taken from its CodeBase URI; schema.sql, config.ini
        /// and Chop.exe are read from here.
        /// </summary>
        public static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(ServerFixture).Assembly.CodeBase).LocalPath);

        /// <summary>
        /// Everything Core.Main printed while it started; it is set only after Main returns.
        /// </summary>
        public readonly string StartOutput;

        public ServerFixture()
        {
            // A null database becomes "", so the connection opens without selecting one, which
            // lets the next command drop and create it.
            using (MySqlConnection connection = new MySqlConnection(ConnectionString(null)))
            {
                connection.Open();
                // Dropping first means every run starts from an empty schema.
                new MySqlCommand("DROP DATABASE IF EXISTS " + DatabaseName + "; CREATE DATABASE " + DatabaseName, connection).ExecuteNonQuery();
                connection.ChangeDatabase(DatabaseName);
                // MySqlScript runs a text made of several statements, which a single command does
                // not.
                new MySqlScript(connection, File.ReadAllText(Path.Combine(Folder, "schema.sql"))).Execute();
            }

            // Core.Main runs with the new folder as its working directory, on Port, with
            // managers.client.pong.interval set to 600000.
            Environment.CurrentDirectory = MakeServerFolder(Port, "managers.client.pong.interval", "600000");
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Core.Main(new string[0]);
            }
            finally
            {
                // The finally restores the real console even if Main throws.
                Console.SetOut(console);
            }
            StartOutput = output.ToString();
        }

        /// <summary>
        /// The shipped config.ini's value for this key.
        /// </summary>
        public static string Setting(string key)
        {
            // Multiline mode anchors ^ at each line, and the greedy group runs to the last quote
            // on that line. With no match the value is "", so uint.Parse of an absent
            // database.port would throw.
            return Regex.Match(File.ReadAllText(Path.Combine(Folder, "config.ini")), "^" + Regex.Escape(key) + "='(.*)'", RegexOptions.Multiline).Groups[1].Value;
        }

        public static string ConnectionString(string database)
        {
            // AllowUserVariables stops @names that are not command parameters from raising an
            // error.
            return new MySqlConnectionStringBuilder
            {
                Server = Setting("database.host"),
                Port = uint.Parse(Setting("database.port")),
                UserID = Setting("database.username"),
                Password = Setting("database.password"),
                Database = database ?? "",
                AllowUserVariables = true
            }.ConnectionString;
        }

        /// <summary>
        /// A new folder with debug.txt and the shipped config.ini, on this port and the test
        /// database, with each further key and value put in.
        /// </summary>
        public static string MakeServerFolder(int port, params string[] settings)
        {
            // The "N" format gives 32 hex digits with no hyphens, so every call gets a new folder.
            string folder = Path.Combine(Path.GetTempPath(), "chop-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string config = File.ReadAllText(Path.Combine(Folder, "config.ini"));
            // The settings are flat key/value pairs, so the count must be even. The port and
            // database name go first, so a caller's pair for the same key replaces them later.
            settings = new[] { "socket.port", port.ToString(), "database.name", DatabaseName }.Concat(settings).ToArray();
            for (int i = 0; i < settings.Length; i += 2)
                config = Regex.Replace(config, "^" + Regex.Escape(settings[i]) + "='.*'", settings[i] + "='" + settings[i + 1] + "'", RegexOptions.Multiline);
            File.WriteAllText(Path.Combine(folder, "config.ini"), config);
            File.WriteAllText(Path.Combine(folder, "debug.txt"), "");
            return folder;
        }

        /// <summary>
        /// Starts Chop.exe as a process of its own in a new folder; standard input is closed, so
        /// "Press any key" after a failure passes at once.
        /// </summary>
        public static Process StartProcess(int port, params string[] settings)
        {
            // The path is quoted so that a folder with spaces stays one argument for mono.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, "Chop.exe") + "\"")
            {
                WorkingDirectory = MakeServerFolder(port, settings),
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            // MONO_IOMAP=all lets Mono resolve file paths without regard to case or separator.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process process = Process.Start(info);
            process.StandardInput.Close();
            return process;
        }

        /// <summary>
        /// Reads the process's output up to "Emulator ready!" and returns it.
        /// </summary>
        public static string ReadUntilReady(Process process)
        {
            string output = "", line;
            // The loop ends on the ready line or at end of stream. If the line never comes, it
            // blocks until the process closes its output and then returns everything.
            while ((line = process.StandardOutput.ReadLine()) != null)
            {
                output += line + "\n";
                if (line == "Emulator ready!")
                    break;
            }
            return output;
        }

        /// <summary>
        /// Each call opens and closes its own connection and returns the number of rows affected.
        /// </summary>
        public static int Execute(string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString(DatabaseName)))
            {
                connection.Open();
                return Command(connection, sql, values).ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString(DatabaseName)))
            {
                connection.Open();
                return Command(connection, sql, values).ExecuteScalar();
            }
        }

        private static MySqlCommand Command(MySqlConnection connection, string sql, object[] values)
        {
            MySqlCommand command = new MySqlCommand(sql, connection);
            // Values bind by position: values[0] is @p0, values[1] is @p1, and so on.
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("p" + i, values[i]);
            return command;
        }

        public static GameConnection Connect()
        {
            return new GameConnection("127.0.0.1", Port);
        }

        /// <summary>
        /// Adds an account with this name and logs a new connection in to it.
        /// </summary>
        public static GameConnection Login(string name, int credits = 0, int rank = 1)
        {
            // `rank` is backquoted because it is a reserved word in MySQL. The session ticket is
            // "ticket-" plus the name, and packet 415 below sends that ticket.
            Execute("INSERT INTO habbos(name,session,figure,motto,credits,`rank`) VALUES(@p0,@p1,'hd-180-1',CONCAT('motto of ', @p0),@p2,@p3)", name, "ticket-" + name, credits, rank);
            GameConnection connection = Connect();
            connection.Send(415, "ticket-" + name);
            // The login counts as done only once reply 3 arrives.
            Assert.NotNull(connection.WaitFor(3));
            return connection;
        }

        public static int HabboID(string name)
        {
            // Convert.ToInt32 turns a null result, meaning no such name, into 0.
            return Convert.ToInt32(Scalar("SELECT id FROM habbos WHERE name = @p0", name));
        }
    }

    /// <summary>
    /// Every test class marked [Collection("server")] shares one ServerFixture, and their tests do
    /// not run in parallel with each other.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
