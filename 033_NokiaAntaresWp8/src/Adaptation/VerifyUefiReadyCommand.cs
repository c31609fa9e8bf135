using System;

using Nokia.Antares.Command;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Murzim.Uefi.BootManager;

namespace Nokia.Antares.Wp8.Adaptation
{
    /// <summary>
    /// The purpose of this command is to check that the MurzimUefi connection is ready to be used, if the
    /// MurzimUefi connection is not ready the command throws a 
    /// <see cref="System.InvalidOperationException"/>.
    /// </summary>
    [Wp8Contract]
    public sealed class VerifyUefiReadyCommand : Command.Command
    {
        #region Dependencies

        /// <summary>
        /// Dependency representing the MurzimUefi connection object.
        /// </summary>
        [Dependency]
        internal IMurzimUefi MurzimUefi;

        #endregion

        #region Command Members

        /// <summary>
        /// Contains the implementation for the actual command. 
        /// </summary>
        protected override void ExecuteCore()
        {
            if (!this.MurzimUefi.IsReady)
            {
                throw new InvalidOperationException(
                    "Adaptation not ready.");
            }
        }

        #endregion
    }
}
