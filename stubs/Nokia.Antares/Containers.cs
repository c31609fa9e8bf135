// Stand-in for the phone maker's Antares host container: runs an action of the framework itself or of a support
// module (after checking its contract), filling its [Dependency] fields from the module (and with itself as the
// action contexts).
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Nokia.Antares.Contract;

namespace Nokia.Antares.Containers
{
    public class ActionContainer : IActionContext, ICommandContext, IQueryContext
    {
        private readonly SupportModule module;

        public ActionContainer(SupportModule module)
        {
            this.module = module;
        }

        public void Execute(IAction action, CancellationToken token)
        {
            var type = action.GetType();
            // The framework's own actions (sleep, file stream) run for every module; a plug-in's need its contract.
            if (type.Assembly != typeof(ActionContainer).Assembly && !type.GetCustomAttributes(typeof(ContractAttribute), true).Cast<ContractAttribute>().Any(this.module.VerifyContract))
            {
                throw new InvalidOperationException(type.Name + " is not an action of this module.");
            }

            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(DependencyAttribute), false))
                    {
                        field.SetValue(action, field.FieldType.IsInstanceOfType(this) ? this : this.module.GetDependency(field.FieldType));
                    }
                }
            }

            ((ActionBase)action).Run(token);
        }

        public void Execute(ICommand command, CancellationToken token)
        {
            this.Execute((IAction)command, token);
        }

        public void Execute(IQuery query, CancellationToken token)
        {
            this.Execute((IAction)query, token);
        }
    }
}
