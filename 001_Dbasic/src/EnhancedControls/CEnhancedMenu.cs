/*
 * Menu item that carries its script name, returned through IEnhancedControl.propName.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedMenu : MenuItem, IEnhancedControl
	{
		public string name;

		public CEnhancedMenu() : base()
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
