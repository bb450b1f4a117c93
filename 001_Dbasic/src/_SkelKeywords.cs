// TEMPORARY build skeletons for the keyword classes; each is replaced by its real file.
namespace Dbasic.KeyWords
{
	public class CkwDo : Dbasic.KeyWords.CkeyWords
	{
		public CkwDo(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDim : Dbasic.KeyWords.CkeyWords
	{
		public CkwDim(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwExit : Dbasic.KeyWords.CkeyWords
	{
		public CkwExit(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDoEvents : Dbasic.KeyWords.CkeyWords
	{
		public CkwDoEvents(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwAppClose : Dbasic.KeyWords.CkeyWords
	{
		public CkwAppClose(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwControl : Dbasic.KeyWords.CkeyWords
	{
		public CkwControl(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwErrorLabel : Dbasic.KeyWords.CkeyWords
	{
		public CkwErrorLabel(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwCPPC : Dbasic.KeyWords.CkeyWords
	{
		public CkwCPPC(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwArrayLen : Dbasic.KeyWords.CkeyWords
	{
		public CkwArrayLen(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwB4PObject : Dbasic.KeyWords.CkeyWords
	{
		public CkwB4PObject(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwArrayCopy : Dbasic.KeyWords.CkeyWords
	{
		public CkwArrayCopy(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwControlType : Dbasic.KeyWords.CkeyWords
	{
		public CkwControlType(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwCallSub : Dbasic.KeyWords.CkeyWords
	{
		public CkwCallSub(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
}
namespace Dbasic.KeyWords.CMath
{
	public class CkwCos : Dbasic.KeyWords.CkeyWords
	{
		public CkwCos(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwASin : Dbasic.KeyWords.CkeyWords
	{
		public CkwASin(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwATan : Dbasic.KeyWords.CkeyWords
	{
		public CkwATan(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
}
namespace Dbasic.KeyWords.AddObjects
{
	public class CkwAddTimer : Dbasic.KeyWords.CkeyWords
	{
		public CkwAddTimer(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
}
namespace Dbasic.KeyWords.CFiles
{
	public class CkwFileClose : Dbasic.KeyWords.CkeyWords
	{
		public CkwFileClose(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwFileDel : Dbasic.KeyWords.CkeyWords
	{
		public CkwFileDel(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwFileCopy : Dbasic.KeyWords.CkeyWords
	{
		public CkwFileCopy(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwFileDirName : Dbasic.KeyWords.CkeyWords
	{
		public CkwFileDirName(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDirSearch : Dbasic.KeyWords.CkeyWords
	{
		public CkwDirSearch(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwAppPath : Dbasic.KeyWords.CkeyWords
	{
		public CkwAppPath(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDirExist : Dbasic.KeyWords.CkeyWords
	{
		public CkwDirExist(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDirCreate : Dbasic.KeyWords.CkeyWords
	{
		public CkwDirCreate(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDirDel : Dbasic.KeyWords.CkeyWords
	{
		public CkwDirDel(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
}
namespace Dbasic.KeyWords.Time
{
	public class CkwDate : Dbasic.KeyWords.CkeyWords
	{
		public CkwDate(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateNow : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateNow(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateFormat : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateFormat(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateParse : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateParse(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateAdd : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateAdd(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateYear : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateYear(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateMonth : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateMonth(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateDay : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateDay(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateDayOfYear : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateDayOfYear(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateDayOfWeek : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateDayOfWeek(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateD : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateD(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateM : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateM(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwDateY : Dbasic.KeyWords.CkeyWords
	{
		public CkwDateY(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
}
namespace Dbasic.KeyWords.CString
{
	public class CkwChr : Dbasic.KeyWords.CkeyWords
	{
		public CkwChr(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
	public class CkwAsc : Dbasic.KeyWords.CkeyWords
	{
		public CkwAsc(CRunner CRunner) : base(CRunner) { }
		public override MethodReturn Method(Place place, ref Locals locals) { throw new System.NotImplementedException(); }
	}
}
