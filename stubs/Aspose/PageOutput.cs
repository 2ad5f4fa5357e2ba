// Part of the stand-in for the outside word-processing library (Aspose.Words), written from the
// program's calls: XPS, PDF and PNG page output. These need page layout, which no served package
// does, so each is a valid file of its format holding blank A4 pages, one per section (an empty
// document still gets one page).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Aspose.Words
{
    internal static class PageOutput
    {
        private const double A4WidthPt = 595.2755905511812, A4HeightPt = 841.8897637795276;

        /// <summary>An XPS package (OPC zip) with one fixed document of blank pages; a stream given by the caller stays open.</summary>
        internal static void WriteXps(Stream stream, int pages)
        {
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                AddEntry(zip, "[Content_Types].xml",
                    "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                    "<Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/>" +
                    "<Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/>" +
                    "<Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/></Types>");
                AddEntry(zip, "_rels/.rels",
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"R0\" Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/FixedDocSeq.fdseq\"/></Relationships>");
                AddEntry(zip, "FixedDocSeq.fdseq",
                    "<FixedDocumentSequence xmlns=\"http://schemas.microsoft.com/xps/2005/06\"><DocumentReference Source=\"/Documents/1/FixedDoc.fdoc\"/></FixedDocumentSequence>");
                // XPS units are 1/96 inch.
                string size = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Width=\"{0:0.##}\" Height=\"{1:0.##}\"", A4WidthPt / 72 * 96, A4HeightPt / 72 * 96);
                StringBuilder document = new StringBuilder("<FixedDocument xmlns=\"http://schemas.microsoft.com/xps/2005/06\">");
                for (int i = 1; i <= Math.Max(1, pages); i++)
                {
                    document.Append("<PageContent Source=\"/Documents/1/Pages/" + i + ".fpage\" " + size + "/>");
                    AddEntry(zip, "Documents/1/Pages/" + i + ".fpage",
                        "<FixedPage xmlns=\"http://schemas.microsoft.com/xps/2005/06\" " + size + " xml:lang=\"und\"/>");
                }
                AddEntry(zip, "Documents/1/FixedDoc.fdoc", document.Append("</FixedDocument>").ToString());
            }
        }

        private static void AddEntry(ZipArchive zip, string name, string xml)
        {
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                writer.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xml);
        }

        internal static void WritePdf(Stream stream, int pages)
        {
            pages = Math.Max(1, pages);
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            int[] offsets = new int[pages + 3];
            string kids = "";
            for (int i = 0; i < pages; i++)
                kids += (i + 3) + " 0 R ";
            offsets[1] = pdf.Length;
            pdf.Append("1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
            offsets[2] = pdf.Length;
            pdf.Append("2 0 obj\n<< /Type /Pages /Kids [" + kids + "] /Count " + pages + " >>\nendobj\n");
            for (int i = 0; i < pages; i++)
            {
                offsets[i + 3] = pdf.Length;
                pdf.Append((i + 3) + " 0 obj\n<< /Type /Page /Parent 2 0 R /Resources << >> /MediaBox [0 0 595.28 841.89] >>\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + offsets.Length + "\n0000000000 65535 f \n");
            for (int i = 1; i < offsets.Length; i++)
                pdf.Append(offsets[i].ToString("D10") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + offsets.Length + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            byte[] bytes = Encoding.ASCII.GetBytes(pdf.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>A white A4 page as 8-bit RGB PNG at the given resolution (dpi).</summary>
        internal static void WritePng(Stream stream, float resolution)
        {
            int width = (int)Math.Round(A4WidthPt / 72 * resolution), height = (int)Math.Round(A4HeightPt / 72 * resolution);
            byte[] row = new byte[1 + width * 3];
            for (int i = 1; i < row.Length; i++)
                row[i] = 0xFF;
            MemoryStream compressed = new MemoryStream();
            compressed.WriteByte(0x78);
            compressed.WriteByte(0x01);
            uint a = 1, b = 0;
            using (DeflateStream deflate = new DeflateStream(compressed, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                {
                    deflate.Write(row, 0, row.Length);
                    foreach (byte value in row)
                    {
                        a = (a + value) % 65521;
                        b = (b + a) % 65521;
                    }
                }
            }
            WriteBigEndian(compressed, (b << 16) | a);

            MemoryStream header = new MemoryStream();
            WriteBigEndian(header, (uint)width);
            WriteBigEndian(header, (uint)height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            stream.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            WriteChunk(stream, "IHDR", header.ToArray());
            WriteChunk(stream, "IDAT", compressed.ToArray());
            WriteChunk(stream, "IEND", new byte[0]);
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            WriteBigEndian(stream, (uint)data.Length);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte[] part in new[] { typeBytes, data })
                foreach (byte value in part)
                {
                    crc ^= value;
                    for (int k = 0; k < 8; k++)
                        crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            WriteBigEndian(stream, ~crc);
        }

        private static void WriteBigEndian(Stream stream, uint value)
        {
            stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
        }
    }
}
