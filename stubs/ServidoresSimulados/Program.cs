// Stand-in for the two servers the service talks to and that can't be had here: the task platform
// (EndPointAPI: POST /api/auth and POST /api/baixador/add) and the document-identification service
// Dalnevia (EndPointDalnevia: POST /identificar). The account, clients and document types come from
// dados.json, each key overridable on the command line (e.g. --Plataforma:Conta:Senha=outra).
using System.Collections.Concurrent;
using System.Text.Encodings.Web;
using System.Text.RegularExpressions;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.Configuration.AddJsonFile("dados.json").AddCommandLine(args);
builder.Services.ConfigureHttpJsonOptions(o =>
{
    o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
    o.SerializerOptions.PropertyNamingPolicy = null;
});
var app = builder.Build();
IConfiguration plataforma = app.Configuration.GetSection("Plataforma");
var tokens = new ConcurrentDictionary<string, bool>();

app.MapPost("/api/auth", async (HttpRequest request) =>
{
    var login = await request.ReadFromJsonAsync<Dictionary<string, string>>();
    IConfiguration conta = plataforma.GetSection("Conta");
    if (login.GetValueOrDefault("user") != conta["Usuario"] || login.GetValueOrDefault("password") != conta["Senha"]
        || request.Headers["sub"] != conta["Sub"])
    {
        return Results.Json(new { message = "Usuário, senha ou sub inválidos." }, statusCode: 401);
    }
    string token = Guid.NewGuid().ToString("N");
    tokens[token] = true;
    return Results.Json(new { token });
});

app.MapPost("/api/baixador/add", async (HttpRequest request) =>
{
    string autorizacao = request.Headers.Authorization.ToString();
    if (!autorizacao.StartsWith("Bearer ") || !tokens.ContainsKey(autorizacao.Substring(7)))
    {
        return Results.Json(new { message = "Token inválido." }, statusCode: 401);
    }
    IFormCollection form = await request.ReadFormAsync();
    IConfigurationSection cliente = plataforma.GetSection("Clientes").GetChildren()
        .FirstOrDefault(c => SomenteNumeros(c["Documento"]) == SomenteNumeros(form["documento"]));
    if (cliente == null)
    {
        return Results.Json(new { message = $"Nenhum cliente encontrado para o documento {form["documento"]}." });
    }
    IConfigurationSection tipo = plataforma.GetSection("Tipos").GetChildren().FirstOrDefault(t => t["Codigo"] == form["codigotipodocumento"]);
    if (tipo == null)
    {
        return Results.Json(new { message = $"Codigo do processo {form["codigotipodocumento"]} não cadastrado." }, statusCode: 422);
    }
    IFormFile arquivo = form.Files["arquivo[0]"];
    string pasta = Path.GetFullPath(plataforma["PastaArquivos"]);
    Directory.CreateDirectory(pasta);
    using (FileStream destino = File.Create(Path.Combine(pasta, Path.GetFileName(form["nome"].ToString()))))
    {
        await arquivo.CopyToAsync(destino);
    }
    string acao = form["NAOBAIXARTAREFA"] == "1" ? "anexado sem baixar a tarefa" : form["avancatarefa"] == "1" ? "anexado e tarefa avançada" : "anexado e tarefa baixada";
    return Results.Json(new
    {
        message = $"Arquivo {form["nome"]} {acao} ({form["assunto"]}, vencimento {form["datavencimento"]}).",
        dados = new { nomeCliente = cliente["Nome"], nomeTipoDocumento = tipo["Nome"], anomes = form["anomes"].ToString() }
    });
});

app.MapPost("/identificar", async (HttpRequest request) =>
{
    IFormFile arquivo = (await request.ReadFormAsync()).Files[0];
    using var memoria = new MemoryStream();
    await arquivo.CopyToAsync(memoria);
    string texto = Regex.Replace(LerTexto(memoria.ToArray()), @"\s+", " ");
    IConfigurationSection tipo = app.Configuration.GetSection("Dalnevia:Tipos").GetChildren()
        .FirstOrDefault(t => texto.Contains(t["PalavraChave"], StringComparison.OrdinalIgnoreCase));
    return Results.Json(new
    {
        IdCaptura = Guid.NewGuid().ToString(),
        IdTipoDocumento = tipo?["Codigo"],
        TipoDocumento = tipo?["Nome"],
        CNPJ_CPF = Capturar(texto, @"\d{2}\.\d{3}\.\d{3}/\d{4}-\d{2}|\d{3}\.\d{3}\.\d{3}-\d{2}"),
        Metadados = new[]
        {
            new { Nome = "Periodo", Valor = Capturar(texto, @"(?:Período de Apuração|Competência)\D*?(\d{2}/\d{4})") },
            new { Nome = "Vencimento", Valor = Capturar(texto, @"Vencimento\D*?(\d{2}/\d{2}/\d{4})") }
        }
    });
});

app.Run();

static string SomenteNumeros(string texto) => Regex.Replace(texto ?? "", @"\D", "");

// The last group of the first match: the whole match when the pattern has no group.
static string Capturar(string texto, string padrao)
{
    Match encontrado = Regex.Match(texto, padrao, RegexOptions.IgnoreCase);
    return encontrado.Success ? encontrado.Groups[encontrado.Groups.Count - 1].Value : null;
}

// A PDF through PdfPig; any other kind (xml, txt, rec) as text.
static string LerTexto(byte[] conteudo)
{
    if (!conteudo.AsSpan().StartsWith("%PDF"u8))
    {
        return System.Text.Encoding.UTF8.GetString(conteudo);
    }
    using PdfDocument documento = PdfDocument.Open(conteudo);
    return string.Join("\n", documento.GetPages().Select(p => ContentOrderTextExtractor.GetText(p)));
}
