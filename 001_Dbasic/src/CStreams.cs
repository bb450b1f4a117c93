using System.IO;
using System.Text;

namespace Dbasic
{
	/// <summary>
	/// Text reader of a FileOpen connection in read mode; CRunner closes it through IStream.
	/// </summary>
	public class CStreamReader : StreamReader, IStream
	{
		public CStreamReader(string path, Encoding encoding) : base(path, encoding)
		{
		}
	}

	/// <summary>
	/// Text writer of a FileOpen connection in write mode; CRunner closes it through IStream.
	/// </summary>
	public class CStreamWriter : StreamWriter, IStream
	{
		public CStreamWriter(string path, bool append, Encoding encoding) : base(path, append, encoding)
		{
		}
	}

	/// <summary>
	/// Random-access file of a FileOpen connection in random mode; CRunner closes it through
	/// IStream.
	/// </summary>
	public class CStreamRandom : FileStream, IStream
	{
		public CStreamRandom(string path, FileMode mode, FileAccess access) : base(path, mode, access)
		{
		}
	}
}
