// Stand-in for three iTextSharp 5 members that PDF.cs calls and the served port
// iTextSharp.LGPLv2.Core (iTextSharp 4.1.6) does not hold. The text extraction hands on to PdfPig.
using iTextSharp.text;
using iTextSharp.text.pdf;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using DocumentoPdfPig = UglyToad.PdfPig.PdfDocument;

namespace iTextSharp.text.html.simpleparser
{
    /// <summary>iTextSharp 5 spelling of the port's HtmlWorker.</summary>
    public class HTMLWorker : HtmlWorker
    {
        public HTMLWorker(IDocListener document) : base(document)
        {
        }
    }
}

namespace iTextSharp.text.pdf
{
    public static class PdfCopyExtensions
    {
        /// <summary>Adds every page of the reader to the copy.</summary>
        public static void AddDocument(this PdfCopy copia, PdfReader reader)
        {
            for (int pagina = 1; pagina <= reader.NumberOfPages; pagina++)
            {
                copia.AddPage(copia.GetImportedPage(reader, pagina));
            }
        }
    }
}

namespace iTextSharp.text.pdf.parser
{
    public static class PdfTextExtractor
    {
        /// <summary>Text of one page (numbered from 1), in reading order, with its line breaks.</summary>
        public static string GetTextFromPage(PdfReader reader, int pagina)
        {
            RandomAccessFileOrArray arquivo = new RandomAccessFileOrArray(reader.SafeFile);
            byte[] bytes = new byte[arquivo.Length];
            arquivo.ReOpen();
            arquivo.Seek(0);
            arquivo.ReadFully(bytes);
            using (DocumentoPdfPig documento = DocumentoPdfPig.Open(bytes))
            {
                return ContentOrderTextExtractor.GetText(documento.GetPage(pagina));
            }
        }
    }
}
