/*
 * Stands in for Salient.SharpZipLib.ZipEntry: one entry of a ZipFile, holding the
 * ICSharpCode.SharpZipLib.Zip.ZipEntry (NuGet SharpZipLib 1.4.2) it hands on to.
 */
namespace Salient.SharpZipLib
{
    public class ZipEntry
    {
        internal readonly ICSharpCode.SharpZipLib.Zip.ZipEntry Entry;

        private ZipEntry(ICSharpCode.SharpZipLib.Zip.ZipEntry in_Entry)
        {
            Entry = in_Entry;
        }

        /// <summary>
        /// Name inside the archive; folders are separated by '/', and directory names end in '/'.
        /// </summary>
        public string Name
        {
            get { return Entry.Name; }
        }

        public bool IsDirectory
        {
            get { return Entry.IsDirectory; }
        }

        internal static ZipEntry Wrap(ICSharpCode.SharpZipLib.Zip.ZipEntry in_Entry)
        {
            if (in_Entry == null)
                return null;
            return new ZipEntry(in_Entry);
        }
    }
}
