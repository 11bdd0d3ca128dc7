using System;
using System.Data;
using MySql.Data.MySqlClient;

namespace Chop.Database
{
    /// <summary>
    /// One open connection and one command; parameters stay on the client for all of its queries.
    /// </summary>
    public class DatabaseClient : IDisposable
    {
        private readonly MySqlConnection mConnection;
        private readonly MySqlCommand mCommand;

        public DatabaseClient(string connectionString)
        {
            mConnection = new MySqlConnection(connectionString);
            mConnection.Open();
            mCommand = mConnection.CreateCommand();
        }

        /// <summary>
        /// Adding a name again replaces its value.
        /// </summary>
        public void AddParamWithValue(string sParam, object val)
        {
            if (mCommand.Parameters.Contains(sParam))
                mCommand.Parameters[sParam].Value = val;
            else
                mCommand.Parameters.AddWithValue(sParam, val);
        }

        public void ExecuteQuery(string sQuery)
        {
            mCommand.CommandText = sQuery;
            mCommand.ExecuteNonQuery();
        }

        public DataTable ReadDataTable(string sQuery)
        {
            mCommand.CommandText = sQuery;
            DataTable table = new DataTable();
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(mCommand))
                adapter.Fill(table);
            return table;
        }

        /// <summary>
        /// The first row, or null when there is none.
        /// </summary>
        public DataRow ReadDataRow(string sQuery)
        {
            DataTable table = ReadDataTable(sQuery);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>
        /// The first column of the first row; 0 when there is no row or the value is NULL.
        /// </summary>
        public int ReadInt32(string sQuery)
        {
            mCommand.CommandText = sQuery;
            object value = mCommand.ExecuteScalar();
            return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
        }

        public void Dispose()
        {
            mCommand.Dispose();
            mConnection.Dispose();
        }
    }
}
