/*
 * Keeps one PlayerMain clone for each device, up to MaxPlayerCount (8 by default).
 * OnPlayersDevicesChanged runs on the matching event and from a loop registered in the
 * constructor. It adds clones as needed, publishes PlayersCount, passes each device to its player,
 * decides who is visible, and tells each visible player its place among them.
 * _disconnectedAllDevices shows when no player is visible.
 */
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using org.ElvoMex.Core.Settings;
using SolreTec.Common.Device;
using UnityEngine;

namespace SolreTec.SingleGameCommon.Players
{
    public class PlayerList : MonoBehaviourTool
    {
        #region FIELDS

        [SerializeField] private GameObject _disconnectedAllDevices;
        [SerializeField] private PlayerMain _proto;
        [SerializeField] private float _hideTimeSec = 10;

        private readonly List<PlayerMain> _players = new List<PlayerMain>();

        #endregion

        #region INIT

        public PlayerList()
        {
            AddAwake(AwakeThis);
            AddStart(StartThis);
            AddDestroy(OnDestroyThis);
            AddLoop(OnPlayersDevicesChanged, 0.5f, 0.2f);
        }

        protected void AwakeThis()
        {
            // The prototype stays hidden; each clone is activated when it is created.
            _proto.gameObject.SetActive(false);
        }

        protected void StartThis()
        {
            GlobalModel.EventManager.Bind("OnPlayersDevicesChanged", OnPlayersDevicesChanged);
        }

        protected void OnDestroyThis()
        {
            GlobalModel.EventManager.UnBind("OnPlayersDevicesChanged", OnPlayersDevicesChanged);
        }

        #endregion

        #region LOGIC

        public void OnPlayersDevicesChanged()
        {
            List<APlayerDevice> playersDevices = GlobalModel.Get("PlayersDevices", new List<APlayerDevice>())
                .Take(Model.Get("MaxPlayerCount", 8))
                .ToList();

            // The list only grows: if devices go from 3 to 2, the third player is kept but is no
            // longer updated below.
            while (_players.Count < playersDevices.Count)
            {
                PlayerMain newPlayer = Instantiate(_proto, transform, false);
                newPlayer.gameObject.SetActive(true);
                _players.Add(newPlayer);
            }

            // PlayersCount is written to both models only when the global value differs.
            if (GlobalModel.GetInt("PlayersCount", -1) != _players.Count)
            {
                Model.Set("PlayersCount", _players.Count);
                GlobalModel.Set("PlayersCount", _players.Count);
            }

            for (int i = 0; i < playersDevices.Count; i++)
            {
                _players[i].UpdateDeviceData(playersDevices[i].PlayerIndex, playersDevices[i]);
            }

            int activeIndex = -1;
            for (int i = 0; i < playersDevices.Count; i++)
            {
                long balanceReal = Model.GetLong($"P{_players[i].Index}BalanceReal");
                // A player stays visible while connected or while their real balance is above 0.
                // Otherwise they are hidden once _hideTimeSec, 10 s by default, has passed since
                // LastConnectTime.
                if (!_players[i].DisconnectMessage.DisconnectVisible || balanceReal > 0)
                {
                    _players[i].gameObject.SetActive(true);
                    if (activeIndex < 0)
                    {
                        activeIndex = i;
                    }
                }
                else
                {
                    if ((System.DateTime.Now - _players[i].DisconnectMessage.LastConnectTime).TotalSeconds >=
                        _hideTimeSec)
                    {
                        _players[i].gameObject.SetActive(false);
                    }

                    if (_players[i].gameObject.activeSelf && activeIndex < 0)
                    {
                        activeIndex = i;
                    }
                }
            }

            List<PlayerMain> activePlayers = _players.Where(p => p.gameObject.activeSelf).ToList();
            // With three visible players, the calls are (3, 0), (3, 1) and (3, 2).
            for (int i = 0; i < activePlayers.Count; i++)
            {
                activePlayers[i].SetBorderSettings(activePlayers.Count, i);
            }

            _disconnectedAllDevices.SetActive(activePlayers.Count == 0);
        }

        #endregion
    }
}
