/*
 * Hashtable of registered script objects that scales each added Windows Forms Control when neither
 * CRunner.fixX nor CRunner.fixY equals 1.
 */
using System.Collections;
using System.Windows.Forms;

namespace Dbasic.Other
{
	public class CHtControls : Hashtable
	{
		private bool shouldScale;

		public CHtControls()
		{
			// Decided once at construction, so later changes to fixX or fixY do not affect this
			// table.
			if (CRunner.fixX == 1 || CRunner.fixY == 1)
			{
				this.shouldScale = false;
			}
			else
			{
				this.shouldScale = true;
			}
		}

		public override void Add(object key, object value)
		{
			// The entry is stored first, so a duplicate key throws before any scaling; values that
			// are not Controls are stored without being scaled.
			base.Add(key, value);
			if (!this.shouldScale)
			{
				return;
			}
			object control = ((WrapControl)value).control;
			if (control is Control)
			{
				CRunner.ScaleControls((Control)control);
			}
		}
	}
}
