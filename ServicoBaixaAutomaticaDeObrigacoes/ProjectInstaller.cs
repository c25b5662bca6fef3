namespace ServicoBaixaAutomaticaDeObrigacoes
{
    [System.ComponentModel.RunInstaller(true)]
    internal partial class ProjectInstaller : System.Configuration.Install.Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }
    }
}
