using System.Collections;
using System.IO;

namespace Dbasic.KeyWords.CFiles
{
	/// <summary>
	/// DirSearch(list, folder [, pattern]) works like FileSearch for the subfolders of a folder:
	/// their full paths are appended to the ArrayList object and their count is returned.
	/// </summary>
	public class CkwDirSearch : CkeyWords
	{
		public CkwDirSearch(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			Word next = CRunner.nextWord(true, ref place);
			string name = next.Value.ToLower(CRunner.cul);
			WrapControl wrap = (WrapControl)CRunner.htControls[name];
			ArrayList al = (ArrayList)wrap.control;

			place.WordI++;
			RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			string sFolder = rr.vString;

			next = CRunner.nextWord(true, ref place);
			string[] dirs;
			if (next.Value == ",")
			{
				rr = CRunner.RunCode(place, true, true, ref locals);
				place = rr.place;
				place.WordI++;
				dirs = Directory.GetDirectories(Path.Combine(CRunner.b4pDir, sFolder), rr.vString);
			}
			else
			{
				dirs = Directory.GetDirectories(Path.Combine(CRunner.b4pDir, sFolder));
			}

			foreach (string d in dirs)
				al.Add(d);

			return new MethodReturn(place, dirs.Length.ToString(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DirExist(path) returns "true" or "false" like FileExist.
	/// </summary>
	public class CkwDirExist : CkeyWords
	{
		public CkwDirExist(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			place.WordI++;
			return new MethodReturn(place, Directory.Exists(Path.Combine(CRunner.b4pDir, rr.vString)).ToString(CRunner.cul).ToLower(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DirCreate(path) creates a folder and any missing parent folders.
	/// </summary>
	public class CkwDirCreate : CkeyWords
	{
		public CkwDirCreate(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			place.WordI++;
			Directory.CreateDirectory(Path.Combine(CRunner.b4pDir, rr.vString));
			return new MethodReturn(place);
		}
	}

	/// <summary>
	/// DirDel(path) deletes an empty folder; a folder that still holds files or folders is an
	/// error.
	/// </summary>
	public class CkwDirDel : CkeyWords
	{
		public CkwDirDel(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			place.WordI++;
			Directory.Delete(Path.Combine(CRunner.b4pDir, rr.vString));
			return new MethodReturn(place);
		}
	}
}
