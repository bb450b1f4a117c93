/*
 * Lets script code build and drive a grid control. Property is the entry point for table
 * properties: it reads the property word, evaluates each argument through CRunner.RunCode, then
 * changes or reads the control's DataTable and its first table style. The DataTable holds the
 * data. Its DefaultView holds sort and filter and resolves the row indexes the script passes.
 * TableStyles[0] holds one column style per column, in the same order as the columns. addTable
 * (from script) and ShortAdd (from a designer string) create tables, register them in htControls
 * by lower-cased name, and hook selection changes to a matching script sub.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Text;
using System.Xml;
using System.Drawing;
using Dbasic.EnhancedControls;
using Dbasic.Other;

namespace Dbasic.Controls {
    public class CTable : CControls {
        public CTable(CRunner CRunner) : base(CRunner) {
        }

		/// <summary>
		/// Each branch evaluates its arguments with RunCode and takes place from the result, so
		/// parsing resumes after the expression; WordI is then stepped past each separator. The
		/// calls read back through vString pass true and the numeric ones pass false. Getters
		/// return their value as text in MethodReturn; setters return only the new place. A
		/// property with no case here goes to the shared properties, and one unknown there too is
		/// ignored.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			EnhancedControls.CEnhancedTable c=(EnhancedControls.CEnhancedTable)((WrapControl)this.CRunner.htControls[name]).control;
			System.Data.DataTable dt=c.dataTable;
			// Skips one word and reads the property name; in assignments one more word is skipped
			// so place sits on the value expression.
			place.WordI++;
			Word word=this.CRunner.nextWord(true,ref place);
			string property=word.Value;
			if(assign) place.WordI++;
			switch(property)
			{
			case "addcol":
				// Arguments: type code, column name, width, and an optional unique flag. The width
				// is scaled by fixX, so a width of 60 with fixX 1.5 gives a 90 pixel column.
				RunReturn code=this.CRunner.RunCode(place,false,true,ref locals);
				place=code.place;
				place.WordI++;
				string type=null;
				switch((int)code.vDouble)
				{
				case 2:
					type="System.Double";
					break;
				case 1:
					type="System.String";
					break;
				}
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				string columnName=code.vString;
				DataGridTextBoxColumn tc=NewColumnStyle(columnName);
				code=this.CRunner.RunCode(place,false,true,ref locals);
				place=code.place;
				bool isUni=false;
				tc.Width=(int)(code.vDouble*CRunner.fixX);
				word=this.CRunner.nextWord(true,ref place);
				if(word.Value==",")
				{
					code=this.CRunner.RunCode(place,true,true,ref locals);
					place=code.place;
					// Any flag text other than "false" or "0" turns uniqueness on.
					if(code.vString=="false" || code.vString=="0")
						isUni=false;
					else
						isUni=true;
					place.WordI++;
				}
				// An unknown type code leaves type null, and Type.GetType(null) throws before
				// anything is added. Only 1 (string) and 2 (double) are handled.
				dt.Columns.Add(columnName,Type.GetType(type));
				// Existing rows get 0 or "" in the new column. Without this they would hold
				// DBNull, and setting AllowDBNull to false below would throw.
				for(int i=0;i<dt.Rows.Count;i++)
				{
					if(type=="System.Double")
						dt.Rows[i][columnName]=0;
					else
						dt.Rows[i][columnName]="";
				}
				// If there are duplicate values when Unique is set to true, such as several 0s or
				// empty strings, this throws and the column is taken out again.
				dt.Columns[columnName].AllowDBNull=false;
				try{dt.Columns[columnName].Unique=isUni;}
				catch{dt.Columns.Remove(columnName);throw;}
				// The style is appended only after the column has passed the unique check, which
				// keeps styles and columns in step.
				c.TableStyles[0].GridColumnStyles.Add(tc);
				return new MethodReturn(place);

			case "filter":
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				// RowFilter and Sort act on DefaultView, so filtered-out rows leave the grid, and
				// the row indexes used by removerow, cell, selectcell and rowcount are positions
				// in the filtered, sorted view.
				dt.DefaultView.RowFilter=code.vString;
				return new MethodReturn(place);

			case "tablesort":
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				dt.DefaultView.Sort=code.vString;
				return new MethodReturn(place);

			case "addrow":
				// Values are taken in column order and evaluated as numbers or strings by each
				// column's type, at most one per column. With "a", 5 on columns (string, double,
				// string), obs becomes {"a", 5.0, ""}.
				object[] obs=new object[dt.Columns.Count];
				int j=0;
				word=this.CRunner.GetWord(place.LineI,place.WordI+1);
				if(word.Value==")")
					place.WordI++;
				else
				{
					place.WordI--;
					word=this.CRunner.nextWord(true,ref place);
					while(word.Value!=")" && j<dt.Columns.Count)
					{
						if(dt.Columns[j].DataType==Type.GetType("System.Double"))
						{
							code=this.CRunner.RunCode(place,false,true,ref locals);
							place=code.place;
							obs[j]=code.vDouble;
						}
						else
						{
							code=this.CRunner.RunCode(place,true,true,ref locals);
							place=code.place;
							obs[j]=code.vString;
						}
						j++;
						word=this.CRunner.nextWord(true,ref place);
					}
				}
				// Columns the call left out are padded with 0.0 or "", which also satisfies the
				// AllowDBNull false set by addcol.
				while(j<dt.Columns.Count)
				{
					if(dt.Columns[j].DataType==Type.GetType("System.Double"))
						obs[j]=0.0;
					else
						obs[j]="";
					j++;
				}
				dt.Rows.Add(obs);
				return new MethodReturn(place);
			
			case "removerow":
				code=this.CRunner.RunCode(place,false,true,ref locals);
				place=code.place;
				place.WordI++;
				// The index is a position in DefaultView, not in Rows. AcceptChanges makes the
				// deletion final, so the row leaves Rows as well.
				dt.DefaultView[(int)code.vDouble].Delete();
				dt.AcceptChanges();
				return new MethodReturn(place);

			case "removecol":
				// The filter is dropped first, since its expression may name the column being
				// removed.
				dt.DefaultView.RowFilter="";
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				// The ordinal is read before removal so that the grid style at the same position
				// can be removed. This relies on styles and columns being kept in the same order.
				int index=dt.Columns[code.vString].Ordinal;
				dt.Columns.Remove(code.vString);
				c.TableStyles[0].GridColumnStyles.RemoveAt(index);
				dt.AcceptChanges();
				return new MethodReturn(place);
			
			case "clear":
				// Removes all rows but keeps the columns and their styles.
				dt.Clear();
				dt.AcceptChanges();
				return new MethodReturn(place);
			
			case "cell":
				if(assign)
				{
					// Assignment form: column name, row index, then the value, which is evaluated
					// as a number or string by the column's type. The two skips pass the words
					// between the row and the value.
					code=this.CRunner.RunCode(place,true,true,ref locals);
					place=code.place;
					string col=code.vString;
					place.WordI++;
					code=this.CRunner.RunCode(place,false,true,ref locals);
					place=code.place;
					place.WordI++;
					place.WordI++;
					int row=(int)code.vDouble;
					if(dt.Columns[col].DataType==Type.GetType("System.Double"))
					{
						code=this.CRunner.RunCode(place,false,true,ref locals);
						dt.DefaultView[row][col]=code.vDouble;
					}
					else
					{
						code=this.CRunner.RunCode(place,true,true,ref locals);
						dt.DefaultView[row][col]=code.vString;
					}
					place=code.place;
					dt.AcceptChanges();
					return new MethodReturn(place);
				}
				else
				{
					// Read form: skips one word before the column name. Numeric cells are
					// formatted with CRunner.cul.
					place.WordI++;
					code=this.CRunner.RunCode(place,true,true,ref locals);
					place=code.place;
					string col=code.vString;
					place.WordI++;
					code=this.CRunner.RunCode(place,false,true,ref locals);
					place=code.place;
					place.WordI++;
					if(dt.Columns[col].DataType==Type.GetType("System.Double"))
						return new MethodReturn(place,((double)dt.DefaultView[(int)code.vDouble][col]).ToString(CRunner.cul),0);
					return new MethodReturn(place,dt.DefaultView[(int)code.vDouble][col].ToString(),0);
				}

			case "selectedrow":
				return new MethodReturn(place,c.CurrentCell.RowNumber.ToString(CRunner.cul),0);

			case "selectedcol":
				// The current column number is mapped through the style list, so the result is the
				// column's name rather than its position.
				return new MethodReturn(place,c.TableStyles[0].GridColumnStyles[c.CurrentCell.ColumnNumber].MappingName,0);

			case "colname":
				place.WordI++;
				code=this.CRunner.RunCode(place,false,true,ref locals);
				place=code.place;
				place.WordI++;
				// The style at that index supplies the name; index 0 is the first column.
				return new MethodReturn(place,c.TableStyles[0].GridColumnStyles[(int)code.vDouble].MappingName,0);

			case "colnumber":
				place.WordI++;
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				return new MethodReturn(place,dt.Columns[code.vString].Ordinal.ToString(CRunner.cul),0);

			case "colwidth":
				if(assign)
				{
					code=this.CRunner.RunCode(place,true,true,ref locals);
					place=code.place;
					place.WordI++;
					place.WordI++;
					string col=code.vString;
					code=this.CRunner.RunCode(place,false,true,ref locals);
					place=code.place;
					// Widths are given unscaled and multiplied by fixX; reading divides again.
					// Setting 60 with fixX 1.5 stores 90, which reads back as 60.
					c.TableStyles[0].GridColumnStyles[col].Width=(int)(code.vDouble*CRunner.fixX);
					return new MethodReturn(place);
				}
				else
				{
					place.WordI++;
					code=this.CRunner.RunCode(place,true,true,ref locals);
					place=code.place;
					place.WordI++;
					return new MethodReturn(place,(c.TableStyles[0].GridColumnStyles[code.vString].Width/CRunner.fixX).ToString(CRunner.cul),0);
				}

			case "savexml":
				// The table joins a temporary DataSet only so WriteXml can be used. The finally
				// detaches it again, because a DataTable can belong to only one DataSet and a
				// later savexml would otherwise fail to add it. Sort and filter are put back, and
				// the writer is closed even when writing throws.
				string curSort=dt.DefaultView.Sort,curFilter=dt.DefaultView.RowFilter;
				DataSet ds=new DataSet("temp");
				ds.Tables.Add(dt);
				XmlTextWriter xmlOutput=null;
				try
				{
					code=this.CRunner.RunCode(place,true,true,ref locals);
					place=code.place;
					place.WordI++;
					// File names are relative to b4pDir. The schema is written too, so the columns
					// and their types come back even when the table has no rows.
					xmlOutput=new XmlTextWriter(Path.Combine(CRunner.b4pDir,code.vString),System.Text.Encoding.UTF8);
					ds.WriteXml(xmlOutput,XmlWriteMode.WriteSchema);
				}
				finally
				{
					ds.Tables.Clear();
					dt.DefaultView.Sort=curSort;
					dt.DefaultView.RowFilter=curFilter;
					if(xmlOutput!=null)
						xmlOutput.Close();
				}
				// The grid is bound to the view again after the write.
				c.DataSource=dt.DefaultView;
				dt.AcceptChanges();
				return new MethodReturn(place);
			
			case "loadxml":
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				XmlTextReader xmlInput=new XmlTextReader(Path.Combine(CRunner.b4pDir,code.vString));
				// With no resolver, the reader does not fetch external resources the file refers
				// to.
				xmlInput.XmlResolver=null;
				try
				{
					// The old styles go first. The loaded table then replaces c.dataTable entirely
					// and gets one default-width style per column, in column order.
					c.TableStyles[0].GridColumnStyles.Clear();
					DataSet temp=new DataSet("temp");
					// Auto reads the inline schema that savexml writes; a file without one gets
					// its columns inferred from the data, as strings.
					temp.ReadXml(xmlInput,XmlReadMode.Auto);
					foreach(DataColumn d in temp.Tables[0].Columns)
					{
						c.TableStyles[0].GridColumnStyles.Add(NewColumnStyle(d.ColumnName));
					}
					c.DataSource=temp.Tables[0].DefaultView;
					c.dataTable=temp.Tables[0];
					c.dataTable.Locale=CRunner.cul;
					// Detaches the loaded table from the temporary DataSet so it can later be
					// added to another one, as savexml does.
					temp.Tables.Clear();
					temp=null;
				}
				finally
				{
					xmlInput.Close();
				}
				return new MethodReturn(place);
			
			case "savecsv":
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				string fileName=code.vString;
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				// Only the first character of the separator string is used.
				char seperator=code.vString[0];
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				bool isAddColumnsName;
				if(code.vString=="false" || code.vString=="0")
					isAddColumnsName=false;
				else
					isAddColumnsName=true;
				// Arguments: file name, separator, and a flag for writing the column names as the
				// first line.
				SaveCSV(fileName,seperator,isAddColumnsName,dt);
				return new MethodReturn(place);

			case "loadcsv":
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				fileName=code.vString;
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				seperator=code.vString[0];
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				bool isColumnsExist;
				if(code.vString=="false" || code.vString=="0")
					isColumnsExist=false;
				else
					isColumnsExist=true;
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				bool isColumnExist;
				if(code.vString=="false" || code.vString=="0")
					isColumnExist=false;
				else
					isColumnExist=true;
				// The first flag says the file's first line holds column names. The second says
				// the table's columns are rebuilt from the file instead of matched against it.
				LoadCSV(fileName,seperator,isColumnsExist,isColumnExist,dt,c,place);
				return new MethodReturn(place);
			
			case "colcount":
				// The column count covers the whole table; the row count covers only the filtered
				// view.
				return new MethodReturn(place,dt.Columns.Count.ToString(),0);

			case "rowcount":
				return new MethodReturn(place,dt.DefaultView.Count.ToString(),0);

			case "selectcell":
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				place.WordI++;
				string colName=code.vString;
				code=this.CRunner.RunCode(place,false,true,ref locals);
				place=code.place;
				place.WordI++;
				int row2=(int)code.vDouble;
				// Mono's DataGrid refuses CurrentCell until its window handle exists.
				if(!c.IsHandleCreated)
				{
					IntPtr handle=c.Handle;
				}
				// The row is a view position; the column is given by name and turned into its
				// ordinal.
				c.CurrentCell=new DataGridCell(row2,dt.Columns[colName].Ordinal);
				return new MethodReturn(place);

			case "casesensitive":
				if(assign)
				{
					code=this.CRunner.RunCode(place,true,true,ref locals);
					place=code.place;
					// Only the literal texts true, false, 1 and 0 are accepted; anything else
					// raises a syntax error.
					if(code.vString=="false" || code.vString=="0")
						dt.CaseSensitive=false;
					else if(code.vString=="true" || code.vString=="1")
						dt.CaseSensitive=true;
					else
						CRunner.ThrowError("Syntax error",place.LineI);
					return new MethodReturn(place);
				}
				else
					return new MethodReturn(place,dt.CaseSensitive.ToString(CRunner.cul).ToLower(CRunner.cul),0);

			case "color":
				if(assign)
				{
					c.propColor=CRunner.GetColor(ref place,ref locals);
					return new MethodReturn(place);
				}
				else
					return new MethodReturn(place,c.propColor.ToArgb().ToString(CRunner.cul),0);

			case "fontcolor":
				if(assign)
				{
					c.ForeColor=CRunner.GetColor(ref place,ref locals);
					return new MethodReturn(place);
				}
				else
					return new MethodReturn(place,c.ForeColor.ToArgb().ToString(CRunner.cul),0);

			case "headercolor":
				if(assign)
				{
					c.HeaderBackColor=CRunner.GetColor(ref place,ref locals);
					return new MethodReturn(place);
				}
				else
					return new MethodReturn(place,c.HeaderBackColor.ToArgb().ToString(CRunner.cul),0);

			case "linescolor":
				if(assign)
				{
					c.GridLineColor=CRunner.GetColor(ref place,ref locals);
					return new MethodReturn(place);
				}
				else
					return new MethodReturn(place,c.GridLineColor.ToArgb().ToString(CRunner.cul),0);

			case "headerfontcolor":
				if(assign)
				{
					c.HeaderForeColor=CRunner.GetColor(ref place,ref locals);
					return new MethodReturn(place);
				}
				else
					return new MethodReturn(place,c.HeaderForeColor.ToArgb().ToString(CRunner.cul),0);

			case "headervisible":
				if(assign)
				{
					code=this.CRunner.RunCode(place,true,true,ref locals);
					place=code.place;
					if(code.vString=="false" || code.vString=="0")
						c.ColumnHeadersVisible=false;
					else if(code.vString=="true" || code.vString=="1")
						c.ColumnHeadersVisible=true;
					else
						CRunner.ThrowError("Syntax error",place.LineI);
					return new MethodReturn(place);
				}
				else
					return new MethodReturn(place,c.ColumnHeadersVisible.ToString(CRunner.cul).ToLower(CRunner.cul),0);
			}
			if(this.CRunner.htSharedProperties.Contains(property))
				return this.CRunner.SharedProperties(c,property,ref place,assign,ref locals);
			return new MethodReturn(place);
		}

		/// <summary>
		/// Builds the whole file in memory and writes it once. Each field goes through Word, which
		/// appends the separator. At the end of each line the trailing separator is overwritten
		/// with '\r' and '\n' is appended, so with ',' the fields a and b give "a,b\r\n".
		/// </summary>
		private void SaveCSV(string fileName,char sep,bool includeHeader,DataTable dt)
		{
			int columns=dt.Columns.Count;
			// arr flags the double columns once, so every row formats them with CRunner.cul. All
			// other columns are cast to string.
			bool[] arr=new bool[columns];
			StringBuilder csv=new StringBuilder();
			// A field holding a quote, a line break or the separator has to be quoted.
			char[] problemChars=("\"\r\n"+sep).ToCharArray();
			using(StreamWriter writer=new StreamWriter(Path.Combine(CRunner.b4pDir,fileName),false,Encoding.UTF8))
			{
				for(int i=0;i<columns;i++)
				{
					if(includeHeader)
						csv.Append(Word(dt.Columns[i].ColumnName,problemChars,sep));
					if(dt.Columns[i].DataType==Type.GetType("System.Double"))
						arr[i]=true;
					else
						arr[i]=false;
				}
				if(includeHeader)
				{
					csv[csv.Length-1]='\r';
					csv.Append('\n');
				}
				foreach(DataRow row in dt.Rows)
				{
					for(int i=0;i<columns;i++)
					{
						if(arr[i])
							csv.Append(Word(((double)row[i]).ToString(CRunner.cul),problemChars,sep));
						else
							csv.Append(Word((string)row[i],problemChars,sep));
					}
					csv[csv.Length-1]='\r';
					csv.Append('\n');
				}
				writer.Write(csv);
			}
		}
		/// <summary>
		/// Wraps a field that contains any problem character in quotes, doubles each quote inside
		/// it, then appends sep. The loop starts after the opening quote and stops before the
		/// closing one, so he"y becomes "he""y". Each insert moves the search two places on to skip
		/// the pair just made.
		/// </summary>
		private string Word(string word,char[] problemChars,char sep)
		{
			if(word.IndexOfAny(problemChars)>-1)
			{
				word="\""+word+"\"";
				for(int i=word.IndexOf('"',1);i>-1 && i<word.Length-1;word=word.Insert(i,"\""),i=word.IndexOf("\"",i+2)){}
			}
			return word+sep;
		}

		/// <summary>
		/// Reads the whole file and parses the first line by hand to learn the field count. It then
		/// either rebuilds the table as string columns or checks the existing columns against that
		/// count, and reads the remaining lines with ReadWord. The grid is unbound while rows go
		/// in, and the finally rebinds it to the view even when parsing or a number fails.
		/// </summary>
		private void LoadCSV(string fileName,char sep,bool headerExist,bool createColumns,DataTable dt,EnhancedControls.CEnhancedTable table,Place place)
		{
		try{
			using(StreamReader reader=new StreamReader(Path.Combine(CRunner.b4pDir,fileName),System.Text.Encoding.UTF8))
			{
				table.DataSource=null;
				StringBuilder csv=new StringBuilder();
				char[] buffer=new char[4096];
				int count=0;
				while((count=reader.Read(buffer,0,4096))>0)
				{
					csv.Append(buffer,0,count);
				}
				// A missing final line break is added so the last line ends in "\r\n" like the
				// others. Every line is expected to end with '\r' followed by one more character.
				if(csv[csv.Length-1]!='\n')
					csv.Append("\r\n");
				int i=0,j=0;
				string csv2=csv.ToString();
				ArrayList arr=new ArrayList();
				// Splits only the first line into arr. For "a,b\r\nx,y" the unquoted branch adds
				// "a" at the comma, then finds '\r' before the next comma, adds "b" and leaves i
				// at 5, the start of the second line.
				while(i<csv2.Length)
				{
					if(csv2[i]=='"')
					{
						j=csv2.IndexOf("\"",i+1);
						// Steps over doubled quotes two at a time until a quote not followed by
						// another closes the field.
						for(;j<csv2.Length && j>-1;j=csv2.IndexOf("\"",j+2))
						{
							if(j==csv2.Length-1 || csv2[j+1]!='"')
								break;
						}
						// Doubled quotes inside the field become one, as ReadWord does for later
						// lines.
						arr.Add(csv2.Substring(i+1,j-i-1).Replace("\"\"","\""));
						// i moves past the closing quote and the character after it. If that
						// character is '\r', one more step skips '\n' and the line is done.
						i=j+2;
						if(csv2[j+1]=='\r')
						{
							i++;
							break;
						}
						continue;
					}
					j=csv2.IndexOf(sep,i);
					int l=csv2.IndexOf('\r',i);
					if(l<j || j==-1)
					{
						arr.Add(csv2.Substring(i,l-i));
						i=l+2;
						break;
					}
					arr.Add(csv2.Substring(i,j-i));
					i=j+1;
				}
				// The first line fixes the field count for the whole file. types marks double
				// columns, and it stays all false when columns are rebuilt, since those columns
				// are strings.
				bool[] types=new bool[arr.Count];
				int columns=arr.Count;
				object[] row=new object[columns];
				if(createColumns)
				{
					// Filter and sort are cleared before the columns go, since they may name them.
					dt.DefaultView.RowFilter="";
					dt.DefaultView.Sort="";
					dt.Columns.Clear();
					dt.Rows.Clear();
					table.TableStyles[0].GridColumnStyles.Clear();
					for(j=0;j<columns;j++)
					{
						if(!headerExist)
						{
							DataGridColumnStyle desc=NewColumnStyle("Column"+(j+1));
							// New columns are 75 units wide, scaled by scaleX.
							desc.Width=(int)(75*CRunner.scaleX);
							table.TableStyles[0].GridColumnStyles.Add(desc);
							dt.Columns.Add("Column"+(j+1),Type.GetType("System.String"));
						}
						else
						{
							DataGridColumnStyle desc=NewColumnStyle(arr[j].ToString());
							desc.Width=(int)(75*CRunner.scaleX);
							table.TableStyles[0].GridColumnStyles.Add(desc);
							dt.Columns.Add(arr[j].ToString(),Type.GetType("System.String"));
						}
					}
					// Without a header the first line is data, so it becomes the first row.
					if(!headerExist)
					{
						for(j=0;j<columns;j++)
						{
							row[j]=arr[j].ToString();
						}
						dt.Rows.Add(row);
					}
				}
				else
				{
					// Existing columns must match the field count. Their types decide how each
					// field is parsed, with doubles read using CRunner.cul.
					if(dt.Columns.Count!=arr.Count)
						CRunner.ThrowError("Columns number and type do not match data file.",place.LineI);
					for(j=0;j<columns;j++)
					{
						if(dt.Columns[j].DataType==Type.GetType("System.Double"))
						{
							types[j]=true;
							if(!headerExist)
								row[j]=Double.Parse(arr[j].ToString(),CRunner.cul);
						}
						else
						{
							types[j]=false;
							if(!headerExist)
								row[j]=arr[j].ToString();
						}
					}
					if(!headerExist)
						dt.Rows.Add(row);
				}
				// Each further line reads columns-1 fields ending at the separator and a last one
				// ending at '\r'; the i++ then skips '\n'. The same row array is reused, since
				// Rows.Add copies the values into a new row.
				while(i<csv2.Length-1)
				{
					for(j=0;j<columns-1;j++)
					{
						if(types[j])
							row[j]=Double.Parse(ReadWord(ref csv2,ref i,sep),CRunner.cul);
						else
							row[j]=ReadWord(ref csv2,ref i,sep);
					}
					if(types[j])
						row[j]=Double.Parse(ReadWord(ref csv2,ref i,'\r'),CRunner.cul);
					else
						row[j]=ReadWord(ref csv2,ref i,'\r');
					i++;
					dt.Rows.Add(row);
				}
			}
		}finally{table.DataSource=dt.DefaultView;}
		}
		/// <summary>
		/// Reads one field starting at i and leaves i just after the character that ends it. In a
		/// quoted field, one quote of each doubled pair is removed from data itself, which is why
		/// data is passed by ref. The removal happens after i, so earlier positions stay valid. For
		/// "x""y",z the field is x"y and i lands on z.
		/// </summary>
		private string ReadWord(ref string data,ref int i,char sep)
		{
			int j;
			string word;
			if(data[i]=='"')
			{
				j=data.IndexOf("\"",i+1);
				for(;j<data.Length && j>-1;j=data.IndexOf("\"",j+1))
				{
					if(j==data.Length-1 || data[j+1]!='"')
						break;
					data=data.Remove(j+1,1);
				}
				word=data.Substring(i+1,j-i-1);
				// Skips the closing quote and the separator after it.
				i=j+2;
			}
			else
			{
				j=data.IndexOf(sep,i);
				word=data.Substring(i,j-i);
				i=j+1;
			}
			return word;
		}

		/// <summary>
		/// MappingName ties the style to the DataTable column of that name, and the header shows
		/// the same name.
		/// </summary>
		private DataGridTextBoxColumn NewColumnStyle(string name)
		{
			DataGridTextBoxColumn c=new DataGridTextBoxColumn();
			c.MappingName=name;
			c.HeaderText=name;
			return c;
		}
		private void AddEvents(EnhancedControls.CEnhancedTable table)
		{
			// The handler is attached only when the script defines a sub named after the table
			// plus "_selectionchanged".
			if(this.CRunner.htSubs.Contains(table.name+"_selectionchanged"))
				table.CurrentCellChanged+=new EventHandler(SelectionChanged);
		}
		/// <summary>
		/// Calls that sub with "sender" set to the table name and two more values, keyed by the
		/// third and fourth words of the sub's header line: the current column's name and the
		/// current row number as text.
		/// </summary>
		private void SelectionChanged(object sender,EventArgs e)
		{
			EnhancedControls.CEnhancedTable table=(EnhancedControls.CEnhancedTable)sender;
			Place location=(Place)this.CRunner.htSubs[table.name+"_selectionchanged"];
			System.Collections.Hashtable ht=new System.Collections.Hashtable();
			ht.Add("sender",table.name);
			ht.Add(((Word)((Line)this.CRunner.lines[location.LineI]).words[2]).Value,table.TableStyles[0].GridColumnStyles[table.CurrentCell.ColumnNumber].MappingName);
			ht.Add(((Word)((Line)this.CRunner.lines[location.LineI]).words[3]).Value,table.CurrentCell.RowNumber.ToString(CRunner.cul));
			this.CRunner.StartSub(location,ht);
		}
		public override void AddRunTimeEvent(object sender,string name)
		{
			EnhancedControls.CEnhancedTable table=(EnhancedControls.CEnhancedTable)sender;
			// Only "selectionchanged" is recognised; other names are ignored.
			switch(name)
			{
			case "selectionchanged":
				table.CurrentCellChanged+=new EventHandler(SelectionChanged);
				break;
			}
		}
		/// <summary>
		/// Builds a table from a designer description string. The name is lower-cased so Property
		/// finds it in htControls, and the control is registered before it is placed on its parent.
		/// </summary>
		public override void ShortAdd(string s)
		{
			string parentName,name,text;
			int left,top,width,height;
			Color backColor,foreColor;
			bool enabled,visible;
			float fontSize;
			CBuildDesigner.TableGetProperties(s,out parentName,out name,out left,out top,out width,out height,out text,out backColor,out foreColor,out enabled,out visible,out fontSize);
			name=name.ToLower(CRunner.cul);
			EnhancedControls.CEnhancedTable table=new EnhancedControls.CEnhancedTable(name);
			table.name=name;
			table.Left=left;
			table.Top=top;
			table.Width=width;
			table.Height=height;
			table.Text=text;
			table.propColor=backColor;
			table.ForeColor=foreColor;
			table.Enabled=enabled;
			table.Visible=visible;
			// Keeps the font family and style, changing only the size.
			table.Font=new Font(table.Font.Name,fontSize,table.Font.Style);
			this.CRunner.htControls.Add(table.name,new WrapControl(table,this));
			Control parentControl=(Control)((WrapControl)this.CRunner.htControls[parentName]).control;
			parentControl.Controls.Add(table);
			AddEvents(table);
		}
        /// <summary>
        /// Reads parent, name, left, top, width and height from the script, skipping a separator
        /// after each.
        /// </summary>
        public MethodReturn addTable(Place place,ref Locals locals)
        {
        	place.WordI++;
			EnhancedControls.CEnhancedTable table;
			RunReturn code;
			string parentName,name;
			int left,top,width,height;
			Word word=this.CRunner.nextWord(false,ref place);
			// A bare word that is an Immediate keyword and names an existing control is taken as
			// the parent directly. Anything else is evaluated as a string expression giving the
			// parent's name.
			if((word.KeyWord & CConstants.Immediate)==CConstants.Immediate && this.CRunner.htControls.Contains(word.Value.ToLower(CRunner.cul)))
				parentName=this.CRunner.nextWord(true,ref place).Value.ToLower(CRunner.cul);
			else
			{
				code=this.CRunner.RunCode(place,true,true,ref locals);
				place=code.place;
				parentName=code.vString.ToLower(CRunner.cul);
			}
			place.WordI++;
			code=this.CRunner.RunCode(place,true,true,ref locals);
			place=code.place;
			name=code.vString.ToLower(CRunner.cul);
			place.WordI++;
			code=this.CRunner.RunCode(place,false,true,ref locals);
			place=code.place;
			left=(int)code.vDouble;
			place.WordI++;
			code=this.CRunner.RunCode(place,false,true,ref locals);
			place=code.place;
			top=(int)code.vDouble;
			place.WordI++;
			code=this.CRunner.RunCode(place,false,true,ref locals);
			place=code.place;
			width=(int)code.vDouble;
			place.WordI++;
			code=this.CRunner.RunCode(place,false,true,ref locals);
			place=code.place;
			height=(int)code.vDouble;
			place.WordI++;
			table=new EnhancedControls.CEnhancedTable(name);
			table.name=name;
			table.Left=left;
			table.Top=top;
			table.Width=width;
			table.Height=height;
			table.Visible=true;
			// The parent is looked up before the table is registered. A name already in htControls
			// makes Hashtable.Add throw before the table is placed on the parent.
			Control parentControl=(Control)((WrapControl)this.CRunner.htControls[parentName]).control;
			this.CRunner.htControls.Add(name,new WrapControl(table,this));
			parentControl.Controls.Add(table);
			AddEvents(table);
			return new MethodReturn(place);
		}
	}
}
