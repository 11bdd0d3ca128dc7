/*
 * Loads furniture templates, catalogue products, deals and pages from the database into in-memory
 * lists through Init, then answers lookups over those lists for pages, page trees, products and
 * templates. Init must run before any lookup, since every list stays null until then. MakeItem and
 * MakePresent insert a furniture row and return its new id; HandlePurchase takes such an id and
 * adjusts the row by template type, pairs teleporters and files gifts under a box. Wall-position
 * checking and the highest item id work on their own, apart from the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Chop.Database;

namespace Chop.Game.Catalogue
{
    public class CatalogueManager
    {
        /// <summary>
        /// Null until GenerateFurnitureRevisions runs, which sets it to a fixed one-letter value.
        /// </summary>
        public string FurnitureRevisions;

        /// <summary>
        /// The synthetic root page sits at index 0, followed by the pages that parsed, in orderid
        /// order. GetNodes and GetPage search it linearly.
        /// </summary>
        private List<CataloguePage> Pages;
        private List<CatalogueProduct> Products;
        private List<CatalogOffer> Deals;

        /// <summary>
        /// Searched linearly by ID or sprite, so when values repeat, the first loaded row wins.
        /// </summary>
        private List<ItemTemplate> itemTemplates;

        /// <summary>
        /// Replaces all four lists with new ones, so a second call discards everything loaded
        /// before. Templates load before products, deals and pages.
        /// </summary>
        public void Init()
        {
            // The root gets IndexID -1, which GetRootPage finds; database pages with parentid -1
            // become its children through GetNodes.
            CataloguePage page = new CataloguePage();
            {
                page._navigateable = true;
                page._icon = 0;
                page._color = 0;
                page._localization = "";
                page.IndexID = -1;
            }

            Pages = new List<CataloguePage>();
            Products = new List<CatalogueProduct>();
            Deals = new List<CatalogOffer>();
            itemTemplates = new List<ItemTemplate>();

            Pages.Add(page);

            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                foreach (DataRow Template in dbClient.ReadDataTable("SELECT * FROM furniture_templates").Rows)
                {
                    // A row that fails to parse is logged and skipped, so one bad row does not
                    // stop the others from loading.
                    try
                    {
                        itemTemplates.Add(ItemTemplate.Parse(Template));
                    }
                    catch
                    {
                        Console.WriteLine("Could not load furniture template {0} with the ID {1}.", Template["sprite"], Template["id"]);
                    }
                }
                foreach (DataRow Product in dbClient.ReadDataTable("SELECT * FROM catalogue_products").Rows)
                {
                    try
                    {
                        Products.Add(CatalogueProduct.Parse(Product));
                    }
                    catch
                    {
                        Console.WriteLine("Could not load catalogue product {0} with the ID {1}.", Product["name"], Product["id"]);
                    }
                }
                foreach (DataRow Deal in dbClient.ReadDataTable("SELECT * FROM catalogue_deals").Rows)
                {
                    try
                    {
                        Deals.Add(CatalogOffer.Parse(Deal));
                    }
                    catch
                    {
                        Console.WriteLine("Could not load catalogue page {0} with the ID {1}.", Deal["displayname"], Deal["indexid"]);
                    }
                }
                // Ordering by orderid here keeps Pages, and therefore the children GetNodes
                // returns, in display order.
                foreach (DataRow Row in dbClient.ReadDataTable("SELECT * FROM catalogue_pages ORDER BY orderid ASC").Rows)
                {
                    try
                    {
                        Pages.Add(CataloguePage.Parse(Row));
                        Console.WriteLine("Load catalogue page {0}.", Row["displayname"]);
                    }
                    catch
                    {
                        Console.WriteLine("Could not load catalogue page {0}.", Row["id"]);
                    }
                }
            }
        }

        /// <summary>
        /// Scans every product on each call and returns a new list, so a caller can change the
        /// result without touching Products.
        /// </summary>
        public List<CatalogueProduct> GetProducts(int pageID)
        {
            return Products.Where(product => product.mPageID == pageID).ToList();
        }

        /// <summary>
        /// Matches productID against _offerID, which Parse reads from the deal row's id column.
        /// </summary>
        public List<CatalogOffer> GetDeals(int productID)
        {
            return Deals.Where(deal => deal._offerID == productID).ToList();
        }

        /// <summary>
        /// Returns the first product on the page whose template sprite equals sprite, or null. A
        /// product checked before the match whose template is not loaded throws, since Sprite is
        /// then read on null.
        /// </summary>
        public CatalogueProduct GetProduct(string sprite, int pageID)
        {
            return GetProducts(pageID).FirstOrDefault(product => GetItem(product.mTemplateID).Sprite == sprite);
        }

        /// <summary>
        /// Returns null when no template has this ID.
        /// </summary>
        public ItemTemplate GetItem(int ID)
        {
            return itemTemplates.FirstOrDefault(item => item.ID == ID);
        }

        /// <summary>
        /// Returns null when no template has this sprite; the match is exact and case-sensitive.
        /// </summary>
        public ItemTemplate GetItem(string sprite)
        {
            return itemTemplates.FirstOrDefault(item => item.Sprite == sprite);
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller's changes alter the catalogue itself.
        /// </summary>
        public List<CataloguePage> GetPages()
        {
            return Pages;
        }

        /// <summary>
        /// Pass -1 to get the root page; if index ids repeat, the first page in list order wins.
        /// </summary>
        public CataloguePage GetPage(int pageID)
        {
            return Pages.FirstOrDefault(page => page.IndexID == pageID);
        }

        public CataloguePage GetRootPage()
        {
            return Pages.FirstOrDefault(page => page.IndexID == -1);
        }

        /// <summary>
        /// Gen.Next(1, 7) yields 1 to 6 inclusive, so the lookup is for one of present_gen1 through
        /// present_gen6, and it returns null if that sprite is not loaded.
        /// </summary>
        public ItemTemplate GeneratePresent()
        {
            Random Gen = new Random();
            int Present = Gen.Next(1, 7);
            return GetItem("present_gen" + Present);
        }

        /// <summary>
        /// Adjusts the bought item after the caller has inserted it; itemID is the ID that the
        /// caller's insert returned, so another player's purchase in between changes nothing.
        /// </summary>
        public void HandlePurchase(int templateID, int receiverID, int roomID, double decorID, int presentBoxID, int itemID)
        {
            ItemTemplate Template = GetItem(templateID);
            // Only the teleporter branch clears this flag. That branch boxes both of its halves
            // itself, so the shared gift insert at the end must skip it.
            bool MadeTeleporter = true;
            // Throws on an unknown templateID, because GetItem returns null and Template.Type is
            // read. A template with no type needs no change, but a gift of it still goes in its box.
            switch (Template.Type)
            {
                // Writes decorID as text into the item's var column; a decorID of 105 is stored as
                // "105".
                case "decoration":
                    int DecorID = itemID;
                    using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                    {
                        dbClient.AddParamWithValue("decor", decorID.ToString());
                        dbClient.AddParamWithValue("decorid", DecorID);
                        dbClient.ExecuteQuery("UPDATE furniture SET var = @decor WHERE id = @decorid LIMIT 1");
                    }
                    break;
                // Creates the moodlight row under the item's own id with three identical presets,
                // then sets the item's var to a matching state string.
                case "dimmer":
                    int infoByTemplate = itemID;
                    using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                    {
                        dbClient.AddParamWithValue("moodlightid", infoByTemplate);
                        dbClient.ExecuteQuery("INSERT INTO furniture_moodlight(id,roomid,preset_cur,preset_1,preset_2,preset_3) VALUES (@moodlightid,'0','1','1,#000000,155','1,#000000,155','1,#000000,155')");
                        dbClient.AddParamWithValue("dimmerid", infoByTemplate);
                        dbClient.ExecuteQuery("UPDATE furniture SET var = '1,1,1,#000000,155' WHERE id = @dimmerid LIMIT 1");
                    }
                    break;
                // Inserts a partner row whose teleportid points at the bought item, then points
                // the bought item back at the partner, so each half's teleportid names the other.
                case "teleporter":
                    int introductionID = itemID;
                    using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                    {
                        dbClient.AddParamWithValue("tid", templateID);
                        dbClient.AddParamWithValue("receiver", receiverID);
                        dbClient.AddParamWithValue("room", roomID);
                        dbClient.AddParamWithValue("partner", introductionID);
                        dbClient.ExecuteQuery("INSERT INTO furniture(tid,ownerid,roomid,teleportid) VALUES (@tid,@receiver,@room,@partner)");
                        // LAST_INSERT_ID is scoped to the connection, so it is read on this
                        // dbClient straight after the partner insert.
                        int SecInfoByTemplate = dbClient.ReadInt32("SELECT LAST_INSERT_ID()");
                        dbClient.AddParamWithValue("secondid", SecInfoByTemplate);
                        dbClient.AddParamWithValue("firstid", introductionID);
                        dbClient.ExecuteQuery("UPDATE furniture SET teleportid = @secondid WHERE id = @firstid LIMIT 1");
                        // Both halves go into the same box as two furniture_presents rows sharing
                        // presentBoxID.
                        if (presentBoxID > 0)
                        {
                            dbClient.AddParamWithValue("box1", presentBoxID);
                            dbClient.AddParamWithValue("item1", introductionID);
                            dbClient.ExecuteQuery("INSERT INTO furniture_presents(id,itemid) VALUES (@box1,@item1)");
                            dbClient.AddParamWithValue("box2", presentBoxID);
                            dbClient.AddParamWithValue("item2", SecInfoByTemplate);
                            dbClient.ExecuteQuery("INSERT INTO furniture_presents(id,itemid) VALUES (@box2,@item2)");
                        }
                        MadeTeleporter = false;
                        // The break sits inside the using block; leaving the block this way still
                        // disposes the connection.
                        break;
                    }
                case "stickie":
                    int stickieID = itemID;
                    using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                    {
                        dbClient.AddParamWithValue("stickieid", stickieID);
                        dbClient.ExecuteQuery("UPDATE furniture SET var = '20' WHERE id = @stickieid LIMIT 1");
                    }
                    break;
                case "soundset":
                    int cmdPluginID = itemID;
                    // Takes everything from index 10 of the sprite onward as the set number; a
                    // sprite whose text from index 10 is "12" gives set 12. Throws if the sprite
                    // has ten or fewer characters or the rest is not an integer.
                    int setID = int.Parse(Template.Sprite.Substring(10, (Template.Sprite.Length - 10)));
                    using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                    {
                        dbClient.AddParamWithValue("soundset", setID);
                        dbClient.AddParamWithValue("soundsetitem", cmdPluginID);
                        dbClient.ExecuteQuery("UPDATE furniture SET soundmachine_soundset = @soundset WHERE id = @soundsetitem LIMIT 1");
                    }
                    break;
            }
            // Runs for every type but teleporter, including types that match no case, and files
            // the single item under the box.
            if (presentBoxID > 0 && MadeTeleporter)
            {
                using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                {
                    dbClient.AddParamWithValue("box", presentBoxID);
                    dbClient.AddParamWithValue("item", itemID);
                    dbClient.ExecuteQuery("INSERT INTO furniture_presents(id,itemid) VALUES (@box,@item)");
                }
            }
        }

        /// <summary>
        /// Returns a rebuilt position, or an empty string for malformed or out-of-range input; any
        /// exception, such as a missing part or a non-number, is caught and also gives an empty
        /// string. Example: ":w=3,5 l=10,20 r" gives W1 3, W2 5, LW 10, LH 20 and comes back
        /// unchanged.
        /// </summary>
        public string wallPositionOK(string wallPosition)
        {
            try
            {
                string[] Split = wallPosition.Split(' ');
                // The side must be exactly "l" or "r"; parts after the third space-separated one
                // are ignored.
                if (Split[2] != "l" && Split[2] != "r")
                {
                    return "";
                }
                // Skips the first three characters without checking them, then expects at least
                // two comma-separated integers; extra values are ignored.
                string[] PossibleWalls = Split[0].Substring(3).Split(',');
                int W1 = int.Parse(PossibleWalls[0]);
                int W2 = int.Parse(PossibleWalls[1]);
                // Each wall coordinate must lie between 0 and 200 inclusive.
                if (W1 < 0 || W2 < 0 || W1 > 200 || W2 > 200)
                {
                    return "";
                }
                // Skips two prefix characters the same way before reading the local width and
                // height.
                string[] PossibleW = Split[1].Substring(2).Split(',');
                int LW = int.Parse(PossibleW[0]);
                int LH = int.Parse(PossibleW[1]);
                if (LW < 0 || LH < 0 || LW > 200 || LH > 200)
                {
                    return "";
                }
                // Rebuilt from the parsed integers, so input such as "007" or "+7" comes back as
                // "7" and the prefixes are written out fresh.
                return ":w=" + W1 + "," + W2 + " l=" + LW + "," + LH + " " + Split[2];
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Queries the database on every read and caches nothing; the value is the highest
        /// furniture id at the moment of the query.
        /// </summary>
        public int LastItemID
        {
            get
            {
                using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                {
                    return dbClient.ReadInt32("SELECT MAX(id) FROM furniture");
                }
            }
        }

        /// <summary>
        /// Sets a fixed value and reads no per-template revision data.
        /// </summary>
        public void GenerateFurnitureRevisions()
        {
            FurnitureRevisions = "H";
        }

        /// <summary>
        /// Returns the new item's ID, read on the connection that inserted it.
        /// </summary>
        public int MakeItem(ItemTemplate pTemplate, uint pReceiverID, string pVar)
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("tid", pTemplate.ID);
                dbClient.AddParamWithValue("receiver", pReceiverID);
                dbClient.AddParamWithValue("var", pVar);
                // The receiver becomes the owner, and the new row's roomid is left out of the
                // insert.
                dbClient.ExecuteQuery("INSERT INTO furniture(tid,ownerid,var) VALUES (@tid,@receiver,@var)");
                return dbClient.ReadInt32("SELECT LAST_INSERT_ID()");
            }
        }

        /// <summary>
        /// Inserts a randomly chosen gift box owned by the receiver, with var set to '!' followed
        /// by the description ("Enjoy" is stored as "!Enjoy"). It returns the box id, read on the
        /// inserting connection, and throws when GeneratePresent returns null.
        /// </summary>
        public int MakePresent(uint pReceiverID, string pDescription)
        {
            ItemTemplate pTemplate = GeneratePresent();
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("tid", pTemplate.ID);
                dbClient.AddParamWithValue("receiver", pReceiverID);
                dbClient.AddParamWithValue("var", '!' + pDescription);
                dbClient.ExecuteQuery("INSERT INTO furniture(tid,ownerid,var) VALUES (@tid,@receiver,@var)");
                return dbClient.ReadInt32("SELECT LAST_INSERT_ID()");
            }
        }

        /// <summary>
        /// Returns the pages whose _parentID equals _pageID, in Pages order. The root page keeps
        /// the default _parentID of 0, so it is listed as a child of index id 0.
        /// </summary>
        internal List<CataloguePage> GetNodes(int _pageID)
        {
            List<CataloguePage> children = new List<CataloguePage>();
            foreach (CataloguePage pNode in Pages)
            {
                if (pNode._parentID == _pageID)
                {
                    children.Add(pNode);
                }
            }
            return children;
        }
    }
}
