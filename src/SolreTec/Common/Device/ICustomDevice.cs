/*
 * Defines the contracts for input devices, for a module that tracks several devices and for
 * subscribers to player device updates. It also holds the enums that name buttons, button modes,
 * input manager kinds, device kinds and player colours. A device exposes a fixed identity and a
 * player device that can be set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SolreTec.Common.Device
{
    public interface ICustomDevice
    {
        long Id { get; }
        string Name { get; }
        string Location { get; }
        EDeviceType DeviceType { get; }
        APlayerDevice PlayerDevice { get; set; }
    }

    public interface IMultiDeviceModule
    {
        void InitInputState(GameObject go, UnityAction updateDevices);
        List<ICustomDevice> UpdateDeviceList();
        List<DeviceInputEvent> UpdateInput();
        /// <summary>
        /// IMultiDeviceModule does not extend IDisposable, so Dispose must be called directly
        /// rather than through a using statement.
        /// </summary>
        void Dispose();
    }
    
    public enum ECustomInputCode
    {
        /// <summary>
        /// None is -100, so default(ECustomInputCode) is 0, which equals FirstButton, not None.
        /// </summary>
        None = -100,
        FirstButton = 0,
        SecondButton = 1,
        DoubleButton = 2,
        ScrollMoveDown = 3,
        ScrollMoveUp = 4,
        /// <summary>
        /// The main action of the lobby and of each game: devices report it as FirstButton.
        /// </summary>
        PullButton = FirstButton,
        /// <summary>
        /// These aliases all equal FirstButton, so a switch cannot list any two of them as case
        /// labels.
        /// </summary>
        Select = FirstButton,
        ClickButton = FirstButton,
        StartButton = FirstButton,
    }
        
    public enum EButtonMode
    {
        None,
        Up,
        Down,
        /// <summary>
        /// The names the seat and the buttons use for the same modes.
        /// </summary>
        Callback = Down,
        Release = Up,
        /// <summary>
        /// NoChange is 0, the default value of EButtonMode.
        /// </summary>
        NoChange = None,
    }

    public interface IPlayerDeviceSubscriber
    {
        void PlayerDeviceUpdate(APlayerDevice device);
    }

    public enum EInputManagerType
    {
        Mouse,
        Keyboard,
        RewiredJs,
        Fake,
        Multi,
    }
    
    public enum EDeviceType
    {
        Mouse,
        Joystick,
    }
    
    public enum EPlayerColor
    {
        None,
        Yellow,
        Orange,
        Red,
        Green,
        Blue,
        Purple,
        Cyan,
        Black,
        White,
    }
}
