/*
 * Reads a loaded file from, or writes a file being saved to, the raw stream.
 */
using System.IO;

namespace Peldeza.Storage
{
    public delegate void StreamTask(Stream in_Stream);
}
