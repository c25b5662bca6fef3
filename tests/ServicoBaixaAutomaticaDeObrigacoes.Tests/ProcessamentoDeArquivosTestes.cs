using System.IO;
using Xunit;

namespace ServicoBaixaAutomaticaDeObrigacoes.Tests
{
    public class ProcessamentoDeArquivosTestes
    {
        [Fact]
        public void DalneviaSemResponderDaStatus3ComOMotivo()
        {
            string arquivo = Path.Combine(Ambiente.NovaPasta(), "guia.txt");
            File.WriteAllText(arquivo, "Guia do FGTS");
            ProcessamentoDeArquivos processamento = new ProcessamentoDeArquivos();

            processamento.Enviar(arquivo);

            Assert.Equal(3, processamento.RespostaDalnevia.Status);
            Assert.StartsWith("Erro na identificação pelo Dalnevia: ", processamento.RespostaDalnevia.Mensagem);
        }
    }
}
