// The games of the stand-in server: each request section of a game gets that game's answer,
// with the request's trx echoed in it.
using System.Collections.Generic;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace GameServer
{
    public class Games
    {
        public readonly StepGame Balloon = new StepGame(120, 150, 200, 300, 450, 700, 1100, 2000);
        public readonly SplitPilot SplitPilot = new SplitPilot();
        public readonly Plinko Plinko = new Plinko();
        public readonly StepGame Tower = new StepGame(110, 130, 160, 200, 250, 320, 420, 550, 750, 1000);
        public readonly StepGame Frog = new StepGame(115, 135, 160, 190, 230, 280, 340, 420, 520, 650);

        /// <summary>
        /// The chance that a hop that survives also earns the moped bonus, half the bet, paid at
        /// once.
        /// </summary>
        public double FrogBonusChance { get; set; } = 0.15;

        private readonly Dictionary<uint, ulong> _frogPrizes = new Dictionary<uint, ulong>();

        public void Play(Server server, PClientRequest request, PClientResponse response)
        {
            if (request.Balloon != null) response.Balloon = PlayBalloon(server, request.PlaceId, request.Balloon);
            if (request.Frog != null) response.Frog = PlayFrog(server, request.PlaceId, request.Frog);
            if (request.Plinko != null) response.Plinko = Plinko.Play(server, request.PlaceId, request.Plinko);
            if (request.Tower != null) response.Tower = PlayTower(server, request.PlaceId, request.Tower);
            if (request.SplitPilot != null) response.SplitPilot = SplitPilot.Play(server, request.PlaceId, request.SplitPilot);
        }

        private PBalloonGameResponse PlayBalloon(Server server, uint place, PBalloonGameRequest request)
        {
            var response = new PBalloonGameResponse { Trx = request.Trx, Status = PBalloonGameStatus.PBalloonStatusOk };
            StepGame.Round round;
            if (request.Info)
            {
                response.Info = new PBalloonInfo { Kfs = { Balloon.Kfs }, Bets = { server.Bets }, Flags = { server.Flags() } };
                if ((round = Balloon.Open(place)) != null) response.State = BalloonState(round);
            }

            if (request.Pull != null)
            {
                if ((round = Balloon.Pull(server, place, request.Pull.Bet.Bet)) == null) response.Status = PBalloonGameStatus.PBalloonStatusInsufficientBalance;
                else response.State = BalloonState(round);
            }

            if (request.Take != null)
            {
                if ((round = Balloon.Take(server, place, request.Take.Bet.Id)) == null) response.Status = PBalloonGameStatus.PBalloonStatusWrongBetState;
                else response.Take = new PBalloonTake { Bet = BalloonBet(round, place) };
            }

            return response;
        }

        private PTowerGameResponse PlayTower(Server server, uint place, PTowerGameRequest request)
        {
            var response = new PTowerGameResponse { Trx = request.Trx, Status = PTowerGameStatus.PTowerStatusOk };
            StepGame.Round round;
            if (request.Info)
            {
                response.Info = new PTowerInfo { Kfs = { Tower.Kfs }, Bets = { server.Bets }, Flags = { server.Flags() } };
                if ((round = Tower.Open(place)) != null) response.State = TowerState(round);
            }

            if (request.Pull != null)
            {
                if ((round = Tower.Pull(server, place, request.Pull.Bet.Bet)) == null) response.Status = PTowerGameStatus.PTowerStatusInsufficientBalance;
                else response.State = TowerState(round);
            }

            if (request.Take != null)
            {
                if ((round = Tower.Take(server, place, request.Take.Bet.Id)) == null) response.Status = PTowerGameStatus.PTowerStatusError;
                else response.Take = new PTowerTake { Bet = TowerBet(round, place) };
            }

            return response;
        }

        private PFrogGameResponse PlayFrog(Server server, uint place, PFrogGameRequest request)
        {
            var response = new PFrogGameResponse { Trx = request.Trx, Status = PFrogGameStatus.PFrogStatusOk };
            StepGame.Round round;
            if (request.Info)
            {
                response.Info = new PFrogInfo { Kfs = { Frog.Kfs }, Bets = { server.Bets }, Flags = { server.Flags() } };
                if ((round = Frog.Open(place)) != null) response.State = FrogState(round, place);
            }

            if (request.Pull != null)
            {
                if (Frog.Open(place) == null) _frogPrizes.Remove(place);
                if ((round = Frog.Pull(server, place, request.Pull.Bet.Bet)) == null) response.Status = PFrogGameStatus.PFrogStatusInsufficientBalance;
                else
                {
                    if (round.State == StepGame.Outcome.InPlay && server.Random.NextDouble() < FrogBonusChance)
                    {
                        _frogPrizes[place] = _frogPrizes.GetValueOrDefault(place) + round.Bet / 2;
                        server.Charge(place, (long)round.Bet / 2);
                    }

                    response.State = FrogState(round, place);
                }
            }

            if (request.Take != null)
            {
                if ((round = Frog.Take(server, place, request.Take.Bet.Id)) == null) response.Status = PFrogGameStatus.PFrogStatusError;
                else response.Take = new PFrogTake { Bet = FrogBet(round, place) };
            }

            return response;
        }

        private PFrogState FrogState(StepGame.Round round, uint place) => new PFrogState
        {
            Id = round.StateId, StepCount = (uint)round.Step, Bet = FrogBet(round, 0), PrizeSum = _frogPrizes.GetValueOrDefault(place),
            State = round.State switch
            {
                StepGame.Outcome.Lose => PFrogStateStatus.Lose,
                StepGame.Outcome.Win => PFrogStateStatus.Win,
                _ => PFrogStateStatus.InPlay,
            },
        };

        private static PFrogBet FrogBet(StepGame.Round round, uint place) =>
            new PFrogBet { Id = round.Id, StateId = round.StateId, Bet = round.Bet, Win = round.Win, PlaceId = place };

        private static PTowerState TowerState(StepGame.Round round) => new PTowerState
        {
            Id = round.StateId, StepCount = (uint)round.Step, Bet = TowerBet(round, 0),
            State = round.State switch
            {
                StepGame.Outcome.Lose => PTowerStateStatus.Lose,
                StepGame.Outcome.Win => PTowerStateStatus.Win,
                _ => PTowerStateStatus.InPlay,
            },
        };

        private static PTowerBet TowerBet(StepGame.Round round, uint place) =>
            new PTowerBet { Id = round.Id, StateId = round.StateId, Bet = round.Bet, Win = round.Win, PlaceId = place };

        private static PBalloonState BalloonState(StepGame.Round round) => new PBalloonState
        {
            Id = round.StateId, StepCount = (uint)round.Step, Bet = BalloonBet(round, 0),
            State = round.State switch
            {
                StepGame.Outcome.Lose => PBalloonStateStatus.Lose,
                StepGame.Outcome.Win => PBalloonStateStatus.Win,
                _ => PBalloonStateStatus.InPlay,
            },
        };

        private static PBalloonBet BalloonBet(StepGame.Round round, uint place) =>
            new PBalloonBet { Id = round.Id, StateId = round.StateId, Bet = round.Bet, Win = round.Win, PlaceId = place };
    }
}
