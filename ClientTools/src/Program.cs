/*
 * Starts the Windows Forms client with visual styles on and compatible (GDI+) text rendering off,
 * running the main form with the first command-line argument or an empty string.
 */
using System;
using System.Windows.Forms;
using ClientTools;

namespace GalriNex
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点,第一个参数为用户ID
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain(args.Length > 0 ? args[0] : ""));
        }
    }
}
