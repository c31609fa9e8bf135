/*
 * Lets installation tools register the service, running it under the local system account without
 * credentials.
 */
using System.ComponentModel;
using System.Configuration.Install;

namespace Zalvetor.UpdaterService.Host {
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer {
        public ProjectInstaller() {
            InitializeComponent();
        }
    }
}
