using System.IO;
using System.Reflection;

namespace Dbasic
{
	/// <summary>
	/// Helper for locating the application's own folder.
	/// </summary>
	public class CReturnPath
	{
		public CReturnPath()
		{

		}

		public static string AppPath()
		{
			// CodeBase is a URI; its local path is taken before the directory part is returned.
			return Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
		}
	}
}
