namespace Exodus.Core.States.Ufed
{
    using Exodus.Core.PortIndication;
    using Exodus.Core.Properties;
    using System;
    using Exodus.Types;
    using Exodus.Core.Configuration;
    using System.Linq;

    public class StateUfedHome : StateWithoutUi
    {
        #region Triggers

        /// <summary>
        /// The trigger that is fired to move forward to the UFED Home.
        /// </summary>
        public static readonly Trigger UfedHome = new Trigger("StateUfedHome.UfedHome");

        #endregion Triggers

        /// <summary>
        /// Initializes a new instance of the <see cref="StateUfedHome"/> class.
        /// </summary>
        /// <param name="stateConstructionData">The state construction data.</param>
        public StateUfedHome(SuperStateConstructionData stateConstructionData)
            : base(stateConstructionData) { }

        #region Overriding methods

        public override void OnStateEntry()
        {
            base.OnStateEntry();
			//Ensure that all LEDs are off.
			PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.Off,
				false,
                ((IndicatedPort[]) Enum.GetValues(typeof(IndicatedPort))).OfType<IndicatedPort>().ToArray());

            Fire(UfedHome);
        }

        #endregion Overriding methods
    }

}
