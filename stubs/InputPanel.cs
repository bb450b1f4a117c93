// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the handheld's on-screen keyboard (SIP) of
// the Compact Framework, which is not part of .NET Framework 4.8. There is no such keyboard here:
// the panel only keeps the Enabled state that CRunner and the SIP keyword set.
namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		public bool Enabled { get; set; }
	}
}
