using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ServicoBaixaAutomaticaDeObrigacoes.Tests
{
    /// <summary>
    /// Pasta temporária e arquivo de configuração ao lado do programa, como o configurador os deixa.
    /// </summary>
    public static class Ambiente
    {
        public static string NovaPasta()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "monitorada-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        public static Configuracao SalvarConfiguracao(string pastaMonitorada, string senha = "segredo")
        {
            Configuracao configuracao = new Configuracao
            {
                PastaLocalMonitoramento = pastaMonitorada,
                Usuario = "contador",
                Senha = senha,
                Sub = "escritorio",
                MascaraDaPastaSalvamentoSucesso = "{emp}/{obg}/{mes}-{ano}",
                TempoSincronismo = 3600
            };
            configuracao.Salvar();
            return configuracao;
        }
    }
}
