/*
 * Runs a minimal HTTP server so a web page can drive the main form. A background thread accepts
 * connections and hands each one to the thread pool. A request with an action query parameter
 * calls the form method of that name on the UI thread and answers with JSON, and any other request
 * is served as a file under the web root. Every reply closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using ClientTools;

namespace GalriNex
{
    /// <summary>
    /// 本地打印服务:网页以GET方式调用,如 /?action=PrintBill&amp;billid=..&amp;idkey=..
    /// </summary>
    public class LocalServer
    {
        /// <summary>
        /// RunAction matches the action against these names case-insensitively, then looks up the
        /// method by the spelling listed here.
        /// </summary>
        private static readonly string[] Actions = { "PrintBill", "PrintCash", "PrintCustomerCard", "PrintBarCode", "ChangeAccount" };
        private readonly frmMain form;
        private TcpListener listener;
        /// <summary>
        /// Absolute web root ending in one separator, set by start before the listening thread
        /// runs; ServeFile requires every resolved path to begin with it.
        /// </summary>
        private string root;

        public LocalServer(frmMain form)
        {
            this.form = form;
        }

        public bool start(IPAddress ip, int port, int maxConnections, string webRoot)
        {
            try
            {
                listener = new TcpListener(ip, port);
                // maxConnections is the listen backlog; if binding fails, start returns false and
                // no thread is started.
                listener.Start(maxConnections);
            }
            catch (SocketException)
            {
                listener = null;
                return false;
            }
            //在Mono下没有盘符:d:\web即当前目录下的web
            if (Path.DirectorySeparatorChar == '/' && webRoot.Length > 2 && webRoot[1] == ':') webRoot = webRoot.Substring(3).Replace('\\', '/');
            // Trimming and then appending one separator means a sibling folder such as web2 does
            // not pass the prefix test against web.
            root = Path.GetFullPath(webRoot).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            Thread t = new Thread(Listen);
            t.IsBackground = true;
            t.Start();
            return true;
        }

        public void stop()
        {
            // Stopping the listener makes the blocked AcceptTcpClient throw, and Listen catches
            // that to end its loop.
            if (listener != null) listener.Stop();
            listener = null;
        }

        private void Listen()
        {
            try
            {
                while (listener != null)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    //调用方已断开时写入失败,只结束这个请求
                    ThreadPool.QueueUserWorkItem(o => { try { Handle(client); } catch (IOException) { } });
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Handle(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine();
                // Header lines are read up to the blank line and dropped, and a request body is
                // never read, so only the request line is used.
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                // E.g. "GET /?action=PrintBill&billid=7 HTTP/1.1" gives the target
                // "/?action=PrintBill&billid=7", while a null or empty first line splits into one
                // part and gets 400.
                string[] parts = (requestLine ?? "").Split(' ');
                if (parts.Length < 2)
                {
                    Answer(stream, "400 Bad Request", "text/plain", Encoding.UTF8.GetBytes("bad request"));
                    return;
                }
                string target = parts[1];
                int q = target.IndexOf('?');
                string path = HttpUtility.UrlDecode(q >= 0 ? target.Substring(0, q) : target);
                NameValueCollection query = HttpUtility.ParseQueryString(q >= 0 ? target.Substring(q + 1) : "", Encoding.UTF8);
                string action = query["action"];
                if (!string.IsNullOrEmpty(action))
                {
                    string ip = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                    // Any request with an action gets 200, and success or failure is carried by
                    // errcode 0 or -1 in the JSON.
                    Answer(stream, "200 OK", "application/json; charset=utf-8", Encoding.UTF8.GetBytes(RunAction(ip, action, query)));
                }
                else
                {
                    ServeFile(stream, path);
                }
            }
        }

        //在界面线程上调用窗体的公开方法,参数按名称取自查询串
        private string RunAction(string ip, string action, NameValueCollection query)
        {
            string name = Actions.FirstOrDefault(a => a.Equals(action, StringComparison.OrdinalIgnoreCase));
            if (name == null) return "{\"errcode\":-1,\"msg\":\"unknown action\"}";
            MethodInfo method = typeof(frmMain).GetMethod(name);
            List<object> args = new List<object>();
            // Each method parameter is filled by name from the query. A bool is true for "1" or
            // "true" in any case, false for other text, and takes its default or false when
            // absent. Any other parameter gets the text, or "" when absent, so a non-string
            // parameter makes the call fail with errcode -1.
            foreach (ParameterInfo p in method.GetParameters())
            {
                string v = query[p.Name];
                if (p.ParameterType == typeof(bool))
                    args.Add(v == null ? (p.HasDefaultValue ? p.DefaultValue : false) : (v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase)));
                else
                    args.Add(v ?? "");
            }
            try
            {
                // Control.Invoke blocks this pool thread until the UI thread has logged and run
                // the method, so an exception thrown by the method reaches the catch below.
                form.Invoke((Action)(() =>
                {
                    form.AddLog(ip, name, query.ToString());
                    method.Invoke(form, args.ToArray());
                }));
                return "{\"errcode\":0,\"msg\":\"ok\"}";
            }
            catch (Exception ex)
            {
                //Control.Invoke与MethodInfo.Invoke各包装一层
                Exception inner = ex;
                while (inner is TargetInvocationException && inner.InnerException != null) inner = inner.InnerException;
                return "{\"errcode\":-1,\"msg\":\"" + HttpUtility.JavaScriptStringEncode(inner.Message) + "\"}";
            }
        }

        private void ServeFile(Stream stream, string path)
        {
            // GetFullPath resolves ".." before the prefix test, so "/../x" ends up outside root
            // and gets 404. A directory also gets 404, because File.Exists is false for it.
            string file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
            if (file.StartsWith(root) && File.Exists(file))
                Answer(stream, "200 OK", MimeMapping.GetMimeMapping(file), File.ReadAllBytes(file));
            else
                Answer(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("not found"));
        }

        private static void Answer(Stream stream, string status, string contentType, byte[] body)
        {
            string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + body.Length
                + "\r\nAccess-Control-Allow-Origin: *\r\nConnection: close\r\n\r\n";
            byte[] h = Encoding.ASCII.GetBytes(head);
            stream.Write(h, 0, h.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
