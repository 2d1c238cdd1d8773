/*
 * Static helpers shared by scenes: the selected game and its scene, the choice of reload state and
 * scene, a one-shot return scene, sorting of server status codes, and per-player key naming.
 * GetReloadStateName checks flags in a fixed priority, and GetReloadSceneName maps that state name
 * to the scene to load.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Cfg;
using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Core.Settings;
using SolreTec.Common.SystemSrc.States;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec
{
    public static class CommonUtils
    {
        public const string SceneLaunch = "LauncherPin";

        /// <summary>
        /// Unlisted game types fall through to "GAME_Rocket".
        /// </summary>
        public static string SceneSelectGameLoad => CurrentSelectedGame.GetGameSceneName();

        public static EGameType CurrentSelectedGame
        {
            // GameCfg.GameType is passed as the fallback when no selection has been stored.
            get => GlobalModel.Get(nameof(CurrentSelectedGame), GameCfg.GameType);
            set => GlobalModel.Set(nameof(CurrentSelectedGame), value);
        }

        public static void AddServiceStates(FSM fsm)
        {
            fsm.Add(new SUpdate());
            fsm.Add(new SGameBlocked());
            fsm.Add(new SLangUpdateReload());
            fsm.Add(new SGamesChangedReload());
        }

        /// <summary>
        /// Priority runs UnderConstruction, then Update, then GamesChangedReload, then
        /// LangUpdateReload, and null means no reload. Only the update flag is read from
        /// GlobalModel; the other flags come from the settings Model.
        /// </summary>
        public static string GetReloadStateName()
        {
            if (Model.GetBool("UnderConstruction", false))
            {
                return "UnderConstruction";
            }
            else if (GlobalModel.GetBool("ClientUpdateIsComplete"))
            {
                return "Update";
            }
            else if (!string.IsNullOrEmpty(Model.GetString("GamesChangeNeedReload")))
            {
                return "GamesChangedReload";
            }
            else if (Model.GetBool("NeedLangUpdate", false))
            {
                return "LangUpdateReload";
            }

            return null;
        }

        public static string GetReloadSceneName(string stateName = null)
        {
            // A null or empty argument re-runs the priority check. For "GamesChangedReload" the
            // stored string itself is the scene. For "LangUpdateReload" the currently selected
            // game's scene is reloaded, e.g. FruitsSlot gives "GAME_FruitsSlot".
            var reloadState = string.IsNullOrEmpty(stateName) ? GetReloadStateName() : stateName;
            return reloadState switch
            {
                "UnderConstruction" => "UnderConstruction",
                "Update" => "Update",
                "GamesChangedReload" => Model.GetString("GamesChangeNeedReload"),
                "LangUpdateReload" => SceneSelectGameLoad,
                _ => null
            };
        }

        public static string GetReturnSceneAndClear(string defaultScene)
        {
            // The stored scene is read and then reset to null, so it is consumed by the first
            // call.
            var scene = GlobalModel.GetString("ReturnGameScene", defaultScene);
            GlobalModel.Set("ReturnGameScene", null);
            return scene;
        }

        public static bool IsSpecifiedError(this PPilotStatus error)
        {
            // Only InsufficientBalance, MoreOneBet, WrongState, WrongBetState and AuthError count
            // as specific. Generic Error, Event, Ok and unknown values give false.
            return error switch
            {
                PPilotStatus.Unspecified => false,
                PPilotStatus.Ok => false,
                PPilotStatus.Error => false,
                PPilotStatus.InsufficientBalance => true,
                PPilotStatus.MoreOneBet => true,
                PPilotStatus.WrongState => true,
                PPilotStatus.WrongBetState => true,
                PPilotStatus.AuthError => true,
                PPilotStatus.Event => false,
                _ => false
            };
        }

        /// <summary>
        /// Event(2, "DeviceBtn") gives "OnP2DeviceBtn", the name BinderScopeExt binds. Field(3,
        /// "BalanceReal") gives "P3BalanceReal", the key MiniGamesController reads.
        /// </summary>
        public static string Event(int index, string nameEvent) => $"OnP{index}{nameEvent}";
        public static string Field(int index, string field) => $"P{index}{field}";

        private static string GetGameSceneName(this EGameType gameType)
        {
            return gameType switch
            {
                EGameType.FruitsSlot => "GAME_FruitsSlot",
                EGameType.Rocket => "GAME_Rocket",
                EGameType.MiniApps => "GAME_MiniApps",
                _ => "GAME_Rocket",
            };
        }

    }
}
