namespace Dbasic
{
	/// <summary>
	/// The module a line belongs to.
	/// </summary>
	public class CCodePage
	{
		public string nameToLower;

		public CCodePage(string name)
		{
			nameToLower = name.ToLower(CRunner.cul);
		}
	}
}
