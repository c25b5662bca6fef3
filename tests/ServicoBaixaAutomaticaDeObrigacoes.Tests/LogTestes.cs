using System;
using System.IO;
using Xunit;

namespace ServicoBaixaAutomaticaDeObrigacoes.Tests
{
    public class LogTestes
    {
        private static readonly string PastaLogs = Path.Combine(Path.GetDirectoryName(typeof(Log).Assembly.Location), "logs");

        [Fact]
        public void GravaNoArquivoDoDiaENoRelatorio()
        {
            Aplicacao.InicializarPrograma();
            string marca = Guid.NewGuid().ToString();

            Log.Warning("alerta " + marca);
            Log.AdicionarLinhasAoRelatorio("relatorio " + marca);
            Log.AdicionarLinhasAoRelatorio("");

            Assert.Contains("ALERTA alerta " + marca, File.ReadAllText(Path.Combine(PastaLogs, "log_" + DateTime.Now.ToString("yyyyMMdd") + ".txt")));
            Assert.EndsWith("relatorio " + marca + Environment.NewLine,
                File.ReadAllText(Path.Combine(PastaLogs, "relatorio_" + DateTime.Now.ToString("yyyyMMdd") + ".txt")));
        }

        [Fact]
        public void EstruturaAExcecaoComAInterna()
        {
            Exception excecao = new NegocioException("externa", new InvalidOperationException("interna"));

            string completo = Log.EstruturarExcecao(excecao);

            Assert.Contains("Exception Type: ServicoBaixaAutomaticaDeObrigacoes.NegocioException", completo);
            Assert.Contains("Inner Exception:<br>", completo);
            Assert.Contains("Exception: interna", completo);
            Assert.Equal("externa" + Environment.NewLine + "interna" + Environment.NewLine + Environment.NewLine, Log.EstruturarExcecao(excecao, false));
        }
    }
}
