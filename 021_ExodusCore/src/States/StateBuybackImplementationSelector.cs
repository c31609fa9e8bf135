using System;
using Exodus.Buyback;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.States.Operations;
using Exodus.Types;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel;

namespace Exodus.Core.States
{
    public class StateBuybackImplementationSelectorStates : StateCollection
    {
        public StateDiagnostics2 DiagnosticsBuyback;
        public StateDoBuyback WebBuyback;
        public StateJoin Done;
    }

    public class StateBuybackImplementationSelectorData : SuperStateConstructionData
    {
        public readonly IWebBindingBuilder WebBindingBuilder;
        public readonly ICredentialsStrategy CredentialsStrategy;
        public readonly string Culture;
        public readonly string TouchVersion;
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;
        public readonly StateSelectTransferType SelectTransferType;

        public StateBuybackImplementationSelectorData(SuperStateConstructionData baseData, IWebBindingBuilder webBindingBuilder,
            ICredentialsStrategy credentialsStrategy, string culture, string touchVersion, IDiagnosticsPhoneManager diagnosticsPhoneManager,
            StateSelectTransferType selectTransferType)
            : base(baseData)
        {
            WebBindingBuilder = webBindingBuilder;
            CredentialsStrategy = credentialsStrategy;
            Culture = culture;
            TouchVersion = touchVersion;
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
            SelectTransferType = selectTransferType;
        }
    }

    /// <summary>
    /// The buyback (the shop buys the customer's phone): run as a session of the diagnostics server where the
    /// unit has diagnostics, otherwise through the buyback web service. Ends with Done.
    /// </summary>
    public class StateBuybackImplementationSelector : SuperStateStalessImplementation<StateBuybackImplementationSelectorStates, StateBuybackImplementationSelectorData>
    {
        public static readonly Trigger Done = new Trigger("StateBuybackImplementationSelector.Done");

        private const string BuybackModule = "Buyback";

        public StateBuybackImplementationSelector(StateBuybackImplementationSelectorData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public override void OnStateEntry()
        {
            Context.TransferSetup.TransferType = TransferType.Buyback;
            base.OnStateEntry();
        }

        protected override StateBuybackImplementationSelectorStates InitializeStates(StateBuybackImplementationSelectorData data)
        {
            var diagnosticsData = new StateDiagnostics2CreationData(data, data.Culture, data.TouchVersion, () => BuybackModule, Side.PC,
                data.DiagnosticsPhoneManager);

            return new StateBuybackImplementationSelectorStates
            {
                DiagnosticsBuyback = new StateDiagnostics2(diagnosticsData),
                WebBuyback = new StateDoBuyback(data,
                    () => new BuybackClient(data.Context.Settings.BuybackServerUri, data.WebBindingBuilder, data.CredentialsStrategy)),
                Done = new StateJoin(data, Done)
            };
        }

        protected override void ConfigureStates(StateBuybackImplementationSelectorStates states)
        {
            SM.Configure(states.DiagnosticsBuyback)
                .Permit(StateDiagnostics2.DiagnosticsCompleted, states.Done);

            SM.Configure(states.WebBuyback)
                .Permit(StateDoBuyback.PhoneSold, states.Done)
                .Permit(StateDoBuyback.BuybackCancelled, states.Done);
        }

        protected override Func<IState> GetInitialState(StateBuybackImplementationSelectorStates states)
        {
            return () => Context.Settings.AllowFeature_Diagnostics ? (IState)states.DiagnosticsBuyback : states.WebBuyback;
        }
    }
}
