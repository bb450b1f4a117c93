using System;
using System.Collections;
using Dbasic.Other;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Dim declares variables and arrays, several separated by commas. A variable is set to "".
	/// An array "a(n [, m [, k]]) [As Type]" gets n (m, k) elements per dimension, indexed from 0,
	/// of the named System type ("number" means Double; the default is String), and is always
	/// stored in the global arrays.
	/// </summary>
	public class CkwDim : CkeyWords
	{
		public CkwDim(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			do
			{
				Word word = CRunner.nextWord(true, ref place);
				if ((word.KeyWord & CConstants.Array) == CConstants.Array)
				{
					place.WordI++; // skip (
					ArrayList lengths = new ArrayList();
					do
					{
						RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
						place = rr.place;
						lengths.Add((int)rr.vDouble);
					} while (CRunner.nextWord(true, ref place).Value == ","); // stops on )

					Type type = typeof(string);
					if (CRunner.CheckNextWord(place) && CRunner.nextWord(false, ref place).Value == "as")
					{
						place.WordI++;
						string typeName = CRunner.nextWord(true, ref place).Value;
						if (typeName == "number")
							typeName = "double";
						type = Type.GetType("System." + typeName, false, true);
						if (type == null)
							CRunner.ThrowError("Unknown type: " + typeName + ".", place.LineI);
					}
					CRunner.globals.Arrays[word.Value] = Array.CreateInstance(type, (int[])lengths.ToArray(typeof(int)));
				}
				else if ((word.KeyWord & CConstants.Global) == CConstants.Global)
					CRunner.globals.Reg[word.Value] = "";
				else
					locals.Reg[word.Value] = "";
				if (!CRunner.CheckNextWord(place) || CRunner.nextWord(false, ref place).Value != ",")
					break;
				place.WordI++; // skip ,
			} while (true);

			return new MethodReturn(place);
		}
	}
}
