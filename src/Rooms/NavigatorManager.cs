using System.Data;
using System;
using System.Collections.Generic;
using Chop.Database;
using Chop.Rooms;

namespace Chop.Game.Rooms {
    /// <summary>
    /// Manages categories (enum) and room listings (including search).
    /// </summary>
    public class NavigatorManager {
        private List<OfficialRoom> _officialRooms;
        private List<NavigatorCategory> _categories;

        /// <summary>
        /// Initializes the NavigatorManager.
        /// </summary>
        public void Init() {
            // New lists are created each time, so calling Init again reloads from the database
            // instead of appending.
            this._officialRooms = new List<OfficialRoom>();
            this._categories = new List<NavigatorCategory>();

            DataTable table;

            using (var dbClient = Core.DatabaseManager.GetClient()) {
                table = dbClient.ReadDataTable("SELECT * FROM room_categories");
            }

            // Categories must be loaded before official rooms, because OfficialRoom's constructor
            // looks up its room through Core.NavigatorManager.
            foreach (DataRow row in table.Rows) {
                this._categories.Add(NavigatorCategory.Parse(row));
            }

            using (var dbClient = Core.DatabaseManager.GetClient()) {
                // Each official row causes a further query through GetRoom. N rows cost N extra
                // round trips.
                table = dbClient.ReadDataTable("SELECT * FROM official_rooms");
            }

            foreach (DataRow row in table.Rows) {
                this._officialRooms.Add(new OfficialRoom(row));
            }
        }

        /// <summary>
        /// Gets a room based on a specified room ID.
        /// </summary>
        /// <param name="ID">The room ID to check.</param>
        /// <returns>A NavigatorRoom class with room data.</returns>
        public NavigatorRoom GetRoom(int ID) {
            DataRow row;

            using (var dbClient = Core.DatabaseManager.GetClient()) {
                dbClient.AddParamWithValue("id", ID);
                // The ID is passed as a parameter, not concatenated into the SQL.
                row = dbClient.ReadDataRow("SELECT * FROM rooms WHERE id = @id");
            }

            // An unknown ID returns null, and callers must handle that.
            if (row != null) {
                return NavigatorRoom.StaticParse(row);
            }

            return null;
        }

        /// <summary>
        /// Gets a category by the specified ID.
        /// </summary>
        public NavigatorCategory GetCategory(int ID) {
            // This is a linear scan of the cached list. It returns the first match, or null if
            // none matches.
            foreach (NavigatorCategory Category in this._categories) {
                if (Category.ID == ID) {
                    return Category;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the specified category by the parent categories ID.
        /// </summary>
        public List<NavigatorCategory> GetCategories(int ID) {
            // This returns the direct children of the given parent ID only, not deeper
            // descendants. The result is empty, never null.
            List<NavigatorCategory> Categories = new List<NavigatorCategory>();
            foreach (NavigatorCategory Category in this._categories) {
                if (Category.ParentCategory == ID) {
                    Categories.Add(Category);
                }
            }

            return Categories;
        }

        /// <summary>
        /// Gets the specified categories.
        /// </summary>
        public List<NavigatorCategory> GetCategories(CategoryType type, byte rank) {
            List<NavigatorCategory> Categories = new List<NavigatorCategory>();
            foreach (NavigatorCategory Category in this._categories) {
                // A category is included only when the caller's rank is at least its minimum
                // create rank. The minimum view rank is not checked here.
                if (Category.Type == type && Category.mMinimumCreateRank <= rank) {
                    Categories.Add(Category);
                }
            }

            return Categories;
        }

        /// <summary>
        /// Gets the rooms for the specified category ID.
        /// </summary>
        /// <param name="ID">The category ID to check.</param>
        /// <param name="hideFull">Whether or not to hide full rooms.</param>
        /// <returns>Returns a list of rooms in that category.</returns>
        public List<NavigatorRoom> GetRooms(int ID, bool hideFull) {
            List<NavigatorRoom> Rooms = new List<NavigatorRoom>();
            DataTable table;

            using (var dbClient = Core.DatabaseManager.GetClient()) {
                dbClient.AddParamWithValue("id", ID);
                // The number of rows is capped by the config value game.navigator.maxresult.
                dbClient.AddParamWithValue("limit", Core.Config.GetInt("game.navigator.maxresult"));
                table = dbClient.ReadDataTable("SELECT * FROM rooms WHERE category = @id LIMIT @limit");
            }

            foreach (DataRow row in table.Rows) {
                NavigatorRoom room = NavigatorRoom.StaticParse(row);
                if (!hideFull || room.Visitors < room.MaxVisitors)
                    Rooms.Add(room);
            }

            return Rooms;
        }

        /// <summary>
        /// Gets users rooms.
        /// </summary>
        /// <param name="username">The username to get rooms for.</param>
        public List<NavigatorRoom> GetUsersRooms(string username) {
            List<NavigatorRoom> Rooms = new List<NavigatorRoom>();
            DataTable table;

            using (var dbClient = Core.DatabaseManager.GetClient()) {
                dbClient.AddParamWithValue("owner", username);
                // User room lists use a separate cap, game.navigator.maxrooms.
                dbClient.AddParamWithValue("limit", Core.Config.GetInt("game.navigator.maxrooms"));
                table = dbClient.ReadDataTable("SELECT * FROM rooms WHERE owner = @owner LIMIT @limit");
            }

            foreach (DataRow row in table.Rows) {
                Rooms.Add(NavigatorRoom.StaticParse(row));
            }

            return Rooms;
        }

        /// <summary>
        /// Performs a search and returns the results.
        /// </summary>
        /// <param name="searchText">The managed string to search for.</param>
        /// <returns>A list of rooms related to the search query.</returns>
        public List<NavigatorRoom> GetRooms(string searchText) {
            List<NavigatorRoom> Rooms = new List<NavigatorRoom>();
            DataTable table;

            using (var dbClient = Core.DatabaseManager.GetClient()) {
                // The trailing % makes this a prefix match on the owner name. For example, "ab"
                // matches "abc" but not "cab". Any % or _ typed by the user also acts as a
                // wildcard.
                dbClient.AddParamWithValue("text", searchText + "%");
                dbClient.AddParamWithValue("limit", Core.Config.GetInt("game.navigator.maxresult"));
                table = dbClient.ReadDataTable("SELECT * FROM rooms WHERE owner LIKE @text LIMIT @limit");
            }

            foreach (DataRow row in table.Rows) {
                Rooms.Add(NavigatorRoom.StaticParse(row));
            }

            return Rooms;
        }

        public List<NavigatorRoom> GetRandomRooms() {
            List<NavigatorRoom> Rooms = new List<NavigatorRoom>();
            DataTable table;

            using (var dbClient = Core.DatabaseManager.GetClient()) {
                // Only rooms with no casts value are picked, three at most, in random order on
                // each call.
                table = dbClient.ReadDataTable("SELECT * FROM rooms WHERE casts IS NULL ORDER BY RAND() LIMIT 3");
            }

            foreach (DataRow row in table.Rows) {
                Rooms.Add(NavigatorRoom.StaticParse(row));
            }

            return Rooms;
        }

        public List<OfficialRoom> GetOfficialRooms() {
            // This returns the cached list itself, not a copy.
            return this._officialRooms;
        }
    }
}
