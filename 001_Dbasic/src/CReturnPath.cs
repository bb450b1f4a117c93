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
			// CodeBase is a URI-style path; only its directory part is returned.
			return Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
		}
	}
}
