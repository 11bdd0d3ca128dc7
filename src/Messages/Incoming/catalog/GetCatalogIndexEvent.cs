namespace Chop.Game.Messages.Incoming.catalog
{
    class GetCatalogIndexEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            // The root page writes itself and, nested, every page below it.
            ResponseBuilder response = new ResponseBuilder(126);
            Core.CatalogueManager.GetRootPage().GenerateCatalogIndex(response);
            client.SendMessage(response);
        }
    }
}
