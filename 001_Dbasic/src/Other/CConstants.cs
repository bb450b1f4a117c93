namespace Dbasic.Other
{
	/// <summary>
	/// Values the loader puts in Word.KeyWord. Immediate, Global, Assign and Array are bits;
	/// GlobalParameter, ConditionOpener and Condition are whole values. All are above every
	/// keyword index.
	/// </summary>
	public class CConstants
	{
		public const int Immediate = 256;

		public const int Global = 512;

		public const int Assign = 1024;

		public const int Array = 2048;

		public const int GlobalParameter = 4096;

		public const int ConditionOpener = 8192;

		public const int Condition = 16384;
	}
}
