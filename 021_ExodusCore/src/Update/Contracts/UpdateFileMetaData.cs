using System;
using System.Collections.Generic;
using Exodus.Core.Update.API;

namespace Exodus.Core.Update.Contracts
{
    /// <summary>
    /// One update manifest to watch: where the server publishes it, where its local copy is kept and
    /// the checks an update in it must pass.
    /// </summary>
    public class UpdateFileMetaData
    {
        public UpdateFileMetaData(Uri serverUrl, Uri localUri, IEnumerable<IUpdateValidator> validationChecks, UpdatePredecence predecence)
        {
            ServerUrl = serverUrl;
            LocalUri = localUri;
            ValidationChecks = validationChecks;
            Predecence = predecence;
        }

        public Uri ServerUrl { get; private set; }

        public Uri LocalUri { get; private set; }

        public IEnumerable<IUpdateValidator> ValidationChecks { get; private set; }

        public UpdatePredecence Predecence { get; private set; }
    }
}
