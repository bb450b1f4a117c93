/*
 * Contract for objects that can be closed through a single Close method.
 */
using Dbasic.EnhancedControls;

namespace Dbasic
{
	public interface IStream
	{
		void Close();
	}
}
