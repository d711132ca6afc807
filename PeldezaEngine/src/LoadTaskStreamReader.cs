/*
 * Reads a loaded file as text through a StreamReader.
 */
using System.IO;

namespace Peldeza.Storage
{
    public delegate void LoadTaskStreamReader(StreamReader in_Reader);
}
