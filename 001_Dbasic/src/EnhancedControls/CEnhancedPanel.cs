/*
 * Windows Forms panel carrying its script name, returned through IEnhancedControl.propName.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedPanel : Panel, IEnhancedControl
	{
		public string name;

		public CEnhancedPanel() : base()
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
