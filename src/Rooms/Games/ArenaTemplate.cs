/*
 * Builds a fixed arena grid for a tile game from two tab-separated text maps of 19 rows by 23
 * columns. In the first map, 'x' marks the four 4-by-4 corner blocks as blocked. The second map
 * marks with '1' the tiles that can take a color. The constructor walks both maps cell by cell and
 * fills the height, blocked, color and state arrays, all indexed [x, y].
 */
namespace Chop.Game.Rooms.Games {
    using System;

    /// <summary>
    /// Describes the ArenaTemplate class.
    /// </summary>
    public class ArenaTemplate {

        /// <summary>
        /// Negative values mark tiles that carry no color yet: Default for playable tiles and
        /// Disabled for tiles out of play. The constructor assigns only these two values.
        /// </summary>
        public enum bbTileColor {
            Disabled = -2,
            Default = -1,
            Red = 0,
            Blue = 1,
            Yellow = 2,
            Green = 3
        }

        /// <summary>
        /// The constructor only ever assigns Sealed. Every other tile keeps the array default of 0,
        /// which is Default.
        /// </summary>
        public enum bbTileState {
            Default = 0,
            Touched = 1,
            Clicked = 2,
            Pressed = 3,
            Sealed = 4
        }

        public string Heightmap;
        public byte[,] Height;
        public bool[,] Blocked;
        public bbTileState[,] bbTState;
        public bbTileColor[,] bbTColor;
        public int maxX, maxY;

        public ArenaTemplate() {
            Heightmap = "xxxx000000000000000xxxx" + Convert.ToChar(9)
                      + "xxxx000000000000000xxxx" + Convert.ToChar(9)
                      + "xxxx000000000000000xxxx" + Convert.ToChar(9)
                      + "xxxx000000000000000xxxx" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "00000000000000000000000" + Convert.ToChar(9)
                      + "xxxx000000000000000xxxx" + Convert.ToChar(9)
                      + "xxxx000000000000000xxxx" + Convert.ToChar(9)
                      + "xxxx000000000000000xxxx" + Convert.ToChar(9)
                      + "xxxx000000000000000xxxx" + Convert.ToChar(9);
            // Every row ends with a tab, so Split yields 20 entries, and the last one is empty.
            // maxY therefore subtracts one to get 19, and maxX takes the 23 characters of the
            // first row.
            string[] HeightLine = Heightmap.Split(Convert.ToChar(9));
            maxX = HeightLine[0].Length;
            maxY = HeightLine.Length - 1;
            bbTState = new bbTileState[maxX, maxY];
            bbTColor = new bbTileColor[maxX, maxY];
            Height = new byte[maxX, maxY];
            Blocked = new bool[maxX, maxY];

            // The '0' cells of this mask sit exactly on the 'x' corners of the heightmap, and
            // every other cell is '1'. With the current strings, every non-blocked tile therefore
            // gets the Default color.
            string DisabledLine = 
                  "00001111111111111110000" + Convert.ToChar(9)
                + "00001111111111111110000" + Convert.ToChar(9)
                + "00001111111111111110000" + Convert.ToChar(9)
                + "00001111111111111110000" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "11111111111111111111111" + Convert.ToChar(9)
                + "00001111111111111110000" + Convert.ToChar(9)
                + "00001111111111111110000" + Convert.ToChar(9)
                + "00001111111111111110000" + Convert.ToChar(9)
                + "00001111111111111110000" + Convert.ToChar(9);

            string[] DisabledLine2 = DisabledLine.Split(Convert.ToChar(9));

            for (int y = 0; y < maxY; y++) {
                for (int x = 0; x < maxX; x++) {
                    // The strings are read row first, as [y][x], and are stored into the arrays
                    // column first, as [x, y].
                    char symbol = HeightLine[y][x];
                    if (symbol == 'x') {
                        // Blocked tiles are also marked Disabled and Sealed, and their Height
                        // stays 0.
                        Blocked[x, y] = true;
                        bbTColor[x, y] = bbTileColor.Disabled;
                        bbTState[x, y] = bbTileState.Sealed;
                    } else {
                        // This stores the character's code rather than its digit value, so '0'
                        // becomes 48.
                        Height[x, y] = (byte)symbol;
                        if (DisabledLine2[y][x] == '1') bbTColor[x, y] = bbTileColor.Default;
                        else {
                            // This branch handles tiles that the heightmap leaves open but the
                            // mask excludes. They are sealed without being marked Blocked.
                            bbTColor[x, y] = bbTileColor.Disabled;
                            bbTState[x, y] = bbTileState.Sealed;
                        }
                    }
                }
            }
        }
    }
}
