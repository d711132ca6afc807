/*
 * Writes a file being saved through a BinaryWriter.
 */
using System.IO;

namespace Peldeza.Storage
{
    public delegate void SaveTaskBinaryWriter(BinaryWriter in_Writer);
}
