using Chop.Database;

namespace Chop.Game.Habbos
{
    /// <summary>
    /// Looks up accounts in the habbos table.
    /// </summary>
    public class HabboManager
    {
        /// <summary>
        /// The id of the account with this name, or 0 when there is none.
        /// </summary>
        public int GetID(string pName)
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("name", pName);
                return dbClient.ReadInt32("SELECT id FROM habbos WHERE name = @name");
            }
        }

        public bool HabboExists(string pName)
        {
            return GetID(pName) != 0;
        }

        public bool HabboExists(int pID)
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", pID);
                return dbClient.ReadInt32("SELECT COUNT(*) FROM habbos WHERE id = @id") > 0;
            }
        }
    }
}
