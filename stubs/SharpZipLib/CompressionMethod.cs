/*
 * Stands in for Salient.SharpZipLib.CompressionMethod. Each value is the zip format's method
 * number, the same as in ICSharpCode.SharpZipLib.Zip.CompressionMethod, which ZipFile.Add casts
 * it to.
 */
namespace Salient.SharpZipLib
{
    public enum CompressionMethod
    {
        Stored = 0
    }
}
