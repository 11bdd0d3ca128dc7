/*
 * Loads every row of the fuserights table into a list of rights, then answers rank checks from
 * that list. Init must run first, since the list is null until then.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Chop.Game.User
{
    public class RankManager
    {
        public List<Right> mRights;

        public void Init()
        {
            mRights = new List<Right>();
            using (var dbClient = Core.DatabaseManager.GetClient())
            {
                foreach (DataRow row in dbClient.ReadDataTable("SELECT * FROM fuserights").Rows)
                    mRights.Add(Right.Parse(row));
            }
        }

        public Right GetRight(string pRightName)
        {
            foreach (Right r in mRights)
            {
                if (r.mName == pRightName)
                    return r;
            }
            return null;
        }

        public bool RankHasRight(int pRankID, string pRightName)
        {
            Right right = GetRight(pRightName);
            // Unknown right names are denied rather than treated as open to everyone.
            if (right == null)
                return false;
            // Granted when the rank meets the minimum: a minimum of 3 passes rank 3 or 5 but fails
            // rank 2.
            return right.mMinimumRank <= pRankID ? true : false;
        }

        public byte[] GetRights(byte pRankID)
        {
            ResponseBuilder builder = new ResponseBuilder();
            // Names go into the response in the order the table rows were loaded.
            foreach (Right r in mRights)
            {
                if (r.mMinimumRank > pRankID)
                    continue;

                builder.AppendString(r.mName);
            }
            return builder.ToBytes().ToArray();
        }
    }
}
