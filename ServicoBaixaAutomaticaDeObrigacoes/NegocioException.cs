using System;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// Erro de regra de negócio: o arquivo vai para Erro com a mensagem, sem ser tratado como falha do programa.
    /// </summary>
    public class NegocioException : Exception
    {
        public NegocioException(string mensagem) : base(mensagem)
        {
        }

        public NegocioException(string mensagem, Exception excecaoInterna) : base(mensagem, excecaoInterna)
        {
        }
    }
}
