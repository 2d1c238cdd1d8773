/*
 * Per-player binder scope. InitScope stores the index and a fresh GUID in the scope model, names
 * the object, and subscribes to the global settings events for that player's device buttons and
 * for camera redraws. Button events are passed on, once the game is loaded, to both the scope's
 * state machine and its own model events as "OnPlayerInputEvent". Camera redraw requests are
 * re-raised inside the scope's model.
 */
using System;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Settings;
using SolreTec.Common.Device;
using UnityEngine;
using SettingsModel = org.ElvoMex.Core.Settings.Model;

namespace SolreTec
{
    public class BinderScopeExt : BinderScope
    {
        public int PlayerIndex { get; set; } = 0;

        public void InitScope(int plIndex)
        {
            PlayerIndex = plIndex;
            
            Model.Set("PlayerIndex", PlayerIndex);
            Model.Set("PlayerUUID", Guid.NewGuid().ToString());
            
            name = "Player " + PlayerIndex;
            Sub();
        }

        private void Sub()
        {
            // The event name is built from PlayerIndex, e.g. index 2 gives "OnP2DeviceBtn". Unsub
            // rebuilds the string the same way, so PlayerIndex must not change after InitScope.
            SettingsModel.EventManager.Bind<ECustomInputCode, bool>($"OnP{PlayerIndex}DeviceBtn", InputReceived);
            SettingsModel.EventManager.Bind("RedrawScopeCameras", SendRedrawCamera);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Unsub();
        }

        private void Unsub()
        {
            SettingsModel.EventManager.UnBind<ECustomInputCode, bool>($"OnP{PlayerIndex}DeviceBtn", InputReceived);
            SettingsModel.EventManager.UnBind("RedrawScopeCameras", SendRedrawCamera);
        }

        private void InputReceived(ECustomInputCode input, bool down)
        {
            // Button presses that arrive before the settings model's "GameLoaded" flag is set are
            // dropped.
            if (!SettingsModel.GetBool("GameLoaded", false))
            {
                return;
            }
            // Press maps to Callback and release to Release.
            EButtonMode state = down ? EButtonMode.Callback : EButtonMode.Release;
            Fsm.Invoke("OnPlayerInputEvent", input, state);
            Model.EventManager.Invoke("OnPlayerInputEvent", input, state);
        }

        public void SendRedrawCamera()
        {
            Model.EventManager.Invoke("RedrawScopeCameras");
        }
    }
}
