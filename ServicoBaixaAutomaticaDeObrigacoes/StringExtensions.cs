using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System
{
    /// <summary>
    /// Tratamentos de texto usados na busca de conteúdo e nos nomes de arquivos e pastas.
    /// </summary>
    public static class StringExtensions
    {
        public static string RemoverAcentos(this string texto)
        {
            string decomposto = texto.Normalize(NormalizationForm.FormD);
            string semAcentos = new string(decomposto.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());
            return semAcentos.Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Troca cada sequência de espaços pelo separador e, com aparar, remove os espaços das pontas.
        /// </summary>
        public static string RemoverEspacosEntrePalavras(this string texto, string separador = " ", bool aparar = false)
        {
            if (aparar)
            {
                texto = texto.Trim();
            }
            return Regex.Replace(texto, " +", separador);
        }

        /// <summary>
        /// Troca as quebras de linha por espaço e, com comprimirEspacos, junta os espaços repetidos.
        /// </summary>
        public static string RemoverQuebraLinha(this string texto, bool comprimirEspacos)
        {
            texto = Regex.Replace(texto, "\r\n|\r|\n", " ");
            if (comprimirEspacos)
            {
                texto = Regex.Replace(texto, @"\s+", " ");
            }
            return texto;
        }

        public static string SomenteNumeros(this string texto)
        {
            return new string(texto.Where(char.IsDigit).ToArray());
        }

        public static string SomenteLetras(this string texto)
        {
            return new string(texto.Where(char.IsLetter).ToArray());
        }

        public static string Left(this string texto, int tamanho)
        {
            return texto.Length <= tamanho ? texto : texto.Substring(0, tamanho);
        }

        /// <summary>
        /// Remove do fim do texto todas as ocorrências seguidas do final informado.
        /// </summary>
        public static string TrimEnd(this string texto, string final, StringComparison comparacao)
        {
            while (!string.IsNullOrEmpty(final) && texto.EndsWith(final, comparacao))
            {
                texto = texto.Substring(0, texto.Length - final.Length);
            }
            return texto;
        }

        /// <summary>
        /// Nome sem acentos, sem caracteres proibidos no Windows e sem espaços repetidos; num caminho, só o nome
        /// do arquivo é tratado e a pasta fica como está.
        /// </summary>
        public static string NormalizarNomeDoArquivo(this string texto)
        {
            string nome = Regex.Replace(Path.GetFileName(texto).RemoverAcentos(), "[\\\\/:*?\"<>|]", "_");
            return Path.Combine(Path.GetDirectoryName(texto), nome.RemoverEspacosEntrePalavras(" ", true));
        }
    }
}
