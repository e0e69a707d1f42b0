/*
 * Runs the main window of a desktop print client: it starts a local listening service, loads
 * printers and paper sizes from local files, and prints bills whose data and layout templates it
 * fetches from a web server. PrintBill, PrintCash, PrintCustomerCard and PrintBarCode fill the
 * shared fields CurrBill, CurrBillID, CurrBillKey and the paging counters, then hand a
 * PrintDocument to OnPrintBillFromNetwork or OnPrintBarCode, which draw each page from those
 * fields and ask for more pages until every data row is out. ReplaceString and the two GetValue
 * overloads turn placeholder tokens in template text into values taken from CurrBill. A timer can
 * poll the server for queued remote jobs, and a user close hides the window in the tray instead of
 * stopping the service.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Net.NetworkInformation;
using System.IO;
using System.Text;
using System.Drawing.Printing;
using ERPBaseLib;
using Microsoft.Win32;
using System.Diagnostics;
using GalriNex;
using Xfrog.Net;

namespace ClientTools
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Single receive buffer shared by every call to ReceiveMessage, since it is static; each
        /// message is decoded from at most 1024 bytes of one Receive call.
        /// </summary>
        private static byte[] result = new byte[1024];
        /// <summary>
        /// Unit code read from cid_code.txt at load or set by ChangeAccount; it is appended to
        /// every server request, so while it is empty the requests carry an empty cid.
        /// </summary>
        public string CID_Code = "";
        /// <summary>
        /// User id passed in through the constructor; btnUrl_Click puts it into the login address.
        /// </summary>
        public string UID = "";
        /// <summary>
        /// Base address for the web login; rServer1 and rServer2 switch it between its HTTP and
        /// HTTPS form, and btnUrl_Click is the only reader.
        /// </summary>
        public string ServerUrl = "http://www.erpcloud.example/";
        /// <summary>
        /// Set by frmMain_FormClosing when the form really closes; ReceiveMessage loops test it to
        /// stop receiving.
        /// </summary>
        private bool IsClose = false;
        /// <summary>
        /// Data of the bill being printed; GetValue, getCellIndex and the page handlers all read
        /// it, so it has to be replaced before a PrintDocument for a new bill is started.
        /// </summary>
        MinERPBill CurrBill = new MinERPBill();
        /// <summary>
        /// Template id passed to getBillStruct on every page, and also the marker ('card', 'cash',
        /// 'barcode') that btnPrint_Click uses to choose which print method to repeat.
        /// </summary>
        private string CurrBillID = "";
        /// <summary>
        /// Created in frmMain_Load with this form as its owner and stopped in frmMain_FormClosing
        /// when the form really closes.
        /// </summary>
        private LocalServer myServer = null;
        public frmMain(string _UID)
        {
            // UID is stored before InitializeComponent, so it is already set when the form's Load
            // handler runs.
            this.UID = _UID;
            InitializeComponent();
        }
        //启动服务
        void StartService()
        {
            // Starts the local service on the loopback interface; the log row is written only when
            // start returns true, and a failed start is not reported here.
            if (myServer.start(IPAddress.Parse("127.0.0.1"), 8080, 10, "d:\\web")) this.AddLog("127.0.0.1", "启动", "智印客户端本地服务启动成功");
        }

        /// <summary>
        /// Page counter raised once per PrintPage call; OnBeginPrintBill and the print methods
        /// reset it to 0, so the first page is numbered 1.
        /// </summary>
        private int CurrPage = 0; //当前页
        /// <summary>
        /// Index of the row a page handler is working on; it is left on the last row drawn and then
        /// stepped on by one when more pages follow, so the next page continues where the previous
        /// one stopped.
        /// </summary>
        private int CurrRowIndex = 0; //当前行位置
        /// <summary>
        /// Y position just below the data rows, set by the rowdata command in OnPrintPageBill and
        /// read by its textarea and foot commands; it keeps its value between pages, so those
        /// commands must come after rowdata in the layout file to use the current page's position.
        /// </summary>
        private int FootY = 0; //打印页Y坐标位置
        /// <summary>
        /// Key of the current bill, set by PrintBill; the page handlers use it to name the server
        /// QR image and to fetch hand signatures.
        /// </summary>
        public string CurrBillKey = "";
        /// <summary>
        /// Prepares the form in a fixed order: clears the bill boxes, starts the local service,
        /// reads the unit code, restores the paper list and last paper, fills the printer list and
        /// computes the machine id. An absent cid_code.txt only disables the login button; loading
        /// continues with an empty CID_Code.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            txtCode.Text = "";
            txtBill.Text = "";
            myServer = new LocalServer(this);
            StartService();
            if (!System.IO.File.Exists(Application.StartupPath + "\\cid_code.txt"))
            {
                MessageBox.Show("缺少配置文件CID_Code.txt，系统无法启动");
                this.btnUrl.Enabled = false;
            }
            else
            {
                StreamReader mySrc = new StreamReader(Application.StartupPath + "\\cid_code.txt", Encoding.Default);
                string strline;
                // Only the first non-empty line becomes the unit code; blank lines before it are
                // skipped and everything after it is ignored.
                while ((strline = mySrc.ReadLine()) != null)
                {
                    if (strline != "")
                    {
                        CID_Code = strline;
                        break;
                    }
                }
                mySrc.Close();
                // The title shows the program version from GetVersion and the unit code;
                // ChangeAccount rebuilds it the same way.
                this.Text = "GalriNex Ver" + GetVersion() + " 单位【" + CID_Code + "】";

            }
            // setting.ini holds the paper name chosen last time, written by
            // comboBox2_SelectedIndexChanged; only its first line is read, and without the file
            // the name stays empty so no paper is preselected.
            string oldPaper = "";
            if (System.IO.File.Exists(Application.StartupPath + "\\setting.ini"))
            {
                StreamReader spr = new StreamReader(Application.StartupPath + "\\setting.ini", Encoding.UTF8);
                oldPaper = spr.ReadLine();
                spr.Close();
            }
            // paper.ini lists one paper per line as name, width, height, top margin and left
            // margin, with sizes in centimetres as the print methods' conversion expects; when the
            // file is absent a default list is written first, so LoadPaperList always has a file
            // to read.
            if (!System.IO.File.Exists(Application.StartupPath + "\\paper.ini"))
            {
                FileStream fso = new FileStream(Application.StartupPath + "\\paper.ini", FileMode.Create);
                StreamWriter sr = new StreamWriter(fso, Encoding.UTF8);
                sr.WriteLine("A4,21,29.7,0,0");
                sr.WriteLine("A3,29.7,42,0,0");
                sr.WriteLine("B5,17.6,25,0,0");
                sr.WriteLine("报表,24.1,28,0,0");
                sr.WriteLine("二等分单据,21.5,14,0,0");
                sr.WriteLine("三等分单据,21.5,9.31,0,0");
                sr.WriteLine("产品合格证,10,7,0,0");
                sr.WriteLine("用户登记卡,10.7,19.5,0,0");
                sr.WriteLine("条码标签,3,1,0,0");
                sr.Flush();
                sr.Close();
                fso.Close();
                // Both branches end in LoadPaperList; when the saved name matches an item,
                // selecting it there fires comboBox2_SelectedIndexChanged, which fills the size
                // boxes and writes setting.ini again.
                LoadPaperList(oldPaper);
            }
            else
            {
                LoadPaperList(oldPaper);
            }
            // Runs after the paper list so the printer list and its default selection are the last
            // thing set up before the machine id.
            this.LoadPrinter();

            GalriNex.HardID h = new GalriNex.HardID();
            // ClientPID identifies this machine to the server in the remote printer register, list
            // and task requests; colons are stripped from the hardware id first.
            ClientPID = h.GetHardID().Replace(":", "");
            IsClose = false;
        }
        /// <summary>
        /// Replaces lstPrinter's items with the locally installed printers and selects the one a
        /// new PrintDocument reports as default, recording that name in OldPrinterName. If no
        /// installed name matches, nothing is selected and each print method stops at its
        /// empty-printer check. Changing the selection fires lstPrinter_SelectedIndexChanged, which
        /// registers the printer with the server while remote monitoring is on.
        /// </summary>
        private void  LoadPrinter()
        {
            this.lstPrinter.Items.Clear();
            PrintDocument pd = new PrintDocument();
            string strDefault = pd.PrinterSettings.PrinterName;
            OldPrinterName = strDefault;
            foreach (string sPrint in PrinterSettings.InstalledPrinters)
            {
                lstPrinter.Items.Add(sPrint);
                if (sPrint == strDefault)
                {
                    lstPrinter.SelectedIndex = lstPrinter.Items.IndexOf(sPrint);
                }

            }
        }
        /// <summary>
        /// Rebuilds the paper combo box from the names in paper.ini, replacing the fixed list set
        /// up in the designer; lines with fewer than three comma-separated fields are skipped.
        /// Assigning sel to Text selects the item with that name.
        /// </summary>
        private void LoadPaperList(string sel)
        {
            StreamReader spr = new StreamReader(Application.StartupPath + "\\paper.ini", Encoding.UTF8);
            comboBox2.Items.Clear();
            string strLine;
            while ((strLine = spr.ReadLine()) != null)
            {
                string[] arrLine = strLine.Split(',');
                if (arrLine.Length < 3) continue;
                comboBox2.Items.Add(arrLine[0]);
            }
            spr.Close();
            comboBox2.Text = sel;
        }
        /// <summary>
        /// Copies width and height of the named paper into txtW and txtH and its top and left
        /// margins into txtTop and txtLeft; only a line with exactly five fields supplies margins,
        /// any other matching line resets them to 0. The loop does not stop at a match, so with a
        /// duplicate name the last line wins. For 'A4,21,29.7,0,0' the boxes become 21, 29.7, 0 and
        /// 0.
        /// </summary>
        private void ReadPaperSize(string PaperName)
        {
            StreamReader spr = new StreamReader(Application.StartupPath + "\\paper.ini", Encoding.UTF8);
            string strLine;
            while ((strLine = spr.ReadLine()) != null)
            {
                string[] arrLine = strLine.Split(',');
                if (arrLine.Length < 3) continue;
                if (arrLine[0] == PaperName)
                {
                    txtW.Text = arrLine[1];
                    txtH.Text = arrLine[2];
                    txtTop.Text = "0";
                    txtLeft.Text = "0";
                    if (arrLine.Length == 5)
                    {
                        txtTop.Text = arrLine[3];
                        txtLeft.Text = arrLine[4];
                    }
                }
            }
            spr.Close();
        }

        #region 检查版本
        /// <summary>
        /// Compares local files with the versions the update page lists and starts the external
        /// updater when any is absent or older. The reply is read as entries separated by '|', each
        /// 'file,version' with four dotted numbers; every file to update goes on its own line in
        /// autoupdate.txt. Any failure, including an entry without a version part, ends in a single
        /// message box.
        /// </summary>
        private void CheckVersion()
        {
            string MyPath = System.Environment.CurrentDirectory;
            string vUri = "http://www.erpcloud.example/so/update.aspx";
            try
            {
                WebClient wc = new WebClient();
                Encoding encoding = System.Text.Encoding.GetEncoding("utf-8");
                Byte[] pageData = wc.DownloadData(vUri);
                string tmpstr = encoding.GetString(pageData);
                string[] arr = tmpstr.Split('|');
                string rltstr = "";
                for (int i = 0; i < arr.Length; i++)
                {
                    string FilePath = MyPath + "\\" + (arr[i].Split(','))[0];
                    string DFileVersion = (arr[i].Split(','))[1];
                    string[] dfs = DFileVersion.Split('.');
                    int dVerNum = (int.Parse(dfs[0]) * 1000) + (int.Parse(dfs[1]) * 100) + (int.Parse(dfs[2]) * 10) + int.Parse(dfs[3]);
                    // A file that does not exist locally is always listed for update, without any
                    // version check.
                    if (!System.IO.File.Exists(FilePath))
                    {
                        rltstr += (arr[i].Split(','))[0] + "\r\n";
                        continue;
                    }
                    Version dVer = System.Reflection.AssemblyName.GetAssemblyName(FilePath).Version;
                    int VerNum = (dVer.Major * 1000) + (dVer.Minor * 100) + (dVer.Build * 10) + dVer.Revision;
                    if (VerNum < dVerNum)
                    {
                        rltstr += (arr[i].Split(','))[0] + "\r\n";
                    }
                }
                if (rltstr.Trim() != "")
                {
                    FileStream fso = new FileStream(MyPath + "\\autoupdate.txt", System.IO.FileMode.Create);
                    Byte[] bt = System.Text.Encoding.Default.GetBytes(rltstr);
                    fso.Write(bt, 0, bt.Length);
                    fso.Flush();
                    fso.Close();
                    if (System.IO.File.Exists(MyPath + "\\AutoUpdate.exe"))
                    {
                        // If an updater process is already running, its main window is asked to
                        // close and no new one is started; otherwise the updater executable is
                        // launched.
                        Process[] ps = System.Diagnostics.Process.GetProcessesByName("AutoUpdate");
                        if (ps.Length > 0)
                        {
                            ps[0].CloseMainWindow();
                            ps[0].Close();
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(MyPath + "\\AutoUpdate.exe");
                        }
                    }
                    else
                    {
                        MessageBox.Show("系统找不到自动升级程序AutoUpdate.exe,请联系软件供应商", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch
            {
                MessageBox.Show("无法从服务器获取版本信息");
            }
        }
        /// <summary>
        /// Returns the assembly version of the executable found in the current working directory as
        /// Major.Minor.Build.Revision; it throws when that file is absent or not an assembly, and
        /// nothing here catches that.
        /// </summary>
        private string GetVersion()
        {
            string strPath = System.Environment.CurrentDirectory + "\\GalriNex.exe";
            Version dVer = System.Reflection.AssemblyName.GetAssemblyName(strPath).Version;
            return dVer.Major.ToString() + "." + dVer.Minor.ToString() + "." + dVer.Build.ToString() + "." + dVer.Revision.ToString();
        }

        #endregion

        /// <summary>
        /// Appends one row to the log grid with the cells address, event, current time and info.
        /// The four parts are joined with '@' and split again, so no argument may contain '@'; each
        /// one would add a further value and shift the cells after it.
        /// </summary>
        public void AddLog(string ipAddress, string EventName, string Info)
        {
            string content = ipAddress + "@" + EventName + "@" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "@" + Info;
            string[] s1 = content.Split('@');
            dGrid.Rows.Add(s1);
        }

        #region 服务端相关处理函数
        /// <summary>
        /// 接收客户端消息
        /// </summary>
        /// <param name="clientSocket"></param>
        private void ReceiveMessage(object clientSocket)
        {
            // Serves one connected socket until IsClose is set or a receive fails. A message
            // 'print,billid,idkey' is logged and printed through PrintBill; any other text is
            // logged as received. On any exception, including a print message with fewer than
            // three parts, the socket is shut down and closed and the loop ends.
            Socket myClientSocket = (Socket)clientSocket;
            while (!IsClose)
            {
                try
                {
                    //通过clientSocket接收数据
                    int receiveNumber = myClientSocket.Receive(result);
                    // Bytes are decoded as ASCII and only the receiveNumber bytes of this call are
                    // used, so ids with non-ASCII characters do not arrive intact.
                    string content = Encoding.ASCII.GetString(result, 0, receiveNumber);
                    string[] vars = content.Split(',');
                    if (vars[0] == "print")
                    {
                        this.AddLog(myClientSocket.RemoteEndPoint.ToString(), "接收命令", "单据打印 ID=" + vars[2]);
                        PrintBill(vars[1], vars[2], false);
                    }
                    else
                    {
                        this.AddLog(myClientSocket.RemoteEndPoint.ToString(), "接收", content);
                    }
                }
                catch (Exception ex)
                {
                    this.AddLog("SYSTEM", "ERR", "发生错误:" + ex.Message);
                    myClientSocket.Shutdown(SocketShutdown.Both);
                    myClientSocket.Close();
                    break;
                }
            }
        }
        #endregion



        /// <summary>
        /// Sends a GET request and returns the whole response body decoded as UTF-8. Network errors
        /// and error status codes surface as exceptions from GetResponse, so each caller decides
        /// whether to catch them; the response is disposed by the using block.
        /// </summary>
        private string GetUrl(string url)
        {
            HttpWebRequest Req = (HttpWebRequest)System.Net.WebRequest.Create(url);
            Req.Method = "GET";
            using (HttpWebResponse myResp = (HttpWebResponse)Req.GetResponse())
            {
                StreamReader sr = new StreamReader(myResp.GetResponseStream(), System.Text.Encoding.UTF8);
                string strResult = sr.ReadToEnd();
                sr.Close();
                return strResult;
            }
        }

        /// <summary>
        /// 下载网络图片,读完即关闭响应,免得占住到服务器的连接
        /// </summary>
        private Image GetWebImage(WebRequest wrequest)
        {
            using (WebResponse wresponse = wrequest.GetResponse())
            {
                // The MemoryStream stays open on purpose: GDI+ needs the source stream for the
                // whole life of an image made by Image.FromStream, while the network response can
                // be closed once its bytes are copied.
                MemoryStream stream = new MemoryStream();
                wresponse.GetResponseStream().CopyTo(stream);
                return Image.FromStream(stream);
            }
        }
        /// <summary>
        /// 打印单据
        /// </summary>
        /// <param name="billid"></param>
        /// <param name="idkey"></param>
        public void PrintBill(string billid, string idkey, bool isWeb)
        {
            // Shows the bill id and key in the form first, so btnPrint_Click can print the same
            // bill again; the selected printer's name then decides between the server queue and
            // local printing.
            this.txtBill.Text = billid;
            this.txtCode.Text = idkey;
            string strResult = "";

            // An empty printer name only logs an error; nothing is printed and no exception is
            // raised.
            if (this.lstPrinter.Text == "" || this.lstPrinter.Text == null)
            {
                AddLog("127.0.0.1", "错误", "缺少打印机");
            }
            else
            {
                // Entries added by LoadRemotPrinter carry this prefix in their display name, so
                // this branch runs only while the remote printer list is shown; it casts
                // SelectedItem to NetWorkPrinterItem to send that printer's id, and errcode '0' in
                // the reply marks success.
                if (lstPrinter.Text.ToLower().IndexOf("uerps://") >= 0)
                {
                    //后台打印
                    strResult = GetUrl("http://www.erpcloud.example/so/ueapi.ashx?action=ue.erp.printer.send&cid=" + CID_Code + "&uid=&billid=" + billid + "&billkey=" + idkey + "&printerkey=" + ((NetWorkPrinterItem)this.lstPrinter.SelectedItem).id);
                    JsonObject jso = new JsonObject(strResult);
                    if (jso["errcode"].Value == "0")
                    {
                        AddLog("127.0.0.1", "错误", "已提交到远程打印队列");
                    }
                    else
                    {
                        AddLog("127.0.0.1", "错误", "提交远程打印任务失败," + jso["msg"].Value);
                    }
                }
                else
                {

                    try
                    {
                        // The tick count appended to the request makes every request address
                        // different from the one before.
                        string RequestUrl = "http://www.erpcloud.example/so/Service.ashx?action=BillData&cid_code=" + CID_Code + "&billid=" + billid + "&idkey=" + idkey + "&tmr=" + System.DateTime.Now.Ticks.ToString();
                        strResult = GetUrl(RequestUrl);
                    }
                    catch (System.Exception ex)
                    {
                        AddLog("127.0.0.1", "错误", "获取单据数时发生错误:" + ex.Message);
                        return;
                    }
                    // CurrBillID is set only after the data request succeeds, so the template
                    // fetched below and every page handler use this bill's id.
                    this.CurrBillID = billid;
                    // The layout template is fetched before the data is parsed; null means
                    // getBillStruct has already shown an error, so printing stops here.
                    UEPrint vBillStruct = this.getBillStruct(this.CurrBillID);
                    if (vBillStruct == null) return;
                    // A non-empty PrintDirection from the template replaces the direction choice,
                    // which decides landscape further down.
                    if (vBillStruct.PrintDirection != "") this.drpPrintDir.Text = vBillStruct.PrintDirection;
                    // Selecting the template's paper fires comboBox2_SelectedIndexChanged when the
                    // selection actually changes; that loads the paper's size and margins into the
                    // boxes read below and saves the name to setting.ini.
                    if (vBillStruct.PaperName != null) if (vBillStruct.PaperName != "") this.comboBox2.SelectedItem = vBillStruct.PaperName;
                    try
                    {
                        // A parse failure is reported and stops printing; CurrBill is replaced
                        // only when parsing succeeds.
                        this.CurrBill = JsonHelper.parse<MinERPBill>(strResult);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("转换单据数据为打印对象时发生错误:" + ex.Message);
                        return;
                    }
                    // CurrBillKey is set before printing because the page handler builds its QR
                    // image and signature requests from it.
                    this.CurrBillKey = idkey;
                    // Margins are in hundredths of an inch, so 3 is 0.03 inch; with
                    // OriginAtMargins set, template coordinates are measured from that margin
                    // corner.
                    PrintDocument pd = new PrintDocument();
                    // Only the landscape entry of drpPrintDir turns the page; any other text
                    // prints portrait.
                    if (this.drpPrintDir.Text == "横向打印") pd.DefaultPageSettings.Landscape = true;
                    pd.OriginAtMargins = true;
                    pd.DefaultPageSettings.Margins.Right = 3;
                    pd.DefaultPageSettings.Margins.Left = 3;
                    pd.DefaultPageSettings.Margins.Top = 3;
                    pd.DefaultPageSettings.Margins.Bottom = 3;
                    pd.PrinterSettings.PrinterName = this.lstPrinter.Text;
                    // OnBeginPrintBill resets the row and page counters whenever printing starts,
                    // and OnPrintBillFromNetwork draws every page from CurrBill and the template.
                    pd.PrintPage += new PrintPageEventHandler(this.OnPrintBillFromNetwork);
                    pd.BeginPrint += new PrintEventHandler(this.OnBeginPrintBill);
                    // Counters are reset here as well as in OnBeginPrintBill.
                    CurrRowIndex = 0;
                    CurrPage = 0;
                    double intW = 22;
                    double intH = 9;
                    double intTop = 0;
                    double intLeft = 0;
                    // These parses only validate the boxes: a non-number in any of them shows a
                    // message and stops before printing. Top and left are read again by
                    // OnPrintBillFromNetwork on every page.
                    if (!double.TryParse(this.txtW.Text, out intW))
                    {
                        MessageBox.Show("打印纸宽度不正确");
                        return;
                    }
                    if (!double.TryParse(this.txtH.Text, out intH))
                    {
                        MessageBox.Show("打印纸高度不正确");
                        return;
                    }
                    if (!double.TryParse(this.txtTop.Text, out intTop))
                    {
                        MessageBox.Show("上边距不正确");
                        return;
                    }
                    if (!double.TryParse(this.txtLeft.Text, out intLeft))
                    {
                        MessageBox.Show("左边距不正确");
                        return;
                    }
                    // PaperSize takes hundredths of an inch while the boxes hold centimetres, so
                    // each value is divided by 2.54, multiplied by 100 and truncated: 21 by 29.7
                    // becomes 826 by 1169.
                    pd.DefaultPageSettings.PaperSize = new PaperSize("Custom", (int)(intW / 2.54 * 100), (int)(intH / 2.54 * 100));
                    try
                    {
                        // With preview on, the preview window opens modeless on top of this form
                        // and printing happens from there; otherwise the document goes straight to
                        // the printer. Exceptions from either path are shown in a message box.
                        if (this.chkYL.Checked)
                        {
                            PrintPreviewDialog printPreviewDialog1 = new PrintPreviewDialog();
                            printPreviewDialog1.Document = pd;
                            printPreviewDialog1.Show(this);
                            printPreviewDialog1.TopMost = true;
                        }
                        else
                        {
                            pd.Print();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Prints a cash receipt from its arguments alone, without fetching bill data: it builds a
        /// MinERPBill JSON text whose header fields carry the values and whose single placeholder
        /// row and title give the table code something to iterate, then prints it with the template
        /// named by billid.
        /// </summary>
        public void PrintCash(string billid, string billcode, string sDate, string Stock, string Info, string mMoney,string Jsr,string czy,string customername,string km,string signName,string payType)
        {
            this.CurrBillID = billid;
            this.txtBill.Text = billid;
            // The eleven values are stored joined by '&' so btnPrint_Click can split them back in
            // this order; the values therefore must not contain '&', and btnPrint_Click does this
            // only when CurrBillID, taken from billid above, is 'cash'.
            this.txtCode.Text = billcode + "&" + sDate + "&" + Stock + "&" + Info + "&" + mMoney + "&" + Jsr + "&" + czy + "&"+customername+"&"+km+ "&" + signName + "&" + payType;
            // Values are placed into the JSON text as they are, so an argument containing a double
            // quote or backslash changes the JSON; errors from JsonHelper.parse are not caught in
            // this method.
            string json = "{\"Name\":\"现金收款单\",\"Header\":[";
            json += "{";
            json += "\"DBField\":\"YwDate\",\"Value\":\"" + sDate + "\"";
            json += "},";
            json += "{";
            json += "\"DBField\":\"Km\",\"Value\":\"" + km + "\"";
            json += "},";
            json += "{";
            json += "\"DBField\":\"BillCode\",\"Value\":\"" + billcode + "\"";
            json += "},";
            json += "{";
            json += "\"DBField\":\"CustomerName\",\"Value\":\"" + customername + "\"";
            json += "},";
            json += "{";
            json += "\"DBField\":\"PayType\",\"Value\":\"" + payType + "\"";
            json += "},";
            json += "{";
            json += "\"DBField\":\"StoreName\",\"Value\":\"" + Stock + "\"";
            json += "},";
            json += "{";
            json += "\"DBField\":\"Meminfo\",\"Value\":\"" + Info + "\"";
            json += "},";
            json += "{";
            json += "\"DBField\":\"JsUserName\",\"Value\":\"" + Jsr + "\"";
            json += "},";
            json += "{";
            json += "\"DBField\":\"SignName\",\"Value\":\"" + signName + "\"";
            json += "},";
            json += "{";
            json += "\"DBField\":\"AddUserName\",\"Value\":\"" + czy + "\"";
            json += "},";
            json += "{";
            json += "\"DBField\":\"AllMoney\",\"Value\":\"" + mMoney + "\"";
            json += "}";
            json += "]";
            json += ",\"RowTitle\":[{\"Title\":\"NULL\"}]";
            json += ",\"Rows\":[{\"Cells\":[{\"DBField\":\"NULL\",\"Name\":\"NULL\"}]}]}";
            CurrBill = JsonHelper.parse<MinERPBill>(json);
            PrintDocument pd = new PrintDocument();
            // The printer check comes after CurrBill is replaced, so an empty printer name still
            // leaves this receipt as the current bill.
            if (this.lstPrinter.Text == "" || this.lstPrinter.Text == null)
            {
                MessageBox.Show("缺少打印机");
            }
            else
            {
                // Same page setup as PrintBill: 0.03-inch margins measured from the margin corner,
                // the same page handlers, counters reset and paper size taken from the boxes.
                pd.OriginAtMargins = true;
                pd.DefaultPageSettings.Margins.Right = 3;
                pd.DefaultPageSettings.Margins.Left = 3;
                pd.DefaultPageSettings.Margins.Top = 3;
                pd.DefaultPageSettings.Margins.Bottom = 3;

                pd.PrinterSettings.PrinterName = this.lstPrinter.Text;
                pd.PrintPage += new PrintPageEventHandler(this.OnPrintBillFromNetwork);
                pd.BeginPrint += new PrintEventHandler(this.OnBeginPrintBill);

                CurrRowIndex = 0;
                CurrPage = 0;
                double intW = 22;
                double intH = 9;
                double intTop = 0;
                double intLeft = 0;
                if (!double.TryParse(this.txtW.Text, out intW))
                {
                    MessageBox.Show("打印纸宽度不正确");
                    return;
                }
                if (!double.TryParse(this.txtH.Text, out intH))
                {
                    MessageBox.Show("打印纸高度不正确");
                    return;
                }
                if (!double.TryParse(this.txtTop.Text, out intTop))
                {
                    MessageBox.Show("上边距不正确");
                    return;
                }

                if (!double.TryParse(this.txtLeft.Text, out intLeft))
                {
                    MessageBox.Show("左边距不正确");
                    return;
                }
                pd.DefaultPageSettings.PaperSize = new PaperSize("Custom", (int)(intW / 2.54 * 100), (int)(intH / 2.54 * 100));
                try
                {
                    if (this.chkYL.Checked)
                    {
                        PrintPreviewDialog printPreviewDialog1 = new PrintPreviewDialog();
                        printPreviewDialog1.Document = pd;
                        printPreviewDialog1.Show(this);
                        printPreviewDialog1.TopMost = true;
                    }
                    else
                    {
                        pd.Print();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        
        /// <summary>
        /// Prints a customer card: the data comes from the server by customer id and the layout
        /// from the template named 'card'. The 'card' marker in CurrBillID and txtBill lets
        /// btnPrint_Click repeat the job with the id kept in txtCode. The data request runs outside
        /// any try, so its errors leave the method; a parse error shows a message and stops.
        /// </summary>
        public void PrintCustomerCard(string CustomerID, bool isWeb = true)
        {
            this.CurrBillID = "card";
            string strResult = GetUrl("http://www.erpcloud.example/so/ueapi.ashx?action=erp.gas.customer.data&cid=" + CID_Code + "&customerid=" + CustomerID);
            this.txtCode.Text = CustomerID;
            this.txtBill.Text = "card";
            try
            {
                this.CurrBill = JsonHelper.parse<MinERPBill>(strResult);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            if (this.lstPrinter.Text == "" || this.lstPrinter.Text == null)
            {
                MessageBox.Show("缺少打印机");
            }
            else
            {
                PrintDocument pd = new PrintDocument();
                // Margins here are larger than for bills: 5 hundredths of an inch left and right,
                // 15 top and bottom.
                pd.OriginAtMargins = true;
                pd.DefaultPageSettings.Margins.Right = 5;
                pd.DefaultPageSettings.Margins.Left = 5;
                pd.DefaultPageSettings.Margins.Top = 15;
                pd.DefaultPageSettings.Margins.Bottom = 15;
                pd.PrinterSettings.PrinterName = this.lstPrinter.Text;
                pd.PrintPage += new PrintPageEventHandler(this.OnPrintBillFromNetwork);
                pd.BeginPrint += new PrintEventHandler(this.OnBeginPrintBill);

                CurrRowIndex = 0;
                CurrPage = 0;
                double intW = 22;
                double intH = 9;
                double intTop = 0;
                double intLeft = 0;
                if (!double.TryParse(this.txtW.Text, out intW))
                {
                    MessageBox.Show("打印纸宽度不正确");
                    return;
                }
                if (!double.TryParse(this.txtH.Text, out intH))
                {
                    MessageBox.Show("打印纸高度不正确");
                    return;
                }
                if (!double.TryParse(this.txtTop.Text, out intTop))
                {
                    MessageBox.Show("上边距不正确");
                    return;
                }

                if (!double.TryParse(this.txtLeft.Text, out intLeft))
                {
                    MessageBox.Show("左边距不正确");
                    return;
                }
                pd.DefaultPageSettings.PaperSize = new PaperSize("Custom", (int)(intW / 2.54 * 100), (int)(intH / 2.54 * 100));
                try
                {
                    // Unlike PrintBill, the preview is shown modally, so this call returns only
                    // after the preview window closes.
                    if (this.chkYL.Checked)
                    {
                        PrintPreviewDialog printPreviewDialog1 = new PrintPreviewDialog();
                        printPreviewDialog1.Document = pd;
                        printPreviewDialog1.ShowDialog();
                    }
                    else
                    {
                        pd.Print();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Switches to another unit code and rebuilds the title as frmMain_Load does; every later
        /// server request uses the new code.
        /// </summary>
        public void ChangeAccount(string CID)
        {
            this.CID_Code = CID;
            this.Text = "GalriNex Ver" + GetVersion() + " 单位【" + CID_Code + "】";
        }
        /// <summary>
        /// Prints one code label: the code image is written to the temp folder first, then
        /// OnPrintBarCode lays out the page from barcode.txt using txtBarCode and that image. Only
        /// width and height are validated, since the label handler does not read the margin boxes;
        /// isPreview shows a modal preview instead of printing.
        /// </summary>
        public void PrintBarCode(string code, bool isPreview)
        {
            this.CurrBillID = "barcode";
            this.txtBarCode.Text = code;
            // The image is generated before the printer check, so the file exists even when
            // printing stops for want of a printer.
            getQrCodeImage(code);
            if (this.lstPrinter.Text == "" || this.lstPrinter.Text == null)
            {
                MessageBox.Show("缺少打印机");
            }
            else
            {
                PrintDocument pd = new PrintDocument();
                pd.OriginAtMargins = true;
                pd.DefaultPageSettings.Margins.Right = 3;
                pd.DefaultPageSettings.Margins.Left = 3;
                pd.DefaultPageSettings.Margins.Top = 3;
                pd.DefaultPageSettings.Margins.Bottom = 3;
                pd.PrinterSettings.PrinterName = this.lstPrinter.Text;
                pd.PrintPage += new PrintPageEventHandler(this.OnPrintBarCode);
                CurrRowIndex = 0;
                CurrPage = 0;
                double intW = 22;
                double intH = 9;
                if (!double.TryParse(this.txtW.Text, out intW))
                {
                    MessageBox.Show("打印纸宽度不正确");
                    return;
                }
                if (!double.TryParse(this.txtH.Text, out intH))
                {
                    MessageBox.Show("打印纸高度不正确");
                    return;
                }
                // Same centimetre to hundredths-of-an-inch conversion as PrintBill; the only
                // margins are the fixed 0.03 inch.
                pd.DefaultPageSettings.PaperSize = new PaperSize("Custom", (int)(intW / 2.54 * 100), (int)(intH / 2.54 * 100));
                try
                {
                    if (isPreview)
                    {
                        PrintPreviewDialog printPreviewDialog1 = new PrintPreviewDialog();
                        printPreviewDialog1.Document = pd;
                        printPreviewDialog1.ShowDialog();
                    }
                    else
                    {
                        pd.Print();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Looks up a key in an array of 'key=value' strings, ignoring case in the key, and returns
        /// the first match's value or an empty string. Entries without exactly one '=' are skipped,
        /// so 'a=b=c' never matches; for 'a=1' and 'B=2' with key 'b' it returns '2'.
        /// </summary>
        private string GetRequest(string[] RequestArray, string strKey)
        {
            for (int i = 0; i < RequestArray.Length; i++)
            {
                string[] tmpStr = RequestArray[i].Split('=');
                if (tmpStr.Length == 2)
                {
                    if (tmpStr[0].ToLower() == strKey.ToLower())
                    {
                        return tmpStr[1];
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Fetches and parses the print template for a template id and the current unit. A request
        /// or parse failure shows a message box and returns null, which callers take as the signal
        /// to stop; since OnPrintBillFromNetwork calls this on every page, a failure on a later
        /// page also shows its message there.
        /// </summary>
        private UEPrint getBillStruct(string Id)
        {
            string strResult = "";
            try
            {
                strResult = GetUrl("http://www.erpcloud.example/so/ueapi.ashx?action=ue.erp.getprinttemplate&id=" + Id + "&cid=" + CID_Code);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("获取单据模板错误:" + ex.Message);
                return null;
            }
            try
            {
                UEPrint model = JsonHelper.parse<UEPrint>(strResult);
                return model;
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取单据模板时发生了对象转换错误:" + ex.Message);
                return null;
            }

        }

        //网络方式加截单据打印
        private void OnBeginPrintBill(object sender, PrintEventArgs e)
        {
            //每次打印(含预览后从预览窗口打印)都从第一行、第一页开始
            CurrRowIndex = 0;
            // CurrPage feeds the page label and CurrRowIndex the first row drawn; a preview leaves
            // both at their end values after rendering its pages.
            CurrPage = 0;
        }

        /// <summary>
        /// Draws one page of a template-driven bill: first the template's free items, then for each
        /// table its header, as many rows as its PageSize allows, an optional amount-in-words row,
        /// its footer items and a page label. CurrRowIndex and CurrPage carry state between calls,
        /// and HasMorePages is set while rows remain. The template is fetched again through
        /// getBillStruct on each call, and the page ends silently when that returns null.
        /// </summary>
        private void OnPrintBillFromNetwork(object sender, PrintPageEventArgs e)
        {
            UEPrint vBillStruct = this.getBillStruct(this.CurrBillID);
            if (vBillStruct == null) return;
            int top = 0;
            int left = 0;
            double intTop = 0;
            double intLeft = 0;
            // Offsets come from the margin boxes multiplied by 10, so 0.5 moves every item by 5
            // units; a box that does not parse counts as 0. They are added to template coordinates
            // everywhere except the two amount-in-words texts.
            double.TryParse(this.txtTop.Text, out intTop);
            double.TryParse(this.txtLeft.Text, out intLeft);
            top = (int)(intTop * 10);
            left = (int)(intLeft * 10);
            // Template items are drawn in order; Format picks text, image or line, and any other
            // format is skipped.
            for (int i = 0; i < vBillStruct.Data.Length; i++)
            {
                string strVar = vBillStruct.Data[i].Title;
                string tmpVar = vBillStruct.Data[i].Format;

                switch (tmpVar)
                {
                    // Text goes through ReplaceString so placeholders take CurrBill values; a
                    // positive width and height wrap it inside that box, otherwise it starts at
                    // x,y.
                    case "text":
                        string content = strVar;
                        content = ReplaceString(content);
                        FontStyle fontStyle = FontStyle.Regular;
                        if (vBillStruct.Data[i].FontBold == "1")
                        {
                            fontStyle = FontStyle.Bold;
                        }
                        else
                        {
                            fontStyle = FontStyle.Regular;
                        }
                        if (vBillStruct.Data[i].w > 0 && vBillStruct.Data[i].h > 0)
                            e.Graphics.DrawString(content, new System.Drawing.Font(vBillStruct.Data[i].FontName, (float)vBillStruct.Data[i].FontSize, fontStyle), System.Drawing.Brushes.Black, new RectangleF((float)(vBillStruct.Data[i].x + left), (float)(vBillStruct.Data[i].y + top), (float)vBillStruct.Data[i].w, (float)vBillStruct.Data[i].h));
                        else
                            e.Graphics.DrawString(content, new System.Drawing.Font(vBillStruct.Data[i].FontName, (float)vBillStruct.Data[i].FontSize, fontStyle), System.Drawing.Brushes.Black, (float)(vBillStruct.Data[i].x + left), (float)(vBillStruct.Data[i].y + top));
                        break;
                    case "graph":
                        string imgUrl = vBillStruct.Data[i].Title;
                        Image img = null;
                        if (imgUrl == "qrcode")
                        {
                            WebRequest wrequest = System.Net.WebRequest.Create("http://www.erpcloud.example/userdata/qrcode/" + CID_Code + "/" + CurrBillKey + ".jpg");
                            img = GetWebImage(wrequest);
                        }
                        if (imgUrl == "barcode")
                        {
                            // Any failure fetching the barcode image is swallowed and the item is
                            // simply left out.
                            try
                            {
                                string barUrl = this.GetValue("SNCodeBar");
                                if (barUrl != "")
                                {
                                    WebRequest wrequest = System.Net.WebRequest.Create(barUrl);
                                    img = GetWebImage(wrequest);
                                }
                            }
                            catch
                            {

                            }
                        }
                        else if (imgUrl == "snqrcode")
                        {
                            try
                            {
                                string sn = this.GetValue("sn");
                                if (sn != "")
                                {
                                    // getQrCodeImage writes the image to the temp folder and
                                    // GetTempImagePath rebuilds the same path; a null path,
                                    // returned when the value would resolve outside the temp
                                    // folder, leaves the item out.
                                    getQrCodeImage(sn);
                                    try
                                    {
                                        string snPath = GetTempImagePath(sn);
                                        if (snPath != null && System.IO.File.Exists(snPath))
                                        {
                                            img = Image.FromFile(snPath);
                                        }
                                    }
                                    catch { }
                                }
                            }
                            catch { }
                        }
                        else if (imgUrl.StartsWith("http://"))
                        {
                            WebRequest wrequest = System.Net.WebRequest.Create(imgUrl);
                            img = GetWebImage(wrequest);
                        }
                        else if (System.IO.File.Exists(imgUrl))
                        {
                            img = Image.FromFile(imgUrl);
                        }
                        if (img != null)
                            e.Graphics.DrawImage(img, new Rectangle(vBillStruct.Data[i].x + left, vBillStruct.Data[i].y + top, vBillStruct.Data[i].w, vBillStruct.Data[i].h));
                        break;
                    case "line":
                        // For lines FontSize is the pen width and FontName 'dot' makes the line
                        // dotted; the end point is the start plus w and h, so h of 0 gives a
                        // horizontal line.
                        System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.Black, (float)vBillStruct.Data[i].FontSize);
                        if (vBillStruct.Data[i].FontName.ToLower() == "dot") p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        e.Graphics.DrawLine(p, vBillStruct.Data[i].x + left, vBillStruct.Data[i].y + top, vBillStruct.Data[i].x + left + vBillStruct.Data[i].w, vBillStruct.Data[i].y + top + vBillStruct.Data[i].h);
                        break;
                    default:
                        break;
                }
            }
            int YPos = 0;
            // Counted once per page before the tables are drawn, so the first page shows 1.
            CurrPage++;
            // Each table starts with its top border and the two side borders of the header band,
            // HeadRowsHeight high.
            for (int u = 0; u < vBillStruct.Table.Length; u++)
            {
                YPos = vBillStruct.Table[u].y + top;
                System.Drawing.Pen tp = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
                e.Graphics.DrawLine(tp, vBillStruct.Table[u].x + left, YPos, vBillStruct.Table[u].x + left + vBillStruct.Table[u].w, YPos);
                e.Graphics.DrawLine(tp, vBillStruct.Table[u].x + left, YPos, vBillStruct.Table[u].x + left, YPos + vBillStruct.Table[u].HeadRowsHeight);
                e.Graphics.DrawLine(tp, vBillStruct.Table[u].x + left + vBillStruct.Table[u].w, YPos, vBillStruct.Table[u].x + left + vBillStruct.Table[u].w, YPos + vBillStruct.Table[u].HeadRowsHeight);
                //打印表格表头
                int cl = vBillStruct.Table[u].x + left;
                // Padding is 'top,right,bottom,left'; the text box is the column width minus left
                // and right padding and the header height minus top and bottom. With Padding
                // '2,4,2,4', Width 100 and HeadRowsHeight 30 the box is 92 by 26, shifted 4 right
                // and 2 down. A Padding with fewer than four numbers throws.
                for (int j = 0; j < vBillStruct.Table[u].Header.Length; j++)
                {
                    string vPadding = vBillStruct.Table[u].Header[j].Padding;
                    int vWidth = vBillStruct.Table[u].Header[j].Width;
                    RectangleF rect = new RectangleF(cl + int.Parse(vPadding.Split(',')[3]), vBillStruct.Table[u].y + top + int.Parse(vPadding.Split(',')[0]), vWidth - (int.Parse(vPadding.Split(',')[1]) + int.Parse(vPadding.Split(',')[3])), vBillStruct.Table[u].HeadRowsHeight - (int.Parse(vPadding.Split(',')[0]) + int.Parse(vPadding.Split(',')[2])));
                    StringFormat strformat = new StringFormat();
                    strformat.LineAlignment = StringAlignment.Center;
                    // TextAlign 'left', 'center' or 'right' sets horizontal alignment; any other
                    // value keeps the StringFormat default, which is near.
                    if (vBillStruct.Table[u].Header[j].TextAlign == "left")
                    {
                        strformat.Alignment = StringAlignment.Near;
                    }
                    else if (vBillStruct.Table[u].Header[j].TextAlign == "center")
                    {
                        strformat.Alignment = StringAlignment.Center;
                    }
                    else if (vBillStruct.Table[u].Header[j].TextAlign == "right")
                    {
                        strformat.Alignment = StringAlignment.Far;
                    }
                    string content = vBillStruct.Table[u].Header[j].Title;
                    content = ReplaceString(content);
                    if (vBillStruct.Table[u].HeadFontBold == "1")
                    {
                        e.Graphics.DrawString(content, new System.Drawing.Font(vBillStruct.Table[u].HeadFontName, (float)(vBillStruct.Table[u].HeadFontSize), FontStyle.Bold), System.Drawing.Brushes.Black, rect, strformat);
                    }
                    else
                    {
                        e.Graphics.DrawString(content, new System.Drawing.Font(vBillStruct.Table[u].HeadFontName, (float)(vBillStruct.Table[u].HeadFontSize), FontStyle.Regular), System.Drawing.Brushes.Black, rect, strformat);
                    }
                    // cl moves to this column's right edge; separators are drawn after every
                    // column but the last, whose edge is the side border already drawn.
                    cl += vWidth;
                    if (j < vBillStruct.Table[u].Header.Length - 1) e.Graphics.DrawLine(tp, cl, YPos, cl, YPos + vBillStruct.Table[u].HeadRowsHeight);
                }
                e.Graphics.DrawLine(tp, vBillStruct.Table[u].x + left, YPos + vBillStruct.Table[u].HeadRowsHeight, vBillStruct.Table[u].x + left + vBillStruct.Table[u].w, YPos + vBillStruct.Table[u].HeadRowsHeight);
                YPos = YPos + vBillStruct.Table[u].HeadRowsHeight;
                //打印表格行数据
                int PrintRows = CurrBill.Rows.Length;
                // When ChineseMoneyLeft is positive one extra pass follows the data rows to print
                // the total in words; its index equals CurrBill.Rows.Length.
                if (vBillStruct.Table[u].ChineseMoneyLeft > 0) PrintRows++;
                // Rows start at CurrRowIndex, so a continued page picks up where the previous page
                // stopped.
                for (int i = CurrRowIndex; i < PrintRows; i++)
                {
                    // A row starts at BodyRowsHeight and grows to 20 units per line for the fields
                    // that may hold several values separated by '^'; trailing '^' are dropped
                    // first, so 'A^B^C^' counts 3 lines and gives 60 when BodyRowsHeight is 25.
                    int rowsHeight = vBillStruct.Table[u].BodyRowsHeight;
                    for (int j = 0; j < vBillStruct.Table[u].Header.Length; j++)
                    {
                        if (i < CurrBill.Rows.Length)
                        {
                            // getCellIndex finds the bound field by name in the first row, so
                            // every row is read with the cell order of row 0; a binding with no
                            // such field leaves the cell blank.
                            int cellsIndex = getCellIndex(vBillStruct.Table[u].Header[j].Bind);
                            if (cellsIndex >= 0)
                            {
                                string content = CurrBill.Rows[i].Cells[cellsIndex].Value.TrimEnd('^');
                                if (CurrBill.Rows[i].Cells[cellsIndex].DBField.ToLower() == "cpmodel" ||
                                    CurrBill.Rows[i].Cells[cellsIndex].DBField.ToLower() == "grade" ||
                                    CurrBill.Rows[i].Cells[cellsIndex].DBField.ToLower() == "@productid" ||
                                    CurrBill.Rows[i].Cells[cellsIndex].DBField.ToLower() == "model" ||
                                    CurrBill.Rows[i].Cells[cellsIndex].DBField.ToLower() == "staname")
                                {
                                    string[] arrStr = content.Split('^');
                                    if (arrStr.Length * 20 > rowsHeight) rowsHeight = arrStr.Length * 20;
                                }
                            }
                        }
                    }
                    // Side borders are drawn at the computed row height, so they stretch with
                    // multi-line rows.
                    e.Graphics.DrawLine(tp, vBillStruct.Table[u].x + left, YPos, vBillStruct.Table[u].x + left, YPos + rowsHeight);
                    e.Graphics.DrawLine(tp, vBillStruct.Table[u].x + left + vBillStruct.Table[u].w, YPos, vBillStruct.Table[u].x + left + vBillStruct.Table[u].w, YPos + rowsHeight);
                    cl = vBillStruct.Table[u].x + left;
                    for (int j = 0; j < vBillStruct.Table[u].Header.Length; j++)
                    {
                        string vPadding = vBillStruct.Table[u].Header[j].Padding;
                        int vWidth = vBillStruct.Table[u].Header[j].Width;
                        // Same padding rule as the header, with the computed row height in place
                        // of HeadRowsHeight.
                        RectangleF rect = new RectangleF(cl + int.Parse(vPadding.Split(',')[3]), YPos + int.Parse(vPadding.Split(',')[0]), vWidth - (int.Parse(vPadding.Split(',')[1]) + int.Parse(vPadding.Split(',')[3])), rowsHeight - (int.Parse(vPadding.Split(',')[0]) + int.Parse(vPadding.Split(',')[2])));
                        StringFormat strformat = new StringFormat();
                        strformat.LineAlignment = StringAlignment.Center;
                        if (vBillStruct.Table[u].Header[j].TextAlign == "left")
                        {
                            strformat.Alignment = StringAlignment.Near;
                        }
                        else if (vBillStruct.Table[u].Header[j].TextAlign == "center")
                        {
                            strformat.Alignment = StringAlignment.Center;
                        }
                        else if (vBillStruct.Table[u].Header[j].TextAlign == "right")
                        {
                            strformat.Alignment = StringAlignment.Far;
                        }
                        cl += vWidth;
                        if (i < CurrBill.Rows.Length)
                        {
                            int cellsIndex = getCellIndex(vBillStruct.Table[u].Header[j].Bind);
                            if (cellsIndex >= 0)
                            {
                                string content = CurrBill.Rows[i].Cells[cellsIndex].Value.TrimEnd('^');
                                if (CurrBill.Rows[i].Cells[cellsIndex].DBField.ToLower() == "cpmodel" ||
                                    CurrBill.Rows[i].Cells[cellsIndex].DBField.ToLower() == "grade" ||
                                    CurrBill.Rows[i].Cells[cellsIndex].DBField.ToLower() == "@productid" ||
                                    CurrBill.Rows[i].Cells[cellsIndex].DBField.ToLower() == "model" ||
                                    CurrBill.Rows[i].Cells[cellsIndex].DBField.ToLower() == "staname")
                                {
                                    // In these multi-value fields '^' becomes a line break, so
                                    // each value gets its own line in the cell.
                                    content = content.Replace("^", "\r\n");
                                }
                                if (vBillStruct.Table[u].BodyFontBold == "1")
                                    e.Graphics.DrawString(content, new System.Drawing.Font(vBillStruct.Table[u].BodyFontName, (float)(vBillStruct.Table[u].BodyFontSize), FontStyle.Bold), System.Drawing.Brushes.Black, rect, strformat);
                                else
                                    e.Graphics.DrawString(content, new System.Drawing.Font(vBillStruct.Table[u].BodyFontName, (float)(vBillStruct.Table[u].BodyFontSize), FontStyle.Regular), System.Drawing.Brushes.Black, rect, strformat);
                            }
                            if (j < vBillStruct.Table[u].Header.Length - 1) e.Graphics.DrawLine(tp, cl, YPos, cl, YPos + rowsHeight);
                        }
                        else
                        {
                            // In the extra row a separator is drawn at the right edge of column
                            // ChineseMoneyTitleCols-1, and during the first column the label and
                            // the total are written; the label box starts at the table's x without
                            // the left offset.
                            if (vBillStruct.Table[u].ChineseMoneyLeft > 0)
                            {
                                if (j == vBillStruct.Table[u].ChineseMoneyTitleCols - 1)
                                {
                                    e.Graphics.DrawLine(tp, cl, YPos, cl, YPos + vBillStruct.Table[u].BodyRowsHeight);
                                }
                                if (j == 0)
                                {
                                    RectangleF rec = new RectangleF((float)vBillStruct.Table[u].x, (float)YPos + 3, (float)vBillStruct.Table[u].ChineseMoneyLeft, (float)vBillStruct.Table[u].BodyRowsHeight);
                                    strformat = new System.Drawing.StringFormat();
                                    strformat.Alignment = StringAlignment.Center;
                                    strformat.LineAlignment = StringAlignment.Center;
                                    e.Graphics.DrawString("大写金额", new System.Drawing.Font(vBillStruct.Table[u].HeadFontName, (float)vBillStruct.Table[u].HeadFontSize, FontStyle.Bold), System.Drawing.Brushes.Black, rec, strformat);
                                    // bztype names the currency and an empty value falls back to a
                                    // fixed name. allmoney must parse as a decimal here, since a
                                    // parse failure is not caught and leaves the print handler
                                    // with an exception.
                                    string BzType = GetValue("bztype");
                                    if (BzType == "") BzType = "人民币";
                                    e.Graphics.DrawString(BzType + ":" + RMBHelper.CmycurD(decimal.Parse(GetValue("allmoney"))), new System.Drawing.Font(vBillStruct.Table[u].HeadFontName, (float)vBillStruct.Table[u].HeadFontSize, FontStyle.Bold), System.Drawing.Brushes.Black, (float)(vBillStruct.Table[u].x + vBillStruct.Table[u].ChineseMoneyLeft + 10), (float)YPos + 3);
                                }
                            }
                        }
                    }
                    // Each row is closed by its bottom rule, and YPos moves down by the row's
                    // height for the next row or the footer.
                    e.Graphics.DrawLine(tp, vBillStruct.Table[u].x + left, YPos + rowsHeight, vBillStruct.Table[u].x + left + vBillStruct.Table[u].w, YPos + rowsHeight);
                    YPos += rowsHeight;
                    // A page ends after a row whose number (index + 1) is a multiple of PageSize,
                    // but only while later data rows remain, so a short last page is not followed
                    // by an empty one. With 12 rows and PageSize 5 the pages hold rows 0-4, 5-9
                    // and 10-11.
                    double rowNum = i + 1;
                    if ((rowNum % vBillStruct.Table[u].PageSize) * vBillStruct.Table[u].PageSize == 0 && i + 1 < CurrBill.Rows.Length)
                    {
                        // In both branches CurrRowIndex ends on the last row drawn; the step to
                        // the next row happens at the end of the page.
                        CurrRowIndex = i;
                        break;
                    }
                    else
                    {
                        CurrRowIndex = i;
                    }
                }
                // Footer items are placed relative to YPos, the bottom of the last row drawn, so
                // they follow the table down the page; x still gets the left offset.
                for (int j = 0; j < vBillStruct.Table[u].Footer.Length; j++)
                {
                    string strVar = vBillStruct.Table[u].Footer[j].Title;
                    string tmpVar = vBillStruct.Table[u].Footer[j].Format;
                    switch (tmpVar)
                    {
                        case "text":
                            string content = strVar;
                            content = ReplaceString(content);
                            FontStyle fontStyle = FontStyle.Regular;
                            if (vBillStruct.Table[u].Footer[j].FontBold == "1")
                            {
                                fontStyle = FontStyle.Bold;
                            }
                            else
                            {
                                fontStyle = FontStyle.Regular;
                            }
                            if (vBillStruct.Table[u].Footer[j].w > 0 && vBillStruct.Table[u].Footer[j].h > 0)
                                e.Graphics.DrawString(content, new System.Drawing.Font(vBillStruct.Table[u].Footer[j].FontName, (float)vBillStruct.Table[u].Footer[j].FontSize, fontStyle), System.Drawing.Brushes.Black, new RectangleF((float)(vBillStruct.Table[u].Footer[j].x + left), (float)(YPos + vBillStruct.Table[u].Footer[j].y), (float)vBillStruct.Table[u].Footer[j].w, (float)vBillStruct.Table[u].Footer[j].h));
                            else
                                e.Graphics.DrawString(content, new System.Drawing.Font(vBillStruct.Table[u].Footer[j].FontName, (float)vBillStruct.Table[u].Footer[j].FontSize, fontStyle), System.Drawing.Brushes.Black, (float)(vBillStruct.Table[u].Footer[j].x + left), (float)(YPos + vBillStruct.Table[u].Footer[j].y));

                            break;
                        case "graph":
                            string imgUrl = vBillStruct.Table[u].Footer[j].Title;
                            Image img = null;
                            if (imgUrl == "qrcode")
                            {
                                WebRequest wrequest = System.Net.WebRequest.Create("http://www.erpcloud.example/userdata/qrcode/" + CID_Code + "/" + CurrBillKey + ".jpg");
                                img = GetWebImage(wrequest);
                            }
                            if (imgUrl == "barcode")
                            {
                                try
                                {
                                    WebRequest wrequest = System.Net.WebRequest.Create(this.GetValue("SNCodeBar"));
                                    img = GetWebImage(wrequest);
                                }
                                catch { }
                            }
                            // Hand signatures are fetched by CurrBillKey and drawn side by side,
                            // each 80 units right of the previous one and the size of the footer
                            // item, and each image is disposed after drawing. A reply with errcode
                            // other than '0' draws nothing.
                            if (imgUrl == "handsign")
                            {
                                //需显示手写签名(数组)
                                string strSignResult = GetUrl("http://www.erpcloud.example/so/ueapi.ashx?action=erp.bill.handsign&billkey=" + CurrBillKey);
                                cls_HandSign hs = JsonHelper.parse<cls_HandSign>(strSignResult);
                                if (hs.errcode == "0")
                                {
                                    for (int _i = 0; _i < hs.sign.Length; _i++)
                                    {
                                        WebRequest wrequest = System.Net.WebRequest.Create(hs.sign[_i]);
                                        img = GetWebImage(wrequest);
                                        if (img != null)
                                        {
                                            e.Graphics.DrawImage(img, new Rectangle(vBillStruct.Table[u].Footer[j].x + left + _i * 80, YPos + vBillStruct.Table[u].Footer[j].y, vBillStruct.Table[u].Footer[j].w, vBillStruct.Table[u].Footer[j].h));
                                            img.Dispose();
                                            img = null;
                                        }
                                    }
                                }
                            }
                            else if (imgUrl.StartsWith("http://"))
                            {
                                WebRequest wrequest = System.Net.WebRequest.Create(imgUrl);
                                img = GetWebImage(wrequest);
                            }
                            else if (System.IO.File.Exists(imgUrl))
                            {
                                img = Image.FromFile(imgUrl);
                            }
                            if (img != null)
                                e.Graphics.DrawImage(img, new Rectangle(vBillStruct.Table[u].Footer[j].x + left, YPos + vBillStruct.Table[u].Footer[j].y, vBillStruct.Table[u].Footer[j].w, vBillStruct.Table[u].Footer[j].h));
                            break;
                        case "line":
                            System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.Black, (float)vBillStruct.Table[u].Footer[j].FontSize);
                            if (vBillStruct.Table[u].Footer[j].FontName.ToLower() == "dot") p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                            e.Graphics.DrawLine(p, vBillStruct.Table[u].Footer[j].x + left, YPos + vBillStruct.Table[u].Footer[j].y, vBillStruct.Table[u].Footer[j].x + left + vBillStruct.Table[u].Footer[j].w, YPos + vBillStruct.Table[u].Footer[j].y + vBillStruct.Table[u].Footer[j].h);
                            break;
                        default:
                            break;
                    }
                }
                //打印页码
                if (CurrPage > 0)
                {
                    int pageX = 0;
                    int pageY = 0;
                    try
                    {
                        // PageNumX and PageNumY place the page label; a zero value falls back to
                        // 60 units inside the table's right edge and PageTop below the last row.
                        pageX = vBillStruct.Table[u].PageNumX;
                        pageY = vBillStruct.Table[u].PageNumY;
                    }
                    catch { }
                    if (pageX == 0) pageX = vBillStruct.Table[u].x + left + vBillStruct.Table[u].w - 60;
                    if (pageY == 0) pageY = YPos + vBillStruct.Table[u].PageTop;
                    // The total is the data row count divided by PageSize, rounded up: 12 rows at
                    // 5 per page give 3. The label appears only when there is more than one page.
                    double pageSize = System.Math.Ceiling(double.Parse(CurrBill.Rows.Length.ToString()) / vBillStruct.Table[u].PageSize);
                    if (pageSize > 1)
                        e.Graphics.DrawString("页:" + CurrPage.ToString() + "/" + ((int)pageSize).ToString(), new System.Drawing.Font("Arial", 12, FontStyle.Regular), System.Drawing.Brushes.Black, (float)pageX, (float)pageY);
                }
                //循环判断是否还有数据行未打印
                if (CurrRowIndex + 1 < CurrBill.Rows.Length)
                {
                    // Steps past the last row drawn and asks for another page while data rows
                    // remain; on the last page HasMorePages false ends the document. The decision
                    // is taken per table, so with several tables the last one's result stands.
                    CurrRowIndex++;
                    e.HasMorePages = true;
                }
                else
                {
                    e.HasMorePages = false;
                }

            }
        }

        /// <summary>
        /// 替换批注
        /// </summary>
        /// <param name="outstr"></param>
        /// <returns></returns>
        private string ReplaceString(string outstr)
        {
            // Replaces each $-token with the matching header value from CurrBill through GetValue,
            // and absent fields become empty strings. Replacement is case-sensitive and runs in a
            // fixed order, so a token has to be replaced before any shorter token that begins it.
            outstr = outstr.Replace("$BillName", this.GetValue("name"));
            outstr = outstr.Replace("$BzType", this.GetValue("bztype"));
            outstr = outstr.Replace("$Applicant", this.GetValue("applicant"));
            outstr = outstr.Replace("$Address", this.GetValue("address"));
            outstr = outstr.Replace("$CustomerAddress", this.GetValue("CustomerAddress"));
            outstr = outstr.Replace("$CustomerTel", this.GetValue("CustomerLXFS"));
            outstr = outstr.Replace("$CustomerLXFS", this.GetValue("CustomerLXFS"));
            outstr = outstr.Replace("$CustomerLxr", this.GetValue("CustomerLXR"));
            outstr = outstr.Replace("$SubCustomerName", this.GetValue("SubCustomerName"));
            outstr = outstr.Replace("$CustomerCode", this.GetValue("CustomerCode"));
            outstr = outstr.Replace("$Channel", this.GetValue("Channel"));
            outstr = outstr.Replace("$DefineType", this.GetValue("DefineType"));
            outstr = outstr.Replace("$Label", this.GetValue("Label"));
            // $Tel combines tel and mobile: tel alone, mobile alone when tel is empty, or
            // 'tel,mobile' when both are set.
            string Tel = this.GetValue("tel").Trim();
            if (Tel == "")
            {
                Tel = this.GetValue("mobile");
            }
            else
            {
                if (this.GetValue("mobile").Trim() != "")
                {
                    Tel = Tel + "," + this.GetValue("mobile").Trim();
                }
            }
            outstr = outstr.Replace("$Tel", Tel);
            outstr = outstr.Replace("$Owner", this.GetValue("owner"));
            outstr = outstr.Replace("$CardNum", this.GetValue("CardNum"));
            outstr = outstr.Replace("$BillCode", this.GetValue("billcode"));
            outstr = outstr.Replace("$BillDate", this.GetValue("ywdate"));
            outstr = outstr.Replace("$JsUserName", this.GetValue("Jsr"));
            outstr = outstr.Replace("$CustomerName", this.GetValue("CustomerName"));
            outstr = outstr.Replace("$StoreName", this.GetValue("StoreName"));
            outstr = outstr.Replace("$ToStoreName", this.GetValue("tostockid"));
            outstr = outstr.Replace("$SubStoreName", this.GetValue("SubStoreName"));
            outstr = outstr.Replace("$InType", this.GetValue("intype"));
            outstr = outstr.Replace("$Meminfo", this.GetValue("meminfo"));
            // Several tokens are listed in two spellings because Replace is case-sensitive; both
            // spellings map to the same field.
            outstr = outstr.Replace("$memInfo", this.GetValue("meminfo"));
            outstr = outstr.Replace("$BillKey", this.GetValue("BillKey"));
            outstr = outstr.Replace("$JsUserId", this.GetValue("jsuserid"));
            outstr = outstr.Replace("$Money", this.GetValue("money"));
            outstr = outstr.Replace("$AllMoney", string.Format("{0:C}", this.GetValue("allmoney")));
            outstr = outstr.Replace("$mMoney", this.GetValue("mmoney"));
            outstr = outstr.Replace("$YjMoney", this.GetValue("yjmoney"));
            outstr = outstr.Replace("$PayType", this.GetValue("paytype"));
            outstr = outstr.Replace("$EditorName", this.GetValue("EditorName"));
            outstr = outstr.Replace("$Km", this.GetValue("Km"));
            // $Now, $Month, $Day and $Year use the time of drawing, not the bill date.
            outstr = outstr.Replace("$Now", System.DateTime.Now.ToString());
            outstr = outstr.Replace("$Month", System.DateTime.Now.Month.ToString());
            outstr = outstr.Replace("$Day", System.DateTime.Now.Day.ToString());
            // $Year(2) has to be replaced before $Year; otherwise '$Year' would be taken out of
            // '$Year(2)', leaving the full year followed by '(2)'.
            outstr = outstr.Replace("$Year(2)", System.DateTime.Now.Year.ToString().Substring(2));
            outstr = outstr.Replace("$Year", System.DateTime.Now.Year.ToString());
            outstr = outstr.Replace("$ContractNo", this.GetValue("contractno"));
            outstr = outstr.Replace("$@ContractId", this.GetValue("@contractid"));
            outstr = outstr.Replace("$SN", this.GetValue("sn"));
            outstr = outstr.Replace("$Luhao", this.GetValue("luhao"));
            outstr = outstr.Replace("$BatchNo", this.GetValue("batchno"));
            outstr = outstr.Replace("$batchNo", this.GetValue("batchno"));
            outstr = outstr.Replace("$StaName", this.GetValue("staname"));
            outstr = outstr.Replace("$staName", this.GetValue("staname"));
            outstr = outstr.Replace("$Grade", this.GetValue("grade"));
            outstr = outstr.Replace("$Model", this.GetValue("model"));
            outstr = outstr.Replace("$YwDate", this.GetValue("ywdate"));
            outstr = outstr.Replace("$ywDate", this.GetValue("ywdate"));
            outstr = outstr.Replace("$Amount", this.GetValue("amount"));
            // $Weight and $Length get 'kg' and 'm' appended even when the value is empty.
            outstr = outstr.Replace("$Weight", this.GetValue("weight") + "kg");
            outstr = outstr.Replace("$Length", this.GetValue("length") + "m");
            outstr = outstr.Replace("$Tcompany", this.GetValue("@tcompany"));
            outstr = outstr.Replace("$CarNum", this.GetValue("carnum"));
            outstr = outstr.Replace("$FreightMoney", this.GetValue("freightmoney"));
            outstr = outstr.Replace("$AddUserName", this.GetValue("addusername"));
            outstr = outstr.Replace("$AddUserId", this.GetValue("adduserid"));
            outstr = outstr.Replace("$JzUserId", this.GetValue("jzuserid"));
            outstr = outstr.Replace("$JzUserName", this.GetValue("jzusername"));
            outstr = outstr.Replace("$GroupId", this.GetValue("groupid"));
            outstr = outstr.Replace("$@GroupId", this.GetValue("@groupid"));
            outstr = outstr.Replace("$GroupName", this.GetValue("groupname"));
            outstr = outstr.Replace("$SubGroupName", this.GetValue("subgroupname"));
            try
            {
                // Both dates are parsed from their fields and written as yyyy-MM-dd; since they
                // share one try block, a tldate that fails to parse also leaves $jhDate
                // unreplaced.
                outstr = outstr.Replace("$tlDate", DateTime.Parse(this.GetValue("tldate")).ToString("yyyy-MM-dd"));
                outstr = outstr.Replace("$jhDate", DateTime.Parse(this.GetValue("jhdate")).ToString("yyyy-MM-dd"));
            }
            catch
            {

            }
            outstr = outstr.Replace("$productGrade", this.GetValue("cpgh"));
            outstr = outstr.Replace("$productModel", this.GetValue("cpmodel"));
            outstr = outstr.Replace("$productGc", this.GetValue("cpgc"));
            outstr = outstr.Replace("$productAmount", this.GetValue("cpamount"));
            outstr = outstr.Replace("$productWeight", this.GetValue("cpweight"));
            outstr = outstr.Replace("$productLength", this.GetValue("cplength"));
            outstr = outstr.Replace("$productName", this.GetValue("productname"));
            outstr = outstr.Replace("$materialLh", this.GetValue("hglh"));
            outstr = outstr.Replace("$materialModel", this.GetValue("hgmodel"));
            outstr = outstr.Replace("$materialGrade", this.GetValue("hggrade"));
            outstr = outstr.Replace("$materialAmount", this.GetValue("hgamount"));
            outstr = outstr.Replace("$materialWeight", this.GetValue("hgweight"));
            outstr = outstr.Replace("$materialLength", this.GetValue("hglength"));
            outstr = outstr.Replace("$materialOneWeight", this.GetValue("hgpweight"));
            try
            {
                // $row_all_mMoney shows allmoney with two decimals; a value that does not parse
                // prints 0.00.
                outstr = outstr.Replace("$row_all_mMoney", double.Parse(this.GetValue("allmoney")).ToString("0.00"));
            }
            catch
            {
                outstr = outstr.Replace("$row_all_mMoney", "0.00");
            }
            // $row_0_ tokens read the first data row, not the header, and those values are not
            // URL-decoded.
            outstr = outstr.Replace("$row_0_BankName", this.GetValue(0, "bankname"));
            outstr = outstr.Replace("$row_0_PayType", this.GetValue(0, "paytype"));
            outstr = outstr.Replace("$row_0_Description", this.GetValue(0, "description"));
            outstr = outstr.Replace("$row_0_mMoney", this.GetValue(0, "mmoney"));
            outstr = outstr.Replace("$row_0_ExtNo", this.GetValue(0, "extno"));
            try
            {
                // $SignName(n) takes the n-th comma-separated part of SignName. When the field has
                // fewer parts the indexing throws and the whole text becomes empty, dropping
                // everything already replaced in it.
                if (outstr.IndexOf("$SignName(0)") >= 0)
                {
                    outstr = outstr.Replace("$SignName(0)", this.GetValue("SignName").Split(',')[0]);
                }
            }
            catch
            {
                outstr = "";
            }
            try
            {
                if (outstr.IndexOf("$SignName(1)") >= 0)
                {
                    outstr = outstr.Replace("$SignName(1)", this.GetValue("SignName").Split(',')[1]);
                }
            }
            catch
            {
                outstr = "";
            }
            try
            {
                if (outstr.IndexOf("$SignName(2)") >= 0)
                {
                    outstr = outstr.Replace("$SignName(2)", this.GetValue("SignName").Split(',')[2]);
                }
            }
            catch
            {
                outstr = "";
            }
            try
            {
                if (outstr.IndexOf("$SignName(3)") >= 0)
                {
                    outstr = outstr.Replace("$SignName(3)", this.GetValue("SignName").Split(',')[3]);
                }
            }
            catch
            {
                outstr = "";
            }
            try
            {
                // $DAXIE writes allmoney in words through RMBHelper.CmycurD; a non-numeric amount
                // leaves it empty.
                outstr = outstr.Replace("$DAXIE", RMBHelper.CmycurD(decimal.Parse(this.GetValue("allmoney"))));
            }
            catch
            {
                outstr = outstr.Replace("$DAXIE", "");
            }
            outstr = outstr.Replace("$Storekeeper", this.GetValue("storekeeper"));
            try
            {
                // A '$=field=$' token prints any header field by name, URL-decoded once more after
                // GetValue. Only the first such token is resolved, though every copy of it is
                // replaced, and tabs are removed only when this step succeeds; any failure here is
                // ignored.
                int vstart = 0;
                int vEnd = 0;
                vstart = outstr.IndexOf("$=");
                vEnd = outstr.IndexOf("=$", vstart + 2);
                string vDBField = outstr.Substring(vstart + 2, vEnd - vstart - 2);
                string vvalue = System.Web.HttpUtility.UrlDecode(GetValue(vDBField));
                outstr = outstr.Replace("$=" + vDBField + "=$", vvalue);
                outstr = outstr.Replace("\t", "");
            }
            catch { }
            // Runs after all placeholder values are in: '@#' becomes a line break and the marker
            // 'ue加ue' becomes '+'.
            return outstr.Replace("@#", "\r\n").Replace("ue加ue", "+");
        }


        /// <summary>
        /// Returns the position of the named field in the first data row, ignoring case, or -1 when
        /// the bill has no rows or no such field; callers leave the cell blank on -1.
        /// </summary>
        private int getCellIndex(string name)
        {
            if (CurrBill.Rows.Length == 0) return -1;
            for (int i = 0; i < CurrBill.Rows[0].Cells.Length; i++)
            {
                if (CurrBill.Rows[0].Cells[i].DBField.ToLower() == name.ToLower())
                    return i;
            }
            return -1;
        }
        //打印单据
        private void OnPrintPageBill(object sender, PrintPageEventArgs e)
        {
            // Draws one page from a line-based layout file named after CurrBillID in the program
            // folder, reloaded for every page; each line is a command followed by comma-separated
            // arguments. Commands run in file order and share local state, so an 'area' line must
            // come before 'rowdata' to move the page label and before 'foot' to draw the footer
            // box, and 'rowtitle' must come before 'foot' to set its left edge.
            PrintConfig pc = new PrintConfig(Application.StartupPath + "\\" + this.CurrBillID + ".txt");
            pc.Load();
            int CL = 0; //打印列
            int LW = 800; //右边打印宽度
            bool HasFooter = false; //是否初始化尾部线位置
            int LineFootHeight = 30; //尾部线高度
            int LineFootX = 0; //分页横坐标
            int LineFootY = 0; //分页纵坐标
            bool ShowPage = true;
            for (int i = 0; i < pc.Lines.Count; i++)
            {
                string[] arrLine = pc.Lines[i].Split(',');
                switch (arrLine[0].ToLower())
                {
                    // printpagenum,1 or printpagenum,0 turns the page label on or off; other
                    // values keep the default, on.
                    case "printpagenum":
                        if (arrLine[1] == "1") { ShowPage = true; }
                        else if (arrLine[1] == "0") { ShowPage = false; }
                        break;
                    // text,content,font,size,style,x,y[,w,h]: bracketed tokens are replaced much
                    // as in ReplaceString but under this file's own names, and style 'bold' gives
                    // bold text. With more than seven fields the text wraps inside the w by h box,
                    // otherwise it starts at x,y; non-numeric positions leave the item out.
                    case "text":
                        string content = arrLine[1];
                        content = content.Replace("[BillName]", this.GetValue("name"));
                        content = content.Replace("[bzType]", this.GetValue("bztype"));
                        content = content.Replace("[Applicant]", this.GetValue("applicant"));
                        content = content.Replace("[Address]", this.GetValue("address"));
                        content = content.Replace("[CustomerAddress]", this.GetValue("CustomerAddress"));
                        content = content.Replace("[CustomerTel]", this.GetValue("CustomerLXFS"));
                        content = content.Replace("[CustomerLXFS]", this.GetValue("CustomerLXFS"));
                        content = content.Replace("[CustomerLxr]", this.GetValue("CustomerLXR"));
                        content = content.Replace("[CustomerName]", this.GetValue("CustomerName"));
                        content = content.Replace("[SubCustomerName]", this.GetValue("SubCustomerName"));
                        content = content.Replace("[CustomerCode]", this.GetValue("CustomerCode"));
                        content = content.Replace("[Channel]", this.GetValue("Channel"));
                        string Tel = this.GetValue("tel").Trim();
                        if (Tel == "")
                        {
                            Tel = this.GetValue("mobile");
                        }
                        else
                        {
                            if (this.GetValue("mobile").Trim() != "")
                            {
                                Tel = Tel + "," + this.GetValue("mobile").Trim();
                            }
                        }
                        content = content.Replace("[Tel]", Tel);
                        content = content.Replace("[Owner]", this.GetValue("owner"));
                        content = content.Replace("[CardNum]", this.GetValue("CardNum"));
                        content = content.Replace("[BillCode]", this.GetValue("billcode"));
                        content = content.Replace("[BillDate]", this.GetValue("ywdate"));
                        content = content.Replace("[Jsr]", this.GetValue("Jsr"));
                        content = content.Replace("[@CustomerName]", this.GetValue("@customerid"));
                        content = content.Replace("[StoreName]", this.GetValue("StoreName"));
                        content = content.Replace("[ToStoreName]", this.GetValue("tostockid"));
                        content = content.Replace("[SubStoreName]", this.GetValue("SubStoreName"));
                        content = content.Replace("[InType]", this.GetValue("intype"));
                        content = content.Replace("[Meminfo]", this.GetValue("meminfo"));
                        content = content.Replace("[BillKey]", this.GetValue("BillKey"));
                        content = content.Replace("[jsUser]", this.GetValue("jsuserid"));
                        content = content.Replace("[jsUserID]", this.GetValue("jsuserid"));
                        content = content.Replace("[Money]", this.GetValue("money"));
                        content = content.Replace("[AllMoney]", string.Format("{0:C}", this.GetValue("allmoney")));
                        content = content.Replace("[mMoney]", this.GetValue("mmoney"));
                        content = content.Replace("[yjMoney]", this.GetValue("yjmoney"));
                        content = content.Replace("[PayType]", this.GetValue("paytype"));
                        content = content.Replace("[EditorName]", this.GetValue("EditorName"));
                        content = content.Replace("[Km]", this.GetValue("Km"));
                        content = content.Replace("[Now]", System.DateTime.Now.ToString());
                        // month(), day(), year() and year(2) are bare tokens without brackets;
                        // replacing year() first leaves year(2) intact because the two differ
                        // inside the parentheses.
                        content = content.Replace("month()", System.DateTime.Now.Month.ToString());
                        content = content.Replace("day()", System.DateTime.Now.Day.ToString());
                        content = content.Replace("year()", System.DateTime.Now.Year.ToString());
                        content = content.Replace("year(2)", System.DateTime.Now.Year.ToString().Substring(2));
                        content = content.Replace("[ContractNo]", this.GetValue("contractno"));
                        content = content.Replace("[@ContractID]", this.GetValue("@contractid"));
                        content = content.Replace("[SN]", this.GetValue("sn"));
                        content = content.Replace("[Luhao]", this.GetValue("luhao"));
                        content = content.Replace("[BatchNo]", this.GetValue("batchno"));
                        content = content.Replace("[StaName]", this.GetValue("staname"));
                        content = content.Replace("[Grade]", this.GetValue("grade"));
                        content = content.Replace("[Model]", this.GetValue("model"));
                        content = content.Replace("[ywDate]", this.GetValue("ywdate"));
                        content = content.Replace("[Amount]", this.GetValue("amount"));
                        content = content.Replace("[Weight]", this.GetValue("weight") + "kg");
                        content = content.Replace("[Length]", this.GetValue("length") + "m");
                        content = content.Replace("[TCompany]", this.GetValue("@tcompany"));
                        content = content.Replace("[CarNum]", this.GetValue("carnum"));
                        content = content.Replace("[freightMoney]", this.GetValue("freightmoney"));
                        content = content.Replace("[AddUserID]", this.GetValue("adduserid"));
                        content = content.Replace("[jzUserID]", this.GetValue("jzuserid"));
                        content = content.Replace("[GroupID]", this.GetValue("groupid"));
                        content = content.Replace("[@GroupID]", this.GetValue("@groupid"));
                        content = content.Replace("[GroupName]", this.GetValue("groupname"));
                        try
                        {
                            content = content.Replace("[row_all_mMoney]", double.Parse(this.GetValue("allmoney")).ToString("0.00"));
                        }
                        catch
                        {
                            content = content.Replace("[row_all_mMoney]", "0.00");
                        }
                        content = content.Replace("[row_0_BankName]", this.GetValue(0, "bankname"));
                        content = content.Replace("[row_0_PayType]", this.GetValue(0, "paytype"));
                        content = content.Replace("[row_0_Description]", this.GetValue(0, "description"));
                        content = content.Replace("[row_0_mMoney]", this.GetValue(0, "mmoney"));
                        content = content.Replace("[row_0_ExtNo]", this.GetValue(0, "extno"));
                        try
                        {
                            // A SignName with fewer comma-separated parts than the requested index
                            // empties the whole text, as in ReplaceString.
                            if (content.IndexOf("[SignName(0)]") > 0)
                            {
                                content = content.Replace("[SignName(0)]", this.GetValue("SignName").Split(',')[0]);
                            }
                        }
                        catch (Exception)
                        {
                            content = "";
                        }
                        try
                        {
                            if (content.IndexOf("[SignName(1)]") > 0)
                            {
                                content = content.Replace("[SignName(1)]", this.GetValue("SignName").Split(',')[1]);
                            }
                        }
                        catch (Exception)
                        {
                            content = "";
                        }
                        try
                        {
                            if (content.IndexOf("[SignName(2)]") > 0)
                            {
                                content = content.Replace("[SignName(2)]", this.GetValue("SignName").Split(',')[2]);
                            }
                        }
                        catch (Exception)
                        {
                            content = "";
                        }
                        try
                        {
                            if (content.IndexOf("[SignName(3)]") > 0)
                            {
                                content = content.Replace("[SignName(3)]", this.GetValue("SignName").Split(',')[3]);
                            }
                        }
                        catch (Exception)
                        {
                            content = "";
                        }
                        try
                        {
                            content = content.Replace("[DAXIE]", RMBHelper.CmycurD(decimal.Parse(this.GetValue("allmoney"))));
                        }
                        catch (Exception)
                        {
                            content = content.Replace("[DAXIE]", "");
                        }
                        content = content.Replace("[Storekeeper]", this.GetValue("storekeeper"));
                        string fontName = arrLine[2];
                        int fontSize = 0;
                        int.TryParse(arrLine[3], out fontSize);
                        FontStyle fontStyle = FontStyle.Regular;
                        if (arrLine[4] == "bold")
                        {
                            fontStyle = FontStyle.Bold;
                        }
                        else
                        {
                            fontStyle = FontStyle.Regular;
                        }
                        int vLeft = 0;
                        int vTop = 0;
                        int w = 0;
                        int h = 0;
                        if (arrLine.Length > 7)
                        {
                            if (int.TryParse(arrLine[5], out vLeft) && int.TryParse(arrLine[6], out vTop) && int.TryParse(arrLine[7], out w) && int.TryParse(arrLine[8], out h))
                                e.Graphics.DrawString(content, new System.Drawing.Font(fontName, (float)fontSize, fontStyle), System.Drawing.Brushes.Black, new RectangleF((float)vLeft, (float)vTop, (float)w, (float)h));
                        }
                        else
                        {
                            if (int.TryParse(arrLine[5], out vLeft) && int.TryParse(arrLine[6], out vTop))
                                e.Graphics.DrawString(content, new System.Drawing.Font(fontName, (float)fontSize, fontStyle), System.Drawing.Brushes.Black, (float)vLeft, (float)vTop);
                        }
                        break;
                    // textarea prints its text without any placeholder replacement, and its y is
                    // measured from FootY, the position below the data rows set by rowdata.
                    case "textarea":
                        string fontName1 = arrLine[2];
                        int fontSize1 = 10;
                        int.TryParse(arrLine[3], out fontSize1);
                        FontStyle fontStyle1 = FontStyle.Regular;
                        if (arrLine[4] == "bold")
                        {
                            fontStyle1 = FontStyle.Bold;
                        }
                        else
                        {
                            fontStyle1 = FontStyle.Regular;
                        }
                        int vLeft1 = 0;
                        int vTop1 = 0;
                        int w1 = 0;
                        int h1 = 0;
                        if (arrLine.Length > 7)
                        {
                            if (int.TryParse(arrLine[5], out vLeft1) && int.TryParse(arrLine[6], out vTop1) && int.TryParse(arrLine[7], out w1) && int.TryParse(arrLine[8], out h1))
                                e.Graphics.DrawString(arrLine[1], new System.Drawing.Font(fontName1, (float)fontSize1, fontStyle1), System.Drawing.Brushes.Black, new RectangleF(vLeft1, FootY + vTop1, w1, h1));
                        }
                        else
                        {
                            if (int.TryParse(arrLine[5], out vLeft1) && int.TryParse(arrLine[6], out vTop1))
                                e.Graphics.DrawString(arrLine[1], new System.Drawing.Font(fontName1, (float)fontSize1, fontStyle1), System.Drawing.Brushes.Black, vLeft1, FootY + vTop1);
                        }
                        break;
                    case "graph":
                        // The source is lowercased before the checks, so the keywords match in any
                        // case and file paths and addresses are lowercased too; arguments 2 to 5
                        // give x, y, width and height, with 0 for any that do not parse.
                        string imgUrl = arrLine[1].ToLower();
                        Image img = null;
                        if (imgUrl == "qrcode")
                        {
                            WebRequest wrequest = System.Net.WebRequest.Create("http://www.erpcloud.example/userdata/qrcode/" + CID_Code + "/" + CurrBillKey + ".jpg");
                            img = GetWebImage(wrequest);
                        }
                        if (imgUrl == "barcode")
                        {
                            try
                            {
                                WebRequest wrequest = System.Net.WebRequest.Create(this.GetValue("SNCodeBar"));
                                img = GetWebImage(wrequest);
                            }
                            catch { }
                        }
                        else if (imgUrl.StartsWith("http://"))
                        {
                            WebRequest wrequest = System.Net.WebRequest.Create(imgUrl);
                            img = GetWebImage(wrequest);
                        }
                        else if (System.IO.File.Exists(imgUrl))
                        {
                            img = Image.FromFile(imgUrl);
                        }
                        int X1 = 0;
                        int Y1 = 0;
                        int W1 = 0;
                        int H1 = 0;
                        int.TryParse(arrLine[2], out X1);
                        int.TryParse(arrLine[3], out Y1);
                        int.TryParse(arrLine[4], out W1);
                        int.TryParse(arrLine[5], out H1);
                        if (img != null)
                            e.Graphics.DrawImage(img, new Rectangle(X1, Y1, W1, H1));
                        break;
                    case "line":
                        // line and dotline take two points x,y and x1,y1 and draw with a 1-unit
                        // pen; numbers that do not parse count as 0.
                        Pen p = new Pen(Color.Black, 1);
                        int x = 0;
                        int y = 0;
                        int x1 = 0;
                        int y1 = 0;
                        int.TryParse(arrLine[1], out x);
                        int.TryParse(arrLine[2], out y);
                        int.TryParse(arrLine[3], out x1);
                        int.TryParse(arrLine[4], out y1);
                        e.Graphics.DrawLine(p, x, y, x1, y1);
                        break;
                    case "dotline":
                        Pen p1 = new Pen(Color.Black, 1);
                        p1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        int x2 = 0;
                        int y2 = 0;
                        int x3 = 0;
                        int y3 = 0;
                        int.TryParse(arrLine[1], out x2);
                        int.TryParse(arrLine[2], out y2);
                        int.TryParse(arrLine[3], out x3);
                        int.TryParse(arrLine[4], out y3);
                        e.Graphics.DrawLine(p1, x2, y2, x3, y3);
                        break;
                    case "rowtitle":
                        // rowtitle,x|y,x|y,... gives one position per column title. Each title is
                        // centred in a 24-unit-high box from its x minus 5 to the next column's x,
                        // the last one ending at the x of the final argument; the first column's x
                        // is kept in CL for the footer box.
                        for (int k = 0; k < this.CurrBill.RowTitle.Length; k++)
                        {
                            int itop = 0;
                            int jleft = 0;
                            string[] arrPos = arrLine[k + 1].Split('|');
                            int.TryParse(arrPos[0], out itop);
                            int.TryParse(arrPos[1], out jleft);
                            if (k == 0)
                            {
                                CL = itop;
                            }
                            int titleRight = 790;
                            try
                            {
                                // titleRight is the x of the final argument, or 890 when it cannot
                                // be read, and closes the box of the last title.
                                titleRight = int.Parse(arrLine[arrLine.Length - 1].Split('|')[0]);
                            }
                            catch
                            {
                                titleRight = 890;
                            }
                            int itop1 = 0;
                            if (k == this.CurrBill.RowTitle.Length - 1)
                            {
                                itop1 = titleRight - itop;
                            }
                            else
                            {
                                itop1 = int.Parse(arrLine[k + 2].Split('|')[0]) - itop;
                            }
                            RectangleF rect = new RectangleF(itop - 5, jleft, itop1, 24);
                            StringFormat strformat = new StringFormat();
                            strformat.LineAlignment = StringAlignment.Center;
                            strformat.Alignment = StringAlignment.Center;
                            e.Graphics.DrawString(this.CurrBill.RowTitle[k].Title, new System.Drawing.Font("宋体", 11, System.Drawing.FontStyle.Regular), System.Drawing.Brushes.Black, rect, strformat);
                        }
                        break;
                    case "rowdata":
                        // rowdata,rows#flag#fontsize,x|y,... draws data rows 26 units apart below
                        // the column positions, each cell centred between its column's x and the
                        // next. A flag of 1 adds one pass after the data for the amount label and,
                        // on the last page, the total in words. Without a three-part setting the
                        // defaults are 5 rows per page and font 12, and column positions start at
                        // argument 1 instead of 2.
                        int rowLeft = 0;
                        int rowTop = 0;
                        int rowHeight = 0;
                        int rowBottom = 0;
                        // The page counter rises once per rowdata command, which is what the page
                        // label shows.
                        CurrPage++;
                        double iRow = 5; //每页打印行数
                        bool iShow = false; //是否特殊打印
                        int FooterRow = 1; //数据尾部行位置
                        int RowFontSize = 12; //数据行文本大小
                        string[] C_Setting = arrLine[1].Split('#');
                        if (C_Setting.Length != 3)
                        {
                            iRow = 5;
                            iShow = false;
                            FooterRow = 1;
                            RowFontSize = 12;
                        }
                        else
                        {
                            // With three parts, rows per page, the amount-row flag and the font
                            // size come from the setting, and column positions start at argument
                            // 2.
                            iRow = double.Parse(C_Setting[0]);
                            RowFontSize = int.Parse(C_Setting[2]);
                            iShow = C_Setting[1] == "1" ? true : false;
                            FooterRow = 2;
                        }
                        int L_LineW = 790;
                        try
                        {
                            // The x of the final argument is the right border LW used by the rows,
                            // the column rules and the footer box; 890 is used when it cannot be
                            // read.
                            L_LineW = int.Parse(arrLine[arrLine.Length - 1].Split('|')[0]);
                        }
                        catch
                        {
                            L_LineW = 890;
                        } //默认右边打印线位置
                        LW = L_LineW;
                        // The loop covers the data rows plus the flag value, starting at the row
                        // where the previous page stopped.
                        for (int m = CurrRowIndex; m < this.CurrBill.Rows.Length + int.Parse(C_Setting[1]); m++)
                        {
                            // The extra last pass draws only the amount label, boxed between the
                            // first two column positions.
                            if (iShow && m == this.CurrBill.Rows.Length + int.Parse(C_Setting[1]) - 1)
                            {
                                int L = 45;
                                int N = 100;
                                L = int.Parse(arrLine[FooterRow].Split('|')[0]); //计算金额x轴开始位置
                                N = int.Parse(arrLine[FooterRow + 1].Split('|')[0]) - L; //计算文本框宽度
                                RectangleF rect = new RectangleF(L - 5, rowTop + (26 * (rowHeight) + 4), N, 20);
                                StringFormat strformat = new StringFormat();
                                strformat.LineAlignment = StringAlignment.Center;
                                strformat.Alignment = StringAlignment.Center;
                                e.Graphics.DrawString("金额", new System.Drawing.Font("宋体", (float)RowFontSize, System.Drawing.FontStyle.Regular), System.Drawing.Brushes.Black, rect, strformat);
                            }
                            else
                            {
                                // Cell k uses column position k, and the last cell's box ends at
                                // the right border.
                                for (int k = 0; k < this.CurrBill.Rows[m].Cells.Length; k++)
                                {
                                    string[] arrPos = arrLine[k + FooterRow].Split('|');
                                    int.TryParse(arrPos[0], out rowLeft);
                                    int.TryParse(arrPos[1], out rowTop);
                                    int itop1 = 0;
                                    if (k == this.CurrBill.Rows[m].Cells.Length - 1)
                                    {
                                        itop1 = L_LineW - rowLeft;
                                    }
                                    else
                                    {
                                        itop1 = int.Parse(arrLine[k + FooterRow + 1].Split('|')[0]) - rowLeft;//计算文本框宽度
                                    }

                                    // Cell boxes are 20 high at y = rowTop + 26 × rowHeight + 2,
                                    // where rowHeight counts rows already drawn on this page: with
                                    // rowTop 200 the third row sits at 254.
                                    RectangleF rect = new RectangleF(rowLeft - 5, rowTop + (26 * (rowHeight) + 2), itop1, 20);
                                    StringFormat strformat = new StringFormat();
                                    strformat.LineAlignment = StringAlignment.Center;
                                    strformat.Alignment = StringAlignment.Center;
                                    e.Graphics.DrawString(this.CurrBill.Rows[m].Cells[k].Value, new System.Drawing.Font("宋体", (float)RowFontSize, System.Drawing.FontStyle.Regular), System.Drawing.Brushes.Black, rect, strformat);
                                }
                            }
                            // rowBottom follows the bottom of the current row, and each row gets a
                            // horizontal rule from x 40 to the right border.
                            rowBottom = rowTop + 26 * (rowHeight + 1); //获取下移值
                            e.Graphics.DrawLine(new Pen(Color.Black, 1), 40, rowTop + 26 * (rowHeight + 1), L_LineW, rowTop + 26 * (rowHeight + 1));
                            // nPage % iRow * iRow groups as (nPage % iRow) * iRow, which is 0
                            // exactly when the row number is a multiple of iRow; the page breaks
                            // there while data rows remain, as in OnPrintBillFromNetwork.
                            double nPage = m + 1;
                            //判断数据行是否打印完毕
                            if (nPage % iRow * iRow == 0 && m + 1 < this.CurrBill.Rows.Length)
                            {
                                CurrRowIndex = m;
                                break;
                            }
                            else
                            {
                                CurrRowIndex = m;
                            }
                            rowHeight++;
                        }
                        int iY = 0; //行离边线位离
                        int iH = 0; //行离顶部位置
                        int jL = 0;
                        int jH = 160; //顶部离底部宽度
                        int M1 = 0; //计算线顶部坐标
                        // Column rules run from 30 units above each column's y down to rowBottom,
                        // 5 units left of the column's x. On the page with the amount row the
                        // first two rules reach the bottom and the rest stop one row earlier,
                        // leaving the amount row open across them; M1 and jH record where the
                        // amount in words goes.
                        for (int j1 = 0; j1 < this.CurrBill.RowTitle.Length; j1++)
                        {
                            string[] arrPos = arrLine[j1 + FooterRow].Split('|');
                            int.TryParse(arrPos[0], out iY);
                            int.TryParse(arrPos[1], out iH);
                            iY -= 5;
                            iH -= 30;
                            jL = iY;
                            if (iShow && CurrRowIndex == this.CurrBill.Rows.Length + int.Parse(C_Setting[1]) - 1)
                            {
                                M1 = rowBottom - 26 + 5;
                                if (j1 == 1)
                                {
                                    jH = iY;
                                }
                                if (j1 == 0 || j1 == 1)
                                {
                                    e.Graphics.DrawLine(new Pen(Color.Black, 1), iY, iH, jL, rowBottom);
                                }
                                else
                                {
                                    e.Graphics.DrawLine(new Pen(Color.Black, 1), iY, iH, jL, rowBottom - 26);
                                }
                            }
                            else
                            {
                                e.Graphics.DrawLine(new Pen(Color.Black, 1), iY, iH, jL, rowBottom);
                            }
                        }
                        if (CurrRowIndex + 1 < this.CurrBill.Rows.Length) { rowHeight++; }
                        else
                        {
                            // The total in words appears only on the last page and only when the
                            // amount row is on; AllMoney must parse as a decimal.
                            if (iShow)
                            { e.Graphics.DrawString(RMBHelper.CmycurD(decimal.Parse(GetValue("AllMoney"))), new System.Drawing.Font("宋体", (float)RowFontSize, System.Drawing.FontStyle.Regular), System.Drawing.Brushes.Black, jH + 10, M1); }
                        }
                        e.Graphics.DrawLine(new Pen(Color.Black, 1), L_LineW, iH, L_LineW, rowBottom);
                        // FootY is set below the rows for the textarea and foot commands that
                        // follow on this page.
                        FootY = rowTop + 26 * rowHeight + 3;
                        if (CurrPage > 0)
                        {
                            // Without an area line the page label sits 70 units left of the right
                            // border just below the rows, lower by the footer height when a footer
                            // is on; an area line's own position is used as given.
                            if (LineFootX == 0 || LineFootY == 0)
                            {
                                if (HasFooter)
                                {
                                    LineFootX = LW - 70;
                                    LineFootY = rowTop + 26 * rowHeight + 3 + LineFootHeight + 5;
                                }
                                else
                                {
                                    LineFootX = LW - 70;
                                    LineFootY = rowTop + 26 * rowHeight + 3;
                                }
                            }
                            // The page total counts only data rows: rows divided by iRow, rounded
                            // up.
                            double LastPage = System.Math.Ceiling(double.Parse(CurrBill.Rows.Length.ToString()) / iRow);
                            if (ShowPage)
                            {
                                e.Graphics.DrawString("页:" + CurrPage.ToString() + "/" + ((int)LastPage).ToString(), new System.Drawing.Font("宋体", 12, System.Drawing.FontStyle.Regular), System.Drawing.Brushes.Black, LineFootX, LineFootY);
                            }
                        }
                        //循环判断是否还有数据行未打印
                        if (CurrRowIndex + 1 < this.CurrBill.Rows.Length)
                        {
                            // Same continuation rule as OnPrintBillFromNetwork: step past the last
                            // row drawn and ask for another page while rows remain.
                            CurrRowIndex++;
                            e.HasMorePages = true;
                        }
                        else
                        {
                            e.HasMorePages = false;
                        }
                        break;
                    // area,height[,x,y] turns on the footer box of that height and sets the page
                    // label position, falling back to 780 and 20 when those numbers cannot be
                    // read; the height itself must be a number.
                    case "area":
                        HasFooter = true;
                        LineFootHeight = int.Parse(arrLine[1]);
                        try
                        {
                            LineFootX = int.Parse(arrLine[2]);
                        }
                        catch
                        {
                            LineFootX = 780;
                        }
                        try
                        {
                            LineFootY = int.Parse(arrLine[3]);
                        }
                        catch
                        {
                            LineFootY = 20;
                        }
                        break;
                    // foot draws the footer box when an area line came first, moves FootY below it
                    // and then writes each item at that y in a fixed 12-point font.
                    case "foot":
                        if (HasFooter)
                        {
                            e.Graphics.DrawLine(new Pen(Color.Black, 1), CL - 5, FootY - 5, CL - 5, FootY + LineFootHeight);
                            e.Graphics.DrawLine(new Pen(Color.Black, 1), LW, FootY - 5, LW, FootY + LineFootHeight);
                            FootY += LineFootHeight;
                            e.Graphics.DrawLine(new Pen(Color.Black, 1), CL - 5, FootY, LW, FootY);
                            FootY += 5;
                        }
                        for (int k = 1; k < arrLine.Length; k++)
                        {
                            string[] FootPos = arrLine[k].Split('|');
                            if (FootPos.Length == 2)
                            {
                                // A part with two fields prints its text at its x; a part with
                                // three appends the named header value; other parts are skipped.
                                // Each x must parse as a number.
                                e.Graphics.DrawString(FootPos[0], new System.Drawing.Font("宋体", 12, System.Drawing.FontStyle.Regular), System.Drawing.Brushes.Black, int.Parse(FootPos[1]), FootY);
                            }
                            else if (FootPos.Length == 3)
                            {
                                e.Graphics.DrawString(FootPos[0] + GetValue(FootPos[2]), new System.Drawing.Font("宋体", 12, System.Drawing.FontStyle.Regular), System.Drawing.Brushes.Black, int.Parse(FootPos[1]), FootY);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Draws one label page from barcode.txt in the program folder with the same text and graph
        /// commands as OnPrintPageBill; in text, [sncode] becomes the code in txtBarCode.
        /// HasMorePages is never set, so each job is a single page.
        /// </summary>
        private void OnPrintBarCode(object sender, PrintPageEventArgs e)
        {
            PrintConfig pc = new PrintConfig(Application.StartupPath + "\\barcode.txt");
            pc.Load();
            for (int i = 0; i < pc.Lines.Count; i++)
            {
                string[] arrLine = pc.Lines[i].Split(',');
                switch (arrLine[0].ToLower())
                {
                    case "text":
                        string content = arrLine[1];
                        content = content.Replace("[sncode]", this.txtBarCode.Text);
                        string fontName = arrLine[2];
                        int fontSize = 0;
                        int.TryParse(arrLine[3], out fontSize);
                        FontStyle fontStyle = FontStyle.Regular;
                        if (arrLine[4] == "bold")
                        {
                            fontStyle = FontStyle.Bold;
                        }
                        else
                        {
                            fontStyle = FontStyle.Regular;
                        }
                        int vLeft = 0;
                        int vTop = 0;
                        int w = 0;
                        int h = 0;
                        if (arrLine.Length > 7)
                        {
                            if (int.TryParse(arrLine[5], out vLeft) && int.TryParse(arrLine[6], out vTop) && int.TryParse(arrLine[7], out w) && int.TryParse(arrLine[8], out h))
                                e.Graphics.DrawString(content, new System.Drawing.Font(fontName, (float)fontSize, fontStyle), System.Drawing.Brushes.Black, new RectangleF((float)vLeft, (float)vTop, (float)w, (float)h));
                        }
                        else
                        {
                            if (int.TryParse(arrLine[5], out vLeft) && int.TryParse(arrLine[6], out vTop))
                                e.Graphics.DrawString(content, new System.Drawing.Font(fontName, (float)fontSize, fontStyle), System.Drawing.Brushes.Black, (float)vLeft, (float)vTop);
                        }
                        break;
                    case "graph":
                        string imgUrl = arrLine[1].ToLower();
                        Image img = null;
                        Bitmap bmp = null;
                        if (imgUrl == "qrcode")
                        {
                            WebRequest wrequest = System.Net.WebRequest.Create("http://www.erpcloud.example/userdata/qrcode/" + CID_Code + "/" + CurrBillKey + ".jpg");
                            img = GetWebImage(wrequest);
                        }
                        // For 'barcode' the image made by getQrCodeImage is loaded from the temp
                        // folder, and a second copy as a Bitmap with 96 dpi resolution is
                        // preferred when drawing. Load errors are swallowed and leave the item
                        // blank.
                        if (imgUrl == "barcode")
                        {
                            try
                            {
                                string codePath = GetTempImagePath(this.txtBarCode.Text);
                                if (codePath != null && System.IO.File.Exists(codePath))
                                {
                                    img = Image.FromFile(codePath);
                                    bmp = new Bitmap(codePath);
                                    bmp.SetResolution(96.0f, 96.0f);
                                }
                            }
                            catch
                            {

                            }
                        }
                        else if (imgUrl.StartsWith("http://"))
                        {
                            WebRequest wrequest = System.Net.WebRequest.Create(imgUrl);
                            img = GetWebImage(wrequest);
                        }
                        else if (System.IO.File.Exists(imgUrl))
                        {
                            img = Image.FromFile(imgUrl);
                        }
                        int X1 = 0;
                        int Y1 = 0;
                        int W1 = 0;
                        int H1 = 0;
                        int.TryParse(arrLine[2], out X1);
                        int.TryParse(arrLine[3], out Y1);
                        int.TryParse(arrLine[4], out W1);
                        int.TryParse(arrLine[5], out H1);
                        // These quality settings apply to the image scaled into the W1 by H1 box
                        // and stay on this page's Graphics for the items after it.
                        e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                        if (bmp != null)
                            e.Graphics.DrawImage(bmp, X1, Y1, W1, H1);
                        else if (img != null)
                            e.Graphics.DrawImage(img, X1, Y1, W1, H1);
                        // Both images are disposed after drawing; Image.FromFile keeps its file
                        // open until then.
                        if (img != null) img.Dispose();
                        if (bmp != null) bmp.Dispose();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the first header field whose DBField matches ignoring case, URL-decoded, or an
        /// empty string when none matches; decoding also turns '+' into a space. Every placeholder
        /// lookup goes through here, so CurrBill must be set before any page is drawn.
        /// </summary>
        private string GetValue(string DbName)
        {
            for (int i = 0; i < CurrBill.Header.Length; i++)
            {
                if (CurrBill.Header[i].DBField.ToLower() == DbName.ToLower())
                {
                    return System.Web.HttpUtility.UrlDecode(CurrBill.Header[i].Value);
                }
            }
            return "";
        }
        /// <summary>
        /// Returns the raw, not URL-decoded value of a field in data row rowid, or an empty string
        /// when the row or field does not exist; the outer loop only serves to reach row rowid.
        /// </summary>
        private string GetValue(int rowid, string DbName)
        {
            for (int i = 0; i < CurrBill.Rows.Length; i++)
            {
                if (rowid == i)
                {
                    for (int j = 0; j < CurrBill.Rows[i].Cells.Length; j++)
                    {
                        if (CurrBill.Rows[i].Cells[j].DBField.ToLower() == DbName.ToLower())
                        {
                            return CurrBill.Rows[i].Cells[j].Value;
                        }
                    }
                }
            }
            return "";
        }
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close only hides the form to the tray and keeps the service running; any
            // other reason, such as Application.Exit from menuExit_Click or a system shutdown,
            // sets IsClose so receive loops stop and stops the local service.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.WindowState = FormWindowState.Minimized;
                notifyIcon1.Visible = true;
                this.Hide();
            }
            else
            {
                IsClose = true;
                myServer.stop();
            }
        }
        private void menuExit_Click(object sender, EventArgs e)
        {
            // The tray icon is hidden first; Application.Exit then closes the form with a non-user
            // reason, so frmMain_FormClosing stops the service instead of hiding.
            notifyIcon1.Visible = false;
            Application.Exit();
        }
        private void btnUrl_Click(object sender, EventArgs e)
        {
            // Opens the web login page with autologin, unit code and user id in the query;
            // ServerUrl decides HTTP or HTTPS through the login options.
            string loginUrl = ServerUrl + "index.html?autologin=1&cid=" + CID_Code + "&uid=" + UID;
            try
            {
                // The browser's registry key is read from the 32-bit view path when the process is
                // 64-bit and from the plain path when it is 32-bit. chrome.exe is started in both
                // cases; a null process falls back to OpenIe when the key exists and to
                // OpenDefaultBrowserUrl when it does not, and a start failure also goes to
                // OpenDefaultBrowserUrl.
                string key = "SOFTWARE\\Wow6432Node\\Google\\Chrome";
                if (IntPtr.Size == 4)
                {
                    key = "SOFTWARE\\Google\\Chrome";
                }
                RegistryKey browserKey = Registry.LocalMachine.OpenSubKey(key);
                if (browserKey != null)
                {
                    // Process.Start returns null when no new process is started, and that case
                    // takes the fallback.
                    Process p = Process.Start("chrome.exe", loginUrl); //打开Website
                    if (p == null)
                    {
                        OpenIe(loginUrl);
                    }
                }
                else
                {
                    Process p = Process.Start("chrome.exe", loginUrl); //打开Website
                    if (p == null)
                    {
                        OpenDefaultBrowserUrl(loginUrl);
                    }
                }
            }
            catch
            {
                OpenDefaultBrowserUrl(loginUrl);
            }
        }
        /// <summary>
        /// 打开Ie浏览器
        /// </summary>
        /// <param name="url"></param>
        public static void OpenIe(string url)
        {
            // Tries iexplore.exe by name first; if that throws, the error is shown and the two
            // install folders are tried directly with shell execute off. When neither exists the
            // user is asked whether to open a download page in the default browser; errors in this
            // fallback are shown, not thrown.
            try
            {
                Process.Start("iexplore.exe", url); //打开Website
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                try
                {
                    if (System.IO.File.Exists(@"C:\Program Files\Internet Explorer\iexplore.exe"))
                    {
                        ProcessStartInfo startinfo = new ProcessStartInfo
                        {
                            FileName = @"C:\Program Files\Internet Explorer\iexplore.exe",//相应的浏览器路径  
                            Arguments = url, //url地址  
                            UseShellExecute = false,
                            CreateNoWindow = true
                        };
                        Process.Start(startinfo);
                    }
                    else if (System.IO.File.Exists(@"C:\Program Files (x86)\Internet Explorer\iexplore.exe"))
                    {
                        ProcessStartInfo startinfo = new ProcessStartInfo
                        {
                            FileName =
                            @"C:\Program Files (x86)\Internet Explorer\iexplore.exe",
                            //相应的浏览器路径  
                            Arguments = url, //url地址  
                            UseShellExecute = false,
                            CreateNoWindow = true
                        };
                        Process.Start(startinfo);
                    }
                    else
                    {
                        if (MessageBox.Show(@"系统未安装IE浏览器，是否下载安装？", null, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            OpenDefaultBrowserUrl(@"http://windows.microsoft.com/zh-cn/internet-explorer/download-ie");
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// 打开默认浏览器
        /// </summary>
        /// <param name="url"></param>
        public static void OpenDefaultBrowserUrl(string url)
        {
            try
            {
                // Reads the default command for http links and takes the executable out of it: the
                // text from index 1 up to and including '.exe' or '.EXE', which relies on the
                // command starting with a quote. For "C:\B\b.exe" "%1" this gives C:\B\b.exe. A
                // null process falls back to explorer.exe and then to opening the address through
                // the shell; any exception falls back to OpenIe.
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command\");
                if (key != null)
                {
                    string key2 = key.GetValue("").ToString();
                    int findex = key2.IndexOf(".exe", StringComparison.Ordinal);
                    if (findex == -1)
                    {
                        findex = key2.IndexOf(".EXE", StringComparison.Ordinal);
                    }
                    string defaultBrowser = key2.Substring(1, findex + 3);
                    Process p = Process.Start(defaultBrowser, url); //打开Website
                    if (p == null)
                    {
                        Process p1 = Process.Start("explorer.exe", url); //打开Website
                        if (p1 == null)
                        {
                            Process.Start(url); //打开Website
                        }
                    }
                }
                else
                {
                    Process p1 = Process.Start("explorer.exe", url); //打开Website
                    if (p1 == null)
                    {
                        Process.Start(url); //打开Website
                    }
                }
            }
            catch
            {
                OpenIe(url);
            }
        }
        /// <summary>
        /// 打开火狐浏览器
        /// </summary>
        /// <param name="url"></param>
        public static void OpenFireFox(string url)
        {
            // Same pattern as btnUrl_Click for firefox.exe: the registry view is chosen by process
            // bitness, a null process falls back to OpenIe when the key exists and to
            // OpenDefaultBrowserUrl otherwise, and any exception goes to OpenDefaultBrowserUrl.
            try
            {
                string key = "SOFTWARE\\Wow6432Node\\Mozilla\\Mozilla Firefox";
                if (IntPtr.Size == 4)
                {
                    key = "SOFTWARE\\Mozilla\\Mozilla Firefox";
                }
                RegistryKey browserKey = Registry.LocalMachine.OpenSubKey(key);
                if (browserKey != null)
                {
                    Process p = Process.Start("firefox.exe", url); //打开Website
                    if (p == null)
                    {
                        OpenIe(url);
                    }
                }
                else
                {
                    Process p = Process.Start("firefox.exe", url); //打开Website
                    if (p == null)
                    {
                        OpenDefaultBrowserUrl(url);
                    }
                }
            }
            catch
            {
                OpenDefaultBrowserUrl(url);
            }
        }

        private void rServer1_CheckedChanged(object sender, EventArgs e)
        {
            // Selects the HTTP form of the server address for btnUrl_Click.
            if (rServer1.Checked)
            {
                ServerUrl = "http://www.erpcloud.example/";
            }
            else
            {
                ServerUrl = "http://www.erpcloud.example/";
            }
        }

        private void rServer2_CheckedChanged(object sender, EventArgs e)
        {
            // Selects the HTTPS form of the server address for btnUrl_Click.
            if (rServer2.Checked)
            {
                ServerUrl = "https://www.erpcloud.example/";
            }
            else
            {
                ServerUrl = "https://www.erpcloud.example/";
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Repeats the last job from the values kept in the boxes: 'card' reprints the customer
            // card for txtCode, 'cash' splits txtCode on '&' into the eleven receipt values and
            // needs all eleven parts, and any other id reprints a bill from txtBill and txtCode.
            if (this.CurrBillID == "card")
            {
                this.PrintCustomerCard(this.txtCode.Text, false);
            }
            else if (this.CurrBillID == "cash")
            {
                string[] arrCode = this.txtCode.Text.Split('&');
                this.PrintCash("cash", arrCode[0], arrCode[1], arrCode[2], arrCode[3], arrCode[4], arrCode[5], arrCode[6],arrCode[7], arrCode[8], arrCode[9], arrCode[10]);
            }
            else
            {
                this.PrintBill(txtBill.Text, txtCode.Text, false);
            }
        }

        private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Loads the chosen paper's size and margins into the boxes, then saves its name as the
            // whole content of setting.ini for the next start; write errors are ignored.
            this.ReadPaperSize(this.comboBox2.Text);
            try
            {
                FileStream fso = new FileStream(Application.StartupPath + "\\setting.ini", System.IO.FileMode.Create);
                StreamWriter sw = new StreamWriter(fso, Encoding.UTF8);
                sw.Write(this.comboBox2.Text);
                sw.Flush();
                sw.Close();
                fso.Close();
            }
            catch
            {

            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Machine id set in frmMain_Load and sent as hardkey to the remote printer requests.
        /// </summary>
        public string ClientPID = "";
        /// <summary>
        /// Default printer name recorded by LoadPrinter.
        /// </summary>
        private string OldPrinterName = "";
        public bool isLogin = false;
        private void lstPrinter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While remote monitoring is on, each change of printer registers the newly chosen
            // printer under this machine's id and name; the reply is ignored and request errors
            // are not caught. Clearing or refilling the list in LoadPrinter can also trigger this.
            if (chkYCDY.Checked)
            {
                GalriNex.HardID h = new GalriNex.HardID();
                string url = "http://www.erpcloud.example/so/ueapi.ashx?action=ue.erp.printer.remoteregist&cid=" + CID_Code + "&hardkey=" + ClientPID + "&name=" + h.getComputerName() + "&printer=" + System.Web.HttpUtility.UrlEncode(lstPrinter.Text) + "";
                GetUrl(url);
            }
        }

        /// <summary>
        /// 重新定义窗体屏幕位置
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="hWndInsertAfter"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowPos",
                                                CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int Width,
                                               int Height, int flags);
        /// <summary>
        /// 获取当前桌面句柄
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetDesktopWindow",
         CharSet = System.Runtime.InteropServices.CharSet.Auto,
         SetLastError = true)]
        private static extern IntPtr GetDesktopWindow();
        private void frmMain_ResizeEnd(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 最小化时隐藏到系统托盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            // Minimizing hides the window and leaves only the tray icon;
            // notifyIcon1_MouseDoubleClick brings it back.
            if (WindowState == FormWindowState.Minimized)
            {
                notifyIcon1.Visible = true;
                this.Hide();
                return;
            }

        }
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Restores the window from the tray and hides the icon again; frmMain_Resize and
            // frmMain_FormClosing show it whenever the form is hidden.
            notifyIcon1.Visible = false;
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Focus();
        }

        private void chkAutoGet_CheckedChanged(object sender, EventArgs e)
        {
            // Auto mode disables manual entry and clears the box; btnPrintCode_Click then fetches
            // a fresh code from the server.
            this.txtBarCode.Enabled = !this.chkAutoGet.Checked;
            if (this.chkAutoGet.Checked) this.txtBarCode.Text = "";
        }

        private void btnPrintCode_Click(object sender, EventArgs e)
        {
            // In auto mode a new code is requested from the server for this unit and its image
            // generated before printing; otherwise the typed code is printed. chkYL decides
            // whether a preview is shown.
            if (this.chkAutoGet.Checked)
            {
                this.txtBarCode.Text = "";
                string strCode = GetUrl("http://www.erpcloud.example/so/ueapi.ashx?action=erp.barcode.automake&cid=" + CID_Code + "");
                this.txtBarCode.Text = strCode;
                getQrCodeImage(strCode);
            }
            this.PrintBarCode(this.txtBarCode.Text, this.chkYL.Checked);
        }

        private void getQrCodeImage(string code)
        {
            // Writes an image of code to temp\code.jpg under the current directory: a 200 by 200
            // QR code with high error correction when chkEWM is checked, otherwise a 200 by 60
            // Code 128 barcode, both with margin 1. An existing file for the same code is kept, so
            // changing chkEWM does not redraw it; a code whose path would resolve outside the temp
            // folder writes nothing.
            ZXing.QrCode.QrCodeEncodingOptions eo = new ZXing.QrCode.QrCodeEncodingOptions();
            eo.CharacterSet = "UTF-8";
            eo.DisableECI = true;
            eo.ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.H;
            eo.Width = 200;
            eo.Height = 60;
            eo.Margin = 1;
            ZXing.BarcodeWriter bw = new ZXing.BarcodeWriter();
            if (this.chkEWM.Checked)
            {
                bw.Format = ZXing.BarcodeFormat.QR_CODE;
                eo.Width = 200;
                eo.Height = 200;
            }
            else
            {
                bw.Format = ZXing.BarcodeFormat.CODE_128;
            }
            bw.Options = eo;

            string filePath = GetTempImagePath(code);
            if (filePath == null) return;
            Bitmap result = bw.Write(code);
            string vPath = System.Environment.CurrentDirectory;
            if (!System.IO.Directory.Exists(vPath + "\\temp")) System.IO.Directory.CreateDirectory(vPath + "\\temp");
            if (!System.IO.File.Exists(filePath)) result.Save(filePath, System.Drawing.Imaging.ImageFormat.Jpeg);
        }

        private string GetTempImagePath(string code)
        {
            // Builds the full path of the image for code inside the temp folder and returns null
            // when the resolved path is not inside that folder. For 'A1' it returns the current
            // directory plus \temp\A1.jpg; '..\A1' resolves to the current directory itself plus
            // \A1.jpg, so null is returned. The comparison ignores case.
            string tempDir = Path.GetFullPath(Path.Combine(System.Environment.CurrentDirectory, "temp"));
            string filePath = Path.GetFullPath(Path.Combine(tempDir, code + ".jpg"));
            if (!filePath.StartsWith(tempDir + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)) return null;
            return filePath;
        }


        private void rRemote_CheckedChanged(object sender, EventArgs e)
        {
            // Switching to remote printing fills lstPrinter from the server list.
            if (this.rRemote.Checked)
            {
                this.LoadRemotPrinter();
            }
        }

        private void rLocation_CheckedChanged(object sender, EventArgs e)
        {
            // Switching back to local printing reloads the installed printers and their default.
            if (this.rLocation.Checked)
            {
                this.LoadPrinter();
            }
        }
        private void LoadRemotPrinter()
        {
            // Replaces lstPrinter's items with the printers the server lists for this unit and
            // machine, each a NetWorkPrinterItem whose id PrintBill sends and whose name carries
            // the prefix PrintBill checks. The list stays empty when errcode is not '0', and a
            // single entry is selected automatically; with more, the user has to choose.
            string strResult = GetUrl("http://www.erpcloud.example/so/ueapi.ashx?action=ue.erp.printer.list&cid=" + CID_Code + "&hardkey=" + ClientPID + "");
            JsonObject jso = new JsonObject(strResult);
            this.lstPrinter.Items.Clear();
            if (jso["errcode"].Value == "0")
            {
                for (int i = 0; i < jso["list"].Count; i++)
                {
                    string in_computer = jso["list"][i]["computer"].Value;
                    string in_printer = jso["list"][i]["printer"].Value;
                    string in_printerId = jso["list"][i]["id"].Value;
                    NetWorkPrinterItem item = new NetWorkPrinterItem();
                    item.id = in_printerId;
                    item.name = "uerps://"+in_computer+"/"+in_printer;
                    lstPrinter.Items.Add(item);
                }
            }
            if (lstPrinter.Items.Count==1)
            {
                lstPrinter.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Combo box entry for a remote printer; ToString supplies the text shown and returned by
        /// lstPrinter.Text.
        /// </summary>
        private class NetWorkPrinterItem
        {
            public string id;
            public string name;
            public override string ToString()
            {
                return name;
            }
        }
        /// <summary>
        /// Reply of the hand signature request: errcode '0' means success and sign holds the image
        /// addresses drawn in the footer.
        /// </summary>
        public class cls_HandSign
        {
            public string errcode { get; set; }
            public string[] sign { get; set; }
        }
        /// <summary>
        /// Remembers a successful registration, so chkYCDY_CheckedChanged registers at most once
        /// each time monitoring is switched on.
        /// </summary>
        private bool isRegistRemotePrinter = false;
        private void timerCheckServer_Tick(object sender, EventArgs e)
        {
            // Polls the server for remote print tasks for this machine and prints each with
            // PrintBill. The timer is stopped while the tick runs and started again at the end,
            // also after an error, so ticks do not overlap even though Application.DoEvents pumps
            // messages between jobs.
            timerCheckServer.Enabled = false;
            try
            {
                string strResult = GetUrl("http://www.erpcloud.example/so/ueapi.ashx?action=ue.erp.printer.gettask&cid=" + CID_Code + "&hardkey=" + ClientPID + "");
                JsonObject jso = new JsonObject(strResult);
                if (jso["errcode"].Value == "0")
                {
                    for (int i = 0; i < jso["list"].Count; i++)
                    {
                        string in_billId = jso["list"][i]["billid"].Value;
                        string in_idkey = jso["list"][i]["billkey"].Value;
                        string in_billcode = jso["list"][i]["billcode"].Value;
                        this.AddLog("127.0.0.1", "远程打印", "打印单据,编号:" + in_billcode);
                        PrintBill(in_billId, in_idkey, true);
                        // Each job is followed by a ten-second pause on the UI thread, during
                        // which the window processes no messages; DoEvents handles the queued ones
                        // afterwards.
                        System.Threading.Thread.Sleep(10000);
                        Application.DoEvents();
                    }
                }
            }
            catch (Exception ex)
            {
                this.AddLog("127.0.0.1", "错误", "获取远程打印任务失败:" + ex.Message);
            }
            timerCheckServer.Enabled = true;
        }

        private void chkYCDY_CheckedChanged(object sender, EventArgs e)
        {
            // Turning monitoring on forces local printers, registers the selected printer once,
            // disables the remote option and starts polling; turning it off clears the
            // registration flag and stops the timer. A non-zero errcode logs the server's message
            // and leaves the flag false, so the next switch-on tries again; request errors are not
            // caught here.
            if (this.chkYCDY.Checked)
            {
                // Setting rLocation fires rLocation_CheckedChanged only when remote printers were
                // shown; the reload can change the selection and make
                // lstPrinter_SelectedIndexChanged register the printer as well.
                this.rLocation.Checked = true;
                if (!isRegistRemotePrinter)
                {
                    GalriNex.HardID h = new GalriNex.HardID();
                    // The registration carries unit code, machine id, computer name and the
                    // URL-encoded printer name.
                    string url = "http://www.erpcloud.example/so/ueapi.ashx?action=ue.erp.printer.remoteregist&cid=" + CID_Code + "&hardkey=" + ClientPID + "&name=" + h.getComputerName() + "&printer=" + System.Web.HttpUtility.UrlEncode(lstPrinter.Text) + "";
                    string strResult = GetUrl(url);
                    JsonObject jso = new JsonObject(strResult);
                    if (jso["errcode"].Value == "0")
                    {
                        AddLog("127.0.0.1", "提示", "远程打印机注册成功");
                        isRegistRemotePrinter = true;
                    }
                    else
                    {
                        AddLog("127.0.0.1", "提示", jso["msg"].Value);
                        isRegistRemotePrinter = false;
                    }
                }
            }
            else
            {
                isRegistRemotePrinter = false;
            }
            // Remote printing cannot be chosen while monitoring runs, and the polling timer is
            // enabled exactly while the box is checked.
            this.rRemote.Enabled = !this.chkYCDY.Checked;
            this.timerCheckServer.Enabled = this.chkYCDY.Checked;
        }
    }
}
