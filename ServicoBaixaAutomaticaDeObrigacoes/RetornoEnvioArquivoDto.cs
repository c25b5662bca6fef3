namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// Retorno do envio do arquivo para a baixa da tarefa.
    /// </summary>
    public class RetornoEnvioArquivoDto
    {
        public string message { get; set; }

        public DadosRetornoEnvioArquivoDto dados { get; set; }
    }

    public class DadosRetornoEnvioArquivoDto
    {
        public string nomeCliente { get; set; }

        public string nomeTipoDocumento { get; set; }

        public string anomes { get; set; }
    }
}
