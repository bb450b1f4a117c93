using System;
using System.Drawing;
using System.IO;
using System.Threading;
using bControls;
using Xunit;

/// <summary>
/// The native stand-in for coredll.dll and Msimg32.dll (stubs/native), reached through the
/// dllmaps of B4Pruntime.exe.config and bControls.dll.config.
/// </summary>
public class NativeStubTests
{
    [Fact]
    public void ShellStartsAProgram()
    {
        string trace = Path.Combine(Script.Dir, "shell_trace.txt");
        File.Delete(trace);
        Script.Run("#Module Main\r\nSub App_Start\r\nShell(\"touch\", \"" + trace + "\")\r\nEnd Sub\r\n");
        // Shell does not wait for the program.
        for (int i = 0; i < 100 && !File.Exists(trace); i++)
            Thread.Sleep(50);
        Assert.True(File.Exists(trace));
    }

    [Fact]
    public void GradientFillDrawsBothDirectionsThroughEitherLibrary()
    {
        // cPPC selects coredll.dll (as the runtime sets it) or Msimg32.dll.
        foreach (bool ppc in new[] { true, false })
        {
            _iListInner.cPPC = ppc;
            using (Bitmap b = new Bitmap(100, 40))
            using (Graphics g = Graphics.FromImage(b))
            {
                Assert.True(_Gradient.Fill(g, new Rectangle(0, 0, 100, 40), Color.Red, Color.Blue, _Gradient._FillDirection.LeftToRight));
                AssertNear(Color.Red, b.GetPixel(0, 20));
                AssertNear(Color.Blue, b.GetPixel(99, 20));
                Assert.True(_Gradient.Fill(g, new Rectangle(0, 0, 100, 40), Color.Lime, Color.Black, _Gradient._FillDirection.TopToBottom));
                AssertNear(Color.Lime, b.GetPixel(50, 0));
                AssertNear(Color.Black, b.GetPixel(50, 39));
                // The graphics is usable again once the handle is released.
                g.FillRectangle(Brushes.White, 0, 0, 1, 1);
            }
        }
    }

    internal static void AssertNear(Color expected, Color actual)
    {
        Assert.True(Math.Abs(expected.R - actual.R) < 24 && Math.Abs(expected.G - actual.G) < 24 && Math.Abs(expected.B - actual.B) < 24,
            expected + " != " + actual);
    }
}
