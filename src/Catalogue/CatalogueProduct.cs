/*
 * Holds one catalogue product row and writes it as a catalogue entry. Parse fills the id, name,
 * description, page, template, cost and deal flag; the secondary price, secondary type, club level
 * and amount stay zero, so GenerateMessage writes zeros for them. The template is looked up
 * through the catalogue manager at write time to supply its sprite id.
 */
using System;
using System.Data;

namespace Chop.Game.Catalogue
{
    public class CatalogueProduct
    {
        public int mID;
        public string mName;
        public string mDescription;
        public int mPageID;
        public int mTemplateID;
        public int mCost;
        /// <summary>
        /// True only when the deal column's text is exactly "1".
        /// </summary>
        public bool mDeal;

        private int mSecondaryPrice;
        private int mSecondaryType;
        private int mClubLevel;
        private int mAmount;

        public static CatalogueProduct Parse(DataRow row)
        {
            CatalogueProduct Product = new CatalogueProduct()
            {
                mID = Convert.ToInt32(row["id"]),
                mName = row["name"].ToString(),
                mDescription = row["description"].ToString(),
                mPageID = Convert.ToInt32(row["pageid"]),
                mTemplateID = Convert.ToInt32(row["templateid"]),
                mCost = Convert.ToInt32(row["cost"]),
                mDeal = row["deal"].ToString() == "1"
            };
            return Product;
        }

        internal void GenerateMessage(ResponseBuilder message)
        {
            // Throws if no loaded template has mTemplateID, since SpriteID is then read on null.
            ItemTemplate pTemplate = GetItemTemplate();

            message.AppendInt32(mID);
            message.AppendString(mName);
            message.AppendInt32(mCost);
            message.AppendInt32(mSecondaryPrice);
            message.AppendInt32(mSecondaryType);
            message.AppendInt32(1);
            message.AppendString("s");
            message.AppendInt32(pTemplate.SpriteID);

            message.AppendString("");

            message.AppendInt32(mAmount);
            message.AppendInt32(-1);
            message.AppendInt32(mClubLevel);
        }

       
        private ItemTemplate GetItemTemplate()
        {
            return Core.CatalogueManager.GetItem(mTemplateID);
        }
    }
}
