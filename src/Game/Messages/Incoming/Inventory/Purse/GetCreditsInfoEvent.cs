/*
 * Replies with message 6 holding the user's credits as text with ".0" appended, so 150 becomes
 * "150.0". It needs a logged-in user.
 */
namespace Game.Messages.Incoming.Inventory.Purse
{
    class GetCreditsInfoEvent : Chop.Game.Messages.IMessageHandler
    {
        public void Handle(Chop.GameClient client, Chop.RequestParser parser)
        {
            
            client.Response.Init(6);
            client.Response.AppendString(client.mHabbo.mCredits + ".0");
            client.SendResponse();
        }
    }
}
