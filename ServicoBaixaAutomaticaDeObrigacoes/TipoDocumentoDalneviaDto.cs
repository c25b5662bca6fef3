namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// Each property starts as null and stays null until it is assigned.
    /// </summary>
    public class TipoDocumentoDalneviaDto
    {
        public string IdCaptura { get; set; } = null;

        public string IdTipoDocumento { get; set; } = null;

        public string TipoDocumento { get; set; } = null;

        public string CNPJ_CPF { get; set; } = null;

        public MetadadoTipoDocumentoDalneviaDto[] Metadados { get; set; } = null;
    }
}
