/*
 * Starts the server: it reads config.ini, appends a start time to debug.txt, opens the game
 * socket, checks the database connection, then builds the managers in a fixed order and stores
 * each in a public static field for the rest of the program. Any exception during startup prints
 * the error and goes to Shutdown, which waits for a key and ends the process with exit code 2.
 * After startup succeeds, Main starts a thread that only sleeps. Convert is a separate table copy
 * that Main does not call.
 */
using System;
using System.Data;
using System.Text;
using Chop.Game.Catalogue;
using Chop.Game.Habbos;
using Chop.Game.Misc;
using Chop.Game.Rooms;
using Chop.Game.User;
using Chop.Database;
using System.Threading;

namespace Chop
{
    public static class Core
    {
        public delegate void CommonDelegate();

        private static GameSocket Socket;
        /// <summary>
        /// These static fields stay null until Main assigns them, so code that reads one before its
        /// startup step has run gets null.
        /// </summary>
        public static ClientManager ClientManager;
        public static DatabaseManager DatabaseManager;
        public static HabboManager HabboManager;
        public static NavigatorManager NavigatorManager;
        public static RoomManager RoomManager;
        public static RoomTemplateManager RoomTemplateManager;
        public static RankManager RankManager;
        public static BobbaFilter BobbaFilter;
        public static CatalogueManager CatalogueManager;

        public static FileReader Config;
        public static FileReader DebugLog;

        public static bool ClientIsFlash;
        public static int ClientRevision;

        public static void Main(string[] args)
        {
            Console.WriteLine("PROJECT CHOP BY ZEPHYRA");
            Console.WriteLine("");
            Console.WriteLine("Emulator starting!");
            Console.WriteLine("");

            int SocketPort;
            int MaxConnections;

            try
            {
                Console.Write("Starting Config...");
                // FileReader reads the whole file in its constructor, so a missing config.ini
                // throws here and ends startup through the outer catch.
                Config = new FileReader(Environment.CurrentDirectory + @"\config.ini");

                // GetInt passes GetString's result to int.Parse; a missing key gives null and an
                // exception, and so does a value that is not a whole number.
                SocketPort = Config.GetInt("socket.port");
                MaxConnections = Config.GetInt("socket.maxconnections");

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting DebugLog...");
                // debug.txt is opened the same way and must already exist. AddValue appends a new
                // startlog line, so the file gains one line on every start.
                DebugLog = new FileReader(Environment.CurrentDirectory + @"\debug.txt");
                DebugLog.AddValue("startlog", DateTime.Now.ToString());

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting GameSocket...");
                Socket = new GameSocket(SocketPort);
                Socket.Init();

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting ClientManager...");
                ClientManager = new ClientManager();
                // MaxConnections is read from the config above and is used only here.
                ClientManager.Init(MaxConnections);

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting MySQL connection...");
                // Host, user, password and database name come from the database.* keys; a missing
                // key is passed on as null.
                DatabaseManager = new DatabaseManager(Config.GetString("database.host"), (uint)Config.GetInt("database.port"), Config.GetString("database.username"), Config.GetString("database.password"), Config.GetString("database.name"), 0, 30);

                try
                {
                    // One client is requested only to test the connection details, then given
                    // back; failure ends the process here through Shutdown.
                    DatabaseManager.GetClient().Dispose();
                }
                catch
                {
                    // Shutdown calls Environment.Exit and does not return, so the "complete!" line
                    // below is printed only when the test connection succeeded.
                    Console.WriteLine("failed! (check your connection details)");
                    Shutdown();
                }

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting HabboManager...");
                // Unlike the other managers, HabboManager gets no Init call after construction.
                HabboManager = new HabboManager();

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting NavigatorManager...");
                NavigatorManager = new NavigatorManager();
                NavigatorManager.Init();

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting RoomManager...");
                RoomManager = new RoomManager();
                RoomManager.Init();

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting RoomTemplateManager...");
                RoomTemplateManager = new RoomTemplateManager();
                RoomTemplateManager.Init();

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting RankManager...");
                RankManager = new RankManager();
                RankManager.Init();

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting CatalogueManager...");
                CatalogueManager = new CatalogueManager();
                CatalogueManager.Init();

                Console.WriteLine("complete!");
                Console.WriteLine("");

                Console.Write("Starting BobbaFilter...");
                BobbaFilter = new BobbaFilter();
                BobbaFilter.Init();

                Console.WriteLine("complete!");
                Console.WriteLine("");
            }
            catch (Exception e)
            {
                // Concatenating the exception writes its full ToString text, stack trace included.
                // Because Shutdown exits the process, "Emulator ready!" is printed only when every
                // step succeeded.
                Console.WriteLine("failed! (" + e + ")");
                Shutdown();
            }

            Console.WriteLine("Emulator ready!");

            // A new Thread is a foreground thread by default, so this loop keeps the process
            // running after Main returns.
            var Thread = new Thread(Run) { Priority = ThreadPriority.Lowest };
            Thread.Start();
        }

        private static void Shutdown()
        {
            Console.Write("Emulator is shutting down...");

            // ClientManager is still null when startup fails before it is created, for example on
            // a bad config value, so it is destroyed only if it exists.
            if (ClientManager != null)
                ClientManager.Destroy();

            Console.WriteLine("complete!");
            Console.WriteLine("Press any key to exit.");

            Console.ReadKey(true);
            Environment.Exit(2);
        }

        private static void Run()
        {
            // The loop has no exit and does no work; it wakes every 60 seconds only to sleep
            // again.
            while (true)
            {
                Thread.Sleep(60000);
            }
        }

        /// <summary>
        /// Copies the rooms2 table into the rooms table.
        /// </summary>
        public static void Convert()
        {
            // One client is used for all rows and is disposed by the using block, even when an
            // insert throws.
            using (DatabaseClient dbClient = DatabaseManager.GetClient())
            {
                DataTable data = dbClient.ReadDataTable("SELECT * FROM rooms2");

                foreach (DataRow row in data.Rows)
                {
                    // Source ids are kept, so a row whose id is already in rooms makes its insert
                    // fail and stops the copy at that row. Columns are renamed as they are copied
                    // (floor to floorid, wallpaper to wallid, superusers to allrights, ccts to
                    // casts, visitors_max to maxvisitors). Every row gets an empty password and
                    // owner, category 3 and minrank 1.
                    dbClient.AddParamWithValue("id", row["id"]);
                    dbClient.AddParamWithValue("name", row["name"]);
                    dbClient.AddParamWithValue("description", row["description"]);
                    dbClient.AddParamWithValue("password", "");
                    dbClient.AddParamWithValue("owner", "");
                    dbClient.AddParamWithValue("category", 3);
                    dbClient.AddParamWithValue("floorid", row["floor"]);
                    dbClient.AddParamWithValue("wallid", row["wallpaper"]);
                    dbClient.AddParamWithValue("model", row["model"]);
                    dbClient.AddParamWithValue("allrights", row["superusers"]);
                    dbClient.AddParamWithValue("casts", row["ccts"]);
                    dbClient.AddParamWithValue("minrank", 1);
                    dbClient.AddParamWithValue("maxvisitors", row["visitors_max"]);
                    dbClient.ExecuteQuery("INSERT INTO rooms(id,name,description,password,owner,category,floorid,wallid,model,allrights,casts,minrank,maxvisitors) VALUES(@id,@name,@description,@password,@owner,@category,@floorid,@wallid,@model,@allrights,@casts,@minrank,@maxvisitors)");
                }
            }
        }
    }
}
