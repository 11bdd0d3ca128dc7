/*
 * Holds one account's stored fields in memory and keeps the habbos table in step with them.
 * LoadByName and LoadByID each run a parameterized single-row query and pass the row to Parse,
 * which converts each column into a field. UpdateColumn and UpdateColumns write changes back by
 * id. They build the SET clause only from column names that pass IsValidColumnName, and the values
 * travel as parameters. LoadBadges fills the badge list and the current badge from the badges
 * table, and only a new call to it picks up later changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Chop.Database;

namespace Chop.User
{
    public class Habbo
    {
        #region Variables
        #region Habbo
        public Int32 mID;
        public String mName;
        public String mFigure;
        public String mPoolFigure;
        public String mPassword;
        public String mMotto;
        public String mConsoleMotto;
        public Int32 mCredits;
        public Int32 mTickets;
        public Int32 mFilms;
        public Char mGender;
        public Byte mRank;
        public String mLastVisit;
        #endregion

        #region Connection
        /// <summary>
        /// Neither Parse nor the loaders set this, so a freshly loaded Habbo has it null until the
        /// caller assigns it.
        /// </summary>
        public GameClient mClient;
        #endregion

        #region Badges
        public List<Badge> mBadges;

        /// <summary>
        /// Points at one of the objects in mBadges rather than holding a separate badge; it stays
        /// null until LoadBadges finds a current row.
        /// </summary>
        public Badge mCurrentBadge;
        #endregion

        #region Personal Details
        /// <summary>
        /// Fixed defaults that nothing in this class reads from the database.
        /// </summary>
        public String mRealName = "Leeroy";
        public String mFacebookID = "00000";
        #endregion
        #endregion

        #region Initialization
        public Habbo()
        {
            mBadges = new List<Badge>();
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Loads a habbo from database
        /// </summary>
        /// <param name="pName">Name of the habbo you want to load</param>
        /// <returns>A complete Habbo object</returns>
        public static Habbo LoadByName(String pName)
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("name", pName);
                // Parse indexes the row by column name, so the query must return every column it
                // reads; SELECT * keeps that true.
                DataRow data = dbClient.ReadDataRow("SELECT * FROM habbos WHERE name = @name");
 
                return Habbo.Parse(data);
            }
        }

        public static Habbo LoadByID(Int32 pID)
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", pID);
                DataRow data = dbClient.ReadDataRow("SELECT * FROM habbos WHERE id = @id");

                return Habbo.Parse(data);
            }
        }

        /// <summary>
        /// Parses a Habbo on DataRow basis
        /// </summary>
        /// <param name="row">The DataRow object which holds the habbo data</param>
        /// <returns>A complete Habbo</returns>
        public static Habbo Parse(DataRow row)
        {
            // Text columns go through ToString, so a DBNull becomes an empty string, while a
            // DBNull numeric column makes Convert throw InvalidCastException; gender must be a
            // single character and rank 0 to 255, or the conversion throws.
            Habbo habbo = new Habbo
            {
                mID = Convert.ToInt32(row["id"]),
                mName = row["name"].ToString(),
                mFigure = row["figure"].ToString(),
                mPoolFigure = row["poolfigure"].ToString(),
                mPassword = row["password"].ToString(),
                mMotto = row["motto"].ToString(),
                mConsoleMotto = row["consolemotto"].ToString(),
                mCredits = Convert.ToInt32(row["credits"]),
                mTickets = Convert.ToInt32(row["tickets"]),
                mFilms = Convert.ToInt32(row["films"]),
                mGender = Convert.ToChar(row["gender"]),
                mRank = Convert.ToByte(row["rank"]),
                mLastVisit = row["lastvisit"].ToString()
            };

            return habbo;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Accepts only a non-empty name of letters, digits and underscores, because the name is
        /// pasted into the SQL text rather than passed as a parameter. Example: "motto" passes,
        /// while "motto = 1" fails at the first space. Char.IsLetterOrDigit also accepts non-ASCII
        /// letters.
        /// </summary>
        private static Boolean IsValidColumnName(String pColumn)
        {
            if (String.IsNullOrEmpty(pColumn))
                return false;
            foreach (Char c in pColumn)
                if (!Char.IsLetterOrDigit(c) && c != '_')
                    return false;
            return true;
        }

        /// <summary>
        /// Updates a specific column in the Habbo table
        /// </summary>
        /// <param name="pColumn">Column you want to update</param>
        /// <param name="pValue">New value</param>
        public void UpdateColumn(String pColumn, Object pValue)
        {
            // An invalid name returns without a query or an error, so the caller cannot tell that
            // the update was skipped.
            if (!IsValidColumnName(pColumn))
                return;

            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", mID);
                dbClient.AddParamWithValue("value", pValue);

                // Only the checked column name is concatenated; the value and the id stay
                // parameters.
                dbClient.ExecuteQuery("UPDATE habbos SET " + pColumn + " = @value WHERE id = @id");
            }
        }

        /// <summary>
        /// Updates several columns in the Habbo table
        /// </summary>
        /// <param name="pContent">Columns you want to update with their new values</param>
        public void UpdateColumns(Dictionary<String, String> pContent)
        {
            // part collects "col = @valueN, " fragments, and i counts only accepted keys, so
            // parameter numbers stay consecutive even when keys are skipped.
            String part = "";
            Int32 i = 0;
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", mID);
                foreach (String key in pContent.Keys)
                {
                    if (!IsValidColumnName(key))
                        continue;
                    // Example: keys motto and credits give parameters @value0 and @value1 and part
                    // "motto = @value0, credits = @value1, ".
                    dbClient.AddParamWithValue("value" + i.ToString(), pContent[key]);
                    part += key + " = @value" + i.ToString() + ", ";
                    i++;
                }
                // When the dictionary was empty or every key was rejected, no UPDATE is sent.
                if (part.Length == 0)
                    return;
                // Remove cuts the trailing ", " so that the SET list ends just before WHERE.
                dbClient.ExecuteQuery("UPDATE habbos SET " + part.Remove(part.Length - 2) + " WHERE id = @id");
            }
        }

        /// <summary>
        /// Loads all badges from database
        /// </summary>
        public void LoadBadges()
        {
            // The badge list and the current badge are reloaded from scratch.
            mBadges.Clear();
            // Stays null when no badge row is marked current.
            mCurrentBadge = null;
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", mID);

                DataTable badges = dbClient.ReadDataTable("SELECT * FROM badges WHERE userid = @id");

                Badge badge;
                foreach (DataRow row in badges.Rows)
                {
                    badge = Badge.Parse(row);
                    mBadges.Add(badge);

                    // A later current row overwrites an earlier one, so the last such row in query
                    // order wins.
                    if (badge.mIsCurrent)
                        mCurrentBadge = badge;
                }
            }
        }
        #endregion
    }
}
