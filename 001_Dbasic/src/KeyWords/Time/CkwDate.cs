using System;

namespace Dbasic.KeyWords.Time
{
	/// <summary>
	/// Date(ticks) formats a tick count with the current date format, as Time does with the time
	/// format.
	/// </summary>
	public class CkwDate : CkeyWords
	{
		public CkwDate(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			DateTime cDate = new DateTime((long)rr.vDouble);
			return new MethodReturn(place, cDate.ToString(CRunner.dateFormat, CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DateNow takes no arguments and returns the current local date and time as a tick count, the
	/// value the other date and time keywords take.
	/// </summary>
	public class CkwDateNow : CkeyWords
	{
		public CkwDateNow(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(place, DateTime.Now.Ticks.ToString(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DateFormat(format) sets the format that Date and DateParse use from then on. Like
	/// TimeFormat it folds the letters whose other case means something else here: "m" becomes
	/// month "M", and "D" and "Y" become "d" and "y".
	/// </summary>
	public class CkwDateFormat : CkeyWords
	{
		public CkwDateFormat(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, STRING, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			CRunner.dateFormat = rr.vString.Replace("m", "M").Replace("D", "d").Replace("Y", "y");
			return new MethodReturn(place);
		}
	}

	/// <summary>
	/// DateParse(text) returns the tick count of a date written in the current date format. Like
	/// TimeParse, text that does not match gives 0 rather than an error.
	/// </summary>
	public class CkwDateParse : CkeyWords
	{
		public CkwDateParse(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, STRING, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			DateTime cDate;
			try
			{
				cDate = DateTime.ParseExact(rr.vString, CRunner.dateFormat, CRunner.cul);
			}
			catch
			{
				cDate = new DateTime(0);
			}
			return new MethodReturn(place, cDate.Ticks.ToString(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DateAdd(ticks, years, months, days) returns the new tick count, as TimeAdd does with hours,
	/// minutes and seconds. Years and months are truncated to whole numbers; days may be
	/// fractional or negative.
	/// </summary>
	public class CkwDateAdd : CkeyWords
	{
		public CkwDateAdd(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			DateTime cDate = new DateTime((long)rr.vDouble);
			place.WordI++; // skip ,
			rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			int years = (int)rr.vDouble;
			place.WordI++; // skip ,
			rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			int months = (int)rr.vDouble;
			place.WordI++; // skip ,
			rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			cDate = cDate.AddYears(years).AddMonths(months).AddDays(rr.vDouble);
			return new MethodReturn(place, cDate.Ticks.ToString(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DateYear(ticks) returns the year of a tick count.
	/// </summary>
	public class CkwDateYear : CkeyWords
	{
		public CkwDateYear(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			DateTime cDate = new DateTime((long)rr.vDouble);
			return new MethodReturn(place, cDate.Year.ToString(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DateMonth(ticks) returns the month, 1-12, of a tick count.
	/// </summary>
	public class CkwDateMonth : CkeyWords
	{
		public CkwDateMonth(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			DateTime cDate = new DateTime((long)rr.vDouble);
			return new MethodReturn(place, cDate.Month.ToString(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DateDay(ticks) returns the day of the month, 1-31, of a tick count.
	/// </summary>
	public class CkwDateDay : CkeyWords
	{
		public CkwDateDay(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			DateTime cDate = new DateTime((long)rr.vDouble);
			return new MethodReturn(place, cDate.Day.ToString(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DateDayOfYear(ticks) returns the day of the year, 1-366, of a tick count.
	/// </summary>
	public class CkwDateDayOfYear : CkeyWords
	{
		public CkwDateDayOfYear(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			DateTime cDate = new DateTime((long)rr.vDouble);
			return new MethodReturn(place, cDate.DayOfYear.ToString(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DateDayOfWeek(ticks) returns the English name of the weekday of a tick count ("Monday").
	/// </summary>
	public class CkwDateDayOfWeek : CkeyWords
	{
		public CkwDateDayOfWeek(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			DateTime cDate = new DateTime((long)rr.vDouble);
			return new MethodReturn(place, cDate.DayOfWeek.ToString(), 0d);
		}
	}

	/// <summary>
	/// DateD takes no arguments and returns the current local day of the month.
	/// </summary>
	public class CkwDateD : CkeyWords
	{
		public CkwDateD(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(place, DateTime.Now.Day.ToString(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DateM takes no arguments and returns the current local month, 1-12.
	/// </summary>
	public class CkwDateM : CkeyWords
	{
		public CkwDateM(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(place, DateTime.Now.Month.ToString(CRunner.cul), 0d);
		}
	}

	/// <summary>
	/// DateY takes no arguments and returns the current local year.
	/// </summary>
	public class CkwDateY : CkeyWords
	{
		public CkwDateY(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(place, DateTime.Now.Year.ToString(CRunner.cul), 0d);
		}
	}
}
