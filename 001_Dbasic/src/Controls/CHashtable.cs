/*
 * Interprets script access to a named hashtable object. Property looks up the wrapped
 * CEnhancedHashtable in CRunner.htControls by name and reads the member word after it. It then
 * evaluates any arguments through CRunner.RunCode and returns the result as text in a
 * MethodReturn, together with the advanced place. addHashtable creates a table at run time from an
 * evaluated name, and ShortAdd creates one from a designer description string. Both lower-case the
 * name with CRunner.cul before registering it, so Property finds an entry only under that
 * lower-cased key.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using Microsoft.WindowsCE.Forms;
using System.Reflection;
using System.Collections.Generic;

namespace Dbasic.Controls
{
	public class CHashtable : CControls
	{
		public CHashtable(CRunner CRunner) : base(CRunner)
		{
		}

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			CEnhancedHashtable hashtable;
			RunReturn runReturn;
			string str;
			string key;
			Word nextWord;
			// The cast assumes the entry holds a WrapControl around a CEnhancedHashtable; for a
			// missing name the indexer yields null and reading item.control throws
			// NullReferenceException.
			WrapControl item = (WrapControl)this.CRunner.htControls[name];
			hashtable = (CEnhancedHashtable)item.control;
			// Steps past the object name; place is passed by ref so nextWord can move it onto the
			// member word.
			place.WordI = place.WordI + 1;
			nextWord = this.CRunner.nextWord(true, ref place);
			str = nextWord.Value;
			// In assignment context one extra word is skipped before any argument is read.
			if (assign)
			{
				place.WordI = place.WordI + 1;
			}
			string member = str;
			if (member != null)
			{
				// A word equal to any listed literal is always in the intern pool, so this returns
				// null only for words matching none of them, and those end in the unknown-member
				// return.
				member = string.IsInterned(member);
				if (member != "add")
				{
					if (member != "addorupdate")
					{
						if (member != "count")
						{
							if (member != "remove")
							{
								if (member != "contains")
								{
									if (member != "clear")
									{
										if (member != "item")
										{
											if (member != "getkey")
											{
												if (member != "getvalue")
												{
													// Unknown members do nothing and leave place where
													// nextWord put it.
													return new MethodReturn(place);
												}
												else
												{
													place.WordI = place.WordI + 1;
													// The index argument is read from vDouble and
													// truncated by the int cast, so 2.9 becomes 2.
													runReturn = this.CRunner.RunCode(place, false, true, ref locals);
													place = runReturn.place;
													place.WordI = place.WordI + 1;
													return new MethodReturn(place, hashtable.GetValue((int)runReturn.vDouble), 0);
												}
											}
											else
											{
												place.WordI = place.WordI + 1;
												runReturn = this.CRunner.RunCode(place, false, true, ref locals);
												place = runReturn.place;
												place.WordI = place.WordI + 1;
												return new MethodReturn(place, hashtable.GetKey((int)runReturn.vDouble), 0);
											}
										}
										else
										{
											place.WordI = place.WordI + 1;
											runReturn = this.CRunner.RunCode(place, true, true, ref locals);
											place = runReturn.place;
											key = runReturn.vString;
											place.WordI = place.WordI + 1;
											return new MethodReturn(place, hashtable.Item(key), 0);
										}
									}
									else
									{
										hashtable.Clear();
										return new MethodReturn(place);
									}
								}
								else
								{
									place.WordI = place.WordI + 1;
									runReturn = this.CRunner.RunCode(place, true, true, ref locals);
									place = runReturn.place;
									place.WordI = place.WordI + 1;
									// Boolean text is lowered so scripts see "true" or "false"
									// rather than "True" or "False".
									return new MethodReturn(place, hashtable.Contains(runReturn.vString).ToString(CRunner.cul).ToLower(CRunner.cul), 0);
								}
							}
							else
							{
								if (!assign)
								{
									place.WordI = place.WordI + 1;
								}
								runReturn = this.CRunner.RunCode(place, true, true, ref locals);
								place = runReturn.place;
								place.WordI = place.WordI + 1;
								return new MethodReturn(place, hashtable.Remove(runReturn.vString).ToString(CRunner.cul).ToLower(CRunner.cul), 0);
							}
						}
						else
						{
							// Count takes no arguments, so place is not advanced past the member
							// word.
							return new MethodReturn(place, hashtable.Count.ToString(CRunner.cul), 0);
						}
					}
					else
					{
						// add and addorupdate require the current word to be the opening
						// parenthesis, and ThrowError reports the script line when it is not.
						Word word = this.CRunner.GetWord(place.LineI, place.WordI);
						if (word.Value != "(")
						{
							this.CRunner.ThrowError("Missing \"(\".", place.LineI);
						}
						runReturn = this.CRunner.RunCode(place, true, true, ref locals);
						place = runReturn.place;
						// Skips the word between the key and the value before the value is
						// evaluated.
						place.WordI = place.WordI + 1;
						string vString = runReturn.vString;
						runReturn = this.CRunner.RunCode(place, true, true, ref locals);
						place = runReturn.place;
						place.WordI = place.WordI + 1;
						hashtable.AddOrUpdate(vString, runReturn.vString);
						return new MethodReturn(place);
					}
				}
				else
				{
					Word openWord = this.CRunner.GetWord(place.LineI, place.WordI);
					if (openWord.Value != "(")
					{
						this.CRunner.ThrowError("Missing \"(\".", place.LineI);
					}
					runReturn = this.CRunner.RunCode(place, true, true, ref locals);
					place = runReturn.place;
					place.WordI = place.WordI + 1;
					str = runReturn.vString;
					runReturn = this.CRunner.RunCode(place, true, true, ref locals);
					place = runReturn.place;
					place.WordI = place.WordI + 1;
					hashtable.Add(str, runReturn.vString);
					return new MethodReturn(place);
				}
			}
			return new MethodReturn(place);
		}

		public override void AddRunTimeEvent(object sender, string name)
		{
		}


		public MethodReturn addHashtable(Place place, ref Locals locals)
		{
			place.WordI = place.WordI + 1;
			RunReturn runReturn = this.CRunner.RunCode(place, true, true, ref locals);
			place = runReturn.place;
			string name = runReturn.vString.ToLower(CRunner.cul);
			place.WordI = place.WordI + 1;
			var item = new CEnhancedHashtable(name);
			CRunner.htControls.Add(name, new WrapControl(item, this));
			return new MethodReturn(place);
		}

		public override void ShortAdd(string s)
		{
			int index;
			int x;
			int y;
			int width;
			string name;
			string parent;
			// Of the parsed designer fields only the name is used; parent, index and position are
			// not used here.
			CBuildDesigner.ArrayListGetProperties(s, out parent, out name, out index, out x, out y, out width);
			var item = new CEnhancedHashtable(name.ToLower(CRunner.cul));
			CRunner.htControls.Add(name.ToLower(CRunner.cul), new WrapControl(item, this));
		}
	}
}
