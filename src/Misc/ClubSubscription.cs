/*
 * Tracks a user's club time as whole periods plus the days left in the current one, stored in a
 * club_subscriptions row keyed by userid. Parse builds an instance from a row. AddPeriods adds
 * periods in memory and either inserts or updates the row. CheckStatus moves mLastChecked forward
 * and uses up days in memory only, without writing to the database. GetStatus builds a reply
 * holding a fixed name.
 */
using System;

using Chop.Database;
using System.Data;

namespace Chop.Game.Misc
{
    public class ClubSubscription
    {
        public DateTime mLastChecked;
        public int mUserID;
        public int mDaysRemaining;
        public int mPeriodsRemaining;
        public int mPeriodsPassed;
        public int mTotalPeriods ;

        public ClubSubscription()
        {
            mLastChecked = new DateTime();
            mUserID = 0;
            mDaysRemaining = 0;
            mPeriodsPassed = 0;
            mPeriodsRemaining = 0;
            mTotalPeriods = 0;
        }

        /// <summary>
        /// Any failure, such as a missing column or a date that does not parse, returns a blank
        /// object with user ID 0 rather than a partly filled one.
        /// </summary>
        public static ClubSubscription Parse(DataRow row)
        {
            ClubSubscription sub = new ClubSubscription();

            try
            {
                sub.mUserID = Convert.ToInt32(row["userid"]);
                sub.mLastChecked = DateTime.Parse(row["lastcheck"].ToString());
                sub.mDaysRemaining = Convert.ToInt32(row["daysremaining"]);
                sub.mPeriodsRemaining = Convert.ToInt32(row["remainingperiods"]);
                sub.mPeriodsPassed = Convert.ToInt32(row["periodspassed"]);
            }
            catch
            {
                return new ClubSubscription();
            }

            return sub;
        }

        public void AddPeriods(int pMonths)
        {
            // The sum is taken before the test, so mPeriodsRemaining > pMonths means there were
            // periods before this call. Example: with 0 passed and 0 left, adding 3 gives 3, which
            // is not greater than 3, so a row is inserted; with 2 left, adding 3 gives 5, so the
            // row is updated.
            this.mPeriodsRemaining += pMonths;

            // A subscriber with periods passed or still left has a row already, even in the
            // first period.
            if (mPeriodsPassed > 0 || mPeriodsRemaining > pMonths)
            {
                using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                {
                    dbClient.AddParamWithValue("count", pMonths);
                    dbClient.AddParamWithValue("id", mUserID);
                    // The update adds only to remainingperiods; daysremaining and lastcheck keep
                    // their stored values.
                    dbClient.ExecuteQuery("UPDATE club_subscriptions SET remainingperiods = remainingperiods + @count WHERE userid = @id");
                }
            }
            else
            {
                using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                {
                    dbClient.AddParamWithValue("periods", this.mPeriodsRemaining);
                    // A new row gets 31 days per period, for example 93 days for 3 periods.
                    dbClient.AddParamWithValue("days", this.mPeriodsRemaining * 31);
                    dbClient.AddParamWithValue("id", mUserID);
                    dbClient.AddParamWithValue("now", DateTime.Now.ToString());
                    dbClient.ExecuteQuery("INSERT INTO club_subscriptions(userid,lastcheck,daysremaining,remainingperiods) VALUES(@id,@now,@days,@periods)");
                }
            }
        }

        /// <summary>
        /// Example: with 10 days left, 3 periods left and 45 days since the last check, the first
        /// pass leaves 35 days, 2 periods and a fresh 31 days; the second pass leaves 4 days, 1
        /// period and 31 days. The loop then stops, and 27 days remain.
        /// </summary>
        public void CheckStatus()
        {
            // TimeSpan.Days counts whole days only, so 1.9 days counts as 1.
            int days = (DateTime.Now - this.mLastChecked).Days;
            // The whole days counted now are not counted again by the next check.
            this.mLastChecked = this.mLastChecked.AddDays(days);

            // simple check
            if (days >= this.mDaysRemaining)
            {
                // Each pass ends the current period; the next one, while any is left, has 31 days.
                while (mPeriodsRemaining > 0 && days >= this.mDaysRemaining)
                {
                    days -= this.mDaysRemaining;

                    mPeriodsPassed++;
                    mPeriodsRemaining--;
                    mDaysRemaining = mPeriodsRemaining > 0 ? 31 : 0;
                }
                // With no periods left, days stays at 0. If the subscription had no periods to
                // begin with, the loop never runs and days are left unchanged.
                if (mPeriodsRemaining > 0)
                    this.mDaysRemaining -= days;
            }
            else
                this.mDaysRemaining -= days;
        }

        /// <summary>
        /// The response has no code and carries only the fixed "club_habbo" string, whatever the
        /// subscription holds.
        /// </summary>
        public ResponseBuilder GetStatus()
        {
            ResponseBuilder response = new ResponseBuilder();
            response.AppendString("club_habbo");
            return response;
        }
    }
}
