/*
 * Stands in for Microsoft.Xna.Framework.Storage.StorageContainer (XNA 4; Xbox 360 and Windows only,
 * not in MonoGame). A container is a folder under the save root (see StorageDevice). Every path
 * given to it is relative to that folder; '\' and '/' both separate folders. The names that
 * GetDirectoryNames and GetFileNames return are relative to the container folder too, with the
 * platform's separator. Nothing stays open between calls, so Dispose has nothing to release.
 */
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageContainer : IDisposable
    {
        private readonly string _Folder;

        internal StorageContainer(string in_Folder)
        {
            _Folder = in_Folder;
        }

        public Stream CreateFile(string in_File)
        {
            return File.Create(GetFullPath(in_File));
        }

        /// <summary>
        /// Opens with read/write access and no sharing, as XNA's OpenFile(string, FileMode) did.
        /// </summary>
        public Stream OpenFile(string in_File, FileMode in_Mode)
        {
            return File.Open(GetFullPath(in_File), in_Mode);
        }

        public bool FileExists(string in_File)
        {
            return File.Exists(GetFullPath(in_File));
        }

        public void DeleteFile(string in_File)
        {
            File.Delete(GetFullPath(in_File));
        }

        public bool DirectoryExists(string in_Directory)
        {
            return Directory.Exists(GetFullPath(in_Directory));
        }

        public void CreateDirectory(string in_Directory)
        {
            Directory.CreateDirectory(GetFullPath(in_Directory));
        }

        /// <summary>
        /// Deletes an empty folder; throws IOException if it still holds anything.
        /// </summary>
        public void DeleteDirectory(string in_Directory)
        {
            Directory.Delete(GetFullPath(in_Directory));
        }

        /// <summary>
        /// The folders directly inside the folder part of the pattern whose names match its last
        /// part, for example "World1/*" gives "World1/Screenshots" and "World1/Chunks".
        /// </summary>
        public string[] GetDirectoryNames(string in_SearchPattern)
        {
            string pattern = ToLocalPath(in_SearchPattern);
            string[] names = Directory.GetDirectories(Path.Combine(_Folder, Path.GetDirectoryName(pattern)), Path.GetFileName(pattern));
            return ToContainerNames(names);
        }

        /// <summary>
        /// The files directly inside the folder part of the pattern whose names match its last
        /// part, for example "World1/*" gives "World1/a.r" and "World1/b.s".
        /// </summary>
        public string[] GetFileNames(string in_SearchPattern)
        {
            string pattern = ToLocalPath(in_SearchPattern);
            string[] names = Directory.GetFiles(Path.Combine(_Folder, Path.GetDirectoryName(pattern)), Path.GetFileName(pattern));
            return ToContainerNames(names);
        }

        public void Dispose()
        {
        }

        private string GetFullPath(string in_Name)
        {
            return Path.Combine(_Folder, ToLocalPath(in_Name));
        }

        private static string ToLocalPath(string in_Name)
        {
            return in_Name.Replace('\\', Path.DirectorySeparatorChar);
        }

        private string[] ToContainerNames(string[] in_FullPaths)
        {
            for (int i = 0; i < in_FullPaths.Length; i++)
                in_FullPaths[i] = Path.GetRelativePath(_Folder, in_FullPaths[i]);
            return in_FullPaths;
        }
    }
}
