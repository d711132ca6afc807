/*
 * Peldeza's ConcurrentDictionary: the BCL's System.Collections.Concurrent.ConcurrentDictionary
 * under the name HashList and the engine use.
 */
namespace Peldeza.Parallels
{
    public class ConcurrentDictionary<TKey, TValue> : System.Collections.Concurrent.ConcurrentDictionary<TKey, TValue>
    {
    }
}
