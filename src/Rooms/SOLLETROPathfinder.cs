/*
 * Gives one step of a greedy walk on a grid of SquareState tiles, not a whole path. Each call
 * moves at most one tile toward the destination and returns the new coordinates as a two-byte
 * array, or an empty array when there is no step. The caller has to call again from each returned
 * tile to keep walking.
 */
namespace Chop.Game.Rooms
{
    public static class SOLLETROPathfinder
    {
        /// <summary>
        /// The X axis is worked first, and Y is approached only once x equals dX. The start tile
        /// itself is never checked against the map.
        /// </summary>
        public static byte[] GetNext(byte x, byte y,
        byte dX, byte dY, SquareState[,] map)
        {
            // Both of these cases return empty: standing on the destination, and a destination
            // that is off the map or Closed. Bytes cannot be negative, so only the upper bounds
            // need checking.
            if (x == dX && y == dY)
                return new byte[0];
            else if (dX >= map.GetLength(0) || dY >= map.GetLength(1) || map[dX, dY] == SquareState.Closed)
                return new byte[0];
            else
            {
                // A step goes only to an open tile on the map; a byte that stepped below 0 wraps
                // to 255, off the map, so such a step is no step.
                if (dX != x)
                {
                    // Moving left: if the tile to the left is blocked, the step goes up one row
                    // instead. Example: from (3,2) toward (0,2) with (2,2) closed, the result is
                    // (3,1) if that tile is open, else empty.
                    if (x > dX)
                    {
                        if (!IsOpen(map, x - 1, y))
                        {
                            y--;
                        }
                        else
                        {
                            x--;

                        }
                        return IsOpen(map, x, y) ? new byte[] { x, y } : new byte[0];
                    }
                    else
                    {
                        // Moving right: if the tile to the right is blocked, the step goes down
                        // one row instead.
                        if (IsOpen(map, x + 1, y))
                        {
                            x++;
                        }
                        else
                        {
                            y++;
                        }
                        return IsOpen(map, x, y) ? new byte[] { x, y } : new byte[0];
                    }
                }
                else
                {
                    if (dY != y)
                    {
                        if (y > dY)
                        {
                            // Moving up in the same column: when the tile above is blocked, the
                            // step falls back to one tile left, as it also does when moving down.
                            if (IsOpen(map, x, y - 1))
                            {
                                y--;
                            }
                            else
                            {
                                x--;
                            }
                        }
                        else
                        {
                            if (IsOpen(map, x, y + 1))
                            {
                                y++;
                            }
                            else
                            {
                                x--;
                            }
                        }
                    }
                    return IsOpen(map, x, y) ? new byte[] { x, y } : new byte[0];
                }
            }
        }

        /// <summary>
        /// Bounds are tested before indexing, so coordinates off the map give false instead of
        /// throwing. Any state other than Open counts as blocked.
        /// </summary>
        private static bool IsOpen(SquareState[,] map, int x, int y)
        {
            return x >= 0 && y >= 0 && x < map.GetLength(0) && y < map.GetLength(1)
                && map[x, y] == SquareState.Open;
        }
    }
}
