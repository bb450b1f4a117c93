using System.Collections;
using System.Reflection;

namespace Dbasic
{
	/// <summary>
	/// The members of an external class that scripts can reach, keyed by lower-case name.
	/// </summary>
	public class CClassInfo
	{
		public Hashtable htConstructors = new Hashtable();

		public Hashtable htMethods = new Hashtable();

		public Hashtable htProperties = new Hashtable();

		public Hashtable htEvents = new Hashtable();

		public Hashtable htFields = new Hashtable();
	}

	/// <summary>
	/// A constructor of an external class with its parameter types.
	/// </summary>
	public struct SConstructInfo
	{
		public ConstructorInfo constructInfo;

		public ArrayList alParameters;

		public SConstructInfo(ConstructorInfo c)
		{
			constructInfo = c;
			alParameters = new ArrayList();
		}
	}

	/// <summary>
	/// A method of an external class with its return and parameter types.
	/// </summary>
	public struct SMethodInfo
	{
		public MethodInfo methodInfo;

		public System.Type returnType;

		public ArrayList alParameters;

		public SMethodInfo(System.Type returnType, MethodInfo m)
		{
			this.returnType = returnType;
			methodInfo = m;
			alParameters = new ArrayList();
		}
	}

	/// <summary>
	/// Declared by CRunner.numbersCompare, which nothing assigns or reads.
	/// </summary>
	public class CCompareNumbers
	{
	}
}
