namespace Dbasic
{
	/// <summary>
	/// A named constant of the language; Value is its number as text.
	/// </summary>
	public class Constant
	{
		public string Value;

		public Constant(string value)
		{
			Value = value;
		}
	}
}
