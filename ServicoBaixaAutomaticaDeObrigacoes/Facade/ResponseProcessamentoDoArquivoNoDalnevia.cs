/*
 * Carries one processing result: a numeric status, file name, message, report text and a metadata
 * object that is created up front, so it is not null unless reassigned.
 */
namespace ServicoBaixaAutomaticaDeObrigacoes.Facade
{
  public class ResponseProcessamentoDoArquivoNoDalnevia
  {
    public int Status { get; set; }
    public string NomeDoArquivo { get; set; }
    public string Mensagem { get; set; }
    public string Relatorio { get; set; }
    public ProcessamentoDto Metadados { get; set; } = new ProcessamentoDto();

    public ResponseProcessamentoDoArquivoNoDalnevia()
    {
    }
  }
}
