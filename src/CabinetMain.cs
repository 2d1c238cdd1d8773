/*
 * Entering "Init" starts the game client's connection and then polls it every 0.1 s until it
 * reports connected, when the FSM moves to "Loaded". Only then are the devices switched on, so no
 * device input reaches the seats before the server connection exists. OnUpdate pumps the client
 * each frame, which drives its responses and reconnects.
 */
using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Core.Settings;
using org.ElvoMex.Tools.Internal;
using SolreTec.Common.Internal.Client;
using SolreTec.MiniAppsCommon.Client;
using UnityEngine;
using UnityTools2;

namespace SolreTec
{
    /// <summary>
    /// The cabinet's main script. Its "Init" state connects the game client to the server that
    /// Config names; once connected, "Loaded" sets "GameLoaded" and turns the devices on. The
    /// client is updated every frame.
    /// </summary>
    public class CabinetMain : MonoBehaviourMainScript
    {
        public TcpConfig Config = new TcpConfig();
        /// <summary>
        /// May be left unset; "Loaded" tests it before activating it.
        /// </summary>
        public GameObject Devices;

        public override void CreateFsmStates(FSM fsm)
        {
            fsm.Add(new ConnectState(this));
            fsm.Add(new LoadedState(this));
        }

        public override void OnUpdate(float df)
        {
            base.OnUpdate(df);
            // The client's responses and reconnects are handled only here, on the frame loop.
            GameClient.Instance.Update();
        }

        private class ConnectState : FSMState
        {
            public ConnectState(CabinetMain main)
            {
                AddEnter(() => GameClient.Instance.Init(main.Config, MiniAppsGameClient.Instance));
                AddOne(Check, 0.1f);
            }

            public override string StateName => "Init";

            private void Check()
            {
                // Each miss schedules one more check, so polling goes on with no time limit.
                if (GameClient.Instance.Connected) Parent.Change("Loaded");
                else AddOne(Check, 0.1f);
            }
        }

        private class LoadedState : FSMState
        {
            public LoadedState(CabinetMain main)
            {
                AddEnter(() =>
                {
                    _log.Info($"connected to {main.Config.Host}:{main.Config.Port}");
                    Model.Set("GameLoaded", true);
                    if (main.Devices) main.Devices.SetActive(true);
                });
            }

            public override string StateName => "Loaded";
        }
    }
}
