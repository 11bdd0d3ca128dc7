/*
 * Five square states; Open is 0, so an unset value reads Open.
 */
namespace Chop.Game.Rooms
{
    public enum SquareState
    {
        Open,
        Closed,
        User,
        Chair,
        Bed
    }
}
