/*
 * Seeds a small catalogue and drives the server's shop through logged-in clients. Index and page
 * replies are read field by field in wire order. Purchases, deals, gifts and vouchers are checked
 * through their replies and by counting rows in the tables. Every test logs in under its own name,
 * so the credits and furniture counts it asserts belong to it alone.
 */
using System;
using Xunit;

namespace Chop.Tests
{
    [Collection("server")]
    public class CatalogueTests
    {
        public CatalogueTests(ServerFixture server)
        {
            // xUnit builds a new instance for every test, so the seed is written only while
            // catalogue_pages is empty; writing it again would insert the same fixed ids a second
            // time. CatalogueManager.Init is reached only on that seeding run, after all the rows
            // exist.
            if (Convert.ToInt32(ServerFixture.Scalar("SELECT COUNT(*) FROM catalogue_pages")) > 0)
                return;
            // Template 1002 is the only one typed teleporter, and 1011 to 1016 are the templates
            // the gift test expects the present box to come from.
            ServerFixture.Execute("INSERT INTO furniture_templates(id,sprite,type) VALUES(1001,'chair_basic',''),(1002,'door_tele','teleporter'),"
                + "(1011,'present_gen1',''),(1012,'present_gen2',''),(1013,'present_gen3',''),(1014,'present_gen4',''),(1015,'present_gen5',''),(1016,'present_gen6','')");
            // Two top pages (parentid -1) with orderid 2 and 1, so Second is inserted first but
            // must be listed after First; 1103 hangs under 1102, and only 1102 has images and
            // labels.
            ServerFixture.Execute("INSERT INTO catalogue_pages(indexid,parentid,orderid,displayname,img_header,img_side,label_description,label_moredetails,label_misc) VALUES"
                + "(1101,-1,2,'Second','','','','',''),(1102,-1,1,'First','head.gif','side.gif','About','More','Misc'),(1103,1102,1,'Child','','','','','')");
            ServerFixture.Execute("INSERT INTO catalogue_products(id,name,pageid,templateid,cost) VALUES(1201,'Chair',1102,1001,3),(1202,'Teleporter',1102,1002,5)");
            // 1203 is flagged as a deal, and the catalogue_deals row under the same id makes it
            // give template 1001 three times, for a cost of 4.
            ServerFixture.Execute("INSERT INTO catalogue_products(id,name,pageid,templateid,cost,deal) VALUES(1203,'Chair pack',1101,1001,4,1)");
            ServerFixture.Execute("INSERT INTO catalogue_deals(id,tid,amount) VALUES(1203,1001,3)");
            Core.CatalogueManager.Init();
        }

        [Fact]
        public void IndexNestsPagesInOrder()
        {
            using (var client = ServerFixture.Login("shop1"))
            {
                client.Send(101);
                var index = client.WaitFor(126);
                Assert.True(index.ReadBoolean());
                index.ReadInt32();
                index.ReadInt32();
                // -1 matches the parentid of the top pages, and the 2 read next matches how many
                // of them there are.
                Assert.Equal(-1, index.ReadInt32());
                index.ReadString();
                Assert.Equal(2, index.ReadInt32());
                // Entries come depth first and by orderid: First (orderid 1) with its one child
                // right after it, then Second (orderid 2), even though Second was inserted first.
                Assert.Equal(Tuple.Create(1102, "First", 1), Page(index));
                Assert.Equal(Tuple.Create(1103, "Child", 0), Page(index));
                Assert.Equal(Tuple.Create(1101, "Second", 0), Page(index));
            }
        }

        /// <summary>
        /// One index entry: id, name and number of children.
        /// </summary>
        private static Tuple<int, string, int> Page(Chop.Client.Reply index)
        {
            // The boolean and two ints before the id are read only to move the pointer past them.
            index.ReadBoolean();
            index.ReadInt32();
            index.ReadInt32();
            return Tuple.Create(index.ReadInt32(), index.ReadString(), index.ReadInt32());
        }

        [Fact]
        public void PageHasLayoutImagesTextsAndProducts()
        {
            using (var client = ServerFixture.Login("shop2"))
            {
                client.Send(102, 1102);
                var page = client.WaitFor(127);
                // Field order is layout, image count and images, label count and labels, three
                // skipped ints, then page id, name and product count; only the first of the two
                // products is checked.
                Assert.Equal("default_3x3", page.ReadString());
                Assert.Equal(2, page.ReadInt32());
                Assert.Equal("head.gif", page.ReadString());
                Assert.Equal("side.gif", page.ReadString());
                Assert.Equal(3, page.ReadInt32());
                Assert.Equal("About", page.ReadString());
                Assert.Equal("More", page.ReadString());
                Assert.Equal("Misc", page.ReadString());
                for (int i = 0; i < 3; i++)
                    page.ReadInt32();
                Assert.Equal(1102, page.ReadInt32());
                Assert.Equal("First", page.ReadString());
                Assert.Equal(2, page.ReadInt32());
                Assert.Equal(1201, page.ReadInt32());
                Assert.Equal("Chair", page.ReadString());
                Assert.Equal(3, page.ReadInt32());

                // 999 has no page, so no 127 comes within a second.
                client.Send(102, 999);
                Assert.Null(client.WaitFor(127, 1000));
            }
        }

        private static long Items(string owner, int template)
        {
            // The (long) unboxing needs COUNT(*) to come back as a 64-bit value; Credits converts
            // instead, so any number type works there.
            return (long)ServerFixture.Scalar("SELECT COUNT(*) FROM furniture WHERE ownerid = @p0 AND tid = @p1", ServerFixture.HabboID(owner), template);
        }

        private static int Credits(string name)
        {
            return Convert.ToInt32(ServerFixture.Scalar("SELECT credits FROM habbos WHERE name = @p0", name));
        }

        [Fact]
        public void BuyingPaysAndMakesTheItem()
        {
            using (var client = ServerFixture.Login("shop3", credits: 10))
            {
                // Page 1102, product 1201 costing 3, and an empty string; 10 - 3 gives the 7 that
                // reply 6 shows as 7.0 and the habbos row holds.
                client.Send(100, 1102, 1201, "");
                Assert.Equal(1201, client.WaitFor(67).ReadInt32());
                Assert.Equal("7.0", client.WaitFor(6).ReadString());
                Assert.Equal(7, Credits("shop3"));
                Assert.Equal(1L, Items("shop3", 1001));
            }
        }

        [Fact]
        public void DealMakesItsTemplateItsAmountOfTimes()
        {
            using (var client = ServerFixture.Login("shop8", credits: 4))
            {
                // Cost 4 against exactly 4 credits is allowed and leaves 0.0; the deal row yields
                // three items of template 1001.
                client.Send(100, 1101, 1203, "");
                Assert.Equal("0.0", client.WaitFor(6).ReadString());
                Assert.Equal(3L, Items("shop8", 1001));
            }
        }

        [Fact]
        public void TooFewCreditsBuyNothing()
        {
            using (var client = ServerFixture.Login("shop4", credits: 2))
            {
                client.Send(100, 1102, 1201, "");
                // Receive, not WaitFor: 68 must be the very next reply, and credits and items stay
                // as they were.
                Assert.Equal(68, client.Receive().Id);
                Assert.Equal(2, Credits("shop4"));
                Assert.Equal(0L, Items("shop4", 1001));
            }
        }

        [Fact]
        public void TeleporterComesAsALinkedPair()
        {
            using (var client = ServerFixture.Login("shop5", credits: 10))
            {
                client.Send(100, 1102, 1202, "");
                Assert.NotNull(client.WaitFor(67));
                Assert.Equal(2L, Items("shop5", 1002));
                // The self-join matches each end of a linked pair once, so one pair counts as 2
                // rows.
                Assert.Equal(2L, ServerFixture.Scalar("SELECT COUNT(*) FROM furniture a JOIN furniture b ON a.teleportid = b.id AND b.teleportid = a.id WHERE a.ownerid = @p0", ServerFixture.HabboID("shop5")));
            }
        }

        [Fact]
        public void TeleportersStayLinkedWhileAnotherPlayerBuys()
        {
            using (var buyer = ServerFixture.Login("shop9", credits: 100))
            using (var other = ServerFixture.Login("shop10", credits: 100))
            {
                // The two players' messages are interleaved; 20 teleporters at 5 each spend
                // exactly shop9's 100 credits.
                for (int i = 0; i < 20; i++)
                {
                    buyer.Send(100, 1102, 1202, "");
                    other.Send(100, 1102, 1201, "");
                }
                for (int i = 0; i < 20; i++)
                {
                    Assert.NotNull(buyer.WaitFor(67));
                    Assert.NotNull(other.WaitFor(67));
                }
                // 20 pairs, each counted from both ends, give 40 only if every teleporter points
                // at one bought by shop9 that points back.
                Assert.Equal(40L, ServerFixture.Scalar("SELECT COUNT(*) FROM furniture a JOIN furniture b ON a.teleportid = b.id AND b.teleportid = a.id WHERE a.ownerid = @p0 AND b.ownerid = @p0", ServerFixture.HabboID("shop9")));
            }
        }

        [Fact]
        public void GiftGoesInAPresentForTheReceiver()
        {
            ServerFixture.Execute("INSERT INTO habbos(name) VALUES('giftee')");
            using (var client = ServerFixture.Login("shop6", credits: 10))
            {
                // 472 adds a receiver name and a message to the buy fields; an unknown name brings
                // no reply within a second and costs nothing.
                client.Send(472, 1102, 1201, "", "no-such-giftee", "hi");
                Assert.Null(client.Receive(1000));
                Assert.Equal(10, Credits("shop6"));

                client.Send(472, 1102, 1201, "", "giftee", "enjoy");
                Assert.NotNull(client.WaitFor(67));
                Assert.Equal("7.0", client.WaitFor(6).ReadString());
                Assert.Equal(1L, Items("giftee", 1001));
                // The present row ties a box owned by the receiver, with the message stored after
                // a '!' and a template from 1011 to 1016, to the chair it holds.
                Assert.Equal(1L, ServerFixture.Scalar("SELECT COUNT(*) FROM furniture_presents p JOIN furniture box ON box.id = p.id JOIN furniture item ON item.id = p.itemid "
                    + "WHERE box.ownerid = @p0 AND box.var = '!enjoy' AND box.tid BETWEEN 1011 AND 1016 AND item.tid = 1001", ServerFixture.HabboID("giftee")));
            }
        }

        [Fact]
        public void VoucherAddsItsRewardOnce()
        {
            // FREE10 can be used in game; WEBONLY has onlyweb set.
            ServerFixture.Execute("INSERT INTO vouchers(code,reward,onlyweb) VALUES('FREE10',10,0),('WEBONLY',5,1)");
            using (var client = ServerFixture.Login("shop7", credits: 1))
            {
                client.Send(129, "FREE10");
                Assert.NotNull(client.WaitFor(212));
                // 1 + 10 = 11; the voucher row is deleted afterwards, so a second use has nothing
                // to find.
                Assert.Equal("11.0", client.WaitFor(6).ReadString());
                Assert.Equal(11, Credits("shop7"));
                Assert.Equal(0L, ServerFixture.Scalar("SELECT COUNT(*) FROM vouchers WHERE code = 'FREE10'"));

                client.Send(129, "FREE10");
                // 213 answers both the used code and the web-only one, and credits stay at 11.
                Assert.Equal(213, client.Receive().Id);
                client.Send(129, "WEBONLY");
                Assert.Equal(213, client.Receive().Id);
                Assert.Equal(11, Credits("shop7"));
            }
        }
    }
}
