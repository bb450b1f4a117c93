/*
 * Wraps an OpenFileDialog for scripts. Property gets or sets the file and filter, and "show" opens
 * the dialog and returns its DialogResult as an integer string. ShortAdd builds a
 * CEnhancedOpenDialog from a designer string and registers its inner dialog under the lowercase
 * name. AddRunTimeEvent ignores every event name.
 */
using System;
using Dbasic.EnhancedControls;
using System.Windows.Forms;

namespace Dbasic.Controls {
    public class COpenDialog : CControls {
        public COpenDialog(CRunner CRunner) : base(CRunner){
        }

        #region " class methods"

        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) {
            OpenFileDialog dialog;
            string word;
            RunReturn rr, rrFilter;
            DialogResult dr;

            WrapControl wrap = (WrapControl)CRunner.htControls[name];
            // The registered control is the inner OpenFileDialog that ShortAdd stored, so it is
            // cast directly here.
            dialog = (OpenFileDialog)wrap.control;

            place.WordI++;
            Word w = CRunner.nextWord(true, ref place);
            word = w.Value;

            if (assign) place.WordI += 1;

            switch (word) {
                case "file":
                    if (assign) {
                        rr = CRunner.RunCode(place, true, true, ref locals);
                        place = rr.place;
                        dialog.FileName = rr.vString;
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, dialog.FileName, 0);

                case "filter":
                    if (assign) {
                        rrFilter = CRunner.RunCode(place, true, true, ref locals);
                        place = rrFilter.place;
                        dialog.Filter = rrFilter.vString;
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, dialog.Filter, 0);

                case "show":
                    // show ignores assign and blocks until the dialog closes. The result is sent
                    // as its enum number, for example 1 for OK or 2 for Cancel.
                    dr = dialog.ShowDialog();
                    return new MethodReturn(place, ((int)dr).ToString(CRunner.cul), 0);
            }

            // Unknown words return the place with no change to the dialog.
            return new MethodReturn(place);
        }

        public override void ShortAdd(string s) {
            CEnhancedOpenDialog dialog = new CEnhancedOpenDialog();
            int left, top;
            string name, className, hasalu;

            CBuildDesigner.OpenDialogGetProperties(s, out className, out name, out left, out top, out hasalu);
            dialog.name = name.ToLower(CRunner.cul);
            // Of the values read from the designer string, only the name and filter are applied to
            // the dialog.
            dialog.control.Filter = hasalu;

            // htControls holds dialog.control rather than the CEnhancedOpenDialog, which matches
            // the cast in Property.
            CRunner.htControls.Add(dialog.name, new WrapControl(dialog.control, this));
        }

        public override void AddRunTimeEvent(object sender, string name) {
            // no events for OpenDialog
        }

		#endregion

	}
}
