/*
 * An object that a Pool<T> hands out again and again. The pool calls Reset each time the object
 * comes back to it (returned, or found no longer valid in CleanUp).
 */
namespace Peldeza.Parallels
{
    public interface IPoolable
    {
        void Reset();
    }
}
