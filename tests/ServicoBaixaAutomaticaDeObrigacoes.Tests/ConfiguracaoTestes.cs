using System;
using System.IO;
using Xunit;

namespace ServicoBaixaAutomaticaDeObrigacoes.Tests
{
    public class ConfiguracaoTestes
    {
        [Fact]
        public void SemArquivoPedeOConfiguradorOuDevolveOPadrao()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServicoBaixaAutomaticaDeObrigacoes.cfg"));

            Exception erro = Assert.Throws<Exception>(() => Configuracao.Carregar());
            Assert.Equal("O Configurador precisa ser executado antes.", erro.Message.Trim());
            Assert.Equal(60, Configuracao.Carregar(false).TempoSincronismo);
        }

        [Fact]
        public void ListaTodosOsProblemasJuntos()
        {
            new Configuracao { PastaLocalMonitoramento = "/pasta/que/nao/existe" }.Salvar();

            Exception erro = Assert.Throws<Exception>(() => Configuracao.Carregar());

            Assert.Equal(new[]
            {
                "A pasta para monitoramento de arquivos /pasta/que/nao/existe não existe.",
                "O Sub não foi configurado.",
                "O Usuário não foi configurado.",
                "A Senha não foi configurado."
            }, erro.Message.Trim().Split(new[] { Environment.NewLine }, StringSplitOptions.None));
            Configuracao semValidar = Configuracao.Carregar(true, false);
            Assert.Equal("/pasta/que/nao/existe", semValidar.PastaDestinoProcessamento);
        }

        [Fact]
        public void TempoSincronismoTemMinimoDe60Segundos()
        {
            Configuracao configuracao = Ambiente.SalvarConfiguracao(Ambiente.NovaPasta());
            configuracao.TempoSincronismo = 30;
            configuracao.Salvar();

            Assert.Equal(60, Configuracao.Carregar().TempoSincronismo);
        }
    }
}
