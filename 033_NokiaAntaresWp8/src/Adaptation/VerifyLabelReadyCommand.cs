using System;

using Nokia.Antares.Command;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.Adaptation
{
    /// <summary>
    /// The purpose of this command is to check that the Label connection is ready to be used, if the
    /// label connection is not ready the command throws a 
    /// <see cref="System.InvalidOperationException"/>.
    /// </summary>
    [Wp8Contract]
    public sealed class VerifyLabelReadyCommand : Command.Command
    {
        #region Dependencies

        /// <summary>
        /// Dependency representing the MurzimLabel connection object.
        /// </summary>
        [Dependency]
        internal IMurzimLabel MurzimLabel;

        #endregion

        #region Command Members

        /// <summary>
        /// Contains the implementation for the actual command. 
        /// </summary>
        protected override void ExecuteCore()
        {
            if (!this.MurzimLabel.IsReady)
            {
                throw new InvalidOperationException(
                    "Adaptation not ready.");
            }
        }

        #endregion
    }
}
