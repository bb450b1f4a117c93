/*
 * Value type for one source line: its word list, number, text, index, display line and owning
 * CCodePage.
 */
using System.Collections;
using Dbasic;

namespace Dbasic
{
	public struct Line
	{
		public ArrayList words;

		public int number;

		public string text;

		public int index;

		public int displayLine;

		public CCodePage page;
	}
}
