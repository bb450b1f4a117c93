namespace Dbasic
{
	/// <summary>
	/// What a keyword or control handler returns: the last word it consumed and its value.
	/// </summary>
	public struct MethodReturn
	{
		public Place place;

		public string vString;

		public double vDouble;

		public MethodReturn(Place place)
			: this(place, null, 0)
		{
		}

		public MethodReturn(Place place, string vString, double vDouble)
		{
			this.place = place;
			this.vString = vString;
			this.vDouble = vDouble;
		}
	}
}
