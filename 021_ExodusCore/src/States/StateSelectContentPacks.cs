using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.Core.States
{
    /// <summary>
    /// The user selects the content packs (applications, media) to install on the target phone. The selection is
    /// kept in ContentPackHelper.SelectedContentPacks; packs marked for automatic installation start selected.
    /// </summary>
    public class StateSelectContentPacks : StateSelectContentPacksBase
    {
        public static readonly Trigger ContentPacksSelected = new Trigger("StateSelectContentPacks.ContentPacksSelected");

        /// <summary>
        /// Thrown when a second pack with applications is selected: one application pack is installed at a time.
        /// </summary>
        public class MoreThanOneApplicationException : Exception
        {
            public MoreThanOneApplicationException()
                : base("Only one content pack with applications can be selected")
            {
            }
        }

        private readonly bool _afterTransfer;

        /// <param name="afterTransfer">true where the packs are installed after a transfer or restore (then choosing none is allowed and a model without packs skips the state).</param>
        public StateSelectContentPacks(StateConstructionData stateConstructionData, bool afterTransfer)
            : base(stateConstructionData)
        {
            _afterTransfer = afterTransfer;
        }

        /// <summary>
        /// Raised when the selection changed.
        /// </summary>
        public event Action OnPackSelectUnselect;

        /// <summary>
        /// The packs for the target phone by category.
        /// </summary>
        public SortedDictionary<ContentCategory, IList<ContentPackEx>> ContentPacksByCategory { get; private set; }

        /// <summary>
        /// Whether there are content packs for the model selected for the side.
        /// </summary>
        public bool DoesModelHaveContentPacks(Side side)
        {
            var packs = ContentPackHelper.GetApplicationContentPacks(Context.TransferSetup.GetSide(side).Model);
            return packs != null && packs.Values.Any(list => list.Count > 0);
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            var selected = ContentPackHelper.SelectedContentPacks;
            var packs = ContentPackHelper.GetApplicationContentPacks(Context.TransferSetup.GetSide(Side.Target).Model);

            ContentPacksByCategory = new SortedDictionary<ContentCategory, IList<ContentPackEx>>();
            if (packs != null)
            {
                foreach (var pair in packs)
                {
                    ContentPacksByCategory[pair.Key] = pair.Value
                        .Select(pack => selected.FirstOrDefault(p => p.ContentPack == pack) ?? new ContentPackEx(pack))
                        .ToList();
                }
            }

            foreach (var packEx in ContentPacksByCategory.Values.SelectMany(list => list))
            {
                if (packEx.SelectedByUser && !selected.Contains(packEx))
                {
                    selected.Add(packEx);
                }
            }

            if (_afterTransfer && ContentPacksByCategory.Count == 0)
            {
                SetNotRequiresUiAndFire(ContentPacksSelected);
            }
        }

        public override IList<ContentPackEx> SelectContentPack(ContentPackEx contentPackEx)
        {
            var selected = ContentPackHelper.SelectedContentPacks;

            if (contentPackEx.ContentPack.HasApplications &&
                selected.Any(p => p != contentPackEx && p.ContentPack.HasApplications))
            {
                throw new MoreThanOneApplicationException();
            }

            contentPackEx.SelectedByUser = true;
            if (!selected.Contains(contentPackEx))
            {
                selected.Add(contentPackEx);
            }

            RaisePackSelectUnselect();
            return selected.ToList();
        }

        public override void DeselectContentPack(ContentPackEx contentPackEx)
        {
            contentPackEx.SelectedByUser = false;
            ContentPackHelper.SelectedContentPacks.Remove(contentPackEx);
            RaisePackSelectUnselect();
        }

        /// <summary>
        /// The user confirmed the selection.
        /// </summary>
        public void GoNextState()
        {
            Fire(ContentPacksSelected);
        }

        private void RaisePackSelectUnselect()
        {
            if (OnPackSelectUnselect != null)
            {
                OnPackSelectUnselect();
            }
        }
    }
}
