/*
 * Picture box that carries its script name, returned by propName, and exposes its current Image
 * through IImage.ReturnImage.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedImage : PictureBox, IImage, IEnhancedControl
    {
        public string name;
        /// <summary>
        /// Starts as "CNormalImage" and with an empty picFile until set elsewhere.
        /// </summary>
        public string imageMode = "CNormalImage";
        public string picFile = "";

        public CEnhancedImage() : base()
		{
		}

		#region Implementation of IEnhancedControl

		public string propName
		{
			get { return name; }
		}

        #region Implementation of IImage

        public System.Drawing.Image ReturnImage
        {
            get { return Image; }
        }

        #endregion
		#endregion
    }
}
