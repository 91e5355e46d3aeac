// Stand-in for the sharpPDF library: a document of pages with text in the standard fonts and lines,
// written as a real PDF file through PdfPig's PdfDocumentBuilder. Coordinates are PDF points from the
// bottom-left corner; pages are A4 (595 x 842). PdfPig writes the standard fonts with StandardEncoding,
// which lacks e.g. the umlauts: a character the written PDF cannot show becomes '?'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using sharpPDF.Enumerators;
using sharpPDF.Exceptions;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace sharpPDF.Enumerators
{
    public enum predefinedFont { csHelvetica }
    public enum predefinedLineStyle { csNormal }
}

namespace sharpPDF.Exceptions
{
    /// <summary>The PDF could not be written.</summary>
    public class pdfWritingErrorException : Exception
    {
        public pdfWritingErrorException(string message, Exception inner) : base(message, inner) { }
    }
}

namespace sharpPDF
{
    /// <summary>An RGB colour given as a hex string ("E9302B" or "#E9302B").</summary>
    public class pdfColor
    {
        public readonly byte r, g, b;
        public pdfColor(string hex)
        {
            string h = (hex ?? "").Trim().TrimStart('#');
            if (h.Length != 6 || !int.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int v))
                throw new FormatException("pdfColor: not a 6-digit hex colour: " + hex);
            r = (byte)(v >> 16); g = (byte)(v >> 8); b = (byte)v;
        }
    }

    /// <summary>A font of the document, for pdfPage.addText.</summary>
    public sealed class pdfFontReference
    {
        internal readonly PdfDocumentBuilder.AddedFont font;
        internal pdfFontReference(PdfDocumentBuilder.AddedFont f) { font = f; }
    }

    public class pdfDocument
    {
        internal readonly PdfDocumentBuilder builder = new PdfDocumentBuilder();
        readonly Dictionary<predefinedFont, pdfFontReference> fonts = new Dictionary<predefinedFont, pdfFontReference>();
        byte[] built;

        public pdfDocument(string title, string author)
        {
            builder.DocumentInformation.Title = title;
            builder.DocumentInformation.Author = author;
        }

        public pdfPage addPage()
        {
            if (built != null) throw new InvalidOperationException("pdfDocument: the PDF has already been created");
            var p = new pdfPage(builder.AddPage(595, 842));
            return p;
        }

        public pdfFontReference getFontReference(predefinedFont font)
        {
            if (!fonts.TryGetValue(font, out var f))
                fonts[font] = f = new pdfFontReference(builder.AddStandard14Font(Standard14Font.Helvetica));
            return f;
        }

        /// <summary>Writes the document to a file.</summary>
        public void createPDF(string path)
        {
            try { File.WriteAllBytes(path, built ??= builder.Build()); }
            catch (Exception e) { throw new pdfWritingErrorException("Cannot write the PDF to " + path + ": " + e.Message, e); }
        }
    }

    public class pdfPage
    {
        readonly PdfPageBuilder page;
        internal pdfPage(PdfPageBuilder p) { page = p; }

        /// <summary>Text with its baseline starting at (x, y); a line break starts a new line below.</summary>
        public void addText(string text, int x, int y, pdfFontReference font, int fontSize)
        {
            if (string.IsNullOrEmpty(text)) return;
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = Drawable(lines[i]);
                if (line.Length > 0)
                    page.AddText(line, fontSize, new PdfPoint(x, y - i * fontSize * 1.2), font.font);
            }
        }

        public void drawLine(int x1, int y1, int x2, int y2, predefinedLineStyle style, pdfColor color, int width)
        {
            page.SetStrokeColor(color.r, color.g, color.b);
            page.DrawLine(new PdfPoint(x1, y1), new PdfPoint(x2, y2), width);
            page.ResetColor();
        }

        // The character to hand PdfPig so that the PDF shows the wanted one: learnt once by writing every
        // candidate character with PdfPig and reading the result back (PdfPig passes some codes through
        // unmapped, so e.g. 'Ä' would come out as '˜').
        static Dictionary<char, char> shows;
        static Dictionary<char, char> Shows()
        {
            if (shows != null) return shows;
            var map = new Dictionary<char, char>();
            var candidates = Enumerable.Range(0x20, 0x250 - 0x20).Concat(Enumerable.Range(0x2C0, 0x40))
                .Concat(Enumerable.Range(0x2010, 0x40)).Concat(new[] { 0x20AC, 0x2122, 0x2212 }).Select(c => (char)c).Where(c => !char.IsControl(c));
            using (var b = new PdfDocumentBuilder())
            {
                var font = b.AddStandard14Font(Standard14Font.Helvetica);
                var page = b.AddPage(595, 842);
                var written = new List<char>();
                foreach (char c in candidates)
                {
                    if (c == ' ') continue;
                    try { page.AddText(c.ToString(), 10, new PdfPoint(10, 10), font); written.Add(c); } catch (InvalidOperationException) { }
                }
                using (var doc = UglyToad.PdfPig.PdfDocument.Open(b.Build()))
                {
                    var letters = doc.GetPage(1).Letters;
                    if (letters.Count == written.Count)
                        for (int i = 0; i < written.Count; i++)
                        {
                            string v = letters[i].Value;
                            if (v.Length == 1 && (!map.ContainsKey(v[0]) || written[i] == v[0])) map[v[0]] = written[i];
                        }
                    else
                        foreach (char c in written.Where(c => c < 0x7F)) map[c] = c;
                }
            }
            map[' '] = ' ';
            return shows = map;
        }

        static string Drawable(string s)
        {
            var map = Shows();
            return new string(s.Select(c => c == '\t' ? ' ' : map.TryGetValue(c, out char d) ? d : '?').ToArray());
        }
    }
}
