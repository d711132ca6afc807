/*
 * Byte-backed message levels numbered from 1, so a zero value matches no named level.
 */
namespace Peldeza.Engine
{
    public enum DebugCommandMessage : byte
    {
        Standard = 1,
        Error = 2,
        Warning = 3,
        Note = 4,
    }
}
