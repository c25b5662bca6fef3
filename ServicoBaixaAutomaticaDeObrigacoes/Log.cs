using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// Static logger. Each call appends to a log file named by the current day under a "logs"
    /// folder next to the executable, and also echoes the line to the terminal window when one is
    /// open.
    /// </summary>
    public static class Log
    {
        static StringBuilder Textos { get; set; } = new StringBuilder();

        public static string NomeArquivoRelatorio { get; set; }

        /// <summary>
        /// Adiciona no arquivo de relatório as informações de referência
        /// </summary>
        /// <param name="conteudo"></param>
        public static void AdicionarLinhasAoRelatorio(string conteudo)
        {
            // Null or empty content is ignored, so no blank lines are ever appended to the report
            // file.
            if (string.IsNullOrEmpty(conteudo))
                return;

            // NomeArquivoRelatorio must be set before the first call; the file is opened and
            // closed on every call.
            using (StreamWriter sw = File.AppendText(NomeArquivoRelatorio))
            {
                sw.WriteLine(conteudo);
            }
        }

        /// <summary>
        /// Cria ou retorna o Streamer para ser utilizado
        /// Cria e nomeia de acordo com a data
        /// </summary>
        /// <returns></returns>
        private static StreamWriter StreamArquivoLog()
        {
            // The folder comes from the assembly location, not the working directory, which for a
            // Windows service is usually the system folder.
            string enderecoExecutavel = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string caminho = Path.Combine(enderecoExecutavel, "logs");
            if (!Directory.Exists(caminho))
            {
                Directory.CreateDirectory(caminho);
            }
            // One file per calendar day, e.g. "log_20240131.txt"; a run that crosses midnight
            // continues in the next day's file.
            string data = DateTime.Now.ToString("yyyyMMdd");
            string arquivo = Path.Combine(caminho, "log_" + data + ".txt");
            StreamWriter sw = File.AppendText(arquivo);
            return sw;
        }

        public static void Information(string texto)
        {
            Gravar(texto, "INFO", null);
        }

        public static void Error(string texto, Exception ex = null)
        {
            Gravar(texto, "ERRO", ex);
        }

        public static void Warning(string texto)
        {
            Gravar(texto, "ALERTA", null);
        }

        public static void Gravar(string texto, string prefixo = "INFO", Exception ex = null)
        {
            // Spins until the shared buffer is empty, because each write flushes the whole buffer
            // and then resets it.
            while (Textos.Length > 0) // aguardar a escrita dos logs em memoria
            {
                // só aguarda
            }

            string dia = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            texto = $"[{dia}] {prefixo} {texto}";
            if (ex != null)
            {
                texto = texto + Environment.NewLine + EstruturarExcecao(ex);
            }
            // Trimmed so that an exception text ending in a line break does not leave a blank line
            // in the file.
            Textos.AppendLine(texto.Trim());

            if (Program.InstanciaDoTerminal != null)
            {
                Program.InstanciaDoTerminal.AdicionarItemListBox(texto.Trim());
            }

            // Write the buffer first and then replace it; the spin loop above waits for this
            // reset.
            using (StreamWriter log = StreamArquivoLog())
            {
                log.Write(Textos.ToString());
                Textos = new StringBuilder();
            }
        }

        /// <summary>
        /// Estrutura a excessão com todas inner exceptions em tipo string
        /// </summary>
        /// <param name="excecao"></param>
        /// <param name="completo"></param>
        /// <returns></returns>
        public static string EstruturarExcecao(Exception excecao, bool completo = true)
        {
            // With completo true the output contains "<br>" markers, so the text can be shown as
            // HTML.
            StringBuilder mensagemExceção = new StringBuilder();
            if (excecao != null)
            {
                if (completo)
                {
                    if (excecao.Data != null)
                    {
                        foreach (object key in excecao.Data.Keys)
                        {
                            if (key != null && excecao.Data[key] != null)
                            {
                                mensagemExceção.AppendLine("<br>");
                                mensagemExceção.AppendLine(key.ToString() + " = " + excecao.Data[key].ToString());
                            }
                        }
                    }
                    if (excecao.StackTrace != null)
                    {
                        // TargetSite is read only when a stack trace exists, because a thrown
                        // exception always has a stack trace.
                        mensagemExceção.AppendLine("TargetSite: " + excecao.TargetSite.ToString());
                    }
                    mensagemExceção.AppendLine("Exception Type: " + excecao.GetType().ToString());
                    mensagemExceção.AppendLine("Exception: " + excecao.Message);
                    if (excecao.Source != null)
                    {
                        mensagemExceção.AppendLine("Source: " + excecao.Source);
                    }
                    if (excecao.StackTrace != null)
                    {
                        mensagemExceção.AppendLine("<br>");
                        mensagemExceção.AppendLine("Stack Trace:" + excecao.StackTrace);
                    }
                    if (excecao.InnerException != null)
                    {
                        // Inner exceptions are always formatted in full here, whatever completo
                        // was at this level.
                        string mensagem = EstruturarExcecao(excecao.InnerException);
                        mensagemExceção.AppendLine("Inner Exception:<br>");
                        mensagemExceção.AppendLine(mensagem);
                    }
                }
                else
                {
                    mensagemExceção.AppendLine(excecao.Message);
                    if (excecao.InnerException != null)
                    {
                        string mensagem = EstruturarExcecao(excecao.InnerException, completo);
                        mensagemExceção.AppendLine(mensagem);
                    }
                }
            }
            return mensagemExceção.ToString();
        }
    }
}
