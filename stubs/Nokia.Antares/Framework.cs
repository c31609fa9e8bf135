// Stand-in for the phone maker's Antares test framework: the base classes of its commands, queries and
// activities, dependency injection, contracts, the event pipe and the host's action container.
// Only what the Nokia.Antares.Wp8 plug-in calls, plus the container that a host uses to run its actions.
using System;
using System.Collections.Generic;
using System.Threading;
using Nokia.Antares.Contract;

namespace Nokia.Antares
{
    /// <summary>Marks a field that the host fills from the module's dependencies.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DependencyAttribute : Attribute
    {
    }

    /// <summary>Marks an action as belonging to a support module; the module accepts it in <see cref="SupportModule.VerifyContract"/>.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ContractAttribute : Attribute
    {
    }

    /// <summary>An event published to the host.</summary>
    public interface IEvent
    {
    }

    /// <summary>An event raised while an action runs.</summary>
    public abstract class ActionEvent : IEvent
    {
        protected ActionEvent(CancellationToken token)
        {
            this.CancellationToken = token;
        }

        public CancellationToken CancellationToken { get; private set; }
    }

    /// <summary>Carries events from the actions to the host.</summary>
    public class EventPipe
    {
        public event Action<IEvent> Published;

        public void Publish(IEvent e)
        {
            var handler = this.Published;
            if (handler != null)
            {
                handler(e);
            }
        }
    }

    /// <summary>A plug-in's module: the objects that its actions get injected.</summary>
    public abstract class SupportModule
    {
        private readonly Dictionary<Type, object> dependencies = new Dictionary<Type, object>();

        public void AddDependency(Type type, object instance)
        {
            this.dependencies[type] = instance;
        }

        public T GetDependency<T>()
        {
            return (T)this.GetDependency(typeof(T));
        }

        public object GetDependency(Type type)
        {
            object instance;
            return this.dependencies.TryGetValue(type, out instance) ? instance : null;
        }

        public virtual bool VerifyContract(ContractAttribute contractAttribute)
        {
            return false;
        }
    }

    /// <summary>Runs any action.</summary>
    public interface IActionContext
    {
        void Execute(IAction action, CancellationToken token);
    }

    /// <summary>Runs commands.</summary>
    public interface ICommandContext
    {
        void Execute(ICommand command, CancellationToken token);
    }

    /// <summary>Runs queries.</summary>
    public interface IQueryContext
    {
        void Execute(IQuery query, CancellationToken token);
    }

    public interface ICommand : IAction
    {
    }

    public interface IQuery : IAction
    {
    }

    /// <summary>Common base of commands, queries and activities.</summary>
    public abstract class ActionBase : IAction
    {
        public CancellationToken CancellationToken { get; private set; }

        internal void Run(CancellationToken token)
        {
            this.CancellationToken = token;
            token.ThrowIfCancellationRequested();
            this.RunCore();
        }

        internal abstract void RunCore();
    }
}

namespace Nokia.Antares.Contract
{
    /// <summary>An action that a context runs.</summary>
    public interface IAction
    {
    }
}

namespace Nokia.Antares.Command
{
    public abstract class Command : ActionBase, ICommand
    {
        protected abstract void ExecuteCore();

        internal override void RunCore()
        {
            this.ExecuteCore();
        }
    }

    public abstract class Command<T> : ActionBase, ICommand
    {
        public T Result { get; private set; }

        protected abstract T ExecuteCore();

        internal override void RunCore()
        {
            this.Result = this.ExecuteCore();
        }
    }
}

namespace Nokia.Antares.Query
{
    public abstract class Query : ActionBase, IQuery
    {
        protected abstract void ExecuteCore();

        internal override void RunCore()
        {
            this.ExecuteCore();
        }
    }

    public abstract class Query<T> : ActionBase, IQuery
    {
        public T Result { get; private set; }

        protected abstract T ExecuteCore();

        internal override void RunCore()
        {
            this.Result = this.ExecuteCore();
        }
    }
}

namespace Nokia.Antares.Activity
{
    public abstract class Activity : ActionBase
    {
        protected abstract void ExecuteCore();

        internal override void RunCore()
        {
            this.ExecuteCore();
        }
    }

    public abstract class Activity<T> : ActionBase
    {
        public T Result { get; private set; }

        protected abstract T ExecuteCore();

        internal override void RunCore()
        {
            this.Result = this.ExecuteCore();
        }
    }
}
