// Runs library calls as ASP.NET pages do: inside an application domain made by ApplicationHost over a
// copy of ERPBaseLib/example, each call one request through the pipeline (forms cookie in, Set-Cookie out),
// on a SQLite database made from ERPBaseLib/sql/schema.sql.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using DBManager;
using ERPBaseLib;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// Tests in the Library collection share LibrarySite's static host and cookie, and xUnit does
    /// not run tests of one collection in parallel.
    /// </summary>
    [CollectionDefinition("Library")]
    public class LibraryCollection { }

    /// <summary>
    /// ApplicationHost returns a proxy to an instance created in the site's domain, so Request runs
    /// there. Each domain has its own copy of the statics: host and cookie are used on the caller's
    /// side, while body and arg are set and read inside the site.
    /// </summary>
    public class LibrarySite : MarshalByRefObject
    {
        static string root;
        public static string Dir;
        public static string Root { get { return root ?? (root = FindRoot()); } }
        static LibrarySite host;
        static string cookie = "";
        static Func<string, string> body;
        static string arg;

        static string FindRoot()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(d, "ERPBaseLib"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
            return d;
        }

        // A fresh site: the example's files, an empty database with the given rows, nobody logged in.
        public static void Open(string rows)
        {
            // Only the first Open builds the site. Later calls reuse its folder and domain and
            // only reset the cookie and the database.
            if (host == null)
            {
                Dir = Path.Combine(Path.GetTempPath(), "erp-libsite-" + Guid.NewGuid().ToString("N"));
                string ex = Path.Combine(Root, "ERPBaseLib/example");
                foreach (string f in Directory.GetFiles(ex, "*", SearchOption.AllDirectories))
                {
                    string to = Dir + f.Substring(ex.Length);
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(f, to);
                }
                Directory.CreateDirectory(Dir + "/bin");
                Directory.CreateDirectory(Dir + "/App_Data");
                foreach (string f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                    File.Copy(f, Dir + "/bin/" + Path.GetFileName(f));
                // Registers run.axd for LibraryHandler, so every request reaches LibrarySite.Run.
                string wc = File.ReadAllText(Dir + "/web.config").Replace("<system.web>",
                    "<system.web><httpHandlers><add verb=\"*\" path=\"run.axd\" type=\"ERP.Tests.LibraryHandler, ERP.Tests\" /></httpHandlers>");
                File.WriteAllText(Dir + "/web.config", wc);
                Restart();
            }
            // An empty cookie means no one is logged in for the next call.
            cookie = "";
            // Inside the site, this deletes App_Data/erp.db and runs schema.sql followed by the
            // given rows as one script. The response is not checked.
            Call(a => { File.Delete(HttpRuntime.AppDomainAppPath + "App_Data/erp.db"); return SQLServer.ExecSql(a).ToString(); },
                File.ReadAllText(Path.Combine(Root, "ERPBaseLib/sql/schema.sql")) + rows);
        }

        // A new application domain over the same site, as after an application restart.
        public static void Restart()
        {
            // Each call creates a new application domain over Dir. The old host is no longer used,
            // while the cookie carries over.
            host = (LibrarySite)ApplicationHost.CreateApplicationHost(typeof(LibrarySite), "/", Dir);
        }

        public static string Call(Func<string, string> f, string a = null)
        {
            string set;
            // The stored cookie goes in, and a new .ERPAUTH value from the response replaces it,
            // so a login lasts across calls.
            string r = host.Request(cookie, f, a, out set);
            if (set != null) cookie = set;
            return r;
        }

        public static string Login(string uid, string cid = "C01")
        {
            // The user and company travel as "uid,cid" in the argument. The true name becomes "uid
            // name", with role R9 and GAS.
            return Call(a => { string[] p = a.Split(','); Auth.SetCookie(p[0], p[0] + " name", p[1], "R9", "GAS"); return ""; }, uid + "," + cid);
        }

        // Rows of a query, cells joined by '|', rows by ';'.
        public static string Rows(string sql)
        {
            // For example, two rows of one column each give "admin;admin".
            return Call(a => string.Join(";", SQLServer.Query(a).Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray))), sql);
        }

        public string Request(string cookieIn, Func<string, string> f, string a, out string cookieOut)
        {
            // Stores the lambda and argument where the handler's Run, in this same domain, picks
            // them up.
            body = f;
            arg = a;
            StringWriter w = new StringWriter();
            Worker wr = new Worker(w, cookieIn);
            HttpRuntime.ProcessRequest(wr);
            // ProcessRequest can return before the request ends, so this waits for EndOfRequest to
            // set Done before reading the output.
            wr.Done.WaitOne();
            cookieOut = wr.SetCookie;
            return w.ToString();
        }

        public static string Run()
        {
            // An exception becomes the returned text "EXC ...", so it shows up in the failed
            // assertion.
            try { return body(arg); }
            catch (Exception e) { return "EXC " + e; }
        }

        /// <summary>
        /// A null lease keeps the remoting proxy alive for as long as the test domain runs.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        class Worker : SimpleWorkerRequest
        {
            public ManualResetEvent Done = new ManualResetEvent(false);
            public string SetCookie;
            string cookie;
            public Worker(TextWriter w, string cookie) : base("run.axd", "", w) { this.cookie = cookie; }
            public override string GetKnownRequestHeader(int index)
            {
                // Supplies the stored cookie as the request's Cookie header.
                return index == HeaderCookie ? cookie : base.GetKnownRequestHeader(index);
            }
            public override void SendUnknownResponseHeader(string name, string value)
            {
                // Keeps only the name=value part of a Set-Cookie for .ERPAUTH and ignores other
                // cookies.
                if (name == "Set-Cookie" && value.StartsWith(".ERPAUTH=")) SetCookie = value.Split(';')[0];
            }
            public override void SendKnownResponseHeader(int index, string value)
            {
                // Known headers are routed through the unknown-header path, so Set-Cookie is
                // caught whichever way the runtime sends it.
                SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
            }
            public override void EndOfRequest() { base.EndOfRequest(); Done.Set(); }
        }
    }

    public class LibraryHandler : IHttpHandler
    {
        public bool IsReusable { get { return true; } }
        public void ProcessRequest(HttpContext context) { context.Response.Write(LibrarySite.Run()); }
    }
}
