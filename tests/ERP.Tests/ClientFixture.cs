using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ClientTools;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// Runs the print client's Program.Main on its own UI thread, in the test output folder that
    /// holds GalriNex.exe. Under Mono, Application.StartupPath is the test host's folder, so the
    /// client's files (cid_code.txt, barcode.txt, paper.ini, setting.ini) are laid there and removed
    /// after. Needs DISPLAY (Xvfb) and MONO_IOMAP=all.
    /// </summary>
    public class ClientFixture : IDisposable
    {
        public const string Unit = "C001";
        public static readonly string[] Files = { "cid_code.txt", "barcode.txt", "paper.ini", "setting.ini" };
        public readonly string Folder = Application.StartupPath;
        public frmMain Form;

        public ClientFixture()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Environment.CurrentDirectory = bin;
            File.WriteAllText(Path.Combine(Folder, "cid_code.txt"), Unit + "\n");
            File.Copy(Path.Combine(bin, "barcode.txt"), Path.Combine(Folder, "barcode.txt"), true);
            File.Delete(Path.Combine(Folder, "paper.ini"));
            File.WriteAllText(Path.Combine(Folder, "setting.ini"), "A4");
            MethodInfo main = typeof(frmMain).Assembly.GetType("GalriNex.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Thread ui = new Thread(() => main.Invoke(null, new object[] { new[] { "admin" } }));
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            for (int i = 0; i < 600 && (Form == null || !Form.IsHandleCreated || !OnUi(f => f.Visible)); i++)
            {
                Thread.Sleep(100);
                if (Application.OpenForms.Count > 0) Form = (frmMain)Application.OpenForms[0];
            }
            Assert.True(Form != null && OnUi(f => f.Visible), "the window did not open");
        }

        public T OnUi<T>(Func<frmMain, T> f)
        {
            return (T)Form.Invoke(f, Form);
        }

        public T Control<T>(string name)
        {
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Dispose()
        {
            Form.Invoke((Action)(() => Application.Exit()));
            foreach (string file in Files) File.Delete(Path.Combine(Folder, file));
        }
    }

    [CollectionDefinition("Client")]
    public class ClientCollection : ICollectionFixture<ClientFixture> { }
}
