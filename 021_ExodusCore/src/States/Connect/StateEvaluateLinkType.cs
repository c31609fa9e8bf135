/*
 * Decides which source link the next connect step should use, then either moves on at once or
 * waits for the user. On entry it derives the required link type from content not yet attempted,
 * which may also narrow ContentToTransfer and Source.Memory, and maps that type to a trigger. A
 * null trigger leaves the state showing UI, with Cable or BlueTooth stored for Continue; any other
 * trigger fires immediately. GetContinueLink later reads the stored choice.
 */
using System;
using System.Linq;
using Zalvetor.Exodus.Utilities;
using Exodus.Types;

namespace Exodus.Core.States.Connect
{
    public class StateEvaluateLinkType : StateWithUi
    {
        public static readonly Trigger Cable = new Trigger("StateEvaluateLinkType.Cable");
        public static readonly Trigger BlueTooth = new Trigger("StateEvaluateLinkType.BlueTooth");
        public static readonly Trigger None = new Trigger("StateEvaluateLinkType.None");

        /// <summary>
        /// Trigger that Continue fires: Cable or BlueTooth while the state waits for the user, and
        /// null when entry fired a trigger itself.
        /// </summary>
        private Trigger _continue;

        public StateEvaluateLinkType(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            LinkType required = GetRequiredLinkType();
            Trigger triggerToFire = EvaluateTrigger(required);

            mLog.DebugFormat("OnStateEntry: Required: {0}; Trigger: {1}", required, triggerToFire);

            if (triggerToFire == null)
            {
                _continue = (required == LinkType.BlueTooth) ? BlueTooth : Cable;
                mLog.DebugFormat("OnStateEntry: Next trigger: {0}", _continue);
            }
            else
            {
                _continue = null;
                SetNotRequiresUiAndFire(triggerToFire);
                mLog.DebugFormat("OnStateEntry: No UI is required");
            }
        }

        private LinkType GetRequiredLinkType()
        {
            var linkType = LinkType.None;

            // With nothing to transfer yet, the mapping's default source link is used and the
            // transfer setup is left untouched.
            if (Context.TransferSetup.TotalContentToTransfer.Count == 0)
            {
                linkType = Context.ContentMemoryLinkMappingController.GetDefaultLinkType(Side.Source);
            }
            else if (!Context.TransferSetup.CycleResultUserHasAborted)
            {
                // Reached only while the user has not aborted; if the user aborted, or no content
                // remains, the result stays None.
                EMemoryContentMask remainingContents = GetRemainingContentMask();

                if (remainingContents != EMemoryContentMask.None)
                {
                    // Both lookups below use First, which throws when no relation matches.
                    var remaningCdRelations = Context.ContentMemoryLinkMappingController.GetSupportedRelationsByLinkType(Side.Source);

                    // Try to get the link type from current.
                    var relation = remaningCdRelations.First(r => r.LinkType == Context.TransferSetup.Source.Link.LinkType);
                    // Keeps only the remaining content this link can carry; for example, remaining
                    // A|B with relation content B|C gives B.
                    EMemoryContentMask draft = relation.ContentMask & remainingContents;

                    if (draft != EMemoryContentMask.None)
                    {
                        // current link type supports contents.
                        linkType = UpdateSourceTransferSetupAndGetLinkType(relation, remainingContents);
                    }
                    else
                    {
                        // try to get the first supported memory type.
                        relation = remaningCdRelations.First(r => (r.ContentMask & remainingContents) != EMemoryContentMask.None);
                        // Falls back to the first relation, in list order, that covers any
                        // remaining content.
                        linkType = UpdateSourceTransferSetupAndGetLinkType(relation, remainingContents);
                    }
                }
            }

            return linkType;
        }

        private Trigger EvaluateTrigger(LinkType required)
        {
            Trigger trigger;

            // None fires None. With no content, the required link fires directly. A required link
            // that matches the current source link fires None. Any other case returns null, so the
            // user is asked; for example, required Cable with current BlueTooth and content
            // present gives null.
            if (required == LinkType.None)
                trigger = None;
            else if (Context.TransferSetup.TotalContentToTransfer.Count == 0)
                trigger = required == LinkType.BlueTooth ? BlueTooth : Cable;
            else if (required == Context.TransferSetup.Source.Link.LinkType)
                trigger = None;
            else
                trigger = null;

            return trigger;
        }

        private LinkType UpdateSourceTransferSetupAndGetLinkType(ContentMemoryLinkRelation relation, EMemoryContentMask remainingContents)
        {
            // Update the source and content accordingly
            Context.TransferSetup.ContentToTransfer = remainingContents & relation.ContentMask;
            // Memory is limited to memory present both in the relation and in the total attempted
            // mask.
            Context.TransferSetup.Source.Memory = relation.MemoryMask & Context.TransferSetup.TotalAttemptedMemoryMask;

            mLog.DebugFormat("UpdateSourceTransferSetupAndGetLinkType:\r\nMemory: {0}\r\nContent: {1}",
                Context.TransferSetup.Source.Memory, Context.TransferSetup.ContentToTransfer);

            return relation.LinkType;
        }

        private EMemoryContentMask GetRemainingContentMask()
        {
            // ORs the keys of entries not yet attempted; an empty or fully attempted dictionary
            // gives None.
            EMemoryContentMask mask = Context.TransferSetup.TotalContentToTransfer
                .Where(entry => !entry.Value.HasBeenAttemptedTransfer)
                .Select(entry => entry.Key)
                .Aggregate(EMemoryContentMask.None, (current, next) => current | next);

            mLog.DebugFormat("GetRemainingContentMask: {0}", mask);

            return mask;
        }

        public void Continue()
        {
            SetNotRequiresUiAndFire(_continue);
        }

        public void Skip()
        {
            Fire(StateConnectLinkType.Skip);
        }

        /// <summary>
        /// Returns the matching link per last fire, can only be called after firing Continue (after the transition took place).
        /// </summary>
        /// <returns>Matching LinkInfo object.</returns>
        public LinkInfo GetContinueLink()
        {
            Func<LinkInfo, bool> predicate;
            // BlueTooth picks the source model's first Bluetooth link; Cable or null picks the
            // first other link. First throws if the model has no such link.
            if (_continue == BlueTooth)
                predicate = l => l.LinkType == LinkType.BlueTooth;
            else
                predicate = l => l.LinkType != LinkType.BlueTooth;

            return Context.TransferSetup.Source.Model.Links.Where(predicate).First();
        }
    }
}
