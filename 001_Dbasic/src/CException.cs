/*
 * Application-specific exception type that only forwards its message to ApplicationException.
 */
using System;

namespace Dbasic
{
    #region Helper Classes

    public class CException : ApplicationException
    {
        public CException(String message)
            : base(message)
        {
        }
    }

    #endregion
}
