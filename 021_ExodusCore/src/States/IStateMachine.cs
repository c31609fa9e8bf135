using System;

namespace Exodus.Core.States {
    /// <summary>
    /// Helper enum for Yes/No Decisions.
    /// </summary>
    public enum YesNoDecision {
        Yes, // = 0
        No // = 1
    }

    /// <summary>
    /// Helper enum for Restore decisions.
    /// </summary>
    public enum RestoreDecision {
        Skip = 0,
        RestoreToPhone = 1,
        RestoreToUsbDrive = 2
    }
}

namespace Exodus.Core {
    public interface IStateMachine {
        event Action<IState> OnBeforeStateEntry;
        event Action<IState> OnAfterStateEntry;
        event Action<IState> OnBeforeStateExit;
        event Action<IState> OnAfterStateExit;

        IState CurrentState { get; }

        /// <summary>
        /// Check if it's safe to exec to next state
        /// </summary>
        /// <returns></returns>
        bool SafeExit();

        bool IsInStateOfFirstPage();
        void Init(); // initialize machine with config that doesn't require ui connected
        void Run(); // start machine that possibly will require ui connected
    }
}
