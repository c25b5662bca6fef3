using System;
using static System.StringExtensions;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// Pulls values out of text extracted from PDFs, either by searching for a label sentence or by
    /// matching character patterns.
    /// </summary>
    public class ParserConteudo
    {
        /// <summary>
        /// Este método irá procurar na sentenceBusca uma informação no conteudoOrigem e irá pular de acordo com o tamanhoApos
        /// Independente do valor dos parameteros que contém o conteúdo, valores serão ajustados para caixa baixa, sem acentos, sem quebra de linhas e sem espaços duplicados
        /// </summary>
        /// <param name="conteudoOrigem">Contéudo que será buscado</param>
        /// <param name="sentencaBusca">Onde será procurado</param>
        /// <param name="tamanhoApos">Irá desconsiderar até o tamanho especificado após onde foi encontrada a sentença</param>
        /// <param name="gerarExcecaoSeNaoEncontrar">Deseja receber uma exceção caso não encontre o texto da busca? Padrão: true</param>
        /// <returns></returns>
        public static string Capturar(string conteudoOrigem, string sentencaBusca, int tamanhoApos, bool gerarExcecaoSeNaoEncontrar = true)
        {
            // Position 1 means the first occurrence of the label.
            int posicao = 1;
            string informacao = Capturar<string>(conteudoOrigem, sentencaBusca, tamanhoApos, gerarExcecaoSeNaoEncontrar, posicao);
            // Callers always get a trimmed string, never null, even when the label was not found
            // and no exception was requested.
            informacao = informacao ?? ""; // trocar o nulo por vazio
            informacao = informacao.Trim();
            return informacao;
        }

        /// <summary>
        /// Retorna todo o conteúdo normalizado que vem após a sentença de busca
        /// </summary>
        /// <exception cref="NegocioException">Quando a sentença não é encontrada</exception>
        public static string Capturar(string conteudoOrigem, string sentencaBusca)
        {
            conteudoOrigem = Normalizar(conteudoOrigem);
            sentencaBusca = Normalizar(sentencaBusca);
            int ie = conteudoOrigem.IndexOf(sentencaBusca);
            if (ie == -1)
            {
                throw new NegocioException($"Não foi encontrada a sentença: {sentencaBusca}");
            }
            return conteudoOrigem.Substring(ie + sentencaBusca.Length);
        }

        private static string Normalizar(string conteudo)
        {
            const bool SqueezeWhiteSpaces = true;
            return conteudo.RemoverQuebraLinha(SqueezeWhiteSpaces).ToLowerInvariant().RemoverAcentos().RemoverEspacosEntrePalavras();
        }

        /// <summary>
        /// Traduzir código da receita que vem do SEFIN para código DARF
        /// </summary>
        /// <param name="codigoReceita"></param>
        /// <returns></returns>
        public static int RetornarCodigoReceitaDARF(string codigoReceita)
        {
            // Codes are compared as exact strings, so leading zeros matter: "0561" matches but
            // "561" does not.
            if ((codigoReceita == "1082") || (codigoReceita == "1099") || (codigoReceita == "1138") || (codigoReceita == "2985"))
            {
                return 5014;
            }
            else if ((codigoReceita == "2172") || (codigoReceita == "5856"))
            {
                return 5004;
            }
            else if ((codigoReceita == "2372"))
            {
                return 5005;
            }
            else if ((codigoReceita == "0561"))
            {
                return 5006;
            }
            else if ((codigoReceita == "1708") || (codigoReceita == "1162"))
            {
                return 5007;
            }
            else if ((codigoReceita == "3208"))
            {
                return 5008;
            }
            else if ((codigoReceita == "5952"))
            {
                return 5009;
            }
            else if ((codigoReceita == "5123"))
            {
                return 5010;
            }
            else if ((codigoReceita == "2089"))
            {
                return 5011;
            }
            else if ((codigoReceita == "1734"))
            {
                return 5012;
            }
            else if ((codigoReceita == "8109") || (codigoReceita == "6912"))
            {
                return 5013;
            }

            // Zero means the code has no mapping, and the caller has to handle it.
            return 0; //"IMPORTANTE INFORMAR O NUMERO DA RECEITA";
        }

        /// <summary>
        /// Buscar informações do CNPJ
        /// </summary>
        /// <param name="Conteudo"></param>
        /// <param name="posicao"></param>
        /// <returns></returns>
        public static string PegarCNPJ(string Conteudo, int posicao = 1)
        {
            string CNPJ = "";
            int I = 1;

            for (int p = 0; p < Conteudo.Length; p++)
            {
                // Matches the layout "NN.NNN.NNN/NNNN-NN": a dot at p, a dot at p+4, a slash at
                // p+8 and a dash at p+13, giving 18 characters that start at p-2. Only these
                // separators are checked, not the digits.
                if (Conteudo[p].Equals('.') && p >= 2 && p + 16 <= Conteudo.Length)
                {
                    if (Conteudo[p + 4].Equals('.'))
                    {
                        if (Conteudo[p + 4 + 4].Equals('/'))
                        {
                            if (Conteudo[p + 4 + 4 + 5].Equals('-'))
                            {
                                // When the requested position is larger than the number of
                                // matches, the last match is returned; with no match the result is
                                // "".
                                CNPJ = Conteudo.Substring(p - 2, 18);
                                // posicao da leitura
                                if (posicao == I)
                                {
                                    break;
                                }
                                I++;
                            }
                        }
                    }
                }
            }
            return CNPJ;
        }

        /// <summary>
        /// retornar CPF
        /// </summary>
        /// <param name="Conteudo"></param>
        /// <param name="posicao"></param>
        /// <returns></returns>
        public static string PegarCPF(string Conteudo, int posicao = 1)
        {
            string CPF = "";
            int I = 1;

            for (int p = 0; p < Conteudo.Length; p++)
            {
                // Layout "NNN.NNN.NNN-NN": dots at p and p+4 and a dash at p+8, giving 14
                // characters from p-3.
                if (Conteudo[p].Equals('.') && p >= 3 && p + 11 <= Conteudo.Length)
                {
                    if (Conteudo[p + 4].Equals('.'))
                    {
                        if (Conteudo[p + 4 + 4].Equals('-'))
                        {
                            // A CNPJ such as "12.345.678/0001-90" does not match this pattern,
                            // because a slash, not a dash, sits at p+8.
                            CPF = Conteudo.Substring(p - 3, 14);
                            // posicao da leitura
                            if (posicao == I)
                            {
                                break;
                            }
                            I++;
                        }
                    }
                }
            }
            return CPF;
        }

        public static string PegarData(string Conteudo, int posicao = 1)
        {
            string data = "";
            int I = 1;

            for (int p = 0; p < Conteudo.Length; p++)
            {
                // Layout "dd/MM/yyyy": slashes at p and p+3 give 10 characters from p-2, e.g.
                // "31/01/2024". When there are fewer matches than the requested position, the last
                // match wins.
                if (Conteudo[p].Equals('/') && p >= 2 && p + 8 <= Conteudo.Length)
                {
                    if (Conteudo[p + 3].Equals('/'))
                    {
                        data = Conteudo.Substring(p - 2, 10);
                        // posicao da leitura
                        if (posicao == I)
                        {
                            break;
                        }
                        I++;
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Este método irá procurar na sentenceBusca uma DATA no conteudoOrigem e irá identificar dias a frente de acordo com a quantidade de dias
        /// Independente do valor dos parameteros que contém o conteúdo, valores serão ajustados para caixa baixa, sem acentos, sem quebra de linhas e sem espaços duplicados
        /// </summary>
        /// <param name="conteudoOrigem">Contéudo que será buscado</param>
        /// <param name="sentencaBusca">Onde será procurado</param>
        /// <param name="gerarExcecaoSeNaoEncontrar">Deseja receber uma exceção caso não encontre o texto da busca? Padrão: true</param>
        /// <param name="emDias">Qual a quantidade de dias apurada? Padrão: false que é no formato dd/mm/yyyy</param>
        /// <returns></returns>
        public static DateTime Capturar(string conteudoOrigem, string sentencaBusca, bool gerarExcecaoSeNaoEncontrar = true, bool emDias = false, DateTime? dataPadrao = null)
        {
            // With emDias the value read after the label is a number of days counted from today,
            // e.g. "30 dias" gives today plus 30.
            DateTime data = dataPadrao.HasValue ? dataPadrao.Value : DateTime.Now;
            if (emDias)
            {
                string qtdDias = Capturar(conteudoOrigem, sentencaBusca, 5);
                int diasNumerico = Convert.ToInt32(qtdDias.SomenteNumeros());
                data = DateTime.Now.AddDays(diasNumerico);
            }
            else
            {
                // The 11 characters after the label include the separating space, e.g. "
                // 31/01/2024", and are converted by Conversor.ChangeType.
                data = Capturar<DateTime>(conteudoOrigem, sentencaBusca, 11, gerarExcecaoSeNaoEncontrar);
            }
            // Without the exception, a label that was not found comes back as MinValue and is
            // swapped for dataPadrao when one was given.
            if (data == DateTime.MinValue && dataPadrao.HasValue)
            {
                data = dataPadrao.Value;
            }
            return data;
        }

        /// <summary>
        /// Captura informações do conteúdo original baseado em uma sentença de busca e o tamanho para pular de acordo
        /// </summary>
        /// <param name="conteudoOrigem"></param>
        /// <param name="sentencaBusca"></param>
        /// <param name="tamanhoApos"></param>
        /// <param name="gerarExcecaoSeNaoEncontrar"></param>
        /// <returns></returns>
        public static T Capturar<T>(string conteudoOrigem, string sentencaBusca, int tamanhoApos, bool gerarExcecaoSeNaoEncontrar = true, int posicao = 1)
        {
            // Empty input or an empty label returns default(T) silently, even when
            // gerarExcecaoSeNaoEncontrar is true.
            T retorno = default(T);
            if (string.IsNullOrEmpty(conteudoOrigem) || string.IsNullOrEmpty(sentencaBusca))
            {
                return retorno;
            }
            // Both sides are normalized the same way, so matching ignores case, accents, line
            // breaks and repeated spaces; offsets then refer to the normalized text.
            conteudoOrigem = Normalizar(conteudoOrigem);
            sentencaBusca = Normalizar(sentencaBusca);

            int ie = conteudoOrigem.IndexOf(sentencaBusca);
            if (ie == -1)
            {
                if (gerarExcecaoSeNaoEncontrar)
                {
                    throw new NegocioException($"Não foi encontrada a sentença: {sentencaBusca}");
                }
                return retorno;
            }
            else  // do contrario vai pular para o proxima ocorrencia
            {
                if (posicao > 1)
                {
                    // hackeando aqui porque não consegui fazer trabalhar com os methodos do LINQ
                    ie = conteudoOrigem.IndexOf(sentencaBusca, conteudoOrigem.IndexOf(sentencaBusca) + (posicao - 1));
                    if (ie == -1)
                    {
                        if (gerarExcecaoSeNaoEncontrar)
                        {
                            throw new NegocioException($"Não foi encontrada a sentença: {sentencaBusca}");
                        }
                        return retorno;
                    }
                }
            }
            int tamanhoSentenca = sentencaBusca.Length;
            string informacao = "";
            // A negative length reads the characters before the label, e.g. -5 takes the 5
            // characters that end just before the match.
            if (tamanhoApos < 0)
            {
                informacao = conteudoOrigem.Substring(ie + tamanhoApos, tamanhoApos * -1);
            }
            else
            {
                // This throws when fewer than tamanhoApos characters follow the label.
                informacao = conteudoOrigem.Substring(ie + tamanhoSentenca, tamanhoApos);
            }
            retorno = (T)Conversor.ChangeType(informacao, typeof(T));
            return retorno;
        }
    }
}
