/*
 * Holds one catalogue deal entry. Parse reads only the id, template id and amount columns, so the
 * localization, price and point-type fields stay at their defaults. ToFuseString resolves the
 * template through the catalogue manager and writes its sprite, the amount and its colour, in that
 * order, into a response string.
 */
using System;
using Chop;
using System.Data;

namespace Chop.Game.Catalogue
{
    public class CatalogOffer
    {
        public int _offerID;
        public string _localizationID;
        public int _priceInCredits;
        public int _priceInActivityPoints;
        public byte _activityPointType;
        public int _templateID;
        public int mItemCount;

        public static CatalogOffer Parse(DataRow row)
        {
            CatalogOffer Offer = new CatalogOffer();
            {
                Offer._offerID = Convert.ToInt32(row["id"]);
                Offer._templateID = Convert.ToInt32(row["tid"]);
                Offer.mItemCount = Convert.ToInt32(row["amount"]);
            }
            return Offer;
        }

        public string ToFuseString()
        {
            ResponseBuilder Message = new ResponseBuilder();
            // Throws when no loaded template has _templateID, because GetItem then returns null
            // and Sprite is read.
            ItemTemplate Template = Core.CatalogueManager.GetItem(_templateID);
            Message.AppendString(Template.Sprite);
            Message.AppendInt32(mItemCount);
            Message.AppendString(Template.Colour);
            return Message.ToString();
        }
        
    }
}
