// Stand-in for the vendor's licence server (Exodus.Core's LicenseServerURL and
// AutomaticLicenseRenewal_LicenseServerURL). It hands out no licence: every request gets an XML
// answer that refuses it, which the product's WebLicenseFetcher reads as "no licence".
// Usage: LicenseServer.exe [prefix], default http://localhost:8085/license/
using System;
using System.Net;
using System.Text;

namespace LicenseServer
{
    internal static class Program
    {
        private const string Refusal = "<response><status>REFUSED</status></response>";

        private static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:8085/license/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Licence server stand-in refusing every request at " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                byte[] answer = Encoding.ASCII.GetBytes(Refusal);
                context.Response.ContentType = "text/xml";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
    }
}
