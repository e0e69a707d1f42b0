/*
 * Returns a bill's print-format file for a company code as one string. The file is found in the
 * web app's /System/Config/<code> folder, its lines are joined without separators, and a line with
 * AllowUsers is kept only for a listed user or "*". GetString joins any file the same way, without
 * the filter.
 */
using System;
using DBManager;
using System.Web;
using System.IO;
namespace ERPBaseLib
{
    public class BillFunction
    {
        
        public static String GetBillFormatData(string billid)
        {
            return GetBillFormatData(billid, Auth.getActiveCID_CODE());
        }
        public static String GetBillFormatData(string billid,string cid_code)
        {
            string   serverPath = HttpContext.Current.Server.MapPath("/System/Config/" + cid_code);

            string filename = serverPath + "\\BILL"+billid+".txt";
            if (!Directory.Exists(serverPath)) { Directory.CreateDirectory(serverPath); }
            // BILL<billid>.txt is tried first, then billid itself as the file name; if neither
            // exists inside the folder, the result is empty.
            if (!IsInsideFolder(serverPath, filename) || System.IO.File.Exists(filename) == false)
            {
                filename = serverPath + "\\" + billid;
                if (!IsInsideFolder(serverPath, filename) || System.IO.File.Exists(filename) == false) return("");
            }
            StreamReader sr = File.OpenText(filename);
            string s = "";
            while (true)
            {

                string s1 = sr.ReadLine();
                if ((s1 == null)) break;
                s1 = s1.Replace("\t", "");
                s1 = s1.Replace("\r", "");
                s1 = s1.Replace("\n", "");
                // Quotes become NUL characters, which the split below treats as separators.
                string st=s1.Replace('"', '\0');
                int p = st.IndexOf("AllowUsers");
                if (p > 0)//不是必填字段，且已经设置
                {
                    // Skipping the 10 letters plus the closing quote and colon leaves the value,
                    // so {"AllowUsers":"tom;ann"} yields tom and ann. A comma inside the value
                    // cuts the list there, so names must be separated by ';', '|' or spaces.
                    st=st.Substring(p+12);
                    if (st.EndsWith("}")) st = st.Substring(0, st.Length - 1);
                    int p1 = st.IndexOf(",");
                    if (p1 > 0) st = st.Substring(0, p1);
                    //判断权限
                }
                // A line is kept when it has no AllowUsers, when the rest contains "*", or when
                // the user name is one of its tokens. AllowUsers at the very start (p == 0) skips
                // the cut, so the whole line is tested.
                if (st.IndexOf("*") >= 0 || Array.IndexOf(st.Split(new char[] { '\0', ',', ';', '|', ' ' }, StringSplitOptions.RemoveEmptyEntries), Auth.getUserName()) >= 0 || p<0)
                {
                    s = s + s1;
                }
                
            }
            sr.Close();
            return s;
        }
        private static bool IsInsideFolder(string baseDir, string path)
        {
            try
            {
                string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        public static string GetString(string fullPath)
        {
            StreamReader sr = File.OpenText(fullPath);
            string s="";
            while (true)
            {

                string s1 = sr.ReadLine();
                if ((s1 == null)) break;
                s1 = s1.Replace("\t", "");
                s1 = s1.Replace("\r", "");
                s1 = s1.Replace("\n", "");

                s = s + s1;
            }
            sr.Close();
            return s;
        }
    }
}
