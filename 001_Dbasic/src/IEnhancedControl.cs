/*
 * Contract for exposing a read-only string property named propName.
 */
namespace Dbasic
{
	public interface IEnhancedControl
	{
		string propName
		{
			get;
		}
	}
}
