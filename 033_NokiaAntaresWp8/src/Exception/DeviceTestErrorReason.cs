namespace Nokia.Antares.Wp8.Exception
{
    using System;

    [Serializable]
    public enum DeviceTestErrorReason
    {
        None = 0x00,

        Ok = None,

        /// <summary>
        /// A function has been called with a wrong address value. Either the start or end address is
        /// below the range to operate with or the address block exceeds the range to operate with.
        /// </summary>
        IllegalAddress = 0x01,

        /// <summary>
        /// The function has been called with a wrong parameter value.
        /// </summary>
        IllegalParameter = 0x02,

        /// <summary>
        /// Returned when the requested device is already requested by another test using exclusive mode.
        /// </summary>
        AnotherTestOn = 0x03,

        /// <summary>
        /// Returned if the test function is called with a wrong SubBlock identifier.
        /// </summary>
        IllegalSbId = 0x04,

        /// <summary>
        /// There is no more data to read.
        /// </summary>
        NoDataAvailable = 0x05,

        /// <summary>
        /// A test initialization function has been called, but there is no ADconv included.
        /// </summary>
        TestMissingAdConv = 0x06,

        /// <summary>
        /// Testing did not succeed probably because of a bus failure (transaction was not performed).
        /// </summary>
        ReadFailed = 0x07,

        /// <summary>
        /// Testing did not succeed probably because of a bus failure (transaction was not performed).
        /// </summary>
        WriteFailed = 0x08,

        /// <summary>
        /// Returned if test was already started and user wants to start another.
        /// </summary>
        TestIsRunning = 0x09,

        /// <summary>
        /// There are more data to read. The ChiDevTestRead API has been called.
        /// </summary>
        TestContinues = 0x0E,

        /// <summary>
        /// Test is not running (stopped either by ChiDevTestReadAsyncStop or by ChiDevTestStop).
        /// </summary>
        EndOfTestData = 0x0F,

        TestIsNotRunning = 0x10,

        /// <summary>
        /// Testing did not succeed because device is in wrong state.
        /// </summary>
        TestIsInWrongState = 0x14,

        /// <summary>
        /// Returned if ChiDevTestRead or ChiDevTestReadAsync is called although the test is not activated.
        /// </summary>
        TestNotActivated = 0x15,

        IllegalDeviceUsed = 0x16,
        
        /// <summary>
        /// The ChiDeviceTestRead or ChiDeviceTestReadAsync API function has been called with with the length parameter not set correctly.
        /// </summary>
        IllegalAccessLenght = 0x17,

        /// <summary>
        /// Returned if a bitmask SubBlock contains a bit that is not member of the allowed bitmask.
        /// </summary>
        IllegalBitmaskUsed = 0x18,

        /// <summary>
        /// Method has not been called correctly or is not appropriate to be used on this platform.
        /// </summary>
        NoAccess = 0x19,

        /// <summary>
        /// User made a test activation action trigger for feature that is not activated in jig or FBUS.
        /// </summary>
        FeatureNotConfigured = 0x1A,

        /// <summary>
        /// Generic source error. Testing did not succeed and no better description is available.
        /// </summary>
        TestFail = 0x40,

        /// <summary>
        /// Unknown SWITCH ID for keypad testing has been requested from API.
        /// </summary>
        InvalidSwichIdUsed = 0x42,

        /// <summary>
        /// Testing did not succeed because device did not report it is ready for test.
        /// </summary>
        TestNotReady = 0x43,

        /// <summary>
        /// Testing did not succeed because device did not support requested test action.
        /// </summary>
        InvalidTestCommand = 0x44,
        DeviceInInvalidMode = 0x53,
        TestNotSupported = 0x5E,
        TestStarted = 0x5F,
        InvalidTestPatternUsed = 0x59,
        InvalidState = 0x5A,
        TestCancelled = 0x60,
        WrongAction = 0x3D,
        TestNotStarted = 0x62,
        TestAlreadyStarted = 0x63,
        BufferOverflow = 0x64,
    }
}
