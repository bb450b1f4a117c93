/*
 * Starts the runtime. It opens the compiled program stored as the embedded resource
 * "B4Pruntime.n.b4p" and builds a CRunner with all scale and fix factors set to 1. It publishes
 * those factors and the runner in named data slots on the starting thread, then passes the stream
 * and command-line arguments to CBuildDesigner.OpenCompiled3. The message loop starts only if that
 * load leaves mainForm set.
 */
namespace B4Pruntime {
    using System;
    using System.Windows.Forms;
    using Dbasic;
    using System.Threading;
	using System.Collections;
	using System.Reflection;
	using System.IO;
    /// <summary>
    /// Entry point of the runtime.
    /// </summary>
    class Program {
        public static String MainName;
        [STAThread]
        static void Main(string[] args) {
            Assembly assembly=System.Reflection.Assembly.GetExecutingAssembly();
            Stream pStream=assembly.GetManifestResourceStream("B4Pruntime.n.b4p");

            Dbasic.CRunner Crunner = new Dbasic.CRunner();
			Dbasic.Other.InternalControls.InitializeControlsTypes(Crunner);
            CRunner.scaleX = 1;
            CRunner.scaleY = 1;
            CRunner.fixX = 1;
            CRunner.fixY = 1;
            // Thread data slots belong to one thread, so these values can be read back only on
            // this thread. They must be filled before OpenCompiled3 runs.
            Thread.SetData(Thread.GetNamedDataSlot("fixX") , CRunner.fixX);
            Thread.SetData(Thread.GetNamedDataSlot("fixY") , CRunner.fixY);
            Thread.SetData(Thread.GetNamedDataSlot("scaleX") , CRunner.scaleX);
            Thread.SetData(Thread.GetNamedDataSlot("scaleY") , CRunner.scaleY);
            Thread.SetData(Thread.GetNamedDataSlot("cPPC") , true);
            Thread.SetData(Thread.GetNamedDataSlot("optimized") , false);
            Thread.SetData(Thread.GetNamedDataSlot("CRunner") , Crunner);
			Crunner.globals.Arrays=new Hashtable();
			Crunner.globals.Reg=new Hashtable();
            // b4pDir is set before the designer is built and the compiled stream is opened.
            CRunner.b4pDir = CReturnPath.AppPath();

            Crunner.CBuildDesigner = new CBuildDesigner(Crunner);
            Crunner.CBuildDesigner.OpenCompiled3(pStream , args);
            if(Crunner.mainForm!=null) {
                Application.Run(Crunner.shownForm);
            }
        }
    }
}
