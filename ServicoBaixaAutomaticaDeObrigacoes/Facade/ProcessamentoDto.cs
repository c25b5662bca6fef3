namespace ServicoBaixaAutomaticaDeObrigacoes.Facade
{
  /// <summary>
  /// Dados identificados no arquivo; o que não foi identificado fica nulo.
  /// </summary>
  public class ProcessamentoDto
  {
    public string IdentificacaoDoTipoDeArquivo { get; set; }
    public string CpfCnpj { get; set; }
    public string InscricaoEstadual { get; set; }
    public string InscricaoMunicipal { get; set; }
    /// <summary>
    /// MM/yyyy
    /// </summary>
    public string Periodo { get; set; }
    /// <summary>
    /// dd/MM/yyyy
    /// </summary>
    public string Vencimento { get; set; }
  }
}
