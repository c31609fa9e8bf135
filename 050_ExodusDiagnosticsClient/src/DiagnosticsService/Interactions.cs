/*
 * Data contracts of the user interactions the server attaches to an action: a prologue shown
 * before it runs and an epilogue shown after. The kiosk shows each as a dialog and sends the
 * operator's answer back as the matching *InteractionResult.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Exodus.DiagnosticsClient.Dialogs;

namespace Exodus.DiagnosticsClient.DiagnosticsService
{
    [DataContract(Namespace = Contract.Namespace)]
    [KnownType(typeof(BooleanFeedbackInteraction))]
    [KnownType(typeof(BooleanWebViewInteraction))]
    [KnownType(typeof(PrintableBooleanWebViewInteraction))]
    [KnownType(typeof(WebViewInteraction))]
    [KnownType(typeof(PrintableWebViewInteraction))]
    [KnownType(typeof(DisplayMessageInteraction))]
    [KnownType(typeof(ReportMessageInteraction))]
    [KnownType(typeof(OptionsListInteraction))]
    [KnownType(typeof(RichUIOptionsListInteraction))]
    [KnownType(typeof(MultiSelectOptionsListInteraction))]
    [KnownType(typeof(MultiSelectOptionsListWithFreeTextInteraction))]
    public class InteractionBase
    {
        [DataMember]
        public string DialogCaption { get; set; }

        /// <summary>Zero or less: no timeout.</summary>
        [DataMember]
        public long TimeoutMilliseconds { get; set; }

        [DataMember]
        public bool CancelEnable { get; set; }

        [DataMember]
        public string CancelButtonCaption { get; set; }

        /// <summary>Whether a cancel must be confirmed before the session is aborted.</summary>
        [DataMember]
        public bool ConfirmCancel { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    [KnownType(typeof(BooleanFeedbackInteractionResult))]
    [KnownType(typeof(OptionsListInteractionResult))]
    [KnownType(typeof(RichUIOptionsListInteractionResult))]
    [KnownType(typeof(MultiSelectOptionsListInteractionResult))]
    [KnownType(typeof(MultiSelectOptionsListWithFreeTextInteractionResult))]
    public class InteractionResultBase
    {
    }

    /// <summary>How a shown interaction ended (kept on the kiosk; not sent).</summary>
    public enum InteractionStatus
    {
        Done = 0,
        /// <summary>The operator answered: the interaction is done.</summary>
        Selected = Done,
        Cancelled = 1,
        TimedOut = 2
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class DisplayMessageInteraction : InteractionBase
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string ButtonCaption { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class ReportMessageInteraction : InteractionBase
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string ReportUrl { get; set; }

        [DataMember]
        public string PrintButtonCaption { get; set; }

        [DataMember]
        public string SpanishReportBaseUrl { get; set; }

        [DataMember]
        public string SpanishPrintButtonCaption { get; set; }

        [DataMember]
        public string OnPrintButtonClickedMessage { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class BooleanFeedbackInteraction : InteractionBase
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string YesOptionCaption { get; set; }

        [DataMember]
        public string NoOptionCaption { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class BooleanFeedbackInteractionResult : InteractionResultBase
    {
        [DataMember]
        public bool Value { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class WebViewInteraction : InteractionBase
    {
        [DataMember]
        public string ContentUrl { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class PrintableWebViewInteraction : WebViewInteraction
    {
        [DataMember]
        public bool PrintVisible { get; set; }

        [DataMember]
        public string PrintButtonCaption { get; set; }

        [DataMember]
        public string PrintURL { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class BooleanWebViewInteraction : InteractionBase
    {
        [DataMember]
        public string ContentUrl { get; set; }

        [DataMember]
        public string YesOptionCaption { get; set; }

        [DataMember]
        public string NoOptionCaption { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class PrintableBooleanWebViewInteraction : BooleanWebViewInteraction
    {
        [DataMember]
        public bool PrintVisible { get; set; }

        [DataMember]
        public string PrintButtonCaption { get; set; }

        [DataMember]
        public string PrintURL { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class OptionsListInteraction : InteractionBase
    {
        /// <summary>Option captions by option key.</summary>
        [DataMember]
        public Dictionary<long, string> ItemsData { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class OptionsListInteractionResult : InteractionResultBase
    {
        [DataMember]
        public long SelectedValue { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class OptionItem
    {
        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public string ContextImageUrl { get; set; }

        [DataMember]
        public string StatusImageUrl { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class RichUIOptionsListInteraction : InteractionBase
    {
        [DataMember]
        public Dictionary<long, OptionItem> ItemsData { get; set; }

        [DataMember]
        public OptionCaptionType OptionCaptionType { get; set; }

        [DataMember]
        public bool ShowActionButton { get; set; }

        [DataMember]
        public string ActionButtonCaption { get; set; }

        [DataMember]
        public bool ShowActionButton2 { get; set; }

        [DataMember]
        public string ActionButton2Caption { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class RichUIOptionsListInteractionResult : InteractionResultBase
    {
        [DataMember]
        public long SelectedValue { get; set; }

        [DataMember]
        public bool ActionButtonPressed { get; set; }

        [DataMember]
        public bool ActionButton2Pressed { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class MultiSelectOptionsListInteraction : InteractionBase
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string ButtonCaption { get; set; }

        [DataMember]
        public Dictionary<long, string> ItemsData { get; set; }

        /// <summary>Keys selected when the dialog opens.</summary>
        [DataMember]
        public long[] SelectedItems { get; set; }

        [DataMember]
        public bool EnableMultiSelection { get; set; }

        [DataMember]
        public bool SelectionRequired { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class MultiSelectOptionsListWithFreeTextInteraction : MultiSelectOptionsListInteraction
    {
        [DataMember]
        public bool EnableFreeText { get; set; }

        [DataMember]
        public string FreeTextItemRegularExpression { get; set; }

        [DataMember]
        public string FreeTextValidationErrorMessage { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class MultiSelectOptionsListInteractionResult : InteractionResultBase
    {
        [DataMember]
        public long[] SelectedItems { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class MultiSelectOptionsListWithFreeTextInteractionResult : MultiSelectOptionsListInteractionResult
    {
        [DataMember]
        public string[] SelectedFreeTextItems { get; set; }
    }
}
