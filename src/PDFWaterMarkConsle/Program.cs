using System;
using System.Collections.Generic;

namespace PDFWaterMarkConsle
{
    class Program
    {
        static void Main(string[] args)
        {
            string filename;
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            // The settings file is resolved against the working directory, not the executable's
            // folder.
            xml.Load("PdfWaterMark.xml");
            System.Xml.XmlNode filenameNode = xml.SelectSingleNode("/Document/filename");
            filename = ((System.Xml.XmlElement)filenameNode).GetAttribute("value");
            string tempPath = "PDFWarter.PDF";
            System.IO.FileInfo fi = new System.IO.FileInfo(filename);
            // The source is copied aside because it is then rewritten in place; the stamper reads
            // the copy and writes over the original path.
            // When stamping fails, the copy is put back.
            fi.CopyTo(tempPath, true);
            if (!PDFWatermarkMaker.PDFWatermarkMaker.PDFWatermark(tempPath, filename, xml))
            {
                System.IO.File.Copy(tempPath, filename, true);
                Environment.ExitCode = 1;
            }
        }
    }
}
