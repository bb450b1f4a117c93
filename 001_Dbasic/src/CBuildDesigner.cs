using System.Drawing;
using System.IO;
namespace Dbasic
{
	public class CBuildDesigner
	{
		private CRunner CRunner;
		public CBuildDesigner(CRunner CRunner) { this.CRunner = CRunner; }
		public void OpenCompiled3(Stream s, string[] args) { }
		public void BuildDesigner() { }
		public static void FormGetProperties(string s, out string name, out string displayName, out string backPic, out Color color) { throw null; }
		public static void TableGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out float fontSize) { throw null; }
		public static void DateTimeGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string format, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out float fontSize) { throw null; }
		public static void ArrayListGetProperties(string s, out string parent, out string name, out int index, out int x, out int y, out int width) { throw null; }
		public static void ImageGetProperties(string s, out string parent, out string name, out int x, out int y, out int width, out int height, out string imageMode, out string picFile, out Color backColor, out bool enabled, out bool visible) { throw null; }
		public static void ImageButtonGetProperties(string s, out string parent, out string name, out int x, out int y, out int width, out int height, out string text, out Color backColor, out Color foreColor, out string imageMode, out string picFile, out bool transparent, out bool enabled, out bool visible, out float fontSize) { throw null; }
		public static void ImageListGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string[] list) { throw null; }
		public static void LabelGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out float fontSize, out bool transparent) { throw null; }
		public static void ListBoxGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out string[] items, out float fontSize) { throw null; }
		public static void MenuGetProperties(string s, out string parent, out string name, out string text, out bool enabled, out bool isChecked) { throw null; }
		public static void NumUpDownGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int value, out int maximum, out Color backColor, out bool enabled, out bool visible) { throw null; }
		public static void OpenDialogGetProperties(string s, out string className, out string name, out int left, out int top, out string filter) { throw null; }
		public static void PanelGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out Color backColor, out bool enabled, out bool visible) { throw null; }
		public static void RadioBtnGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out bool isChecked, out float fontSize) { throw null; }
		public static void TimerGetProperties(string s, out string parent, out string name, out int left, out int top, out string interval) { throw null; }
		public static void TextBoxGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out bool multiline, out float fontSize) { throw null; }
	}
}
