/*
 * Adds no behavior of its own: all work comes from PageConnection, and only the accepted state
 * type differs.
 */
namespace Exodus.UMETouch.Pages.Connection
{
    using Exodus.Controls;
    using Exodus.Core.States.Connect;
    using System.Runtime.CompilerServices;
    using System.Windows.Controls;

    internal class PageTargetOnlyConnection : PageConnection
    {
        /// <summary>
        /// The narrower StateConnectTargetOnly parameter stops other connect states from reaching
        /// this page.
        /// </summary>
        public PageTargetOnlyConnection(MainWindow owner, StateConnectTargetOnly state) : base(owner, state)
        {
        }
    }
}
