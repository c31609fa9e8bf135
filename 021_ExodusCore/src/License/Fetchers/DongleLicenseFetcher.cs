/*
 * Reads and writes license data in the read-write memory of HASP dongles, and finds which dongles
 * are attached. GetDongleIds queries the runtime for attached dongle ids and caches them in
 * _dongleIds. FetchAllDongles reads only from that cache, so GetDongleIds or IsConnected must run
 * first. Each read or write opens one dongle by id through a scoped login, gets its read-write
 * file, moves LicenseWrapper.LicenseLengthV5 bytes, and logs out in a finally block. A missing
 * driver or dongle is reported with the exceptions from V4LicensingExceptions.cs rather than a
 * return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Aladdin.HASP;
using Exodus.Connector;
using System.Diagnostics;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using Exodus.Core.License.Resources;
using System.ServiceModel.Configuration;
using System.Xml.Serialization;


namespace Exodus.Core.License.Fetchers
{
   internal class DongleLicenseFetcher
   {
       private const int DONGLE_MAIN_FEATURE_ID = 0;
       private const string DongleIDScope="DONGLEID";
       private const string DONGLE_VENDOR_CODE = "<HASP_VENDOR_CODE>";
       private bool _isDriverInstalled = true;
       private List<string> _dongleIds = new List<string>();
       private static readonly ILog _log = LogManager.GetLogger(typeof(DongleLicenseFetcher));

       internal DongleLicenseFetcher()
       {
       }

       /// <summary>
       /// Returns a copy, so callers cannot change the cached id list.
       /// </summary>
       internal List<string> DongleIds { get { return new List<string>(_dongleIds); } }

       /// <summary>
       /// Reads LicenseWrapper.LicenseLengthV5 bytes from offset 0 of the dongle's read-write file.
       /// It returns null when the read status is not OK, and throws when the dongle cannot be
       /// opened. The dongle is logged out even when an exception is thrown.
       /// </summary>
       public byte[] Fetch(string id)
       {
           Hasp hasp = OpenDongle(id);
           if (hasp == null)
           {
               throw new DongleCommunicationException();
           }
           try
           {
               HaspFile memory = GetMemory(hasp, HaspFileId.ReadWrite);
               if (memory == null)
               {
                   throw new DongleCommunicationException();
               }
               byte[] licenseData = new byte[LicenseWrapper.LicenseLengthV5];
               // Sets the read position to the start of the file, so the license is always read
               // from offset 0.
               memory.FilePos = 0;

               HaspStatus readStatus = memory.Read(licenseData, 0, LicenseWrapper.LicenseLengthV5);
               if (CheckStatusOK(readStatus))
               {
                   return licenseData;
               }
           }
           finally
           {
               CloseDongle(hasp);
           }
           return null;
       }

       /// <summary>
       /// Returns null when no ids are cached. Otherwise it returns one entry per cached id, in
       /// cache order. An entry is null when that dongle's read failed, and an exception from any
       /// one dongle stops the whole loop.
       /// </summary>
       public ReadOnlyCollection<byte[]> FetchAllDongles()
       {
           if (_dongleIds.Count < 1)
               return null;
           List<byte[]> bytesArraysList = new List<byte[]>();
           foreach (string dongleId in DongleIds)
           {
               bytesArraysList.Add(Fetch(dongleId));
           }
           return bytesArraysList.AsReadOnly();
       }


       /// <summary>
       /// Throws DongleNotFoundException when the dongle has no file of the requested type. If the
       /// file is not logged in, it logs in again with the vendor code; the status of that login is
       /// not checked.
       /// </summary>
       private HaspFile GetMemory(Hasp haspDongle, HaspFileId memoryType)
       {
           HaspFile memory = haspDongle.GetFile(memoryType);
           if (memory == null)
           {
               throw new DongleNotFoundException();
           }
           if (!memory.IsLoggedIn())
           {
               haspDongle.Login(DONGLE_VENDOR_CODE);
           }
           return memory;


       }

       private static bool CheckStatusOK(HaspStatus status)
       {
           if (status != HaspStatus.StatusOk)
           {
               return false;
           }
           return true;
       }
       /// <summary>
       /// Logs in to the dongle with the given id.
       /// </summary>
       /// <param name="id"></param>
       /// <returns></returns>
       private static Hasp OpenDongle(string id)
       {
           Hasp haspDongle = new Hasp(new HaspFeature(DONGLE_MAIN_FEATURE_ID));
           HaspStatus status = HaspStatus.OperationFailed;
           if (!Debugger.IsAttached)
           {
               string scopedLogin = LicenseResource.LoginSpesificScope.Replace(DongleIDScope, id);
               status = haspDongle.Login(DONGLE_VENDOR_CODE, scopedLogin);
               if (CheckStatusOK(status))
               {
                   return haspDongle;
               }
               _log.DebugFormat("Dongle status {0}", status);
           }
           else
           {
               _log.Warn("Debugger attached - dongle won't work");
           }
           if (status == HaspStatus.NoDriver)
           {
               throw new DongleCommunicationException();
           }
           throw new DongleNotFoundException();
       }

       /// <summary>
       /// Queries the runtime for attached dongles using the HL login scope and the serial request
       /// resource. The cache is cleared before the status is checked, so a failed query leaves it
       /// empty. NoDriver throws DongleCommunicationException, and any other non-OK status throws
       /// NoDongleConnectedException.
       /// </summary>
       public List<string> GetDongleIds()
       {
           string info = null;
           HaspStatus status = Hasp.GetInfo(LicenseResource.HaspLoginScopeHL, LicenseResource.DongleSerialRequest, DONGLE_VENDOR_CODE, ref info);
           _dongleIds.Clear();
           if (status == HaspStatus.NoDriver)
           {
               throw new DongleCommunicationException();
           }
           if (!CheckStatusOK(status))
           {
               throw new NoDongleConnectedException();
           }

           _dongleIds = TranslteInfoToIds(info);
           return DongleIds;
       }

       /// <summary>
       /// Collects the id attribute of every hasp element at any depth, in document order, and
       /// skips elements that have no id. XDocument.Parse throws if the info string is not
       /// well-formed XML.
       /// </summary>
       private List<string> TranslteInfoToIds(string info)
       {
           List<string> results = new List<string>();
           XDocument xDoc = XDocument.Parse(info);
           IEnumerable<XElement> hasps = xDoc.Descendants("hasp");
           XAttribute xa;
           foreach (XElement e in hasps)
           {
               xa = e.Attribute("id");
               if (xa != null)
               {
                   results.Add(xa.Value);
               }
           }

           return results;
       }


       private static bool IsOpened(Hasp haspDongle)
       {
           return (haspDongle != null && haspDongle.IsLoggedIn());
       }

       /// <summary>
       /// Logs out only when the handle is non-null and logged in. It returns true when there was
       /// nothing to close, and otherwise returns whether the logout succeeded.
       /// </summary>
       private static bool CloseDongle(Hasp haspDongle)
       {
           if (IsOpened(haspDongle))
           {
               HaspStatus status = haspDongle.Logout();
               return CheckStatusOK(status);
           }
           return true;
       }

       /// <summary>
       /// Refreshes the cache on every call, so it throws the same exceptions as GetDongleIds
       /// instead of returning false.
       /// </summary>
       public bool IsConnected()
       {
           GetDongleIds();
           return (DongleIds.Count > 0);
       }


       /// <summary>
       /// Writes the data to the memory file of the specified dongle.
       /// A succesfull write returns true while a failed one (or null param) will return false.
       /// </summary>
       /// <param name="id"></param>
       /// <param name="data"></param>
       /// <returns></returns>
       public bool WriteDataToDongle(string id, byte[] data)
       {
           if (data == null)
           {
               return false;
           }
           Hasp hasp = OpenDongle(id);
           if (hasp == null)
           {
               throw new DongleCommunicationException();
           }
           try
           {

               HaspFile memory = GetMemory(hasp, HaspFileId.ReadWrite);
               if (memory == null)
               {
                   throw new DongleCommunicationException();
               }

               HaspStatus writeStatus = memory.Write(data, 0, LicenseWrapper.LicenseLengthV5);
               if (CheckStatusOK(writeStatus))
               {
                   return true;
               }
           }
           finally
           {
               CloseDongle(hasp);
           }
           return false;
       }
   }
}
