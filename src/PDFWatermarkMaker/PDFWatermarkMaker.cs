/*
 * Stamps gray text watermarks onto every page of a PDF, taking each watermark line from the
 * marktext elements of the given XML document. A reader opens the input, and a stamper writes the
 * result into a new file stream. Each page's over-content gets every entry, centered on that
 * page's middle, moved by the entry's y attribute and rotated by its angle. Any exception is
 * written to standard error and reported as false, and the finally block closes the stamper,
 * stream and reader.
 */
using System;
using System.IO;
using iTextSharp.text.pdf;
using iTextSharp.text;
namespace PDFWatermarkMaker
{
    public class PDFWatermarkMaker
    {
        /// <summary> 
        /// 按照指定的内容和格式在PDF文件中加水印（加文本水印） 
        /// </summary> 
        /// <param name="inputfilepath">需要加水印的文件的地址</param> 
        /// <param name="outputfilepath">加了水印后要输出的文件全路径</param> 
        /// <returns>返回true表示加水印成功，否则失败</returns> 
        public static bool PDFWatermark(string inputfilepath, string outputfilepath, System.Xml.XmlDocument xml)
        {
            PdfReader reader = null;
            PdfStamper stamp = null;
            FileStream output = null;
            try
            {
                reader = new PdfReader(inputfilepath);
                int numberOfPages = reader.NumberOfPages;
                Rectangle rectangle = reader.GetPageSize(1);
                float width = rectangle.Width;
                float height = rectangle.Height;
                // FileMode.Create replaces any existing file at the output path.
                output = new FileStream(outputfilepath,FileMode.Create);
                stamp = new PdfStamper(reader,output);

                for (int i = 1; i <= numberOfPages; i++)
                {
                    // Each page's own size is used, so pages of different sizes are each centered
                    // on their own middle.
                    rectangle = reader.GetPageSize(i);
                    width = rectangle.Width;
                    height = rectangle.Height;
                    //每一页都加水印
                    PdfContentByte pageContent = stamp.GetOverContent(i);
                    pageContent.BeginText();
                    System.Xml.XmlNodeList nodelist = xml.DocumentElement.SelectNodes("/Document/marktext");
                    // Counts lines already drawn on this page so that later entries are moved away
                    // from earlier ones.
                    int nodei = 0;
                    foreach (System.Xml.XmlNode node in nodelist)
                    {
                        System.Xml.XmlElement xe = (System.Xml.XmlElement)node;
                        string text = xe.GetAttribute("name");//水印文本内容 
                        // A non-numeric angle or y throws here and makes the method return false.
                        int angle = Convert.ToInt32(xe.GetAttribute("angle"));
                        int ypos = Convert.ToInt32(xe.GetAttribute("y"));//Y方向相对页面中心的偏移 
                        pageContent.SetColorFill(iTextSharp.text.BaseColor.Gray);//字体颜色 
                        BaseFont font = null;
                        // Loads face 0 of the SimSun collection from the Windows Fonts folder with
                        // Identity-H encoding so Chinese text can be drawn, without embedding it.
                        font = BaseFont.CreateFont(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\..\Fonts\SIMSUN.TTC,0", BaseFont.IDENTITY_H, false);
                        pageContent.SetFontAndSize(font, 26);//字体大小 
                        // This fill is set after the gray color above, so the 0.8 gray is the one
                        // used.
                        pageContent.SetGrayFill(0.8f);//字体灰度 
                        //以下这行是关键 
                        //展示居中对齐的文本。 
                        if (text.Length <= 42)
                        {
                            // Short text moves 15 units left per earlier line; the third entry
                            // (nodei 2) is centered at width/2 - 30.
                            pageContent.ShowTextAligned(PdfContentByte.ALIGN_CENTER, text, width / 2 - (nodei * 15), height / 2 + ypos, angle);
                        }
                        else
                        {
                            pageContent.ShowTextAligned(PdfContentByte.ALIGN_CENTER, text.Substring(0, 30), width / 2, height / 2 + ypos - nodei * 60, angle);
                            nodei++;
                            pageContent.ShowTextAligned(PdfContentByte.ALIGN_CENTER, text.Substring(30, text.Length - 30), width / 2, height / 2 + ypos - nodei * 60, angle);
                        }
                        // A split entry advances nodei twice, once here and once above.
                        nodei++;
                    }
                    pageContent.EndText();
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return false;
            }
            finally
            {
                // The stamper is closed before the reader because closing it writes the output
                // from the reader's data.
                // It leaves the output stream open, so that is closed next.
                if (stamp != null)
                    stamp.Close();
                if (output != null)
                    output.Close();
                if (reader != null)
                    reader.Close();
            }
        }

    }
}
