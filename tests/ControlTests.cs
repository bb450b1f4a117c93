using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

/// <summary>
/// Buttons, combo boxes, check boxes, save dialogs, array lists, hashtables, the form's layers and
/// the file streams, each driven by a script loaded through the loader.
/// </summary>
public class ControlTests
{
    static void Click(object control)
    {
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }

    [Fact]
    public void Button()
    {
        CRunner r = Script.Run(@"
#Form Form1 Text=""F""
#Button Button1 Parent=Form1 Left=10 Top=40 Width=80 Height=25 Text=""Add""
Sub Globals
    clicks = """"
    t = """"
End Sub
Sub App_Start
    AddButton(""Form1"", ""b2"", 10, 70, 60, 20, ""Two"")
    b2.Text = ""Zwei""
    t = b2.Text & Button1.Text & Button1.Width
End Sub
Sub Button1_Click
    clicks = clicks & ""1""
End Sub
Sub b2_Click
    clicks = clicks & Sender
End Sub
");
        Assert.Equal("ZweiAdd80", Script.Global(r, "t"));
        Click(Script.Control(r, "Button1"));
        Click(Script.Control(r, "b2"));
        Assert.Equal("1b2", Script.Global(r, "clicks"));
    }

    [Fact]
    public void ComboBox()
    {
        CRunner r = Script.Run(@"
#Form Form1 Text=""F""
#ComboBox Combo1 Parent=Form1 Left=10 Top=10 Width=100 Height=20 Items=""a|b|c""
Sub Globals
    n = """"
    picked = """"
End Sub
Sub App_Start
    AddCombo(""Form1"", ""c2"", 10, 40, 100, 20)
    c2.Add(""x"")
    c2.Add(""y"")
    c2.Insert(0, ""w"")
    c2.RemoveAt(1)
    n = Combo1.Count & c2.Count & c2.Item(1)
    Combo1.SelectedIndex = 2
End Sub
Sub Combo1_SelectionChanged(index, value)
    picked = index & value & Sender
End Sub
");
        Assert.Equal("32y", Script.Global(r, "n"));
        Assert.Equal("2ccombo1", Script.Global(r, "picked"));
    }

    [Fact]
    public void CheckBox()
    {
        CRunner r = Script.Run(@"
#Form Form1 Text=""F""
#CheckBox Check1 Parent=Form1 Left=10 Top=10 Width=100 Height=20 Text=""A"" Checked=true
Sub Globals
    s = """"
End Sub
Sub App_Start
    AddCheckBox(""Form1"", ""k2"", 10, 40, 100, 20, ""B"")
    k2.Checked = true
    Check1.Checked = false
    s = Check1.Checked & k2.Checked & k2.Text
End Sub
Sub k2_Click
    s = s & Sender & k2.Checked
End Sub
");
        Click(Script.Control(r, "k2"));
        Assert.Equal("falsetrueBk2false", Script.Global(r, "s"));
    }

    [Fact]
    public void SaveDialogAndArrayList()
    {
        CRunner r = Script.Run(@"
#SaveDialog Save1 Filter=""Text|*.txt""
#ArrayList List1
Sub Globals
    s = """"
End Sub
Sub App_Start
    Save1.File = ""a.txt""
    AddArrayList(""l2"")
    List1.Add(""p"")
    l2.Add(""1"")
    l2.Add(""3"")
    l2.Insert(1, ""2"")
    l2.Item(0) = ""0""
    l2.RemoveAt(2)
    s = Save1.Filter & Save1.File & List1.Count & l2.Count & l2.Item(0) & l2.Item(1)
End Sub
");
        Assert.Equal("Text|*.txta.txt1202", Script.Global(r, "s"));
        Assert.Equal(new ArrayList { "0", "2" }, (ArrayList)Script.Control(r, "l2"));
    }

    [Fact]
    public void Hashtable()
    {
        CRunner r = Script.Run(@"
#Hashtable Table1
Sub Globals
    s = """"
End Sub
Sub App_Start
    Table1.Add(""b"", ""1"")
    Table1.Add(""a"", ""2"")
    Table1.AddOrUpdate(""b"", ""3"")
    Table1.AddOrUpdate(""c"", ""4"")
    s = Table1.GetKey(0) & Table1.GetValue(0) & Table1.GetKey(2) & Table1.Item(""a"")
    s = s & Table1.Remove(""a"") & Table1.Remove(""a"") & Table1.Count & Table1.GetKey(1) & Table1.Contains(""c"")
End Sub
");
        Assert.Equal("b3c2truefalse2ctrue", Script.Global(r, "s"));
    }

    /// <summary>
    /// Drawing goes to the base layer, fore-layer drawing stays apart from it, and a painted
    /// window shows the fore layer over the base with its transparent colour see-through.
    /// </summary>
    [Fact]
    public void FormLayers()
    {
        CRunner r = Script.Run(@"
#Form Form1 Text=""F"" Color=cWhite
#Label Label1 Parent=Form1 Left=60 Top=10 Width=50 Height=20 Text=""L"" Transparent=true
Sub Globals
    s = """"
End Sub
Sub App_Start
    Form1.Line(0, 0, 20, 20, cRed, BF)
    Form1.ForeLayer = true
    Form1.FLine(10, 10, 30, 30, cBlue, BF)
    s = Form1.GetPixel(15, 15) & Form1.FGetPixel(15, 15) & Form1.FGetPixel(5, 5) & Label1.Transparent
    Label1.Transparent = false
    s = s & Label1.Transparent
End Sub
");
        int red = Color.Red.ToArgb(), blue = Color.Blue.ToArgb(), violet = Color.Violet.ToArgb();
        Assert.Equal($"{red}{blue}{violet}truefalse", Script.Global(r, "s"));
        var form = (CEnhancedForm)Script.Control(r, "Form1");
        using (Bitmap shot = new Bitmap(40, 40))
        {
            form.DrawToBitmap(shot, new Rectangle(0, 0, 40, 40));
            Point client = form.PointToScreen(Point.Empty);
            int dx = client.X - form.Left, dy = client.Y - form.Top;
            Assert.Equal(red, shot.GetPixel(dx + 5, dy + 5).ToArgb());
            Assert.Equal(blue, shot.GetPixel(dx + 15, dy + 15).ToArgb());
        }
    }

    /// <summary>
    /// A picture button takes the form's base layer as its image and paints it, and a transparent
    /// one shows the form through a 24-bit picture's keyed pixels; a calendar's popup raises
    /// ValueChanged for a script value and, for a tapped day, ValueChanged and CloseUp; AddEvent
    /// hooks ValueChanged to another sub.
    /// </summary>
    [Fact]
    public void ImageButtonAndCalendarPopup()
    {
        // A 24-bit picture all in the transparent colour, over a blue part of the form.
        using (Bitmap key = new Bitmap(10, 10, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
        {
            using (Graphics g = Graphics.FromImage(key))
                g.Clear(Color.Violet);
            key.Save(Path.Combine(Script.Dir, "ctl_key.bmp"), System.Drawing.Imaging.ImageFormat.Bmp);
        }
        CRunner r = Script.Run(@"
#Form Form1 Text=""F"" Color=cWhite
#ImageButton Ib1 Parent=Form1 Left=10 Top=40 Width=30 Height=30 Mode=cNormalImage
#Calendar Cal1 Parent=Form1 Left=10 Top=10 Width=120 Height=20 Format=""yyyy""
#Calendar Cal2 Parent=Form1
#ImageButton Ib2 Parent=Form1 Left=50 Top=40 Width=10 Height=10 Image=""ctl_key.bmp"" Transparent=true
Sub Globals
    s = """"
End Sub
Sub App_Start
    Form1.Line(0, 0, 5, 5, cRed, BF)
    Ib1.Image = Form1.Image
    Ib1.Transparent = true
    Form1.Line(50, 40, 60, 50, cBlue, BF)
    Cal1.FirstDay = 2
    Cal1.Value = 630822816000000000
    AddEvent(""Cal2"", ValueChanged, ""OnCal2"")
    Cal2.Value = 630822816000000000
    s = s & Ib1.Transparent & Ib1.Mode & Cal1.FirstDay
End Sub
Sub Cal1_ValueChanged
    s = s & ""changed""
End Sub
Sub Cal1_Close
    s = s & ""closed""
End Sub
Sub OnCal2
    s = s & ""added""
End Sub
");
        var button = (CEnhancedImageButton)Script.Control(r, "Ib1");
        using (Bitmap shot = new Bitmap(30, 30))
        {
            button.DrawToBitmap(shot, new Rectangle(0, 0, 30, 30));
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(2, 2).ToArgb());
            ((Control)Script.Control(r, "Ib2")).DrawToBitmap(shot, new Rectangle(0, 0, 10, 10));
            Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(5, 5).ToArgb());
        }
        // 1 January 2000 is a Saturday; with Monday first, the second row starts on 3 January.
        var popup = ((CEnhancedDateTime)Script.Control(r, "Cal1")).m_dayPicker;
        typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(popup, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 20 + 2 * 16 + 5, 0) });
        Assert.Equal(new DateTime(2000, 1, 3), popup.Value);
        Assert.Equal("changedaddedtruecNormalImage2changedclosed", Script.Global(r, "s"));
    }

    /// <summary>
    /// A property that a control doesn't have is stepped over and the sub goes on, without
    /// starting the program again.
    /// </summary>
    [Fact]
    public void UnknownPropertyIsIgnored()
    {
        CRunner r = Script.Run(@"
#Form Form1
#TextBox Text1 Parent=Form1
#NumUpDown Num1 Parent=Form1
#ListBox List1 Parent=Form1
#ImageList Images1
Sub Globals
    s = ""globals""
End Sub
Sub App_Start
    s = """"
    x = Text1.Foo
    s = s & ""t""
    x = Num1.Foo
    s = s & ""n""
    x = List1.Foo
    s = s & ""l""
    x = Images1.Foo
    s = s & ""i""
End Sub
");
        Assert.Equal("tnli", Script.Global(r, "s"));
    }

    /// <summary>
    /// A table saved as XML loads back into another, also one with columns and no rows; a cell
    /// is selected before the form is shown.
    /// </summary>
    [Fact]
    public void TableXmlAndSelectCell()
    {
        CRunner r = Script.Run(@"
#Form Form1
#Table Table1 Parent=Form1
#Table Table2 Parent=Form1
#Table Table3 Parent=Form1
Sub Globals
    s = """"
End Sub
Sub App_Start
    ErrorLabel(done)
    Table1.AddCol(cString, ""name"", 40)
    Table1.AddCol(cNumber, ""price"", 40)
    Table1.AddRow(""kiwi"", 0.75)
    Table1.AddRow(""fig"", 2)
    Table1.SaveXML(""ctl_table.xml"")
    Table2.LoadXML(""ctl_table.xml"")
    Table1.SelectCell(""price"", 1)
    s = Table2.RowCount & Table2.Cell(""name"", 0) & Table2.Cell(""price"", 1)
    Table3.AddCol(cNumber, ""n"", 40)
    Table3.SaveXML(""ctl_empty.xml"")
    Table2.LoadXML(""ctl_empty.xml"")
    s = s & "";"" & Table2.ColCount & Table2.RowCount
done:
End Sub
");
        Assert.Equal("2kiwi2;10", Script.Global(r, "s"));
        Assert.Equal(new DataGridCell(1, 1), ((DataGrid)Script.Control(r, "Table1")).CurrentCell);
    }

    [Fact]
    public void FileStreams()
    {
        File.WriteAllBytes(Path.Combine(Script.Dir, "ctl_utf8.txt"), System.Text.Encoding.UTF8.GetBytes("\u00e9t\u00e9"));
        CRunner r = Script.Run(@"
Sub Globals
    s = """"
End Sub
Sub App_Start
    ErrorLabel(done)
    FileOpen(c1, ""ctl_text.txt"", cWrite)
    FileWrite(c1, ""one"")
    FileClose(c1)
    FileOpen(c1, ""ctl_text.txt"", cWrite, cAppend)
    FileWrite(c1, ""two"")
    FileClose(c1)
    FileOpen(c2, ""ctl_text.txt"", cRead)
    s = FileRead(c2) & FileRead(c2) & FileRead(c2)
    FileClose(c2)
    FileOpen(c3, ""ctl_random.dat"", cRandom)
    FilePut(c3, 0, false, 2.5)
    FilePut(c3, 8, true, ""hi"")
    FileClose(c3)
    FileOpen(c3, ""ctl_random.dat"", cRandom)
    s = s & FileGet(c3, 0) & FileGet(c3, 8, 2)
    FileClose(c3)
    FileOpen(c4, ""ctl_utf8.txt"", cRead, cASCII)
    s = s & FileRead(c4)
    FileClose(c4)
    FileOpen(c4, ""ctl_utf8.txt"", cRead, , cASCII)
    s = s & FileRead(c4)
    FileClose(c4)
done:
End Sub
");
        Assert.Equal("onetwo@eof@2.5hi??t????t??", Script.Global(r, "s"));
        Assert.Empty(r.htStreams);
        Assert.Equal(10, new FileInfo(Path.Combine(Script.Dir, "ctl_random.dat")).Length);
    }

    /// <summary>A public field of an external class, set from a script.</summary>
    public class FieldHolder
    {
        public string Text = "";
    }

    /// <summary>
    /// A field of an object from a loaded library is set and read; the value is evaluated once.
    /// </summary>
    [Fact]
    public void ObjectField()
    {
        CRunner r = Script.Run(@"
#Dll B4P.Tests.dll
#Object H1 FieldHolder
Sub Globals
    n = 0
    s = """"
End Sub
Sub App_Start
    ErrorLabel(done)
    H1.New1
    H1.Text = Bump(""ab"")
    s = H1.Text & n
done:
End Sub
Sub Bump(v)
    n = n + 1
    Return v
End Sub
");
        Assert.Equal("ab1", Script.Global(r, "s"));
    }
}
