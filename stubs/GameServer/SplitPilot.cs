// The stand-in server's split pilot: a bet starts a flight whose multiplier rises on every tick,
// pushed with an empty trx, until it crashes. Each tick draws the crash at CrashChance, except the
// first tick after the bet and the first after a take, so that the reply reaches its state before
// a crash is pushed. A take before the crash pays bet × the multiplier at that tick; the flight
// still runs on to its crash, which is pushed with the end state.
using System;
using System.Collections.Generic;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace GameServer
{
    public class SplitPilot
    {
        private readonly Dictionary<uint, Flight> _flights = new Dictionary<uint, Flight>();

        public ulong TickMs { get; set; } = 200;

        /// <summary>
        /// The chance of a crash on each tick but the first after a bet or a take.
        /// </summary>
        public double CrashChance { get; set; } = 0.04;

        private class Flight
        {
            public ulong Bet;
            public ulong Value = 100;
            public bool Taken;
            public bool Fresh = true;
        }

        public bool Flying(uint place) => _flights.ContainsKey(place);

        public PSplitPilotGameResponse Play(Server server, uint place, PSplitPilotGameRequest request)
        {
            var response = new PSplitPilotGameResponse { Trx = request.Trx, Status = PSplitPilotStatus.Ok };
            _flights.TryGetValue(place, out var flight);
            if (request.Info != null)
            {
                response.Info = new PSplitPilotInfo { Bets = { server.Bets }, Flags = { server.Flags() } };
                response.State = State(flight);
            }

            if (request.Bet != null)
            {
                if (flight != null) response.Status = PSplitPilotStatus.Error;
                else if (!server.Charge(place, -(long)request.Bet.Bet)) response.Status = PSplitPilotStatus.InsufficientBalance;
                else response.State = State(_flights[place] = new Flight { Bet = request.Bet.Bet });
            }

            if (request.Take != null)
            {
                if (flight == null || flight.Taken) response.Status = PSplitPilotStatus.Error;
                else
                {
                    flight.Taken = flight.Fresh = true;
                    var win = flight.Bet * flight.Value / 100;
                    server.Charge(place, (long)win);
                    response.State = State(flight);
                    response.State.Bet = new PSplitPilotBet { Place = place, Bet = flight.Bet, Win = win, Kf = flight.Value };
                }
            }

            return response;
        }

        private PSplitPilotState State(Flight flight) => new PSplitPilotState
        {
            GameState = flight == null ? PEventGameState.Unknown : PEventGameState.Play,
            TickInterval = TickMs,
            Value = flight?.Value ?? 100,
        };

        /// <summary>
        /// One tick of every flight: the pushes to send, the crashed flights ending with the end
        /// state.
        /// </summary>
        public List<PClientResponse> Tick(Server server)
        {
            var pushes = new List<PClientResponse>();
            foreach (var (place, flight) in new Dictionary<uint, Flight>(_flights))
            {
                var state = State(flight);
                var fresh = flight.Fresh;
                flight.Fresh = false;
                if (!fresh && server.Random.NextDouble() < CrashChance)
                {
                    state.GameState = PEventGameState.Win;
                    _flights.Remove(place);
                }
                else
                {
                    state.Value = flight.Value += 2 + flight.Value / 40;
                }

                var push = new PClientResponse { PlaceId = place, SplitPilot = new PSplitPilotGameResponse { Status = PSplitPilotStatus.Ok, State = state } };
                push.Balances.Add(server.Balances());
                pushes.Add(push);
            }

            return pushes;
        }
    }
}
