using System;

using Nokia.Antares.Command;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.Adaptation
{
    /// <summary>
    /// The purpose of this command is to check that the NCSD connection is ready to be used, if the
    /// NCSD connection is not ready the command throws a 
    /// <see cref="System.InvalidOperationException"/>.
    /// </summary>
    [Wp8Contract]
    public sealed class VerifyNcsdReadyCommand : Command.Command
    {
        #region Dependencies

        /// <summary>
        /// Dependency representing the MurzimNcsd connection object.
        /// </summary>
        [Dependency]
        internal IMurzimNcsd MurzimNcsd;

        #endregion

        #region Command Members

        /// <summary>
        /// Contains the implementation for the actual command. 
        /// </summary>
        protected override void ExecuteCore()
        {
            if (!this.MurzimNcsd.IsReady)
            {
                throw new InvalidOperationException(
                    "Adaptation not ready.");
            }
        }

        #endregion
    }
}
