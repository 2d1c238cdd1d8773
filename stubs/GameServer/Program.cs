// The stand-in game server's console: it listens on 127.0.0.1 (port 8400 unless given) and takes
// commands on standard input.
using System;
using System.Linq;

namespace GameServer
{
    public static class Program
    {
        private const string Help = "commands: cashin PLACE AMOUNT, cashout PLACE AMOUNT (in hundredths), " +
                                    "jackpot PLACE AMOUNT, finalbonus PLACE AMOUNT, flag KEY VALUE (e.g. flag TowerOff true), balances, quit";

        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8400;
            var balance = args.Length > 1 ? ulong.Parse(args[1]) : 0UL;
            var server = new Server(port, balance);
            server.Start();
            Console.WriteLine($"game server on 127.0.0.1:{server.Port}, each place starts with {balance}");
            Console.WriteLine(Help);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                try
                {
                    switch (words[0])
                    {
                        case "cashin":
                        case "cashout":
                            var amount = long.Parse(words[2]) * (words[0] == "cashin" ? 1 : -1);
                            Console.WriteLine(server.CashMove(uint.Parse(words[1]), amount) ? "pushed" : "refused");
                            break;
                        case "jackpot":
                        case "finalbonus":
                            server.Award(words[0] == "jackpot", uint.Parse(words[1]), long.Parse(words[2]));
                            Console.WriteLine("pushed");
                            break;
                        case "flag":
                            server.SetFlag(words[1], words[2]);
                            Console.WriteLine($"flag {words[1]}={words[2]} from the next lobby request");
                            break;
                        case "balances":
                            lock (server.Lock) Console.WriteLine(string.Join(" ", server.Balances().Select(b => $"{b.Place}:{b.Value}")));
                            break;
                        case "quit":
                            server.Stop();
                            return;
                        default:
                            Console.WriteLine(Help);
                            break;
                    }
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
                {
                    Console.WriteLine(Help);
                }
            }

            // Without a console, as in the background, it serves until stopped.
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
