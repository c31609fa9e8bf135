using System;

namespace Utilities.DorveTo
{
    public class ClaimException : ApplicationException
    {
        #region Con/Destructors
       
		/// <summary>
        /// Exception with a mesage. 
        /// </summary>
        /// <param name="message">Exception Message.</param>
        public ClaimException(string message)
            : base(message)
        {
        }

        #endregion
    }
}
