/*
 * Text box carrying its script name and a handled flag; Enter and Tab are accepted as typed input,
 * and word wrap is on.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedTextBox : TextBox, IEnhancedControl
	{
		public string name;
		public bool handled;

		public CEnhancedTextBox() : base()
		{
			this.AcceptsReturn = true;
			this.AcceptsTab = true;
            this.WordWrap = true;
		}

		#region Implementation of IEnhancedControl

		public string propName
		{
			get { return name; }
		}

		#endregion
    }
}
