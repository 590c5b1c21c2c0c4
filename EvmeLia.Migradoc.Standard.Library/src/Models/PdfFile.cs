/*
 * Holds the path of a PDF written by CreatePdf and opens it through the operating system shell, so
 * the default PDF viewer handles it.
 */
using System.Diagnostics;

namespace EvmeLia.Migradoc.Standard.Library.Models
{
    public class PdfFile
    {
        internal PdfFile(string fileName)
        {
            _fileName = fileName;
        }

        string _fileName { get; }

        public void OpenPdf()
        {
            var process=new Process();
            process.StartInfo = new ProcessStartInfo($"\"{_fileName}\"")
            {
                UseShellExecute = true
            };
            process.Start();
        }
    }
}
