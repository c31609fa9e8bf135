/*
 * Lets the user pick a phone model from a container. The container comes from an injected factory
 * when one was given, or else from the current side's setup. SelectModel requires the state to
 * have been entered and the model to be in that container. It then stores the model, recomputes
 * the single-USB-link flag and fires ModelSelected. In Ultimo builds, entry skips the UI and fires
 * ModelSelected directly when the source side has no container or only one model.
 */
using System;
using System.Timers;
using Exodus.Buyback;
using Exodus.Core.Helpers;
using Exodus.MCDClient;
using Exodus.Types;
using System.ServiceModel;

namespace Exodus.Core.States
{
    public class StateSelectSubModel : SelectDeviceSubstateBase
    {
        private readonly Func<IPhoneModelsContainer> _getPhoneModelsContainer;

        public StateSelectSubModel(SelectDeviceSubstateBaseCreationData creationData, Func<IPhoneModelsContainer> getPhoneModelsContainer) : base(creationData)
        {
            _getPhoneModelsContainer = getPhoneModelsContainer;
        }

        public IPhoneModelsContainer PhoneModelsContainer 
        {
            get 
            { 
                if (_getPhoneModelsContainer == null)
                {
                    return Context.TransferSetup.GetSide(Side).ModelsContainer;
                }
                return _getPhoneModelsContainer();
            }
        }
        /// <summary>
        /// Reads the family of the first model, so it assumes the container holds at least one
        /// model.
        /// </summary>
        public IPhoneFamily CurrentFamily { get { return PhoneModelsContainer.PhoneModels[0].Family; } }
        public void SelectModel(IPhoneModel selectedModel)
        {
            // Guards against selection before entry, since PhoneModelsContainer may read the side
            // setup of the current context.
            if (!StateEntered)
            {
                throw new System.MethodAccessException("Method called before state has entered.");
            }
            
            if (!PhoneModelsContainer.PhoneModels.Contains(selectedModel))
            {
                throw new ArgumentOutOfRangeException("selectedModel", "Model is not allowed in this state.");
            }

            PhoneModel = selectedModel;

            UseSingleUsbLinkByConfigurationP = UseSingleUsbLinkByConfiguration();

            // In Ultimo the currently connected device is detected again in a later stage, so the model is updated here.
            if (Properties.Settings.Default.ApplicationType == ApplicationType.Ultimo)
            {
                // Only Ultimo pushes the choice into the context here.
                Context.SetCurrentModel(selectedModel);
            }

            Fire(ModelSelected);
        }

        protected override void OnSubstateEntry()
        {
            base.OnSubstateEntry();

            if (Properties.Settings.Default.ApplicationType == ApplicationType.Ultimo)
            {
                // If source contains a single model, OnSubSelectorEntry won't fire, and therfore the state won't update itself.
                var modelsContainer = Context.TransferSetup.Source.ModelsContainer;
                // This checks the source side's container, not this state's Side, and a null
                // container is treated like a single-model one.
                if (modelsContainer == null || modelsContainer.PhoneModels.Count == 1)
                {
                    SetNotRequiresUiAndFire(ModelSelected);
                }
            }
        }
    }
}
