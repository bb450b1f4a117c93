namespace Dbasic
{
	/// <summary>
	/// A cursor into CRunner.lines: the line and the last word already read on it.
	/// </summary>
	public struct Place
	{
		public int LineI;

		public int WordI;

		public Place(int lineI, int wordI)
		{
			LineI = lineI;
			WordI = wordI;
		}
	}
}
