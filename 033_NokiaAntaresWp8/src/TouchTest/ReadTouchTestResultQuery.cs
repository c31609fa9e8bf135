/*
 * Reads the recorded touch events of a touch test from the device and returns them as a read-only
 * list. A device error code that makes the read unusable becomes a DeviceTestResponseException. A
 * Chi user interface session is opened on the injected test connection and released at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Nokia.Antares.Query;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.TouchTest
{
    using Nokia.Antares.Contract;
    
    [Wp8Contract]
    public sealed class ReadTouchTestResultQuery : Query<ReadOnlyCollection<TouchEvent>>
    {
        [Dependency]
        internal IChiTest ChiTest;
        
        protected override ReadOnlyCollection<TouchEvent> ExecuteCore()
        {
            Chi.Product.UserInterface.IChiUserInterface chiUserInterface = null;

            try
            {
                chiUserInterface = Chi.Product.UserInterface.ChiUserInterface.CreateInstance(this.ChiTest.GetConnection());
                chiUserInterface.Initialize();

                int errorCode;

                var result = chiUserInterface.TouchTestResultRead(out errorCode);
                // Code 0 is accepted as it is. Code 4 is accepted only with at least one event, so
                // code 4 with a null or empty array falls through and throws with reason 4.
                if (errorCode == 0 || (errorCode == 4 && result != null && result.Length > 0))
                {
                    var touchEvents = new List<TouchEvent>();
                    foreach (var touchEvent in result)
                    {
                        touchEvents.Add(new TouchEvent
                                            {
                                                Pressure = touchEvent.Pressure,
                                                TouchState = touchEvent.TouchState,
                                                X = touchEvent.Xcordinate,
                                                Y = touchEvent.Ycordinate
                                            });
                    }

                    return new ReadOnlyCollection<TouchEvent>(touchEvents);
                }
                
                throw new DeviceTestResponseException((DeviceTestErrorReason)errorCode);
            }
            catch (DeviceTestResponseException)
            {
                // Rethrown unchanged so the general handler below does not wrap it a second time.
                throw;
            }
            catch (System.Exception exception)
            {
                // Any other failure, from opening the session to copying events, is wrapped with
                // the original kept as the inner exception.
                throw new DeviceTestResponseException("Unexpected exception occur during TouchpadTest result reading", exception);
            }
            finally
            {
                if (chiUserInterface != null)
                {
                    chiUserInterface.Release();
                }
            }
        }
    }
}
