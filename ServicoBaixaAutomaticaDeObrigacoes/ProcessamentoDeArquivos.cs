using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using ServicoBaixaAutomaticaDeObrigacoes.Facade;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// Envia o arquivo ao Dalnevia para identificar o tipo de documento e os seus dados.
    /// </summary>
    public class ProcessamentoDeArquivos
    {
        public ResponseProcessamentoDoArquivoNoDalnevia RespostaDalnevia { get; } = new ResponseProcessamentoDoArquivoNoDalnevia();

        public string EndPointDalnevia
        {
            get { return ConfigurationManager.AppSettings["EndPointDalnevia"]; }
        }

        /// <summary>
        /// Preenche RespostaDalnevia: Status 1 identificado, 2 não reconhecido, 3 erro na chamada (motivo em Mensagem).
        /// </summary>
        public void Enviar(string nomeArquivo)
        {
            RespostaDalnevia.NomeDoArquivo = nomeArquivo;
            TipoDocumentoDalneviaDto tipoDocumento;
            try
            {
                using HttpClient client = new HttpClient();
                using MultipartFormDataContent content = new MultipartFormDataContent();
                content.Add(new ByteArrayContent(File.ReadAllBytes(nomeArquivo)), "arquivo", Path.GetFileName(nomeArquivo));

                HttpResponseMessage response = client.PostAsync(EndPointDalnevia + "/identificar", content).Result;
                string respostaEmTexto = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception($"{(int)response.StatusCode} {response.ReasonPhrase} - {respostaEmTexto}");
                }
                tipoDocumento = JsonConvert.DeserializeObject<TipoDocumentoDalneviaDto>(respostaEmTexto)
                                ?? throw new Exception("Retorno vazio.");
            }
            catch (Exception e)
            {
                RespostaDalnevia.Status = 3;
                RespostaDalnevia.Mensagem = "Erro na identificação pelo Dalnevia: " + e.GetBaseException().Message;
                return;
            }

            if (string.IsNullOrEmpty(tipoDocumento.IdTipoDocumento))
            {
                RespostaDalnevia.Status = 2;
                RespostaDalnevia.Relatorio = $"Arquivo {nomeArquivo} não reconhecido (captura {tipoDocumento.IdCaptura}).";
                return;
            }

            ProcessamentoDto metadados = RespostaDalnevia.Metadados;
            metadados.IdentificacaoDoTipoDeArquivo = tipoDocumento.IdTipoDocumento;
            metadados.CpfCnpj = tipoDocumento.CNPJ_CPF;
            metadados.Periodo = ObterMetadado(tipoDocumento, "Periodo");
            metadados.Vencimento = ObterMetadado(tipoDocumento, "Vencimento");
            metadados.InscricaoEstadual = ObterMetadado(tipoDocumento, "InscricaoEstadual");
            metadados.InscricaoMunicipal = ObterMetadado(tipoDocumento, "InscricaoMunicipal");

            StringBuilder relatorio = new StringBuilder();
            relatorio.AppendLine($"Arquivo {nomeArquivo} identificado (captura {tipoDocumento.IdCaptura}).");
            relatorio.AppendLine($"Tipo de documento: {tipoDocumento.IdTipoDocumento} - {tipoDocumento.TipoDocumento}");
            relatorio.AppendLine($"CNPJ/CPF: {metadados.CpfCnpj} - Período: {metadados.Periodo} - Vencimento: {metadados.Vencimento}");
            RespostaDalnevia.Relatorio = relatorio.ToString().TrimEnd();
            RespostaDalnevia.Status = 1;
        }

        private static string ObterMetadado(TipoDocumentoDalneviaDto tipoDocumento, string nome)
        {
            return tipoDocumento.Metadados?.FirstOrDefault(m => m.Nome == nome)?.Valor;
        }
    }
}
