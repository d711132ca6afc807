/*
 * Peldeza's ConcurrentDictionary: the BCL's System.Collections.Concurrent.ConcurrentDictionary
 * under the name that HashList uses.
 */
namespace Peldeza.Parallels
{
    public class ConcurrentDictionary<TKey, TValue> : System.Collections.Concurrent.ConcurrentDictionary<TKey, TValue>
    {
    }
}
