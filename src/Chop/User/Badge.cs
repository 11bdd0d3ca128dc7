using System;
using System.Data;

namespace Chop.User
{
    public class Badge
    {
        public String mID;
        public Boolean mIsCurrent;

        /// <summary>
        /// Parses a badge on DataRow basis
        /// </summary>
        /// <param name="row">The DataRow object which holds the badge data</param>
        /// <returns>A complete badge</returns>
        public static Badge Parse(DataRow row)
        {
            // The "current" column is converted through Helper.ConvertToBool, and the id is kept
            // as text.
            Badge badge = new Badge
            {
                mID = row["id"].ToString(),
                mIsCurrent = Helper.ConvertToBool(row["current"])
            };

            return badge;
        }
    }
}
