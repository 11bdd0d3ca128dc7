/*
 * Reads one trigger row: its name, the model it belongs to and the square it sits on.
 */
using System;
using System.Data;

namespace Chop.Game.Rooms
{
    public class RoomTrigger
    {
        public String mName;
        public String mModelName;
        /// <summary>
        /// Convert.ToByte throws OverflowException for a coordinate above 255.
        /// </summary>
        public Byte mX;
        public Byte mY;

        public static RoomTrigger Parse(DataRow row)
        {
            RoomTrigger trigger = new RoomTrigger
            {
                mName = row["name"].ToString(),
                mModelName = row["model"].ToString(),
                mX = Convert.ToByte(row["x"]),
                mY = Convert.ToByte(row["y"])
            };

            return trigger;
        }
    }
}
