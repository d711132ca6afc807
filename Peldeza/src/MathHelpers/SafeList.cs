/*
 * A list whose Add skips an item it already holds, found by a linear Contains scan.
 */
using System.Collections.Generic;

namespace Peldeza.MathHelpers
{
	public class SafeList<T> : List<T>
	{
		public new void Add(T item)
		{
			if (Contains(item))
				return;
			base.Add(item);
		}
		public new bool Remove(T item)
		{ return base.Remove(item); }
	}
}
