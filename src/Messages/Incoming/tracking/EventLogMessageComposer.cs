/*
 * Reads four strings and then an integer from a client event report, in that fixed order, and
 * prints them to the console; nothing is sent back.
 */
using System;

namespace Chop.Game.Messages.Incoming.tracking
{
    class EventLogMessageComposer: IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            string message = parser.ReadString();
            string category = parser.ReadString();
            string unknown1 = parser.ReadString();
            string loadTime = parser.ReadString();
            int time = parser.ReadInt32();

            Console.WriteLine("EVENT LOG: {0}, {1}, {2}, {3}, {4}",
                new object[] { message, category, unknown1, loadTime, time });
        }
    }
}
