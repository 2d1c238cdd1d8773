using org.ElvoMex.Core.FiniteStateMachine;
using UnityEngine.SceneManagement;

namespace SolreTec.Common.SystemSrc.States
{
    /// <summary>
    /// A service state of the global FSM: entering it loads the scene that CommonUtils gives for
    /// its name, when there is one.
    /// </summary>
    public abstract class SReloadState : FSMState
    {
        protected SReloadState()
        {
            AddEnter(() =>
            {
                var scene = CommonUtils.GetReloadSceneName(StateName);
                if (scene != null) SceneManager.LoadScene(scene);
            });
        }
    }

    /// <summary>
    /// The client update is complete: the update scene runs.
    /// </summary>
    public class SUpdate : SReloadState
    {
        public override string StateName => "Update";
    }

    /// <summary>
    /// The cabinet is under construction: its blocking scene runs.
    /// </summary>
    public class SGameBlocked : SReloadState
    {
        public override string StateName => "UnderConstruction";
    }

    /// <summary>
    /// The language changed: the selected game's scene loads again.
    /// </summary>
    public class SLangUpdateReload : SReloadState
    {
        public override string StateName => "LangUpdateReload";
    }

    /// <summary>
    /// The games list changed: the scene stored under "GamesChangeNeedReload" loads.
    /// </summary>
    public class SGamesChangedReload : SReloadState
    {
        public override string StateName => "GamesChangedReload";
    }
}
