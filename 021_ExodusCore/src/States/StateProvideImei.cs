using System.Linq;
using Exodus.Types;

namespace Exodus.Core.States
{
    /// <summary>
    /// Asks the operator for the IMEI of the phones of the transfer when IMEI extraction is enabled. The numbers
    /// are kept in the transfer setup for the transaction record; a state that has nothing to ask moves on by
    /// itself.
    /// </summary>
    public class StateProvideImei : StateWithUi
    {
        public static readonly Trigger ImeiProvided = new Trigger("StateProvideImei.ImeiProvided");

        private const int ImeiLength = 15;

        private readonly bool _afterTransfer;

        public StateProvideImei(StateConstructionData stateConstructionData)
            : this(stateConstructionData, false)
        {
        }

        /// <param name="afterTransfer">true for the state that follows a finished transfer: it cannot go back into it.</param>
        public StateProvideImei(StateConstructionData stateConstructionData, bool afterTransfer)
            : base(stateConstructionData)
        {
            _afterTransfer = afterTransfer;
        }

        public bool IsGoBackAllowBackAllowed
        {
            get { return !_afterTransfer; }
        }

        /// <summary>
        /// Whether the source's IMEI is asked for (decided on entry).
        /// </summary>
        public bool AskForSourceImei { get; private set; }

        /// <summary>
        /// Whether the target's IMEI is asked for (decided on entry).
        /// </summary>
        public bool AskForTargetImei { get; private set; }

        public string ProvidedSourceImei
        {
            get { return Context.TransferSetup.GetSide(Side.Source).Imei; }
            set { Context.TransferSetup.GetSide(Side.Source).Imei = value; }
        }

        public string ProvidedTargetImei
        {
            get { return Context.TransferSetup.GetSide(Side.Target).Imei; }
            set { Context.TransferSetup.GetSide(Side.Target).Imei = value; }
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            AskForSourceImei = MustAsk(Side.Source);
            AskForTargetImei = MustAsk(Side.Target);
            if (!AskForSourceImei && !AskForTargetImei)
            {
                SetNotRequiresUiAndFire(ImeiProvided);
            }
        }

        /// <summary>
        /// The operator confirmed the numbers.
        /// </summary>
        public void SetUserSelection()
        {
            Fire(ImeiProvided);
        }

        /// <summary>
        /// An IMEI is 15 digits, the last a Luhn check digit over the first 14.
        /// </summary>
        public static bool IsValidImei(string imei)
        {
            if (string.IsNullOrEmpty(imei) || imei.Length != ImeiLength || !imei.All(char.IsDigit))
            {
                return false;
            }

            int sum = 0;
            for (int i = 0; i < ImeiLength; i++)
            {
                int digit = imei[i] - '0';
                if (i % 2 == 1)
                {
                    digit *= 2;
                    if (digit > 9)
                    {
                        digit -= 9;
                    }
                }
                sum += digit;
            }

            return sum % 10 == 0;
        }

        /// <summary>
        /// A side is asked for when extraction of IMEIs is on, the side takes part in the transfer and no number
        /// was given for it yet in this transaction.
        /// </summary>
        private bool MustAsk(Side side)
        {
            var transferSetup = Context.TransferSetup;
            if (!Context.Settings.AllowFeature_ExtractIMEI || transferSetup.SkipImeiExtraction)
            {
                return false;
            }

            var sideSetup = transferSetup.GetSide(side);
            return sideSetup != null && sideSetup.Model != null && string.IsNullOrEmpty(sideSetup.Imei);
        }
    }
}
