/*
 * Interprets script access to a named stack object, a System.Collections.Stack wrapped and stored
 * in CRunner.htControls under a lower-cased name. Property reads the member word after the object
 * name. It then pushes one evaluated string, returns the top item or the count as text, or empties
 * the stack. addStack and ShortAdd create and register new stacks.
 */
using System;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using System.Reflection;
using System.Collections.Generic;
using System.Collections;

namespace Dbasic.Controls
{
	public class CStack : CControls
	{
		public CStack(CRunner CRunner) : base(CRunner)
		{
		}

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			Stack stack;
			RunReturn runReturn;
			string str;
			Word nextWord;
			WrapControl item = (WrapControl)this.CRunner.htControls[name];
			stack = (Stack)item.control;
			place.WordI = place.WordI + 1;
			nextWord = this.CRunner.nextWord(true, ref place);
			str = nextWord.Value;
			if (assign)
			{
				place.WordI = place.WordI + 1;
			}
			string member = str;
			if (member != null)
			{
				member = string.IsInterned(member);
				if (member != "push")
				{
					if (member != "peek")
					{
						if (member != "count")
						{
							if (member != "pop")
							{
								if (member != "clear")
								{
									return new MethodReturn(place);
								}
								// Emptied by popping items one at a time until the count reaches
								// zero.
								while (stack.Count > 0)
								{
									stack.Pop();
								}
								return new MethodReturn(place);
							}
							else
							{
								// The cast to string holds for items pushed here, because push
								// stores only strings; on an empty stack the library Pop throws
								// InvalidOperationException.
								return new MethodReturn(place, (string)stack.Pop(), 0);
							}
						}
						else
						{
							return new MethodReturn(place, stack.Count.ToString(CRunner.cul), 0);
						}
					}
					else
					{
						// Peek reads the top item without removing it and likewise throws
						// InvalidOperationException when the stack is empty.
						return new MethodReturn(place, (string)stack.Peek(), 0);
					}
				}
				else
				{
					// Push needs an opening parenthesis at the current word and one evaluated
					// argument; place is then advanced past the closing word.
					nextWord = this.CRunner.GetWord(place.LineI, place.WordI);
					if (nextWord.Value != "(")
					{
						this.CRunner.ThrowError("Missing \"(\".", place.LineI);
					}
					runReturn = this.CRunner.RunCode(place, true, true, ref locals);
					place = runReturn.place;
					place.WordI = place.WordI + 1;
					stack.Push(runReturn.vString);
					return new MethodReturn(place);
				}
			}
			return new MethodReturn(place);
		}
		public override void AddRunTimeEvent(object sender, string name)
		{
		}
		public MethodReturn addStack(Place place, ref Locals locals)
		{
			place.WordI = place.WordI + 1;
			RunReturn runReturn = this.CRunner.RunCode(place, true, true, ref locals);
			place = runReturn.place;
			string name = runReturn.vString.ToLower(CRunner.cul);
			place.WordI = place.WordI + 1;
			var item = new Stack();
			CRunner.htControls.Add(name, new WrapControl(item, this));
			return new MethodReturn(place);
		}

		public override void ShortAdd(string s)
		{
			var item = new Stack();
			int index;
			int x;
			int y;
			int width;
			string name;
			string parent;
			// Only the parsed name is used; the position and parent fields are discarded.
			CBuildDesigner.ArrayListGetProperties(s, out parent, out name, out index, out x, out y, out width);
			CRunner.htControls.Add(name.ToLower(CRunner.cul), new WrapControl(item, this));
		}
	}
}
