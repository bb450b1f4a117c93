using System.IO;

namespace Dbasic.KeyWords.CFiles
{
	/// <summary>
	/// FileClose(c) closes the stream opened under the connection name c and frees the name.
	/// </summary>
	public class CkwFileClose : CkeyWords
	{
		public CkwFileClose(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			string name = CRunner.nextWord(true, ref place).Value;
			place.WordI++;

			((IStream)CRunner.htStreams[name]).Close();
			CRunner.htStreams.Remove(name);
			return new MethodReturn(place);
		}
	}

	/// <summary>
	/// FileDel(path) deletes a file; the path is relative to the program's folder.
	/// </summary>
	public class CkwFileDel : CkeyWords
	{
		public CkwFileDel(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			place.WordI++;
			File.Delete(Path.Combine(CRunner.b4pDir, rr.vString));
			return new MethodReturn(place);
		}
	}

	/// <summary>
	/// FileCopy(source, target) copies a file, replacing an existing target, the way FileOpen
	/// in write mode replaces a file. Both paths are relative to the program's folder.
	/// </summary>
	public class CkwFileCopy : CkeyWords
	{
		public CkwFileCopy(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			string source = rr.vString;
			place.WordI++;
			rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			place.WordI++;
			File.Copy(Path.Combine(CRunner.b4pDir, source), Path.Combine(CRunner.b4pDir, rr.vString), true);
			return new MethodReturn(place);
		}
	}

	/// <summary>
	/// FileDirName(path) returns the folder part of a path, like FileName returns the file part.
	/// </summary>
	public class CkwFileDirName : CkeyWords
	{
		public CkwFileDirName(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			place.WordI++;
			return new MethodReturn(place, Path.GetDirectoryName(rr.vString), 0d);
		}
	}

	/// <summary>
	/// AppPath takes no arguments and returns the program's folder, against which all file
	/// keywords resolve relative paths.
	/// </summary>
	public class CkwAppPath : CkeyWords
	{
		public CkwAppPath(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(place, CRunner.b4pDir, 0d);
		}
	}
}
