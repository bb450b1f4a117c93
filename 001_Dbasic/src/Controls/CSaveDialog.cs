using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	/// <summary>
	/// Exposes file, filter and show of a save-file dialog to scripts, like COpenDialog does for
	/// open dialogs.
	/// </summary>
	public class CSaveDialog : CControls
	{
		public CSaveDialog(CRunner CRunner) : base(CRunner)
		{
		}

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			WrapControl wrap = (WrapControl)CRunner.htControls[name];
			SaveFileDialog dialog = (SaveFileDialog)wrap.control;
			RunReturn rr;
			place.WordI++;
			string word = CRunner.nextWord(true, ref place).Value;
			if (assign)
			{
				place.WordI++;
			}
			switch (word)
			{
				case "file":
					if (assign)
					{
						rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						dialog.FileName = rr.vString;
						return new MethodReturn(place);
					}
					return new MethodReturn(place, dialog.FileName, 0);
				case "filter":
					if (assign)
					{
						rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						dialog.Filter = rr.vString;
						return new MethodReturn(place);
					}
					return new MethodReturn(place, dialog.Filter, 0);
				// Show blocks until the dialog closes and returns the DialogResult as its integer
				// value.
				case "show":
					return new MethodReturn(place, ((int)dialog.ShowDialog()).ToString(CRunner.cul), 0);
			}
			return new MethodReturn(place);
		}

		/// <summary>
		/// Only the name and filter come from the designer entry.
		/// </summary>
		public override void ShortAdd(string s)
		{
			CEnhancedSaveDialog dialog = new CEnhancedSaveDialog();
			int left, top;
			string name, className, filter;
			CBuildDesigner.OpenDialogGetProperties(s, out className, out name, out left, out top, out filter);
			dialog.name = name.ToLower(CRunner.cul);
			dialog.control.Filter = filter;
			// The inner SaveFileDialog is registered, which is what Property casts to.
			CRunner.htControls.Add(dialog.name, new WrapControl(dialog.control, this));
		}

		/// <summary>
		/// Save dialogs expose no script events, so requests are ignored.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName)
		{
		}
	}
}
