// Stand-in for System.Deployment.Application.ApplicationDeployment (ClickOnce), which is not on
// this host: the program is never network-deployed here, so Estatico.VersaoDoPrograma falls back
// to the product version.
using System;

namespace System.Deployment.Application
{
    public sealed class ApplicationDeployment
    {
        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidOperationException("A aplicação não foi implantada pela rede."); }
        }

        public Version CurrentVersion { get; private set; }
    }
}
