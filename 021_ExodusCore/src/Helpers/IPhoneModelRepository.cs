using Exodus.Types;

namespace Exodus.Core.Helpers
{
    public interface IPhoneModelRepository
    {
        /// <summary>
        /// Gets the model object given PK.
        /// </summary>
        /// <param name="family">The family.</param>
        /// <param name="autoPK">The auto pk.</param>
        /// <returns></returns>
        IPhoneModel GetModel(IPhoneFamily family, int autoPK, Side side, TransferType transferType);
    }
}
