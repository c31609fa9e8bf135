using System;


namespace Utilities.DorveTo.PublishSubscribe
{
    [Serializable]
    public class PublishSubscribeFailureEventArgs : EventArgs
    {
        #region Fields
       
        readonly string description;
        readonly Exception exception;
       
        #endregion

        #region Con/Destructors
      
        /// <summary>
        /// Ctor which takes description and exception arguments.
        /// </summary>
        /// <param name="description">Description of exception.</param>
        /// <param name="exception">Exception details.</param>
        public PublishSubscribeFailureEventArgs(string description, Exception exception)
        {
            this.description = description;
            this.exception = exception;
        }

        #endregion

        #region Properties
       
        /// <summary>
        /// Description property.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Exception property.
        /// </summary>
        public Exception Exception
        {
            get { return exception; }
        }

        #endregion

        /// <summary>
        /// toString() of the class.
        /// </summary>
        /// <returns>String representing of this class.</returns>
        public override string ToString()
        {
            string temp = "N/A";

            if (exception != null)
            {
                temp = exception.ToString();
            }

            return string.Format("PublishSubscribeFailureEventArgs: Description = [{0}] Exception = [{1}]", description, temp);
        }
    }
}
