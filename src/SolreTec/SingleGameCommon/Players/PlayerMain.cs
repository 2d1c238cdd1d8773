/*
 * Abstract base for one player seat that rebuilds its state machine and input binding whenever it
 * is given a new device index. Subclasses supply the machine through CreatePlayerFsm. InitFsm
 * registers the machine in the model and schedules its Init state through a path action, and
 * UpdateFsm ticks it each frame. Device button events for the current index are forwarded to the
 * machine.
 */
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Core.Path;
using org.ElvoMex.Core.Settings;
using SolreTec.Common.Device;
using SolreTec.Common.Tools.Indexing;
using UnityEngine;

namespace SolreTec.SingleGameCommon.Players
{
    public abstract class PlayerMain : Binder
    {
        #region FIELDS

        [SerializeField] private PlayerDisconnectMessage _disconnectMessage;

        /// <summary>
        /// -1 means no index yet: Bind and Unbind do nothing, and any first index from
        /// UpdateDeviceData counts as new.
        /// </summary>
        private int _indexCurrent = -1;

        private FSM _fsm;
        private List<IPlayerDeviceSubscriber> _playerDeviceSubscribers;

        #endregion

        #region PROPERTIES

        public int Index => _indexCurrent;

        public PlayerDisconnectMessage DisconnectMessage => _disconnectMessage;

        protected override FSM Fsm => _fsm;

        #endregion

        #region INIT

        protected PlayerMain()
        {
            AddAwake(AwakeThis);
            AddUpdate(UpdateFsm);
            AddDestroy(DestroyThis);
        }

        protected void AwakeThis()
        {
            _playerDeviceSubscribers = GetComponentsInChildren<IPlayerDeviceSubscriber>(true).ToList();
            // The children lookup already holds this object's own subscribers; only ones it missed
            // are added.
            _playerDeviceSubscribers.AddRange(GetComponents<IPlayerDeviceSubscriber>().Except(_playerDeviceSubscribers));

            // The message starts hidden, and LastConnectTime is stamped before any device data
            // arrives.
            DisconnectMessage.SetDisconnect(false);
        }

        protected void UpdateFsm()
        {
            _fsm?.DoUpdate(Time.deltaTime);
        }

        protected void DestroyThis()
        {
            Unbind();
        }

        #endregion

        #region FSM

        protected abstract FSM CreatePlayerFsm(int playerIndex);

        #endregion

        #region LOGIC

        public virtual void UpdateDeviceData(int index, APlayerDevice device)
        {
            // Order matters: Unbind must run with the old Index, and SetIndexToComponents and Bind
            // read Index, so they must follow its assignment.
            if (index != Index)
            {
                Unbind();
                InitFsm(index);
                _indexCurrent = index;
                SetIndexToComponents();
                _playerDeviceSubscribers?.ForEach(t => t.PlayerDeviceUpdate(device));
                Bind();
            }

            DisconnectMessage.SetDisconnect(!device.IsConnected);
        }

        public virtual void SetBorderSettings(int all, int current)
        {
        }

        protected virtual void InitFsm(int playerIndex)
        {
            // The shared playerfsms list swaps this seat's old machine for the new one; the new
            // machine is also stored as player_{index}_fsm.
            List<FSM> list = Model.GetList("playerfsms", new List<FSM>());
            list.Remove(_fsm);
            _fsm = null;

            _fsm = CreatePlayerFsm(playerIndex);
            _fsm.Name = $"Player{playerIndex}";
            list.Add(_fsm);

            Model.Set($"player_{playerIndex}_fsm", _fsm);
            Model.SilentSet("playerfsms", list);
            Model.Refresh("playerfsms");
            Path = CPath.Create().Action(StartFsm);
        }

        protected virtual void StartFsm()
        {
            _fsm.Start("Init");
        }

        protected virtual void Unbind()
        {
            if (Index < 0) return;
            // The event name must match the one used in Bind, for example OnP2DeviceBtn for index
            // 2, or the handler stays bound.
            Model.EventManager.UnBind<ECustomInputCode, bool>($"OnP{Index}DeviceBtn", OnDeviceEvent);
        }

        protected virtual void Bind()
        {
            if (Index < 0) return;
            _disconnectMessage.Init(Index);
            Model.EventManager.Bind<ECustomInputCode, bool>($"OnP{Index}DeviceBtn", OnDeviceEvent);
        }

        protected virtual void SetIndexToComponents()
        {
            // This overload skips inactive children, unlike the subscriber lookup in AwakeThis, so
            // an inactive child keeps its old index.
            Component[] components = GetComponentsInChildren(typeof(IIndexed));
            foreach (Component c in components)
            {
                if (c is IIndexed indexed)
                {
                    indexed.Index = Index;
                }
            }
        }

        #endregion

        #region EVENTS

        private void OnDeviceEvent(ECustomInputCode key, bool value)
        {
            _fsm.Invoke("OnDeviceEvent", key, value);
        }

        #endregion
    }
}
