/*
 * Plain data holder for one achievement level: badge, score limit, reward points, progress and
 * level flags, all public fields with no logic.
 */
using System;

namespace Chop.Game.Achievements
{
    public class Achievement
    {
        public int Type;
        public int Level;
        public string BadgeID;
        public int ScoreLimit;
        public int LevelRewardPoints;
        public int LevelRewardPointType;
        public int CurrentPoints;
        public bool FinalLevel;
        public string Category;
        public int LevelCount;
        public bool FirstLevelAchieved;
    }
}
