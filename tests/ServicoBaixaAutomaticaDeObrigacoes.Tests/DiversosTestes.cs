using System.ComponentModel;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using Xunit;

namespace ServicoBaixaAutomaticaDeObrigacoes.Tests
{
    public class DiversosTestes
    {
        [Fact]
        public void SeparaObjetosJsonEmSequencia()
        {
            Assert.Equal(new[] { "{\"a\":1}", "{\"b\":{\"c\":2}}" }, Estatico.SplitJsonObjects("{\"a\":1}{\"b\":{\"c\":2}}{\"d\":"));
        }

        [Fact]
        public void PdfDeHtmlVoltaComoTextoEJuntaPaginas()
        {
            string pasta = Ambiente.NovaPasta();
            string primeiro = Path.Combine(pasta, "1.pdf"), segundo = Path.Combine(pasta, "2.pdf"), juntos = Path.Combine(pasta, "juntos.pdf");
            PDF.ConverterDeHtml("<p>Primeira linha</p><p>Segunda linha</p>", primeiro);
            PDF.ConverterDeHtml("<p>Outra</p>", segundo);

            Assert.Equal("Primeira linha Segunda linha", PDF.ConverterParaTexto(primeiro).Trim());
            PDF.Merge(juntos, new[] { primeiro, segundo, Path.Combine(pasta, "ausente.pdf") }, true);

            Assert.Equal(2, new PdfReader(juntos).NumberOfPages);
            Assert.False(File.Exists(primeiro));
        }

        [Fact]
        public void TerminalMostraVersaoNoTituloEAsLinhasDoLog()
        {
            using (TerminalUI terminal = new TerminalUI())
            {
                terminal.Show();
                Program.InstanciaDoTerminal = terminal;
                try
                {
                    Log.Information("linha do terminal");
                    Application.DoEvents();

                    Assert.Equal("Monitorando Arquivos :: Versão " + Estatico.VersaoDoPrograma, terminal.Text);
                    Assert.EndsWith("INFO linha do terminal", (string)terminal.Controls.OfType<ListBox>().Single().Items[0]);
                }
                finally
                {
                    Program.InstanciaDoTerminal = null;
                }
            }
        }

        [Fact]
        public void InstaladorEncontradoComoOInstallutilRegistraOServico()
        {
            var instalador = (System.Configuration.Install.Installer)System.Activator.CreateInstance(typeof(Log).Assembly.GetTypes()
                .Single(t => t.GetCustomAttributes(typeof(RunInstallerAttribute), false).Contains(RunInstallerAttribute.Yes)));

            Assert.Equal("ServicoBaixaAutomaticaDeObrigacoesService", instalador.Installers.OfType<ServiceInstaller>().Single().ServiceName);
        }
    }
}
