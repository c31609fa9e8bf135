namespace Exodus.Core.States
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Exodus.Types;

    /// <summary>
    /// Sub-state of device selection in which the operator (carrier) whose models are offered is chosen. The
    /// operators come from the configured comma list; with one operator it is taken without asking.
    /// </summary>
    public class StateSelectOperator : SelectDeviceSubstateBase
    {
        public static readonly Trigger OperatorSelected = new Trigger("StateSelectOperator.OperatorSelected");

        /// <summary>
        /// An operator as the data source names it and as it is shown.
        /// </summary>
        public class OperatorDescriptor
        {
            public string DatasourceName { get; set; }

            public string DisplayName { get; set; }

            public override string ToString()
            {
                return DisplayName;
            }
        }

        private readonly string _operators;

        public StateSelectOperator(SelectDeviceSubstateBaseCreationData creationData, string operators)
            : base(creationData)
        {
            _operators = operators;
        }

        /// <summary>
        /// Raised with the operators to choose from.
        /// </summary>
        public event Action<IList<OperatorDescriptor>> AllowedOperatorsReady;

        /// <summary>
        /// Raised while the operators are prepared.
        /// </summary>
        public event Action<ProgressInfo> Progress;

        /// <summary>
        /// Whether there is more than one operator to choose from.
        /// </summary>
        public static bool IsSelectionNeeded(string operators)
        {
            return GetOperatorNames(operators).Count > 1;
        }

        public void StartPrepareAllowedOperators()
        {
            var operators = GetOperatorNames(_operators)
                .Select(name => new OperatorDescriptor { DatasourceName = name, DisplayName = Context.Settings.GetOperatorDisplayName(name) })
                .ToList();

            if (AllowedOperatorsReady != null)
            {
                AllowedOperatorsReady(operators);
            }
        }

        public void ChooseOperator(OperatorDescriptor operatorDescriptor)
        {
            if (operatorDescriptor == null)
            {
                throw new ArgumentNullException("operatorDescriptor");
            }

            Context.TransferSetup.GetSide(Side).OperatorFilter = operatorDescriptor.DatasourceName;
            Fire(OperatorSelected);
        }

        /// <summary>
        /// The models of all operators are offered.
        /// </summary>
        public void IgnoreOperator()
        {
            Context.TransferSetup.GetSide(Side).OperatorFilter = null;
            Fire(OperatorSelected);
        }

        protected override void OnSubstateEntry()
        {
            base.OnSubstateEntry();

            var names = GetOperatorNames(_operators);
            if (names.Count <= 1)
            {
                Context.TransferSetup.GetSide(Side).OperatorFilter = names.FirstOrDefault();
                SetNotRequiresUiAndFire(OperatorSelected);
            }
        }

        private static IList<string> GetOperatorNames(string operators)
        {
            return (operators ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(name => name.Trim())
                .Where(name => name.Length > 0)
                .ToList();
        }
    }
}
