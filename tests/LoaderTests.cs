/*
 * Loads program text through CBuildDesigner and checks how it is parsed and run. The checks cover
 * operator precedence, labels scoped to each sub, blocks and loops, calls across modules, designer
 * lines that build forms and controls, and error messages with line numbers. Most tests use
 * Script.Run and then read globals or controls. The malformed-program test calls Load directly,
 * and the embedded example opens a resource stream the way the runtime starts.
 */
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
    n = """"
End Sub
Sub App_Start
    ErrorLabel(done)
    a = 2 + 3 * (4 - 1) ^ 2 / 9
    s = ""x"" & a & ""y""
    n = ""n="" & -a & "";v"" & -a * 2
    If a > 4 And s <> """" Then c = ""big"" Else c = ""small""
done:
End Sub
");
        // ^ binds before * and /: 2 + 3 * 3 ^ 2 / 9 = 2 + 3 * 9 / 9 = 5.
        Assert.Equal("5", Script.Global(r, "a"));
        Assert.Equal("x5y", Script.Global(r, "s"));
        Assert.Equal("big", Script.Global(r, "c"));
        // Unary minus applies to a before the multiplication: -a is -5 and -a * 2 is -10.
        Assert.Equal("n=-5;v-10", Script.Global(r, "n"));
    }

    [Fact]
    public void LabelsBelongToTheirSub()
    {
        CRunner r = Script.Run(@"
#Module Main
Sub Globals
    r = """"
End Sub
Sub App_Start
    A
    B
    C
    D
End Sub
Sub A
    Goto finish
    r = r & ""no""
finish:
    r = r & ""A,""
End Sub
Sub B
    Goto finish
finish:
    r = r & ""B,""
End Sub
Sub C
    ErrorLabel(finish)
    CallSub(""NoSuch"")
    r = r & ""no""
finish:
    r = r & ""C,""
End Sub
Sub D
    ErrorLabel(finish)
    CallSub(""NoSuch"")
finish:
    r = r & ""D""
End Sub
");
        // Each sub has its own label named finish, and Goto or ErrorLabel in a sub jumps to that
        // sub's label. In C the error skips r & "no", and in D the label directly follows the
        // failing call.
        Assert.Equal("A,B,C,D", Script.Global(r, "r"));
    }

    [Fact]
    public void BlocksLoopsJumpsSubsModulesAndArrays()
    {
        CRunner r = Script.Run(@"
#Module Main
Sub Globals
    r = """"
    Dim arr(5)
End Sub
Sub App_Start
    For i = 10 To 1 Step -3
        r = r & i & "",""
    Next
    x = 7
    If x < 5 Then
        r = r & ""lt5""
    Else If x < 8 Then
        r = r & ""lt8""
    Else
        r = r & ""big""
    End If
    Select x * 2
        Case 1, 14
            r = r & "";c14""
        Case Else
            r = r & "";else""
    End Select
    n = 0
    Do While n < 3
        n = n + 1
    Loop
    Do Until n >= 6
        n = n + 2
    Loop
    r = r & "";"" & n
    If (n = 6 Or n = 7) And Not(n = 6) Then r = r & "";ok""
    Goto skip
    r = r & "";notskipped""
skip:
    r = r & "";"" & Add(2, 3) & "";"" & Other.Twice(4)
    arr(2) = ""v"" & n
    r = r & "";"" & arr(2)
End Sub
Sub Add(a, b)
    Return a + b
End Sub
#Module Other
Sub Twice(v)
    Return v * 2
End Sub
");
        // Trace: Step -3 gives 10, 7, 4, 1; x = 7 takes the lt8 branch; 14 matches Case 1, 14. n
        // goes to 3, then 5, then 7, so only the Not(n = 6) test passes. Goto skips "notskipped".
        // Add gives 5 and Other.Twice(4) gives 8.
        Assert.Equal("10,7,4,1,lt8;c14;7;ok;5;8;v7", Script.Global(r, "r"));
    }

    [Fact]
    public void DesignerBuildsFormsAndControlsOfEachModule()
    {
        CRunner r = Script.Run(@"
#Module Main
#Form Form1 Text=""First form""
#Label Label1 Parent=Form1 Left=5 Top=6 Width=70 Height=20 Text=""start""
#TextBox Text1 Parent=Form1 Text=""typed""
Sub App_Start
    Label1.Text = Label1.Text & "" and "" & Two.Label1.Text & "" "" & Text1
    Text1 = ""set""
End Sub
#Module Two
#Form Form1 Text=""Second""
#Label Label1 Parent=Form1 Text=""other""
");
        var label = (System.Windows.Forms.Label)Script.Control(r, "Label1");
        // Two.Label1 reads the other module's label of the same name, and a bare TextBox name
        // reads its Text.
        Assert.Equal("start and other typed", label.Text);
        Assert.Equal("set", ((System.Windows.Forms.Control)Script.Control(r, "Text1")).Text);
        // Left/Top/Width/Height map directly to Bounds because Script.New sets every scale factor
        // to 1.
        Assert.Equal(new System.Drawing.Rectangle(5, 6, 70, 20), label.Bounds);
        Assert.Same(Script.Control(r, "Form1"), label.Parent);
        // Passing module "two" fetches the second module's Form1, which is distinct from Main's.
        Assert.Equal("Second", ((System.Windows.Forms.Form)Script.Control(r, "Form1", "two")).Text);
    }

    [Theory]
    [InlineData("Sub App_Start\n If 1 = 1 Then\n x = 1\nEnd Sub", "Line number: 5", "Missing \"end if\"")]
    [InlineData("Sub App_Start\n x = 1\n Next\nEnd Sub", "Line number: 4", "Syntax error.")]
    [InlineData("Sub App_Start\n For i = 1 To 2\n", "Line number: 3", "Missing \"next\"")]
    [InlineData("Sub App_Start\n x = Nothing(2)\nEnd Sub", "Line number: 3", "Unknown word: nothing")]
    public void MalformedProgramIsReportedWithItsLine(string body, string line, string message)
    {
        CRunner r = Script.New();
        var ex = Assert.Throws<CException>(() => r.CBuildDesigner.Load(new MemoryStream(Encoding.UTF8.GetBytes("#Module Main\n" + body))));
        Assert.Contains(line, ex.Message);
        Assert.Contains(message, ex.Message);
    }

    [Fact]
    public void EmbeddedExampleRunsAsTheRuntimeStartsIt()
    {
        CRunner r = Script.New();
        // Opens the embedded program through OpenCompiled3 with no arguments, as the runtime does
        // at start.
        r.CBuildDesigner.OpenCompiled3(typeof(CRunner).Assembly.GetManifestResourceStream("B4Pruntime.n.b4p"), new string[0]);
        Assert.Same(Script.Control(r, "Form1"), r.mainForm);
        Assert.Equal("Squares, sum 55:", ((System.Windows.Forms.Control)Script.Control(r, "Label1")).Text);
        Assert.Equal(5, ((System.Windows.Forms.ListBox)Script.Control(r, "List1")).Items.Count);
        Assert.True(Directory.Exists(CReturnPath.AppPath()));
        // Closes the main form that loading the example opened.
        r.mainForm.Close();
    }

    [Fact]
    public void ConstantsArriveAsTheValuesTheirReadersTake()
    {
        CRunner r = Script.Run(@"
#Module Main
#Form Form1
#Table Table1 Parent=Form1
#Image Image1 Parent=Form1
Sub Globals
    r = """"
End Sub
Sub App_Start
    Table1.AddCol(cNumber, ""n"", 40)
    Table1.AddRow(2.5)
    Image1.Mode = cStretchImage
    r = cRed & "";"" & cWrite & "";"" & Table1.Cell(""n"", 0) * 2 & "";"" & Image1.Mode & "";"" & cMsgboxHand & "","" & cMsgboxExclamation
End Sub
");
        // cRed arrives as the ARGB integer of red. Column n is numeric, so 2.5 * 2 gives 5.
        // Image1.Mode reads back the constant's lower-cased name. The message box constants arrive
        // as 16 and 48.
        Assert.Equal("-65536;1;5;cstretchimage;16,48", Script.Global(r, "r"));
        Assert.Equal(typeof(double), ((Dbasic.EnhancedControls.CEnhancedTable)Script.Control(r, "Table1")).dataTable.Columns[0].DataType);
    }

    [Fact]
    public void ImageControlHandsOnItsPicture()
    {
        CRunner r = Script.Run(@"
#Module Main
#Form Form1
#Image Image1 Parent=Form1 Width=20 Height=20
#Image Image2 Parent=Form1 Width=20 Height=20
Sub App_Start
    ErrorLabel(failed)
    Form1.Line(0, 0, 30, 30, cRed, BF)
    Image1.Image = Form1.Image
    Image2.Image = Image1.Image
failed:
End Sub
");
        var image = (System.Drawing.Bitmap)((System.Windows.Forms.PictureBox)Script.Control(r, "Image2")).Image;
        // Line with BF fills the box red on the form's image, and the picture passes from Form1 to
        // Image1 to Image2, so pixel (5, 5) is red.
        Assert.Equal(System.Drawing.Color.Red.ToArgb(), image.GetPixel(5, 5).ToArgb());
    }
}
