using System;
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Settings;
using org.ElvoMex.Tools.Internal;

namespace SolreTec.Common.Device
{
    /// <summary>
    /// The base of the device managers. It pairs each device its subclass finds with a player's
    /// device, which has a seat from 1, publishes them as the global "PlayersDevices" and saves
    /// them to DeviceFileName in DataFolder. The saved list is loaded back on Awake, so a known
    /// device keeps its seat and keys. A device no longer found stays in the list with id -1,
    /// until a new device takes its place.
    /// </summary>
    public abstract class ADeviceManager : Binder
    {
        public static string DataFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "data");

        protected List<APlayerDevice> playerDevices = new List<APlayerDevice>();

        public virtual string DeviceFileName { get; set; }

        private string FilePath => DataSaver.CombineEndPoint(DataFolder, DeviceFileName);

        protected ADeviceManager()
        {
            AddAwake(Load);
            AddStart(StartThis);
        }

        /// <summary>
        /// Publishes the devices known so far.
        /// </summary>
        protected virtual void StartThis() => Publish();

        protected void Refresh(List<ICustomDevice> devices)
        {
            foreach (var player in playerDevices)
            {
                player.DeviceId = -1;
                player.Device = null;
            }

            foreach (var device in devices)
            {
                var player = playerDevices.FirstOrDefault(p => p.Location == device.Location);
                if (player == null)
                {
                    // A new device takes a free place; once places 1..MaxPlayerCount are all saved, it
                    // takes the first of them whose device is not connected.
                    var max = Model.Get("MaxPlayerCount", 8);
                    var seat = Enumerable.Range(1, playerDevices.Count + 1).First(i => playerDevices.All(p => p.PlayerIndex != i));
                    var gone = seat > max ? playerDevices.FirstOrDefault(p => p.PlayerIndex <= max && devices.All(d => d.Location != p.Location)) : null;
                    if (gone != null) seat = gone.PlayerIndex;
                    player = new APlayerDevice
                    {
                        PlayerIndex = seat, Location = device.Location,
                        DeviceKeyboardData = new DeviceKeyboardData { ColorType = GlobalCfg.GetPlayerColorAtIndex(seat) },
                    };
                    if (gone != null) playerDevices[playerDevices.IndexOf(gone)] = player;
                    else playerDevices.Add(player);
                }

                player.DeviceId = device.Id;
                player.Name = device.Name;
                player.Device = device;
                device.PlayerDevice = player;
            }

            Publish();
            Save();
        }

        private void Publish()
        {
            GlobalModel.SilentSet("PlayersDevices", playerDevices);
            GlobalModel.Refresh("PlayersDevices");
        }

        protected void OnDeviceEvent(APlayerDevice device, ECustomInputCode code, bool down)
        {
            if (device == null) return;
            if (down) device.Down(code);
            else device.Up(code);
        }

        protected void Save()
        {
            if (string.IsNullOrEmpty(DeviceFileName)) return;
            if (!DataSaver.IsExistsDirectory(DataFolder)) DataSaver.CreateDirectory(DataFolder);
            DataSaver.Save(playerDevices, FilePath);
        }

        private void Load()
        {
            if (string.IsNullOrEmpty(DeviceFileName) || !DataSaver.IsExists(FilePath)) return;
            playerDevices = DataSaver.Load<List<APlayerDevice>>(FilePath) ?? new List<APlayerDevice>();
            playerDevices.ForEach(p => p.DeviceId = -1);
        }
    }
}
