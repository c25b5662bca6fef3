namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// Informação capturada pelo Dalnevia no documento, como Periodo ou Vencimento.
    /// </summary>
    public class MetadadoTipoDocumentoDalneviaDto
    {
        public string Nome { get; set; } = null;

        public string Valor { get; set; } = null;
    }
}
