/*
 * A small spin lock over Interlocked, for locks held only for a few list operations. Enter spins
 * (backing off through SpinWait) until it takes the lock; Exit lets it go. It is not reentrant: a
 * thread that calls Enter twice without Exit waits on itself.
 */
using System.Threading;

namespace Peldeza.Parallels
{
    public class SpinLock
    {
        /// <summary>
        /// 1 while some thread holds the lock, 0 while it is free.
        /// </summary>
        private int Locked;

        public void Enter()
        {
            SpinWait spinner = new SpinWait();
            while (Interlocked.CompareExchange(ref Locked, 1, 0) != 0)
            {
                spinner.SpinOnce();
            }
        }

        public void Exit()
        {
            Volatile.Write(ref Locked, 0);
        }
    }
}
