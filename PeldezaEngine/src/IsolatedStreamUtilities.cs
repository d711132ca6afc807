/*
 * Stream helpers for saved files. CopyTo copies everything from the source's current position to
 * its end into the destination, at the destination's position.
 */
using System.IO;

namespace Peldeza.Storage
{
    public static class IsolatedStreamUtilities
    {
        const int c_BufferSize = 4096;

        public static void CopyTo(Stream in_Source, Stream in_Destination)
        {
            byte[] buffer = new byte[c_BufferSize];
            int read;
            while ((read = in_Source.Read(buffer, 0, buffer.Length)) > 0)
                in_Destination.Write(buffer, 0, read);
        }
    }
}
