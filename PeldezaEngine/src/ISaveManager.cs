/*
 * What every save manager offers: files named by a path with folders (for example
 * "Settings\Engine.settings") are loaded and saved through tasks that read or write the data, and
 * can be checked for, deleted and purged. g_SaveManager keeps them in the title's storage
 * container; ManagedMemoryZipFile keeps them as entries of a zip held in memory. Each Load and Save
 * returns false when the file could not be read or written; a task that throws also gives false.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace Peldeza.Storage
{
    public abstract class ISaveManager
    {
        /// <summary>
        /// The file that was last asked for by a Load, kept so that an error can name it.
        /// </summary>
        public string RecentFileAndDirectory;

        /// <summary>
        /// Set once the save system has failed on this manager; it writes nothing more after that.
        /// </summary>
        public bool SaveDeviceCorrupted;

        /// <summary>
        /// Gets the storage device for in_CurrentPlayerIndex ready and calls inOnDeviceReady when it
        /// is; in_DoOnSave runs at the start of every save.
        /// </summary>
        public abstract void Startup(Game in_Game, PlayerIndex in_CurrentPlayerIndex, EventHandler<EventArgs> inOnDeviceReady, string in_TitleName, Action in_DoOnSave);

        /// <summary>
        /// Opens the container of that name on the device, or gives null when it cannot.
        /// </summary>
        public abstract StorageContainer OpenContainer(ref StorageDevice in_StorageDevice, string containerName);

        public abstract bool Load(string in_FileNameAndDirectory, LoadTaskBinaryReader in_LoadTask);

        public abstract bool Load(string in_FileNameAndDirectory, LoadTaskBinaryReaderWithVersion in_LoadTask);

        public abstract bool Load(string in_FileNameAndDirectory, LoadTaskStreamReader in_LoadTask);

        public abstract bool Load(string in_FileNameAndDirectory, StreamTask in_StreamTask);

        /// <summary>
        /// With in_UseSaveFileProtection an earlier file of that name is kept if the task fails.
        /// </summary>
        public abstract bool Save(string in_FileNameAndDirectory, bool in_UseSaveFileProtection, SaveTaskBinaryWriter in_SaveTask);

        public abstract bool Save(string in_FileNameAndDirectory, bool in_UseSaveFileProtection, SaveTaskStreamWriter in_SaveTask);

        public abstract bool Save(string in_FileNameAndDirectory, bool in_UseSaveFileProtection, StreamTask in_StreamTask);

        /// <summary>
        /// Deletes each file named in the queue, emptying it, and gives how many were there.
        /// </summary>
        public abstract int Delete(ref Queue<string> in_FileNamesAndDirectories);

        /// <summary>
        /// Deletes the file, or with in_DeleteFolders the folder and what it holds; files whose
        /// names contain one of in_ExcludedFileType are kept.
        /// </summary>
        public abstract bool Delete(string in_FileNameAndDirectory, bool in_DeleteFolders, params string[] in_ExcludedFileType);

        public abstract bool FileExists(string in_FileName);

        public abstract bool DirectoryExists(string in_FileName);

        /// <summary>
        /// Deletes every saved file, and with in_Folders every folder too, keeping files whose names
        /// contain one of in_ExcludedFileType.
        /// </summary>
        public abstract void PurgeSaveData(bool in_Folders, params string[] in_ExcludedFileType);
    }
}
