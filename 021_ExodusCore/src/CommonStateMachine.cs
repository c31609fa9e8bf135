using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Exodus.Core.Properties;
using Exodus.Core.States;
using Exodus.Core.States.InitializationStates;
using Exodus.Core.TaskUtils;
using log4net;
using Stateless;

namespace Exodus.Core
{
    /// <summary>
    /// Base of the application state machines: holds the Stateless machine over the states, wires each state's
    /// entry and exit to the state and to the machine's events, and gives the states their trigger, home and back
    /// actions. Home goes to the home state, Back to the last state that showed a page.
    /// </summary>
    public abstract class CommonStateMachine<T> : IStateMachine where T : StateCollection
    {
        private static readonly ILog _smLog = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Settings _settings;
        private readonly IAsyncService _asyncService;
        private readonly Stack<IState> _history = new Stack<IState>();
        private IState _currentState;
        private bool _backPressed;
        private TriggerTypes _lastFireType = TriggerTypes.None;
        private IContext _context;

        protected StateMachine<IState, Trigger> SM { get; private set; }

        protected T States { get; private set; }

        public event Action<IState> OnBeforeStateEntry;
        public event Action<IState> OnAfterStateEntry;
        public event Action<IState> OnBeforeStateExit;
        public event Action<IState> OnAfterStateExit;

        protected CommonStateMachine(StateMachineCreationData creationData)
        {
            _settings = creationData.CoreSettings;
            _asyncService = creationData.AsyncService;
        }

        protected abstract IState GetStartState();
        protected abstract IState GetHomeState();
        protected abstract IState GetExitState();
        protected abstract T InitializeStates();
        protected abstract void ConfigureStates();

        public IState CurrentState
        {
            get { return _currentState; }
        }

        /// <summary>
        /// Creation data shared by all states of this machine (one context).
        /// </summary>
        protected SuperStateConstructionData CostructStateCreationData()
        {
            if (_context == null)
            {
                _context = new Context(_settings, () => _backPressed, () => _lastFireType);
            }

            var stateData = new StateBase.StateConstructionData(_context, FireTrigger, GoHome, GoBack, _asyncService);
            return new SuperStateConstructionData(stateData, OnStateEntry, OnStateExit, () => SM);
        }

        public void Init()
        {
            SM = new StateMachine<IState, Trigger>(() => _currentState, s => _currentState = s, FiringMode.Queued);
            SM.OnUnhandledTrigger((state, trigger) =>
                _smLog.WarnFormat("Trigger {0} is not permitted in state {1}", trigger, state == null ? "null" : state.GetType().Name));

            States = InitializeStates();
            _currentState = GetStartState();

            var home = GetHomeState();
            var exit = GetExitState();
            foreach (var state in States.Where(s => s != null))
            {
                var closureState = state;
                var configuration = SM.Configure(closureState)
                    .OnEntry(() => OnStateEntry(closureState))
                    .OnExit(() => OnStateExit(closureState));

                if (closureState != home && closureState != exit && closureState != _currentState && !IsInitializationState(closureState))
                {
                    configuration.Permit(StateMachineTriggers.Home, home);
                }
            }

            SM.Configure(home).Permit(StateMachineTriggers.Exit, exit);

            ConfigureStates();

            foreach (var stateInfo in SM.GetInfo().States)
            {
                var state = stateInfo.UnderlyingState as IState;
                if (state != null && state != home && state != exit)
                {
                    SM.Configure(state).PermitDynamicIf(StateMachineTriggers.Back, PopPreviousState, () => _history.Any(s => s != _currentState));
                }
            }
        }

        public void Run()
        {
            FireTrigger(StateMachineTriggers.Initialize);
        }

        public bool SafeExit()
        {
            return _currentState == null || _currentState.CanLeave;
        }

        public bool IsInStateOfFirstPage()
        {
            return _currentState == GetHomeState() || _currentState == GetStartState() || IsInitializationState(_currentState)
                || States.OfType<SuperStateInitialization>().Any(s => SM.IsInState(s));
        }

        private static bool IsInitializationState(IState state)
        {
            return state is StateInitialize || state is SuperStateInitialization;
        }

        private bool FireTrigger(Trigger trigger)
        {
            if (trigger == StateMachineTriggers.Back)
            {
                return GoBack();
            }

            if (trigger == StateMachineTriggers.Home)
            {
                return GoHome();
            }

            if (!SM.CanFire(trigger))
            {
                _smLog.WarnFormat("Trigger {0} is not permitted in state {1}", trigger, _currentState == null ? "null" : _currentState.GetType().Name);
                return false;
            }

            _lastFireType = trigger == StateMachineTriggers.Initialize ? TriggerTypes.Initialize : TriggerTypes.Next;
            _backPressed = false;
            SM.Fire(trigger);
            return true;
        }

        private bool GoHome()
        {
            if (_currentState != null && !_currentState.CanLeave || !SM.CanFire(StateMachineTriggers.Home))
            {
                return false;
            }

            _history.Clear();
            _lastFireType = TriggerTypes.Home;
            _backPressed = false;
            SM.Fire(StateMachineTriggers.Home);
            return true;
        }

        private bool GoBack()
        {
            if (!SM.CanFire(StateMachineTriggers.Back))
            {
                return false;
            }

            _lastFireType = TriggerTypes.Back;
            _backPressed = true;
            SM.Fire(StateMachineTriggers.Back);
            return true;
        }

        private IState PopPreviousState()
        {
            while (_history.Peek() == _currentState)
            {
                _history.Pop();
            }
            return _history.Pop();
        }

        private void OnStateEntry(IState state)
        {
            _smLog.DebugFormat("Entering state {0}", state.GetType().Name);
            if (state == GetHomeState())
            {
                // Back never leads past the home page.
                _history.Clear();
            }
            OnBeforeStateEntry?.Invoke(state);
            state.OnStateEntry();
            OnAfterStateEntry?.Invoke(state);
        }

        private void OnStateExit(IState state)
        {
            OnBeforeStateExit?.Invoke(state);
            // The states that showed a page are the ones Back returns to.
            if (state.RequiresUI && _lastFireType != TriggerTypes.Back && _lastFireType != TriggerTypes.Home)
            {
                _history.Push(state);
            }
            state.OnStateExit();
            OnAfterStateExit?.Invoke(state);
        }
    }
}
