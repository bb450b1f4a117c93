using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using bControls;
using Dbasic;
using Dbasic.Other;
using Xunit;

/// <summary>
/// The bList library used from a script: loaded from the #Dll line, created through New and
/// AddObject, and its Click running the script's sub.
/// </summary>
public class BControlsTests
{
    const string Program =
        "#Module Main\r\n" +
        "#Dll bControls.dll\r\n" +
        "#Object List1 bList\r\n" +
        "#Form Form1 Text=\"List\"\r\n" +
        "Sub Globals\r\n" +
        "  clicked = -1\r\n  count = 0\r\n  text = \"\"\r\n" +
        "End Sub\r\n" +
        "Sub App_Start\r\n" +
        "  Form1.Show\r\n" +
        "  List1.New2(\"Form1\", 0, 0, 200, 200)\r\n" +
        "  List1.ItemHeight = 40\r\n" +
        "  List1.AddFromString(\"flat\", cRed, cWhite)\r\n" +
        "  List1.AddFromString4(\"gradient\", cRed, cBlue, cWhite, 10, 5, \"\", 0, 0, 0, 0)\r\n" +
        "  AddObject(\"Item1\", \"bListItem\")\r\n" +
        "  Item1.New1\r\n" +
        "  Item1.CreateNew\r\n" +
        "  Item1.Text = \"third\"\r\n" +
        "  List1.Add(Item1.Value)\r\n" +
        "  count = List1.Count\r\n" +
        "  text = Item1.Text\r\n" +
        "End Sub\r\n" +
        "Sub List1_Click\r\n" +
        "  clicked = List1.LastClickedIndex\r\n" +
        "End Sub\r\n";

    static bList List(CRunner r)
    {
        return (bList)((SWrapObject)Script.Control(r, "List1")).Object;
    }

    [Fact]
    public void ScriptBuildsAListAndItsClickRunsTheSub()
    {
        CRunner r = Script.Run(Program);
        Assert.Equal("3", Script.Global(r, "count"));
        Assert.Equal("third", Script.Global(r, "text"));

        // A tap on the second row: down, the mover timer running, up 150 ms later.
        _iListInner inner = List(r).ControlRef;
        Pump(50);
        MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 100, 60, 0);
        Call(inner, "OnMouseDown", e);
        Pump(150);
        Call(inner, "OnMouseUp", e);
        Assert.Equal("1", Script.Global(r, "clicked"));

        // A tap whose press and release fall on one tick leaves the list at rest.
        int tick = Environment.TickCount;
        while (Environment.TickCount == tick) { }
        Call(inner, "OnMouseDown", e);
        Call(inner, "OnMouseUp", e);
        Assert.Equal(0, List(r).Speed);

        // Disposing the touched list stops its mover timer.
        List(r).Dispose();
        Assert.False(inner.moverTimer.Enabled);
    }

    [Fact]
    public void ItemsDrawByTheirFill()
    {
        CRunner r = Script.Run(Program);
        bList list = List(r);
        // Elliptic items are made in C# only.
        list.Add(new _pictureListItem("elliptic", null, _listItem._itemFillTypes.elliptic, Color.Yellow, Color.Navy, null));
        _iListInner inner = list.ControlRef;
        // A double-line item made without its lines gets empty ones.
        new _bListItemDblLine().CreateNew(null, null, inner);
        // A new list draws rectangles around its items.
        Assert.True(list.SeparateItemsWithRectangle);
        list.SeparateItemsWithRectangle = true;
        // Four items fill less than the list: the first stays at the top.
        list.IndexFirstShown = 0;
        using (Bitmap b = new Bitmap(inner.Width, inner.Height))
        {
            inner.DrawToBitmap(b, new Rectangle(0, 0, b.Width, b.Height));
            NativeStubTests.AssertNear(Color.Red, b.GetPixel(150, 20));
            // The rectangle's edge in the list's back colour between the first two rows.
            NativeStubTests.AssertNear(Color.Black, b.GetPixel(150, 39));
            // AddFromString with two colours: a gradient from the first down to the second.
            NativeStubTests.AssertNear(Color.Red, b.GetPixel(150, 42));
            NativeStubTests.AssertNear(Color.Blue, b.GetPixel(150, 77));
            // The ellipse in BackColor, the rest of its row in BackColor2.
            NativeStubTests.AssertNear(Color.Yellow, b.GetPixel(150, 140));
            NativeStubTests.AssertNear(Color.Navy, b.GetPixel(4, 124));
        }
    }

    /// <summary>
    /// New1 sizes the list before an inner list has read the runtime's factors, so it runs in a
    /// new AppDomain, where bControls' statics are fresh.
    /// </summary>
    [Fact]
    public void New1GivesTheDefaultSize()
    {
        AppDomain domain = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.DoCallBack(RunNew1);
            Assert.Equal(new Size(100, 100), (Size)domain.GetData("size"));
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }

    [Fact]
    public void SlideTakesTheRequestedTime()
    {
        // 1000 ms at 10 ms ticks: a screen-wide control leaves the screen in about 100 ticks.
        Control c1 = new Control { Width = Screen.PrimaryScreen.WorkingArea.Width }, c2 = new Control();
        _clsAnimSlider slider = new _clsAnimSlider();
        slider.Slide(c1, c2, 1000, _clsAnimSlider._dir.right);
        MethodInfo tick = typeof(_clsAnimSlider).GetMethod("timer_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
        int ticks = 0;
        for (; c1.Right >= 0 && ticks < 1000; ticks++) tick.Invoke(slider, new object[] { null, EventArgs.Empty });
        // The next tick ends the slide and stops the timer.
        tick.Invoke(slider, new object[] { null, EventArgs.Empty });
        Assert.InRange(ticks, 100, 110);
    }

    static void RunNew1()
    {
        CRunner r = Script.Run("#Module Main\r\n#Dll bControls.dll\r\n#Object List1 bList\r\n#Form Form1\r\nSub App_Start\r\n  List1.New1(\"Form1\")\r\nEnd Sub\r\n");
        AppDomain.CurrentDomain.SetData("size", List(r).ControlRef.Size);
    }

    static void Pump(int ms)
    {
        int start = Environment.TickCount;
        while (Environment.TickCount - start < ms)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    static void Call(Control c, string method, EventArgs e)
    {
        c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
    }
}
