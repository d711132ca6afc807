/*
 * Stands in for what Salient.SharpZipLib.ZipFile.Entries returned: the zip's entries by index and
 * their number (GetCount). It reads the zip live, so it always shows the committed entries.
 */
namespace Salient.SharpZipLib
{
    public class ZipEntryCollection
    {
        private readonly ZipFile _Zip;

        internal ZipEntryCollection(ZipFile in_Zip)
        {
            _Zip = in_Zip;
        }

        public ZipEntry this[int in_Index]
        {
            get { return _Zip[in_Index]; }
        }

        public int GetCount()
        {
            return (int)_Zip.Count;
        }
    }
}
