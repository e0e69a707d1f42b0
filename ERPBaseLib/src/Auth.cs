/*
 * Keeps the signed-in user's identity in an encrypted forms-authentication cookie and answers
 * permission and settings queries against SQL Server for that user. SetCookie packs user name,
 * display name, company code, role and hyCode into the ticket's UserData joined by '#'. The get*
 * readers split that string back out by position, so the field order in SetCookie and the indexes
 * in the getters must stay in step. Queries are built by concatenation with each string value
 * passed through Escape, and the company code from the ticket scopes them to the active company.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using DBManager;
namespace ERPBaseLib
{
    public class Auth
    {
        //转义SQL字符串中的单引号。
        internal static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        //制作登录Cookie。
        public static void SetCookie(string UserName, string trueName, string CID_CODE,string RoleID,string hyCode)
        {
 
            // This order fixes the indexes the getters read: 0 user name, 1 true name, 2 company
            // code, 3 role, 4 hyCode; a '#' inside any value would shift every later field.
            string strData = UserName + "#" + trueName + "#" + CID_CODE + "#" + RoleID + "#" + hyCode;
            // Version 1, issued now and expiring 60 minutes later, not persistent, so the cookie
            // lasts only for the browser session.
            FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(
                 1,
                 UserName,
                 DateTime.Now,
                 DateTime.Now.AddMinutes(60),
                 false,
                 strData);

            string EncTicket = FormsAuthentication.Encrypt(ticket);
            // The cookie takes the configured forms cookie name so the forms module finds and
            // decrypts it on later requests.
            HttpCookie UserCookie = new HttpCookie(FormsAuthentication.FormsCookieName, EncTicket);
            HttpContext.Current.Response.Cookies.Add(UserCookie);
            
         }
        //返回当前用户对应用的访问状态。
        public static string GetAppStatus(string app_id)
        {
            // Matches a system-wide application row or one owned by the active company; anything
            // but exactly one row gives -1, including the case where both a SYSTEM row and a
            // company row exist.
            DataTable T1 = SQLServer.Query("Select AppStatus FROM db_Application WHERE (CID_Code='SYSTEM' OR CID_Code='" + Escape(Auth.getActiveCID_CODE()) + "') AND (AppID='" + Escape(app_id) + "')");
            if (T1.Rows.Count == 1)
            {
                // Accounts named admin or administrator, in any letter case, get 1 before the
                // status or role is looked at.
                if (Auth.getUserName().ToLower() == "admin" || Auth.getUserName().ToLower() == "administrator") return "1";//每个登录公司的admin都有权限
                // Only status 1 goes on to the role check; any other stored status is returned
                // unchanged.
                if (T1.Rows[0][0].ToString() == "1")
                {
                    //对用户进行权限核查。
                    DataTable T2 = SQLServer.Query("Select ISNULL(Enabled,0) AS Enabled FROM db_UserRoleAppList WHERE RoleCode='" + Escape(getRoleID()) + "' AND CID_Code='" + Escape(Auth.getActiveCID_CODE()) + "' AND AppID='" + Escape(app_id) + "'");
                    // Access needs a single role row with Enabled equal to 1; a missing row, a
                    // NULL Enabled (read as 0) or duplicate rows all give 0.
                    if (T2.Rows.Count == 1)
                    {
                        if (T2.Rows[0]["Enabled"].ToString() == "1")
                        {
                            return "1";
                        }
                    }
                    return "0";
                }
                else
                {
                    return T1.Rows[0][0].ToString();
                }
            }
            else return "-1";//帐户不存在
        }
       


        public static bool isLogin()
        {
            // The identity comes from the incoming request's cookie, so a SetCookie made during
            // the same request is seen only on the next one.
            return HttpContext.Current.User.Identity.IsAuthenticated;
        }
        public static void logOut()
        {
            FormsAuthentication.SignOut();
        }
        
         //得到指定帐户的OpenID
        public static string getOpenid(string uid)
        {
            // An empty string comes back both for an account without an OpenID and for an unknown
            // or duplicated account.
            string sql = "Select ISNULL(OpenID,'') As OpenID FROM db_User WHERE Account='" + Escape(uid) + "'";
            DataTable t=SQLServer.Query(sql);
            if(t.Rows.Count ==1)
            {
                return t.Rows[0]["OpenID"].ToString();
            }
            return "";
        }
        //得到当前登陆账户的名称。
        public static string getUserName()
        {
            if (isLogin())
            {
                // The cast needs a forms-authentication identity; UserData is the '#'-joined
                // string from SetCookie and index 0 is the account name.
                string strData = ((FormsIdentity)HttpContext.Current.User.Identity).Ticket.UserData;
                string[] arr = strData.Split('#');
                if (arr.Length >= 0)
                {
                    return arr[0];
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
        //得到当前登陆用户的名称
        public static string getTrueName()
        {
            if (isLogin())
            {
                string strData = ((FormsIdentity)HttpContext.Current.User.Identity).Ticket.UserData;
                string[] arr = strData.Split('#');
                if (arr.Length >= 0)
                {
                    // Index 1 holds the true name.
                    return arr[1];
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
        public static string getActiveCID_CODE()
        {
            if (isLogin())
            {
                string strData = ((FormsIdentity)HttpContext.Current.User.Identity).Ticket.UserData;
                string[] arr = strData.Split('#');
                if (arr.Length >= 0)
                {
                    // Index 2 holds the company code that scopes most queries here and in
                    // AutoCode.
                    return arr[2];
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
        public static string getRoleID()
        {
            if (isLogin())
            {
                // The database binding for this user and active company wins over the ticket, so a
                // role changed with setRoleID is seen without a new cookie; ticket field 3 is used
                // only when there is not exactly one binding row.
                string sql = "Select RoleCode FROM db_CBindUser Where UserID='" + Escape(getUserName()) + "' AND CID_Code='" + Escape(getActiveCID_CODE()) + "'";
              
                DataTable T = SQLServer.Query(sql);
                if(T.Rows.Count==1)
                {
                    return T.Rows[0]["RoleCode"].ToString();
                }
                else
                { 
                    string strData = ((FormsIdentity)HttpContext.Current.User.Identity).Ticket.UserData;
                    string[] arr = strData.Split('#');
                    if (arr.Length >= 0)
                    {
                        return arr[3];
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            else
            {
                return "";
            }
        }
        public static string getRoleID(string UserID)
        {
            // Uses the active company from the login ticket.
            return getRoleID(UserID, getActiveCID_CODE());
        }
        public static string getRoleID(string UserID,string cid)
        {
            // Unlike the parameterless overload there is no ticket fallback: zero or several
            // binding rows give an empty string.
            string sql = "Select RoleCode FROM db_CBindUser Where UserID='" + Escape(UserID) + "' AND CID_Code='"+Escape(cid)+"'";
            
            DataTable T = SQLServer.Query(sql);
            if (T.Rows.Count == 1)
            {
                return T.Rows[0]["RoleCode"].ToString();
            }
            else return "";
        }
        public static void setRoleID(string cid, string UserID,string RoleID)
        {
            // Updates the binding for that user and company; if none exists nothing changes, and
            // the role stored in the ticket stays as it was.
            SQLServer.ExecSql("Update db_CBindUser Set RoleCode='" + Escape(RoleID) + "' WHERE UserID='" + Escape(UserID) + "' AND CID_Code='"+Escape(cid)+"'");
        }
        public static string getHyCode()
        {
            if (isLogin())
            {
                string strData = ((FormsIdentity)HttpContext.Current.User.Identity).Ticket.UserData;
                string[] arr = strData.Split('#');
                if (arr.Length >= 0)
                {
                    // Index 4 holds hyCode.
                    return arr[4];
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
        //读取用户配置
        public static string getConfigNode(string fields)
        {
            // top 1 keeps the result to at most one row; an empty string means either no setting
            // or a NULL value, and the two are not told apart.
            string sql = "Select top 1 ISNULL(Value,'') AS Value FROM tb_UserConfig WHERE CID_Code='" + Escape(getActiveCID_CODE()) + "' AND UserName='"+Escape(getUserName())+"' AND Fields='"+Escape(fields)+"'";
            DataTable T = SQLServer.Query(sql);
            if(T.Rows.Count ==1)
            {
                return T.Rows[0][0].ToString();
            }
            return "";
        }
        public static string getConfigNode(string fields,string cid,string uid)
        {
            // Same lookup with explicit company and user, so it does not depend on the login
            // ticket.
            string sql = "Select top 1 ISNULL(Value,'') AS Value FROM tb_UserConfig WHERE CID_Code='" +Escape(cid)+ "' AND UserName='" + Escape(uid) + "' AND Fields='" + Escape(fields) + "'";
            DataTable T = SQLServer.Query(sql);
            if (T.Rows.Count == 1)
            {
                return T.Rows[0][0].ToString();
            }
            return "";
        }
    }
}
