using iTextSharp.text.pdf;
using System;
using System.IO;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    /// <summary>
    /// iTextSharp helpers that build PDFs from HTML, extract text from PDFs and merge PDFs.
    /// </summary>
    public class PDF
    {
        /// <summary>
        /// The returned stream is not rewound; the caller must reset Position before reading it.
        /// </summary>
        public MemoryStream CreatePdf(string html)
        {
            MemoryStream ms = new MemoryStream();

            iTextSharp.text.Document document = new iTextSharp.text.Document(iTextSharp.text.PageSize.A3);
            PdfWriter writer = PdfWriter.GetInstance(document, ms);
            iTextSharp.text.html.simpleparser.HTMLWorker worker = new iTextSharp.text.html.simpleparser.HTMLWorker(document);
            document.Open();
            worker.StartDocument();
            worker.Parse(new StringReader(html));
            worker.EndDocument();
            worker.Close();
            document.Close();
            return ms;
        }

        public static byte[] ConverterDeHtml(string html, string nomeArquivo = null)
        {
            // limpar marcacoes html que podem dar problemas           
            html = html.Replace("\r\n", "");
            // Removes every anchor tag and every "px" substring, including any that occur inside
            // text, before HTMLWorker parses the markup.
            html = System.Text.RegularExpressions.Regex.Replace(html, "</?(a|A).*?>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, "px", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, "<hr*?.*?/>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Replace '<br>' and '<br />' tags with a line break
            html = System.Text.RegularExpressions.Regex.Replace(html, @"(<br */>)|(\[br */\])", "\n");
            // Remove the header
            html = System.Text.RegularExpressions.Regex.Replace(html, @"<head>(.|\n)*?</head>", string.Empty);

            // create pdf from the html
            using (MemoryStream stream = new MemoryStream())
            {
                using (iTextSharp.text.Document document = new iTextSharp.text.Document())
                {
                    document.SetPageSize(iTextSharp.text.PageSize.A4);
                    using (PdfWriter writer = PdfWriter.GetInstance(document, stream))
                    {
                        // Keeps the MemoryStream open after the writer is disposed, so ToArray can
                        // still read it.
                        writer.CloseStream = false;
                        document.Open();
                        document.NewPage();

                        using (iTextSharp.text.html.simpleparser.HTMLWorker worker = new iTextSharp.text.html.simpleparser.HTMLWorker(document))
                        {
                            // An empty paragraph is added so the document has content even when
                            // the HTML produces none.
                            document.Add(new iTextSharp.text.Paragraph());
                            worker.StartDocument();
                            worker.Parse(new StringReader(html));
                            worker.EndDocument();
                            worker.Close();
                            // The document must be closed before reading the bytes, because that
                            // step writes the PDF trailer.
                            document.Close();
                            stream.Position = 0;
                            byte[] retorno = stream.ToArray();
                            if (!string.IsNullOrEmpty(nomeArquivo))
                            {
                                File.WriteAllBytes(nomeArquivo, retorno);
                            }
                            return retorno;
                        }
                    }
                }
            }
        }

        public static void ConverterParaImagem(string InputPDFFile, int PageNumber)
        {
        }

        /// <summary>
        /// Converter PDF em texto para busca e analise
        /// </summary>
        /// <param name="nomeArquivo"></param>
        /// <param name="removerQuebrasDePaginas"></param>
        /// <returns></returns>
        public static string ConverterParaTexto(string nomeArquivo, bool removerQuebrasDePaginas = true, bool propagarExcecao = true)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            try
            {
                // iTextSharp page numbers start at 1.
                using (PdfReader reader = new PdfReader(nomeArquivo))
                {
                    int pageCount = reader.NumberOfPages;
                    for (int pageNum = 1; pageNum <= pageCount; pageNum++)
                    {
                        string content = iTextSharp.text.pdf.parser.PdfTextExtractor.GetTextFromPage(reader, pageNum);
                        sb.AppendLine(content);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // On failure the exception message is returned as if it were the content, whatever
                // propagarExcecao says; callers that search this text will not find their labels.
                return e.Message;
            }
            string conteudo = sb.ToString();
            if (removerQuebrasDePaginas)
            {
                conteudo = conteudo.RemoverQuebraLinha(true);
            }
            return conteudo;
        }

        /// <summary>
        /// Recebe os arquivos em um vetor e concatena em um outro arquivo final
        /// </summary>
        /// <param name="arquivoSaida"></param>
        /// <param name="arquivosEntrada"></param>
        /// <param name="apagarArquivosOriginais"></param>
        public static void Merge(string arquivoSaida, string[] arquivosEntrada, bool apagarArquivosOriginais = false)
        {
            // FileMode.Create overwrites an existing output file. Missing input files are skipped
            // without any notice.
            using (FileStream stream = new FileStream(arquivoSaida, FileMode.Create))
            {
                using (iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4))
                {
                    using (PdfCopy pdf = new PdfCopy(doc, stream))
                    {
                        doc.Open();
                        foreach (string caminhoArquivo in arquivosEntrada)
                        {
                            if (File.Exists(caminhoArquivo))
                            {
                                using (var reader = new iTextSharp.text.pdf.PdfReader(caminhoArquivo))
                                {
                                    // The PDF is added through a copy of the reader, so the
                                    // original can be closed right away.
                                    pdf.AddDocument(new PdfReader(reader));
                                    reader.Close();
                                }
                            }
                        }
                    }
                }
            }
            // se mandar apagar, as bases enviadas irão ser excluídas do drive
            if (apagarArquivosOriginais)
            {
                foreach (string caminhoArquivo in arquivosEntrada)
                {
                    if (File.Exists(caminhoArquivo))
                    {
                        File.Delete(caminhoArquivo);
                    }
                }
            }
        }
    }
}
