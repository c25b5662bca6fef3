/*
 * Entry point that starts the program in one of two modes. Under the debugger it shows the
 * version, creates the terminal form, starts the folder timer on a service instance it builds
 * itself, and runs the form's message loop. Otherwise it hands a service instance to the service
 * control manager. Any startup exception is logged and rethrown.
 */
using System;
using System.ServiceProcess;
using System.Windows.Forms;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
  static class Program
  {

    public static TerminalUI InstanciaDoTerminal { get; set; }

    /// <summary>
    /// Main function
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      Aplicacao.InicializarPrograma();

      try
      {
        if (Aplicacao.IsRunningInVisualStudio())
        {
          Aplicacao.ObterNumeroVersao(true);
          InstanciaDoTerminal = new TerminalUI();
          ServicoBaixaAutomaticaDeObrigacoes serviço = new ServicoBaixaAutomaticaDeObrigacoes();
          // Passing false only starts the timer, so the first pass runs on a timer thread one
          // interval later while Application.Run blocks this thread.
          serviço.AtivarMonitoramentoDePasta(false);
          Application.Run(InstanciaDoTerminal);
        }
        else
        {
          ServiceBase[] ServicesToRun;
          ServicesToRun = new ServiceBase[]
          {
            new ServicoBaixaAutomaticaDeObrigacoes()
          };
          ServiceBase.Run(ServicesToRun);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }
  }
}
