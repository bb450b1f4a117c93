/*
 * Windows Forms radio button that carries its script name, returned through
 * IEnhancedControl.propName.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedRadioBtn : RadioButton, IEnhancedControl
	{
		public string name;

		public CEnhancedRadioBtn() : base()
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
