/*
 * Loads a word list from the bobbafilter table and uses it to replace or detect those words in
 * text, ignoring case. Each of the three methods first checks game.bobbafilter.enabled. When the
 * setting is off, Init loads nothing, FilterText returns its input unchanged and ContainsBobba
 * returns false.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Data;
using Chop.Database;

namespace Chop.Game.Misc
{
    public class BobbaFilter
    {
        public List<string> mWords;
        public string mReplacementWord;

        public BobbaFilter()
        {
            mWords = new List<string>();
        }

        public void Init()
        {
            // If the filter is off during Init, the list stays as it was, and turning the setting
            // on later filters with that list.
            if (!Core.Config.GetBoolean("game.bobbafilter.enabled")) return;

            this.mReplacementWord = Core.Config.GetString("game.bobbafilter.replacement");
            this.mWords.Clear();

            DataTable wordTable;

            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                wordTable = dbClient.ReadDataTable("SELECT * FROM bobbafilter");
            }

            foreach (DataRow row in wordTable.Rows)
                this.mWords.Add(row["word"].ToString());
        }

        public string FilterText(string s)
        {
            if (!Core.Config.GetBoolean("game.bobbafilter.enabled")) return s;

            foreach (string word in this.mWords)
                s = System.Text.RegularExpressions.Regex.Replace(s, System.Text.RegularExpressions.Regex.Escape(word), mReplacementWord, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            return s;
        }

        public bool ContainsBobba(string s)
        {
            if (!Core.Config.GetBoolean("game.bobbafilter.enabled")) return false;

            foreach (string word in this.mWords)
                if (s.ToLower().Contains(word.ToLower())) return true;

            return false;
        }
    }
}
