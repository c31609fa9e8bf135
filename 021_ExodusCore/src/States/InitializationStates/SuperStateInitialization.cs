using Zalvetor.Exodus.Devices.Common.Helpers;
using Zalvetor.Exodus.Utilities;
using Zalvetor.UFEDPermissionManager;
using Exodus.Core.Helpers;
using Exodus.Core.UsersManagement;
using Microsoft.Practices.Unity;
using System;

namespace Exodus.Core.States.InitializationStates
{
    public class SuperStateInitialization: SuperStateStalessImplementation<StatesInitialization, SuperStateConstructionData>
    {
        public SuperStateInitialization(SuperStateConstructionData stateConstructionData) : base(stateConstructionData) { }

        public static readonly Trigger InitializationCompleted = StateInitOptionalModules.OptionalModulesInitialized;

        protected override StatesInitialization InitializeStates(SuperStateConstructionData stateConstructionData)
        {
            var states = new StatesInitialization
            {
                StateHubDisconnected = new StateHubDisconnectedOnApplicationStartup(stateConstructionData),
                InitSwUpdateModules = new StateInitSwUpdateModules(stateConstructionData),
                RestartTheApplication = new StateRestartTheApplication(stateConstructionData),
                UserNotAuthenticated = new StateUserNotAuthenticated(stateConstructionData),
                InitCoreModules = new StateInitCoreModules(stateConstructionData),
                InitOptionalModules = CreateStateInitOptionalModules(stateConstructionData)
            };

            return states;
        }

        protected virtual StateInitOptionalModules CreateStateInitOptionalModules(StateConstructionData stateConstructionData)
        {
            return new StateInitOptionalModules(stateConstructionData);
        }

        protected override void ConfigureStates(StatesInitialization states)
        {
            SM.Configure(states.InitSwUpdateModules).PermitDynamic(StateInitSwUpdateModules.SwUpdateModulesInitialized,
                () =>
                {
                    var alteraHelper = Unity.Instance.Resolve<IAlteraHelper>();
                    var pcBoxAltera = alteraHelper.IsPcBoxAlteraConnected();
                    if (HardwareDescriptor.HardwareType == Exodus.Types.HardwareType.Genesis && !pcBoxAltera)
                        return states.StateHubDisconnected;
                    
                    if (!UsersManagment.RequireAuthentication)
                        return states.InitCoreModules;

                    return states.UserNotAuthenticated;
                });

            SM.Configure(states.StateHubDisconnected).Permit(StateHubDisconnectedOnApplicationStartup.HubReconnected, states.InitCoreModules);

            SM.Configure(states.UserNotAuthenticated).Permit(StateUserNotAuthenticated.UserAuthenticated, states.InitCoreModules);
            SM.Configure(states.InitCoreModules).Permit(StateInitCoreModules.CoreModulesInitialized, states.InitOptionalModules);
        }

        /// <summary>
        /// This is a hack to solve issue 15417.
        /// Somewhere deep inside UFED is monitoring the time it takes the ExtractionDevice to initialize, and then restarts
        /// it after it timeouts, spitting up an error.
        /// We CAN'T increase the timeout because it waits on a sync object and if there is no device then it wont release,
        /// stopping the nearly completed process from proceeding.
        /// So the solution is simply to make sure that the families are alarady cached during UFED's device initialization (which is sigificantly shorter).
        /// The first time the application will start without freeze... subsequent times will benefit from the hack.
        /// </summary>
        bool FoundStopRestarting()
        {
            return AppHelper.CacheDirContains(@"stoprestarting.txt");
        }
        public static bool CacheFilesFound()
        {
            return AppHelper.CacheDirContains(@"*FamiliesCache.xml");
        }
        protected override Func<IState> GetInitialState(StatesInitialization states)
        {
            return () => 
            {
                return states.InitSwUpdateModules;
            };
        }
    }
}
