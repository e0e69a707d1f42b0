<%@ WebHandler Language="C#" Class="ErpExample" %>
// The library's example page: log in with Auth.SetCookie, then call the library.
// erp.ashx?do=login&uid=admin&name=Admin&cid=C01&role=R1&hy=GAS, then do=whoami, post/undo&bill=1&key=<IDKey>, ...
using System;
using System.Web;
using ERPBaseLib;

public class ErpExample : IHttpHandler
{
    public bool IsReusable { get { return false; } }

    public void ProcessRequest(HttpContext context)
    {
        HttpRequest q = context.Request;
        string r;
        switch (q["do"])
        {
            case "login":
                Auth.SetCookie(q["uid"], q["name"], q["cid"], q["role"], q["hy"]);
                r = "logged in " + q["uid"];
                break;
            case "whoami":
                r = Auth.isLogin() + "|" + Auth.getUserName() + "|" + Auth.getTrueName() + "|" + Auth.getActiveCID_CODE() + "|" + Auth.getRoleID() + "|" + Auth.getHyCode() + "|" + GlobalVariables.getCompany(Auth.getActiveCID_CODE());
                break;
            case "logout":
                Auth.logOut();
                r = "logged out";
                break;
            case "app":
                r = Auth.GetAppStatus(q["id"]);
                break;
            case "code":
                int v;
                r = AutoCode.getCode(q["name"], out v);
                AutoCode.UpdateCode(q["name"], v);
                break;
            case "bill":
                r = BillFunction.GetBillFormatData(q["bill"]);
                break;
            case "post":
                r = BillHelper.Check(q["bill"], q["key"], false);
                break;
            case "undo":
                r = BillHelper.UnCheck(q["bill"], q["key"]);
                break;
            case "cash":
                double start, income, spent;
                CaiWu.getKMFSE(q["km"], DateTime.Parse(q["d1"]), DateTime.Parse(q["d2"]), out start, out income, out spent);
                r = CaiWu.getKmName(q["km"]) + " " + start + " " + income + " " + spent;
                break;
            case "get":
                r = ConfigHelper.GetValue(q["key"]);
                break;
            case "set":
                ConfigHelper.SetValue(q["key"], q["value"]);
                r = "saved";
                break;
            default:
                r = "do=login|whoami|logout|app|code|bill|post|undo|cash|get|set";
                break;
        }
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.Write(r + "\n");
    }
}
