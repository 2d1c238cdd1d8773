/*
 * One player's seat: the lobby, the running game instance, the disconnect banner and bet
 * selection. Model events from the player's scope drive it. StartNewGame replaces the game after a
 * 0.3 s delay, and ToLobby hides the game and asks for fresh lobby info. Bet array and index
 * changes keep "BetArrayIndex" in range, write "BetValue" and recompute "MaxBetIndex".
 */
using System.Linq;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Settings;
using SolreTec;
using SolreTec.Common.Device;
using UnityEngine;

namespace SolreTec
{
    [RequireComponent(typeof(BinderScopeExt))]
    public class MiniGamePlayer : Binder
    {
        [System.NonSerialized]
        private BinderScopeExt _binderScope;
        /// <summary>
        /// The scope component is looked up once and cached. RequireComponent ensures it exists.
        /// </summary>
        public BinderScopeExt binderScope
        {
            get
            {
                if (_binderScope == null)
                {
                    _binderScope = GetComponent<BinderScopeExt>();
                }
                return _binderScope;
            }
        }
        public PlayerDisconnectMessage DisconnectMessage;
        public MiniGamesController.GameData CurrentGameData;
        public GameObject CurrentGameObj;
        
        public GameObject Lobby;
        


        protected override void BindOnStart()
        {
            AutoBind<MiniGamesController.GameData>("StartNewGame", StartGame);
            AutoBind("ToLobby", ToLobby);
            AutoBind("CloseLobby", CloseLobby);

            AutoBind("OnBetArrayChanged", OnBetArrayChanged);
            AutoBind<int>("OnBetArrayIndexChanged", OnBetIndexChanged);
        }

        public void StartGame(MiniGamesController.GameData newGame)
        {
            if (CurrentGameObj)
            {
                Destroy(CurrentGameObj);
            }
            CurrentGameData = newGame;
            // The game is built 0.3 s later, not at once.
            Invoke("MakeNewGame", 0.3f);
        }

        private void MakeNewGame()
        {
            // Cancelling the remaining queued calls means two StartGame calls inside 0.3 s build
            // one game, from the newest CurrentGameData.
            CancelInvoke("MakeNewGame");
            CurrentGameObj = UnityEngine.Object.Instantiate(CurrentGameData.GamePrefab, transform);
            // The new game becomes the second child under the player.
            CurrentGameObj.transform.SetSiblingIndex(1);
            CurrentGameObj.SetActive(true);
            // Turning "BetIsDisplayed" on makes BetDataBind show the bet value again.
            binderScope.Model.Set("BetIsDisplayed", true);
            Lobby.SetActive(false);
        }

        public virtual void UpdateDeviceData(int index, APlayerDevice device)
        {
            if (index != binderScope.Model.GetInt("PlayerIndex"))
            {
                binderScope.Model.Set("PlayerIndex", index);
            }
            // The banner shows whenever the device reports it is not connected.
            DisconnectMessage.SetDisconnect(!device.IsConnected);
        }

        public void ToLobby()
        {
            if (CurrentGameObj)
            {
                CurrentGameObj.SetActive(false);
            }
            Lobby.SetActive(true);
            MiniGamesController.main.CallLobbyInfo();
            // Hiding the bet makes BetDataBind show "---" while in the lobby.
            binderScope.Model.Set("BetIsDisplayed", false);
            binderScope.Model.EventManager.Invoke("SyncBalance");
        }

        public void CloseLobby()
        {
            Lobby.SetActive(false);
        }

        public void OnBetArrayChanged()
        {
            uint[] betArr = Model.Get<uint[]>("BetArray");
            Log.Debug("Set new bets array " + string.Join(",", betArr));
            // An existing index is clamped to the new array. For example, index 5 with a 3-item
            // array becomes 2. With no index stored yet, it starts at 0.
            if (Model.ContainsKey("BetArrayIndex"))
            {
                if (Model.GetInt("BetArrayIndex") >= betArr.Length)
                {
                    Model.Set("BetArrayIndex", betArr.Length-1);
                }
            }
            else
            {
                Model.Set("BetArrayIndex", 0);
            }
        }

        private void OnBetIndexChanged(int value)
        {
            uint[] betArr = Model.Get<uint[]>("BetArray");
            if (betArr.Length == 0)
            {
                Log.Error("BetArray count == 0");
                return;
            }
            // Out-of-range indices wrap: length gives 0 and -1 gives the last item. Only an
            // in-range index writes "BetValue" and updates MaxBetIndex.
            if (value >= betArr.Length)
            {
                Model.Set("BetArrayIndex", 0);
                return;
            }
            if (value < 0)
            {
                Model.Set("BetArrayIndex", betArr.Length-1);
                return;
            }
            Model.Set("BetValue", (ulong)betArr[value]);
            SetMaxBet();
            
        }

        public void SetMaxBet()
        {
            uint[] betArr = Model.Get<uint[]>("BetArray");
            ulong balance = Model.Get<ulong>("BalanceValue");
            // Counts the leading bets the balance covers, so it relies on ascending order. With
            // bets [10, 20, 50] and balance 30, two pass, giving 1. With balance 5, it gives -1.
            int max = betArr.TakeWhile(b => balance >= b).Count() - 1;
            Model.Set("MaxBetIndex", max);
        }
    }
}
