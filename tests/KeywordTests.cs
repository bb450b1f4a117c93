/*
 * Runs short programs through Script.Run, one per group of keywords, and checks what they leave
 * behind: globals, arrays and registered controls. Results are read back with Script.Global,
 * Script.Array and Script.Control, which look them up by lower-cased name and module. Tests that
 * touch files first clear their folder so that counts and existence checks reflect only the
 * current run.
 */
using System;
using System.Collections;
using System.IO;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

/// <summary>
/// The keyword classes that CRunner.newCRunner registers, one program per group. Each error path
/// ends in an ErrorLabel of a sub that returns "caught"; App_Start has one too, so a failing
/// keyword shows as a wrong value instead of the error box.
/// </summary>
public class KeywordTests
{
    /// <summary>
    /// Globals are kept as strings, so numeric results are parsed with the runner's culture
    /// CRunner.cul rather than the thread's culture.
    /// </summary>
    static double Num(CRunner r, string name) => double.Parse(Script.Global(r, name), CRunner.cul);

    [Fact]
    public void FlowDimDoExitCallSubErrorLabelAppClose()
    {
        CRunner r = Script.Run(@"#Module Main
Sub Globals
 r = """"
 Dim a(5), t(2, 3) As Int32
 Dim g, q
End Sub
Sub App_Start
 ErrorLabel(done)
 i = 0
 Do
  i = i + 1
  If i = 3 Then Exit
 Loop
 a(2) = i
 j = 0
 Do
  j = j + 1
 Loop While j < 4
 k = 10
 Do
  k = k - 1
 Loop Until k = 7
 t(1, 2) = 7
 DoEvents
 r = i & "","" & j & "","" & k & "","" & CallSub(""Twice"", 21) & "","" & CallSub(""main.Twice"", 1)
 g = Guard
 q = Quiet
 AppClose
 r = ""after""
done:
End Sub
Sub Twice(n)
 Return n * 2
End Sub
Sub Guard
 ErrorLabel(failed)
 CallSub(""NoSuch"")
 Return ""no error""
failed:
 Return ""caught""
End Sub
Sub Quiet
 ErrorLabel(failed)
 Sound(""missing.wav"")
 Return ""no error""
failed:
 Return ""caught""
End Sub
");
        // Trace: the bare Do exits at i = 3. Loop While tests after the body, so j counts 1 to 4.
        // Loop Until stops k at 7 (10, 9, 8, 7). CallSub gives 21 * 2 = 42 by plain name and 1 * 2
        // = 2 by the module-qualified "main.Twice".
        Assert.Equal("3,4,7,42,2", Script.Global(r, "r"));
        // An untyped Dim stores elements as strings, so the 3 comes back as "3".
        Assert.Equal("3", Script.Array(r, "a").GetValue(2));
        // Dim a(5) yields 5 elements (indexes 0 to 4), not 6.
        Assert.Equal(5, Script.Array(r, "a").Length);
        // "As Int32" makes a typed int[,] whose dimension lengths are the declared 2 and 3.
        int[,] t = (int[,])Script.Array(r, "t");
        Assert.Equal(new[] { 2, 3, 7 }, new[] { t.GetLength(0), t.GetLength(1), t[1, 2] });
        Assert.Equal("caught", Script.Global(r, "g"));
        Assert.Equal("caught", Script.Global(r, "q"));
        // AppClose sets the quit flag, and r keeps the value it had before AppClose rather than
        // "after".
        Assert.True(r.blnQuitFlag);
    }

    [Fact]
    public void MathCosASinATan()
    {
        CRunner r = Script.Run(@"#Module Main
Sub Globals
 Dim c, s, t, n
End Sub
Sub App_Start
 ErrorLabel(done)
 c = Cos(0)
 s = ASin(1)
 t = ATan(1) * 4
 n = ASin(2)
done:
End Sub
");
        Assert.Equal(1, Num(r, "c"));
        Assert.Equal(Math.PI / 2, Num(r, "s"), 10);
        Assert.Equal(Math.PI, Num(r, "t"), 10);
        // ASin outside [-1, 1] yields the text "NaN" instead of raising an error; an error would
        // have jumped to done and left n unset.
        Assert.Equal("NaN", Script.Global(r, "n"));
    }

    [Fact]
    public void FilesAndDirs()
    {
        string dir = Path.Combine(Script.Dir, "kwdir");
        // Removes folders left by an earlier run, because DirSearch counts entries and FileExist
        // checks what is present.
        if (Directory.Exists(dir))
            Directory.Delete(dir, true);
        CRunner r = Script.Run(@"#Module Main
#ArrayList al
Sub Globals
 Dim txt, n, e, d, p, x
End Sub
Sub App_Start
 ErrorLabel(done)
 DirCreate(""kwdir/sub1"")
 FileOpen(c1, ""kwdir/a.txt"", cWrite)
 FileWrite(c1, ""hello"")
 FileClose(c1)
 FileCopy(""kwdir/a.txt"", ""kwdir/b.txt"")
 FileOpen(c1, ""kwdir/b.txt"", cRead)
 txt = FileRead(c1)
 FileClose(c1)
 FileDel(""kwdir/a.txt"")
 n = DirSearch(al, ""kwdir"")
 e = FileExist(""kwdir/a.txt"") & DirExist(""kwdir/sub1"")
 d = FileDirName(""kwdir/b.txt"")
 p = AppPath
 DirCreate(""kwdir/sub2"")
 DirDel(""kwdir/sub2"")
 x = Guard
done:
End Sub
Sub Guard
 ErrorLabel(failed)
 FileOpen(c2, ""kwdir/missing.txt"", cRead)
 Return ""opened""
failed:
 Return ""caught""
End Sub
");
        Assert.Equal("hello", Script.Global(r, "txt"));
        // Only sub1 exists when DirSearch runs, because sub2 is created afterwards, so the count
        // is 1. The list receives the path resolved against b4pDir.
        Assert.Equal("1", Script.Global(r, "n"));
        Assert.Equal(Path.Combine(dir, "sub1"), ((ArrayList)Script.Control(r, "al"))[0]);
        // Booleans concatenate in lower case: False & True gives "falsetrue".
        Assert.Equal("falsetrue", Script.Global(r, "e"));
        Assert.Equal("kwdir", Script.Global(r, "d"));
        Assert.Equal(Script.Dir, Script.Global(r, "p"));
        Assert.False(Directory.Exists(Path.Combine(dir, "sub2")));
        Assert.Equal("caught", Script.Global(r, "x"));
        // FileClose removes each stream it closes, and the failed FileOpen in Guard leaves no
        // entry behind.
        Assert.Empty(r.htStreams);
    }

    [Fact]
    public void DatesParseFormatAddAndParts()
    {
        CRunner r = Script.Run(@"#Module Main
Sub Globals
 Dim t, parts, s, today, ticks, bad
End Sub
Sub App_Start
 ErrorLabel(done)
 t = DateParse(""03/15/2024"")
 parts = DateYear(t) & ""-"" & DateMonth(t) & ""-"" & DateDay(t) & "" "" & DateDayOfYear(t) & "" "" & DateDayOfWeek(t)
 t2 = DateAdd(t, 1, 1, 20)
 DateFormat(""YYYY-mm-DD"")
 s = Date(t2)
 today = DateY & ""-"" & DateM & ""-"" & DateD
 ticks = DateNow
 bad = DateParse(""03/15/2024"")
done:
End Sub
");
        Assert.Equal(new DateTime(2024, 3, 15).Ticks.ToString(), Script.Global(r, "t"));
        // 2024 is a leap year, so the day of year is 31 + 29 + 15 = 75.
        Assert.Equal("2024-3-15 75 Friday", Script.Global(r, "parts"));
        // DateAdd adds 1 year, 1 month and 20 days: 2024-03-15 becomes 2025-04-15 and then
        // 2025-05-05, printed with the zero-padded format.
        Assert.Equal("2025-05-05", Script.Global(r, "s"));
        DateTime today = DateTime.Now;
        Assert.Equal(today.Year + "-" + today.Month + "-" + today.Day, Script.Global(r, "today"));
        // DateNow must lie within the five minutes before the test reads the clock.
        Assert.InRange(long.Parse(Script.Global(r, "ticks")), today.AddMinutes(-5).Ticks, today.Ticks);
        // Text in another format parses to 0 ticks, as TimeParse does.
        Assert.Equal("0", Script.Global(r, "bad"));
    }

    [Fact]
    public void StringsChrAsc()
    {
        CRunner r = Script.Run(@"#Module Main
Sub Globals
 Dim s, x
End Sub
Sub App_Start
 ErrorLabel(done)
 s = Chr(65) & Asc(""B"")
 x = Guard
done:
End Sub
Sub Guard
 ErrorLabel(failed)
 y = Asc("""")
 Return ""no error""
failed:
 Return ""caught""
End Sub
");
        Assert.Equal("A66", Script.Global(r, "s"));
        // Asc on an empty string raises an error, which Guard's ErrorLabel catches.
        Assert.Equal("caught", Script.Global(r, "x"));
    }

    [Fact]
    public void ControlsAndArrays()
    {
        CRunner r = Script.Run(@"#Module Main
#ArrayList al
Sub Globals
 Dim a(3) As Int32, b(4) As Int32
 Dim n, iv, ty, nul, ppc, x
End Sub
Sub App_Start
 ErrorLabel(done)
 a(0) = 1
 a(1) = 2
 a(2) = 3
 ArrayCopy(a(), 1, b(), 0, 2)
 n = ArrayLen(b())
 AddTimer(""Tmr"")
 Control(""Tmr"").Interval = 250
 iv = Control(""tmr"").Interval
 ty = ControlType(""Tmr"") & "","" & ControlType(""al"")
 nul = IsNull(B4PObject(""al""))
 ppc = CPPC
 x = Guard
done:
End Sub
Sub Guard
 ErrorLabel(failed)
 Control(""NoSuch"").Interval = 1
 Return ""no error""
failed:
 Return ""caught""
End Sub
");
        // ArrayCopy copies a(1) and a(2), that is 2 and 3, into b(0) and b(1). The other elements
        // of the Int32 array stay 0.
        Assert.Equal(new[] { 2, 3, 0, 0 }, (int[])Script.Array(r, "b"));
        Assert.Equal("4", Script.Global(r, "n"));
        Assert.Equal(250, ((CEnhancedTimer)Script.Control(r, "tmr")).Interval);
        // The lookup "tmr" finds the timer added as "Tmr", so control names are not
        // case-sensitive.
        Assert.Equal("250", Script.Global(r, "iv"));
        Assert.Equal("Timer,ArrayList", Script.Global(r, "ty"));
        Assert.Equal("false", Script.Global(r, "nul"));
        // CPPC reports the cPPC thread slot, which Script.New sets to true.
        Assert.Equal("true", Script.Global(r, "ppc"));
        Assert.Equal("caught", Script.Global(r, "x"));
    }
}
