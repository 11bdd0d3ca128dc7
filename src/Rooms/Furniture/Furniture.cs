/*
 * Reads furniture rows into objects that hold the item ID, its template ID and a var string.
 * GetTemplate asks CatalogueManager for the template each time it is called.
 * FurnitureManager.GetFurniture loads every row owned by one user ID into a new list, in the order
 * the query returns them.
 */
using System;
using System.Collections.Generic;

using Chop.Database;
using System.Data;

namespace Chop.Game.Rooms.Furniture
{
    public class Furniture
    {
        public int mID;
        public int mTemplateID;
        public string mVar;

        /// <summary>
        /// Throws if a column is missing or id or tid is not a number; there is no fallback object.
        /// </summary>
        public static Furniture Parse(DataRow row)
        {
            Furniture f = new Furniture()
            {
                mID = Convert.ToInt32(row["id"]),
                mTemplateID = Convert.ToInt32(row["tid"]),
                mVar = row["var"].ToString()
            };

            return f;
        }

        public Catalogue.ItemTemplate GetTemplate()
        {
            return Core.CatalogueManager.GetItem(this.mTemplateID);
        }
    }

    public class FurnitureManager
    {
        /// <summary>
        /// Opens one database client per call, and returns an empty list when the user owns no
        /// rows.
        /// </summary>
        public static List<Furniture> GetFurniture(uint userID)
        {
            List<Furniture> list = new List<Furniture>();
            DataTable table;

            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", userID);
                table = dbClient.ReadDataTable("SELECT * FROM furniture WHERE ownerid = @id");
            }

            foreach (DataRow row in table.Rows)
                list.Add(Furniture.Parse(row));

            return list;
        }
    }
}
