/*
 * Windows service that polls a configured folder on a timer and sends each pdf, xml, txt or rec
 * file found there to a remote API. Each pass renames a file to its normalized name, runs the file
 * identification step, then posts the file as multipart form data with a bearer token obtained
 * lazily from the API's auth endpoint. The file is then moved to a destination folder chosen by
 * the outcome: Erro, NaoCatalogado, or a success folder built from a configured mask. The
 * configuration is reloaded at each activation and each pass. The static timer is the shared
 * state, and it is stopped for the whole of a pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.ServiceProcess;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Timers;
using Newtonsoft.Json;
using Timer = System.Timers.Timer;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
  public class ServicoBaixaAutomaticaDeObrigacoes : ServiceBase, IDisposable
  {
    /// <summary>
    /// Static, so every instance shares one timer. Each call to AtivarMonitoramentoDePasta assigns
    /// a fresh one, and the stop, start and dispose helpers act on whichever timer is current.
    /// </summary>
    private static Timer _timerSincronismo;

    /// <summary>
    /// Read from app settings on every access. It is the prefix for "/auth" and the BaseAddress of
    /// the upload client.
    /// </summary>
    public string EndPointAPI
    {
      get { return System.Configuration.ConfigurationManager.AppSettings["EndPointAPI"]; }
      // Assignments are ignored; the getter always returns the configured endpoint.
      set { }
    }

    /// <summary>
    /// Extensions without the dot. They are turned into "*.ext" patterns in this order, so a pass
    /// handles all pdf files first, then xml, txt and rec.
    /// </summary>
    private string[] _filtrosDeExtensoesDeArquivosPossiveis = new[] {
      "pdf",
      "xml",
      "txt",
      "rec"
    };

    /// <summary>
    /// This first load is replaced at each activation and at the start of each pass, so
    /// configuration edits take effect on the next pass.
    /// </summary>
    public Configuracao Configuracao { get; set; } = Configuracao.Carregar(true, true);

    /// <summary>
    /// Empty means not yet authenticated; the TokenCytanoOnline getter logs in lazily while it
    /// stays empty.
    /// </summary>
    private string _tokenCytanoOnline = "";

    /// <summary>
    /// Only sets the service name; the timer is created later, by OnStart or by Program in debugger
    /// mode.
    /// </summary>
    public ServicoBaixaAutomaticaDeObrigacoes()
    {
      InitializeComponent();

      Log.Information("Inicializando serviço.");
    }

    /// <summary>
    /// Stops and disposes the shared timer before the base disposal.
    /// </summary>
    protected void Dispose()
    {
      PararEDestruirTimerSincronismo();

      base.Dispose();
    }

    /// <summary>
    /// Precondition: AtivarMonitoramentoDePasta must have assigned the timer; on a null field this
    /// throws.
    /// </summary>
    private void IniciarTimerSincronismo()
    {
      _timerSincronismo.Start();
      Log.Information("Timer da verificação de arquivos iniciado com sucesso.");
    }

    /// <summary>
    /// The null check lets OnStop and Dispose run even if monitoring never started. The field keeps
    /// the disposed timer afterwards.
    /// </summary>
    private void PararEDestruirTimerSincronismo()
    {
      if (_timerSincronismo != null)
      {
        PararTimerSincronismo();
        _timerSincronismo.Dispose();
      }
    }

    /// <summary>
    /// Stop only, so the same timer can be restarted at the end of a pass.
    /// </summary>
    private void PararTimerSincronismo()
    {
      if (_timerSincronismo != null)
      {
        _timerSincronismo.Stop();

        Log.Information("Timer de verificação de arquivos parado com sucesso.");
      }
    }

    /// <summary>
    /// Asks the service control manager for up to 600000 ms before start is considered failed.
    /// Activation with false only starts the timer, so the first pass waits one TempoSincronismo
    /// interval.
    /// </summary>
    protected override void OnStart(string[] args)
    {
      Log.Information("Evento OnStart disparado.");
      RequestAdditionalTime(600000); // 10 minutos em milissegundos
      AtivarMonitoramentoDePasta(false);
    }

    protected override void OnStop()
    {
      Log.Information("Evento OnStop disparado.");
      PararEDestruirTimerSincronismo();
    }

    /// <summary>
    /// Disposes the running timer and builds a new one from freshly loaded configuration.
    /// </summary>
    protected override void OnContinue()
    {
      Log.Information("Evento OnContinue disparado.");
      PararEDestruirTimerSincronismo();
      AtivarMonitoramentoDePasta(false);
    }

    /// <summary>
    ///   Inicia o monitoramento da pasta
    /// </summary>
    public void AtivarMonitoramentoDePasta(bool processarArquivosNaPasta = true)
    {
      // TempoSincronismo is in seconds; for example, 60 becomes 60000 ms for the timer interval.
      Configuracao = Configuracao.Carregar(true, true);
      _timerSincronismo = new Timer(TimeSpan.FromSeconds(Configuracao.TempoSincronismo).TotalMilliseconds);
      // The handler is attached to the new timer only, so the old timer's events do not run passes
      // unless that timer is still running.
      _timerSincronismo.Elapsed += OnTimerVerificadorDeArquivos;
      string extensoes = string.Join(", ", _filtrosDeExtensoesDeArquivosPossiveis);
      Log.Information(
        $"Temporizador configurado para verificação de arquivos {extensoes} na pasta {Configuracao.PastaLocalMonitoramento} a cada {Configuracao.TempoSincronismo} segundos.");

      // True runs a pass now on the calling thread, and that pass starts the timer when it ends.
      // False only (re)starts the timer. Program and OnStart both pass false.
      if (processarArquivosNaPasta)
      {
        ProcessarArquivosNaPasta();
      }
      else
      {
        PararTimerSincronismo();
        IniciarTimerSincronismo();
      }
    }

    /// <summary>
    /// Raised on a thread-pool thread. The pass it starts stops the timer first, so passes do not
    /// overlap.
    /// </summary>
    private void OnTimerVerificadorDeArquivos(object sender, ElapsedEventArgs e)
    {
      ProcessarArquivosNaPasta();
    }

    /// <summary>
    ///   Função para processar os arquivos na pasta
    /// </summary>
    private void ProcessarArquivosNaPasta()
    {
      Log.Information("Processando arquivos na pasta " + Configuracao.PastaLocalMonitoramento);
      // The timer stays stopped for the whole pass and restarts only at the end, so a slow pass
      // delays the next one instead of overlapping it. An exception from listing the folder skips
      // the restart; one from a file is logged and the pass goes on.
      PararTimerSincronismo();
      // Reloaded per pass so changes to the folder, credentials or destination options apply
      // without a restart.
      Configuracao = Configuracao.Carregar(true, true);

      // Holds full paths from the top level of the folder only; files inside Erro, NaoCatalogado
      // or Sucesso subfolders are never picked up again.
      ArrayList listaDeArquivosEncontradosParaProcessar = new();
      foreach (string extensao in _filtrosDeExtensoesDeArquivosPossiveis)
      {
        listaDeArquivosEncontradosParaProcessar.AddRange(
          Directory.GetFiles(Configuracao.PastaLocalMonitoramento, "*." + extensao, SearchOption.TopDirectoryOnly));
      }

      // Clearing the token forces one fresh login per pass. The login happens only when a file
      // reaches the upload, and its token is reused for the remaining files of that pass.
      TokenCytanoOnline = "";
      foreach (string arquivoNaLista in listaDeArquivosEncontradosParaProcessar)
      {
        // A file can disappear between the listing and this point, so it is skipped with a
        // warning.
        if (!File.Exists(arquivoNaLista))
        {
          Log.Warning($"O arquivo {arquivoNaLista} não existe mais e não será processado.");
          continue;
        }

        // When the normalized name equals the current full path, RenomearArquivo throws, the error
        // is logged, and the file keeps its name.
        string novoNomeDoArquivo = arquivoNaLista.NormalizarNomeDoArquivo();
        try
        {
          RenomearArquivo(arquivoNaLista, novoNomeDoArquivo);
          // RenomearArquivo swallows failures other than "file in use", so this existence check is
          // what detects a rename that did not happen.
          if (!File.Exists(novoNomeDoArquivo))
            throw new Exception($"O arquivo {arquivoNaLista} não foi renomeado.");
        }
        catch (Exception e)
        {
          Log.Error("Erro antes de ProcessarArquivo().", e);
          // Fallback: processing continues under the original name.
          novoNomeDoArquivo = arquivoNaLista;
        }

        try
        {
          // ProcessarArquivo moves the file itself on most failures. What reaches this catch (for
          // example a failed move) is logged, and the pass goes on with the next file.
          ProcessarArquivo(novoNomeDoArquivo);
        }
        catch (Exception e)
        {
          Log.Error($"Erro ao processar o arquivo {novoNomeDoArquivo}.", e);
        }
      }

      // The count includes files skipped because they vanished, so the "nothing to process"
      // message appears only for an empty listing.
      if (listaDeArquivosEncontradosParaProcessar.Count == 0)
      {
        Log.Information($"Nenhum arquivo a processar na pasta {Configuracao.PastaLocalMonitoramento}.");
      }
      else
      {
        Log.Information($"Concluído o processamento dos arquivos que estavam na pasta {Configuracao.PastaLocalMonitoramento}.");
      }

      IniciarTimerSincronismo();
    }

    /// <summary>
    /// Retorna o token para a execução dos métodos que utilizam a api
    /// </summary>
    public string TokenCytanoOnline
    {
      // Lazy login. While the cached field is empty, it POSTs the user and password as JSON to
      // EndPointAPI + "/auth" with a "sub" header, blocks on the result, and caches the returned
      // token. Every failure is logged and rethrown, and the field stays empty, so the next access
      // tries again.
      get
      {
        if (string.IsNullOrEmpty(_tokenCytanoOnline))
        {
          string token = "";
          try
          {
            Log.Information($"Autenticando o usuário {Configuracao.Usuario} com a senha informada no sub {Configuracao.Sub}...");
            Log.Information($"Endpoint: {EndPointAPI}");
            using HttpClient client = new HttpClient();

            // Serializes to an object with "user" and "password" properties.
            string json = JsonConvert.SerializeObject(new
            {
              user = this.Configuracao.Usuario,
              password = this.Configuracao.Senha
            });

            var content = new StringContent(json, Encoding.UTF8, "application/json");
            // Replaces the content type that StringContent set, which carried a charset parameter,
            // with plain "application/json".
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            client.DefaultRequestHeaders.Add("sub", this.Configuracao.Sub);

            Task<HttpResponseMessage> responseTask = client.PostAsync(EndPointAPI + "/auth", content);

            Log.Information($"Autenticando como {Configuracao.Usuario} em sub {Configuracao.Sub}...");
            // Blocking on Result means network failures surface wrapped in an AggregateException.
            HttpResponseMessage response = responseTask.Result;

            // Only exactly 200 is accepted; any other status, including other 2xx codes, throws
            // with the reason phrase and the body, in which "\/" is unescaped to "/".
            if (response.StatusCode != HttpStatusCode.OK)
            {
              string responseLogin = response.Content.ReadAsStringAsync().Result.Replace("\\/", "/");
              throw new NegocioException("Erro ao tentar autenticar o usuário. " +
                                         response.ReasonPhrase + " - " + responseLogin);
            }

            var responseJson = response.Content.ReadAsStringAsync().Result;
            if (string.IsNullOrEmpty(responseJson))
            {
              throw new NegocioException(
                $"O retorno da autenticação foi Ok, mas nenhum conteúdo (token) foi retornado para o usuário {Configuracao.Usuario}. {response.StatusCode} - {response.RequestMessage} - {response.ReasonPhrase} : {response}");
            }

            // The body must deserialize to an object whose token field is non-empty; otherwise a
            // NegocioException is thrown.
            var obj = Newtonsoft.Json.JsonConvert.DeserializeObject<UsuarioCytanoOnlineDto>(responseJson);
            token = obj.token;
            if (string.IsNullOrEmpty(token))
              throw new NegocioException("O retorno da autenticação foi Ok, mas o token está vazio para o usuário " + Configuracao.Usuario + ".");

            Log.Information("Usuário autenticado com sucesso.");

            _tokenCytanoOnline= token;
          }
          catch (Exception ex)
          {
            Log.Error(nameof(TokenCytanoOnline), ex);
            throw;
          }
        }

        return _tokenCytanoOnline;
      }
      // Assigning "" makes the next read log in again.
      set { _tokenCytanoOnline = value; }
    }

    /// <summary>
    /// Renomeia um arquivo para um novo nome
    /// </summary>
    /// <param name="nomeArquivoOrigem">Nome do arquivo original</param>
    /// <param name="nomeArquivoDestino">Nome do arquivo destino</param>
    /// <param name="numeroDeTentativas">Caso o arquivo esteja sendo usado por outro processo, continuar tentando por quantas tentativas</param>
    private void RenomearArquivo(string nomeArquivoOrigem, string nomeArquivoDestino, int numeroDeTentativas = 10)
    {
      // Counts attempts. Only an exception whose message contains "outro processo" (file in use)
      // is retried; with the default of 10, attempts 1 to 10 wait via Estatico.Aguardar(10) and
      // retry, and a failure on attempt 11 throws. Any other exception ends the loop silently.
      int tentativa = 0;
      if (!File.Exists(nomeArquivoOrigem))
        throw new Exception($"O arquivo {nomeArquivoOrigem} não existe mais e não será renomeado para " + nomeArquivoDestino + ".");
      // The same source and destination (full paths, ignoring case) is rejected because deleting
      // the destination below would delete the source.
      if (Path.GetFullPath(nomeArquivoOrigem).Equals(Path.GetFullPath(nomeArquivoDestino), StringComparison.OrdinalIgnoreCase))
        throw new Exception($"Arquivo origem e destino são o mesmo {nomeArquivoOrigem} e não pode ser renomeado.");

      while (true)
      {
        tentativa++;
        try
        {
          //Apaga se já existe outro arquivo e renomeia do antigo para o novo
          if (File.Exists(nomeArquivoDestino))
            File.Delete(nomeArquivoDestino);
          // An existing file at the destination was deleted just before, so this move replaces it.
          File.Move(nomeArquivoOrigem, nomeArquivoDestino);

          Log.Information("Arquivo " + nomeArquivoOrigem + " foi renomeado para " + nomeArquivoDestino + " com sucesso.");
        }
        catch (Exception e)
        {
          if (e.Message.Contains("outro processo"))
          {
            if (tentativa > numeroDeTentativas)
            {
              throw new Exception(e.Message + $" Por {numeroDeTentativas} tentativas.");
            }
            else
            {
              Estatico.Aguardar(10);
              continue;
            }
          }
        }

        // Reached on success and after a non-retried failure.
        break;
      }
    }

    /// <summary>
    /// Função para processar o arquivo
    /// </summary>
    /// <exception cref="Exception"></exception>
    private void ProcessarArquivo(string nomeArquivo)
    {
      // Identifies the file, uploads it to the API, and moves it according to the outcome. Every
      // exception in the main try picks the destination: NaoReconhecidoException goes to
      // NaoCatalogado, a message containing "alerta ao tentar baixar" counts as success, and all
      // other exceptions go to Erro with a prefix taken from the message.
      if (!File.Exists(nomeArquivo))
        throw new Exception($"O arquivo {nomeArquivo} não existe para ser processado.");

      Log.Information("Iniciando o processamento do arquivo: " + nomeArquivo + ".");

      // Declared outside the try so the catch can build the "CodigoProcessoNaoCadastrado" prefix;
      // it stays "" if identification failed.
      string tipoObrigacaoIdentificado = "";
      try
      {
        ProcessamentoDeArquivos processadorDoArquivo = new ProcessamentoDeArquivos();
        processadorDoArquivo.Enviar(nomeArquivo);
        var respostaDalnevia = processadorDoArquivo.RespostaDalnevia;

        // The report lines are recorded before the status checks, so they are kept even for status
        // 2 or 3.
        Log.AdicionarLinhasAoRelatorio(respostaDalnevia.Relatorio);
        Log.AdicionarLinhasAoRelatorio("Identificação concluida.");

        // Status 2 means the file was not recognized; the catch sends it to NaoCatalogado rather
        // than Erro.
        if (respostaDalnevia.Status == 2)
        {
          throw new NaoReconhecidoException($"Nenhum processamento foi executado para o arquivo {nomeArquivo}.");
        }

        // Status 3 carries its reason in Mensagem; the file goes to Erro with that text as the
        // prefix. Other statuses continue.
        if (respostaDalnevia.Status == 3)
        {
          throw new Exception(respostaDalnevia.Mensagem);
        }

        var dadosProcessados = respostaDalnevia.Metadados;

        // Sent as the "avancatarefa" form field.
        string avancarTarefaAoInvesDeBaixar = Configuracao.AvancarTarefaAoInvesDeBaixar ? "1" : "0";

        tipoObrigacaoIdentificado = dadosProcessados.IdentificacaoDoTipoDeArquivo.ToString();

        // Takes the first non-null of CpfCnpj, InscricaoEstadual and InscricaoMunicipal.
        string documentoEmpresa = dadosProcessados.CpfCnpj ?? dadosProcessados.InscricaoEstadual ?? dadosProcessados.InscricaoMunicipal;
        if (string.IsNullOrEmpty(documentoEmpresa))
        {
          throw new NegocioException("Não foi possivel identificar o documento do cliente.");
        }

        string periodo = dadosProcessados.Periodo;
        string vencimento = dadosProcessados.Vencimento ?? "";

        string nomeDoArquivoProcessado = Path.GetFileName(nomeArquivo);

        RetornoEnvioArquivoDto retorno = null;
        if (retorno == null)
        {
          // A new client per file. Because "/api/baixador/add" starts with "/", it resolves from
          // the host root of EndPointAPI, so any path part of that setting is not kept. Reading
          // the token here triggers the login when none is cached.
          using (HttpClient client = new HttpClient { BaseAddress = new Uri(EndPointAPI) })
          {
            // Obter o token Bearer (certifique-se de que TokenCytanoOnline tenha o token apropriado)
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TokenCytanoOnline);

            // Criar o conteúdo multipart/form-data
            using (var content = new MultipartFormDataContent())
            {
              // Adicionar os parâmetros necessários
              content.Add(new StringContent(tipoObrigacaoIdentificado), "codigotipodocumento");
              content.Add(new StringContent(documentoEmpresa), "documento");
              content.Add(new StringContent(periodo), "anomes");
              content.Add(new StringContent("Baixa da Tarefa Automatizada" + nomeDoArquivoProcessado), "assunto");
              content.Add(new StringContent(nomeDoArquivoProcessado), "nome");
              content.Add(new StringContent(vencimento), "datavencimento");
              content.Add(new StringContent("1"), "baixador");
              content.Add(new StringContent("1"), "origem");
              content.Add(new StringContent(avancarTarefaAoInvesDeBaixar), "avancatarefa");
              // "DC_FORCE" is always sent as "1"; "NAOBAIXARTAREFA" is added only when the
              // configuration asks for it.
              content.Add(new StringContent("1"), "DC_FORCE");
              if (Configuracao.NaoBaixarTarefa)
              {
                content.Add(new StringContent("1"), "NAOBAIXARTAREFA");
              }

              // Adicionar o arquivo
              var fileContent = new ByteArrayContent(File.ReadAllBytes(nomeArquivo));
              fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");
              // The file part is named "arquivo[0]" and carries the processed file name.
              content.Add(fileContent, "arquivo[0]", nomeDoArquivoProcessado);

              // Fazer o POST
              HttpResponseMessage httpResponse = client.PostAsync("/api/baixador/add", content).Result;
              // The body is read before the status check, so the error message below can include
              // it.
              string respostaEmTexto = httpResponse.Content.ReadAsStringAsync().Result;

              // Any non-2xx status throws a plain Exception, so the file goes to Erro; the catch
              // may replace the prefix with the body's "message" value.
              if (!httpResponse.IsSuccessStatusCode)
              {
                throw new Exception($"Erro no envio do Documento: {documentoEmpresa} - Mês/Ano: {periodo} - Tipo: {tipoObrigacaoIdentificado} - Arquivo: {nomeDoArquivoProcessado}. {httpResponse.StatusCode} | {respostaEmTexto}");
              }
              Log.Information("Conteúdo retornado pelo servidor: " + respostaEmTexto);

              // Keeps the last part that parses as JSON. A part that fails sets a fixed marker
              // text, but a later valid part overwrites it. For example, with parts [valid A,
              // invalid B] the marker is kept; Newtonsoft then fails on it, the failure goes to
              // the report, retorno stays null, and the file still moves as a success without the
              // mask.
              List<string> objsJson = Estatico.SplitJsonObjects(respostaEmTexto);
              string lastJsonObj = "";
              // Processar cada objeto JSON
              foreach (string objJson in objsJson)
              {
                try
                {
                  // The JsonDocument is used only to check validity and is disposed at once.
                  using (JsonDocument doc = JsonDocument.Parse(objJson))
                  {
                    lastJsonObj = objJson;
                  }
                }
                catch (System.Text.Json.JsonException ex)
                {
                  lastJsonObj = "Conteudo do retorno inconsistente!";
                  Console.WriteLine("Erro ao fazer parsing de uma parte do JSON:");
                  Console.WriteLine(ex.Message);
                }
              }

              if (!string.IsNullOrEmpty(lastJsonObj))
              {
                try
                {
                  retorno = JsonConvert.DeserializeObject<RetornoEnvioArquivoDto>(lastJsonObj);
                }
                catch (Exception e)
                {
                  Log.AdicionarLinhasAoRelatorio("Não foi possivel formatar o retorno: " + e.Message);
                }

                // A message saying the client or record was not found, registered or linked
                // becomes a NegocioException, which sends the file to Erro.
                if (retorno != null && (!string.IsNullOrEmpty(retorno.message) && (retorno.message.Contains("não encontrado") ||
                    retorno.message.Contains("não cadastrado") ||
                    retorno.message.Contains("não vinculado") ||
                    retorno.message.Contains("Nenhum cliente") ||
                    retorno.message.Contains("não encontrada")
                    )))
                {
                  throw new NegocioException("Erro: " + retorno.message);
                }

              }
            }
          }
        }

        // Success path: retorno drives the success-folder mask.
        MoverArquivoProcessado(nomeArquivo, false, false, "", retorno);

        Log.Information("Sucesso ao baixar a obrigação referente ao Arquivo: " + nomeDoArquivoProcessado + " - Documento: " + documentoEmpresa + " - Mês/Ano: " + periodo + " - Tipo: " + tipoObrigacaoIdentificado + ".");
      }
      catch (Exception e)
      {
        // The type checks are exact, so a subclass of either exception falls into the generic
        // error branch. NegocioException still leaves erro true; only NaoReconhecidoException
        // avoids the Erro folder.
        bool naoCatalogado = false;
        bool erro = true;
        if (e.GetType() == typeof(NegocioException))
        {
          Log.Warning("Concluído com ressalvas: " + e.Message);
        }
        else if (e.GetType() == typeof(NaoReconhecidoException))
        {
          Log.Warning(e.Message);
          naoCatalogado = true;
          erro = false;
        }
        else
        {
          Log.Error("Erro ao tentar processar o arquivo", e);
        }

        // The cut length is min(message length, 50) of the exception message, not of the final
        // prefix. For example, an 80-character message gives 50.
        int maximoLetras = e.Message.Length;
        if (maximoLetras > 50)
        {
          maximoLetras = 50;
        }

        // The match ignores case. The file is moved as a success, without prefix or mask, under
        // its normalized name.
        if (e.Message.ToLower().Contains("alerta ao tentar baixar"))
        {
          MoverArquivoProcessado(nomeArquivo.NormalizarNomeDoArquivo(), false);
        }
        else
        {
          string prefixoArquivo = e.Message;
          // This prefix applies only if the capture below throws; when Capturar returns, its
          // result passed through SomenteLetras replaces whatever prefix was set.
          if (prefixoArquivo.Contains("Codigo do processo"))
          {
            prefixoArquivo = tipoObrigacaoIdentificado + "-CodigoProcessoNaoCadastrado";
          }

          try
          {
            string erroApi = ParserConteudo.Capturar(e.Message, "\"message\"");
            string conteudo = erroApi.SomenteLetras();
            prefixoArquivo = conteudo;
          }
          catch
          {
            // ignored
          }

          // A NegocioException thrown by the move escapes to the caller's per-file catch.
          MoverArquivoProcessado(nomeArquivo, erro, naoCatalogado, prefixoArquivo.Left(maximoLetras));
        }
      }
    }

    /// <summary>
    /// The base folder is PastaDestinoProcessamento, or the file's own folder when that setting is
    /// empty. Errors go under "Erro" and unrecognized files under "NaoCatalogado". Success adds
    /// "Sucesso" only when the base is the monitored folder, then the mask. Any failure is logged
    /// and rethrown as NegocioException, so a failed success move makes ProcessarArquivo try again
    /// toward Erro.
    /// </summary>
    private void MoverArquivoProcessado(string nomeArquivo, bool erro, bool naoCatalogado = false, string prefixoArquivo = "",
      RetornoEnvioArquivoDto retornoBaixa = null)
    {
      string nomeArquivoDestino = "";
      try
      {
        string pastaDestinoMovimento = Path.GetDirectoryName(nomeArquivo);
        if (!string.IsNullOrEmpty(this.Configuracao.PastaDestinoProcessamento))
        {
          pastaDestinoMovimento = this.Configuracao.PastaDestinoProcessamento;
        }

        if (erro)
        {
          pastaDestinoMovimento = Path.Combine(pastaDestinoMovimento, "Erro");
        }
        else
        {
          if (naoCatalogado)
          {
            pastaDestinoMovimento = Path.Combine(pastaDestinoMovimento, "NaoCatalogado");
          }
          else
          {
            // Both paths are lowercased and passed through TrimEnd with "\\" before comparing. The
            // subfolder keeps successful files out of the top-level scan.
            if (pastaDestinoMovimento.ToLower().TrimEnd("\\", StringComparison.CurrentCultureIgnoreCase) ==
                this.Configuracao.PastaLocalMonitoramento.ToLower()
                  .TrimEnd("\\", StringComparison.CurrentCultureIgnoreCase))
            {
              pastaDestinoMovimento = Path.Combine(pastaDestinoMovimento, "Sucesso");
            }

            if (retornoBaixa != null)
            {
              // Replaces {emp}, {obg}, {mes} and {ano}; a placeholder whose value is empty stays
              // literal. For example, "{ano}-{mes}" with anomes "12/2023" gives "2023-12". An
              // anomes without "/" makes mesano[1] throw, which the catch turns into a
              // NegocioException.
              string mascaraSalvamento = this.Configuracao.MascaraDaPastaSalvamentoSucesso;
              if (!string.IsNullOrEmpty(mascaraSalvamento))
              {
                if (!string.IsNullOrEmpty(retornoBaixa.dados.nomeCliente))
                {
                  mascaraSalvamento = mascaraSalvamento.Replace("{emp}", retornoBaixa.dados.nomeCliente.NormalizarNomeDoArquivo());
                }

                if (!string.IsNullOrEmpty(retornoBaixa.dados.nomeTipoDocumento))
                {
                  mascaraSalvamento = mascaraSalvamento.Replace("{obg}", retornoBaixa.dados.nomeTipoDocumento.NormalizarNomeDoArquivo());
                }

                if (!string.IsNullOrEmpty(retornoBaixa.dados.anomes))
                {
                  string[] mesano = retornoBaixa.dados.anomes.Split('/');
                  // The parts are padded with zeros; "3/2024" gives month "03".
                  mascaraSalvamento = mascaraSalvamento.Replace("{mes}", mesano[0].PadLeft(2, '0'));
                  mascaraSalvamento = mascaraSalvamento.Replace("{ano}", mesano[1].PadLeft(4, '0'));
                }

                // Path.Combine drops the base if the mask is a rooted path.
                pastaDestinoMovimento = Path.Combine(pastaDestinoMovimento, mascaraSalvamento);
              }
            }
          }
        }

        // CreateDirectory builds any missing nested folders, including those from the mask.
        if (!Directory.Exists(pastaDestinoMovimento))
        {
          Directory.CreateDirectory(pastaDestinoMovimento);
        }

        nomeArquivoDestino = Path.Combine(pastaDestinoMovimento, Path.GetFileName(nomeArquivo));

        if (!string.IsNullOrEmpty(prefixoArquivo))
        {
          // "/", ":" and any other character invalid in file names are replaced by "_".
          prefixoArquivo = string.Join("_", prefixoArquivo.Replace("/", "_").Replace(":", "_").Split(Path.GetInvalidFileNameChars()));
          // The prefix is inserted only before ".pdf" or ".PDF", so xml, txt and rec files keep
          // their names. For example, "guia.pdf" with prefix "X" becomes "guia_X.pdf".
          string nomeArquivoComPrefixo = Path.GetFileName(nomeArquivo
            .Replace(".pdf", "_" + prefixoArquivo + ".pdf")
            .Replace(".PDF", "_" + prefixoArquivo + ".PDF"));

          nomeArquivoDestino = Path.Combine(pastaDestinoMovimento,
            nomeArquivoComPrefixo);
        }

        // If the source is already gone, nothing is moved and no error is raised.
        if (File.Exists(nomeArquivo))
        {
          // Refused because deleting the destination below would delete the source.
          if (Estatico.VerificarSeArquivosEstaoNoMesmoLocal(nomeArquivo, nomeArquivoDestino))
            throw new Exception($"Arquivo origem e destino são o mesmo {nomeArquivo} e não pode ser movido.");

          // An existing file at the destination is replaced.
          if (File.Exists(nomeArquivoDestino))
          {
            Log.Information($"Excluindo arquivo destino {nomeArquivoDestino}...");
            File.Delete(nomeArquivoDestino);
            Log.Information($"Arquivo destino {nomeArquivoDestino} excluid!");
          }

          Log.Information($"Movendo arquivo {nomeArquivo} para {nomeArquivoDestino}.");
          File.Move(nomeArquivo, nomeArquivoDestino);
          Log.Information($"Arquivo {nomeArquivo} movido para {nomeArquivoDestino} com sucesso.");
        }
      }
      catch (Exception e)
      {
        string mensagem = $"Erro ao tentar mover o arquivo {nomeArquivo} para {nomeArquivoDestino}.";
        Log.Error(mensagem, e);
        throw new NegocioException(mensagem, e);
      }
    }

    /// <summary>
    /// Disposes the designer's component container, then the base service.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      //
      // ServicoBaixaAutomaticaDeObrigacoes
      //
      this.ServiceName = "ServicoBaixaAutomaticaDeObrigacoesService";
    }

    #endregion
  }
}
