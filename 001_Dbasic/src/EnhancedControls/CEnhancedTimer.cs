/*
 * Windows Forms timer carrying its script name, returned through IEnhancedControl.propName.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedTimer : Timer, IEnhancedControl
	{
		public string name;

		public CEnhancedTimer() : base()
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
