/*
 * Stands in for Microsoft.Xna.Framework.Storage.StorageDevice (XNA 4; Xbox 360 and Windows only,
 * not in MonoGame). A device is a folder on disk, the save root: each container opened on it is a
 * folder of that name under the root. SaveRoot is a setting; it defaults to SavedGames under the
 * user's local application data folder (~/.local/share on Linux), and tests may point it
 * elsewhere before a device is chosen. There is no selector to show: BeginShowSelector and
 * BeginOpenContainer complete at once and call their callback before they return. The player
 * given to the selector does not change the folder.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        public static string SaveRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SavedGames");

        private readonly string _Root;

        private StorageDevice(string in_Root)
        {
            _Root = in_Root;
        }

        /// <summary>
        /// True while the device's save root folder is there.
        /// </summary>
        public bool IsConnected
        {
            get { return Directory.Exists(_Root); }
        }

        /// <summary>
        /// Bytes free to this user on the drive that holds the save root.
        /// </summary>
        public long FreeSpace
        {
            get { return new DriveInfo(_Root).AvailableFreeSpace; }
        }

        /// <summary>
        /// Chooses the device at SaveRoot, creating the folder if it is missing.
        /// </summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex in_Player, AsyncCallback in_Callback, object in_State)
        {
            Directory.CreateDirectory(SaveRoot);
            return Complete(new StorageDevice(SaveRoot), in_Callback, in_State);
        }

        public static StorageDevice EndShowSelector(IAsyncResult in_Result)
        {
            return ((Task<StorageDevice>)in_Result).Result;
        }

        /// <summary>
        /// Opens the container folder named in_DisplayName under the save root, creating it if it
        /// is missing.
        /// </summary>
        public IAsyncResult BeginOpenContainer(string in_DisplayName, AsyncCallback in_Callback, object in_State)
        {
            string folder = Path.Combine(_Root, in_DisplayName);
            Directory.CreateDirectory(folder);
            return Complete(new StorageContainer(folder), in_Callback, in_State);
        }

        public StorageContainer EndOpenContainer(IAsyncResult in_Result)
        {
            return ((Task<StorageContainer>)in_Result).Result;
        }

        // A finished task is the IAsyncResult: it carries the state and the result.
        private static IAsyncResult Complete<T>(T in_Result, AsyncCallback in_Callback, object in_State)
        {
            TaskCompletionSource<T> completion = new TaskCompletionSource<T>(in_State);
            completion.SetResult(in_Result);
            if (in_Callback != null)
                in_Callback(completion.Task);
            return completion.Task;
        }
    }
}
