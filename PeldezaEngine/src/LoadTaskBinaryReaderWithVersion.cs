/*
 * Reads a loaded file through a BinaryReader. in_Version is the version of the file's layout that
 * the save manager reports; Byte.MaxValue when it does not know one.
 */
using System.IO;

namespace Peldeza.Storage
{
    public delegate void LoadTaskBinaryReaderWithVersion(BinaryReader in_Reader, byte in_Version);
}
