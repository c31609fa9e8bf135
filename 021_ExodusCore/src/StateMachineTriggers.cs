/*
 * Shared Trigger instances that name the state machine's transitions.
 */
using System.Windows.Forms;
using Stateless;
using System.Diagnostics.Contracts;
using Exodus.Connector;
using System.ServiceModel;

namespace Exodus.Core
{
    public static class StateMachineTriggers
    {
        /// <summary>
        /// Each label is the field name prefixed by the class name.
        /// </summary>
        public static readonly Trigger Initialize = new Trigger( "StateMachineTriggers.Initialize");
        public static readonly Trigger Back = new Trigger( "StateMachineTriggers.Back");
        public static readonly Trigger Home = new Trigger( "StateMachineTriggers.Home");
        public static readonly Trigger Exit = new Trigger( "StateMachineTriggers.Exit");

    }
}
