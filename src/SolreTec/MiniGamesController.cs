/*
 * Scene-level manager for mini games. It registers itself in the settings model as "MiniGamesMain"
 * and keeps a static map of active players. A loop and the global "OnPlayersDevicesChanged" event
 * both run a sync that adds players who have a positive real balance or a connected device. The
 * same sync removes players who have shown the disconnect banner for HidePlayerTime seconds with
 * no balance. Every player count change writes "PlayersCount" to both models and redraws the scope
 * cameras. Lobby replies rebuild the list of enabled games and tell each player to redraw its
 * lobby.
 */
using System.Linq;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Settings;
using SolreTec;
using SolreTec.Common.Device;
using SolreTec.MiniAppsCommon.Client;
using System.Collections.Generic;
using UniRx;
using ZalmeNo.Internal.Proto.QuadaNia;
using UnityEngine;
using SettingsModel = org.ElvoMex.Core.Settings.Model;

namespace SolreTec
{
    public class MiniGamesController : Binder
    {
        [SerializeField] private Camera MainCamRef;
        public static Camera MainCamera;
        /// <summary>
        /// Seconds a disconnected player with no real balance stays before removal.
        /// </summary>
        public float HidePlayerTime = 15;

        [System.Serializable]
        public class GameData
        {
            public GameObject GamePrefab;
            public Sprite LobbyLogo;
            public Sprite LobbyBG;
            public string GameOffModelKey;
            [HideInInspector]
            public int GameID = 0;
        }
        public GameData[] Games;
        public MiniGamePlayer PlayerPrefab;
        /// <summary>
        /// Static, so it is shared through ServerToClient and emptied in Awake.
        /// </summary>
        public static readonly Dictionary<int, MiniGamePlayer> ActivePlayers = new Dictionary<int, MiniGamePlayer>();
        
        [HideInInspector]
        public List<int> AvailableGameIndexes = new List<int>();
        
        public static MiniGamesController main
        {
            // The instance lives in the settings model under "MiniGamesMain", so static callers
            // reach it through that key.
            get => SettingsModel.Get<MiniGamesController>("MiniGamesMain");
            private set => SettingsModel.Set("MiniGamesMain", value);
        }

        public static bool IsGameEnabled(int gameIndex)
        {
            // Out-of-range indices count as disabled. Otherwise a game is enabled unless its
            // GameOffModelKey flag is set in the settings model.
            if (gameIndex < 0 || gameIndex >= main.Games.Length)
            {
                return false;
            }

            return !SettingsModel.GetBool(main.Games[gameIndex].GameOffModelKey);
        }

        public static int GetCameraIndexFromID(int PlayerIndex)
        {
            // The camera index is 1 plus the count of active players with a lower index. With
            // players {1, 3, 4} active, player 4 gets 3.
            int res = 1;
            for (int i = 0; i < PlayerIndex; i++)
            {
                if (ActivePlayers.ContainsKey(i)) res++;
            }
            return res;
        }
        
        protected override void Awake()
        {
            base.Awake();
            main = this;
            // -1 marks that no player list has been built yet.
            GlobalModel.Set("PlayersCount", -1);
            SettingsModel.Set("PlayersCount", -1);
            SettingsModel.Set("MaxPlayerCount", 5);
            ActivePlayers.Clear();
            MainCamera = MainCamRef;
            // GameID equals the array position, so Games[startGameID] and
            // IsGameEnabled(game.GameID) address the same entry.
            for (int i = 0; i < Games.Length; i++)
            {
                Games[i].GameID = i;
                AvailableGameIndexes.Add(i);
            }
            AddLoop(OnPlayersDevicesChanged, 0.5f, 0.3f);
            Invoke("CameraRedrawCall", 0.3f);
            GlobalModel.EventManager.Bind("OnPlayersDevicesChanged", OnPlayersDevicesChanged);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GlobalModel.EventManager.UnBind("OnPlayersDevicesChanged", OnPlayersDevicesChanged);
        }
        
        private void CameraRedrawCall()
        {
            SettingsModel.EventManager.Invoke("RedrawScopeCameras");
        }

        public void CreateNewPlayer(int playerIndex, int startGameID = -1)
        {
            var newPlayer = Instantiate(PlayerPrefab, transform);
            // The scope is set up first because ToLobby and StartGame read and write its model.
            newPlayer.binderScope.InitScope(playerIndex);
            newPlayer.DisconnectMessage.Init(playerIndex);
            if (startGameID < 0)
            {
                newPlayer.ToLobby();
            }
            else
            {
                newPlayer.StartGame(Games[startGameID]);
            }
            
            // Dictionary.Add throws on a repeated index, so callers check ActivePlayers first.
            ActivePlayers.Add(playerIndex, newPlayer);
            SettingsModel.Set("PlayersCount", ActivePlayers.Count);
            GlobalModel.Set("PlayersCount", ActivePlayers.Count);
            // Rescheduling means several players added together cause a single redraw, 0.3 s after
            // the last one.
            CancelInvoke("CameraRedrawCall");
            Invoke("CameraRedrawCall", 0.3f);
        }

        public void RemovePlayer(int playerIndex)
        {
            // The index must be active, since the indexer throws for a missing key.
            Destroy(ActivePlayers[playerIndex].gameObject);
            ActivePlayers.Remove(playerIndex);
            SettingsModel.Set("PlayersCount", ActivePlayers.Count);
            GlobalModel.Set("PlayersCount", ActivePlayers.Count);
            SettingsModel.EventManager.Invoke("RedrawScopeCameras");
        }

        public void OnPlayersDevicesChanged()
        {
            // The first pass adds any player 1..MaxPlayerCount whose "P{i}BalanceReal" is
            // positive, even with no connected device.
            int maxPlayers = Model.Get<int>("MaxPlayerCount", 5);

            for (int i = 1; i <= maxPlayers; i++)
            {
                string BalReal = $"P{i}BalanceReal";
                if (SettingsModel.ContainsKey(BalReal) && 
                    SettingsModel.Get<long>(BalReal) > 0 && 
                    !ActivePlayers.ContainsKey(i))
                {
                    CreateNewPlayer(i, -1);
                }
            }
            
            // Only the first MaxPlayerCount devices are looked at, and connected ones without a
            // seat get one.
            var devices = GlobalModel.Get<List<APlayerDevice>>("PlayersDevices", new List<APlayerDevice>()).Take(SettingsModel.Get<int>("MaxPlayerCount", 5)).ToList();
            var activeDevices = devices.Where(x => x.IsConnected).ToList();
            for (int i = 0; i < activeDevices.Count; i++)
            {
                if (!ActivePlayers.ContainsKey(activeDevices[i].PlayerIndex))
                {
                    CreateNewPlayer(activeDevices[i].PlayerIndex, -1);
                }
            }
            for (int i = 0; i < devices.Count; i++)
            {
                if (ActivePlayers.TryGetValue(devices[i].PlayerIndex, out var activePlayer))
                {
                    activePlayer.UpdateDeviceData(devices[i].PlayerIndex, devices[i]);

                    // Players whose banner is hidden are kept, whatever their balance.
                    if (!activePlayer.DisconnectMessage.DisconnectVisible)
                    {
                        continue;
                    }
                    string BalReal = $"P{devices[i].PlayerIndex}BalanceReal";
                    if (!SettingsModel.ContainsKey(BalReal) || 
                        SettingsModel.Get<long>(BalReal) <= 0)
                    {
                        // LastConnectTime stays at the first poll that saw the disconnect. With
                        // HidePlayerTime 15 and no real balance, the player is removed at the
                        // first poll 15 s or more after that.
                        if ((System.DateTime.Now - activePlayer.DisconnectMessage.LastConnectTime).TotalSeconds >= HidePlayerTime)
                        {
                            RemovePlayer(devices[i].PlayerIndex);
                        }
                    }
                }
            }
        }
        
        

        /// <summary>
        /// Asks the server for the lobby info. Its reply goes to the client's modules, which apply
        /// its balances, then rebuilds the enabled games. With no connection the request fails and
        /// the lobby keeps what it has.
        /// </summary>
        public void CallLobbyInfo()
        {
            // The UniRx subscription takes a success handler and an error handler, so a failed
            // request only logs a warning.
            MiniAppsGameClient.Instance.LobbyRequest().Subscribe(res =>
            {
                MiniAppsGameClient.Instance.ResponseHandle(res);
                rq(res);
            }, e => Log.Warn($"Lobby request failed: {e.Message}"));
        }

        void rq(PClientResponse res)
        {
            // Rebuilds the enabled list in Games order, after ResponseHandle has already applied
            // the reply.
            AvailableGameIndexes.Clear();
            foreach (var game in Games)
            {
                if (IsGameEnabled(game.GameID))
                {
                    AvailableGameIndexes.Add(game.GameID);
                }
            }
            foreach (var Player in ActivePlayers.Values)
            {
                Player.binderScope.Model.EventManager.Invoke("RedrawLobbyElements");
            }
        }
        
        #region Web Tests
        
        /// <summary>
        /// Raises a fake positive balance event for place 1. Unity's integer Random.Range excludes
        /// the upper bound, so the amount is in 10000..99999.
        /// </summary>
        private void TestCashIn()
        {
            Model.EventManager.Invoke("OnGameEvent", new PGameEvent {
                Balance = new PGameEventBalance()
                {
                    Amount = UnityEngine.Random.Range(10000, 100000),
                    Place = 1
                }
            });
        }
        
        private void TestCashOut()
        {
            // The same as TestCashIn but with a negative amount.
            Model.EventManager.Invoke("OnGameEvent", new PGameEvent {
                Balance = new PGameEventBalance()
                {
                    Amount = -UnityEngine.Random.Range(10000, 100000),
                    Place = 1
                }
            });
        }
        

        #endregion
        
    }
}
