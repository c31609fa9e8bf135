/*
 * Carries the shared state construction data plus two flag callbacks, an autodetect subscriber and
 * a side. The copy constructor passes all of them on unchanged.
 */
namespace Exodus.Core.States
{
    using System;
    using Types;

    /// <summary>
    /// Data for construction of StateSelectDeviceBase
    /// </summary>
    public class SelectDeviceSubstateBaseCreationData : StateBase.StateConstructionData
    {
        /// <summary>
        /// As a delegate, this flag is computed each time it is invoked, not fixed when this object
        /// is built.
        /// </summary>
        public readonly Func<bool> GetIsUfedPhysicalOperation;

        public readonly Func<bool> GetLicenseFileValid;

        public readonly IAutodetectProcessSubscriber AutodetectProcessSubscriber;

        public readonly Side Side;

        public SelectDeviceSubstateBaseCreationData(StateBase.StateConstructionData creationData, Func<bool> getIsUfedPhysicalOperation, Func<bool> getLicenseFileValid, IAutodetectProcessSubscriber autodetectProcessSubscriber, Side side)
            : base(creationData)
        {
            this.GetIsUfedPhysicalOperation = getIsUfedPhysicalOperation;
            this.GetLicenseFileValid = getLicenseFileValid;
            this.AutodetectProcessSubscriber = autodetectProcessSubscriber;
            Side = side;
        }

        /// <summary>
        /// Copies another instance. It serves as its own base construction data, and the delegate
        /// and subscriber references are shared, not cloned.
        /// </summary>
        public SelectDeviceSubstateBaseCreationData(SelectDeviceSubstateBaseCreationData creationData)
            : this(creationData, creationData.GetIsUfedPhysicalOperation, creationData.GetLicenseFileValid, creationData.AutodetectProcessSubscriber, creationData.Side)
        {
        }
    }
}
