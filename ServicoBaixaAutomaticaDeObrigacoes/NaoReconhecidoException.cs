using System;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// O arquivo não foi reconhecido pelo Dalnevia e vai para NaoCatalogado.
    /// </summary>
    public class NaoReconhecidoException : Exception
    {
        public NaoReconhecidoException(string mensagem) : base(mensagem)
        {
        }
    }
}
