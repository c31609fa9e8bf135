namespace Exodus.Core.States.Ufed.SelectDevice
{
    using Exodus.Types;

    /// <summary>
    /// State that defines UI for family selection.
    /// </summary>
    public class StateSelectFamily : StateSelectFamilyBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StateSelectFamily"/> object.
        /// </summary>
        /// <param name="creationData">Set of data needed for construction of the object.</param>
        public StateSelectFamily(StateSelectFamilyCreationData creationData)
            : base(creationData)
        {
        }

        /// <summary>
        /// Overriden to prohibit showing of sim reader family when flashing from an extracted image.
        /// </summary>
        /// <returns>True to not show SIM reader, false otherwise.</returns>
        protected override bool GetShouldHideSimReaderFamily()
        {
            var transferType = Context.TransferSetup.TransferType;
            return transferType == TransferType.FlashFromExtractedImage;
        }

        /// <summary>
        /// Method called when the sub-state is entered.
        /// </summary>
        protected override void OnSubstateEntry()
        {
            base.OnSubstateEntry();                     
        }
    }
}
