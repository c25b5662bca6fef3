namespace ServicoBaixaAutomaticaDeObrigacoes
{
    partial class ProjectInstaller
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceProcessInstallerServicoBaixaAutomaticaDeObrigacoes = new System.ServiceProcess.ServiceProcessInstaller();
            this.ServicoBaixaAutomaticaDeObrigacoesServiceInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // ServiceProcessInstallerServicoBaixaAutomaticaDeObrigacoes
            // 
            this.ServiceProcessInstallerServicoBaixaAutomaticaDeObrigacoes.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.ServiceProcessInstallerServicoBaixaAutomaticaDeObrigacoes.Password = null;
            this.ServiceProcessInstallerServicoBaixaAutomaticaDeObrigacoes.Username = null;
            // 
            // ServicoBaixaAutomaticaDeObrigacoesServiceInstaller
            // 
            this.ServicoBaixaAutomaticaDeObrigacoesServiceInstaller.Description = "Integrador do Controle de Obrigações";
            this.ServicoBaixaAutomaticaDeObrigacoesServiceInstaller.DisplayName = "Integrador Controle Obrigacoes";
            this.ServicoBaixaAutomaticaDeObrigacoesServiceInstaller.ServiceName = "ServicoBaixaAutomaticaDeObrigacoesService";
            this.ServicoBaixaAutomaticaDeObrigacoesServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.ServiceProcessInstallerServicoBaixaAutomaticaDeObrigacoes,
            this.ServicoBaixaAutomaticaDeObrigacoesServiceInstaller});

        }

        #endregion

        private System.ServiceProcess.ServiceProcessInstaller ServiceProcessInstallerServicoBaixaAutomaticaDeObrigacoes;
        private System.ServiceProcess.ServiceInstaller ServicoBaixaAutomaticaDeObrigacoesServiceInstaller;
    }
}
