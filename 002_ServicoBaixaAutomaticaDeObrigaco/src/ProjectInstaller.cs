namespace ServicoBaixaAutomaticaDeObrigacoes
{
    internal partial class ProjectInstaller : System.Configuration.Install.Installer
    {
    }
}
