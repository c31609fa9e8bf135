using System;
using Exodus.Core.States;

namespace Exodus.Core {
    public interface IState {
        IContext Context { get; }

        bool RequiresUI { get; }
        bool CanLeave { get; }

        void OnStateEntry();
        void AfterUIConnected();
        void OnStateExit();

        /// <summary>
        /// Go back to first state
        /// </summary>
        /// <returns>true if succeded; false otherwise.</returns>
        bool GoHome();

        /// <summary>
        /// Go back to previous state.
        /// </summary>
        /// <returns>true if succeded; false otherwise.</returns>
        bool GoToPreviousState();

        event Action<IState> StateEntry;
        event Action<IState> StateExit;
    }
}
