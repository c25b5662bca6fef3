using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using System.ServiceProcess;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    public static class Estatico
    {
        /// <summary>
        /// Compares only the parent folders, ignoring case, so file names may differ; relative
        /// paths resolve against the current directory.
        /// </summary>
        public static Boolean VerificarSeArquivosEstaoNoMesmoLocal(String caminho1, String caminho2)
        {
            String path1 = Path.GetFullPath(caminho1);
            String path2 = Path.GetFullPath(caminho2);
            return Path.GetDirectoryName(path1).Equals(Path.GetDirectoryName(path2), StringComparison.OrdinalIgnoreCase);
        }

        public static string VersaoDoPrograma
        {
            get
            {
                string versao = "";
                // Uses the ClickOnce version when deployed that way; otherwise, or if that comes
                // back empty, falls back to the product version.
                if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed
                    && System.Deployment.Application.ApplicationDeployment.CurrentDeployment != null)
                {
                    versao = System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion?.ToString();
                }
                if (string.IsNullOrEmpty(versao))
                {
                    versao += System.Windows.Forms.Application.ProductVersion;
                }
                return versao;
            }
        }
        public static string NomeDoPrograma
        {
            get
            {
                string nome = System.Windows.Forms.Application.ProductName;
                if (!string.IsNullOrEmpty(Estatico.VersaoDoPrograma))
                {
                    nome += string.Format(" ({0})", Estatico.VersaoDoPrograma);
                }
                return nome;
            }
        }
        /// <summary>
        /// Sleeps in one-second steps and pumps Windows messages between them so a form stays
        /// responsive; zero or negative waits not at all.
        /// </summary>
        public static void Aguardar(Int32 segundos = 1)
        {
            for (Int32 i = 0; i < segundos; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(1000);
            }
        }
        public static void Aguardar(TimeSpan tempo)
        {
            // Truncates to whole seconds: 2.9 s waits 2 s, and anything under 1 s waits none.
            Aguardar((Int32)tempo.TotalSeconds);
        }
        public static String ObterPastaDownloads()
        {
            String downloadsPath = System.Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            downloadsPath = Path.Combine(downloadsPath, "Downloads");
            return downloadsPath;
        }

        /// <summary>
        /// Splits objects written back to back by counting braces, e.g. "{a}{b}" gives "{a}" and
        /// "{b}". Braces inside string values count too, and an unclosed tail is dropped.
        /// </summary>
        public static List<String> SplitJsonObjects(String input)
        {
            // Lista para armazenar os objetos JSON individuais
            List<String> jsonObjects = new List<String>();

            // Variáveis para controle do parser
            Int32 depth = 0; // Rastreia o nível de aninhamento
            Int32 start = 0; // Marca o início de um objeto JSON

            for (Int32 i = 0; i < input.Length; i++)
            {
                // Incrementa ou decrementa a profundidade de aninhamento
                if (input[i] == '{') depth++;
                else if (input[i] == '}') depth--;

                // Se a profundidade retorna a 0, encontramos o fim de um objeto JSON
                if (depth == 0 && i > start)
                {
                    String jsonObject = input.Substring(start, i - start + 1).Trim();
                    jsonObjects.Add(jsonObject);
                    start = i + 1; // Atualiza o ponto de início para o próximo JSON
                }
            }

            // Retorna a lista de objetos JSON extraídos
            return jsonObjects;
        }
    }
}
