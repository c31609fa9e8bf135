/*
 * An abstract UI state for choosing content packs. Subclasses define how selecting a pack returns
 * a list of packs and how deselecting works.
 */
using System.Collections.Generic;
using Exodus.Core.Helpers;

namespace Exodus.Core.States
{
	public abstract class StateSelectContentPacksBase : StateWithUi
	{
		public abstract IList<ContentPackEx> SelectContentPack(ContentPackEx contentPackEx);
		public abstract void DeselectContentPack(ContentPackEx contentPackEx);

		protected StateSelectContentPacksBase(StateConstructionData stateConstructionData)
			: base (stateConstructionData)
		{
		}
	}
}
