/*
 * The storage device the title saves to, chosen for one player. PromptForDevice shows the device
 * selector; when a connected device comes back, the DeviceReady handler is called with this
 * SaveDevice as sender. ForcedIsReady asks the device itself, each time, whether it is still
 * there. OpenContainer opens a container on it; dispose the container when done.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Peldeza.Engine;

namespace Peldeza.Storage
{
    public class SaveDevice
    {
        public SaveDevicePromptState state = SaveDevicePromptState.None;
        public StorageDevice storageDevice;
        private EventHandler<EventArgs> DeviceReady;

        /// <summary>
        /// True when a device was chosen and is still connected.
        /// </summary>
        public bool ForcedIsReady
        {
            get { return storageDevice != null && storageDevice.IsConnected; }
        }

        public void PromptForDevice(PlayerIndex in_Player, EventHandler<EventArgs> in_OnDeviceReady)
        {
            DeviceReady = in_OnDeviceReady;
            state = SaveDevicePromptState.ShowSelector;
            StorageDevice.BeginShowSelector(in_Player, DeviceSelected, null);
        }

        private void DeviceSelected(IAsyncResult in_Result)
        {
            storageDevice = StorageDevice.EndShowSelector(in_Result);
            if (!ForcedIsReady)
            {
                state = SaveDevicePromptState.FailedToCreate;
                return;
            }
            state = SaveDevicePromptState.None;
            if (DeviceReady != null)
                DeviceReady(this, EventArgs.Empty);
        }

        /// <summary>
        /// The container of that name on the chosen device, or null when there is no device.
        /// </summary>
        public StorageContainer OpenContainer(string in_ContainerName)
        {
            return g_SaveManager.GET.OpenContainer(ref storageDevice, in_ContainerName);
        }
    }
}
