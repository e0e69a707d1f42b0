/*
 * Drives the running client through GET requests to its local service on port 8080, through clicks
 * and field changes made on its UI thread, and through private controls and handlers reached by
 * reflection. Each print is checked from the text pdftotext reads out of the PDF that the print
 * queue writes. Labels are also checked from their saved image, read back as a barcode. C2 shuts
 * the fixture's window, runs the client as a separate process, then opens the window again for the
 * tests that follow.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ERP.Tests
{
    /// <summary>Jobs C2-C7: the local print service, bills, cash receipts, customer cards, labels, paper.</summary>
    [Collection("Client")]
    public class ClientPrintTests
    {
        private readonly ClientFixture client;
        private const string Bill = "?action=PrintBill&billid=XSCK&idkey=K1001";

        public ClientPrintTests(ClientFixture client)
        {
            this.client = client;
            // xUnit makes a new instance for every test, so this puts A4 back before each one and
            // the paper C7 picks does not carry over.
            client.Ui(f => client.Control<ComboBox>("comboBox2").SelectedItem = "A4");
        }

        private void Click(string button)
        {
            // PerformClick runs through Invoke so the button's handler runs on the UI thread, the
            // only thread that may touch the form's controls.
            client.Ui(f => client.Control<Button>(button).PerformClick());
        }

        [Fact]
        public void C2_LocalServiceRunsTheNamedCallLogsItAndServesFiles()
        {
            // page.html sits in the served web folder; webx is a sibling outside it, which a
            // request climbing out with .. must not reach.
            Directory.CreateDirectory("web");
            File.WriteAllText("web/page.html", "<p>erp</p>");
            Directory.CreateDirectory("webx");
            File.WriteAllText("webx/secret.txt", "secret");
            using (TcpClient raw = new TcpClient("127.0.0.1", 8080))
            {
                // Sent over a raw socket because System.Uri, and so WebClient, would drop the /../
                // segment before sending.
                byte[] request = Encoding.ASCII.GetBytes("GET /../webx/secret.txt HTTP/1.0\r\n\r\n");
                raw.GetStream().Write(request, 0, request.Length);
                Assert.Equal("HTTP/1.1 404 Not Found", new StreamReader(raw.GetStream()).ReadLine());
            }
            // An empty code is refused with errcode -1.
            Assert.Equal("{\"errcode\":-1,\"msg\":\"Found empty contents\"}", client.Get("?action=PrintBarCode&code="));
            Assert.Equal("{\"errcode\":0,\"msg\":\"ok\"}", client.Get("?action=ChangeAccount&CID=C001"));
            DataGridView grid = client.Control<DataGridView>("dGrid");
            // The log grid's newest row names the action in column 1.
            Assert.Equal("ChangeAccount", client.OnUi(f => grid.Rows[grid.Rows.Count - 1].Cells[1].Value));
            Assert.Equal("<p>erp</p>", client.Get("page.html"));
            // Get answers the status code when a request fails, so 404 here means the missing file
            // was refused, not served empty.
            Assert.Equal("404", client.Get("missing.html"));
            Directory.Delete("webx", true);

            //a caller that goes away: the test host lives through what ends GalriNex.exe, so it runs alone here
            client.Stop();
            File.WriteAllText("cid_code.txt", ClientFixture.Unit);
            // cid_code.txt is written to the working folder for the separate client; the finally
            // removes it along with paper.ini and setting.ini.
            Process alone = Process.Start(new ProcessStartInfo("mono", "GalriNex.exe admin") { UseShellExecute = false });
            try
            {
                //waits for the service, then goes away without a request
                for (int i = 0; i < 100; i++) { try { using (new TcpClient("127.0.0.1", 8080)) break; } catch (SocketException) { Thread.Sleep(200); } }
                Thread.Sleep(1000);
                // A second later the client must still be running and still answer the next
                // request.
                Assert.False(alone.HasExited);
                Assert.Equal("<p>erp</p>", client.Get("page.html"));
            }
            finally
            {
                // The client is killed and the fixture's window reopened whether or not the
                // asserts pass, so later tests still have a window to drive.
                if (!alone.HasExited) alone.Kill();
                foreach (string file in new[] { "cid_code.txt", "paper.ini", "setting.ini" }) File.Delete(file);
                client.Start();
            }
        }

        [Fact]
        public void C3_BillPrintsHeaderPagesAndCapitalsThenReprints()
        {
            // Pdf waits for the queue's new PDF and returns its text; pdftotext ends each page
            // with a form feed, so index 0 is the first page.
            string[] pages = client.Pdf(() => client.Get(Bill)).Split('\f');
            Assert.Contains("单号:XS20261218001 日期:2026-12-18", pages[0]);
            Assert.Contains("客户:东方贸易公司 仓库:一号仓库", pages[1]);
            // This bill takes two pages, each stamped with its number and the page count.
            Assert.Contains("页:1/2", pages[0]);
            Assert.Contains("页:2/2", pages[1]);
            // 13520 spelled in capitals, the same amount the capitals theory checks.
            Assert.Contains("人民币:壹万叁仟伍佰贰拾元整", pages[1]);
            Assert.Contains("经手人:张三 备注:按时送货 合计:13520.00", pages[1]);
            // btnPrint prints the last job again, and the reprint still carries both pages.
            Assert.Contains("页:2/2", client.Pdf(() => Click("btnPrint")));
            //printed from the preview window after it has shown every page
            client.Ui(f => client.Control<CheckBox>("chkYL").Checked = true);
            client.Get(Bill);
            // With chkYL ticked the service opens a print preview window; the newest
            // PrintPreviewDialog is taken as the one just opened.
            PrintPreviewDialog preview = client.OnUi(f => Application.OpenForms.OfType<PrintPreviewDialog>().Last());
            // Unticking now keeps later prints out of preview, and Refresh makes the preview
            // render the document's pages before it is printed.
            client.Ui(f => { client.Control<CheckBox>("chkYL").Checked = false; preview.PrintPreviewControl.Refresh(); });
            //as the window's print button does; Mono's button only logs, and its preview keeps the document's print controller
            pages = client.Pdf(() => client.Ui(f => { preview.Document.PrintController = new System.Drawing.Printing.StandardPrintController(); preview.Document.Print(); })).Split('\f');
            // Closed on the UI thread so the preview does not stay open into later tests.
            client.Ui(f => preview.Close());
            Assert.Contains("单号:XS20261218001", pages[0]);
            // Printing after the preview has rendered both pages must number them from 1 again.
            Assert.Contains("页:1/2", pages[0]);
            Assert.Contains("页:2/2", pages[1]);
        }

        [Fact]
        public void C4_CashReceiptPrintsItsArgumentsThenReprints()
        {
            // Every receipt field comes from the query: Stock is percent-encoded UTF-8, signName
            // lists two names, and mMoney is the amount spelled out below.
            string text = client.Pdf(() => client.Get("?action=PrintCash&billid=cash&billcode=SK001&sDate=2026-12-18&Stock=%E4%B8%80%E5%8F%B7%E4%BB%93%E5%BA%93"
                + "&Info=deposit&mMoney=1234.50&Jsr=Wang&czy=admin&customername=ACME&km=cash&signName=Zhao,Qian&payType=bank"));
            Assert.Contains("现金收款单", text);
            Assert.Contains("单号:SK001 日期:2026-12-18 科目:cash", text);
            Assert.Contains("交款单位:ACME 付款方式:bank 仓库:一号仓库", text);
            // 1234.50 reads as 壹仟贰佰叁拾肆元伍角, ending in 伍角 with no 整, unlike the whole amount in C3.
            Assert.Contains("金额:1234.50 大写:壹仟贰佰叁拾肆元伍角", text);
            // Of signName only the first name, Zhao, is printed as the receiver.
            Assert.Contains("经手人:Wang 收款人:Zhao 操作员:admin", text);
            Assert.Contains("单号:SK001", client.Pdf(() => Click("btnPrint")));
        }

        [Fact]
        public void C5_CustomerCardPrintsTheCustomerThenReprints()
        {
            string text = client.Pdf(() => client.Get("?action=PrintCustomerCard&CustomerID=KH0007"));
            Assert.Contains("户名:李四", text);
            // Two numbers share the phone line, joined by a comma.
            Assert.Contains("电话:0571-8800123,13900001111", text);
            Assert.Contains("地址:杭州市西湖路1号", text);
            Assert.Contains("户名:李四", client.Pdf(() => Click("btnPrint")));
        }

        [Fact]
        public void C6_LabelsCarryTheTypedTheMadeAndTheAskedCode()
        {
            // The private click handler is called directly on the UI thread, with the form as
            // sender.
            MethodInfo press = typeof(ClientTools.frmMain).GetMethod("btnPrintCode_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            Action printCode = () => client.Ui(f => press.Invoke(f, new object[] { f, EventArgs.Empty }));
            client.Ui(f => client.Control<TextBox>("txtBarCode").Text = "TYPED42");
            AssertLabel("TYPED42", client.Pdf(printCode));
            client.Ui(f => client.Control<CheckBox>("chkAutoGet").Checked = true);
            string made = client.Pdf(printCode).Trim();
            client.Ui(f => client.Control<CheckBox>("chkAutoGet").Checked = false);
            Assert.Matches("^C001[0-9]{8}$", made);
            // The PDF text is the code itself, so the made code is passed as both arguments.
            AssertLabel(made, made);
            // A code asked for through the local service is printed and checked the same way.
            AssertLabel("WEB-7", client.Pdf(() => client.Get("?action=PrintBarCode&code=WEB-7&isPreview=0")));
        }

        private void AssertLabel(string code, string pdfText)
        {
            // A label's PDF holds no text but its code.
            Assert.Equal(code, pdfText.Trim());
            // The client leaves the label's image in temp/<code>.jpg, which the fixture deletes at
            // the end; ZXing must read it back as Code 128 with the same text.
            using (Bitmap image = new Bitmap(Path.Combine("temp", code + ".jpg")))
            {
                ZXing.Result read = new ZXing.BarcodeReader().Decode(image);
                Assert.Equal(ZXing.BarcodeFormat.CODE_128, read.BarcodeFormat);
                Assert.Equal(code, read.Text);
            }
        }

        [Fact]
        public void C7_PickedPaperFillsSizesIsSavedAndANonNumberWidthRefuses()
        {
            // Picking this paper fills width, height, top and left with 10, 7, 0 and 0 and writes
            // the paper's name to setting.ini.
            client.Ui(f => client.Control<ComboBox>("comboBox2").SelectedItem = "产品合格证");
            Assert.Equal("10|7|0|0", client.OnUi(f => string.Join("|", new[] { "txtW", "txtH", "txtTop", "txtLeft" }.Select(n => client.Control<TextBox>(n).Text))));
            // The saved name may start with a byte order mark, which is stripped before comparing.
            Assert.Equal("产品合格证", File.ReadAllText(Path.Combine(client.Folder, "setting.ini")).TrimStart('\uFEFF'));
            client.Ui(f => client.Control<TextBox>("txtW").Text = "abc");
            // BeginInvoke is used because the message box blocks the UI thread until it is closed,
            // so Invoke would wait on it; Message polls for the box, closes it and returns its
            // text.
            client.Form.BeginInvoke((Action)(() => client.Form.PrintCustomerCard("KH0007", false)));
            // A width that is not a number stops the print with this message.
            Assert.Equal("打印纸宽度不正确", client.Message());
        }
    }
}
