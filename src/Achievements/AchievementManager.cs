/*
 * Declares an achievement manager class that has no members or behaviour.
 */
namespace Chop.Game.Achievements
{
    public class AchievementManager
    {

    }
}
