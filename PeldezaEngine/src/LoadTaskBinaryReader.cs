/*
 * Reads a loaded file through a BinaryReader.
 */
using System.IO;

namespace Peldeza.Storage
{
    public delegate void LoadTaskBinaryReader(BinaryReader in_Reader);
}
