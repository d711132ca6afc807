/*
 * Keeps a zip archive in an expandable in-memory stream and serves it through the engine's
 * save-manager interface, so save data is read, written and deleted as archive entries rather than
 * as device files. Data usually enters through FillZipFromFile or LoadFromStream, which copy an
 * archive into _DataMemoryStream and open ZIP over it. The Load overloads hand an entry's stream
 * to a caller callback. The Save overloads capture callback output in a MemoryStream and add it as
 * an uncompressed entry. Writes belong between BeginSave (BeginUpdate) and EndSave (CommitUpdate),
 * and if ZIP is missing either one shows a device error dialog. AggregateDirectoryIntoZip works
 * the other way: it packs a container directory into ZIP, can write the result to disk, and then
 * closes the archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Peldeza.Storage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Salient.SharpZipLib;

namespace Peldeza.Engine
{
    public class ManagedMemoryZipFile : ISaveManager
    {

        /// <summary>
        /// Each Load overload puts this prefix before the requested name when it records the name
        /// in RecentFileAndDirectory.
        /// </summary>
        const string c_NamePart = "...//";

        #region Types

        /// <summary>
        /// ShowErrorDialog appends these codes to the dialog title, one for each ZipSaveErrorTypes
        /// case it handles; Unknown and any case it does not list fall through to ErrorCode_Unkown.
        /// </summary>
        public const string ErrorCode_NullOnBegin = @"Delta-1";
        public const string ErrorCode_NullOnEnd = @"Gamma-2";
        public const string ErrorCode_Full = @"Omega-3";
        public const string ErrorCode_Disconnected = @"Sigma-4";
        public const string ErrorCode_Unkown = @"Theta-5";
        public const string ErrorCode_ExceptionOnEvaluation = @"Pigeon-6";


        #endregion

        /// <summary>
        /// Guards only the reading and writing of the _ZipFile reference. It does not serialise
        /// work on the archive itself; the static ZipSystemLock does that for the Load and Save
        /// overloads.
        /// </summary>
        readonly object LockObject = new object();
        /// <summary>
        /// AggregateDirectoryIntoZip appends this to a directory name to build its directory and
        /// file search patterns.
        /// </summary>
        private string WildCard = "/*";
        private ZipFile _ZipFile;
        /// <summary>
        /// Every access reads the field again under the lock, so code that reads ZIP several times
        /// in a row can get different archives if another thread replaces it in between.
        /// </summary>
        public ZipFile ZIP
        {
            get
            {
                ZipFile zip;
                lock (LockObject)
                    zip = _ZipFile;
                return zip;
            }
            set
            {
                lock (LockObject)
                    _ZipFile = value;
            }
        }

        /// <summary>
        /// 1024 * 1024 * 32 = 33,554,432 bytes. GetDeviceErrorCode reports DeviceFull when the
        /// device has less free space than this.
        /// </summary>
        const long MinimumFreeSpaceErrorThresholdBytes = 1024 * 1024 * 32;

        /// <summary>
        /// LoadFromStream assigns this backing store. WriteZipToDisk reads its raw _buffer
        /// directly, and AggregateDirectoryIntoZip rewinds it; the static CreateZip overloads never
        /// set it.
        /// </summary>
        public MicroMemoryStream _DataMemoryStream;
        /// <summary>
        /// Returns false when the file is absent or when the save manager's Load reports failure.
        /// On success, LoadFromStream has copied the file into memory and opened it as ZIP.
        /// </summary>
        public bool FillZipFromFile(string in_DirectoryAndFileName)
        {
            bool success = false;
            if (g_SaveManager.GET.FileExists(in_DirectoryAndFileName))
            {
                success = g_SaveManager.GET.Load(in_DirectoryAndFileName, new StreamTask(LoadFromStream));
            }
            return success;
        }

        /// <summary>
        /// IsStreamOwner is cleared before Close so closing the archive leaves the backing stream
        /// open. Setting ZIP to null afterwards makes every other member treat the instance as
        /// having no archive.
        /// </summary>
        public void ClearZipFile()
        {
            if (ZIP == null)
                return;

            ZIP.IsStreamOwner = false;
            ZIP.Close();
            ZIP = null;
        }

        /// <summary>
        /// Static helper that creates a fresh expandable stream at position 0 and an archive that
        /// does not own it. The caller gets both and must keep the stream alive for as long as the
        /// archive is used.
        /// </summary>
        public static ZipFile CreateZip(out MicroMemoryStream out_MemoryStream)
        {
            out_MemoryStream = new MicroMemoryStream();
            out_MemoryStream.Position = 0;
            out_MemoryStream._expandable = true;
            ZipFile zipToReturn = new ZipFile(out_MemoryStream) { IsStreamOwner = false };
            return zipToReturn;
        }

        /// <summary>
        /// Same as the overload above but uses the caller's stream; its position is left as it is.
        /// </summary>
        public static ZipFile CreateZip(MicroMemoryStream in_MemoryStream)
        {
            in_MemoryStream._expandable = true;
            ZipFile zipToReturn = new ZipFile(in_MemoryStream) { IsStreamOwner = false };
            return zipToReturn;
        }

        /// <summary>
        /// Adds each missing folder inside one BeginSave/EndSave update. FindEntry looks for the
        /// name with a trailing slash and ignoreCase true, so "Saves" is skipped when "saves/"
        /// already exists. If BeginSave fails, nothing is added and EndSave is not called.
        /// </summary>
        private void CreateDirectoriesInZIP(List<string> in_Folders)
        {
            if (!BeginSave())
                return;
            try
            {
                for (int i = 0; i < in_Folders.Count; i++)
                {
                    int zIndex = ZIP.FindEntry(in_Folders[i] + @"/", true);
                    if (zIndex == -1)
                        ZIP.AddDirectory(in_Folders[i]);
                }
            }
            finally
            {
                // Runs even when AddDirectory throws, so an update that has begun is always
                // committed.
                EndSave();
            }
        }

        /// <summary>
        /// Copies the whole input into a new expandable memory stream and opens the archive over
        /// that copy, so the caller's stream is not needed afterwards. Any earlier ZIP and backing
        /// stream are replaced.
        /// </summary>
        public void LoadFromStream(Stream in_Stream)
        {
            _DataMemoryStream = new MicroMemoryStream();
            _DataMemoryStream.Position = 0;
            _DataMemoryStream._expandable = true;
            IsolatedStreamUtilities.CopyTo(in_Stream, _DataMemoryStream);
            ZIP = new ZipFile(_DataMemoryStream);
        }

        private void ResultHandler(TestStatus status, string message)
        {
            bool success = status.EntryValid;
        }

        /// <summary>
        /// Does nothing when there is no archive or the device has been marked corrupted. Any null
        /// entry makes it throw, with the null count and the total count in the message.
        /// </summary>
        public void WriteZipToDisk(Stream in_Stream)
        {
            if (ZIP == null)
                return;

            if (SaveDeviceCorrupted)
                return;

            int numNullUnprotectedEntries = 0;
            for (int i = 0; i < ZIP.Count; i++)
            {
                if (ZIP.Entries[i] == null)
                    numNullUnprotectedEntries++;
            }

            if (numNullUnprotectedEntries > 0)
                throw new Exception(@"Null elements found in Zip File: " + numNullUnprotectedEntries + @" / " + ZIP.Entries.GetCount());

            // Write reads the raw buffer from index 0 and stops at Length, because the buffer can
            // be larger than the data. For example, a 4096-byte buffer holding 2500 bytes writes
            // 2500 bytes.
            _DataMemoryStream.Position = 0;
            byte[] buffer = _DataMemoryStream._buffer;
            in_Stream.Write(buffer, 0, (int)_DataMemoryStream.Length);
        }

        /// <summary>
        /// Wraps the stream as the entry's data source and stores it uncompressed. Returns false
        /// only when there is no archive; true does not confirm the entry was written.
        /// </summary>
        public bool AddNewEntry(Stream in_NewFile, string in_FileName)
        {
            if (ZIP == null)
                return false;
            ZIP.Add(new StaticStreamSource(in_NewFile), in_FileName, CompressionMethod.Stored);
            return true;
        }

        /// <summary>
        /// Gathers the names of the root directory and its matching subdirectories, filters the
        /// files, reads each one into an entry inside a single update, can write the archive to
        /// disk, and then closes ZIP. Returns false when there is no archive, no container or
        /// BeginSave fails.
        /// </summary>
        public bool AggregateDirectoryIntoZip(string in_DirectoryName, bool in_SaveToDisk, bool in_ExcludeScreenshots, string in_Extension, params string[] in_ExcludedFileType)
        {
            if (ZIP == null)
                return false;
            using (StorageContainer container = g_SaveManager.SaveDevice.OpenContainer(g_EngineConstants.TitleName))
            {
                if (container == null)
                    return false;

                string[] directoryNames = container.GetDirectoryNames(in_DirectoryName + WildCard);
                List<string> allDirectories = new List<string>();
                List<string> allFileNames = new List<string>();
                // Copy the primary directory
                allDirectories.Add(in_DirectoryName);

                // Grab all sub directories
                for (int i = 0; i < directoryNames.Length; i++)
                {
                    // Contains is a case-sensitive substring test, so any directory path that
                    // includes "Screenshots" anywhere is left out.
                    if (in_ExcludeScreenshots)
                    {
                        if (!directoryNames[i].Contains(@"Screenshots"))
                            allDirectories.Add(directoryNames[i]);
                    }
                    else
                        allDirectories.Add(directoryNames[i]);
                    
                }

                for (int i = 0; i < allDirectories.Count; i++)
                {
                    string[] fileNames = container.GetFileNames(allDirectories[i] + WildCard);

                    for (int j = 0; j < fileNames.Length; j++)
                    {
                        bool ignore = false;
                        // The exclusions are substrings too, so ".png" also excludes a file named
                        // "a.png.bak".
                        for (int k = 0; k < in_ExcludedFileType.Length; k++)
                        {
                            if (fileNames[j].Contains(in_ExcludedFileType[k]))
                            {
                                ignore = true;
                                break;
                            }
                        }
                        if (ignore)
                            continue;
                        allFileNames.Add(fileNames[j]);
                    }
                }

                // The update begins only after the names are gathered, so the update covers only
                // reading the files and adding entries.
                if (!BeginSave())
                    return false;
                try
                {
                    // Move all files into the ZIP file
                    for (int i = 0; i < allFileNames.Count; i++)
                    {
                        Stream strm = container.OpenFile(allFileNames[i], FileMode.Open);
                        try
                        {
                            // Strips the root directory and one separator, then switches to
                            // backslashes. For example, root "Slot1" and file "Slot1/World/map"
                            // become "World\map", and since that has no dot it becomes
                            // "World\map.r".
                            string newString = allFileNames[i].Remove(0, in_DirectoryName.Length + 1);
                            newString = newString.Replace('/', '\\');
                            // Since we no longer delete the .r and .s files during GATHER, it causes a crash when we attempt to reextract them.  The below is an unfortunate fix.
                            if (!newString.Contains(@"."))
                                newString += @".r";

                            // The buffer is sized to the whole file and filled with one Read call.
                            Int64 length = strm.Length;
                            byte[] bytes = new byte[length];
                            strm.Read(bytes, 0, (int)length);

                            AddNewEntry(new MicroMemoryStream(bytes, true), newString);
                        }
                        finally
                        {
                            // Each container file is disposed before the next one opens, even when
                            // reading it throws.
                            if (strm != null)
                                strm.Dispose();
                        }
                    }
                }
                finally
                {
                    // Commits the entries that were added even when a file read fails partway
                    // through.
                    EndSave();
                }

                if (in_SaveToDisk)
                {
                    // The target path repeats the directory name. For example, "Slot1" with
                    // extension ".zip" gives "Slot1\Slot1.zip". WriteZipToDisk writes
                    // _DataMemoryStream, the stream LoadFromStream created.
                    Stream fs = container.CreateFile(in_DirectoryName + @"\" + in_DirectoryName + in_Extension);
                    try
                    {
                        WriteZipToDisk(fs);
                    }
                    finally
                    {
                        if (fs != null)
                            fs.Dispose();
                    }
                }

                // The archive is closed whether or not it was written to disk. ZIP is then null,
                // so later Load and Save calls return false until another archive is loaded.
                _DataMemoryStream.Position = 0;
                ZIP.IsStreamOwner = false;
                ZIP.Close();
                ZIP = null;
            }

            return true;
        }

        #region ISaveManager

        /// <summary>
        /// Static, so one lock is shared by all instances. Only the Load and Save overloads take
        /// it; Delete, FileExists and DirectoryExists do not.
        /// </summary>
        static readonly object ZipSystemLock = new object();

        /// <summary>
        /// Startup does nothing and OpenContainer returns null, because this manager works on the
        /// in-memory archive instead of device containers.
        /// </summary>
        public override void Startup(Game in_Game, PlayerIndex in_CurrentPlayerIndex, EventHandler<EventArgs> inOnDeviceReady, string in_TitleName, Action in_DoOnSave)
        {
        }

        public override StorageContainer OpenContainer(ref StorageDevice in_StorageDevice, string containerName)
        {
            return null;
        }

        /// <summary>
        /// Callback for the box shown by ShowErrorDialog. Whatever the user picks, it sets
        /// SaveDeviceCorrupted, and from then on BeginSave, ValidateZip and WriteZipToDisk refuse
        /// to work.
        /// </summary>
        void SaveSystemFailureResponse(IAsyncResult ar)
        {
            int? choice = Guide.EndShowMessageBox(ar);
            SaveDeviceCorrupted = true;

            // Did the user make a selection?
            if (choice.HasValue)
            {
                switch (choice.Value)
                {
                    case 0:
                        break;
                    case 1:
                        break;
                }
            }
        }

        /// <summary>
        /// Enters the static lock, records the prefixed name, and looks up the entry; an exception
        /// from GetEntry leaves ze null, which returns false. The entry stream goes to the callback
        /// through a BinaryReader and is disposed when the callback returns. An exception from the
        /// callback also returns false.
        /// </summary>
        public override bool Load(string in_FileNameAndDirectory, LoadTaskBinaryReader in_LoadTask)
        {
            try
            {
                Monitor.Enter(ZipSystemLock);
                if (ZIP == null)
                {
                    return false;
                }
                RecentFileAndDirectory = c_NamePart + in_FileNameAndDirectory;
                ZipEntry ze = null;
                try
                {
                    ze = ZIP.GetEntry(in_FileNameAndDirectory);
                }
                catch (Exception e)
                {
                    string str = @"Failed to load using binary from Zip: " + in_FileNameAndDirectory + "\n\n" + e;
                };

                if (ze == null)
                {
                    return false;
                }
                try
                {
                    using (Stream mms = ZIP.GetInputStream(ze))
                    {
                        BinaryReader bi = new BinaryReader(mms);
                        in_LoadTask(bi);
                    }
                }
                catch (Exception e)
                {
                    string str = @"Failed to load using binary from Zip: " + in_FileNameAndDirectory + "\n\n" + e;
                    return false;
                }
                return true;
            }
            finally
            {
                Monitor.Exit(ZipSystemLock);
            }
        }
        /// <summary>
        /// Same flow as the BinaryReader overload, but passes Byte.MaxValue as the callback's
        /// second argument.
        /// </summary>
        public override bool Load(string in_FileNameAndDirectory, LoadTaskBinaryReaderWithVersion in_LoadTask)
        {
            try
            {
                Monitor.Enter(ZipSystemLock);
                if (ZIP == null)
                {
                    return false;
                }
                RecentFileAndDirectory = c_NamePart + in_FileNameAndDirectory;
                ZipEntry ze = null;
                try
                {
                    ze = ZIP.GetEntry(in_FileNameAndDirectory);
                }
                catch (Exception e)
                {
                    string str = @"Failed to load using binary from Zip: " + in_FileNameAndDirectory + "\n\n" + e;
                };

                if (ze == null)
                {
                    return false;
                }
                try
                {
                    using (Stream mms = ZIP.GetInputStream(ze))
                    {
                        BinaryReader bi = new BinaryReader(mms);
                        in_LoadTask(bi, Byte.MaxValue);
                    }
                }
                catch (Exception e)
                {
                    string str = @"Failed to load using binary from Zip: " + in_FileNameAndDirectory + "\n\n" + e;
                    return false;
                }
                return true;
            }
            finally
            {
                Monitor.Exit(ZipSystemLock);
            }
        }

        /// <summary>
        /// Unlike the other Load overloads, an exception from GetEntry returns false straight away.
        /// The callback reads the entry through a StreamReader.
        /// </summary>
        public override bool Load(string in_FileNameAndDirectory, LoadTaskStreamReader in_LoadTask)
        {
            try
            {
                Monitor.Enter(ZipSystemLock);
                if (ZIP == null)
                {
                    return false;
                }
                RecentFileAndDirectory = c_NamePart + in_FileNameAndDirectory;
                ZipEntry ze;
                try
                {
                    ze = ZIP.GetEntry(in_FileNameAndDirectory);
                }
                catch (Exception e)
                {
                    string str = @"Failed to load using binary from Zip: " + in_FileNameAndDirectory + "\n\n" + e;
                    return false;
                };

                if (ze == null)
                {
                    return false;
                }
                try
                {
                    using (Stream mms = ZIP.GetInputStream(ze))
                    {
                        StreamReader bi = new StreamReader(mms);
                        in_LoadTask(bi);
                    }
                }
                catch (Exception e)
                {
                    string str = @"Failed to load using streamreader from Zip: " + in_FileNameAndDirectory + "\n\n" + e;
                    return false;
                }
                return true;
            }
            finally
            {
                Monitor.Exit(ZipSystemLock);
            }
        }

        /// <summary>
        /// The callback gets the raw entry stream, which is disposed as soon as the callback
        /// returns, so the callback must copy out anything it needs, as LoadFromStream does.
        /// </summary>
        public override bool Load(string in_FileNameAndDirectory, StreamTask in_StreamTask)
        {
            try
            {
                Monitor.Enter(ZipSystemLock);
                if (ZIP == null)
                {
                    return false;
                }
                RecentFileAndDirectory = c_NamePart + in_FileNameAndDirectory;
                ZipEntry ze = null;

                try
                {
                    ze = ZIP.GetEntry(in_FileNameAndDirectory);
                }
                catch
                {
                    string str = @"Failed to GetEntry: " + in_FileNameAndDirectory + "\n\n";
                }

                if (ze == null)
                {
                    return false;
                }

                try
                {
                    using (Stream mms = ZIP.GetInputStream(ze))
                    {
                        in_StreamTask(mms);
                    }
                }
                catch (Exception e)
                {
                    string str = @"Failed to load using stream from Zip: " + in_FileNameAndDirectory + "\n\n" + e;
                    return false;
                }
                return true;
            }
            finally
            {
                Monitor.Exit(ZipSystemLock);
            }
        }

        /// <summary>
        /// The callback writes through a BinaryWriter into a fresh MemoryStream. The stream is
        /// rewound so the entry's data starts at offset 0, then it is added under the given name.
        /// The outer catch turns any other exception into false.
        /// </summary>
        public override bool Save(string in_FileNameAndDirectory, bool in_UseSaveFileProtection, SaveTaskBinaryWriter in_SaveTask)
        {
            try
            {
                Monitor.Enter(ZipSystemLock);
                if (ZIP == null)
                {
                    return false;
                }

                try
                {
                    Stream strm = new MemoryStream();
                    BinaryWriter bo = new BinaryWriter(strm);
                    in_SaveTask(bo);
                    strm.Position = 0;
                    AddNewEntry(strm, in_FileNameAndDirectory);
                }
                catch (Exception e)
                {
                    string str = @"Failed to save using binary to Zip: " + in_FileNameAndDirectory + "\n\n" + e;
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                Monitor.Exit(ZipSystemLock);
            }
        }

        /// <summary>
        /// Besides requiring an archive and an uncorrupted device, this overload refuses to run
        /// unless an update is in progress, so callers must call BeginSave first.
        /// </summary>
        public override bool Save(string in_FileNameAndDirectory, bool in_UseSaveFileProtection, SaveTaskStreamWriter in_SaveTask)
        {
            try
            {
                Monitor.Enter(ZipSystemLock);
                if (!ValidateZip())
                    return false;

                if (!ZIP.HasBegunUpdate)
                {
                    return false;
                }

                try
                {
                    Stream strm = new MemoryStream();
                    StreamWriter bo = new StreamWriter(strm);
                    in_SaveTask(bo);
                    // StreamWriter buffers text, so without Flush the entry could be stored empty
                    // or truncated.
                    bo.Flush();
                    strm.Position = 0;
                    AddNewEntry(strm, in_FileNameAndDirectory);
                }
                catch (Exception e)
                {
                    string str = @"Failed to save using streamwriter from Zip: " + in_FileNameAndDirectory + "\n\n" + e;
                    return false;
                }
                return true;
            }
            finally
            {
                Monitor.Exit(ZipSystemLock);
            }
        }

        /// <summary>
        /// The callback writes straight into the MemoryStream, which is then rewound and added as
        /// an entry.
        /// </summary>
        public override bool Save(string in_FileNameAndDirectory, bool in_UseSaveFileProtection, StreamTask in_StreamTask)
        {
            try
            {
                Monitor.Enter(ZipSystemLock);

                if (ZIP == null)
                {
                    return false;
                }

                try
                {
                    Stream strm = new MemoryStream();
                    in_StreamTask(strm);
                    strm.Position = 0;
                    AddNewEntry(strm, in_FileNameAndDirectory);
                }
                catch (Exception e)
                {
                    string str = @"Failed to save using stream from Zip: " + in_FileNameAndDirectory + "\n\n" + e;
                    return false;
                }
                return true;
            }
            finally
            {
                Monitor.Exit(ZipSystemLock);
            }
        }

        /// <summary>
        /// Empties the caller's queue and deletes each name found by a case-sensitive match; names
        /// that are not found are skipped. Returns the number deleted. With no archive or an empty
        /// queue it returns 0 and leaves the queue as it is.
        /// </summary>
        public override int Delete(ref Queue<string> in_FileNamesAndDirectories)
        {
            if (ZIP == null)
                return 0;
            if (in_FileNamesAndDirectories.Count == 0)
                return 0;
            int deletedCount = 0;
            while (in_FileNamesAndDirectories.Count > 0)
            {
                string nextFile = in_FileNamesAndDirectories.Dequeue();
                int zIndex = ZIP.FindEntry(nextFile, false);
                if (zIndex != -1)
                {
                    ZipEntry zDeletedEntry = ZIP[zIndex];
                    ZIP.Delete(zDeletedEntry);
                    deletedCount++;
                }
            }
            return deletedCount;
        }

        /// <summary>
        /// Deleting folders throws NotImplementedException. Returns false when the case-sensitive
        /// lookup finds nothing or the entry's name contains any excluded substring; otherwise
        /// deletes the entry.
        /// </summary>
        public override bool Delete(string in_FileNameAndDirectory, bool in_DeleteFolders, params string[] in_ExcludedFileType)
        {
            if (ZIP == null)
                return false;
            if (in_DeleteFolders)
                throw new NotImplementedException(@"Deletion of folders and contents not supported on zip");
            int zIndex = ZIP.FindEntry(in_FileNameAndDirectory, false);
            if (zIndex == -1)
                return false;

            for (int i = 0; i < in_ExcludedFileType.Length; i++)
            {
                if (ZIP[zIndex].Name.Contains(in_ExcludedFileType[i]))
                    return false;
            }
            ZipEntry zDeletedEntry = ZIP[zIndex];
            ZIP.Delete(zDeletedEntry);
            return true;
        }

        /// <summary>
        /// True only for an exact, case-sensitive entry name.
        /// </summary>
        public override bool FileExists(string in_FileName)
        {
            if (ZIP == null)
                return false;
            int zIndex = ZIP.FindEntry(in_FileName, false);
            if (zIndex == -1)
                return false;
            return true;
        }

        /// <summary>
        /// Trims trailing slashes and backslashes and appends "/", so "Saves\" is looked up as
        /// "Saves/". The entry must also be marked as a directory.
        /// </summary>
        public override bool DirectoryExists(string in_FileName)
        {
            if (ZIP == null)
                return false;
            int zIndex = ZIP.FindEntry(in_FileName.TrimEnd('\\', '/') + @"/", false);
            if (zIndex == -1)
                return false;
            return ZIP[zIndex].IsDirectory;
        }

        public override void PurgeSaveData(bool in_Folders, params string[] in_ExcludedFileType)
        {
        }
        #endregion
        /// <summary>
        /// The corrupted check comes first, so a corrupted device returns false with no dialog even
        /// when ZIP is null. A missing archive shows the device's error, falling back to
        /// NullOnBegin when the device looks fine. Each successful call should be paired with
        /// EndSave.
        /// </summary>
        public bool BeginSave()
        {
            bool failure = ZIP == null;
            if (SaveDeviceCorrupted)
                return false;
            if (failure)
            {
                ZipSaveErrorTypes reason = GetDeviceErrorCode();
                ShowErrorDialog(reason == ZipSaveErrorTypes.Unknown ? ZipSaveErrorTypes.NullOnBegin : reason);
                return false;
            }
            ZIP.BeginUpdate();
            return true;
        }

        /// <summary>
        /// Does not check SaveDeviceCorrupted, so an update begun before the device was marked
        /// corrupted is still committed. A missing archive reports NullOnEnd when the device looks
        /// fine.
        /// </summary>
        public bool EndSave()
        {
            bool failure = ZIP == null;
            if (failure)
            {
                ZipSaveErrorTypes reason = GetDeviceErrorCode();
                ShowErrorDialog(reason == ZipSaveErrorTypes.Unknown ? ZipSaveErrorTypes.NullOnEnd : reason);
                return false;
            }
            ZIP.CommitUpdate();
            return true;
        }

        /// <summary>
        /// Used by the StreamWriter Save overload; fails when there is no archive or the device is
        /// marked corrupted.
        /// </summary>
        private bool ValidateZip()
        {
            if (ZIP == null)
                return false;

            if (SaveDeviceCorrupted)
                return false;

            return true;
        }

        /// <summary>
        /// Disconnection is checked first, so an unplugged device reports DeviceLost even if it is
        /// also low on space. Any exception during the checks gives ExceptionOnEvaluateDevice, and
        /// a missing device or storage device leaves Unknown.
        /// </summary>
        ZipSaveErrorTypes GetDeviceErrorCode()
        {
            ZipSaveErrorTypes reason = ZipSaveErrorTypes.Unknown;

            try
            {
                if (g_SaveManager.SaveDevice != null && g_SaveManager.SaveDevice.storageDevice != null)
                {
                    if (!g_SaveManager.SaveDevice.storageDevice.IsConnected)
                    {
                        return ZipSaveErrorTypes.DeviceLost;
                    }

                    if (g_SaveManager.SaveDevice.storageDevice.FreeSpace < MinimumFreeSpaceErrorThresholdBytes)
                    {
                        return ZipSaveErrorTypes.DeviceFull;
                    }
                }
            }
            catch
            {
                return ZipSaveErrorTypes.ExceptionOnEvaluateDevice;
            }

            return reason;
        }

        /// <summary>
        /// Does nothing while another Guide dialog is visible. In that case
        /// SaveSystemFailureResponse never runs for this error, so the device is not marked
        /// corrupted.
        /// </summary>
        public void ShowErrorDialog(ZipSaveErrorTypes in_Error)
        {
            if (Guide.IsVisible)
                return;

            string title = @"Error: ";
            string message = "The save system has been disabled to protect save files already on your storage device.\n\n";
            message += @"Restart " + PeldezaGame.GameName + " with a valid storage device to keep playing.\n\n";
            message += @"Contact Support: http://forums.studio.example";

            // Picks the title suffix; for example, DeviceFull gives "Error: " followed by
            // ErrorCode_Full.
            switch (in_Error)
            {
                case ZipSaveErrorTypes.NullOnBegin:
                    title += ErrorCode_NullOnBegin;
                    break;
                case ZipSaveErrorTypes.NullOnEnd:
                    title += ErrorCode_NullOnEnd;
                    break;
                case ZipSaveErrorTypes.DeviceFull:
                    title += ErrorCode_Full;
                    break;
                case ZipSaveErrorTypes.DeviceLost:
                    title += ErrorCode_Disconnected;
                    break;
                case ZipSaveErrorTypes.ExceptionOnEvaluateDevice:
                    title += ErrorCode_ExceptionOnEvaluation;
                    break;
                default:
                    title += ErrorCode_Unkown;
                    break;
            }

            // Shows a single-button box with that button as the default; the user's response is
            // handled by SaveSystemFailureResponse.
            Guide.BeginShowMessageBox(g_EngineSettings.ControllingPlayer,
                                       title,
                                       message,
                                       new[] { GSs.Ok },
                                       0,
                                       MessageBoxIcon.Error,
                                       SaveSystemFailureResponse,
                                       null);
        }
    }
}
