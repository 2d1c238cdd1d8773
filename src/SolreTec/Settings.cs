using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Core.Model;

namespace SolreTec
{
    /// <summary>
    /// The settings as SolreTec code reaches them, as a class: the scene FSM, and the same scene
    /// and process-wide models that the org.ElvoMex.Core.Settings facades use. Assigning Model
    /// replaces the scene model behind the facade.
    /// </summary>
    public static class Settings
    {
        public static FSM Fsm { get; set; }

        public static DynamicModel Model
        {
            get => org.ElvoMex.Core.Settings.Model.Current;
            set => org.ElvoMex.Core.Settings.Model.Current = value;
        }

        public static DynamicModel GlobalModel => org.ElvoMex.Core.Settings.GlobalModel.Current;

        public static void Invoke(string ev, params object[] args) => Model.EventManager.Invoke(ev, args);
    }
}
