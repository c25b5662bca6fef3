namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// Retorno da autenticação na API.
    /// </summary>
    public class UsuarioCytanoOnlineDto
    {
        public string token { get; set; }
    }
}
