/*
 * Stands in for Salient.SharpZipLib.ZipFile (the SharpZipLib port the engine was written against).
 * Only the members ManagedMemoryZipFile calls; each one hands on to ICSharpCode.SharpZipLib.Zip
 * .ZipFile from NuGet SharpZipLib 1.4.2, which does the zip work. A zip opened on a stream keeps
 * its archive in that same stream: CommitUpdate writes the changes into it. SharpZipLib stores
 * names given with '\' separators with '/'; FindEntry and GetEntry take '\' too, so an entry is
 * found by the name it was added under.
 */
using System.IO;

namespace Salient.SharpZipLib
{
    public class ZipFile
    {
        private readonly ICSharpCode.SharpZipLib.Zip.ZipFile _Zip;

        /// <summary>
        /// Reads the archive in the stream, or starts a new one if the stream is empty. The stream
        /// must be seekable.
        /// </summary>
        public ZipFile(Stream in_Stream)
        {
            _Zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(in_Stream);
        }

        /// <summary>
        /// When true, Close also closes the stream.
        /// </summary>
        public bool IsStreamOwner
        {
            get { return _Zip.IsStreamOwner; }
            set { _Zip.IsStreamOwner = value; }
        }

        /// <summary>
        /// Number of entries committed to the archive.
        /// </summary>
        public long Count
        {
            get { return _Zip.Count; }
        }

        public ZipEntryCollection Entries
        {
            get { return new ZipEntryCollection(this); }
        }

        public ZipEntry this[int in_Index]
        {
            get { return ZipEntry.Wrap(_Zip[in_Index]); }
        }

        public bool HasBegunUpdate
        {
            get { return _Zip.IsUpdating; }
        }

        public void BeginUpdate()
        {
            _Zip.BeginUpdate();
        }

        public void CommitUpdate()
        {
            _Zip.CommitUpdate();
        }

        public void Close()
        {
            _Zip.Close();
        }

        /// <summary>
        /// Adds the source's data as a file entry; needs BeginUpdate first.
        /// </summary>
        public void Add(StaticStreamSource in_Source, string in_EntryName, CompressionMethod in_CompressionMethod)
        {
            _Zip.Add(in_Source, in_EntryName, (ICSharpCode.SharpZipLib.Zip.CompressionMethod)in_CompressionMethod);
        }

        /// <summary>
        /// Adds a directory entry (its name gets a trailing '/'); needs BeginUpdate first.
        /// </summary>
        public void AddDirectory(string in_DirectoryName)
        {
            _Zip.AddDirectory(in_DirectoryName);
        }

        /// <summary>
        /// Removes the entry of that name; needs BeginUpdate first.
        /// </summary>
        public void Delete(ZipEntry in_Entry)
        {
            _Zip.Delete(in_Entry.Entry);
        }

        /// <summary>
        /// Index of the entry with that name ('\' read as '/'), or -1.
        /// </summary>
        public int FindEntry(string in_Name, bool in_IgnoreCase)
        {
            return _Zip.FindEntry(in_Name.Replace('\\', '/'), in_IgnoreCase);
        }

        /// <summary>
        /// The entry with that name ('\' read as '/'), or null.
        /// </summary>
        public ZipEntry GetEntry(string in_Name)
        {
            return ZipEntry.Wrap(_Zip.GetEntry(in_Name.Replace('\\', '/')));
        }

        /// <summary>
        /// A stream that reads the entry's uncompressed data.
        /// </summary>
        public Stream GetInputStream(ZipEntry in_Entry)
        {
            return _Zip.GetInputStream(in_Entry.Entry);
        }
    }
}
