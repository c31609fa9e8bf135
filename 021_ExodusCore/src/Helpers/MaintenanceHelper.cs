using Exodus.Types;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// The maintenance operations that a phone model offers.
    /// </summary>
    public static class MaintenanceHelper
    {
        /// <summary>
        /// The model's parameter that holds its maintenance (provisioning) types as a flag mask.
        /// </summary>
        private const string ProvTypesParameter = "ProvTypes";

        public static _maintenance_type GetModelProvTypesAsEnum(IPhoneModel model)
        {
            if (model == null)
            {
                return _maintenance_type.mtNotSupported;
            }
            int? provTypes = model.GetInt(ProvTypesParameter);
            return provTypes.HasValue ? (_maintenance_type)(ulong)(uint)provTypes.Value : _maintenance_type.mtNotSupported;
        }
    }
}
