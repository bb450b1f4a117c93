/*
 * Value type pairing an arbitrary object with its CClassInfo.
 */
using System;
using Dbasic.Other;

namespace Dbasic.Other
{
	public struct SWrapObject
	{
		public object Object;

		public CClassInfo ClassInfo;
	}
}
