/*
 * Holds one voucher row: its code, an integer reward and a flag read from onlyweb through
 * Helper.ConvertToBool. Parse throws if a column is missing or the reward is not a number.
 */
using System;
using System.Data;

namespace Chop.Game.Misc
{
    public class Voucher
    {
        public string mCode;
        public int mReward;
        public bool mOnWebsiteOnly;

        public static Voucher Parse(DataRow row)
        {
            Voucher vouch = new Voucher()
            {
                mCode = row["code"].ToString(),
                mReward = Convert.ToInt32(row["reward"]),
                mOnWebsiteOnly = Helper.ConvertToBool(row["onlyweb"])
            };

            return vouch;
        }
    }
}
