using System;
using System.Data;
using Chop.Rooms;
using Chop.Game.Rooms;

namespace Chop.Rooms {
    /// <summary>
    /// Describes a category in the room navigator.
    /// </summary>
    public class NavigatorCategory {
        private int mID;

        /// <summary>
        /// Gets the ID of the category.
        /// </summary>
        public int ID {
            get { return mID; }
        }

        private string mName;

        /// <summary>
        /// Gets the name of the category.
        /// </summary>
        public string Name {
            get { return mName; }
        }

        private CategoryType mType;

        /// <summary>
        /// Gets the type of the category.
        /// </summary>
        public CategoryType Type {
            get { return mType; }
        }
        public byte mMinimumCreateRank;
        public byte mMinimumViewRank;
        public bool mHasTrading;

        private int mParentCategory;

        /// <summary>
        /// Gets the parent category ID of the category.
        /// </summary>
        public int ParentCategory {
            get { return mParentCategory; }
        }

        /// <summary>
        /// Gets the visitors occupant in rooms of the current category.
        /// </summary>
        public int Visitors {
            // Reading this property also resets and refills MaxVisitors as a side effect.
            // MaxVisitors only holds a current total straight after Visitors has been read.
            get {
                int count = 0;
                MaxVisitors = 0;

                // This sums over the rooms the room manager returns for this category ID, so an
                // empty category gives 0 for both totals.
                foreach (var Room in Core.RoomManager.GetRooms(mID)) {
                    count += Room.Visitors;
                    MaxVisitors += Room.MaxVisitors;
                }

                return count;
            }
        }

        /// <summary>
        /// This is only refreshed by the Visitors getter. Read Visitors first.
        /// </summary>
        public int MaxVisitors = 0;

        /// <summary>
        /// Attempts to parse a category from a DataRow.
        /// </summary>
        /// <param name="row">The DataRow that contains the category data.</param>
        /// <returns>A NavigatorCategory intance, or throws an exception if failed.</returns>
        public static NavigatorCategory Parse(DataRow row) {
            // Every column must be present and convertible. A missing or DBNull value makes Parse
            // throw rather than return null.
            NavigatorCategory category = new NavigatorCategory()
            {
                mID = Convert.ToInt32(row["id"]),
                mName = row["name"].ToString(),
                mType = (CategoryType)Convert.ToInt32(row["type"]),
                mMinimumCreateRank = Convert.ToByte(row["mincreaterank"]),
                mMinimumViewRank = Convert.ToByte(row["minviewrank"]),
                mHasTrading = (Core.Config.GetBoolean("game.trading.enabled") && Helper.ConvertToBool(row["trading"])),
                mParentCategory = Convert.ToInt32(row["parent"])
            };

            return category;
        }
    }
}
