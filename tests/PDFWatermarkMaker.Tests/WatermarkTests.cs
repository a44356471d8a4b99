using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using iTextSharp.text;
using UglyToad.PdfPig;
using Xunit;

public class WatermarkTests
{
    const string Long = "CONFIDENTIAL-DRAFT-NOT-FOR-RELEASE-BEFORE-2027";

    // A folder as the README's start lays it: a two-page in.pdf, PdfWaterMark.xml and the stand-in font.
    static string Folder(string marks)
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        // The writer leaves its stream open; this test process must not hold in.pdf.
        using var file = new FileStream(Path.Combine(dir, "in.pdf"), FileMode.Create);
        var doc = new Document();
        iTextSharp.text.pdf.PdfWriter.GetInstance(doc, file);
        doc.Open(); doc.Add(new Paragraph("one")); doc.NewPage(); doc.Add(new Paragraph("two")); doc.Close();
        File.WriteAllText(Path.Combine(dir, "PdfWaterMark.xml"), $"<Document><filename value=\"in.pdf\"/>{marks}</Document>");
        string stub = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/simsun-font.sh");
        Process.Start("sh", new[] { stub, dir }).WaitForExit();
        return dir;
    }

    // Starts the built console program in the folder, as the README's `dotnet run` does.
    static Process Run(string dir)
    {
        var run = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "PDFWaterMarkConsle.dll")) { WorkingDirectory = dir, RedirectStandardError = true });
        run.WaitForExit();
        return run;
    }

    [Fact]
    public void ConsoleStampsEveryMarkOnEveryPage()
    {
        string dir = Folder($"<marktext name=\"内部资料\" angle=\"45\" y=\"100\"/><marktext name=\"SAMPLE\" angle=\"0\" y=\"0\"/><marktext name=\"{Long}\" angle=\"0\" y=\"-100\"/>");
        byte[] original = File.ReadAllBytes(Path.Combine(dir, "in.pdf"));
        var run = Run(dir);
        Assert.Equal(0, run.ExitCode);
        Assert.Equal(original, File.ReadAllBytes(Path.Combine(dir, "PDFWarter.PDF")));
        using var pdf = PdfDocument.Open(Path.Combine(dir, "in.pdf"));
        Assert.Equal(2, pdf.NumberOfPages);
        foreach (var page in pdf.GetPages())
        {
            var letters = page.Letters;
            string text = string.Concat(letters.Select(l => l.Value));
            Assert.Contains("内部资料", text);
            Assert.Contains("SAMPLE", text);
            // The long mark: its first 30 characters on one line, the rest on the next, 60 units down.
            int i = text.IndexOf(Long);
            Assert.True(i >= 0, text);
            Assert.Equal(letters[i].StartBaseLine.Y, letters[i + 29].StartBaseLine.Y, 1);
            Assert.Equal(60, letters[i].StartBaseLine.Y - letters[i + 30].StartBaseLine.Y, 1);
        }
    }

    [Fact]
    public void EmptyAngleFailsAndKeepsTheOriginal()
    {
        // The first mark is stamped before the second fails, so a partial output would differ.
        string dir = Folder("<marktext name=\"SAMPLE\" angle=\"0\" y=\"0\"/><marktext name=\"DRAFT\" angle=\"\" y=\"0\"/>");
        byte[] original = File.ReadAllBytes(Path.Combine(dir, "in.pdf"));
        var run = Run(dir);
        Assert.Equal(1, run.ExitCode);
        Assert.NotEqual("", run.StandardError.ReadToEnd());
        Assert.Equal(original, File.ReadAllBytes(Path.Combine(dir, "in.pdf")));
    }
}
