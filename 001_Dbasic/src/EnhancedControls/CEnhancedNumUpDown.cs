/*
 * Numeric up-down control carrying its script name, returned through IEnhancedControl.propName.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedNumUpDown : NumericUpDown, IEnhancedControl
	{
		public string name;

		public CEnhancedNumUpDown() : base()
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
