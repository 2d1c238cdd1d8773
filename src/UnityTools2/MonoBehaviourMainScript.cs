/*
 * Wires a shared state machine into the frame loop. The constructor registers OnCreate, OnStart
 * and OnUpdate with the base class. OnCreate stores a new FSM in SolreTec.Settings, lets
 * subclasses fill it, then creates the model. OnStart starts the "Init" state, and OnUpdate
 * forwards each frame's delta, so both depend on OnCreate having run first.
 */
using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Core.Model;

namespace UnityTools2
{

    public class MonoBehaviourMainScript : org.ElvoMex.Core.MonoBehaviourTool
    {
        public MonoBehaviourMainScript()
        {
            AddUpdate(OnUpdate);
            AddAwake(OnCreate);
            AddStart(OnStart);
        }

        public virtual void OnCreate()
        {
            SolreTec.Settings.Fsm = new FSM();
            // Overrides add the states here, before OnStart asks for one named "Init".
            CreateFsmStates(SolreTec.Settings.Fsm);
            SolreTec.Settings.Model = new SimpleModel();
        }

        public virtual void CreateFsmStates(FSM fsm)
        {
            
        }

        public virtual void OnStart()
        {
            SolreTec.Settings.Fsm.Start("Init");
        }

        public virtual void OnUpdate(float df)
        {
            SolreTec.Settings.Fsm.DoUpdate(df);

        }
    }
}
