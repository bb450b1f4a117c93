using System.Collections;

namespace Dbasic.Controls
{
	/// <summary>
	/// A script array list is a plain ArrayList of strings stored in htControls like a control;
	/// FileSearch and polygon drawing read it as one.
	/// </summary>
	public class CArrayList : CControls
	{
		public CArrayList(CRunner CRunner) : base(CRunner)
		{
		}

		/// <summary>
		/// Unknown names are ignored. Indexes outside the list throw from ArrayList.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			ArrayList al = (ArrayList)((WrapControl)CRunner.htControls[name]).control;
			RunReturn rr;
			place.WordI++;
			string propertyName = CRunner.nextWord(true, ref place).Value;
			if (assign)
			{
				place.WordI++;
			}
			switch (propertyName)
			{
				case "add":
					CheckBracket(place);
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					place.WordI++;
					al.Add(rr.vString);
					return new MethodReturn(place);
				case "insert":
					CheckBracket(place);
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					place.WordI++;
					int insertIndex = (int)rr.vDouble;
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					place.WordI++;
					al.Insert(insertIndex, rr.vString);
					return new MethodReturn(place);
				case "count":
					return new MethodReturn(place, al.Count.ToString(CRunner.cul), 0);
				case "removeat":
					CheckBracket(place);
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					place.WordI++;
					al.RemoveAt((int)rr.vDouble);
					return new MethodReturn(place);
				case "clear":
					al.Clear();
					return new MethodReturn(place);
				// When assigning, the index is read first, then the ")" and "=" are skipped before
				// the value; when reading, place steps over "(" first.
				case "item":
					if (assign)
					{
						rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						int index = (int)rr.vDouble;
						place.WordI++;
						place.WordI++;
						rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						al[index] = rr.vString;
						return new MethodReturn(place);
					}
					place.WordI++;
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					place.WordI++;
					return new MethodReturn(place, (string)al[(int)rr.vDouble], 0);
			}
			return new MethodReturn(place);
		}

		private void CheckBracket(Place place)
		{
			if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
			{
				CRunner.ThrowError("Missing \"(\".", place.LineI);
			}
		}

		/// <summary>
		/// AddArrayList(name): there is no parent or position; a duplicate name throws.
		/// </summary>
		public MethodReturn addArrayList(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			string name = rr.vString.ToLower(CRunner.cul);
			place.WordI++;
			CRunner.htControls.Add(name, new WrapControl(new ArrayList(), this));
			return new MethodReturn(place);
		}

		/// <summary>
		/// Lists raise no events, so there is nothing to attach.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName)
		{
		}

		/// <summary>
		/// Only the name is taken from the designer entry; the list starts empty.
		/// </summary>
		public override void ShortAdd(string s)
		{
			string parent, name;
			int index, x, y, width;
			CBuildDesigner.ArrayListGetProperties(s, out parent, out name, out index, out x, out y, out width);
			CRunner.htControls.Add(name.ToLower(CRunner.cul), new WrapControl(new ArrayList(), this));
		}
	}
}
