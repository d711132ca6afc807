/*
 * Stands in for the Xbox 360 .NET Compact Framework's Thread.SetProcessorAffinity, which picked
 * the hardware thread a managed thread ran on. Desktop .NET has no such call; here it does
 * nothing and the OS schedules the thread.
 */
namespace System.Threading
{
    public static class ThreadExtensions
    {
        public static void SetProcessorAffinity(this Thread in_Thread, params int[] in_HardwareThreads)
        {
        }
    }
}
