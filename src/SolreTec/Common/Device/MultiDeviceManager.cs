/*
 * Gathers devices from a mouse module and a Rewired joystick module into the base manager's player
 * devices and forwards their input as player events. A delayed one-shot sets _isReady, and until
 * then both device refreshes and per-frame input polling are skipped. Devices are refreshed on a
 * repeating loop, on start, on "OnUpdateDevicesList", and whenever a module calls back.
 */
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core;
using Rewired;
using UnityEngine.Events;
using StaticUtils = org.ElvoMex.Core.Utils.StaticUtils;

namespace SolreTec.Common.Device
{
    public class MultiDeviceManager : ADeviceManager
    {
        public override string DeviceFileName => "players_multi.device";

        private List<IMultiDeviceModule> _modules = new List<IMultiDeviceModule>();

        public MultiDeviceManager()
        {
            AddAwake(AwakeThis);
            AddDestroy(OnDestroyThis);
            AddLoop(RefreshDevices, 2f, 0.2f);
            AddOne(() => _isReady = true, 0.1f);
        }

        private void AwakeThis()
        {
            _modules.Add(new MouseRavingBotsModule());
            _modules.Add(new JoystickRewiredModule());
            // Each module receives RefreshDevices as its callback, so a module can request a
            // refresh itself.
            _modules.ForEach(m => m.InitInputState(gameObject, RefreshDevices));
        }

        protected override void StartThis()
        {
            base.StartThis();
            RefreshDevices();
            AutoBind("OnUpdateDevicesList", RefreshDevices);
        }

        bool _isReady = false;

        protected override void Update()
        {
            base.Update();
            if (!_isReady) return;
            UpdateInput();
        }

        private void OnDestroyThis()
        {
            _modules.ForEach(m => m.Dispose());
        }

        public void RefreshDevices()
        {
            if (!_isReady) return;
            var list = _modules.SelectMany(m => m.UpdateDeviceList()).ToList();
            Refresh(list);
        }

        public void UpdateInput()
        {
            // A missing "DeviceAvailable" setting counts as true, and false stops all input
            // polling.
            if (!Settings.Model.GetBool("DeviceAvailable",true)) return;
            _modules.ForEach(m =>
            {
                // A null event list from a module is skipped.
                m.UpdateInput()?.ForEach(SendEvent);
            });
        }

        private void SendEvent(DeviceInputEvent inputEvent)
        {
            // Events without a code, or from a device not assigned to any player, are dropped, and
            // only Down counts as pressed.
            if(inputEvent.CustomInputCode == ECustomInputCode.None) return;
            var player = playerDevices.FirstOrDefault(player => player.DeviceId == inputEvent.DeviceId);
            if(player ==null) return;
            OnDeviceEvent(player, inputEvent.CustomInputCode, inputEvent.Mode == EButtonMode.Down);
        }
    }
}
