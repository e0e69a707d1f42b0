/*
 * Holds the lines of a print-format text file read as UTF-8; Lines stays empty until Load runs,
 * and each Load replaces the previous contents.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GalriNex
{
    /// <summary>
    /// 打印格式文件,每行一个打印项
    /// </summary>
    public class PrintConfig
    {
        private readonly string path;
        public List<string> Lines = new List<string>();

        public PrintConfig(string path)
        {
            this.path = path;
        }

        public void Load()
        {
            Lines.Clear();
            // A missing file leaves Lines empty instead of throwing.
            if (File.Exists(path)) Lines.AddRange(File.ReadAllLines(path, Encoding.UTF8));
        }
    }
}
