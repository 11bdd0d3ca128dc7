/*
 * Holds the name of a database together with a minimum and maximum pool size. All three are set
 * once in the constructor and are then only read through properties.
 */
using System;
using MySql.Data.MySqlClient;
using MySql.Data;

namespace Chop.Database
{
    public class Database
    {
        private readonly string mName;
        private readonly uint mMinPoolSize;
        private readonly uint mMaxPoolSize;

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public uint minPoolSize
        {
            get
            {
                return mMinPoolSize;
            }
        }

        public uint maxPoolSize
        {
            get
            {
                return mMaxPoolSize;
            }
        }

        public Database(string sName, uint minPoolSize, uint maxPoolSize)
        {
            // A null or empty name is rejected, and the ArgumentException carries the name itself
            // as its message. The two pool sizes are stored as given and are not compared with
            // each other.
            if (string.IsNullOrEmpty(sName))
                throw new ArgumentException(sName);

            mName = sName;
            mMinPoolSize = minPoolSize;
            mMaxPoolSize = maxPoolSize;
        }

    }
}
