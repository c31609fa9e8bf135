/*
 * Keeps the construction data under its concrete derived type, so subclasses read their own extra
 * fields through ConstructionData without casting. The base class gets the same object.
 */
namespace Exodus.Core.States
{
    public abstract class StateSelectContentTypesGenericBase<CreationDataType> : StateSelectContentTypesBase
        where CreationDataType : StateSelectContentTypesBaseCreationData
    {
        #region Fields

        protected readonly CreationDataType _constructionData;

        #endregion

        #region Constructor

        protected StateSelectContentTypesGenericBase(CreationDataType constructionData)
            : base(constructionData)
        {
            _constructionData = constructionData;
        }

        #endregion

        #region Properties

        public CreationDataType ConstructionData
        {
            get { return _constructionData; }
        }

        #endregion
    }
}
