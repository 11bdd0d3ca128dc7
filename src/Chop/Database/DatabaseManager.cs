using MySql.Data.MySqlClient;

namespace Chop.Database
{
    /// <summary>
    /// Hands out DatabaseClients on pooled MySQL connections to one database.
    /// </summary>
    public class DatabaseManager
    {
        private readonly string mConnectionString;

        public DatabaseManager(string sHost, uint Port, string sUsername, string sPassword, string sName, uint minPoolSize, uint maxPoolSize)
        {
            Database database = new Database(sName, minPoolSize, maxPoolSize);

            mConnectionString = new MySqlConnectionStringBuilder
            {
                Server = sHost,
                Port = Port,
                UserID = sUsername,
                Password = sPassword,
                Database = database.Name,
                Pooling = true,
                MinimumPoolSize = database.minPoolSize,
                MaximumPoolSize = database.maxPoolSize
            }.ConnectionString;
        }

        /// <summary>
        /// Opens a connection from the pool; throws when the server can't be reached or refuses the
        /// login.
        /// </summary>
        public DatabaseClient GetClient()
        {
            return new DatabaseClient(mConnectionString);
        }
    }
}
