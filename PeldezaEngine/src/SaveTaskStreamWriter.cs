/*
 * Writes a file being saved as text through a StreamWriter. The save manager flushes the writer
 * after the task.
 */
using System.IO;

namespace Peldeza.Storage
{
    public delegate void SaveTaskStreamWriter(StreamWriter in_Writer);
}
