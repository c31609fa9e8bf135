// Stand-in for the phone maker's Murzim device libraries (normal mode "NCSD", UEFI boot manager, flash and
// phone info apps, label mode, diagnostics). No phone is attached here: no Murzim connection exists, and
// creating a library instance on one fails.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Nokia.WindowsPhone8.Definitions.OperatingMode;
using Nokia.WindowsPhone8.Definitions.Uefi;

namespace Nokia.Murzim
{
    /// <summary>An open channel to a phone in a Murzim mode.</summary>
    public interface IMurzimConnection
    {
        string ConnectionId { get; }
    }

    internal static class NoPhone
    {
        public static Exception Error(IMurzimConnection connection)
        {
            return new InvalidOperationException("No phone is attached" + (connection == null ? "." : " on " + connection.ConnectionId + "."));
        }
    }
}

namespace Nokia.Murzim.Ncsd
{
    public interface IMurzimNcsd
    {
        void Initialize();

        void Release();

        string ReadImei();

        string ReadMeid();

        string ReadPsn();

        string ReadProductCode();

        string ReadSwVersion();

        string ReadHwVersion();

        string ReadNcsdVersion();

        string ReadModelName();

        string ReadTypeDesignator();

        string ReadPublicId();

        string ReadBtId();

        IList<string> ReadWlanMacAddress();

        int ReadBatteryLevel();

        byte[] ReadServiceTag(byte[] challengeData);

        void SetDeviceMode(WindowsPhone8UefiStartFlag startFlag, WindowsPhone8ResetMethod resetMethod);
    }

    public static class MurzimNcsd
    {
        public static IMurzimNcsd CreateInstance(IMurzimConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Murzim.Uefi.BootManager
{
    public class ProtocolVersion
    {
        public int Major { get; set; }

        public int Minor { get; set; }
    }

    public class BootManagerInfoQuery
    {
        public string UefiApp { get; set; }

        public int BlockTransferSize { get; set; }

        public ProtocolVersion FlashAppApplicationVersion { get; set; }

        public ProtocolVersion FlashAppProtocolVersion { get; set; }

        public ProtocolVersion BootManagerApplicationVersion { get; set; }

        public ProtocolVersion BootManagerProtocolVersion { get; set; }
    }

    public interface IMurzimBootManager
    {
        void Initialize();

        void Release();

        void Reboot();

        void RebootToFlashApp();

        void RebootToMassStorage();

        void RebootToPhoneInfoApp();

        void DisableTimeouts();

        BootManagerInfoQuery InfoQuery();
    }

    public static class MurzimBootManager
    {
        public static IMurzimBootManager CreateInstance(IMurzimConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Murzim.Uefi.FlashApp
{
    public class ProgressionEventArgs : EventArgs
    {
        public int Percentage { get; set; }
    }

    public interface IMurzimFlashApp
    {
        event EventHandler<ProgressionEventArgs> ProgressChanged;

        void Initialize();

        void Release();

        void Program(string imageFile, bool skipSignatureCheck, bool skipHashCheck, bool resetAfterFlash, bool verify, bool optimize, bool showProgress);
    }

    public static class MurzimFlashApp
    {
        public static IMurzimFlashApp CreateInstance(IMurzimConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Murzim.Uefi.PhoneInfoApp
{
    public interface IMurzimPhoneInfoApp
    {
        void Initialize();

        void Release();

        string ReadProductCode();
    }

    public static class MurzimPhoneInfoApp
    {
        public static IMurzimPhoneInfoApp CreateInstance(IMurzimConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Murzim.Label.Label
{
    public interface IMurzimLabel
    {
        void Initialize();

        void Release();

        void SetDeviceMode(WindowsPhone8UefiStartFlag startFlag, WindowsPhone8ResetMethod resetMethod);
    }

    public static class MurzimLabel
    {
        public static IMurzimLabel CreateInstance(IMurzimConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Murzim.Diagnostics
{
    /// <summary>A writer that receives the Murzim libraries' diagnostic traces.</summary>
    public interface ITraceWriter
    {
        string LogFilePath { get; }

        void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data);

        void ChangeLogFolder(string newPath);

        void Close();
    }

    public class TraceManager
    {
        public static readonly TraceManager Instance = new TraceManager();

        private readonly List<ITraceWriter> writers = new List<ITraceWriter>();

        public bool DiagnosticLogsEnabled { get; private set; }

        public void RegisterDiagnosticTraceWriter(ITraceWriter writer)
        {
            if (!this.writers.Contains(writer))
            {
                this.writers.Add(writer);
            }
        }

        public void EnableDiagnosticLogs()
        {
            this.DiagnosticLogsEnabled = true;
        }
    }
}
