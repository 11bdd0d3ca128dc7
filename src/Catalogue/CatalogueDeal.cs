/*
 * Reads one deal row into a product id, an item template id and an item count, and writes the deal
 * out as a text fragment by looking the template up in the catalogue manager.
 */
#region

using System;
using System.Data;

#endregion

namespace Chop.Game.Catalogue
{
    public class CatalogueDeal
    {
        public int mProductID;
        public int mTemplateID;
        public int mItemCount;

        public static CatalogueDeal Parse(DataRow row)
        {
            return new CatalogueDeal
                       {
                           mProductID = Convert.ToInt32(row["id"]),
                           mTemplateID = Convert.ToInt32(row["tid"]),
                           mItemCount = Convert.ToInt32(row["amount"])
                       };
        }

        public string ToFuseString()
        {
            var mResponse = new Response();
            // The sprite and the colour come from the template, and the count comes from the row.
            ItemTemplate mItem = Core.CatalogueManager.getItem(mTemplateID);
            mResponse.AppendString(mItem.Sprite, 9);
            mResponse.AppendString(mItemCount, 9);
            mResponse.AppendString(mItem.Colour, 9);
            return mResponse.ToString();
        }
    }
}
