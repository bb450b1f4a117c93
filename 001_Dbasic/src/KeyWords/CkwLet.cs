/*
 * Handles assignment statements in three forms: a plain variable, one element of an array
 * addressed by up to three indices, and a whole array written with empty parentheses. Method reads
 * the target name, then looks at the word after it to pick the form. It evaluates the right-hand
 * side with CRunner.RunCode and stores the result in locals.Reg, CRunner.globals.Reg or
 * CRunner.globals.Arrays. A whole-array assignment either builds a new array from a New literal
 * through HandleArrayKeyword or takes the array that the evaluated expression left in
 * CRunner.returnObject. Arrays are looked up by name in globals.Arrays only.
 */
using System;
using Dbasic.Other;

namespace Dbasic.KeyWords;

public class CkwLet : CkeyWords
{

    public CkwLet(CRunner CRunner)
        : base(CRunner)
	{
	}
	
	/// <summary>
	/// Returns the place after the assignment; plain variables are always stored as strings, while
	/// array elements are converted to the array's element type.
	/// </summary>
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		var word = CRunner.nextWord(true, ref place);

		var sName = word.Value;
		string value;
		// KeyWord holds flag bits, and the Global bit tested further down decides whether a plain
		// variable goes to the globals or to the locals passed in by reference.
		var iKeyWord = word.KeyWord;

		int arrayIndexCount = 0;
		int arrayIndex1 = 0;
		int arrayIndex2 = 0;
		int arrayIndex3 = 0;

		// This word picks the form: "(" starts an index list or empty parentheses, and any other
		// word must be the "=" checked below.
		word = CRunner.nextWord(true, ref place);


		if (word.Value == "(")
		{
			if (CRunner.nextWord(false, ref place).Value == ")")
			{
				place.WordI = place.WordI + 2; // do (), now do "="
				if (CRunner.nextWord(false, ref place).KeyWord == 131) // This is the New keyword for arrays
				{
                    // The array must already be stored under sName, because its current element
                    // type is read so that the rebuilt array keeps the same type, e.g. a string
                    // array stays a string array.
                    CRunner.globals.Arrays[sName] = HandleArrayKeyword(ref place, ref locals, ((Array)CRunner.globals.Arrays[sName]).GetType().GetElementType());
				}
				else
				{
					// Without New, the right-hand side runs only for what it leaves in
					// CRunner.returnObject, such as the string array from StrSplit, and that
					// object replaces the stored array.
					place = CRunner.RunCode(place, true, true, ref locals).place;
                    CRunner.globals.Arrays[sName] = CRunner.returnObject;
				}
				return new MethodReturn(place);
			}
			arrayIndexCount++;
			RunReturn rr1 = CRunner.RunCode(place, false, true, ref locals); place = rr1.place;
			// Indices are cast with (int), which truncates toward zero, so a(2.9) addresses
			// element 2.
			arrayIndex1 = (int)rr1.vDouble;
            
            // Each read of the word after an index consumes it: a comma means another index
            // follows, and any other word was the closing parenthesis.
            if (CRunner.nextWord(true, ref place).Value == ",")
            {
                arrayIndexCount++;
                RunReturn rr2 = CRunner.RunCode(place, false, true, ref locals); place = rr2.place;
                arrayIndex2 = (int)rr2.vDouble;

                if (CRunner.nextWord(true, ref place).Value == ",")
                {
                    arrayIndexCount++;
                    RunReturn rr3 = CRunner.RunCode(place, false, true, ref locals); place = rr3.place;
                    arrayIndex3 = (int)rr3.vDouble;
                    // After a third index nothing has read the closing parenthesis, so it is
                    // skipped here; with one or two indices the check above already consumed it,
                    // and in every case the next word read is the "=".
                    place.WordI = place.WordI + 1;
                }
            }
			
			word = CRunner.nextWord(true, ref place);
		}
		
		if (word.Value != "=")
		{
			// Any word other than "=" after the target, such as a missing equals sign, is reported
			// as a syntax error on the current line.
			CRunner.ThrowError("Syntax error.", place.LineI);
		}

		if (arrayIndexCount > 0)
		{
			Array array = (Array)CRunner.globals.Arrays[sName];
			System.Type elementType = array.GetType().GetElementType();
			object val;
			if (elementType == typeof(string) || elementType == typeof(char) || elementType == typeof(bool)) // If the array is a string, we get the word as is.
			{
                RunReturn rr = CRunner.RunCode(place, true, true, ref locals); place = rr.place;
				// Convert.ChangeType parses the text into the element type, so "true" fills a bool
				// element, while a char element needs text of exactly one character or
				// FormatException is thrown.
				val = Convert.ChangeType(rr.vString, elementType, CRunner.cul);
			}
			else
			{
                RunReturn rr = CRunner.RunCode(place, false, true, ref locals); place = rr.place;
				// Numeric elements are converted from the double by Convert, which rounds to
				// nearest even instead of truncating: 2.5 stored in an int array becomes 2, and
				// 2.6 becomes 3.
				val = Convert.ChangeType(rr.vDouble, elementType, CRunner.cul);
			}
			// The index count picks the SetValue overload, and the array's rank must equal that
			// count; writing to a two-dimensional array with one index throws ArgumentException.
			switch (arrayIndexCount)
			{
				case 1:
					array.SetValue(val, arrayIndex1);
					break;
				case 2:
					int[] indices = new[] {arrayIndex1, arrayIndex2};
					array.SetValue(val, indices);
					break;
				case 3:
					int[] index = new[] {arrayIndex1, arrayIndex2, arrayIndex3};
					array.SetValue(val, index);
					break;
			}
		}
        else
        {
            // Both stores keep a plain variable's right-hand side as its string form; the Global
            // flag bit on the name's keyword chooses globals.Reg over the current locals.
            if ((iKeyWord & CConstants.Global) == CConstants.Global)
            {
                RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
                place = vResult.place;
                value = vResult.vString;

                CRunner.globals.Reg[sName] = value;
            }
            else
            {
                RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
                place = vResult.place;
                value = vResult.vString;

                locals.Reg[sName] = value;
            }
        }

        return new MethodReturn(place);


    }
	
	/// <summary>
	/// Builds an array from a New literal in two passes: first it scans the parenthesised list to
	/// count elements, then it rewinds to the start of the literal and evaluates each element into
	/// a new array of arrayType. A nested literal gives a two-dimensional array and a flat one
	/// gives a one-dimensional array, and in both cases place ends past the literal's closing
	/// parenthesis.
	/// </summary>
	public Array HandleArrayKeyword(ref Place place, ref Locals locals, System.Type arrayType)
	{
        place.WordI = place.WordI + 1;
        place.WordI = place.WordI + 1; // skip New
        // Saved so that each counting loop can rewind here after scanning the literal once.
        Place literalStart = place;
		// An opening parenthesis right after the one already passed means the rows are nested
		// inside the literal, so the two-dimensional path is taken.
		if (CRunner.nextWord(false, ref place).Value == "(")
		{
			// Columns are counted from the commas at depth 2 in the first row only, rows from the
			// commas at depth 1. For ((1,2,3),(4,5,6)) that gives 2 rows and 3 columns.
			int columns = 1;
			int rows = 1;
            // Starts at 1 because the literal's outer "(" is already behind place; the scan ends
            // when that parenthesis closes.
            int open = 1; //left paranthesis count
            bool firstRow = true;
            while (open > 0)
			{
				Word w = CRunner.nextWord(true, ref place);
				string value = w.Value;
				if (value == "(")
				{
					open++;
				}
				else if (value == ")")
				{
					open--;
				}
				if (value == ",")
				{
					if (open == 1)
					{
						rows++;
                        firstRow = false;
                    }
					else if (firstRow&&open == 2)
					{
						columns++;
					}
				}
			}
            place = literalStart;
			int[] lengths = new int[2]
			{
				rows,
				columns
			};
			Array array = Array.CreateInstance(arrayType, lengths);
			int[] indices = new int[2];
            // Stepping one word back makes the first row's +2 consume just its "(", while for
            // later rows the +2 consumes the "," between rows and the next "("; for ((1,2),(3,4))
            // the loop reads 1, 2, then 3, 4.
            place.WordI = place.WordI - 1; //skip the ','
            for (int i = 0; i < rows; i++)
			{
				indices[0] = i;
                place.WordI = place.WordI + 2; // skips a ( and a ,
				for (int j = 0; j < columns; j++)
				{
					indices[1] = j;
					if (arrayType == typeof(string) || arrayType == typeof(char) || arrayType == typeof(bool))
					{
                        RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
                        place = rr.place;
						array.SetValue(Convert.ChangeType(rr.vString, arrayType, CRunner.cul), indices);
					}
					else
					{
                        RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
                        place = rr.place;
						array.SetValue(Convert.ChangeType(rr.vDouble, arrayType, CRunner.cul), indices);
					}
                    place.WordI = place.WordI + 1; // skips the ',' or ')'
				}
			}
            place.WordI = place.WordI + 1; // skips the ')'
            return array;
		}
		// For a flat literal the element count is the number of commas at depth 1 plus one, so
		// commas inside nested calls are not counted: (Max(1,2), 3) counts 2 elements.
		int count = 1;
		int depth = 1;
		while (depth > 0)
		{
			Word w = CRunner.nextWord(true, ref place);
			string value = w.Value;
			if (value == "(")
			{
				depth++;
			}
			else if (value == ")")
			{
				depth--;
			}
			else if (value == "," && depth == 1)
			{
				count++;
			}
		}
        place = literalStart;
		int[] sizes = new int[1]
		{
			count
		};
		Array list = Array.CreateInstance(arrayType, sizes);
		int index = 0;
		Word next;
		// Each pass evaluates one element and then consumes the word after it; a "," continues the
		// loop, and the literal's ")" ends it with place past that parenthesis.
		do
		{
			if (arrayType == typeof(string) || arrayType == typeof(char) || arrayType == typeof(bool))
			{
                RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
                place = rr.place;
				list.SetValue(Convert.ChangeType(rr.vString, arrayType, CRunner.cul), index);
			}
			else
			{
                RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
                place = rr.place;
				list.SetValue(Convert.ChangeType(rr.vDouble, arrayType, CRunner.cul), index);
			}
			index++;
            next = CRunner.nextWord(true, ref place);
		}
		while (next.Value != ")");
		return list;
	}
}//CkwLet
