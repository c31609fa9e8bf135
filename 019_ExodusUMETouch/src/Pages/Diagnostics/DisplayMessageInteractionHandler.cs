/*
 * Shows a diagnostics message in the message box alias with one main button and an optional cancel
 * button. The box closes on any virtual key press, and only a status is reported because nothing
 * is passed to setResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Zalvetor.Exodus.UI.Controls;

using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using System.Windows.Forms;

namespace Exodus.UMETouch.Pages.Diagnostics
{
    using CurrentMessageBox = GenesisUI.MessageBox;

    public class DisplayMessageInteractionHandler : InteractionHandler<DisplayMessageInteraction>
    {
        protected override LightboxDialog CreateDialog(DisplayMessageInteraction interaction)
        {
            var buttons = new Collection<ButtonInfo>();
            buttons.Add(new ButtonInfo(new UIString(interaction.ButtonCaption), VirtualKey.NullInput));

            // Cancel appears only when it is enabled and its caption is non-empty, so an empty
            // caption hides it even when CancelEnable is true.
            if (interaction.CancelEnable && !string.IsNullOrEmpty(interaction.CancelButtonCaption))
            {
                buttons.Add(new ButtonInfo(new UIString(interaction.CancelButtonCaption), VirtualKey.Escape));
            }

            var dialog = new CurrentMessageBox(
                Side.Source,
                new UIString(interaction.DialogCaption ?? string.Empty),
                new UIString(interaction.Message),
                buttons,
                new Dictionary<VirtualKey, DialogResult> { { VirtualKey.NullInput, DialogResult.OK }, { VirtualKey.Escape, DialogResult.Cancel } },
                null);

            // Any virtual key press closes the box through the handler below.
            dialog.VkPressed += OnVkPressedCloseCrappyMessageBox;

            return dialog;
        }

        private void OnVkPressedCloseCrappyMessageBox(CurrentMessageBox sender, VirtualKey vk)
        {
            // Unsubscribing before Close makes the handler act only once and drops the dialog's
            // reference to this handler.
            sender.VkPressed -= OnVkPressedCloseCrappyMessageBox;
            sender.Close();
        }

        protected override InteractionStatus Handle(DisplayMessageInteraction interaction, Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            // None reads as a timeout, Cancel as a cancel, and anything else as Selected.
            switch (dialog.DialogResult)
            {
                case DialogResult.None:
                    return InteractionStatus.TimedOut;
                case DialogResult.Cancel:
                    return InteractionStatus.Cancelled;
                default:
                    return InteractionStatus.Selected;
            }
        }
    }
}
