using System;
using System.Linq;
using Exodus.Core.Configuration;
using Exodus.Core.License;
using Exodus.Core.ControllerMemoryLinkMapping;
using Exodus.Types;
using Exodus.Core.Properties;

namespace Exodus.Core.States
{
    public interface IContext
    {
        TransferTypeSelection TransferTypeSelection { get; set; }
        TransferSetup TransferSetup { get; }


        Settings Settings { get; }

        /// <summary>
        /// The flag says whether the user has pressed back button in the last step
        /// </summary>
        bool BackPressed { get; }

        TriggerTypes LastFireType { get; }

        /// <summary>
        /// Reset everything to init mode
        /// </summary>
        void Reset();

        /// <summary>
        /// Gets the current base model.
        /// </summary>
        /// <returns></returns>
        IPhoneModel GetCurrentModel();

        /// <summary>
        /// Finds the physical counterpart given some model (most likely from TS/DSL) using the given criteria:
        /// - First match fw-desc (i.e HTC_AND_A9191Z_01.58.00_2.05.65.01). 
        /// - If none found, move on to match fw-id (ie HTC_AND_A9191Z_01.58.00) which is a fair indication that the physical
        ///   device has the same image. 
        /// - In any case, the serial number is matched, and if matched and the image exists on control, the serial is preferred.
        ///   if the serial is not matched, an image is chosen and this this matter is marked as a logical-phsical transition.
        /// </summary>
        /// <param name="model">The model with the defining paramters.</param>
        /// <returns>The found matching model or the input model if a relevant match wasn't found</returns>
        IPhoneModel FindPhysicalCounterpart(IPhoneModel model);

        /// <summary>
        /// Finds the logical counterpart given some model (most likely from TS/DSL) using the given criteria:
        /// - First match fw-desc (i.e HTC_AND_A9191Z_01.58.00_2.05.65.01). If found & matched, that image is selected
        /// - If none found, move on to match fw-id (ie HTC_AND_A9191Z_01.58.00) which is a fair indication that the logical
        ///   device has the same image.
        /// - In case the above doesn't indicate a found image - display the first logical phone models available.
        /// </summary>
        /// <param name="model">The model with the defining paramters.</param>
        /// <returns>The found matching model or the input model if a relevant match wasn't found</returns>
        IPhoneModel FindLogicalCounterpart(IPhoneModel model);

        void SetCurrentModelsContainer(IPhoneModelsContainer modelsContainer);
        void SetCurrentModel(IPhoneModel model);
        IContentMemoryLinkMappingController ContentMemoryLinkMappingController { get; }

        event EventHandler PostReset;   // Raised immediatelly after reset transfer setup method is called
    }
}
