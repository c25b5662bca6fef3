/*
 * Stores the service's settings as JSON in a .cfg file beside the program and reads them back with
 * validation. Salvar fills an empty destination folder from the monitored folder before writing.
 * Carregar reads the file, gathers every missing or invalid setting into one message, throws it
 * when asked to, and raises the sync interval to at least 60. Both methods get the path from
 * ObterNomeArquivo, so they share one file.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using System.Diagnostics;
using System.Text;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    public class Configuracao
    {
        public String PastaLocalMonitoramento { get; set; }
        public String PastaDestinoProcessamento { get; set; }
        public String Usuario { get; set; }
        public String Senha { get; set; }
        public String Sub { get; set; }
        public String MascaraDaPastaSalvamentoSucesso { get; set; }
        /// <summary>
        /// The default of 60 is also the floor applied in Carregar, so a stored 30 comes back as
        /// 60.
        /// </summary>
        public Int32 TempoSincronismo { get; set; } = 60;
        public Boolean AvancarTarefaAoInvesDeBaixar { get; set; } = false;
        public Boolean NaoBaixarTarefa { get; set; } = false;

        public Configuracao()
        {
        }

        private static String ObterNomeArquivo()
        {
            // Resolves in the program's own folder, so both programs read the same file only
            // when installed in one folder.
            String path = AppDomain.CurrentDomain.BaseDirectory;
            String caminho = Path.Combine(path, "ServicoBaixaAutomaticaDeObrigacoes.cfg");
            return caminho;
        }

        public void Salvar()
        {
            String caminho = ObterNomeArquivo();

            // The destination is filled only when it is empty and a monitored folder is set; if
            // both are empty, nothing changes.
            if (String.IsNullOrEmpty(this.PastaDestinoProcessamento) && !String.IsNullOrEmpty(this.PastaLocalMonitoramento))
            {
                this.PastaDestinoProcessamento = this.PastaLocalMonitoramento;
            }

            // Every public property is written, Senha included, as one JSON object.
            String json = JsonConvert.SerializeObject(this);
            File.WriteAllText(caminho, json);
        }

        /// <summary>
        /// The first flag decides whether a missing file quietly returns defaults; the second
        /// decides whether the collected errors throw or are dropped.
        /// </summary>
        public static Configuracao Carregar(Boolean gerarExceptionSeNaoExistir = true, Boolean gerarException = true)
        {

            StringBuilder erros = new StringBuilder();
            Configuracao configuracao = new Configuracao();

            String caminho = ObterNomeArquivo();
            if (!File.Exists(caminho)) {
                if (!gerarExceptionSeNaoExistir)
                {
                    return configuracao;
                }
                // Adding this message makes erros non-empty, which skips the read below and keeps
                // the default object.
                erros.AppendLine("O Configurador precisa ser executado antes.");
            }

            if (erros.Length == 0)
            {
                String json = File.ReadAllText(caminho);
                configuracao = JsonConvert.DeserializeObject<Configuracao>(json);

                // Checks add to erros instead of stopping at the first one, so a single exception
                // lists every problem.
                if (String.IsNullOrEmpty(configuracao.PastaLocalMonitoramento))
                {
                    erros.AppendLine("A pasta para monitoramento de arquivos não foi configurada.");
                }
                else
                {
                    if (!Directory.Exists(configuracao.PastaLocalMonitoramento))
                    {
                        erros.AppendLine("A pasta para monitoramento de arquivos " + configuracao.PastaLocalMonitoramento + " não existe.");
                    }
                }

                if (String.IsNullOrEmpty(configuracao.Sub))
                {
                    erros.AppendLine("O Sub não foi configurado.");
                }
                if (String.IsNullOrEmpty(configuracao.Usuario))
                {
                    erros.AppendLine("O Usuário não foi configurado.");
                }
                if (String.IsNullOrEmpty(configuracao.Senha))
                {
                    erros.AppendLine("A Senha não foi configurado.");
                }
            }

            // Example: a missing file with gerarException false returns the defaults, with
            // TempoSincronismo at 60.
            if (erros.Length > 0 & gerarException)
            {
                throw new Exception(erros.ToString());
            }

            // This runs even when errors were ignored.
            if (configuracao.TempoSincronismo < 60)
            {
                configuracao.TempoSincronismo = 60;
            }

            return configuracao;
        }
    }
}
