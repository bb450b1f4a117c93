/*
 * Windows Forms check box that carries its script name, returned through
 * IEnhancedControl.propName.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedCheckBox : CheckBox, IEnhancedControl
	{
		public string name;

		public CEnhancedCheckBox() : base()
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
