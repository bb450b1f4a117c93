/*
 * Windows Forms list box with a script name and a selectionEvent flag that starts true.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedListBox : ListBox, IEnhancedControl
	{
		public string name;
        public bool selectionEvent = true;

		public CEnhancedListBox() : base()
		{
		}

		#region Implementation of IEnhancedControl

		public string propName
		{
			get { return name; }
		}

		#endregion
	}
}
