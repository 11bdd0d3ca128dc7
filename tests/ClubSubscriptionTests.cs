/*
 * Checks ClubSubscription's day and period counting on objects built in the test, and its
 * AddPeriods through the one club_subscriptions row it writes for user 9001.
 */
using System;
using Chop.Database;
using Chop.Game.Misc;
using Xunit;

namespace Chop.Tests
{
    [Collection("server")]
    public class ClubSubscriptionTests
    {
        public ClubSubscriptionTests(ServerFixture server)
        {
        }

        [Fact]
        public void CheckStatusCountsEachDayOnceAndEndsPeriodsInTurn()
        {
            var sub = new ClubSubscription { mLastChecked = DateTime.Now.AddDays(-10), mDaysRemaining = 20, mPeriodsRemaining = 2 };
            // The second call counts no more days, so CheckStatus has to move mLastChecked
            // forward: 20 - 10 = 10.
            sub.CheckStatus();
            sub.CheckStatus();
            Assert.Equal(10, sub.mDaysRemaining);

            sub = new ClubSubscription { mLastChecked = DateTime.Now.AddDays(-40), mDaysRemaining = 10, mPeriodsRemaining = 3 };
            sub.CheckStatus();
            Assert.Equal(1, sub.mPeriodsPassed);
            Assert.Equal(2, sub.mPeriodsRemaining);
            // The first 10 of the 40 days end the current period, and the other 30 leave 1 day in
            // the next one, which fits a 31-day period.
            Assert.Equal(1, sub.mDaysRemaining);

            sub = new ClubSubscription { mLastChecked = DateTime.Now.AddDays(-100), mDaysRemaining = 10, mPeriodsRemaining = 1 };
            sub.CheckStatus();
            Assert.Equal(1, sub.mPeriodsPassed);
            Assert.Equal(0, sub.mPeriodsRemaining);
            // With only one period left, 100 days end it and the days stop at 0 rather than going
            // negative.
            Assert.Equal(0, sub.mDaysRemaining);
        }

        [Fact]
        public void MorePeriodsInTheFirstPeriodUpdateTheOneRow()
        {
            new ClubSubscription { mUserID = 9001 }.AddPeriods(2);
            ClubSubscription sub;
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                sub = ClubSubscription.Parse(dbClient.ReadDataRow("SELECT * FROM club_subscriptions WHERE userid = 9001"));
            // Adding 3 to the 2 already stored must update that same row to 5.
            sub.AddPeriods(3);
            Assert.Equal(5, Convert.ToInt32(ServerFixture.Scalar("SELECT remainingperiods FROM club_subscriptions WHERE userid = 9001")));
        }
    }
}
