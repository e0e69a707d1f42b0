using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
    /// after. Needs DISPLAY (Xvfb) and MONO_IOMAP=all. The erpcloud stand-in runs on a free port over
    /// a copy of its sample data (Data, which tests fill) and is this process's proxy; 127.0.0.1 goes direct.
    /// Printed PDFs are read from the CUPS PDF queue's folder, $HOME/PDF.
    /// </summary>
    public class ClientFixture : IDisposable
    {
        public const string Unit = "C001";
        public static readonly string[] Files = { "cid_code.txt", "barcode.txt", "paper.ini", "setting.ini" };
        public readonly string Folder = Application.StartupPath;
        public frmMain Form;
        public readonly string Data = Path.Combine(Path.GetTempPath(), "erpcloud-" + Guid.NewGuid().ToString("N"));
        public readonly string PdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");
        private readonly Process cloud;
        public Thread UiThread;

        public ClientFixture()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string repo = bin;
            while (!File.Exists(Path.Combine(repo, "ERP.slnx"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            foreach (string f in Directory.GetFiles(Path.Combine(repo, "stubs/erpcloud/data"), "*", SearchOption.AllDirectories))
            {
                string to = Data + f.Substring(Path.Combine(repo, "stubs/erpcloud/data").Length);
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            cloud = Process.Start(new ProcessStartInfo("mono", "stubs/erpcloud/bin/Debug/net48/erpcloud.exe " + port + " " + Data) { WorkingDirectory = repo, UseShellExecute = false, RedirectStandardOutput = true });
            cloud.StandardOutput.ReadLine();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port) { BypassProxyOnLocal = true };
            Environment.CurrentDirectory = bin;
            File.WriteAllText(Path.Combine(Folder, "cid_code.txt"), Unit + "\n");
            File.Copy(Path.Combine(bin, "barcode.txt"), Path.Combine(Folder, "barcode.txt"), true);
            File.Delete(Path.Combine(Folder, "paper.ini"));
            File.WriteAllText(Path.Combine(Folder, "setting.ini"), "A4");
            Environment.SetEnvironmentVariable("PATH", Path.Combine(repo, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("CHROME_LOG", Path.Combine(Data, "chrome.log"));
            Start();
        }

        /// <summary>Starts Program.Main as a user would and waits for the window.</summary>
        public void Start()
        {
            Form = null;
            MethodInfo main = typeof(frmMain).Assembly.GetType("GalriNex.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            UiThread = new Thread(() => main.Invoke(null, new object[] { new[] { "admin" } }));
            UiThread.SetApartmentState(ApartmentState.STA);
            UiThread.IsBackground = true;
            UiThread.Start();
            for (int i = 0; i < 600 && (Form == null || !Form.IsHandleCreated || !OnUi(f => f.Visible)); i++)
            {
                Thread.Sleep(100);
                if (Application.OpenForms.Count > 0) Form = (frmMain)Application.OpenForms[0];
            }
            Assert.True(Form != null && OnUi(f => f.Visible), "the window did not open");
        }

        /// <summary>Ends the client's Program.Main, as Application.Exit does, and waits for it.</summary>
        public void Stop()
        {
            if (UiThread.IsAlive) Form.Invoke((Action)(() => Application.Exit()));
            UiThread.Join(10000);
        }

        public T OnUi<T>(Func<frmMain, T> f)
        {
            return (T)Form.Invoke(f, Form);
        }

        public T Control<T>(string name)
        {
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>GET to the client's local service; the body, or the status code when it fails.</summary>
        public string Get(string query)
        {
            try { using (WebClient wc = new WebClient { Encoding = System.Text.Encoding.UTF8 }) return wc.DownloadString("http://127.0.0.1:8080/" + query); }
            catch (WebException ex) { return ((int)((HttpWebResponse)ex.Response).StatusCode).ToString(); }
        }

        public void Ui(Action<frmMain> a)
        {
            OnUi(f => { a(f); return 0; });
        }

        /// <summary>Runs act, waits for the PDF it prints and answers its text (pages split by \f).</summary>
        public string Pdf(Action act)
        {
            Directory.CreateDirectory(PdfDir);
            string[] before = Directory.GetFiles(PdfDir);
            act();
            for (int i = 0; i < 300; i++)
            {
                Thread.Sleep(200);
                string file = Directory.GetFiles(PdfDir).Except(before).FirstOrDefault();
                if (file == null) continue;
                long size = new FileInfo(file).Length;
                Thread.Sleep(300);
                if (size == 0 || size != new FileInfo(file).Length) continue;
                return Run("pdftotext", "-layout " + file + " -");
            }
            return null;
        }

        public static string Run(string exe, string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>Waits for the message box the UI thread shows, closes it and answers its text.</summary>
        public string Message()
        {
            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(100);
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) continue;
                string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Invoke((Action)box.Close);
                return text;
            }
            return null;
        }

        public void Dispose()
        {
            cloud.Kill();
            Directory.Delete(Data, true);
            Stop();
            foreach (string file in Files) File.Delete(Path.Combine(Folder, file));
            foreach (string dir in new[] { "temp", "web" }) if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }

    [CollectionDefinition("Client")]
    public class ClientCollection : ICollectionFixture<ClientFixture> { }
}
