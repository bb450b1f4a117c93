/*
 * Holds a script name and a SaveFileDialog; it is not a control itself and exposes the dialog
 * through its control field.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedSaveDialog : IEnhancedControl
	{
		public string name;
        public SaveFileDialog control;

		public CEnhancedSaveDialog() : base()
		{
            control = new SaveFileDialog();
		}

		#region Implementation of IEnhancedControl

		public string propName
		{
			get { return name; }
		}

		#endregion
	}
}
