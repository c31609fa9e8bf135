// Stand-in for Microsoft.TeamFoundation.Client (the TFS server connection). No server is contacted: a collection
// is a name for its URI, authentication always passes, and the version control service works on local files.
using System;
using Microsoft.TeamFoundation.VersionControl.Client;

namespace Microsoft.TeamFoundation.Client
{
    public static class TfsTeamProjectCollectionFactory
    {
        public static TfsTeamProjectCollection GetTeamProjectCollection(Uri uri)
        {
            return new TfsTeamProjectCollection(uri);
        }
    }

    public class TfsTeamProjectCollection
    {
        public TfsTeamProjectCollection(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }

        public void EnsureAuthenticated()
        {
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(VersionControlServer) ? new VersionControlServer(this) : null;
        }
    }
}
