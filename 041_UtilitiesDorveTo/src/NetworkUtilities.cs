/*
 * Finds the Windows session id a given user is running in. It queries WMI on the named computer
 * for explorer.exe processes and returns the session of the first one whose owner matches the
 * credential's user name. An access-denied query and the case where no matching process is found
 * both raise CommunicationException.
 */
using System;
using System.Management;
using System.Net;
using System.ServiceModel;

namespace Utilities.DorveTo
{
    public static class NetworkUtilities
    {
        public static int GetUserSessionId(string computerName, NetworkCredential credentials)
        {
            ConnectionOptions connectionOptions = new ConnectionOptions();

            if (computerName != "127.0.0.1" && computerName.ToLower()!="localhost")
            {
                connectionOptions.Username = credentials.GetCompositeUsername();
                connectionOptions.Password = credentials.Password;
            }

            connectionOptions.EnablePrivileges = true;
            connectionOptions.Impersonation = ImpersonationLevel.Impersonate;

            ManagementScope managementScope = new ManagementScope(string.Format(@"\\{0}\root\CIMV2", computerName), connectionOptions);

            ObjectQuery objectQuery = new ObjectQuery("Select * from Win32_Process Where Name='explorer.exe'");

            ManagementObjectSearcher objectSearcher = new ManagementObjectSearcher(managementScope, objectQuery);
            ManagementObjectCollection objectCollection;
            try
            {
                objectCollection = objectSearcher.Get();
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new CommunicationException(string.Format("User {0} unauthorized at {1}. Verify user is connected as local administrator at {1} and that username and password are correct.", credentials.UserName, computerName), ex);
            }

            // GetOwner fills element 0 with the owner's user name and element 1 with the domain.
            // Only the user name is compared, so the domain is ignored, and the first match wins
            // if the user has several sessions.
            foreach (ManagementObject process in objectCollection)
            {
                string[] argListMethod = new string[2];
                int sessionId = Convert.ToInt32(process["SessionId"]);
                process.InvokeMethod("GetOwner", argListMethod);
                if (string.Equals(argListMethod[0], credentials.UserName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return sessionId;
                }
            }
           
            throw new CommunicationException(string.Format("User {0} not connected at {1}", credentials.UserName, computerName));
        }
        
    }
}
