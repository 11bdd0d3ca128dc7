/*
 * Serves room navigator data. Init loads every row of room_categories into an in-memory list once,
 * and the category lookups filter that list. Every room lookup queries the rooms table afresh and
 * parses each row with NavigatorRoom.StaticParse. Init has to run before any category method,
 * because the list is null until then. Room results are read into a table inside the using block
 * and parsed after the client is disposed.
 */
#region

using System.Collections.Generic;
using System.Data;
using Chop.Database;

#endregion

namespace Chop.Rooms
{
    public class NavigatorManager
    {
        /// <summary>
        /// Only Init fills this list, and category lookups are linear scans over it.
        /// </summary>
        private List<NavigatorCategory> mCategories;

        public void Init()
        {
            // Each call starts a new list, so running Init again reloads the categories instead of
            // adding duplicates.
            mCategories = new List<NavigatorCategory>();

            using (var adapter = Core.DatabaseManager.GetClient())
            {
                var result = adapter.ReadDataTable("SELECT * FROM room_categories");

                foreach (DataRow row in result.Rows)
                {
                    mCategories.Add(NavigatorCategory.Parse(row));
                }
            }
        }

        /// <summary>
        /// Returns the room with this id, or null when no room has that id.
        /// </summary>
        public NavigatorRoom GetRoom(int ID)
        {
            using (DatabaseClient adapter = Core.DatabaseManager.GetClient())
            {
                // The id goes in as the @id parameter rather than being spliced into the SQL text.
                adapter.AddParamWithValue("id", ID);
                DataRow row = adapter.ReadDataRow(
                    "SELECT * FROM rooms WHERE id = @id");
                return row != null ? NavigatorRoom.StaticParse(row) : null;
            }
        }

        public NavigatorCategory GetCategory(int ID)
        {
            // Returns the first category with a matching id, or null when none matches.
            foreach (NavigatorCategory cat in mCategories)
                if (cat.ID == ID)
                    return cat;

            return null;
        }

        /// <summary>
        /// Returns the categories whose ParentCategory equals ID; an id with no children gives an
        /// empty list, never null.
        /// </summary>
        public List<NavigatorCategory> GetCategories(int ID)
        {
            List<NavigatorCategory> cats = new List<NavigatorCategory>();

            foreach (NavigatorCategory cat in mCategories)
                if (cat.ParentCategory == ID)
                    cats.Add(cat);

            return cats;
        }

        /// <summary>
        /// Keeps categories of the given type whose minimum create rank is at most rank; for
        /// example, rank 3 keeps those needing rank 0 to 3 but not 4.
        /// </summary>
        public List<NavigatorCategory> GetCategories(CategoryType type, byte rank)
        {
            List<NavigatorCategory> cats = new List<NavigatorCategory>();

            foreach (NavigatorCategory cat in mCategories)
                if (cat.Type == type && cat.mMinimumCreateRank <= rank)
                    cats.Add(cat);

            return cats;
        }

        public List<NavigatorRoom> GetRooms(int ID, bool hideFull)
        {
            List<NavigatorRoom> rooms = new List<NavigatorRoom>();

            DataTable result;
            using (var adapter = Core.DatabaseManager.GetClient())
            {
                adapter.AddParamWithValue("id", ID);
                // The row count is capped by the game.navigator.maxresult setting, which is read
                // on every call.
                adapter.AddParamWithValue("limit", Core.Config.GetInt("game.navigator.maxresult"));

                result = adapter.ReadDataTable("SELECT * FROM rooms WHERE category = @id LIMIT @limit");
            }
            foreach (DataRow row in result.Rows)
                rooms.Add(NavigatorRoom.StaticParse(row));

            return rooms;
        }

        /// <summary>
        /// Matches the owner exactly and caps the count with the separate game.navigator.maxrooms
        /// setting.
        /// </summary>
        public List<NavigatorRoom> GetUsersRooms(string username)
        {
            List<NavigatorRoom> rooms = new List<NavigatorRoom>();
            DataTable result;

            using (var adapter = Core.DatabaseManager.GetClient())
            {
                adapter.AddParamWithValue("owner", username);
                adapter.AddParamWithValue("limit", Core.Config.GetInt("game.navigator.maxrooms"));

                result = adapter.ReadDataTable("SELECT * FROM rooms WHERE owner = @owner LIMIT @limit");
            }

            foreach (DataRow row in result.Rows)
                rooms.Add(NavigatorRoom.StaticParse(row));

            return rooms;
        }

        public List<NavigatorRoom> GetRooms(string searchText)
        {
            List<NavigatorRoom> rooms = new List<NavigatorRoom>();

            DataTable result;
            using (var adapter = Core.DatabaseManager.GetClient())
            {
                adapter.AddParamWithValue("text", searchText);
                adapter.AddParamWithValue("limit", Core.Config.GetInt("game.navigator.maxresult"));

                // Prefix match on owner: the text "ab" finds owners "ab" and "abba". An empty text
                // matches every owner up to the limit, and LIKE wildcards inside the text act as
                // wildcards.
                result = adapter.ReadDataTable("SELECT * FROM rooms WHERE owner LIKE CONCAT(@text, '%') LIMIT @limit");
            }

            foreach (DataRow row in result.Rows)
                rooms.Add(NavigatorRoom.StaticParse(row));

            return rooms;
        }

        public List<NavigatorRoom> GetRandomRooms()
        {
            List<NavigatorRoom> rooms = new List<NavigatorRoom>();

            DataTable result;
            using (var adapter = Core.DatabaseManager.GetClient())
                result = adapter.ReadDataTable("SELECT * FROM rooms WHERE casts IS NULL ORDER BY RAND() LIMIT 3");

            foreach (DataRow row in result.Rows)
                rooms.Add(NavigatorRoom.StaticParse(row));

            return rooms;
        }
    }
}
