/*
 * Client for the mini-games backend: it builds PClientRequest messages for the lobby, each game
 * (frog, tower, balloon, split pilot, plinko), reconnect pings and the pin call, sends them
 * through the shared GameClient singleton and observes results on the main thread. Each game
 * request method fills in the token, transaction, player count and a subscribe connection. It then
 * checks that the response carries its game section with an OK status, and throws otherwise.
 * Responses that pass are handed to all six game modules in list order, and each module picks out
 * its own section and updates shared model state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using org.ElvoMex.Tools.Internal;
using SolreTec.Common.Internal.Client;
using SolreTec.Common.SystemSrc;
using SolreTec.MiniAppsCommon.Client.Modules;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.MiniAppsCommon.Client
{
    public class MiniAppsGameClient : IGameClientHandler
    {
        private static MiniAppsGameClient _instance;

        /// <summary>
        /// Created on first access and reused afterwards; the public constructor still allows
        /// separate instances, each with its own module list.
        /// </summary>
        public static MiniAppsGameClient Instance => _instance ?? (_instance = new MiniAppsGameClient());

        private readonly List<AGameClientModule> _modules;

        public MiniAppsGameClient()
        {
            // Every response that reaches the modules is passed to each of these in this order;
            // each game module returns early when its own section is absent.
            _modules = new List<AGameClientModule>()
            {
                new MiniAppsGameClientModule(),
                new FrogGameClientModule(),
                new BalloonGameClientModule(),
                new SplitPilotGameClientModule(),
                new TowerGameClientModule(),
                new PlinkoGameClientModule(),
            };
        }

        public IObservable<PClientResponse> LobbyRequest()
        {
            // Carries the shared token and player count and names the PGamesMinigames module; the
            // subscribe connection added below uses the same module.
            var request = new PClientRequest {
                Lobby = new PLobby(),
                PlayersCount = GameClient.Instance.GetPlayerCount(),
                Token = GameClient.Instance.Token,
                Module = PModule.PGamesMinigames
            };
            request.Trx = InternalUtils.CheckAndGetTrx(request.Trx);
            InsertConnection(request, PModule.PGamesMinigames);
            return GameClient.Instance
                .Request(request, request.Trx).ObserveOnMainThread()
                .Select(res =>
                {
                    // Lobby flags, when present, are copied into StellarConfig, whose data is
                    // created first if missing so UpdateFlags has an object to write into. Lobby
                    // responses get no status check and are not passed to the modules.
                    if (res.Lobby?.Flags != null)
                    {
                        if (StellarConfig.Instance.StellarConfigData == null)
                        {
                            StellarConfig.Instance.CreateData(new StellarConfigData());
                        }

                        StellarConfig.Instance.UpdateFlags(res.Lobby.Flags.ToList());
                    }

                    return res;
                });
        }

        //FROG FOR MINIGAMES
        public IObservable<PClientResponse> Request(PFrogGameRequest gameRequest, PClientRequest request = null, uint playerId = 0)
        {
            // Steps shared by all five game overloads: the game message gets a transaction value
            // and the current token, then goes into the outer request, which is created here when
            // the caller passes none. A request the caller supplies is changed in place.
            if (gameRequest == null)
                throw new TcpException(ETcpExceptionType.RequestIsNull, "Frog request is null");
            gameRequest.Trx = InternalUtils.CheckAndGetTrx(gameRequest.Trx);
            gameRequest.Token = GameClient.Instance.Token;
            if (request == null)
                request = new PClientRequest {PlaceId = playerId};
            request.Module = PModule.PGamesMinigames;
            request.Frog = gameRequest;
            request.PlayersCount = GameClient.Instance.GetPlayerCount();
            // PlaceId is assigned again here, so even a caller's request ends up with playerId;
            // with the default argument the place id becomes 0.
            request.PlaceId = playerId;
            InsertConnection(request);
            return GameClient.Instance
                .Request(request, gameRequest.Trx).ObserveOnMainThread()
                .Select(res =>
                {
                    // A throw inside Select reaches subscribers as OnError, so a missing section
                    // or a non-OK status fails the stream and the modules never see that response.
                    if (res.Frog == null)
                        throw new TcpException(ETcpExceptionType.ResponseIsNull, "Frog response is null");

                    if (res.Frog.Status != PFrogGameStatus.PFrogStatusOk)
                        throw new GameTcpException<PFrogGameStatus>(res.Frog.Status, res.Frog.StatusDescription);
                    _modules.ForEach(m => m.OnResponseHandler(res));
                    return res;
                });
        }

        //TOWER FOR MINIGAMES
        public IObservable<PClientResponse> Request(PTowerGameRequest gameRequest, PClientRequest request = null, uint playerId = 0)
        {
            if (gameRequest == null)
                throw new TcpException(ETcpExceptionType.RequestIsNull, "Tower request is null");
            gameRequest.Trx = InternalUtils.CheckAndGetTrx(gameRequest.Trx);
            gameRequest.Token = GameClient.Instance.Token;
            if (request == null)
                request = new PClientRequest {PlaceId = playerId};
            request.Module = PModule.PGamesMinigames;
            request.Tower = gameRequest;
            request.PlayersCount = GameClient.Instance.GetPlayerCount();
            request.PlaceId = playerId;
            InsertConnection(request);
            return GameClient.Instance
                .Request(request, gameRequest.Trx).ObserveOnMainThread()
                .Select(res =>
                {
                    if (res.Tower == null)
                        throw new TcpException(ETcpExceptionType.ResponseIsNull, "Tower response is null");

                    if (res.Tower.Status != PTowerGameStatus.PTowerStatusOk)
                        throw new GameTcpException<PTowerGameStatus>(res.Tower.Status, res.Tower.StatusDescription);
                    _modules.ForEach(m => m.OnResponseHandler(res));
                    return res;
                });
        }

        //BALLOON FOR MINIGAMES
        public IObservable<PClientResponse> Request(PBalloonGameRequest gameRequest, PClientRequest request = null, uint playerId = 0)
        {
            if (gameRequest == null)
                throw new TcpException(ETcpExceptionType.RequestIsNull, "Balloon request is null");
            gameRequest.Trx = InternalUtils.CheckAndGetTrx(gameRequest.Trx);
            gameRequest.Token = GameClient.Instance.Token;
            if (request == null)
                request = new PClientRequest {PlaceId = playerId};
            request.Module = PModule.PGamesMinigames;
            request.Balloon = gameRequest;
            // Unlike the frog and tower overloads, PlaceId is not reassigned here, so a
            // caller-supplied request keeps its own place id and playerId applies only to a
            // request created above.
            request.PlayersCount = GameClient.Instance.GetPlayerCount();
            InsertConnection(request);
            return GameClient.Instance
                .Request(request, gameRequest.Trx).ObserveOnMainThread()
                .Select(res =>
                {
                    if (res.Balloon == null)
                        throw new TcpException(ETcpExceptionType.ResponseIsNull, "Balloon response is null");

                    if (res.Balloon.Status != PBalloonGameStatus.PBalloonStatusOk)
                        throw new GameTcpException<PBalloonGameStatus>(res.Balloon.Status, res.Balloon.StatusDescription);
                    _modules.ForEach(m => m.OnResponseHandler(res));
                    return res;
                });
        }

        //SPLIT PILOT FOR MINIGAMES
        public IObservable<PClientResponse> Request(PSplitPilotGameRequest gameRequest, PClientRequest request = null, uint playerId = 0)
        {
            if (gameRequest == null)
                throw new TcpException(ETcpExceptionType.RequestIsNull, "SplitPilot request is null");
            gameRequest.Trx = InternalUtils.CheckAndGetTrx(gameRequest.Trx);
            gameRequest.Token = GameClient.Instance.Token;
            if (request == null)
                request = new PClientRequest {PlaceId = playerId};
            request.Module = PModule.PGamesMinigames;
            request.SplitPilot = gameRequest;
            // As with balloon, playerId only applies when the request is created here.
            request.PlayersCount = GameClient.Instance.GetPlayerCount();
            InsertConnection(request);
            return GameClient.Instance
                .Request(request, gameRequest.Trx).ObserveOnMainThread()
                .Select(res =>
                {
                    if (res.SplitPilot == null)
                        throw new TcpException(ETcpExceptionType.ResponseIsNull, "SplitPilot response is null");

                    if (res.SplitPilot.Status != PSplitPilotStatus.Ok)
                        throw new GameTcpException<PSplitPilotStatus>(res.SplitPilot.Status, res.SplitPilot.StatusDescription);
                    _modules.ForEach(m => m.OnResponseHandler(res));
                    return res;
                });
        }

        //PLINKO FOR MINIGAMES
        public IObservable<PClientResponse> Request(PPlinkoGameRequest gameRequest, PClientRequest request = null, uint playerId = 0)
        {
            if (gameRequest == null)
                throw new TcpException(ETcpExceptionType.RequestIsNull, "Plinko request is null");
            gameRequest.Trx = InternalUtils.CheckAndGetTrx(gameRequest.Trx);
            gameRequest.Token = GameClient.Instance.Token;
            if (request == null)
                request = new PClientRequest {PlaceId = playerId};
            // Plinko is the only game routed to PGamesPlinko, and its subscription names that
            // module too.
            request.Module = PModule.PGamesPlinko;
            request.Plinko = gameRequest;
            request.PlayersCount = GameClient.Instance.GetPlayerCount();
            InsertConnection(request, PModule.PGamesPlinko);
            return GameClient.Instance
                .Request(request, gameRequest.Trx).ObserveOnMainThread()
                .Select(res =>
                {
                    if (res.Plinko == null)
                        throw new TcpException(ETcpExceptionType.ResponseIsNull, "Plinko response is null");

                    if (res.Plinko.Status != PPlinkoGameStatus.PPlinkoStatusOk)
                        throw new GameTcpException<PPlinkoGameStatus>(res.Plinko.Status, res.Plinko.StatusDescription);
                    _modules.ForEach(m => m.OnResponseHandler(res));
                    return res;
                });
        }


        private IObservable<PClientResponse> Reconnect()
        {
            return RequestReconnect();
        }

        /// <summary>
        /// Replaces any connection already on the request with a single subscribe entry; the
        /// default PGamesMinigames is what the frog, tower, balloon and split pilot paths rely on.
        /// </summary>
        private void InsertConnection(PClientRequest request, PModule module = PModule.PGamesMinigames)
        {
            request.Connection = new PConnection {
                Type = PRequestType.Subscribe,
            };
            request.Connection.Modules.Add(module);
        }

        /// <summary>
        /// Feeds a response to every module without the null and status checks the Request
        /// pipelines apply; the game modules return early when their section is null.
        /// </summary>
        public void ResponseHandle(PClientResponse clientResponse)
        {
            _modules.ForEach(m => m.OnResponseHandler(clientResponse));
        }

        public IObservable<PClientResponse> RequestReconnect()
        {
            // Sends a ping stamped with local time as a Windows file time in 100-nanosecond ticks
            // and re-subscribes to PGamesMinigames; unlike the game calls it sets no token, module
            // or transaction id and adds no response checks.
            return GameClient.Instance
                .Request(new PClientRequest {
                    Ping = new PPing {
                        Time = (ulong) DateTime.Now.ToFileTime(),
                    },
                    PlayersCount = GameClient.Instance.GetPlayerCount(),
                    
                    Connection = new PConnection {
                        Type = PRequestType.Subscribe,
                        Modules = { PModule.PGamesMinigames }
                    }
                }).ObserveOnMainThread();
        }

        //PIN
        public IObservable<PClientResponse> RequestPin()
        {
            // Only the module is set, to PGamesUnknownOrAll; no token, player count, connection or
            // response check is added.
            var request = new PClientRequest {
                Module = PModule.PGamesUnknownOrAll
            };
            return GameClient.Instance.Request(request).ObserveOnMainThread();
        }
    }
}
