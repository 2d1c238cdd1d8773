// The rounds of the stand-in server's step games (Balloon, Frogger, Tower): the first pull of a
// round charges the bet; each pull then survives at random, with SurviveChance; surviving the
// last step wins bet × its multiplier; a take pays bet × the multiplier of the step reached.
using System.Collections.Generic;

namespace GameServer
{
    public class StepGame
    {
        private readonly Dictionary<uint, Round> _rounds = new Dictionary<uint, Round>();

        public StepGame(params ulong[] kfs) => Kfs = kfs;

        /// <summary>
        /// The multiplier of each step, in hundredths.
        /// </summary>
        public ulong[] Kfs { get; }

        public double SurviveChance { get; set; } = 0.75;

        public enum Outcome
        {
            InPlay,
            Lose,
            Win,
        }

        public class Round
        {
            public ulong Id;
            public ulong StateId;
            public ulong Bet;
            public ulong Win;
            public int Step = -1;
            public Outcome State;
        }

        public Round Open(uint place) => _rounds.GetValueOrDefault(place);

        /// <summary>
        /// The next step of the place's round, opening one with this bet if there is none; null
        /// when the balance does not cover the bet.
        /// </summary>
        public Round Pull(Server server, uint place, ulong bet)
        {
            if (!_rounds.TryGetValue(place, out var round))
            {
                if (!server.Charge(place, -(long)bet)) return null;
                _rounds[place] = round = new Round { Id = server.NextId(), StateId = server.NextId(), Bet = bet };
            }

            round.Step++;
            if (server.Random.NextDouble() >= SurviveChance)
            {
                round.State = Outcome.Lose;
                round.Win = 0;
                _rounds.Remove(place);
                return round;
            }

            round.Win = round.Bet * Kfs[round.Step] / 100;
            round.State = round.Step == Kfs.Length - 1 ? Outcome.Win : Outcome.InPlay;
            if (round.State == Outcome.Win) Settle(server, place, round);
            return round;
        }

        /// <summary>
        /// Cashes out the place's round with that id; null when there is no such round.
        /// </summary>
        public Round Take(Server server, uint place, ulong id)
        {
            if (!_rounds.TryGetValue(place, out var round) || round.Id != id) return null;
            Settle(server, place, round);
            return round;
        }

        private void Settle(Server server, uint place, Round round)
        {
            server.Charge(place, (long)round.Win);
            _rounds.Remove(place);
        }
    }
}
