/*
 * Compresses a block of bytes with deflate (raw deflate data, no zlib or gzip header), as the
 * recorded-input replay files are written, and turns such a block back into the original bytes.
 */
using System.IO;
using System.IO.Compression;

namespace Peldeza.Compression
{
    public class CompressionDeflateSharp
    {
        public byte[] Compress(byte[] in_Data)
        {
            MemoryStream output = new MemoryStream();
            using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress))
            {
                deflate.Write(in_Data, 0, in_Data.Length);
            }
            return output.ToArray();
        }

        public byte[] Decompress(byte[] in_Data)
        {
            MemoryStream output = new MemoryStream();
            using (DeflateStream inflate = new DeflateStream(new MemoryStream(in_Data), CompressionMode.Decompress))
            {
                inflate.CopyTo(output);
            }
            return output.ToArray();
        }
    }
}
