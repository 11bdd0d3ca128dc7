/*
 * Answers the crypto-init request with message 257, built on the client's Response and sent in one
 * go. After Init comes a count, then that many key/value pairs of integers, apart from key 5,
 * which is a date format string, and key 8, which is a path string. The pairs are (0,0), (1,1),
 * (2,0), (3,0), (4,1), (5,"dd-MM-yyyy"), (7,1), (8,"/client") and (9,1). Key 6 is absent. The
 * request body is never read.
 */
using Chop.Game.Encryption;
using Chop.Game.Messages;

namespace Game.Messages.Incoming.Handshake
{
    class InitCryptoMessageHandler : Chop.Game.Messages.IMessageHandler
    {
        private static readonly BigInteger n = new BigInteger("86851DD364D5C5CECE3C883171CC6DDC5760779B992482BD1E20DD296888DF91B33B936A7B93F06D29E8870F703A216257DEC7C81DE0058FEA4CC5116F75E6EFC4E9113513E45357DC3FD43D4EFAB5963EF178B78BD61E81A14C603B24C8BCCE0A12230B320045498EDC29282FF0603BC7B7DAE8FC1B05B52B2F301A9DC783B7", 16);
        private static readonly BigInteger e = new BigInteger(3);
        private static readonly BigInteger d = new BigInteger("RSA_PRIVATE_EXPONENT_HEX_PLACEHOLDER", 16);

        public void Handle(Chop.GameClient client, Chop.RequestParser parser)
        {
            
            client.Response.Init(257);
            // This count of nine must match the key/value pairs appended below, so change it
            // whenever a pair is added or removed.
            client.Response.AppendInt32(9);
            client.Response.AppendInt32(0);
            client.Response.AppendInt32(0);
            client.Response.AppendInt32(1);
            client.Response.AppendInt32(1);
            client.Response.AppendInt32(2);
            client.Response.AppendInt32(0);
            client.Response.AppendInt32(3);
            client.Response.AppendInt32(0);
            client.Response.AppendInt32(4);
            client.Response.AppendInt32(1);
            client.Response.AppendInt32(5);
            // Key 5 carries a date format string where the other keys carry integers, and the list
            // jumps from key 5 to key 7.
            client.Response.AppendString("dd-MM-yyyy");
            client.Response.AppendInt32(7);
            client.Response.AppendInt32(1);
            client.Response.AppendInt32(8);
            client.Response.AppendString("/client");
            client.Response.AppendInt32(9);
            client.Response.AppendInt32(1);
            client.SendResponse();
        }
    }
}
