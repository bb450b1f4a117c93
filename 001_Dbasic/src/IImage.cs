/*
 * Contract for objects that expose a System.Drawing.Image through ReturnImage.
 */
using System.Drawing;

namespace Dbasic
{
	public interface IImage
	{
		Image ReturnImage
		{
			get;
		}
	}
}
