/*
 * Builds a room model from one room_modeldata row: door placement, flags, special-cast settings
 * and three grids parsed from the heightmap text. The heightmap's lines give walkability, square
 * state and height for each square. The public room item lines then close the squares they occupy
 * and are rewritten to their first six fields. Room.Init adopts these grids and Publicroom_items
 * directly.
 */
using System;
using System.Data;

namespace Chop.Game.Rooms
{
    public class RoomTemplate
    {
        public String ModelName;
        /// <summary>
        /// True only when the column text is exactly "1"; Swimmingpool is read the same way.
        /// </summary>
        public Boolean HC_only;
        public Byte Door_x;
        public Byte Door_y;
        public Double Door_h;
        public Byte Door_z;
        public String Heightmap;
        public String Publicroom_items;
        public Boolean Swimmingpool;
        public String Specialcast_emitter;
        public UInt32 Specialcast_interval;
        public UInt32 Specialcast_rnd_min;
        public UInt32 Specialcast_rnd_max;

        /// <summary>
        /// Holds 1 for a walkable square and 0 for an 'x' or item square; the first index is the
        /// position within a heightmap line and the second is the line number.
        /// </summary>
        public Byte[,] mDynamicHeightmap;
        /// <summary>
        /// Only digit tiles set a height, namely the digit itself; other open tiles keep 0, and
        /// item squares get 1.
        /// </summary>
        public float[,] mDynamicHeight;
        public SquareState[,] mSquares;

        public static RoomTemplate Parse(DataRow row)
        {
            RoomTemplate roommodel = new RoomTemplate
            {
                ModelName = row["model"].ToString(),
                HC_only = row["roomomatic_subscr_only"].ToString() == "1",
                Door_x = Convert.ToByte(row["door_x"]),
                Door_y = Convert.ToByte(row["door_y"]),
                Door_h = Convert.ToDouble(row["door_h"]),
                Door_z = Convert.ToByte(row["door_z"]),
                Heightmap = row["heightmap"].ToString(),
                Publicroom_items = row["publicroom_items"].ToString(),
                Swimmingpool = row["swimmingpool"].ToString() == "1",
                Specialcast_emitter = row["specialcast_emitter"].ToString(),
                Specialcast_interval = Convert.ToUInt32(row["specialcast_interval"]),
                Specialcast_rnd_min = Convert.ToUInt32(row["specialcast_rnd_min"]),
                Specialcast_rnd_max = Convert.ToUInt32(row["specialcast_rnd_max"])
            };

            // Parsing heightmap
            String[] rows = roommodel.Heightmap.Split(Convert.ToChar(13));
            // Lines are split on carriage return, and the first line's length gives the first
            // dimension. The last split piece is left out of the count, so the text is expected to
            // end with a carriage return. Example: "x00\r000\r" splits into "x00", "000" and "",
            // giving a 3 by 2 grid whose [0,0] is closed.
            Int32 tilesY = rows[0].Length;
            Int32 tilesX = rows.Length - 1;
            roommodel.mDynamicHeightmap = new Byte[tilesY, tilesX];
            roommodel.mDynamicHeight = new float[tilesY, tilesX];
            roommodel.mSquares = new SquareState[tilesY, tilesX];
            for (Int32 y = 0; y < tilesY; y++)
                for (Int32 x = 0; x < tilesX; x++)
                {
                    // An empty line leaves its entries at their default values, while a line
                    // shorter than the first throws IndexOutOfRangeException at the indexer below.
                    if (rows[x] == "") continue;
                    Char tile = rows[x][y];
                    if (tile == 'x')
                    {
                        roommodel.mDynamicHeightmap[y, x] = 0;
                        roommodel.mSquares[y, x] = SquareState.Closed;
                    }
                    else
                    {
                        roommodel.mDynamicHeightmap[y, x] = 1;
                        roommodel.mSquares[y, x] = SquareState.Open;
                        if (Char.IsNumber(tile))
                        {
                            roommodel.mDynamicHeight[y, x] = Int32.Parse(tile.ToString());
                        }
                    }
                }

            // Parse publicroom items
            if (roommodel.Publicroom_items != String.Empty)
            {
                String[] parts;
                // Each item line is read as at least six space-separated fields, where fields 2
                // and 3 are the tile coordinates. A shorter line throws; empty lines, such as
                // after a trailing line break, are skipped.
                String[] items = roommodel.Publicroom_items.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // The field is rebuilt from the parsed lines, so text made only of line breaks
                // ends up empty, and Room.Init then treats the model as having no items.
                roommodel.Publicroom_items = String.Empty;
                foreach (String item in items)
                {
                    parts = item.Split(' ');
                    Int32 x = Convert.ToInt32(parts[2]);
                    Int32 y = Convert.ToInt32(parts[3]);
                    // Field 2 becomes the first index and field 3 the second; the square is
                    // closed, marked blocked and given height 1.
                    roommodel.mDynamicHeightmap[x, y] = 0;
                    roommodel.mSquares[x, y] = SquareState.Closed;
                    roommodel.mDynamicHeight[x, y] = 1f;
                    // Only the first six fields are kept, joined by spaces, and each item ends
                    // with a carriage return, as heightmap lines do.
                    roommodel.Publicroom_items += parts[0] + " " + 
                                                  parts[1] + " " +
                                                  parts[2] + " " +
                                                  parts[3] + " " +
                                                  parts[4] + " " +
                                                  parts[5] + Convert.ToChar(13);
                }
            }
            return roommodel;
        }
    }
}
