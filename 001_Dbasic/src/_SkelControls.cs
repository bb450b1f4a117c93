// TEMPORARY build skeletons for handlers, window classes, streams and Sound; each is replaced by its real file.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
namespace Dbasic.Controls
{
	public class Cbutton : CControls { public Cbutton(CRunner r) : base(r) { } protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) { throw new NotImplementedException(); } public override void AddRunTimeEvent(object sender, string eventName) { } public override void ShortAdd(string s) { } public MethodReturn addButton(Place place, ref Locals locals) { throw new NotImplementedException(); } }
	public class CCombo : CControls { public CCombo(CRunner r) : base(r) { } protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) { throw new NotImplementedException(); } public override void AddRunTimeEvent(object sender, string eventName) { } public override void ShortAdd(string s) { } public MethodReturn addCombo(Place place, ref Locals locals) { throw new NotImplementedException(); } }
	public class CCheckBox : CControls { public CCheckBox(CRunner r) : base(r) { } protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) { throw new NotImplementedException(); } public override void AddRunTimeEvent(object sender, string eventName) { } public override void ShortAdd(string s) { } public MethodReturn addCheckBox(Place place, ref Locals locals) { throw new NotImplementedException(); } }
	public class CSaveDialog : CControls { public CSaveDialog(CRunner r) : base(r) { } protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) { throw new NotImplementedException(); } public override void AddRunTimeEvent(object sender, string eventName) { } public override void ShortAdd(string s) { } }
	public class CArrayList : CControls { public CArrayList(CRunner r) : base(r) { } protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) { throw new NotImplementedException(); } public override void AddRunTimeEvent(object sender, string eventName) { } public override void ShortAdd(string s) { } public MethodReturn addArrayList(Place place, ref Locals locals) { throw new NotImplementedException(); } }
}
namespace Dbasic.EnhancedControls
{
	public class CEnhancedForm : Form, IImage, IEnhancedControl
	{
		public string name; public Bitmap bitmap = new Bitmap(1, 1); public Graphics graphics; public bool foreLayer { get; set; } public Bitmap foreBitmap; public Graphics foreGraphics;
		public Rectangle destRect; public ImageAttributes imageAttr = new ImageAttributes(); public bool cancelClose, activeState, hideEventAdded; public MainMenu mainMenu1 = new MainMenu();
		public CEnhancedForm() { graphics = Graphics.FromImage(bitmap); }
		public Image ReturnImage { get { return bitmap; } }
		public string propName { get { return name; } }
		public void FixedInvalidate(Rectangle r) { Invalidate(r); }
	}
	public class CEnhancedLabel : Label, IEnhancedControl { public string name; public bool Transparent { get; set; } public string propName { get { return name; } } }
	public class CEnhancedImageButton : Control, IImage, IEnhancedControl { public string name; public string imageMode; public bool Transparent { get; set; } public Bitmap MyBitmap; public Image ReturnImage { get { return MyBitmap; } } public string propName { get { return name; } } }
	public class CEnhancedHashtable
	{
		public CEnhancedHashtable(string name) { }
		public string GetValue(int i) { return null; } public string GetKey(int i) { return null; } public string Item(string key) { return null; } public void Clear() { } public bool Contains(string key) { return false; } public bool Remove(string key) { return false; } public int Count { get { return 0; } } public void AddOrUpdate(string key, string value) { } public void Add(string key, string value) { }
	}
}
namespace Dbasic.DesignerCommon
{
	public class DayPickerPopup : Control
	{
		public DateTime Value { get; set; } public event EventHandler CloseUp; public event EventHandler ValueChanged; public int firstDay; public string dow; public string todayString;
		public void Display(bool show, int x, int y, Color back, Color fore) { }
	}
}
namespace Dbasic
{
	public class CStreamReader : StreamReader, IStream { public CStreamReader(string path, Encoding e) : base(path, e) { } }
	public class CStreamWriter : StreamWriter, IStream { public CStreamWriter(string path, bool append, Encoding e) : base(path, append, e) { } }
	public class CStreamRandom : FileStream, IStream { public CStreamRandom(string path, FileMode m, FileAccess a) : base(path, m, a) { } }
	public class Sound { public Sound(string file) { } public void Play() { } }
}
namespace Dbasic.Properties { }
