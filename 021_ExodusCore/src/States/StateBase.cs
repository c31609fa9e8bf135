/*
 * Provides the common base for states of a state machine. A construction-data object bundles the
 * context, the navigation callbacks and the async service, and the constructor copies them into
 * private fields. Entry and exit toggle StateEntered and raise the matching events. Fire forwards
 * a trigger only while leaving is allowed, and back, home and task starting go straight to the
 * supplied callbacks, so the owner of the machine decides what each transition does.
 */
using System;
using System.Diagnostics;
using log4net;
using Exodus.Core.TaskUtils;

namespace Exodus.Core.States
{
    public abstract class StateBase : IState
    {
        /// <summary>
        /// A read-only bundle of the dependencies each state needs; derived construction-data types
        /// extend it through the copy constructor.
        /// </summary>
        public class StateConstructionData
        {
            public readonly IContext Context;
            public readonly Func<Trigger, bool> TriggerAction; 
            public readonly Func<bool> Home;
            public readonly Func<bool> Back;
            public readonly IAsyncService AsyncService;
            
            public StateConstructionData(IContext context, Func<Trigger, bool> triggerAction, Func<bool> homeAction, Func<bool> backAction, IAsyncService asyncService)
            {
                Context = context;
                TriggerAction = triggerAction;
                Home = homeAction;
                Back = backAction;
                AsyncService = asyncService;
            }

            /// <summary>
            /// Copy constructor: takes the same references from an existing instance, so subclasses
            /// can add fields without restating all five arguments.
            /// </summary>
            public StateConstructionData(StateConstructionData creationData)
                                         : this(creationData.Context,
                                                creationData.TriggerAction,
                                                creationData.Home,
                                                creationData.Back,
                                                creationData.AsyncService)
            {
            }
        }

        public abstract bool RequiresUI { get; }

        public event Action<IState> StateEntry;
        public event Action<IState> StateExit;

        public IContext Context { get; private set; }
        public bool CanLeave { get; protected set; }

        protected readonly ILog mLog;
        readonly Func<Trigger, bool> _triggerAction;
        readonly Func<bool> _homeAction;
        readonly Func<bool> _backAction;
        readonly IAsyncService _asyncService;

        protected StateBase(StateConstructionData stateCreationData)
        {
            Context = stateCreationData.Context;
            _triggerAction = stateCreationData.TriggerAction;
            _homeAction = stateCreationData.Home;
            _backAction = stateCreationData.Back;
            _asyncService = stateCreationData.AsyncService;
            // States may leave by default; derived states set CanLeave to false to make Fire
            // return false until they allow it again.
            CanLeave = true;
            // The logger is named after the concrete runtime type, so each derived state logs
            // under its own name.
            mLog = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// true if the state was entered and didn't exit yet
        /// </summary>
        protected bool StateEntered { get; private set; }

        public virtual void OnStateEntry()
        {
            // Set before the handlers run, so a StateEntry handler can already call Fire without
            // failing the entered-state assertion.
            StateEntered = true;
            if (StateEntry != null)
            {
                StateEntry(this);
            }
        }

        public virtual void OnStateExit()
        {
            StateEntered = false;
            if (StateExit != null)
            {
                StateExit(this);
            }
        }

        public virtual void AfterUIConnected()
        {
        }

        /// <return>
        /// True - trigger was fired
        /// False - when CanLeave == false
        /// </return>
        protected bool Fire(Trigger trigger)
        {
            Trace.WriteLine("Fire trigger:" + GetType().Name + "=>" + trigger);
            Trace.Assert(StateEntered, "Cannot fire trigger from inactive state");
            if (!CanLeave)
            {
                // While leaving is blocked, the trigger is dropped without calling the trigger
                // action.
                return false;
            }
            return _triggerAction(trigger);
        }

        public virtual bool GoToPreviousState()
        {
            return _backAction();
        }

        public virtual bool GoHome()
        {
            return _homeAction();
        }

        protected void Start(Task task)
        {
            _asyncService.Start(task);
        }
    }
}
