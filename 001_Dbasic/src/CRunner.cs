/*
 * Interprets a program stored as lines of parsed words. RunCode walks words from a Place: in
 * string mode it builds text, and in math mode it builds an arithmetic expression. It hands
 * keywords, controls, sub calls and assignments to handler objects created in the constructor, and
 * those handlers call back into RunCode for their operands. Sub bodies run through StartSub with
 * their own Locals, while globals, htControls, returnObject and the four bln flags are shared by
 * every call. Math text is parsed into the Num and Opr slots and solved by priority, and the first
 * solution's steps are stored in alFmla so later runs replay them with fresh operands.
 * StartProgram must run before any code; CloseProgram tears the same state down.
 */
#region

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Dbasic.Controls;
using Dbasic.EnhancedControls;
using Dbasic.Other;
using Bitmap=System.Drawing.Bitmap;
using CPanel=Dbasic.Controls.CPanel;
using Img=Dbasic.Controls.CImage;
using TextBox=Dbasic.Controls.CtextBox;
using Timer=Dbasic.Controls.CTimer;

#endregion

namespace Dbasic
{
    public partial class CRunner
    {
        #region bool types
        /// <summary>
        /// These are the two values of RunCode's returnType; STRING also serves as a plain true for
        /// the stopAtEndOfLine argument in many calls below.
        /// </summary>
        private const bool MATH = false;
        private const bool STRING = true;

        #endregion


        public readonly string VERSION = "6.80";
        /// <summary>
        /// Each entry is a Line whose words list is indexed by Place.WordI, while Place.LineI
        /// indexes this list.
        /// </summary>
        public ArrayList lines;
        /// <summary>
        /// Program-wide store: Reg maps names to string values and Arrays maps names to array
        /// objects. Each module's globals sub runs against it.
        /// </summary>
        public Locals globals;
        public string[] nullVars = new string[0];
        public CHtControls htControls;
        public Hashtable htGeneralKW = new Hashtable();
        public Hashtable htKeyWords = new Hashtable(64);
        public Hashtable htLoops = new Hashtable();
        /// <summary>
        /// Only the keys matter, since every value is null; the fifteen names match the case labels
        /// handled by SharedProperties and must stay in step with them.
        /// </summary>
        public Hashtable htSharedProperties = new Hashtable();
        /// <summary>
        /// Maps a module-qualified sub name, as built by FixModuleNames, to the Place of word 1 on
        /// the sub's header line. StartSub starts after that line, and a sub call reads the
        /// parameter count from that word.
        /// </summary>
        public Hashtable htSubs;
        public Hashtable htLabels;
        public static Hashtable htConstants;
        public ArrayList alDesignText = new ArrayList();
        /// <summary>
        /// Number of operands the last parse put into Num, counted from slot 1.
        /// </summary>
        private int numI;
        private int oprI;
        /// <summary>
        /// Highest operator priority found by the last parse; calcFormula counts down from it and
        /// resets it to 0.
        /// </summary>
        private int pMAX = 0;

        /// <summary>
        /// Operand slots for the formula solver, used from index 1; Opr[i] holds the operator code
        /// between Num[i] and Num[i + 1].
        /// </summary>
        private NUMtype[] Num = new NUMtype[60];
        private int[] Opr = new int[60];

        public ASCIIEncoding ae = new ASCIIEncoding();
        private Color transColor = Color.Violet;
        public SolidBrush foreBrush = new SolidBrush(Color.Violet);

        /// <summary>
        /// Handlers indexed by the KeyWord value of Shmura words. Slots 0, 8 and 131 stay null, and
        /// 138 and 139 are never filled here.
        /// </summary>
        public KeyWords.CkeyWords[] keyWords = new KeyWords.CkeyWords[140];
        /// <summary>
        /// The return and exit flags make RunCode abandon the current expression. StartSub clears
        /// the return flag, and the quit flag keeps it set so every caller unwinds.
        /// </summary>
        public bool blnReturnFlag = false;
        public bool blnExitFlag = false;
        public bool blnQuitFlag = false;
        public bool blnGotoFlag = false;
        /// <summary>
        /// Target that StartSub jumps to when blnGotoFlag is set together with blnReturnFlag.
        /// </summary>
        public Place gotoPlace = new Place();
        /// <summary>
        /// Carries a non-text result beside the string value, such as a whole array from GetArray
        /// or an image for BitmapFromString; RunCode clears it whenever it moves to a new line.
        /// </summary>
        public object returnObject = null;
        public CEnhancedForm shownForm = null;
        public Cbutton Cbutton;
        public TextBox CtextBox;
        public Cform Cform;
        public CCombo CCombo;
        public CListBox CListBox;
        public CPanel CPanel;
        public CRadioBtn CRadioBtn;
        public CCheckBox CCheckBox;
        public Img CImage;
        public CLabel CLabel;
        public Timer CTimer;
        public CMenu CMenu;
        public COpenDialog COpenDialog;
        public CSaveDialog CSaveDialog;
        public CDateTime CDateTime;
        public CNumUpDown CNumUpDown;
        public CImageList CImageList;
        public CArrayList CArrayList;
        public CImageButton CImageButton;
        public CTable CTable;
        public CObject CObject;
        public CHashtable CHashtable;
        public CStack CStack;
        /// <summary>
        /// Where StartSub evaluates the return expression, up to the end of that line, after a
        /// Return has set blnReturnFlag.
        /// </summary>
        public Place ReturnPlace;
        public ArrayList alAssembly = new ArrayList();
        public CEnhancedForm mainForm;
        /// <summary>
        /// Base folder for relative image and assembly paths, joined with Path.Combine.
        /// </summary>
        public static string b4pDir = "";
        public Hashtable htStreams;
        /// <summary>
        /// en-US culture used for every number parse and format here, so decimals use '.' whatever
        /// the device culture is.
        /// </summary>
        public static CultureInfo cul;
        public static string dateFormat;
        public static string timeFormat;
        public InputPanel inputPanel;
        public CaseInsensitiveComparer caseNotCompare;
        public Comparer caseCompare;
        public CCompareNumbers numbersCompare;
        /// <summary>
        /// Filled by LoadAssemblies: it maps a lower-cased type name to a CClassInfo of the type's
        /// public members.
        /// </summary>
        public Hashtable htClassInfo;
        public static int screenX = 238;
        public static int screenY = 268;
        /// <summary>
        /// Flat cache of solved formulas. Each one holds the operand count, then the length of its
        /// triple list plus one, then (a, opr, b) slot triples. A cached word's Level is the index
        /// of the length entry.
        /// </summary>
        private ArrayList alFmla;
        public ArrayList alGotoWords;
        public string objectsText;
        public CBuildDesigner CBuildDesigner;
        public Thread tdRunning;
        public Exception lastException = null;
        public string[] modulesNames;
        public static string currentModule;
        public static double scaleX = 0;
        public static double scaleY = 0;
        /// <summary>
        /// Multipliers applied by ScaleControls, and by SharedProperties when positions and sizes
        /// are set; reads divide by them again.
        /// </summary>
        public static double fixX = 1;
        public static double fixY = 1;

        public CRunner()
        {
            newCRunner();
        }

        /// <summary>
        /// Runs once per process, so htConstants and cul are shared by every runner instance.
        /// </summary>
        static CRunner()
        {
            htConstants = new Hashtable();
            cul = new CultureInfo("en-US", false);
        }

        /// <summary>
        /// Creates one handler per control type and per keyword, each holding this runner so it can
        /// call back into RunCode. It also fills the three lookup tables once.
        /// </summary>
        private void newCRunner()
        {
            inputPanel = new InputPanel();

            CBuildDesigner = new CBuildDesigner(this);
            Cbutton = new Cbutton(this);
            CtextBox = new TextBox(this);
            Cform = new Cform(this);
            CCombo = new CCombo(this);
            CListBox = new CListBox(this);
            CPanel = new CPanel(this);
            CRadioBtn = new CRadioBtn(this);
            CCheckBox = new CCheckBox(this);
            CLabel = new CLabel(this);
            CImage = new Img(this);
            CTimer = new Timer(this);
            CMenu = new CMenu(this);
            COpenDialog = new COpenDialog(this);
            CSaveDialog = new CSaveDialog(this);
            CDateTime = new CDateTime(this);
            CNumUpDown = new CNumUpDown(this);
            CImageList = new CImageList(this);
            CArrayList = new CArrayList(this);
            CImageButton = new CImageButton(this);
            CTable = new CTable(this);
            CObject = new CObject(this);
            CHashtable = new CHashtable(this);
            CStack = new CStack(this);

            // The slot number is the KeyWord value a parsed Shmura word carries, so moving a
            // handler to another slot breaks dispatch. Slot 121 is also called directly by RunCode
            // for assignments.
            keyWords[1] = new KeyWords.CkwIf(this);
            keyWords[2] = new KeyWords.CkwSelect(this);
            keyWords[3] = new KeyWords.CkwWhile(this);
            keyWords[4] = new KeyWords.CkwUntil(this);
            keyWords[5] = new KeyWords.CkwFor(this);
            keyWords[6] = new KeyWords.CkwDo(this);
            keyWords[7] = new KeyWords.CkwDim(this);
            keyWords[8] = null;
            keyWords[9] = new KeyWords.CkwExit(this);
            keyWords[10] = new KeyWords.CMath.CkwSin(this);
            keyWords[11] = new KeyWords.CMath.CkwCos(this);
            keyWords[12] = new KeyWords.CMath.CkwTan(this);
            keyWords[13] = new KeyWords.AddObjects.CkwAddButton(this);
            keyWords[14] = new KeyWords.AddObjects.CkwAddTextBox(this);
            keyWords[15] = new KeyWords.AddObjects.CkwAddForm(this);
            keyWords[16] = new KeyWords.AddObjects.CkwAddCombo(this);
            keyWords[17] = new KeyWords.AddObjects.CkwAddListBox(this);
            keyWords[18] = new KeyWords.AddObjects.CkwAddPanel(this);
            keyWords[19] = new KeyWords.AddObjects.CkwAddRadioBtn(this);
            keyWords[20] = new KeyWords.AddObjects.CkwAddCheckBox(this);
            keyWords[21] = new KeyWords.AddObjects.CkwAddImage(this);
            keyWords[22] = new KeyWords.AddObjects.CkwAddLabel(this);
            keyWords[23] = new KeyWords.AddObjects.CkwAddTimer(this);
            keyWords[24] = new KeyWords.CMath.CkwRound(this);
            keyWords[25] = new KeyWords.CkwReturn(this);
            keyWords[26] = new KeyWords.CkwGoto(this);
            keyWords[27] = new KeyWords.CkwDoEvents(this);
            keyWords[28] = new KeyWords.CString.CkwStrLength(this);
            keyWords[29] = new KeyWords.CString.CkwStrReplace(this);
            keyWords[30] = new KeyWords.CString.CkwStrIndexOf(this);
            keyWords[31] = new KeyWords.CString.CkwStrInsert(this);
            keyWords[32] = new KeyWords.CString.CkwStrRemove(this);
            keyWords[33] = new KeyWords.CString.CkwStrAt(this);
            keyWords[34] = new KeyWords.CString.CkwStrToLower(this);
            keyWords[35] = new KeyWords.CString.CkwStrToUpper(this);
            keyWords[36] = new KeyWords.CString.CkwSubString(this);
            keyWords[37] = new KeyWords.CFiles.CkwFileOpen(this);
            keyWords[38] = new KeyWords.CFiles.CkwFileRead(this);
            keyWords[39] = new KeyWords.CFiles.CkwFileReadToEnd(this);
            keyWords[40] = new KeyWords.CFiles.CkwFileWrite(this);
            keyWords[41] = new KeyWords.CFiles.CkwFileClose(this);
            keyWords[42] = new KeyWords.CFiles.CkwFileExist(this);
            keyWords[43] = new KeyWords.CFiles.CkwFilePut(this);
            keyWords[44] = new KeyWords.CFiles.CkwFileGet(this);
            keyWords[45] = new KeyWords.CFiles.CkwFileDel(this);
            keyWords[46] = new KeyWords.CFiles.CkwFileCopy(this);
            keyWords[47] = new KeyWords.CFiles.CkwFileName(this);
            keyWords[48] = new KeyWords.CFiles.CkwFileDirName(this);
            keyWords[49] = new KeyWords.CFiles.CkwFileSize(this);
            keyWords[50] = new KeyWords.CkwAppClose(this);
            keyWords[51] = new KeyWords.CMath.CkwASin(this);
            keyWords[52] = new KeyWords.CMath.CkwACos(this);
            keyWords[53] = new KeyWords.CMath.CkwATan(this);
            keyWords[54] = new KeyWords.CMath.CkwLog(this);
            keyWords[55] = new KeyWords.CMath.CkwLN(this);
            keyWords[56] = new KeyWords.CMath.CkwInt(this);
            keyWords[57] = new KeyWords.CMath.CkwMax(this);
            keyWords[58] = new KeyWords.CMath.CkwMin(this);
            keyWords[59] = new KeyWords.CMath.CkwAbs(this);
            keyWords[60] = new KeyWords.CkwRnd(this);
            keyWords[61] = new KeyWords.Time.CkwTimeS(this);
            keyWords[62] = new KeyWords.Time.CkwTimeM(this);
            keyWords[63] = new KeyWords.Time.CkwTimeH(this);
            keyWords[64] = new KeyWords.Time.CkwDate(this);
            keyWords[65] = new KeyWords.Time.CkwDateNow(this);
            keyWords[66] = new KeyWords.Time.CkwDateFormat(this);
            keyWords[67] = new KeyWords.Time.CkwDateParse(this);
            keyWords[68] = new KeyWords.Time.CkwDateAdd(this);
            keyWords[69] = new KeyWords.Time.CkwDateYear(this);
            keyWords[70] = new KeyWords.Time.CkwDateMonth(this);
            keyWords[71] = new KeyWords.Time.CkwDateDay(this);
            keyWords[72] = new KeyWords.Time.CkwDateDayOfYear(this);
            keyWords[73] = new KeyWords.Time.CkwDateDayOfWeek(this);
            keyWords[74] = new KeyWords.Time.CkwTimeHour(this);
            keyWords[75] = new KeyWords.Time.CkwTimeMinute(this);
            keyWords[76] = new KeyWords.Time.CkwTimeSecond(this);
            keyWords[77] = new KeyWords.Time.CkwDateD(this);
            keyWords[78] = new KeyWords.Time.CkwDateM(this);
            keyWords[79] = new KeyWords.Time.CkwDateY(this);
            keyWords[80] = new KeyWords.Time.CkwTime(this);
            keyWords[81] = new KeyWords.Time.CkwTimeFormat(this);
            keyWords[82] = new KeyWords.Time.CkwTimeParse(this);
            keyWords[83] = new KeyWords.Time.CkwTimeAdd(this);
            keyWords[84] = new KeyWords.CkwSound(this);
            keyWords[85] = new KeyWords.CkwWaitCursor(this);
            keyWords[86] = new KeyWords.CString.CkwChr(this);
            keyWords[87] = new KeyWords.CString.CkwAsc(this);
            keyWords[88] = new KeyWords.CString.CkwFormat(this);
            keyWords[89] = new KeyWords.CkwControl(this);
            keyWords[90] = new KeyWords.CkwAddEvent(this);
            keyWords[91] = new KeyWords.CkwSender(this);
            keyWords[92] = new KeyWords.CString.CkwIsNumber(this);
            keyWords[93] = new KeyWords.CString.CkwIsDigit(this);
            keyWords[94] = new KeyWords.CString.CkwIsLetter(this);
            keyWords[95] = new KeyWords.CString.CkwIsPunctuation(this);
            keyWords[96] = new KeyWords.CkwNot(this);
            keyWords[97] = new KeyWords.CkwShell(this);
            keyWords[98] = new KeyWords.CkwSetTransparentColor(this);
            keyWords[99] = new KeyWords.CkwSIP(this);
            keyWords[100] = new KeyWords.CkwErrorLabel(this);
            keyWords[101] = new KeyWords.CMath.CkwSqrt(this);
            keyWords[102] = new KeyWords.CFiles.CkwFileGetByte(this);
            keyWords[103] = new KeyWords.CFiles.CkwFilePutByte(this);
            keyWords[104] = new KeyWords.CFiles.CkwFileSearch(this);
            keyWords[105] = new KeyWords.CFiles.CkwDirSearch(this);
            keyWords[106] = new KeyWords.CFiles.CkwAppPath(this);
            keyWords[107] = new KeyWords.CString.CkwStrCompare(this);
            keyWords[108] = new KeyWords.CkwMsgbox(this);
            keyWords[109] = new KeyWords.AddObjects.CkwAddArrayList(this);
            keyWords[110] = new KeyWords.AddObjects.CkwAddImageList(this);
            keyWords[111] = new KeyWords.CFiles.CkwDirExist(this);
            keyWords[112] = new KeyWords.CFiles.CkwDirCreate(this);
            keyWords[113] = new KeyWords.CFiles.CkwDirDel(this);
            keyWords[114] = new KeyWords.CkwCPPC(this);
            keyWords[115] = new KeyWords.AddObjects.CkwAddObject(this);
            keyWords[116] = new KeyWords.CkwRGB(this);
            keyWords[117] = new KeyWords.CkwArrayLen(this);
            keyWords[118] = new KeyWords.CkwB4PObject(this);
            keyWords[119] = new KeyWords.CkwArrayCopy(this);
            keyWords[120] = new KeyWords.CkwIsNull(this);
            keyWords[121] = new KeyWords.CkwLet(this);
            keyWords[122] = new KeyWords.CkwSleep(this);
            keyWords[123] = new KeyWords.CString.CkwStrSplit(this);
            keyWords[124] = new KeyWords.AddObjects.CkwAddTable(this);
            keyWords[125] = new KeyWords.CkwControlType(this);
            keyWords[126] = new KeyWords.CkwGetControls(this);
            keyWords[127] = new KeyWords.CkwCallSub(this);
            keyWords[128] = new KeyWords.AddObjects.CkwAddImageButton(this);
            keyWords[129] = new KeyWords.AddObjects.CkwAddNumUpDown(this);
            keyWords[130] = new KeyWords.CkwGetRGB(this);
            keyWords[131] = null;
            keyWords[132] = new KeyWords.AddObjects.CkwFixRuntimeControlsName(this);
            keyWords[133] = new KeyWords.CkwSenderFullName(this);
            keyWords[134] = new KeyWords.CkwScreenScaleX(this);
            keyWords[135] = new KeyWords.CkwScreenScaleY(this);
            keyWords[136] = new KeyWords.AddObjects.CkwAddHashtable(this);
            keyWords[137] = new KeyWords.AddObjects.CkwAddStack(this);

            // Maps each block opener to the phrase that closes it; "do while", "do until" and "do"
            // all close with "loop".
            htLoops.Add("sub", "end sub");
            htLoops.Add("for", "next");
            htLoops.Add("if", "end if");
            htLoops.Add("do while", "loop");
            htLoops.Add("do until", "loop");
            htLoops.Add("do", "loop");
            htLoops.Add("select", "end select");

            // A set of reserved words, with key and value the same text.
            htGeneralKW.Add("case", "case");
            htGeneralKW.Add("to", "to");
            htGeneralKW.Add("end", "end");
            htGeneralKW.Add("then", "then");
            htGeneralKW.Add("else", "else");
            htGeneralKW.Add("next", "next");
            htGeneralKW.Add("step", "step");
            htGeneralKW.Add("else if", "else if");
            htGeneralKW.Add("loop", "loop");
            htGeneralKW.Add("while", "while");
            htGeneralKW.Add("until", "until");
            htGeneralKW.Add("or", "or");
            htGeneralKW.Add("and", "and");
            htGeneralKW.Add("as", "as");
            htGeneralKW.Add("type", "type");
            htGeneralKW.Add("private", "private");
            htGeneralKW.Add("public", "public");

            htSharedProperties.Add("text", null);
            htSharedProperties.Add("left", null);
            htSharedProperties.Add("top", null);
            htSharedProperties.Add("width", null);
            htSharedProperties.Add("height", null);
            htSharedProperties.Add("visible", null);
            htSharedProperties.Add("enabled", null);
            htSharedProperties.Add("focus", null);
            htSharedProperties.Add("bringtofront", null);
            htSharedProperties.Add("color", null);
            htSharedProperties.Add("fontcolor", null);
            htSharedProperties.Add("fontsize", null);
            htSharedProperties.Add("refresh", null);
            htSharedProperties.Add("dispose", null);
            htSharedProperties.Add("name", null);
        }

        #region Run Code
        /// <summary>
        /// Evaluates the expression after place. A single next word flagged Immediate that is a
        /// Mishtane, Mahrozet or Mispar word is returned at once, without the full loop. Everything
        /// else goes to the main overload with an empty buffer. Example: in math mode a Mishtane
        /// word with no stored value gives the text "0" and the number 0.
        /// </summary>
        public RunReturn RunCode(Place place, bool returnType, //false- mathematic operators, true- string operators 
                                bool stopAtEndOfLine, ref Locals locals)
        {
            Line line = (Line)lines[place.LineI];
            Word word;
            // Only taken when a next word exists on this line.
            if (place.WordI > -1 && place.WordI < line.words.Count - 1)
            {
                word = (Word)line.words[place.WordI + 1];

                if ((word.KeyWord & CConstants.Immediate) == CConstants.Immediate)
                    if ((word.sugMila == Word.SugMila.Mishtane) || (word.sugMila == Word.SugMila.Mahrozet) || (word.sugMila == Word.SugMila.Mispar))
                    {
                        place.WordI++;
                        string val = "";

                        if (word.sugMila == Word.SugMila.Mishtane)
                        {
                            if ((word.KeyWord & CConstants.Global) == CConstants.Global)
                                val = (string)globals.Reg[word.Value];
                            else
                                val = (string)locals.Reg[word.Value];
                        }
                        else
                        {
                            val = word.Value;
                        }

                        // Math mode turns null or empty into "0" so double.Parse never gets empty
                        // text; string mode only turns null into "".
                        if (returnType == MATH)
                        {
                            if ((val == null) || (val == ""))
                                val = "0";

                            return new RunReturn(place, val, double.Parse(val, cul), word);
                        }
                        else
                        {
                            if (val == null)
                                val = "";
                            return new RunReturn(place, val, 0, word);
                        }
                    }
            }

            // The -1 means no outer string run supplied a start word for the formula cache.
            return RunCode(place, returnType, stopAtEndOfLine, new StringBuilder(), -1, ref locals);
        }

        /// <summary>
        /// Walks words from the one after place, across lines unless stopAtEndOfLine is set,
        /// appending each operand's text to s. It stops on a Klali word, on an unmatched ')' or, in
        /// math mode, on an '&amp;', and steps back so the caller reads that word next. The
        /// returned place is where reading ended, and callers continue from it. In math mode the
        /// gathered text is solved at breakLoops; in string mode s itself is the result.
        /// </summary>
        public RunReturn RunCode(Place place, bool returnType, bool stopAtEndOfLine, StringBuilder s,
                                int firstWordPlaceFromSTRING, ref Locals locals)
        {
            try
            {
                Line line = new Line();

                string val = null; //temporary value
                double d = 0; //temporary value with a PI shortcut
                int cmasCount = 0;
                // Index of the word whose Level caches how this expression was solved: -2 means a
                // plain number, -3 means marked after an '&', 0 means not solved yet, and any
                // positive value is a position in alFmla.
                int firstWordPlace = place.WordI + 1;
                Word word = new Word();

                bool formulaBegin = false;
                // On a cached replay allNumbers receives each operand in order. Slot 1 stands for
                // the 0 that cvrtStringToFormula prepends, so operands start at NI = 2.
                double[] allNumbers = null;
                bool countNumbers = false;
                int NI = 2;

                // When a string run hands over to math after an '&', the start word is the one
                // after the '&', so the cache is kept on that word.
                if (returnType == MATH && firstWordPlaceFromSTRING > 0) firstWordPlace = firstWordPlaceFromSTRING;

                while (place.LineI < lines.Count)
                {
                    line = (Line)lines[place.LineI];

                    while (place.WordI < line.words.Count - 1)
                    {
                        place.WordI++;

                        word = (Word)line.words[place.WordI];

                        // The assignment inside the test marks the start as handled, so this block
                        // runs only for the first word read.
                        if (formulaBegin == false)
                        {
                            if ((formulaBegin = true) == true)
                                if (word.Level > 0)
                                    if ((word.KeyWord == 0) || (word.KeyWord > 6))
                                    {
                                        allNumbers = new double[(int)alFmla[word.Level - 1] + 1];
                                        allNumbers[1] = 0;
                                        returnType = MATH;
                                        countNumbers = true;
                                    }
                        }

                        switch (word.sugMila)
                        {
                            // A Klali word ends the expression; stepping back leaves it for the
                            // caller.
                            case Word.SugMila.Klali:
                                place.WordI--;
                                goto breakLoops;

                            #region Case Mahrozet

                            case Word.SugMila.Mahrozet:
                                {
                                    val = word.Value;
                                    s.Append(val);
                                    // In replay mode each operand's value fills the next
                                    // allNumbers slot, in the order the stored triples expect.
                                    if (countNumbers)
                                        allNumbers[NI++] = double.Parse(val, cul);
                                    break;
                                }

                                #endregion

                            #region Case Mispar

                            case Word.SugMila.Mispar:
                                {
                                    if (countNumbers)
                                        allNumbers[NI++] = double.Parse(word.Value, cul);

                                    val = word.Value;
                                    s.Append(val);
                                    break;
                                }

                                #endregion

                            #region Case Peula

                            case Word.SugMila.Peula:
                                {
                                    // In string mode "&" restarts the sub-expression start and
                                    // clears the last operand, so a minus after it gets the 0
                                    // left operand. In math mode it ends the number, and the
                                    // start word is marked -3 for this line.
                                    if (word.Value == "&")
                                    {
                                        if (returnType == STRING)
                                        {
                                            firstWordPlace = place.WordI + 1;
                                            val = null;
                                            break;
                                        }

                                        // Level -3 keeps this line's math part from ever being
                                        // cached, since the replay test only accepts Levels above
                                        // 0.
                                        Word fWord = GetWord(place.LineI, firstWordPlace);
                                        fWord.Level = -3;
                                        ((Line)lines[place.LineI]).words[firstWordPlace] = fWord;
                                        place.WordI--;
                                        goto breakLoops;
                                    }
                                    else
                                    {
                                        // Only math mode counts '(' here, because in string mode
                                        // the '(' is re-read by a nested math run. A ')' met in
                                        // string mode therefore drives the count below zero and
                                        // ends the expression at a bracket it did not open.
                                        if (word.Value == "(")
                                        {
                                            if (returnType == MATH)
                                                cmasCount++;
                                        }
                                        else if (word.Value == ")")
                                            cmasCount--;


                                        // An unmatched ')' belongs to an enclosing construct, such
                                        // as an argument list, so the run steps back and stops.
                                        if (cmasCount < 0)
                                        {
                                            place.WordI--;
                                            goto breakLoops;
                                        }

                                        if (returnType == MATH)
                                        {
                                            val = word.Value;
                                            // A minus with nothing before it, or right after '(',
                                            // becomes "0-" so the parser always sees a binary
                                            // operator; a replay gets a matching 0 operand.
                                            if (word.Value == "-")
                                                if (s.Length == 0 || s[s.Length - 1] == '(')
                                                {
                                                    val = "0-";
                                                    if (countNumbers) allNumbers[NI++] = 0;
                                                }
                                            // cvrtStringToFormula rewrites "-(" as "-1*(", so a
                                            // replay needs a matching operand of 1 here.
                                            if (countNumbers && word.Value == "(" && s.Length > 0 && s[s.Length - 1] == '-')
                                                allNumbers[NI++] = 1;
                                            s.Append(val);
                                        }
                                        else
                                        {
                                            // In string mode an operator starts a nested math run
                                            // seeded with the last operand and the operator, and
                                            // the result replaces that operand in s. Example:
                                            // after "x" & 2, the word + removes "2" from s, the
                                            // nested run reads 2+3 to the end of the line, and s
                                            // becomes "x5".
                                            if (word.Value == "(")
                                            {
                                                // For '(' nothing is seeded and the position steps
                                                // back, so the nested run reads the '(' itself and
                                                // counts it.
                                                val = null;
                                                place.WordI--;
                                                word.Value = null;
                                            }
                                            else if ((val == null) || (val == ""))
                                                val = "0";
                                            else s.Remove(s.Length - val.Length, val.Length);

                                            RunReturn rr =
                                                RunCode(
                                                    place, MATH, STRING, new StringBuilder(val + word.Value),
                                                    firstWordPlace, ref locals
                                                    );
                                            // The nested run may have read past several words, so
                                            // place and line are taken from its result.
                                            val = rr.vDouble.ToString(cul);
                                            place = rr.place;
                                            line = (Line)lines[place.LineI];

                                            s.Append(val);
                                        }
                                    }

                                    break;
                                }

                                #endregion

                            #region Case Shmura

                            case Word.SugMila.Shmura:
                                {
                                    // The handler reads its own operands and returns its value as
                                    // text, together with the place after them.
                                    KeyWords.CkeyWords kw = keyWords[word.KeyWord];

                                    MethodReturn em = kw.Run(place, ref locals);

                                    // An Exit or a Return raised inside the keyword abandons the
                                    // rest of the expression.
                                    if (blnExitFlag || blnReturnFlag) return new RunReturn(place, "", 0, new Word());
                                    place = em.place;
                                    val = em.vString;
                                    s.Append(val);
                                    // Reloaded because the handler may have ended on another line.
                                    line = (Line)lines[place.LineI];
                                    if (countNumbers) allNumbers[NI++] = double.Parse(val, cul);
                                    break;
                                }

                                #endregion

                            #region Case Pakad

                            case Word.SugMila.Pakad:
                                {
                                    // Control words are looked up by name in htControls; the
                                    // Assign bit tells the handler whether the control is being
                                    // set or read.
                                    CControls wct = ((WrapControl)htControls[word.Value]).cControl;
                                    bool assign = ((word.KeyWord & CConstants.Assign) == CConstants.Assign);
                                    MethodReturn em = wct.Run(word.Value, place, assign, ref locals);

                                    place = em.place;
                                    val = em.vString;
                                    s.Append(val);
                                    line = (Line)lines[place.LineI];
                                    if (countNumbers) allNumbers[NI++] = double.Parse(val, cul);
                                    break;
                                }

                                #endregion

                            #region Case Subcall

                            case Word.SugMila.SubCall:
                                {
                                    // A pending Return stops here before another sub is entered.
                                    if (blnReturnFlag) return new RunReturn(place, "", 0, new Word());

                                    Hashtable procReg = new Hashtable();
                                    Place subPlace = (Place)htSubs[word.Value];
                                    Word vWord = (Word)((Line)lines[subPlace.LineI]).words[1];
                                    //search for parameters and sending in values
                                    int vLength = 1;
                                    // A negative KeyWord on word 1 of the header is minus the
                                    // parameter count, and the parameter names follow from word 2.
                                    // Before each argument, the position steps over one word.
                                    if (vWord.KeyWord < 0)
                                    {
                                        for (int j = 0; j < (0 - vWord.KeyWord); j++)
                                        {
                                            place.WordI++;
                                            RunReturn rr = RunCode(place, true, STRING, ref locals);
                                            place = rr.place;
                                            Word param = (Word)((Line)lines[subPlace.LineI]).words[++vLength];
                                            // A GlobalParameter receives the object its argument
                                            // left in returnObject, such as a whole array. That
                                            // object is stored in globals.Arrays under the
                                            // parameter name, replacing any earlier entry. Other
                                            // parameters get the argument's text in the sub's new
                                            // local table, where a repeated name makes
                                            // Hashtable.Add throw.
                                            if (param.KeyWord == CConstants.GlobalParameter)
                                            {
                                                globals.Arrays.Remove(param.Value);
                                                globals.Arrays.Add(param.Value, returnObject);
                                            }  else
                                                procReg.Add(param.Value, rr.vString);
                                        }

                                        // Steps past the word that closed the argument list.
                                        place.WordI++;
                                    }

                                    // Running off the line's end means the call supplied fewer
                                    // words than the header expects.
                                    if (place.WordI >= line.words.Count)
                                        throw new Exception("Missing parameters.");

                                    // The sub's return text becomes this operand.
                                    val = StartSub(subPlace, procReg);
                                    s.Append(val);
                                    if (countNumbers)
                                        allNumbers[NI++] = double.Parse(val, cul);
                                    break;
                                }

                                #endregion

                            #region Case Mishtane

                            case Word.SugMila.Mishtane:
                                {
                                    // An assignment to a Mishtane word goes to keyword slot 121,
                                    // with the position stepped back so that handler starts at the
                                    // target word.
                                    if ((word.KeyWord & CConstants.Assign) == CConstants.Assign)
                                    {
                                        place.WordI--;
                                        KeyWords.CkeyWords kwm = keyWords[121];
                                        MethodReturn em = kwm.Run(place, ref locals);

                                        place = em.place;
                                        val = em.vString;
                                        s.Append(val);
                                        line = (Line)lines[place.LineI];
                                    }
                                    else
                                    {
                                        if ((word.KeyWord & CConstants.Global) == CConstants.Global)
                                        {
                                            // Arrays live only in globals; GetArray reads the
                                            // indexes and returns the element as text.
                                            if ((word.KeyWord & CConstants.Array) == CConstants.Array)
                                            {
                                                val = GetArray(ref place, ref locals, word.Value);
                                            }
                                            else
                                                val = (string)globals.Reg[word.Value];
                                        }
                                        else
                                            val = (string)locals.Reg[word.Value];

                                        if ((val == null) || (val == ""))
                                            //we want numbers to be 0 instead of empty string
                                            if (returnType == false)
                                                val = "0";

                                        s.Append(val);
                                    }

                                    if (countNumbers) allNumbers[NI++] = double.Parse(val, cul);

                                    break;
                                }

                                #endregion

                            #region Case Tavit

                            case Word.SugMila.Tavit:
                                break;
                                #endregion
                        }
                    }

                    // Otherwise reading moves to the next line, and returnObject is cleared so an
                    // object from one line does not reach the next.
                    if (stopAtEndOfLine) break;

                    place.WordI = -1;
                    returnObject = null;
                    place.LineI++;
                }

                breakLoops:
                if (returnType == MATH)
                {
                    // This step chooses how to solve the gathered text. Example: "2*(3+4)" seen
                    // for the first time has Level 0, so it is parsed, calcFormula(true) returns
                    // 14 and records its steps, and the start word's Level is pointed at them.
                    // Later runs replay those steps on the new operand values.
                    string sum = s.ToString();
                    Word sWord = GetWord(place.LineI, firstWordPlace);
                    // Level -2 means an earlier run found this text to be one number.
                    if (sWord.Level == -2) d = double.Parse(sum, cul);
                    else if (countNumbers == true)
                    {
                        // Replay: the stored triples are applied to the operands gathered in
                        // allNumbers.
                        d = calcSolvedFormula(sWord.Level, allNumbers);
                        return new RunReturn(place, d.ToString(cul), d, word);
                    }
                    else if (cvrtStringToFormula(sum))
                    {
                        // Only uncached text without e notation is stored. The parser turns "1e-7"
                        // into two operands joined by an operator, while a replay collects it as
                        // one value, so the slots would not line up.
                        if ((sWord.Level == 0) && (sum.ToLower(cul).IndexOf("e") == -1))
                        //numbers with notation "10e-7" are never stored as formula
                        {
                            // Level is one past alFmla's current end, which is the length entry
                            // calcFormula(true) adds right after the count entry.
                            sWord.Level = alFmla.Count + 1;
                            ((Line)lines[place.LineI]).words[firstWordPlace] = sWord;
                            d = calcFormula(true);
                        }
                        else
                            d = calcFormula(false);
                    }
                    else
                    {
                        // A single number: the word is marked so later runs parse it directly.
                        sWord.Level = -2;
                        ((Line)lines[place.LineI]).words[firstWordPlace] = sWord;
                        d = double.Parse(sum, cul);

                    }
                }



                return new RunReturn(place, s.ToString(), d, word);
            } catch (CException cex)
            {
                // The exception already names its line, so it is passed up unchanged.
                throw cex;
            }
            catch (Exception ex)
            {
                // Other errors are kept in lastException and rethrown by ThrowError as a
                // CException naming the line; for reflection calls the inner exception's message
                // is used. ThrowError always throws, so the return below exists only to complete
                // the method.
                lastException = ex;
                if ((ex is TargetInvocationException) && (ex.InnerException != null))
                    ThrowError(ex.InnerException.Message, place.LineI);
                ThrowError(ex.Message, place.LineI);
                return new RunReturn();
            }
        }

        /// <summary>
        /// Runs a sub body from the line after its header with a fresh Locals whose Reg is
        /// localsReg. It returns the return text, or "" when the body reaches "end sub" or fails. A
        /// Return sets blnReturnFlag, and StartSub then either follows a pending Goto or evaluates
        /// the line at ReturnPlace. Errors not taken by an error label are shown through ShowError
        /// and not rethrown.
        /// </summary>
        public string StartSub(Place subsPlace, Hashtable localsReg)
        {
            // A Goto or an error label moves subsPlace, so the header line is kept for the error
            // report.
            int headerLine = subsPlace.LineI;
            try
            {
                subsPlace = new Place(subsPlace.LineI + 1, -1);
                // Clears a flag left by an earlier sub so this body does not stop at once.
                blnReturnFlag = false;

                Locals proc = new Locals();
                proc.Reg = localsReg;

                while (true)
                {
                    try
                    {
                        // Runs until a Klali word stops RunCode or a Return unwinds it.
                        RunReturn r = RunCode(subsPlace, STRING, false, ref proc);
                        string returnS = "";

                        if (blnReturnFlag)
                        {
                            // While quitting the flag stays set, so each caller up the chain
                            // returns as well.
                            if (!blnQuitFlag)
                            {
                                blnReturnFlag = false;

                                // A Goto unwinds to here with both flags set, then runs again from
                                // gotoPlace with the same Locals.
                                if (blnGotoFlag)
                                {
                                    blnGotoFlag = false;
                                    subsPlace = gotoPlace;
                                    continue;
                                }

                                Place rPlace = ReturnPlace;
                                // The return expression is read to the end of that line with this
                                // sub's Locals.
                                r = RunCode(rPlace, STRING, true, ref proc);
                                returnS = r.vString;
                            }
                        }
                        else if (r.word.Value != "end sub")
                        {
                            ThrowError("Syntax Error", r.place.LineI);
                        }

                        return returnS;
                    }
                    catch
                    {
                        // A sub with an error label restarts at that label. A Return in progress
                        // is not redirected, nor an error of the code run from the label itself.
                        if (proc.Reg.Contains("~error") && !blnReturnFlag && !subsPlace.Equals(proc.Reg["~error"]))
                        {
                            subsPlace = (Place)proc.Reg["~error"];
                            continue;
                        }
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                // The sub's name for the message is found by matching the header Place against
                // htSubs; any failure keeps the placeholder.
                string subName = "?????";
                try
                {
                    // Sub places in htSubs point at word 1 of the header line.
                    Place p = new Place(headerLine, 1);
                    foreach (DictionaryEntry de in htSubs)
                        if (((Place)de.Value).Equals(p))
                        {
                            subName = (string)de.Key;
                            break;
                        }
                } catch {}

                ShowError(ex, subName);
                return "";
            }
        }

        /// <summary>
        /// here we are changing the function name to be unique by modules
        /// </summary>
        /// <param name="subName">the function (sub or function) nem</param>
        /// <param name="moduleName">its module's name</param>
        /// <returns></returns>
        public static string FixModuleNames(string subName, string moduleName)
        {
            // Example: ("app_start", "main") gives "_main_app_start". The leading '_' lets the
            // other helpers find where the module part ends.
            return "_" + moduleName + "_" + subName;
        }

        /// <summary>
        /// Drops everything up to the first '_' after the leading one, so "_main_app_start" gives
        /// "app_start". This assumes the module part holds no '_'.
        /// </summary>
        public static string UnfixModuleNames(string subName)
        {
            return subName.Substring(subName.IndexOf("_", 1) + 1);
        }

        /// <summary>
        /// Turns "_main_app_start" into "main.app_start": i is the module name's length, 4 here, so
        /// the sub part starts at i + 2.
        /// </summary>
        public static string ReturnFullName(string subName)
        {
            int i = subName.IndexOf("_", 1) - 1;
            return subName.Substring(1, i) + "." + subName.Substring(i + 2);
        }
        /// <summary>
        /// A dotted name has its dot turned into '_', so "form1.btn" gives "_form1_btn"; otherwise
        /// the module is prefixed as in FixModuleNames.
        /// </summary>
        public static string FixRuntimeControlName(string controlName, string moduleName)
        {
            if (controlName.IndexOf(".") > -1)
                return "_" + controlName.Replace(".", "_");
            return "_" + moduleName + "_" + controlName;
        }

        public string GetModuleName(ref Place place)
        {
            return ((Line)lines[place.LineI]).page.nameToLower;
        }
        #endregion

        #region General Methods
        /// <summary>
        /// Resets per-run state, then builds the program in order: assemblies, designer objects,
        /// runtime objects, each module's globals sub in modulesNames order, and finally App_Start
        /// of the main module. A failure while building shows a message and stops the start.
        /// App_Start errors are already reported by StartSub.
        /// </summary>
        public void StartProgram()
        {
            if (CObject.htShemotAzamim != null)
                CObject.htShemotAzamim.Clear();
            if (htClassInfo != null)
                htClassInfo.Clear();
            htControls = new CHtControls();
            alFmla = new ArrayList();
            // Streams left open by an earlier run are closed before the table is replaced.
            if (htStreams != null && htStreams.Count > 0)
            {
                foreach (DictionaryEntry de in htStreams)
                    ((IStream)de.Value).Close();
            }
            htStreams = new Hashtable(0);
            blnExitFlag = false;
            blnGotoFlag = false;
            blnReturnFlag = false;
            blnQuitFlag = false;
            returnObject = null;

            dateFormat = "MM/dd/yyyy";
            timeFormat = "HH:mm";
            transColor = Color.Violet;

            try
            {
                if (alAssembly.Count > 0)
                    LoadAssemblies();

                CBuildDesigner.BuildDesigner();
                BuildObjects();
                Cursor.Current = Cursors.Default;
                //order globals variables initializations by the order the user choosed
                foreach (string m in modulesNames)
                {
                    // Globals subs run against globals as their locals, so their variables become
                    // program-wide; modules without such a sub are skipped.
                    string s = FixModuleNames("globals", m);

                    if (htSubs.Contains(s))
                    {
                        Place place = (Place)htSubs[s];
                        RunCode(place, STRING, false, ref globals);
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Error loading program.\r\n" + ex.Message, "Basic4ppc",
                                MessageBoxButtons.OK, MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1);
                return;
            }

            try
            {
                tdRunning = Thread.CurrentThread;
                // App_Start gets an empty local table, and the main module's name is lowered
                // before the lookup.
                Place place = (Place)htSubs[
                    FixModuleNames("app_start",
                                   B4Pruntime.Program.MainName.ToLower(cul))];
                StartSub(place, new Hashtable()); // App_Start
            }
            catch
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Multiplies a control's position and size by fixX and fixY, truncating the result: with
        /// fixX 1.5, a Left of 7 becomes 10. Nothing changes when both factors are 1, and calling
        /// it twice scales twice.
        /// </summary>
        public static void ScaleControls(Control c)
        {
            if (fixX == 1 && fixY == 1)
                return;
            c.Left = (int)(c.Left * fixX);
            c.Width = (int)(c.Width * fixX);
            c.Top = (int)(c.Top * fixY);
            c.Height = (int)(c.Height * fixY);
        }

        /// <summary>
        /// add runtime objects that need to be to added (controls, arraylists, objects...)
        /// using CObject.ShortAdd for each line in objectsText
        /// </summary>
        private void BuildObjects()
        {
            // Each CRLF-terminated line goes to CObject.ShortAdd in order. Text after the last
            // CRLF is not passed, so every entry must end with CRLF.
            int lastIndex = 0;
            int index = objectsText.IndexOf("\r\n");
            while (index > -1)
            {
                CObject.ShortAdd(objectsText.Substring(lastIndex, index - lastIndex));
                lastIndex = index + 2;
                index = objectsText.IndexOf("\r\n", lastIndex);
            }
        }

        /// <summary>
        /// Always throws. The message holds the line's displayLine number, its text with tabs
        /// removed, and the description.
        /// </summary>
        public void ThrowError(string message, int line)
        {
            throw new CException("Line number: " + ((Line)lines[line]).displayLine + "\r\n\r\n" +
                                 ((Line)lines[line]).text.Replace("\t", "") + "\r\nError description: \r\n" + message);
        }

        /// <summary>
        /// Asks whether to continue, unless the program is already quitting, in which case nothing
        /// is shown. Enabled timers are stopped while the box is up. Yes restarts exactly those
        /// timers; No sets the quit and return flags and closes the main form, if there is one.
        /// </summary>
        public void ShowError(Exception ex, string subName)
        {
            Cursor.Current = Cursors.Default;
            if (blnQuitFlag == false)
            {
                ArrayList enabledTimers = new ArrayList();
                foreach (DictionaryEntry de in htControls)
                {
                    WrapControl wc = (WrapControl) de.Value;
                    if (wc.cControl is CTimer)
                        if (((CEnhancedTimer) wc.control).Enabled)
                        {
                            ((CEnhancedTimer) wc.control).Enabled = false;
                            enabledTimers.Add(wc.control);
                        }
                }
                if (MessageBox.Show("An error occurred on sub " + ReturnFullName( subName) + ".\r\n\r\n" + ex.Message + "\r\nContinue?",
                                    "Basic4ppc",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) ==
                    DialogResult.No)
                {
                    blnQuitFlag = true;
                    blnReturnFlag = true;
                    if (mainForm != null)
                        mainForm.Close();
                    else return;
                } else //continue
                {
                    foreach (CEnhancedTimer et in enabledTimers)
                    {
                        et.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the quit and return flags so running code unwinds, then closes every stream and
        /// walks htControls. Tables are disposed, forms other than mainForm are closed, timers are
        /// stopped, and disposable wrapped objects are disposed. The tables are then cleared, and
        /// mainForm and shownForm are dropped.
        /// </summary>
        public void CloseProgram() //close & end all
        {
            if (CObject.htShemotAzamim != null)
                CObject.htShemotAzamim.Clear();

            blnQuitFlag = true;
            blnReturnFlag = true;

            #region Close all other forms and delete memory
            foreach (DictionaryEntry de in htStreams)
                ((IStream)de.Value).Close();
            htStreams.Clear();

            foreach (DictionaryEntry de in htControls)
            {
                WrapControl wc = (WrapControl)de.Value;

                if (wc.control is CEnhancedTable && wc.control != null)
                    ((CEnhancedTable)wc.control).Dispose();

                if (wc.cControl is Cform)
                {
                    // mainForm is not closed here; it is only dropped from the field below.
                    if (wc.control != (object)mainForm)
                    ((CEnhancedForm)wc.control).Close();
                }
                else if (wc.cControl is CTimer)
                {
                    ((CEnhancedTimer)wc.control).Enabled = false;
                }
                else if (wc.cControl is CObject)
                {
                    // Errors while disposing a wrapped object are ignored, and the walk goes on.
                    try
                    {
                        SWrapObject sWO = (SWrapObject)wc.control;
                        object o = sWO.Object;
                        if (o != null && o is IDisposable)
                            ((IDisposable)o).Dispose();
                    }
                    catch { }
                }
            }
            #endregion
            returnObject = null;
            htControls.Clear();
            mainForm = null;

            shownForm = null;
            GC.Collect();
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Files Methods

        /// <summary>
        /// Reads the index list after a global array name and returns the element as text. Empty
        /// brackets return "" and put the whole array in returnObject. Up to three indexes are
        /// read, each in math mode and truncated to int, so 2.7 picks element 2. Every branch
        /// leaves place on the closing bracket, and a null element gives "".
        /// </summary>
        private string GetArray(ref Place place, ref Locals locals, string varName)
        {
            // Steps onto the opening bracket, so the next word can be peeked.
            place.WordI++;

            string sug = nextWord(false, ref place).Value;
            if (sug == ")")
            {
                place.WordI++;
                returnObject = globals.Arrays[varName];
                return "";
            }

            RunReturn rr = RunCode(place, false, STRING, ref locals);

            place = rr.place;
            int x = (int)rr.vDouble;
            int y;
            int z;

            // Moves onto the word that ended the index, either ',' or the closing bracket.
            sug = nextWord(true, ref place).Value;
            if (sug == ",")
            {
                rr = RunCode(place, false, STRING, ref locals);
                place = rr.place;
                y = (int)rr.vDouble;

                sug = nextWord(true, ref place).Value;
                if (sug == ",")
                {
                    rr = RunCode(place, false, STRING, ref locals);
                    place = rr.place;
                    z = (int)rr.vDouble;

                    // The third index stops before the closing bracket, so the position steps onto
                    // it, as the other branches already are.
                    place.WordI++;

                    Array arr = (Array)globals.Arrays[varName];
                    object o = arr.GetValue(new int[] { x, y, z });
                    if (o == null)
                        return "";
                    // Converted with cul, so a double element comes back with '.' as its decimal
                    // point.
                    return (string)Convert.ChangeType(o, typeof(string), cul);
                }
                else
                {
                    Array arr = (Array)globals.Arrays[varName];
                    object o = arr.GetValue(new int[] { x, y });
                    if (o == null)
                        return "";
                    return (string)Convert.ChangeType(o, typeof(string), cul);
                }
            }
            else
            {
                Array arr = (Array)globals.Arrays[varName];
                object o = arr.GetValue(x);
                if (o == null)
                    return "";
                return (string)Convert.ChangeType(o, typeof(string), cul);
            }

        }

        #region Conditions

        /// <summary>
        /// Evaluates comparisons joined by "and" or "or", left to right, and stops on a ')' or
        /// "then", leaving place on it. A false part joined by "and" returns false at once, and a
        /// true part followed by any other joiner ends with true. Example: x &gt; 3 and y = 2 then,
        /// with x 5 and y 1, gives true then false, and stops at "then" with false.
        /// </summary>
        public bool Condition(ref Place place, ref Locals locals)
        {
            bool condResult;
            bool and = false;
            Word word;

            do
            {
                word = GetWord(place.LineI, (place.WordI + 1));

                // A bracketed group is evaluated by a nested call. The opener's Level holds,
                // negated, the word index to resume at after the group.
                if (word.KeyWord == CConstants.ConditionOpener) //begin new condition
                {
                    place.WordI++;
                    condResult = Condition(ref place, ref locals);
                    place.WordI = -word.Level;
                }
                else //regular one condition
                {
                    // The first word of each side is kept so Compare can tell whether an empty
                    // value came from a Mishtane word.
                    Place lPlace = new Place(place.LineI, place.WordI + 1);
                    RunReturn rr = RunCode(place, STRING, STRING, ref locals);
                    place = rr.place;
                    string lSide = rr.vString;

                    if (CheckNextWord(place))
                    {
                        string opr;
                        string rSide;
                        Place rPlace;

                        if ((word = nextWord(true, ref place)).KeyWord == CConstants.Condition)
                        {
                            opr = word.Value;
                            rPlace = new Place(place.LineI, place.WordI + 1);
                            rr = RunCode(place, STRING, STRING, ref locals);
                            place = rr.place;
                            rSide = rr.vString;

                            condResult = Compare(lSide, opr, rSide, lPlace, rPlace);
                        }
                        else //empty condition- Boolean cast
                        {
                            // The word just taken is a joiner or an ending word, not an operator,
                            // so the position steps back for the check below, unless it was the
                            // line's last word.
                            if (place.WordI < ((Line)lines[place.LineI]).words.Count - 1)
                                place.WordI--;
                            // Without an operator the side's text must be true or false in any
                            // letter case, as bool.Parse requires; other text throws a
                            // FormatException.
                            condResult = bool.Parse(rr.vString);
                        }
                    }
                    else //empty condition- Boolean cast
                    {
                            condResult = bool.Parse(rr.vString);
                    }
                }



                // After each part, an ending word stops the loop with place on it.
                if (CheckNextWord(place))
                {
                    if ((word = nextWord(true, ref place)).Value == ")" || word.Value == "then")
                        //stop checking and stay on the )  = end of condition
                        break;
                    // Any joiner other than "and" is treated as "or".
                    and = (word.Value == "and");
                    if (condResult == false)
                        if (and)
                            return false;
                    
                } else break;
            } while (!(condResult == true && and == false));

            return condResult;
        }

        /// <summary>
        /// Ordering operators compare numbers, reading empty text as 0, and also accept "=&lt;" and
        /// "=&gt;". "=" and "&lt;&gt;" compare text, so "1" and "1.0" are unequal, except that an
        /// empty Mishtane value equals "0". With x never set, x = 0 is true.
        /// </summary>
        private bool Compare(string lSide, string opr, string rSide, Place lFirstPlace, Place rFirstPlace)
        {
            switch (opr)
            {
                case ">":
                    if (lSide == "") lSide = "0";
                    if (rSide == "") rSide = "0";
                    return (double.Parse(lSide, cul) > double.Parse(rSide, cul));

                case "<":
                    if (lSide == "") lSide = "0";
                    if (rSide == "") rSide = "0";
                    return (double.Parse(lSide, cul) < double.Parse(rSide, cul));

                case "=":
                    if (lSide == "0" || rSide == "0")
                        if ((lSide == "" && GetWord(lFirstPlace.LineI, lFirstPlace.WordI).sugMila == Word.SugMila.Mishtane)
                            || (rSide == "" && GetWord(rFirstPlace.LineI, rFirstPlace.WordI).sugMila == Word.SugMila.Mishtane))
                            return true;

                    return lSide == rSide;

                case "<>":
                    if (lSide == "0" || rSide == "0")
                        if ((lSide == "" && GetWord(lFirstPlace.LineI, lFirstPlace.WordI).sugMila == Word.SugMila.Mishtane)
    || (rSide == "" && GetWord(rFirstPlace.LineI, rFirstPlace.WordI).sugMila == Word.SugMila.Mishtane))
                            return false;

                    return (lSide != rSide);

                case "<=":
                case "=<":
                    if (lSide == "") lSide = "0";
                    if (rSide == "") rSide = "0";
                    return (double.Parse(lSide, cul) <= double.Parse(rSide, cul));

                case ">=":
                case "=>":
                    if (lSide == "") lSide = "0";
                    if (rSide == "") rSide = "0";
                    return (double.Parse(lSide, cul) >= double.Parse(rSide, cul));

                default:
                    // ThrowError always throws, so the final return is not reached from this case.
                    ThrowError("Not a comparison character.", lFirstPlace.LineI);
                    break;
            }

            return false;
        }

        #endregion

        #region Words

        /// <summary>
        /// Reads the word after place on the same line, and with procceed moves place onto it. It
        /// never crosses lines, so callers check CheckNextWord first where the line may end.
        /// </summary>
        public Word nextWord(bool procceed, ref Place place)
        {
            Line line = (Line)lines[place.LineI];
            Word word;
            if (procceed)
            {
                place.WordI++;
                word = (Word)line.words[place.WordI];
            }
            else
                word = (Word)line.words[place.WordI + 1];

            return word;
        }

        public Word nextWordLine(bool procceed, ref Place place, bool jumpLines)
        {
            Line line = (Line)lines[place.LineI];
            Place newPlace = place;


            if (jumpLines && place.WordI >= 0 || newPlace.WordI >= line.words.Count - 1)
            {
                newPlace.LineI = newPlace.LineI + 1;
                line = (Line)lines[newPlace.LineI];
                newPlace.WordI = -1;
            }

            newPlace.WordI++;

            if (procceed)
                place = newPlace;

            Word word = (Word)line.words[newPlace.WordI];

            return word;
        }

        public Word GetWord(int lineI, int wordI)
        {
            return (Word)((Line)lines[lineI]).words[wordI];
        }

        /// <summary>
        /// True while place is before the line's last word, so one more word can be read.
        /// </summary>
        public bool CheckNextWord(Place place)
        {
            return (place.WordI < ((Line)lines[place.LineI]).words.Count - 1);
        }

        /// <summary>
        /// Scans forward for the first word equal, by Equals, to an entry of words, returns that
        /// entry and leaves place on the match. Without jumpLines it searches the rest of the line
        /// and returns an empty Word at the end. With jumpLines it checks the first word of each
        /// following line, and running past the last line is reported as a missing final entry of
        /// words.
        /// </summary>
        public Word GotoWord(ref Place place, Word[] words, bool jumpLines)
        {
            try
            {
                while (true)
                {
                    if (jumpLines == false && CheckNextWord(place) == false)
                        return new Word();

                    Word nWord = nextWordLine(true, ref place, jumpLines);

                    foreach (Word w in words)
                    {
                        if (w.Equals(nWord))
                            return w;
                    }
                }
            }
            catch
            {
                // Reached when reading runs past the lines; the last entry of words names what is
                // missing.
                ThrowError("Missing \"" + words[words.Length - 1].Value + "\"", place.LineI);
                return new Word();
            }
        }

        #endregion

        #region Graphic Properties
        /// <summary>
        /// get 3 numbers (each 0-255) and returns a color
        /// </summary>
        /// <param name="place"></param>
        /// <param name="locals"></param>
        /// <returns></returns>
        public Color GetColor(ref Place place, ref Locals locals)
        {
            int R = 0;
            int G = 0;
            int B = 0;

            RunReturn rr = RunCode(place, false, STRING, ref locals);
            place = rr.place;
            R = (int)(long)rr.vDouble;

            if (CheckNextWord(place))
            {
                if (nextWord(false, ref place).Value == ",")
                {
                    place.WordI++;
                    Word w = nextWord(false, ref place);
                    string s = UnfixModuleNames(w.Value);
                    if (s == "b" || s == "bf" || s == "f")
                    {
                        place.WordI--;
                        return Color.FromArgb(R); //no anything, the same as g:=c1 RGB
                    }

                    rr = RunCode(place, false, STRING, ref locals);
                    place = rr.place;
                    G = (int)rr.vDouble;

                    // G and B must be separated by a ','; otherwise ThrowError stops the read
                    // here.
                    if (nextWord(true, ref place).Value != ",")
                        ThrowError("Missing \",\"", place.LineI);

                    rr = RunCode(place, false, STRING, ref locals);
                    place = rr.place;
                    B = (int)rr.vDouble;
                    return Color.FromArgb(R, G, B);
                }
            }

            return Color.FromArgb(R); // singel color, AKA g:=extendedWord RGB
        }
        /// <summary>
        /// get color as INTx3
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Color getColorFromString(string s)
        {
            int r, b, g;
            int i1 = s.IndexOf(",", 0);
            if (i1 ==-1&& htConstants.Contains(s))
            {
                return Color.FromArgb(
                    int.Parse(((Constant)htConstants[s]).Value, cul));
            }
            r = int.Parse(s.Substring(0, i1), cul);
            int i2 = s.IndexOf(",", i1 + 1);
            b = int.Parse(s.Substring(i1 + 1, i2 - i1 - 1), cul);
            g = int.Parse(s.Substring(i2 + 1, s.Length - i2 - 1), cul);

            return Color.FromArgb(r, b, g);
        }

        /// <summary>
        /// load Image
        /// </summary>
        /// <param name="s">image file</param>
        /// <returns></returns>
        public Bitmap BitmapFromString(string s)
        {
            if (s.Length > 0 && s[0] == '~')
            {
                int i = s.IndexOf(".");
                if (i == -1)
                    return (Bitmap)returnObject;
                string ctlName = s.Substring(1, i - 1);
                if (htControls.Contains(ctlName))
                {
                    object c = ((WrapControl) htControls[ctlName]).control;
                    if (c is ArrayList)
                    {
                        int I = int.Parse(s.Substring(i + 1, s.Length - i - 1), cul);
                        return (Bitmap) ((ArrayList) c)[I];
                    }
                    else
                    {
                        return
                            new Bitmap
                                ((Bitmap) ((IImage) c).ReturnImage
                                );
                    }
                }                
            }
            // Relative names resolve under b4pDir, while a rooted name replaces it in
            // Path.Combine; a missing file throws.
            string file = Path.Combine(b4pDir, s);
            if (!File.Exists(file))
                throw new Exception("Missing file: \n" + file);
            return new Bitmap(file);
        }

        /// <summary>
        /// Handles the properties every control shares. With assign set, it reads the value
        /// expression from place and sets the control; otherwise it returns the current value as
        /// text. Sizes and positions are scaled by fixX or fixY on write and divided on read: with
        /// fixX 2, setting width 100 makes the control 200 wide and reading gives "100". An unknown
        /// property returns place with no value.
        /// </summary>
        public MethodReturn SharedProperties(Control cmb, string property,
                                             ref Place place, bool assign, ref Locals locals)
        {
            #region property string=extendedWord
            {
                RunReturn rr;
                switch (property)
                {
                    #region Run Mishtane Pakad

                    #region Case 0
                    case "text":
                        if (assign)
                        {
                            rr = RunCode(place, STRING, STRING, ref locals);
                            place = rr.place;
                            cmb.Text = rr.vString;
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, cmb.Text, 0);
                    #endregion
                    #region Case 1
                    // Actions such as focus, refresh, bringtofront and dispose ignore assign, and
                    // name can only be read.
                    case "focus":
                        cmb.Focus();
                        return new MethodReturn(place);
                    #endregion
                    #region Case 2
                    case "dispose":
                        cmb.Dispose();
                        string controlName = ((IEnhancedControl)cmb).propName;
                        // The disposed control is also removed from htControls under its propName.
                        htControls.Remove(controlName);
                        return new MethodReturn(place);
                    #endregion
                    #region Case 3
                    case "name":
                        // The name is returned without its module prefix.
                        return new MethodReturn(place, UnfixModuleNames(((IEnhancedControl)cmb).propName), 0);
                    #endregion
                    #region Case 4
                    case "refresh":
                        cmb.Refresh();
                        return new MethodReturn(place);
                    #endregion
                    #region Case 5
                    case "bringtofront":
                        cmb.BringToFront();
                        return new MethodReturn(place);
                    #endregion
                    #region Case 6
                    case "width":
                        if (assign)
                        {
                            rr = RunCode(place, false, STRING, ref locals);
                            place = rr.place;
                            cmb.Width = (int)(rr.vDouble * fixX);
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, (cmb.Width / fixX).ToString(cul), 0);
                    #endregion
                    #region Case 7
                    case "height":
                        if (assign)
                        {
                            rr = RunCode(place, false, STRING, ref locals);
                            place = rr.place;
                            cmb.Height = (int)(rr.vDouble * fixY);
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, (cmb.Height / fixY).ToString(cul), 0);
                    #endregion
                    #region Case 8
                    case "left":
                        if (assign)
                        {
                            rr = RunCode(place, false, STRING, ref locals);
                            place = rr.place;
                            cmb.Left = (int)(rr.vDouble * fixX);
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, (cmb.Left / fixX).ToString(cul), 0);
                    #endregion
                    #region Case 9
                    case "top":
                        if (assign)
                        {
                            rr = RunCode(place, false, STRING, ref locals);
                            place = rr.place;
                            cmb.Top = (int)(rr.vDouble * fixY);
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, (cmb.Top / fixY).ToString(cul), 0);
                    #endregion
                    #region Case 10
                    case "visible":
                        if (assign)
                        {
                            rr = RunCode(place, STRING, STRING, ref locals);
                            place = rr.place;
                            // visible accepts "false", "0" or "true", but enabled below accepts
                            // only "false" or "true"; other text is a syntax error.
                            if (rr.vString == "false" || rr.vString == "0")
                            {
                                cmb.Visible = false;
                                return new MethodReturn(place);
                            }
                            if (rr.vString == "true")
                            {
                                cmb.Visible = true;
                                return new MethodReturn(place);
                            }
                            ThrowError("Syntax error", place.LineI);
                        }
                        else return new MethodReturn(place, cmb.Visible.ToString(cul).ToLower(cul), 0);
                        break;
                    #endregion
                    #region Case 11
                    case "enabled":
                        if (assign)
                        {
                            rr = RunCode(place, STRING, STRING, ref locals);
                            place = rr.place;
                            if (rr.vString == "false")
                            {
                                cmb.Enabled = false;
                                return new MethodReturn(place);
                            }
                            if (rr.vString == "true")
                            {
                                cmb.Enabled = true;
                                return new MethodReturn(place);
                            }
                            ThrowError("Syntax error", place.LineI);
                        }
                        else return new MethodReturn(place, cmb.Enabled.ToString(cul).ToLower(cul), 0);
                        break;
                    #endregion
                    #region Case 12
                    case "color":
                        if (assign)
                        {
                            cmb.BackColor = GetColor(ref place, ref locals);
                            return new MethodReturn(place);
                        }
                        // Colours are read back as the signed packed ARGB integer, the same form
                        // GetColor accepts as a single value.
                        return new MethodReturn(place, cmb.BackColor.ToArgb().ToString(cul), 0);
                    #endregion
                    #region Case 13
                    case "fontcolor":
                        if (assign)
                        {
                            cmb.ForeColor = GetColor(ref place, ref locals);
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, cmb.ForeColor.ToArgb().ToString(cul), 0);
                    #endregion
                    #region Case 14
                    case "fontsize":
                        if (assign)
                        {
                            rr = RunCode(place, false, STRING, ref locals);
                            place = rr.place;
                            // Only the size changes; the font name and style are kept.
                            cmb.Font = new Font(cmb.Font.Name, (float)rr.vDouble, cmb.Font.Style);
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, cmb.Font.Size.ToString(cul), 0);
                    #endregion

                    #endregion
                }
            }

            #endregion

            return new MethodReturn(place);
        }

        /// <summary>
        /// Setting this also updates foreBrush's colour, so the two stay in step.
        /// </summary>
        public Color TransColor
        {
            get { return transColor; }
            set
            {
                transColor = value;
                foreBrush.Color = value;
            }
        }
        #endregion

        #endregion

        #region Math
        /// <summary>
        /// Parses math text into Num and Opr, giving each operator a priority, and returns false
        /// when the text is a single number. "0+" is put in front so slot 1 always holds 0 and at
        /// least one operator exists. e+, e- and mod become one-letter operators, and "-(" becomes
        /// "-1*(" so a negated group is solved as a product.
        /// </summary>
        private bool cvrtStringToFormula(string fmla)
        {
            int i = 1;
            int pri = 0;
            fmla = fmla.ToLower(cul);
            fmla = "0+" + fmla; //needed
            fmla = fmla.Replace("-(", "-1*(");
            fmla = fmla.Replace("e+", "F");
            fmla = fmla.Replace("e-", "f");
            fmla = fmla.Replace("mod", "m");


            int j;

            #region pri of numbers
            // Brackets are removed and each character records its depth. Every '(' adds 4, above
            // the 0 to 3 of calcPRI, so anything inside a bracket outranks everything outside. At
            // ')' the depth drops before the preceding character is recorded, so an operator after
            // the bracket, which takes its priority from that character, gets the outer depth.
            int[] priOfNumbers = new int[fmla.Length];
            i = fmla.IndexOf("(");
            if (i > -1)
            {
                pri = 4;
                fmla = fmla.Remove(i, 1);
                priOfNumbers[i] = pri;
                for (j = i; j <= fmla.Length - 1; j++)
                {
                    if (fmla[j] == '(')
                    {
                        pri = pri + 4;
                        fmla = fmla.Remove(j, 1);
                        j = j - 1;
                    }
                    else if (fmla[j] == ')')
                    {
                        pri = pri - 4;
                        fmla = fmla.Remove(j, 1);
                        j = j - 1;
                    }

                    priOfNumbers[j] = pri;
                }
            }
            #endregion

            // Splitting on the operator letters leaves the numbers, so sNum's length is the
            // operand count.
            string[] sNum = fmla.Split("+-*/F^fm".ToCharArray());

            // Only the prepended '+' was found, so the text was one number.
            if (sNum.GetLength(0) == 2) //the formula is not a real one
            {
                return false;
            }

            for (i = 1; i < sNum.GetLength(0) + 1; i++)
            {
                Num[i].owned = 0;
            }

            i = -1;
            oprI = 0;
            numI = 0;

            for (j = 0; j < sNum.GetLength(0) - 1; j++) //adding the next number into calculated array
            {
                string s = sNum[j];
                // Two operators in a row leave an empty piece, and the second operator is moved
                // onto the next number as its sign: "0+2*-3" gives operands 0, 2 and -3.
                if (s.Length == 0)
                {
                    sNum[j + 1] = fmla[i + 1] + sNum[j + 1];
                }
                else
                {
                    numI++;
                    i = i + s.Length + 1;
                    // i tracks the index of the operator after this number, so Opr takes that
                    // character and the priority comes from the number's last character.
                    Num[numI].val = double.Parse(s, cul);
                    Opr[numI] = CvrtOprToInt(fmla[i]);
                    // Example: in "0+2*(3+4)" the priorities of the first three operands are 0, 1
                    // and 4.
                    Num[numI].pri = priOfNumbers[i - 1] + calcPRI(Opr[numI]);

                    if (Num[numI].pri > pMAX)
                        pMAX = Num[numI].pri;
                }
            }

            // The last number has no operator after it and becomes slot numI.
            oprI = numI;
            numI = numI + 1;
            Num[numI].val = double.Parse(sNum[j], cul);
            Num[numI].pri = priOfNumbers[i-1];
            return true;
        }

        /// <summary>
        /// pos is the length entry in alFmla. The triples follow it, three entries each, and the
        /// result builds up in sNum[1].
        /// </summary>
        private double calcSolvedFormula(int pos, double[] sNum)
        {
            int len = (int)alFmla[pos];
            for (int j = pos + 1; j < pos + len; j = j + 3)
            {
                calcSolvedBinOpr((int)alFmla[j], (int)alFmla[j + 1], (int)alFmla[j + 2], sNum);
            }

            return sNum[1];
        }

        /// <summary>
        /// Replays one stored triple on the operands in sNum, through the same operator code as
        /// calcBinOpr. The stored indexes are already the resolved slots, so no ownership is
        /// followed; the result goes back into sNum[a].
        /// </summary>
        private void calcSolvedBinOpr(int a, int opr, int b, double[] sNum)
        {
            Num[a].owned = 0;
            Num[b].owned = 0;
            Num[a].val = sNum[a];
            Num[b].val = sNum[b];
            calcBinOpr(a, opr, b, false);
            sNum[a] = Num[a].val;
        }

        private double calcFormula(bool storeSolved)
        {
            int OI;
            int I;
            double d = 0;

            if (storeSolved)
            {
                // Two header entries are reserved here and filled once the triples are known.
                alFmla.Add(null);
                alFmla.Add(null);
            }
            // start indexes the first header entry: the operand count, followed by the triple list
            // length plus one.
            int start = alFmla.Count - 2;


            for (OI = pMAX; OI >= 0; OI--)
            {
                for (I = 1; I <= numI - 1; I++)
                {
                    if (Num[I].pri == OI)
                    {
                        calcBinOpr(I, Opr[I], I + 1, storeSolved);
                        Num[I + 1].owned = I;
                        // d follows slot 1, which ends up holding the result because every
                        // ownership chain leads back to it.
                        d = Num[1].val;
                    }
                }
            }

            if (storeSolved)
            {
                alFmla[start] = numI;
                alFmla[start + 1] = alFmla.Count - 1 - start;
            }

            // Reset so the next parse starts from 0.
            pMAX = 0;
            return d;
        }

        /// <summary>
        /// Follows each side's owned chain to the slot holding its current value, then stores a op
        /// b in slot a. Operator codes come from CvrtOprToInt. Codes 15 and 16 apply the e+ and e-
        /// exponent, so 1e-7 is solved as 1 × 10^-7, and code 17 is the remainder. An unknown code
        /// leaves the value unchanged.
        /// </summary>
        private void calcBinOpr(int a, int opr, int b, bool storeSolved)
        {
            while (Num[a].owned != 0)
                a = Num[a].owned;
            while (Num[b].owned != 0)
                b = Num[b].owned;

            // The resolved slots are stored, so a replay does not need any ownership chains.
            if (storeSolved)
            {
                alFmla.Add(a);
                alFmla.Add(opr);
                alFmla.Add(b);
            }

                
            switch (opr)
            {
                case 1:
                    Num[a].val = Num[a].val + Num[b].val;
                    break;
                case 2:
                    Num[a].val = Num[a].val - Num[b].val;
                    break;
                case 3:
                    Num[a].val = Num[a].val * Num[b].val;
                    break;
                case 4:
                    Num[a].val = Num[a].val / Num[b].val;
                    break;
                case 5:
                    Num[a].val = Math.Pow(Num[a].val, Num[b].val);
                    break;
                case 15:
                    Num[a].val = Num[a].val * Math.Pow(10, Num[b].val);
                    break;
                case 16:
                    Num[a].val = Num[a].val * Math.Pow(10, -Num[b].val);
                    break;
                case 17:
                    Num[a].val = Num[a].val % Num[b].val;
                    break;
            }
        }

        /// <summary>
        /// Any other character gives -1, for which calcPRI also returns -1.
        /// </summary>
        private int CvrtOprToInt(char oprS)
        {
            switch (oprS)
            {
                case '+':
                    return 1;
                case '-':
                    return 2;
                case '*':
                    return 3;
                case '/':
                    return 4;
                case '^':
                    return 5;
                case 'F':
                    return 15;
                case 'f':
                    return 16;
                case 'm':
                    return 17;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// returns the priority number of operator
        /// </summary>
        /// <param name="I"></param>
        /// <returns></returns>
        private int calcPRI(int I)
        {
            switch (I)
            {
                case 1:
                case 2:
                    return 0;
                case 3:
                case 4:
                case 17:
                    return 1;
                case 5:
                    return 2;
                case 15:
                case 16:
                    return 3;
            }
            return -1;
        }
        #endregion



        /// <summary>
        /// Reflects over each type whose name does not start with '_' in every listed assembly
        /// under b4pDir, and records its public members in htClassInfo under the lower-cased type
        /// name. Two types with the same lower-cased name make Hashtable.Add throw, and the
        /// exception reaches StartProgram.
        /// </summary>
        private void LoadAssemblies()
        {
            try
            {
                if (htClassInfo == null)
                    htClassInfo = new Hashtable();
                else htClassInfo.Clear();

                foreach (string s in alAssembly)
                {
                    Assembly A = Assembly.LoadFrom(Path.Combine(b4pDir, s));
                    foreach (Type T in A.GetTypes())
                    {
                        if (!T.Name.StartsWith("_"))
                        {
                            #region objects
                            CClassInfo ci = new CClassInfo();
                            //constructors
                            int cNum = 1;
                            // Constructors are named new1, new2 and so on, in the order reflection
                            // lists them.
                            foreach (ConstructorInfo cInfo in T.GetConstructors(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                            {
                                string cName = "new" + cNum.ToString(cul);
                                SConstructInfo sConsInfo = new SConstructInfo(cInfo);
                                foreach (ParameterInfo p in cInfo.GetParameters())
                                    sConsInfo.alParameters.Add(p.ParameterType);
                                ci.htConstructors.Add(cName, sConsInfo);
                                cNum++;
                            }
                            //methods;

                            foreach (MethodInfo mInfo in T.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                            {
                                // Accessor methods are dropped by prefix. The test is
                                // case-sensitive, so GetType and GetHashCode stay while get_Text
                                // and add_Click go.
                                if (!mInfo.Name.StartsWith("get") && !mInfo.Name.StartsWith("set") &&
                                    !mInfo.Name.StartsWith("add") && !mInfo.Name.StartsWith("remove") &&
                                    mInfo.Name != "Dispose") //anti set_Parent, add_Click, remove_Click, dispose
                                {
                                    SMethodInfo sMeInfo = new SMethodInfo(mInfo.ReturnType, mInfo);
                                    foreach (ParameterInfo p in mInfo.GetParameters())
                                        sMeInfo.alParameters.Add(p.ParameterType);
                                    string meName = mInfo.Name.ToLower(cul);
                                    // Overloads get numbered names: a second "show" becomes
                                    // "show2" and a third "show3". If 2 to 99 are all taken, the
                                    // name ends in 100.
                                    if (ci.htMethods.Contains(meName))
                                    {
                                        int i = 2;
                                        for (; i < 100; i++)
                                        {
                                            if (!ci.htMethods.Contains(meName + i.ToString(cul)))
                                                break;
                                        }
                                        meName = meName + i.ToString(cul);
                                    }
                                    ci.htMethods.Add(meName, sMeInfo);
                                }
                            }
                            //properties
                            foreach (PropertyInfo pInfo in T.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                            {
                                // A later property with the same lower-cased name replaces the
                                // earlier one, while a repeated event or field name makes Add
                                // throw.
                                if (ci.htProperties.Contains(pInfo.Name.ToLower(cul)))
                                    ci.htProperties.Remove(pInfo.Name.ToLower(cul));
                                ci.htProperties.Add(pInfo.Name.ToLower(cul), pInfo);
                            }
                            //events
                            foreach (EventInfo eInfo in T.GetEvents(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                            {
                                ci.htEvents.Add(eInfo.Name.ToLower(cul), eInfo);
                            }
                            //fields
                            foreach (FieldInfo fInfo in T.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                            {
                                string fName = fInfo.Name.ToLower(cul);
                                if (fName != "b4p_autoscale")
                                    ci.htFields.Add(fName, fInfo);
                            }



                            htClassInfo.Add(T.Name.ToLower(cul), ci);
                            #endregion
                        }
                    }
                }
            } catch (Exception e)
            {
                throw e;
            }
        }
    }
}
