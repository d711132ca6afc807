/*
 * The save manager the engine uses (GET). It keeps each file in the title's storage container on
 * the device that SaveDevice holds, at the path it is given (for example
 * "Settings\Engine.settings"); folders on the way are created when saving. Every call opens the
 * container and disposes it when done. Until Startup has got a device, loads and saves give false
 * and nothing is found. Startup takes the title name as the container's name and in_DoOnSave to
 * run at the start of every save (PeldezaGame shows its hourglass there).
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Peldeza.Storage;

namespace Peldeza.Engine
{
    public class g_SaveManager : ISaveManager
    {
        public static g_SaveManager GET = new g_SaveManager();
        public static SaveDevice SaveDevice = new SaveDevice();

        private string TitleName;
        private Action DoOnSave;

        public override void Startup(Game in_Game, PlayerIndex in_CurrentPlayerIndex, EventHandler<EventArgs> inOnDeviceReady, string in_TitleName, Action in_DoOnSave)
        {
            TitleName = in_TitleName;
            DoOnSave = in_DoOnSave;
            SaveDevice.PromptForDevice(in_CurrentPlayerIndex, inOnDeviceReady);
        }

        public override StorageContainer OpenContainer(ref StorageDevice in_StorageDevice, string containerName)
        {
            if (in_StorageDevice == null || !in_StorageDevice.IsConnected)
                return null;
            IAsyncResult result = in_StorageDevice.BeginOpenContainer(containerName, null, null);
            result.AsyncWaitHandle.WaitOne();
            return in_StorageDevice.EndOpenContainer(result);
        }

        #region Load

        public override bool Load(string in_FileNameAndDirectory, LoadTaskBinaryReader in_LoadTask)
        {
            return LoadFromStream(in_FileNameAndDirectory, stream => in_LoadTask(new BinaryReader(stream)));
        }

        public override bool Load(string in_FileNameAndDirectory, LoadTaskBinaryReaderWithVersion in_LoadTask)
        {
            return LoadFromStream(in_FileNameAndDirectory, stream => in_LoadTask(new BinaryReader(stream), Byte.MaxValue));
        }

        public override bool Load(string in_FileNameAndDirectory, LoadTaskStreamReader in_LoadTask)
        {
            return LoadFromStream(in_FileNameAndDirectory, stream => in_LoadTask(new StreamReader(stream)));
        }

        public override bool Load(string in_FileNameAndDirectory, StreamTask in_StreamTask)
        {
            return LoadFromStream(in_FileNameAndDirectory, in_StreamTask);
        }

        private bool LoadFromStream(string in_FileNameAndDirectory, StreamTask in_StreamTask)
        {
            RecentFileAndDirectory = in_FileNameAndDirectory;
            try
            {
                using (StorageContainer container = SaveDevice.OpenContainer(TitleName))
                {
                    if (container == null || !container.FileExists(in_FileNameAndDirectory))
                        return false;
                    using (Stream stream = container.OpenFile(in_FileNameAndDirectory, FileMode.Open))
                    {
                        in_StreamTask(stream);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Save

        public override bool Save(string in_FileNameAndDirectory, bool in_UseSaveFileProtection, SaveTaskBinaryWriter in_SaveTask)
        {
            return SaveToStream(in_FileNameAndDirectory, in_UseSaveFileProtection,
                stream =>
                {
                    BinaryWriter writer = new BinaryWriter(stream);
                    in_SaveTask(writer);
                    writer.Flush();
                });
        }

        public override bool Save(string in_FileNameAndDirectory, bool in_UseSaveFileProtection, SaveTaskStreamWriter in_SaveTask)
        {
            return SaveToStream(in_FileNameAndDirectory, in_UseSaveFileProtection,
                stream =>
                {
                    StreamWriter writer = new StreamWriter(stream);
                    in_SaveTask(writer);
                    writer.Flush();
                });
        }

        public override bool Save(string in_FileNameAndDirectory, bool in_UseSaveFileProtection, StreamTask in_StreamTask)
        {
            return SaveToStream(in_FileNameAndDirectory, in_UseSaveFileProtection, in_StreamTask);
        }

        /// <summary>
        /// With in_UseSaveFileProtection the task writes into memory first, and the file is
        /// replaced only once the task has finished, so a task that throws leaves the earlier file
        /// as it was. Without it the task writes straight into the new file.
        /// </summary>
        private bool SaveToStream(string in_FileNameAndDirectory, bool in_UseSaveFileProtection, StreamTask in_StreamTask)
        {
            if (SaveDeviceCorrupted)
                return false;
            if (DoOnSave != null)
                DoOnSave();
            try
            {
                using (StorageContainer container = SaveDevice.OpenContainer(TitleName))
                {
                    if (container == null)
                        return false;

                    int folderEnd = in_FileNameAndDirectory.LastIndexOfAny(new[] { '\\', '/' });
                    if (folderEnd > 0)
                    {
                        string folder = in_FileNameAndDirectory.Substring(0, folderEnd);
                        if (!container.DirectoryExists(folder))
                            container.CreateDirectory(folder);
                    }

                    if (in_UseSaveFileProtection)
                    {
                        MemoryStream memory = new MemoryStream();
                        in_StreamTask(memory);
                        using (Stream file = container.CreateFile(in_FileNameAndDirectory))
                        {
                            memory.WriteTo(file);
                        }
                    }
                    else
                    {
                        using (Stream file = container.CreateFile(in_FileNameAndDirectory))
                        {
                            in_StreamTask(file);
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Delete

        public override int Delete(ref Queue<string> in_FileNamesAndDirectories)
        {
            using (StorageContainer container = SaveDevice.OpenContainer(TitleName))
            {
                if (container == null)
                    return 0;
                int deletedCount = 0;
                while (in_FileNamesAndDirectories.Count > 0)
                {
                    string nextFile = in_FileNamesAndDirectories.Dequeue();
                    if (container.FileExists(nextFile))
                    {
                        container.DeleteFile(nextFile);
                        deletedCount++;
                    }
                }
                return deletedCount;
            }
        }

        /// <summary>
        /// With in_DeleteFolders in_FileNameAndDirectory names a folder: its files and sub folders
        /// go, except excluded files and the folders that still hold them. Otherwise it names a
        /// file, which is not deleted if excluded. Gives false when there was no such folder or
        /// file, or the file is excluded.
        /// </summary>
        public override bool Delete(string in_FileNameAndDirectory, bool in_DeleteFolders, params string[] in_ExcludedFileType)
        {
            using (StorageContainer container = SaveDevice.OpenContainer(TitleName))
            {
                if (container == null)
                    return false;

                if (in_DeleteFolders)
                {
                    if (!container.DirectoryExists(in_FileNameAndDirectory))
                        return false;
                    DeleteFolderContents(container, in_FileNameAndDirectory, true, in_ExcludedFileType);
                    DeleteFolderIfEmpty(container, in_FileNameAndDirectory);
                    return true;
                }

                if (!container.FileExists(in_FileNameAndDirectory))
                    return false;
                if (IsExcluded(in_FileNameAndDirectory, in_ExcludedFileType))
                    return false;
                container.DeleteFile(in_FileNameAndDirectory);
                return true;
            }
        }

        public override void PurgeSaveData(bool in_Folders, params string[] in_ExcludedFileType)
        {
            using (StorageContainer container = SaveDevice.OpenContainer(TitleName))
            {
                if (container == null)
                    return;
                DeleteFolderContents(container, "", in_Folders, in_ExcludedFileType);
            }
        }

        /// <summary>
        /// Deletes the files in the folder ("" is the container itself) that are not excluded, and
        /// with in_Folders also each sub folder the same way, removing those left empty.
        /// </summary>
        private static void DeleteFolderContents(StorageContainer in_Container, string in_Folder, bool in_Folders, string[] in_ExcludedFileType)
        {
            string pattern = in_Folder.Length == 0 ? "*" : in_Folder + "/*";
            string[] fileNames = in_Container.GetFileNames(pattern);
            for (int i = 0; i < fileNames.Length; i++)
            {
                if (!IsExcluded(fileNames[i], in_ExcludedFileType))
                    in_Container.DeleteFile(fileNames[i]);
            }

            if (!in_Folders)
                return;

            string[] folderNames = in_Container.GetDirectoryNames(pattern);
            for (int i = 0; i < folderNames.Length; i++)
            {
                DeleteFolderContents(in_Container, folderNames[i], true, in_ExcludedFileType);
                DeleteFolderIfEmpty(in_Container, folderNames[i]);
            }
        }

        private static void DeleteFolderIfEmpty(StorageContainer in_Container, string in_Folder)
        {
            if (in_Container.GetFileNames(in_Folder + "/*").Length == 0 && in_Container.GetDirectoryNames(in_Folder + "/*").Length == 0)
                in_Container.DeleteDirectory(in_Folder);
        }

        private static bool IsExcluded(string in_FileName, string[] in_ExcludedFileType)
        {
            for (int i = 0; i < in_ExcludedFileType.Length; i++)
            {
                if (in_FileName.Contains(in_ExcludedFileType[i]))
                    return true;
            }
            return false;
        }

        #endregion

        public override bool FileExists(string in_FileName)
        {
            using (StorageContainer container = SaveDevice.OpenContainer(TitleName))
            {
                return container != null && container.FileExists(in_FileName);
            }
        }

        public override bool DirectoryExists(string in_FileName)
        {
            using (StorageContainer container = SaveDevice.OpenContainer(TitleName))
            {
                return container != null && container.DirectoryExists(in_FileName);
            }
        }
    }
}
