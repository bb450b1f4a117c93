/*
 * Implements the interpreter's file keywords, each reading its arguments from the current Place
 * through CRunner.nextWord and CRunner.RunCode and returning the advanced Place with a string
 * result. FileOpen creates a reader, writer or random-access stream and stores it in
 * CRunner.htStreams under a connection name. FileRead, FileReadToEnd, FileWrite, FileGet,
 * FileGetByte, FilePut and FilePutByte later look that stream up by name and cast it to the type
 * they need. File paths are combined with CRunner.b4pDir, and a rooted path replaces it, as
 * Path.Combine does. Booleans come back as the lowercase strings "true" and "false".
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Dbasic.Other;
using Dbasic;
using System.IO;
using System.Text;

namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFileExist:CkeyWords
	{
	
		public CkwFileExist(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
		
			place.WordI++;	
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			place.WordI++;
			// File.Exists gives false rather than throwing when the file is missing; the bool's
			// "True"/"False" text is lowercased.
			return new MethodReturn(place,File.Exists(Path.Combine(CRunner.b4pDir,rr.vString)).ToString(CRunner.cul).ToLower(CRunner.cul),0d);
			
		}
		
	}
}

namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFileGet:CkeyWords
	{
	
		public CkwFileGet(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			
			place.WordI++;
			// The connection name is the literal word, not an evaluated expression, and must match
			// the key FileOpen stored in htStreams.
			string name = CRunner.nextWord(true,ref place).Value;
			place.WordI++;
			RunReturn rr=CRunner.RunCode(place,false,true,ref locals);
			place = rr.place;
			// The offset counts bytes from the start of the file; the double is truncated, so 10.9
			// seeks to byte 10.
			long index = (long)rr.vDouble;

			FileStream fs = (FileStream)CRunner.htStreams[name];
			// A comma after the offset selects the string form, which reads that many bytes and
			// decodes them with CRunner.ae. With no comma, an 8-byte double is read, which is the
			// layout FilePut writes for its false form.
			if(CRunner.nextWord(true,ref place).Value==","){
				rr=CRunner.RunCode(place,false,true,ref locals);
				place = rr.place;
				place.WordI++;
				byte[] bytes = new byte[(int)rr.vDouble];
				fs.Seek(index,SeekOrigin.Begin);
				fs.Read(bytes,0,bytes.Length);
				return new MethodReturn(place,CRunner.ae.GetString(bytes,0,bytes.Length),0d);
			}else{
				// Eight bytes is the size BitConverter uses for a double; the number is formatted
				// with CRunner.cul.
				byte[] bytes = new byte[8];
				fs.Seek(index,SeekOrigin.Begin);
				fs.Read(bytes,0,8);
				return new MethodReturn(place,BitConverter.ToDouble(bytes,0).ToString(CRunner.cul),0d);
				
			}
		}
		
	}
}

namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFileGetByte:CkeyWords
	{
	
		public CkwFileGetByte(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			
			place.WordI++;
			string name = CRunner.nextWord(true,ref place).Value;
			place.WordI++;
			RunReturn rr=CRunner.RunCode(place,false,true,ref locals);
			place = rr.place;
			long index = (long)rr.vDouble;
			place.WordI++;

			FileStream fs = (FileStream)CRunner.htStreams[name];
				fs.Seek(index,SeekOrigin.Begin);
				// ReadByte returns -1 at end of file, which comes back as the string "-1".
				return new MethodReturn(place,fs.ReadByte().ToString(CRunner.cul),0d);
			
		}
		
	}
}


namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFileName:CkeyWords
	{
	
		public CkwFileName(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
		
			place.WordI++;
			
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			place.WordI++;
			
			// Path.GetFileName keeps only the text after the last directory separator, so
			// data\a.txt gives a.txt; the disk is not checked.
			return new MethodReturn(place,Path.GetFileName(rr.vString),0d);
		}
		
	}
}

namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFileOpen:CkeyWords
	{
	
		public CkwFileOpen(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
		
			place.WordI++;
			
			string name;
			Word next=CRunner.nextWord(true,ref place);
			// The connection name must be a word of kind Word.SugMila.Mishtane; later handlers
			// find the stream by the same text.
			if(next.sugMila!=Word.SugMila.Mishtane){CRunner.ThrowError("Invalid Connection Name.",place.LineI);}
			name = next.Value;
			
			place.WordI++;
			
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			string filename = rr.vString;
			
			place.WordI++;
			
			next = CRunner.nextWord(true,ref place);
			// The mode word picks the stream kind: "0" reads text, "1" writes text and "2" opens
			// for random access; any other value adds no stream.
			string mod = next.Value;
			
			// Every stream path is built on b4pDir, so an empty b4pDir is rejected before anything
			// is opened.
			if(CRunner.b4pDir==""){CRunner.ThrowError("Source Code must be saved before using FileOpen.",place.LineI);}
			
			// Checked before any file is opened, so a second open leaves no stream behind.
			if(CRunner.htStreams.Contains(name)){CRunner.ThrowError("Connection "+name+" is already open.",place.LineI);}
			// UTF-8 is the default; only the option word cASCII, in any case, switches to ASCII.
			Encoding encode = Encoding.UTF8;
			switch(mod)
			{
				case("0"):
					next = CRunner.nextWord(true,ref place);
					if(next.Value==","){
						next = CRunner.nextWord(true,ref place);
						// A second comma means the middle option was left empty, so the following
						// word is read as the encoding option.
						if(next.Value==","){next = CRunner.nextWord(true,ref place);}
						if(next.Value.ToLower(CRunner.cul)=="cascii"){encode = Encoding.ASCII;}
						place.WordI++;
					}
					CStreamReader sr = new CStreamReader(Path.Combine(CRunner.b4pDir, filename),encode);
					CRunner.htStreams.Add(name,sr);
					break;
					
				case("1"):
					bool append = false;
					
					next = CRunner.nextWord(true,ref place);
					if(next.Value==","){
						next = CRunner.nextWord(true,ref place);
						// "cappend" is matched exactly as written, while the encoding word is
						// lowercased before comparison; a leading comma means append was skipped
						// and only the encoding follows.
						switch(next.Value)
						{
							case("cappend"):
								append = true;
								next = CRunner.nextWord(true,ref place);
								if(next.Value==","){
									next = CRunner.nextWord(true,ref place);
									if(next.Value.ToLower(CRunner.cul)=="cascii"){
										encode = Encoding.ASCII;
										place.WordI++;
									}
								}
								break;
								
							case(","):
								next = CRunner.nextWord(true,ref place);
								if(next.Value.ToLower(CRunner.cul)=="cascii"){encode = Encoding.ASCII;}
								place.WordI++;
								break;
						}
					}
					CStreamWriter sw = new CStreamWriter(Path.Combine(CRunner.b4pDir, filename),append,encode);
					CRunner.htStreams.Add(name,sw);
					break;
					
				case("2"):
					// Mode 2 opens or creates the file for reading and writing; FileGet, FilePut
					// and their byte forms cast this stream to FileStream.
					CStreamRandom sRandom = new CStreamRandom(Path.Combine(CRunner.b4pDir, filename),FileMode.OpenOrCreate,FileAccess.ReadWrite);
					CRunner.htStreams.Add(name,sRandom);
					place.WordI++;
					break;
			}
			
			return new MethodReturn(place);
		
		}
		
	}
}

namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFilePut:CkeyWords
	{
	
		public CkwFilePut(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			place.WordI++;
			string name = CRunner.nextWord(true,ref place).Value;
			place.WordI++;
			RunReturn rr=CRunner.RunCode(place,false,true,ref locals);
			place = rr.place;
			long index = (long)rr.vDouble;
			place.WordI++;
			Word next = CRunner.nextWord(true,ref place);
			string type = next.Value;
			place.WordI++;
			FileStream fs = (FileStream)CRunner.htStreams[name];
			// The word true writes the next expression's string encoded with CRunner.ae; false
			// writes its number as the 8-byte double that FileGet without a length reads back. Any
			// other word writes nothing.
			switch(type)
			{
				case("true"):
					rr = CRunner.RunCode(place,true,true,ref locals);
					place = rr.place;
					place.WordI++;
					byte[] bytes = CRunner.ae.GetBytes(rr.vString);
					fs.Seek(index,SeekOrigin.Begin);
					// Writing at an offset overwrites bytes already there rather than shifting
					// them, and writing past the end extends the file.
					fs.Write(bytes,0,bytes.Length);
					break;
				
				case("false"):
					rr = CRunner.RunCode(place,false,true,ref locals);
					place = rr.place;
					place.WordI++;
					byte[] bytesDbl = BitConverter.GetBytes(rr.vDouble);
					fs.Seek(index,SeekOrigin.Begin);
					fs.Write(bytesDbl,0,bytesDbl.Length);
					break;
			}
			
			return new MethodReturn(place);
			
		}
		
	}
}



namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFilePutByte:CkeyWords
	{
	
		public CkwFilePutByte(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			
			place.WordI++;
			string name = CRunner.nextWord(true,ref place).Value;
			place.WordI++;
			RunReturn rr=CRunner.RunCode(place,false,true,ref locals);
			place = rr.place;
			long index = (long)rr.vDouble;
			place.WordI++;
			rr = CRunner.RunCode(place,false,true,ref locals);
			place = rr.place;
			place.WordI++;
			
			FileStream fs = (FileStream)CRunner.htStreams[name];
				
				fs.Seek(index,SeekOrigin.Begin);
				// The value is truncated to a byte, so 65.9 writes 65.
				fs.WriteByte((byte)rr.vDouble);

			return new MethodReturn(place);
			
		}
		
	}
}



namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFileRead:CkeyWords
	{
	
		public CkwFileRead(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
		
			place.WordI++;	
			string name = CRunner.nextWord(true,ref place).Value;
			place.WordI++;
	
			StreamReader sr = (StreamReader)CRunner.htStreams[name];
			
			string ret = sr.ReadLine();
			// End of stream is reported as the marker "@eof@" instead of null, so scripts compare
			// against that text.
			if(ret==null){ret="@eof@";}
			
			return new MethodReturn(place,ret,0d);
		}
		
	}
}


namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFileReadToEnd:CkeyWords
	{
	
		public CkwFileReadToEnd(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
		
			place.WordI++;	
			string name = CRunner.nextWord(true,ref place).Value;
			place.WordI++;
	
			StreamReader sr = (StreamReader)CRunner.htStreams[name];
			
			// ReadToEnd returns everything from the current position, so after FileRead calls only
			// the remaining text comes back, and an empty string at the end.
			return new MethodReturn(place,sr.ReadToEnd(),0d);
		}
		
	}
}

namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFileSearch:CkeyWords
	{
	
		public CkwFileSearch(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			place.WordI++;
			
			Word next = CRunner.nextWord(true,ref place);
			string name = next.Value.ToLower(CRunner.cul);
			// The first argument names an ArrayList registered in htControls (lowercased); found
			// paths are appended to its existing contents.
			WrapControl wrap = (WrapControl)CRunner.htControls[name];
			ArrayList al = (ArrayList)wrap.control;
			
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			string sSubFolder = rr.vString;
			
			next = CRunner.nextWord(true,ref place);
			string[] files;
			// An optional comma introduces a search pattern such as *.txt; without it every file
			// in the folder is listed. Subfolders are not searched.
			if(next.Value==","){
				rr = CRunner.RunCode(place,true,true,ref locals);
				place = rr.place;
				place.WordI++;
				files = Directory.GetFiles(Path.Combine(CRunner.b4pDir,sSubFolder),rr.vString);
			}else{
				files = Directory.GetFiles(Path.Combine(CRunner.b4pDir,sSubFolder));
			}
			
			foreach(string f in files){
				al.Add(f);
			}
			
			// The result is the number of paths found by this call, for example "3", not the
			// list's new total.
			return new MethodReturn(place,files.Length.ToString(CRunner.cul),0d);
		}
		
	}
}

namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFileSize:CkeyWords
	{
	
		public CkwFileSize(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
		
			place.WordI++;	
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			place.WordI++;
			
			// FileInfo.Length throws FileNotFoundException when the file does not exist.
			FileInfo fi = new FileInfo(Path.Combine(CRunner.b4pDir,rr.vString));
			return new MethodReturn(place,fi.Length.ToString(CRunner.cul),0d);
		}
		
	}
}



namespace Dbasic.KeyWords.CFiles
{
	
	public class CkwFileWrite:CkeyWords
	{
	
		public CkwFileWrite(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
		
			place.WordI++;	
			string name = CRunner.nextWord(true,ref place).Value;
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			place.WordI++;
	
			StreamWriter sw = (StreamWriter)CRunner.htStreams[name];
			// WriteLine adds a line terminator after the text.
			sw.WriteLine(rr.vString);
			
			return new MethodReturn(place);
		}
		
	}
}
