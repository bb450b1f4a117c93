/*
 * Shows a Windows Forms message box for Msgbox(text [, title [, buttons [, icon]]]) and returns
 * the number of the DialogResult the user chose. Each optional argument is read only when a comma
 * follows the one before it, so an icon code can only be given after a buttons code.
 */
using System.Windows.Forms;

namespace Dbasic.KeyWords;

public class CkwMsgbox : CkeyWords

{
	
	public CkwMsgbox(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; //skipping the "("
		
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		string msg = vResult.vString;
		string title = "";
		place = vResult.place; //now on ","
		
		
		MessageBoxButtons buttons = MessageBoxButtons.OK;
		// Question is the icon when no icon argument is given, and it also stays when the given
		// code matches none of the cases below.
		MessageBoxIcon icon = MessageBoxIcon.Question;
		
		if (CRunner.nextWord(false, ref place).Value == ",")
		{
			place.WordI = place.WordI + 1; // skipping the ","
			
			vResult = CRunner.RunCode(place, true, true, ref locals);
			place = vResult.place;
			title = vResult.vString;
			
			if (CRunner.nextWord(false, ref place).Value == ",")
			{
				place.WordI = place.WordI + 1; // skipping the ","
				
				vResult = CRunner.RunCode(place, false, true, ref locals);
				place = vResult.place;
				
				// Button codes 0 to 5 select OK, OKCancel, AbortRetryIgnore, YesNoCancel, YesNo
				// and RetryCancel; any other number leaves OK.
				switch ((int)vResult.vDouble)
				{
					case 2:
						buttons = MessageBoxButtons.AbortRetryIgnore;
						break;
					case 0:
						buttons = MessageBoxButtons.OK;
						break;
					case 1:
						buttons = MessageBoxButtons.OKCancel;
						break;
					case 5:
						buttons = MessageBoxButtons.RetryCancel;
						break;
					case 4:
						buttons = MessageBoxButtons.YesNo;
						break;
					case 3:
						buttons = MessageBoxButtons.YesNoCancel;
						break;
				}
				
			}
			if (CRunner.nextWord(false, ref place).Value == ",")
			{
				place.WordI = place.WordI + 1; // skipping the ","
				
				vResult = CRunner.RunCode(place, false, true, ref locals);
				place = vResult.place;
				
				// Icon codes 0, 16, 32, 48 and 64 select None, Hand, Question, Exclamation and
				// Asterisk; any other number keeps Question.
				switch ((int)vResult.vDouble)
				{
					case 48:
						icon = MessageBoxIcon.Exclamation;
						break;
					case 16:
						icon = MessageBoxIcon.Hand;
						break;
					case 0:
						icon = MessageBoxIcon.None;
						break;
					case 32:
						icon = MessageBoxIcon.Question;
						break;
					case 64:
						icon = MessageBoxIcon.Asterisk;
						break;
				}
			}
		}
		
		place.WordI = place.WordI + 1; // skipping the ")"
        // The DialogResult value is returned as text: OK gives "1", Cancel "2", Yes "6" and No
        // "7".
        int iResault = (int)MessageBox.Show(msg, title, buttons, icon, MessageBoxDefaultButton.Button1);
		return new MethodReturn(place, iResault.ToString( CRunner.cul), 0.0);
	}
}//CkwMsgbox
