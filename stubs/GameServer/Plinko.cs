// The stand-in server's Plinko: each pull charges the bet and is settled at once. It loses, lands
// in a gate and pays bet × that gate's multiplier, or hits a bonus: one of the wheel's eight
// events, a cash prize ("b" and bet × the number / 10) or free balls ("f" and their number, each
// landing in a gate or lost). Free balls are drawn and paid with the pull that gave them.
using System.Linq;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace GameServer
{
    public class Plinko
    {
        private static readonly string[] Events = { "b500", "b15", "f5", "b20", "f15", "b10", "f10", "b25" };

        /// <summary>
        /// The first multiplier, then one for each paying gate, in hundredths.
        /// </summary>
        public int[] Kfs { get; } = { 0, 30, 50, 100, 150, 300, 1000, 2500 };

        public double LoseChance { get; set; } = 0.4;
        public double BonusChance { get; set; } = 0.1;

        public PPlinkoGameResponse Play(Server server, uint place, PPlinkoGameRequest request)
        {
            var response = new PPlinkoGameResponse { Trx = request.Trx, Status = PPlinkoGameStatus.PPlinkoStatusOk };
            if (request.Info) response.Info = new PPlinkoInfo { Kfs = { Kfs }, Bets = { server.Bets }, Flags = { server.Flags() } };
            if (request.Pull == null) return response;
            var bet = request.Pull.Bet.Bet;
            if (!server.Charge(place, -(long)bet))
            {
                response.Status = PPlinkoGameStatus.PPlinkoStatusInsufficientBalance;
                return response;
            }

            var won = 0UL;
            var draw = server.Random.NextDouble();
            response.State = new PPlinkoState { State = PPlinkoStateStatus.Lose };
            if (draw < BonusChance)
            {
                var ev = Events[server.Random.Next(Events.Length)];
                var count = int.Parse(ev.Substring(1));
                response.State.State = PPlinkoStateStatus.Bonus;
                response.Wheel = new PPlinkoWheel { Event = ev };
                if (ev[0] == 'b') response.Wheel.Sub.Add(new PPlinkoWheelSub { Win = bet * (ulong)count / 10 });
                else response.Wheel.Sub.Add(Enumerable.Range(0, count).Select(_ => FreeBall(server, bet)));
                won = response.Wheel.Sub.Aggregate(0UL, (sum, sub) => sum + sub.Win);
            }
            else if (draw < BonusChance + (1 - BonusChance) * (1 - LoseChance))
            {
                var kf = (ulong)Kfs[1 + server.Random.Next(Kfs.Length - 1)];
                response.State = new PPlinkoState { State = PPlinkoStateStatus.Win, Kf = kf };
                won = bet * kf / 100;
            }

            server.Charge(place, (long)won);
            response.Pull = new PPlinkoPull { Bet = new PPlinkoBet { Bet = bet, Win = won, PlaceId = place } };
            return response;
        }

        private PPlinkoWheelSub FreeBall(Server server, ulong bet)
        {
            if (server.Random.NextDouble() < LoseChance) return new PPlinkoWheelSub { Event = "" };
            var gate = server.Random.Next(Kfs.Length - 1);
            var kf = (ulong)Kfs[1 + gate];
            return new PPlinkoWheelSub { Event = "", Goal = gate, Multi = kf, Win = bet * kf / 100 };
        }
    }
}
