// The games of the stand-in server: each request section of a game gets that game's answer,
// with the request's trx echoed in it.
using ZalmeNo.Internal.Proto.QuadaNia;

namespace GameServer
{
    public class Games
    {
        public readonly StepGame Balloon = new StepGame(120, 150, 200, 300, 450, 700, 1100, 2000);
        public readonly SplitPilot SplitPilot = new SplitPilot();

        public void Play(Server server, PClientRequest request, PClientResponse response)
        {
            if (request.Balloon != null) response.Balloon = PlayBalloon(server, request.PlaceId, request.Balloon);
            if (request.SplitPilot != null) response.SplitPilot = SplitPilot.Play(server, request.PlaceId, request.SplitPilot);
        }

        private PBalloonGameResponse PlayBalloon(Server server, uint place, PBalloonGameRequest request)
        {
            var response = new PBalloonGameResponse { Trx = request.Trx, Status = PBalloonGameStatus.PBalloonStatusOk };
            StepGame.Round round;
            if (request.Info)
            {
                response.Info = new PBalloonInfo { Kfs = { Balloon.Kfs }, Bets = { server.Bets }, Flags = { server.Flags() } };
                if ((round = Balloon.Open(place)) != null && round.Step >= 0) response.State = BalloonState(round);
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
