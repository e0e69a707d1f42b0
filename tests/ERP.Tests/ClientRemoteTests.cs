using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xfrog.Net;
using Xunit;

namespace ERP.Tests
{
    /// <summary>Jobs C8-C10: remote printers, sharing this printer, the web ERP.</summary>
    [Collection("Client")]
    public class ClientRemoteTests
    {
        private readonly ClientFixture client;
        private const string Api = "http://www.erpcloud.example/so/ueapi.ashx?action=";

        public ClientRemoteTests(ClientFixture client)
        {
            this.client = client;
        }

        //a call to the cloud as another client would make it
        private static JsonObject Cloud(string query)
        {
            using (WebClient wc = new WebClient { Encoding = System.Text.Encoding.UTF8 }) return new JsonObject(wc.DownloadString(Api + query));
        }

        private string LastLog()
        {
            DataGridView grid = client.Control<DataGridView>("dGrid");
            // Column 3 of the newest log row holds the message text.
            return client.OnUi(f => (string)grid.Rows[grid.Rows.Count - 1].Cells[3].Value);
        }

        private void Tick(string box, bool on)
        {
            client.Ui(f => client.Control<CheckBox>(box).Checked = on);
        }

        [Fact]
        public void C8_RemotePrintersAreListedAndABillIsQueuedForOne()
        {
            // Registers printer Office on computer PC2 as another client, OTHER8; errcode comes
            // back as the string 0.
            Assert.Equal("0", Cloud("ue.erp.printer.remoteregist&cid=C001&hardkey=OTHER8&name=PC2&printer=Office")["errcode"].Value);
            ComboBox printers = client.Control<ComboBox>("lstPrinter");
            client.Ui(f => client.Control<RadioButton>("rRemote").Checked = true);
            client.Ui(f => printers.SelectedIndex = printers.FindStringExact("uerps://PC2/Office"));
            Assert.Equal("uerps://PC2/Office", client.OnUi(f => printers.Text));
            client.Get("?action=PrintBill&billid=XSCK&idkey=K1001");
            Assert.Equal("已提交到远程打印队列", LastLog());
            JsonObject task = Cloud("ue.erp.printer.gettask&cid=C001&hardkey=OTHER8")["list"];
            Assert.Equal("XS20261218001", task[0]["billcode"].Value);
            client.Ui(f => client.Control<RadioButton>("rLocation").Checked = true);
            // Back on local printers, the list holds only the PDF queue.
            Assert.Equal("PDF", client.OnUi(f => string.Join(",", printers.Items.Cast<object>())));
        }

        [Fact]
        public void C9_SharedPrinterRegistersAndPrintsWhatIsQueuedForIt()
        {
            Tick("chkYCDY", true);
            try
            {
                Assert.Equal("远程打印机注册成功", LastLog());
                JsonObject list = Cloud("ue.erp.printer.list&cid=C001&hardkey=OTHER9")["list"];
                // This client's entry is the one whose computer is the machine name.
                string id = Enumerable.Range(0, list.Count).Select(i => list[i]).First(p => p["computer"].Value == Environment.MachineName)["id"].Value;
                // The send only queues the job; the client finds it by polling and prints it, and
                // Pdf waits about a minute for the file.
                string text = client.Pdf(() => Cloud("ue.erp.printer.send&cid=C001&billid=XSCK&billkey=K1001&printerkey=" + id));
                Assert.Contains("单号:XS20261218001", text);
                DataGridView grid = client.Control<DataGridView>("dGrid");
                // Column 1 of some log row names the remote print.
                Assert.Contains("远程打印", client.OnUi(f => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToList()));
            }
            finally { Tick("chkYCDY", false); }
        }

        [Fact]
        public void RegisterRefusedByTheServerLogsItsMessage()
        {
            client.Ui(f => f.ChangeAccount("C999"));
            Tick("chkYCDY", true);
            Tick("chkYCDY", false);
            client.Ui(f => f.ChangeAccount("C001"));
            // The refusal is still the newest log row after unticking and switching back to C001.
            Assert.Equal("单位不存在,远程打印机注册失败", LastLog());
        }

        [Fact]
        public void EmptyQueuePrintsNothing()
        {
            DataGridView grid = client.Control<DataGridView>("dGrid");
            int rows = client.OnUi(f => grid.Rows.Count);
            // The polling timer's handler, run once by hand on the UI thread.
            MethodInfo tick = typeof(ClientTools.frmMain).GetMethod("timerCheckServer_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
            int pdfs = Directory.GetFiles(client.PdfDir).Length;
            client.Ui(f => tick.Invoke(f, new object[] { f, EventArgs.Empty }));
            // Two seconds for any late output: for an empty queue nothing may be logged or
            // printed.
            Thread.Sleep(2000);
            Assert.Equal(rows, client.OnUi(f => grid.Rows.Count));
            Assert.Equal(pdfs, Directory.GetFiles(client.PdfDir).Length);
            //the server out of reach: the tick logs it and polls again
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // The proxy is a loopback port where nothing is expected to listen, so the tick's call
            // fails. The tick runs inside Invoke, so the old proxy is back as soon as it returns.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            try { client.Ui(f => tick.Invoke(f, new object[] { f, EventArgs.Empty })); }
            finally { WebRequest.DefaultWebProxy = proxy; }
            Assert.StartsWith("获取远程打印任务失败", LastLog());
            System.Windows.Forms.Timer timer = client.Control<System.Windows.Forms.Timer>("timerCheckServer");
            // After the failure the timer is still on; it is then switched off so it does not poll
            // during later tests.
            Assert.True(client.OnUi(f => timer.Enabled));
            client.Ui(f => timer.Enabled = false);
        }

        [Fact]
        public void C10_WebLoginOpensTheBrowserOnThePickedServer()
        {
            // The fixture names this log in CHROME_LOG and puts the stubs folder first on PATH,
            // for the browser the client starts.
            string log = Environment.GetEnvironmentVariable("CHROME_LOG");
            foreach (string server in new[] { "rServer1", "rServer2" })
            {
                client.Ui(f => client.Control<RadioButton>(server).Checked = true);
                client.Ui(f => client.Control<Button>("btnUrl").PerformClick());
            }
            // Waits up to five seconds for both launches to be logged.
            for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++) Thread.Sleep(100);
            // rServer1 gives the http address and rServer2 the https one; sorting by length puts
            // them in that order whichever launch finished first.
            Assert.Equal(new[] { "http://www.erpcloud.example/index.html?autologin=1&cid=C001&uid=admin", "https://www.erpcloud.example/index.html?autologin=1&cid=C001&uid=admin" },
                File.ReadAllLines(log).OrderBy(l => l.Length));
        }
    }
}
