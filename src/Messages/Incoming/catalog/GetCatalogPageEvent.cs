/*
 * Answers a catalogue page request with message 127, written by the page whose id the body
 * carries.
 */
using Chop.Game.Catalogue;

namespace Chop.Game.Messages.Incoming.catalog
{
    class GetCatalogPageEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            // An unknown page gets no reply.
            CataloguePage page = Core.CatalogueManager.GetPage(parser.ReadInt32());
            if (page == null)
                return;

            // A fresh builder per request leaves client.Response untouched.
            ResponseBuilder response = new ResponseBuilder(127);
            page.GenerateCatalogPage(response);
            client.SendMessage(response);
        }
    }
}
