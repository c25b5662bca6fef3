using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// Inicialização do programa e informações sobre a execução.
    /// </summary>
    public static class Aplicacao
    {
        /// <summary>
        /// Define o arquivo de relatório do dia, ao lado do log diário na pasta logs.
        /// </summary>
        public static void InicializarPrograma()
        {
            string caminho = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "logs");
            Directory.CreateDirectory(caminho);
            Log.NomeArquivoRelatorio = Path.Combine(caminho, "relatorio_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }

        public static string ObterNumeroVersao(bool registrarNoLog)
        {
            string versao = Estatico.VersaoDoPrograma;
            if (registrarNoLog)
            {
                Log.Information("Versão " + versao);
            }
            return versao;
        }

        /// <summary>
        /// Verdadeiro com o depurador anexado ou quando o Visual Studio iniciou o programa, pois ele
        /// repassa a variável de ambiente VisualStudioVersion.
        /// </summary>
        public static bool IsRunningInVisualStudio()
        {
            return Debugger.IsAttached || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("VisualStudioVersion"));
        }
    }
}
