/*
 * Stand-in for the cloud ERP server the print client calls (www.erpcloud.example). The client
 * reaches it unchanged through http_proxy=http://127.0.0.1:PORT.
 *
 *   mono erpcloud.exe PORT DATAFOLDER
 *
 * Bills, print templates, customer cards and hand-sign lists are files in DATAFOLDER that the
 * user fills (see data/README.txt); any other path is a file under DATAFOLDER (QR images under
 * userdata/qrcode/<cid>/<billkey>.jpg). Shared printers and their queues are kept from the
 * calls received; automake counts on in DATAFOLDER/<cid>/automake.txt. A failed call answers
 * {"errcode":1,"msg":...}.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

/// <summary>
/// Serves requests one at a time on an HttpListener and closes each response even when handling
/// throws. Requests are routed by path: bill data and the ueapi actions get JSON text built by
/// hand, and any other path is read as a file that must resolve inside the data folder. Names from
/// the query that form a path lose their slashes and ".." first. A printer is registered once per
/// cid and hardkey and keeps its id on later calls, and a listing leaves out the caller's own
/// printers. A sent bill becomes a job holding its BillCode. gettask hands a client the jobs for
/// its printers and drops them, so each job is given out once. This state lives only in memory.
/// </summary>
class Printer { public string Id, Cid, HardKey, Computer, Name; }
class Job { public string PrinterId, BillId, BillKey, BillCode; }

class Program
{
    static string data;
    static readonly List<Printer> printers = new List<Printer>();
    static readonly List<Job> jobs = new List<Job>();

    static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : "8070";
        data = Path.GetFullPath(args.Length > 1 ? args[1] : "data");
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://+:" + port + "/");
        listener.Start();
        Console.WriteLine("erpcloud on port " + port + ", data " + data);
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            try { Handle(ctx); }
            catch (Exception ex) { Console.WriteLine(ex); }
            finally { ctx.Response.Close(); }
        }
    }

    static void Handle(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
        var q = HttpUtility.ParseQueryString(ctx.Request.Url.Query, Encoding.UTF8);
        Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url);
        string cid = Safe(q["cid"] ?? q["cid_code"] ?? "");
        string action = q["action"] ?? "";
        if (path.Equals("so/Service.ashx", StringComparison.OrdinalIgnoreCase) && action == "BillData")
            Send(ctx, DataFile(cid, "bill", q["idkey"]));
        else if (path.Equals("so/ueapi.ashx", StringComparison.OrdinalIgnoreCase))
            Send(ctx, Api(action, cid, q));
        else
        {
            string file = Path.GetFullPath(Path.Combine(data, path));
            if (!file.StartsWith(data + "/") || !File.Exists(file)) { ctx.Response.StatusCode = 404; Send(ctx, "not found"); return; }
            ctx.Response.ContentType = MimeMapping.GetMimeMapping(file);
            byte[] b = File.ReadAllBytes(file);
            ctx.Response.OutputStream.Write(b, 0, b.Length);
        }
    }

    static string Api(string action, string cid, System.Collections.Specialized.NameValueCollection q)
    {
        string hardkey = q["hardkey"] ?? "";
        switch (action)
        {
            case "ue.erp.getprinttemplate": return DataFile(cid, "template", q["id"]);
            case "erp.gas.customer.data": return DataFile(cid, "customer", q["customerid"]);
            case "erp.bill.handsign":
                string signs = Path.Combine(data, "handsign", Safe(q["billkey"] ?? "") + ".txt");
                if (!File.Exists(signs)) return Fail("没有手写签名");
                string[] urls = File.ReadAllLines(signs).Where(l => l.Trim() != "").ToArray();
                return "{\"errcode\":\"0\",\"sign\":[" + string.Join(",", urls.Select(Str)) + "]}";
            case "erp.barcode.automake":
                if (!Directory.Exists(Path.Combine(data, cid)) || cid == "") return Fail("单位不存在");
                lock (printers)
                {
                    string counter = Path.Combine(data, cid, "automake.txt");
                    long n = File.Exists(counter) ? long.Parse(File.ReadAllText(counter).Trim()) + 1 : 1;
                    File.WriteAllText(counter, n.ToString());
                    return cid + n.ToString("D8");
                }
            case "ue.erp.printer.remoteregist":
                if (!Directory.Exists(Path.Combine(data, cid)) || cid == "") return Fail("单位不存在,远程打印机注册失败");
                if (hardkey == "" || (q["printer"] ?? "") == "") return Fail("缺少客户端标识或打印机");
                lock (printers)
                {
                    Printer p = printers.FirstOrDefault(x => x.Cid == cid && x.HardKey == hardkey);
                    if (p == null) printers.Add(p = new Printer { Id = (printers.Count + 1).ToString(), Cid = cid, HardKey = hardkey });
                    p.Computer = q["name"] ?? "";
                    p.Name = q["printer"];
                    return "{\"errcode\":\"0\",\"msg\":\"ok\",\"id\":" + Str(p.Id) + "}";
                }
            case "ue.erp.printer.list":
                lock (printers)
                {
                    var list = printers.Where(p => p.Cid == cid && p.HardKey != hardkey)
                        .Select(p => "{\"id\":" + Str(p.Id) + ",\"computer\":" + Str(p.Computer) + ",\"printer\":" + Str(p.Name) + "}");
                    return "{\"errcode\":\"0\",\"msg\":\"ok\",\"list\":[" + string.Join(",", list) + "]}";
                }
            case "ue.erp.printer.send":
                lock (printers)
                {
                    if (!printers.Any(p => p.Cid == cid && p.Id == q["printerkey"])) return Fail("远程打印机不存在");
                    string billkey = q["billkey"] ?? "";
                    string bill = Path.Combine(data, cid, "bill", Safe(billkey) + ".json");
                    if (!File.Exists(bill)) return Fail("单据不存在");
                    string code = BillCodeOf(bill);
                    jobs.Add(new Job { PrinterId = q["printerkey"], BillId = q["billid"] ?? "", BillKey = billkey, BillCode = code });
                    return "{\"errcode\":\"0\",\"msg\":\"ok\"}";
                }
            case "ue.erp.printer.gettask":
                lock (printers)
                {
                    var mine = printers.Where(p => p.Cid == cid && p.HardKey == hardkey).Select(p => p.Id).ToList();
                    var take = jobs.Where(j => mine.Contains(j.PrinterId)).ToList();
                    jobs.RemoveAll(take.Contains);
                    var list = take.Select(j => "{\"billid\":" + Str(j.BillId) + ",\"billkey\":" + Str(j.BillKey) + ",\"billcode\":" + Str(j.BillCode) + "}");
                    return "{\"errcode\":\"0\",\"msg\":\"ok\",\"list\":[" + string.Join(",", list) + "]}";
                }
            default: return Fail("unknown action " + action);
        }
    }

    //the bill's BillCode header value, read plainly from its JSON
    static string BillCodeOf(string billFile)
    {
        string text = File.ReadAllText(billFile);
        var m = System.Text.RegularExpressions.Regex.Match(text, "\"DBField\"\\s*:\\s*\"BillCode\"\\s*,\\s*\"Value\"\\s*:\\s*\"([^\"]*)\"", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        return m.Success ? m.Groups[1].Value : "";
    }

    static string DataFile(string cid, string kind, string id)
    {
        string file = Path.Combine(data, cid, kind, Safe(id ?? "") + ".json");
        return cid != "" && File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8) : Fail(kind + " " + id + " 不存在");
    }

    static string Safe(string name) { return name.Replace("/", "").Replace("\\", "").Replace("..", ""); }
    static string Str(string s) { return "\"" + HttpUtility.JavaScriptStringEncode(s) + "\""; }
    static string Fail(string msg) { return "{\"errcode\":1,\"msg\":" + Str(msg) + "}"; }

    static void Send(HttpListenerContext ctx, string text)
    {
        byte[] b = Encoding.UTF8.GetBytes(text);
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        ctx.Response.OutputStream.Write(b, 0, b.Length);
    }
}
