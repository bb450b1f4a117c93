namespace Dbasic
{
	/// <summary>
	/// What RunCode evaluated: the place reached, the value as text and as a number, and the word
	/// it stopped on.
	/// </summary>
	public struct RunReturn
	{
		public Place place;

		public string vString;

		public double vDouble;

		public Word word;

		public RunReturn(Place place, string vString, double vDouble, Word word)
		{
			this.place = place;
			this.vString = vString;
			this.vDouble = vDouble;
			this.word = word;
		}
	}
}
