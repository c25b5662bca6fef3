using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace ServicoBaixaAutomaticaDeObrigacoes.Tests
{
    public class ServicoTestes : IClassFixture<ServidoresSimulados>
    {
        private readonly ServidoresSimulados _servidores;

        public ServicoTestes(ServidoresSimulados servidores)
        {
            _servidores = servidores;
            Aplicacao.InicializarPrograma();
        }

        private static void CriarArquivos(string pasta)
        {
            PDF.ConverterDeHtml("<p>Documento de Arrecadação do Simples Nacional</p><p>CNPJ 12.345.678/0001-90</p>" +
                                "<p>Período de Apuração: 01/2024</p><p>Vencimento 20/02/2024</p>", Path.Combine(pasta, "Guia  Ácme.pdf"));
            PDF.ConverterDeHtml("<p>Documento de Arrecadação de Receitas Federais</p><p>CNPJ 99.999.999/0001-99</p>" +
                                "<p>Período de Apuração: 02/2024</p>", Path.Combine(pasta, "darf.pdf"));
            PDF.ConverterDeHtml("<p>Guia de Recolhimento do ISS</p><p>CNPJ 12.345.678/0001-90</p><p>Competência 03/2024</p>",
                                Path.Combine(pasta, "iss.pdf"));
            File.WriteAllText(Path.Combine(pasta, "outro.txt"), "Texto de nenhum tipo conhecido.");
        }

        [Fact]
        public void PassagemPelaPastaMoveCadaArquivoConformeOResultado()
        {
            string pasta = Ambiente.NovaPasta();
            Ambiente.SalvarConfiguracao(pasta);
            CriarArquivos(pasta);

            new ServicoBaixaAutomaticaDeObrigacoes().AtivarMonitoramentoDePasta(true);

            Assert.True(File.Exists(Path.Combine(pasta, "Sucesso", "Padaria Pao Quente Ltda", "DAS Simples Nacional", "01-2024", "Guia Acme.pdf")));
            Assert.True(File.Exists(Path.Combine(_servidores.PastaArquivos, "Guia Acme.pdf")));
            Assert.True(File.Exists(Path.Combine(pasta, "NaoCatalogado", "outro.txt")));
            Assert.Equal(new[] { "darf_Erro_ Nenhum cliente encontrado para o documento 9.pdf", "iss_codigodoprocessonaocadastrado.pdf" },
                Directory.GetFiles(Path.Combine(pasta, "Erro")).Select(Path.GetFileName).OrderBy(nome => nome));
            Assert.Empty(Directory.GetFiles(pasta));
            Assert.Contains("Tipo de documento: 101 - DAS Simples Nacional", File.ReadAllText(Log.NomeArquivoRelatorio));
        }

        [Fact]
        public void SenhaErradaLevaOsArquivosParaErro()
        {
            string pasta = Ambiente.NovaPasta();
            Ambiente.SalvarConfiguracao(pasta, "errada");
            CriarArquivos(pasta);

            new ServicoBaixaAutomaticaDeObrigacoes().AtivarMonitoramentoDePasta(true);

            Assert.Equal(3, Directory.GetFiles(Path.Combine(pasta, "Erro")).Length);
            Assert.False(Directory.Exists(Path.Combine(pasta, "Sucesso")));
        }

        [Fact]
        public void FalhaAoMoverParaErroNaoInterrompeAPassagem()
        {
            string pasta = Ambiente.NovaPasta();
            Ambiente.SalvarConfiguracao(pasta);
            CriarArquivos(pasta);
            File.WriteAllText(Path.Combine(pasta, "Erro"), "");

            new ServicoBaixaAutomaticaDeObrigacoes().AtivarMonitoramentoDePasta(true);

            Assert.True(File.Exists(Path.Combine(pasta, "NaoCatalogado", "outro.txt")));
            Assert.True(File.Exists(Path.Combine(pasta, "darf.pdf")));
        }

        [Fact]
        public void SemPastaDestinoOSucessoVaiParaASubpastaSucesso()
        {
            string pasta = Ambiente.NovaPasta();
            Configuracao configuracao = Ambiente.SalvarConfiguracao(pasta);
            configuracao.PastaDestinoProcessamento = null;
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServicoBaixaAutomaticaDeObrigacoes.cfg"),
                JsonConvert.SerializeObject(configuracao));
            CriarArquivos(pasta);

            new ServicoBaixaAutomaticaDeObrigacoes().AtivarMonitoramentoDePasta(true);

            Assert.True(File.Exists(Path.Combine(pasta, "Sucesso", "Padaria Pao Quente Ltda", "DAS Simples Nacional", "01-2024", "Guia Acme.pdf")));
        }
    }
}
