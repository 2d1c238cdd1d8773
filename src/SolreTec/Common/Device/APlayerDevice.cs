/*
 * Tracks one player's input device: its id, name, location, seat index and key data are
 * serialized, while a live held-state table turns raw presses and releases into per-seat events.
 * Down and Up update the table, drop repeats and fold a held first-plus-second press into one
 * DoubleButton event. Each accepted change goes to InvokeKeyDown or InvokeKeyUp, which log it and
 * raise the event named after the seat.
 */
using log4net;

using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using org.ElvoMex.Core;
using UnityEngine;
using YamlDotNet.Serialization;

namespace SolreTec.Common.Device
{
    [Serializable]
    public class APlayerDevice
    {
        [YamlIgnore] private static ILog _log = LogManager.GetLogger("PLAYERS_INPUT");

        [SerializeField] private long id;
        [SerializeField] private string name;
        [SerializeField] private string path;
        [SerializeField] private int playerIndex;
        [SerializeField] private long disableOrder;
        [SerializeField] private DeviceKeyboardData deviceKbKeys;

        /// <summary>
        /// The constructor sets id to -1, so a device counts as connected only after a non-negative
        /// DeviceId is assigned.
        /// </summary>
        [YamlIgnore] public bool IsConnected => id > -1;

        public long DisableOrder
        {
            get => disableOrder;
            set => disableOrder = value;
        }

        public int PlayerIndex
        {
            get => playerIndex;
            set => playerIndex = value;
        }

        public long DeviceId
        {
            get => id;
            set => id = value;
        }

        public string Location
        {
            get => path;
            set => path = value;
        }

        public string Name
        {
            get => name;
            set => name = value;
        }

        public DeviceKeyboardData DeviceKeyboardData
        {
            get => deviceKbKeys;
            set => deviceKbKeys = value;
        }

        [YamlIgnore] public ICustomDevice Device = null;

        /// <summary>
        /// Held state per input code; codes outside these five are added as false on first use by
        /// Down, Up or HardSetBtnValue.
        /// </summary>
        [YamlIgnore] private Dictionary<ECustomInputCode, bool> _btns = new Dictionary<ECustomInputCode, bool>()
        {
            { ECustomInputCode.FirstButton, false },
            { ECustomInputCode.SecondButton, false },
            { ECustomInputCode.DoubleButton, false },
            { ECustomInputCode.ScrollMoveDown, false },
            { ECustomInputCode.ScrollMoveUp, false },
        };

        public APlayerDevice()
        {
            id = -1;
            name = "";
            path = "";
        }
        
        public void Down( ECustomInputCode btn )
        {
            _btns.TryAdd(btn, false);
            // A press of a button already held is ignored, so no second down event fires.
            if ( _btns[btn] ) return;
            _btns[btn] = true;

            // Holding both buttons replaces them with DoubleButton: FirstButton down fires
            // FirstButton, then SecondButton down clears both flags and fires only DoubleButton,
            // so the first release then fires DoubleButton up and the second fires nothing.
            if ( _btns[ECustomInputCode.FirstButton] && _btns[ECustomInputCode.SecondButton] )
            {
                _btns[ECustomInputCode.FirstButton] = false;
                _btns[ECustomInputCode.SecondButton] = false;

                _btns[ECustomInputCode.DoubleButton] = true;
                InvokeKeyDown(ECustomInputCode.DoubleButton);
            }
            else
                InvokeKeyDown(btn);
        }

        public void Up( ECustomInputCode btn )
        {
            _btns.TryAdd(btn, false);
            if ( _btns[btn] )
            {
                _btns[btn] = false;
                InvokeKeyUp(btn);
            }

            // Any release of any code ends an active DoubleButton, even when the released code was
            // not flagged as held.
            if ( _btns[ECustomInputCode.DoubleButton] )
            {
                _btns[ECustomInputCode.DoubleButton] = false;
                InvokeKeyUp(ECustomInputCode.DoubleButton);
            }
        }

        public void InvokeKeyDown( ECustomInputCode btn )
        {
            Log(btn, true);
            // The event name carries the seat, e.g. playerIndex 2 raises "OnP2DeviceBtn" with the
            // code and true.
            Settings.Model.EventManager.Invoke($"OnP{playerIndex}DeviceBtn", btn, true);
        }

        public void InvokeKeyUp( ECustomInputCode btn )
        {
            Log(btn, false);
            Settings.Model.EventManager.Invoke($"OnP{playerIndex}DeviceBtn", btn, false);
        }

        /// <summary>
        /// Changes the held flag without raising events, so the next Down or Up is judged against
        /// this value.
        /// </summary>
        public void HardSetBtnValue( ECustomInputCode btn, bool value )
        {
            _btns.TryAdd(btn, false);
            _btns[btn] = value;
        }

        public override string ToString()
        {
            return $"APlayerDevice: {name} {path} {id} {playerIndex} {disableOrder}";
        }

        void Log( ECustomInputCode btn, bool down )
        {
            // The uint cast sends codes with numeric values 0 to 2 to Info and all others,
            // negatives included, to Debug.
            if ( (uint)btn <= 2 )
            {
                _log.Info($"OnDeviceEvent Player:{playerIndex} Btn:{(int)btn} / {down}");
            }
            else
                _log.Debug($"OnDeviceEvent Player:{playerIndex} Btn:{(int)btn} / {down}");
        }
    }
}
