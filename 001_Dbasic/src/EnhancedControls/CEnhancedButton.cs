/*
 * Windows Forms button that carries its script name, returned through IEnhancedControl.propName.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedButton : Button, IEnhancedControl
	{
		public string name;

		public CEnhancedButton() : base()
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
