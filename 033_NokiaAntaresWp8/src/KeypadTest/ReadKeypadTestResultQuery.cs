/*
 * Reads the keypad test results from the device and returns them as a read-only list of key
 * events, one for each reported scan code. Failures of any kind are wrapped in
 * DeviceTestResponseException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.UserInterface;

namespace Nokia.Antares.Wp8.KeypadTest
{
    /// <summary>
    /// Query to get result of keypad (keyboard) test.
    /// </summary>
    [Wp8Contract]
    public sealed class ReadKeypadTestResultQuery : Query.Query<ReadOnlyCollection<KeypadEvent>>
    {
        /// <summary>
        /// Instance of Chitest.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        protected override ReadOnlyCollection<KeypadEvent> ExecuteCore()
        {
            IChiUserInterface chi = null;
            try
            {
                chi = ChiUserInterface.CreateInstance(ChiTest.GetConnection());
                chi.Initialize();

                var keypadResult = chi.KeypadResultRead();
                var events = new List<KeypadEvent>();

                // A non-zero status or a missing ScanCode or State array yields an empty list
                // rather than an error.
                if (keypadResult.KeypadResultStatus == 0 && keypadResult.ScanCode != null && keypadResult.State != null)
                {
                    // Each scan code is paired with the State entry at the same index.
                    for (int i = 0; i < keypadResult.ScanCode.Length; i++)
                    {
                        events.Add(new KeypadEvent
                        {
                            KeypadState = (KeypadState) keypadResult.State[i],
                            KeyCode = ParseKeyCode(keypadResult.ScanCode[i])
                        });
                    }
                }

                return new ReadOnlyCollection<KeypadEvent>(events);
            }
            catch (System.Exception exc)
            {
                throw new DeviceTestResponseException("Unexpected exception occur during KeypadTest result reading", exc);
            }
            finally
            {
                if (chi != null)
                {
                    chi.Release();
                }
            }
        }

        /// <summary>
        /// A code the enum defines is cast directly; any other code maps to
        /// WindowsPhoneKeyCode.Undefiend.
        /// </summary>
        private static WindowsPhoneKeyCode ParseKeyCode(int keyCode)
        {
            if (Enum.IsDefined(typeof(WindowsPhoneKeyCode), keyCode))
            {
                return (WindowsPhoneKeyCode)keyCode;
            }

            return WindowsPhoneKeyCode.Undefiend;
        }
    }
}
