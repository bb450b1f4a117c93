/*
 * Holds a script name and an OpenFileDialog; it is not a control itself and exposes the dialog
 * through its control field.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedOpenDialog : IEnhancedControl
	{
		public string name;
        public OpenFileDialog control;

		public CEnhancedOpenDialog() : base()
		{
            control = new OpenFileDialog();
		}

		#region Implementation of IEnhancedControl

		public string propName
		{
			get { return name; }
		}

		#endregion
    }
}
