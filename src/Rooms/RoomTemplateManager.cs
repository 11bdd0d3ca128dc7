/*
 * Loads every room model and every square trigger once and answers lookups by model name. Init
 * must run before Room.Load or Room.Init call GetTemplate or GetTriggers, because both only search
 * the lists that Init fills.
 */
using System;
using System.Collections.Generic;
using Chop.Database;
using System.Data;

namespace Chop.Game.Rooms
{
    public class RoomTemplateManager
    {
        public List<RoomTemplate> mTemplates;
        public List<RoomTrigger> mTriggers;

        public RoomTemplateManager()
        {
            mTemplates = new List<RoomTemplate>();
            mTriggers = new List<RoomTrigger>();
        }

        public void Init()
        {
            DataTable data;
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                data = dbClient.ReadDataTable("SELECT * FROM room_modeldata");
            }
            foreach (DataRow row in data.Rows)
                mTemplates.Add(RoomTemplate.Parse(row));

            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                data = dbClient.ReadDataTable("SELECT * FROM room_modeldata_triggers");
            }
            foreach (DataRow row in data.Rows)
                mTriggers.Add(RoomTrigger.Parse(row));
        }

        #region Grabbers
        public RoomTemplate GetTemplate(String pID)
        {
            // Linear search by ModelName in which the first match wins; null means the name is
            // unknown.
            foreach (RoomTemplate model in mTemplates)
                if (model.ModelName == pID)
                    return model;
            return null;
        }

        public List<RoomTrigger> GetTriggers(String pModelName)
        {
            // Builds a new list on each call, empty when the model has no triggers.
            List<RoomTrigger> triggers = new List<RoomTrigger>();
            foreach (RoomTrigger trigger in mTriggers)
                if (trigger.mModelName == pModelName)
                    triggers.Add(trigger);
            return triggers;
        }
        #endregion
    }
}
