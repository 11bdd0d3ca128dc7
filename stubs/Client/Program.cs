// Stand-in for the game client: a console program that sends messages typed one a line and
// prints each reply.
using System;
using System.Threading;

namespace Chop.Client
{
    public static class Program
    {
        /// <summary>
        /// Client.exe host port. Each line is a message id, then its values: i:5 an int, b:1 a
        /// boolean, s:text a string (%20 for a space). "2002" alone starts the key exchange; the
        /// next line is read once its reply 1 has keyed RC4.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: Client.exe host port");
                return 1;
            }

            using (GameConnection connection = new GameConnection(args[0], int.Parse(args[1])))
            {
                ManualResetEvent keyed = new ManualResetEvent(false);
                new Thread(() =>
                {
                    while (!connection.Closed)
                    {
                        Reply reply = connection.Receive(1000);
                        if (reply == null)
                            continue;
                        Console.WriteLine(reply);
                        if (reply.Id == 1)
                            keyed.Set();
                    }
                    Console.WriteLine("connection closed");
                    keyed.Set();
                }) { IsBackground = true }.Start();

                string line;
                while ((line = Console.ReadLine()) != null && !connection.Closed)
                {
                    string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 0)
                        continue;
                    if (parts.Length == 1 && parts[0] == "2002")
                    {
                        connection.StartKeyExchange();
                        keyed.WaitOne();
                        continue;
                    }

                    object[] values = new object[parts.Length - 1];
                    for (int i = 1; i < parts.Length; i++)
                    {
                        string text = parts[i].Substring(2);
                        if (parts[i].StartsWith("i:"))
                            values[i - 1] = int.Parse(text);
                        else if (parts[i].StartsWith("b:"))
                            values[i - 1] = text == "1" || text == "true";
                        else
                            values[i - 1] = Uri.UnescapeDataString(text);
                    }
                    connection.Send(int.Parse(parts[0]), values);
                }
                // Replies to the last lines are printed before the program ends.
                Thread.Sleep(1000);
            }
            return 0;
        }
    }
}
