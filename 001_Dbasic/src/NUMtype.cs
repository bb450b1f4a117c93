/*
 * Plain value type grouping an integer pri, a double val and an integer owned.
 */
using Dbasic;

namespace Dbasic
{
	public struct NUMtype
	{
		public int pri;

		public double val;

		public int owned;
	}
}
