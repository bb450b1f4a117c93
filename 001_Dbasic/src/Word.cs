namespace Dbasic
{
	/// <summary>
	/// One token of a script line. KeyWord holds a keyword index or CConstants flags; Level holds
	/// a jump table index or the formula cache of the expression that starts here.
	/// </summary>
	public struct Word
	{
		/// <summary>
		/// The kind of a word: Klali general keyword or separator, Mahrozet string, Mispar number,
		/// Peula operator, Shmura reserved keyword, Pakad control access, SubCall user sub,
		/// Mishtane variable, Tavit label.
		/// </summary>
		public enum SugMila
		{
			noMeaning,
			Klali,
			Mahrozet,
			Mispar,
			Peula,
			Shmura,
			Pakad,
			SubCall,
			Mishtane,
			Tavit
		}

		public SugMila sugMila;

		public string Value;

		public int KeyWord;

		public int Level;

		public Word(SugMila sugMila, string value, int keyWord, int level)
		{
			this.sugMila = sugMila;
			Value = value;
			KeyWord = keyWord;
			Level = level;
		}
	}
}
