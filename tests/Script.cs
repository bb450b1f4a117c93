using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using Dbasic;
using Xunit;

// Scripts share CRunner's static state (b4pDir, scale factors, constants), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a program text the way Program.Main does: a CRunner with the thread slots and globals
/// set, and the text loaded through CBuildDesigner.OpenCompiled3 from a stream.
/// </summary>
static class Script
{
    /// <summary>The folder scripts resolve files against (CRunner.b4pDir): the test output folder.</summary>
    public static string Dir => Path.GetDirectoryName(typeof(Script).Assembly.Location);

    public static CRunner Run(string program)
    {
        CRunner r = New();
        r.CBuildDesigner.OpenCompiled3(new MemoryStream(Encoding.UTF8.GetBytes(program)), new string[0]);
        return r;
    }

    public static CRunner New()
    {
        CRunner r = new CRunner();
        Dbasic.Other.InternalControls.InitializeControlsTypes(r);
        CRunner.scaleX = CRunner.scaleY = CRunner.fixX = CRunner.fixY = 1;
        foreach (string slot in new[] { "fixX", "fixY", "scaleX", "scaleY" })
            Thread.SetData(Thread.GetNamedDataSlot(slot), 1d);
        Thread.SetData(Thread.GetNamedDataSlot("cPPC"), true);
        Thread.SetData(Thread.GetNamedDataSlot("optimized"), false);
        Thread.SetData(Thread.GetNamedDataSlot("CRunner"), r);
        r.globals.Arrays = new Hashtable();
        r.globals.Reg = new Hashtable();
        CRunner.b4pDir = Dir;
        return r;
    }

    /// <summary>A global variable of a module, as Sub Globals or any sub left it.</summary>
    public static string Global(CRunner r, string name, string module = "main")
    {
        return (string)r.globals.Reg[CRunner.FixModuleNames(name.ToLowerInvariant(), module.ToLowerInvariant())];
    }

    /// <summary>A global array of a module.</summary>
    public static System.Array Array(CRunner r, string name, string module = "main")
    {
        return (System.Array)r.globals.Arrays[CRunner.FixModuleNames(name.ToLowerInvariant(), module.ToLowerInvariant())];
    }

    /// <summary>The object registered under a control's script name (a Control, ArrayList, ...).</summary>
    public static object Control(CRunner r, string name, string module = "main")
    {
        return ((WrapControl)r.htControls[CRunner.FixModuleNames(name.ToLowerInvariant(), module.ToLowerInvariant())]).control;
    }
}
