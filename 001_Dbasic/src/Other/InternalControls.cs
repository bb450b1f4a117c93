using System.Collections;

namespace Dbasic.Other
{
	/// <summary>
	/// The designer's control types: each type name of a program file's designer entries is
	/// matched to the handler of the runner that builds it.
	/// </summary>
	public class InternalControls
	{
		/// <summary>
		/// Lower-case type name to CControls handler.
		/// </summary>
		public static Hashtable htTypes = new Hashtable();

		public static void InitializeControlsTypes(CRunner r)
		{
			htTypes.Clear();
			htTypes.Add("form", r.Cform);
			htTypes.Add("label", r.CLabel);
			htTypes.Add("textbox", r.CtextBox);
			htTypes.Add("button", r.Cbutton);
			htTypes.Add("combobox", r.CCombo);
			htTypes.Add("checkbox", r.CCheckBox);
			htTypes.Add("listbox", r.CListBox);
			htTypes.Add("radiobtn", r.CRadioBtn);
			htTypes.Add("panel", r.CPanel);
			htTypes.Add("image", r.CImage);
			htTypes.Add("imagebutton", r.CImageButton);
			htTypes.Add("imagelist", r.CImageList);
			htTypes.Add("table", r.CTable);
			htTypes.Add("calendar", r.CDateTime);
			htTypes.Add("numupdown", r.CNumUpDown);
			htTypes.Add("menu", r.CMenu);
			htTypes.Add("timer", r.CTimer);
			htTypes.Add("opendialog", r.COpenDialog);
			htTypes.Add("savedialog", r.CSaveDialog);
			htTypes.Add("arraylist", r.CArrayList);
			htTypes.Add("hashtable", r.CHashtable);
			htTypes.Add("stack", r.CStack);
		}
	}
}
