/*
 * Holds one catalogue page parsed from a database row and writes it into response messages.
 * GenerateCatalogIndex writes this page's header, then recurses into each child found through the
 * shared catalogue manager, producing a depth-first tree. GenerateCatalogPage writes the layout,
 * images, texts and header, then every product on the page. Both read from the manager, so its
 * Init must have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Chop.Game.Catalogue
{
    public class CataloguePage
    {
        private int _pageID;
        private int _orderID;
        private byte _minimumRank;
        private string _layoutCode;
        /// <summary>
        /// The manager sets these four fields directly when it builds its root page, which Parse
        /// never creates.
        /// </summary>
        public bool _navigateable;
        public byte _color;
        public byte _icon;
        public string _localization;

        /// <summary>
        /// For a parsed page, this holds the header image then the side image, and _texts holds
        /// three labels.
        /// </summary>
        private List<string> _images;
        private List<string> _texts;

        private string mImg_Header;
        private string mImg_Side;
        private string mLabel_Description;
        private string mLabel_Misc;
        private string mLabel_Moredetails;

        /// <summary>
        /// Unlike the other properties it has a setter, which the manager uses to give the root
        /// page -1.
        /// </summary>
        public int IndexID
        {
            get
            {
                return _pageID;
            }
            set
            {
                _pageID = value;
            }
        }
        public int OrderID
        {
            get
            {
                return _orderID;
            }
        }
        public byte MinRank
        {
            get
            {
                return _minimumRank;
            }
        }
        public string Style_Layout
        {
            get
            {
                return _layoutCode;
            }
        }
        public string Img_Header
        {
            get
            {
                return mImg_Header;
            }
        }
        public string Img_Side
        {
            get
            {
                return mImg_Side;
            }
        }
        public string Label_Description
        {
            get
            {
                return mLabel_Description;
            }
        }

        public string Label_Misc
        {
            get
            {
                return mLabel_Misc;
            }
        }

        public string Label_Moredetails
        {
            get
            {
                return mLabel_Moredetails;
            }
        }
        /// <summary>
        /// GetNodes matches this against other pages' IndexID to build the tree; a page with -1
        /// here sits under the synthetic root.
        /// </summary>
        public int _parentID;

        /// <summary>
        /// Throws when a column is missing or does not convert; a color, icon or minrank above 255
        /// overflows Convert.ToByte. The manager catches and logs these failures.
        /// </summary>
        public static CataloguePage Parse(DataRow row)
        {
            CataloguePage Page = new CataloguePage()
            {
                _pageID = Convert.ToInt32(row["indexid"]),
                _orderID = Convert.ToInt32(row["orderid"]),
                _parentID = Convert.ToInt32(row["parentid"]),
                _color = Convert.ToByte(row["color"]),
                _icon = Convert.ToByte(row["icon"]),
                _minimumRank = Convert.ToByte(row["minrank"]),
                _localization = row["displayname"].ToString(),
                _layoutCode = row["style_layout"].ToString(),
                mImg_Header = row["img_header"].ToString(),
                mImg_Side = row["img_side"].ToString(),
                mLabel_Description = row["label_description"].ToString(),
                mLabel_Misc = row["label_misc"].ToString(),
                mLabel_Moredetails = row["label_moredetails"].ToString()
            };
            Page._images = new List<string> { Page.mImg_Header, Page.mImg_Side };
            // Texts are written as description, more details, misc, which is not the order the
            // fields are declared in.
            Page._texts = new List<string> { Page.mLabel_Description, Page.mLabel_Moredetails, Page.mLabel_Misc };
            return Page;
        }

        /// <summary>
        /// Writes navigability, colour, icon, id and name, then the child count and each child in
        /// full, in pre-order. A root with two leaf children writes the root's fields, 2, the first
        /// child's fields with 0, then the second child's fields with 0.
        /// </summary>
        public void GenerateCatalogIndex(ResponseBuilder message)
        {
            message.AppendBoolean(_navigateable);
            message.AppendInt32(_color); //color
            message.AppendInt32(_icon); //icon
            message.AppendInt32(_pageID);
            message.AppendString(_localization);
            List<CataloguePage> children = Core.CatalogueManager.GetNodes(_pageID);
            message.AppendInt32(children.Count);
            foreach (CataloguePage child in children)
            {
                child.GenerateCatalogIndex(message);
            }
        }

        /// <summary>
        /// Unlike the index, this writes navigability as the integer 1 or 0 and lists only this
        /// page's products, each through CatalogueProduct.GenerateMessage.
        /// </summary>
        public void GenerateCatalogPage(ResponseBuilder message)
        {
            message.AppendString(_layoutCode);

            // Each count comes before its strings so the reader knows how many follow.
            message.AppendInt32(_images.Count);
            foreach (string Img in this._images)
                message.AppendString(Img);

            message.AppendInt32(_texts.Count);
            foreach (string str in this._texts)
                message.AppendString(str);

            message.AppendInt32(_navigateable ? 1 : 0);
            message.AppendInt32(_color); //color
            message.AppendInt32(_icon); //icon
            message.AppendInt32(_pageID);
            message.AppendString(_localization);
            List<CatalogueProduct> Products = Core.CatalogueManager.GetProducts(_pageID);
            message.AppendInt32(Products.Count);
            foreach (CatalogueProduct Product in Products)
            {
                Product.GenerateMessage(message);
            }
        }
    }
}
