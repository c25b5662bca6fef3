using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace ServicoBaixaAutomaticaDeObrigacoes.Tests
{
    public class ParserConteudoTestes
    {
        private const string Guia = "DARF\r\nCódigo  da Receita 0561\nVencimento 31/01/2024 Total R$ 10,00";

        [Fact]
        public void CapturaDepoisEAntesDaSentencaIgnorandoAcentosCaixaEQuebras()
        {
            Assert.Equal("0561", ParserConteudo.Capturar(Guia, "CODIGO DA RECEITA", 5));
            Assert.Equal("0561", ParserConteudo.Capturar<string>(Guia, "vencimento", -5));
            Assert.Equal("0561 vencimento 31/01/2024 total r$ 10,00", ParserConteudo.Capturar(Guia, "código da receita").Trim());
        }

        [Fact]
        public void SentencaAusenteGeraExcecaoOuDevolveVazio()
        {
            Assert.Throws<NegocioException>(() => ParserConteudo.Capturar(Guia, "multa", 5));
            Assert.Throws<NegocioException>(() => ParserConteudo.Capturar(Guia, "multa"));
            Assert.Equal("", ParserConteudo.Capturar(Guia, "multa", 5, false));
            Assert.Equal(new DateTime(2020, 5, 1), ParserConteudo.Capturar(Guia, "multa", false, false, new DateTime(2020, 5, 1)));
        }

        [Fact]
        public void DataEmDiaMesAnoQualquerQueSejaACultura()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            Assert.Equal(new DateTime(2024, 1, 31), ParserConteudo.Capturar(Guia, "Vencimento", true));
        }

        [Fact]
        public void PadroesDeCnpjCpfEDataPelaPosicao()
        {
            string texto = "CNPJ 12.345.678/0001-90 e 98.765.432/0001-10, CPF 123.456.789-09, de 01/02/2024 a 28/02/2024";

            Assert.Equal("98.765.432/0001-10", ParserConteudo.PegarCNPJ(texto, 2));
            Assert.Equal("98.765.432/0001-10", ParserConteudo.PegarCNPJ(texto, 5));
            Assert.Equal("123.456.789-09", ParserConteudo.PegarCPF(texto));
            Assert.Equal("01/02/2024", ParserConteudo.PegarData(texto));
            Assert.Equal("", ParserConteudo.PegarCPF("sem documento"));
        }

        [Fact]
        public void CodigoDaReceitaViraCodigoDarf()
        {
            Assert.Equal(5014, ParserConteudo.RetornarCodigoReceitaDARF("2985"));
            Assert.Equal(5006, ParserConteudo.RetornarCodigoReceitaDARF("0561"));
            Assert.Equal(5013, ParserConteudo.RetornarCodigoReceitaDARF("6912"));
            Assert.Equal(0, ParserConteudo.RetornarCodigoReceitaDARF("561"));
        }
    }
}
