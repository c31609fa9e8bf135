using System;
using MobileDevice.Connections.File;

namespace Services.HouseArrest
{
    public class Bundle : IDisposable
    {
        internal Bundle(FileConnection fileConnection)
        {
            FileConnection = fileConnection;
        }

        public void Dispose()
        {
            FileConnection.Close();
        }

        public FileConnection FileConnection { get; private set; }
    }
}
