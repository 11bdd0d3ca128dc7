/*
 * Reads a request ID, a time and a latency from a ping report and prints them to the console, with
 * no reply.
 */
using System;

namespace Chop.Game.Messages.Incoming.tracking
{
    class LatencyPingReportMessageComposer : IMessageHandler
    {

        public void Handle(GameClient client, RequestParser parser)
        {
            int requestID = parser.ReadInt32();
            int time = parser.ReadInt32();
            int latency = parser.ReadInt32();
            Console.WriteLine("PING REPORT: {0}, {1}, {2}", requestID, time, latency);
        }
    }
}
