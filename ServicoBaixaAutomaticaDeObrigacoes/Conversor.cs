using System;
using System.Globalization;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    public static class Conversor
    {
        /// <summary>
        /// Converte o texto capturado para o tipo pedido, sem espaços nas pontas; datas no formato dd/MM/yyyy.
        /// </summary>
        public static object ChangeType(object valor, Type tipo)
        {
            if (valor is string texto)
            {
                valor = texto.Trim();
                if (tipo == typeof(DateTime))
                {
                    return DateTime.ParseExact((string)valor, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                }
            }
            return Convert.ChangeType(valor, tipo, CultureInfo.InvariantCulture);
        }
    }
}
