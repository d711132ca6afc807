/*
 * Stands in for Salient.SharpZipLib.StaticStreamSource: hands a stream that is already filled to
 * ZipFile.Add as the data of a new entry (an ICSharpCode.SharpZipLib.Zip.IStaticDataSource for
 * NuGet SharpZipLib 1.4.2). The stream must be at its start: the zip reads all of it when the
 * update is committed, and closes it after.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Salient.SharpZipLib
{
    public class StaticStreamSource : IStaticDataSource
    {
        private readonly Stream _Stream;

        public StaticStreamSource(Stream in_Stream)
        {
            _Stream = in_Stream;
        }

        public Stream GetSource()
        {
            return _Stream;
        }
    }
}
