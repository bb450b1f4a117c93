/*
 * Windows Forms combo box carrying its script name, returned through IEnhancedControl.propName.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedCombo : ComboBox, IEnhancedControl
	{
		public string name;

		public CEnhancedCombo() : base()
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
