/*
 * Shows the reconnect prompt through the owner window and subscribes a one-shot handler to the
 * hub-connected event that reports the reconnection to the startup state object.
 */
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Utilities;
using Exodus.Core;
using Exodus.Core.States.InitializationStates;
using Zalvetor.Exodus.Devices.Hub.Events;
using Microsoft.Practices.Unity;
using System.Windows;

namespace Exodus.UMETouch
{
    public class PageReconnectHub : UIPageBase
    {
        private MainWindow _parentForm;
        private StateHubDisconnectedOnApplicationStartup _state;

        public PageReconnectHub(MainWindow owner,
                                StateHubDisconnectedOnApplicationStartup state)
        {
            _parentForm = owner;
            _state = state;
        }

        /// <summary>
        /// Each call adds its own subscription, so two calls before a hub event would fire the
        /// state twice.
        /// </summary>
        public override void ConnectToState()
        {
            base.ConnectToState();

            var eventAggregator = Unity.Instance.Resolve<IEventAggregator>();
            
            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            System.Action<ZalvetorHubArgs> hubConnectedHandler = null;        
            hubConnectedHandler = (args) =>
                                      {
                                          // Unsubscribing before firing means later hub events no
                                          // longer reach this handler.
                                          eventAggregator.GetEvent<ZalvetorHubConnected>().Unsubscribe(hubConnectedHandler);
                                          _state.FireHubReconnected();
                                      };

            eventAggregator.GetEvent<ZalvetorHubConnected>().Subscribe(hubConnectedHandler);
            
            _parentForm.ShowReconnectPcBoxDialog();
        }
    }
}
