using System;
using System.IO;
using System.Text;
using Dbasic;
using Xunit;

public class LoaderTests
{
    [Fact]
    public void ArithmeticStringsAndConditions()
    {
        CRunner r = Script.Run(@"
#Module Main
Sub Globals
    a = 0
    s = """"
    c = """"
End Sub
Sub App_Start
    a = 2 + 3 * (4 - 1) ^ 2 / 9
    s = ""x"" & a & ""y""
    If a > 4 And s <> """" Then c = ""big"" Else c = ""small""
End Sub
");
        Assert.Equal("5", Script.Global(r, "a"));
        Assert.Equal("x5y", Script.Global(r, "s"));
        Assert.Equal("big", Script.Global(r, "c"));
    }
}
