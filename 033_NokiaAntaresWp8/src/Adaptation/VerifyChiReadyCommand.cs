using System;
using System.Diagnostics.CodeAnalysis;

using Nokia.Antares.Command;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.Adaptation
{
    /// <summary>
    /// The purpose of this command is to check that the CHI connection is ready to be used. If the
    /// CHI connection is not ready the command throws a 
    /// <see cref="System.InvalidOperationException"/>.
    /// </summary>
    [Wp8Contract]
    [SuppressMessage(
        "Microsoft.Maintainability", 
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Needed for establishing connection.")]
    public sealed class VerifyChiReadyCommand : Command.Command
    {
        #region Dependencies

        /// <summary>
        /// Dependency representing the CHI connection object.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        #endregion

        #region Command Members

        /// <summary>
        /// Contains the implementation for the actual command. 
        /// </summary>
        protected override void ExecuteCore()
        {
            if (!this.ChiTest.IsReady)
            {
                throw new InvalidOperationException(
                    "Adaptation not ready.");
            }
        }

        #endregion
    }
}
