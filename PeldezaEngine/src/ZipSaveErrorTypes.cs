/*
 * Six zip save error kinds numbered 0 to 5; Unknown sits at 4, not last.
 */
namespace Peldeza.Engine
{
    public enum ZipSaveErrorTypes
    {
        NullOnBegin,
        NullOnEnd,
        DeviceFull,
        DeviceLost,
        Unknown,
        ExceptionOnEvaluateDevice
    }
}
