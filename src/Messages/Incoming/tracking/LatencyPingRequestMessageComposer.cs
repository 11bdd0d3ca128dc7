/*
 * Answers a latency ping by echoing the request ID it read in a LatencyPingResponse, after
 * printing that ID to the console.
 */
using System;

namespace Chop.Game.Messages.Incoming.tracking
{
    class LatencyPingRequestMessageComposer: IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            int mRequestID = parser.ReadInt32();
            Console.WriteLine(mRequestID);

            ResponseBuilder response = new ResponseBuilder(Responses.LatencyPingResponse);
            response.AppendInt32(mRequestID);
            client.SendMessage(response);
        }
    }
}
