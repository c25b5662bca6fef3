using System;
using System.Collections.Generic;
using System.Deployment.Application;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// Static helpers for paths, the program version and name, waiting, and splitting JSON text.
    /// </summary>
    public static class Estatico
    {
        /// <summary>
        /// Verificar se caminhos estão no mesmo local
        /// </summary>
        /// <param name="caminho1"></param>
        /// <param name="caminho2"></param>
        /// <returns></returns>
        public static bool VerificarSeArquivosEstaoNoMesmoLocal(string caminho1, string caminho2)
        {
            string caminhoCompleto1 = Path.GetFullPath(caminho1);
            string caminhoCompleto2 = Path.GetFullPath(caminho2);
            return Path.GetDirectoryName(caminhoCompleto1).Equals(Path.GetDirectoryName(caminhoCompleto2), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Apresenta a versão do programa presente no deploy
        /// </summary>
        public static string VersaoDoPrograma
        {
            get
            {
                string versao = "";
                // The ClickOnce version is used when the app is network-deployed; otherwise the
                // assembly product version is used.
                if (ApplicationDeployment.IsNetworkDeployed && ApplicationDeployment.CurrentDeployment != null)
                {
                    versao += ApplicationDeployment.CurrentDeployment.CurrentVersion?.ToString();
                }
                if (string.IsNullOrEmpty(versao))
                {
                    versao += System.Windows.Forms.Application.ProductVersion;
                }
                return versao;
            }
        }

        /// <summary>
        /// Apresenta o nome do programa associado a versão
        /// </summary>
        public static string NomeDoPrograma
        {
            get
            {
                string nomePrograma = System.Windows.Forms.Application.ProductName;
                if (!string.IsNullOrEmpty(VersaoDoPrograma))
                {
                    nomePrograma += string.Format(" ({0})", VersaoDoPrograma);
                }
                return nomePrograma;
            }
        }

        /// <summary>
        /// Aguardar tempo em segundos
        /// </summary>
        /// <param name="segundos"></param>
        public static void Aguardar(int segundos = 1)
        {
            // Whole seconds only: a TimeSpan of 2.9 s waits 2 s, and anything under 1 s does not
            // wait at all. DoEvents keeps a form responsive during the wait.
            for (int i = 0; i < segundos; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Aguardar tempo através de um TimeSpan
        /// </summary>
        /// <param name="tempo"></param>
        public static void Aguardar(TimeSpan tempo)
        {
            Aguardar((int)tempo.TotalSeconds);
        }

        /// <summary>
        /// Retornar a pasta padrão para Downloads do usuário do computador
        /// </summary>
        /// <returns></returns>
        public static string ObterPastaDownloads()
        {
            // Under LocalSystem this resolves to that account's profile, not to an interactive
            // user's profile.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        }

        /// <summary>
        /// Como o JSON vem bagunçado de arrays com objetos é preciso fazer um split
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static List<string> SplitJsonObjects(string input)
        {
            var result = new List<string>();
            int braceCount = 0;
            int lastSplit = 0;

            for (int i = 0; i < input.Length; i++)
            {
                // Braces are counted without regard to strings, so a brace inside a JSON string
                // value moves the split points.
                if (input[i] == '{') braceCount++;
                else if (input[i] == '}') braceCount--;

                // Each time the depth returns to zero, a top-level chunk closes. Commas and
                // brackets between objects become separate chunks, e.g. "[{a},{b}]" yields "[{a}",
                // ",{b}" and "]".
                if (braceCount == 0 && i > lastSplit)
                {
                    string chunk = input.Substring(lastSplit, i - lastSplit + 1).Trim();
                    result.Add(chunk);
                    lastSplit = i + 1;
                }
            }
            return result;
        }
    }
}
