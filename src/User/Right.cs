/*
 * Builds a right from a database row by reading its name and minimum rank.
 */
using System;
using System.Data;

namespace Chop.Game.User
{
    public class Right
    {
        public string mName;
        public byte mMinimumRank;

        public static Right Parse(DataRow row)
        {
            Right right = new Right()
            {
                mName = row["name"].ToString(),
                mMinimumRank = Convert.ToByte(row["rank"])
            };
            return right;
        }
    }
}
