/*
 * Reads application settings through ConfigurationManager and edits appSettings entries in an XML
 * file under the site root. GetValue and SetValue share no state, and SetValue writes straight to
 * that file rather than through ConfigurationManager.
 */
using System;
using System.Web;
using System.Xml;
using System.Configuration;

namespace ERPBaseLib
{
    public class ConfigHelper
    {
        /// <summary>
        /// 返回Key对应的Value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetValue(string key)
        {
            // A key missing from AppSettings yields null, so ToString throws
            // NullReferenceException; found values come back with surrounding whitespace trimmed.
            return ConfigurationManager.AppSettings[key].ToString().Trim();
        }

        /// <summary>
        /// 设置Key的值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void SetValue(string key, string value)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(HttpContext.Current.Server.MapPath("/XmlConfig/Config.xml"));
            XmlNode xNode = xDoc.SelectSingleNode("//appSettings");
            // An existing add element with this key is updated in place; otherwise a new one is
            // appended under appSettings, so a key is never added twice.
            XmlElement xElement = (XmlElement)xNode.SelectSingleNode("//add[@key='" + key + "']");
            if (xElement != null)
                xElement.SetAttribute("value", value);
            else
            {
                XmlElement subElement = xDoc.CreateElement("add");
                subElement.SetAttribute("key", key);
                subElement.SetAttribute("value", value);
                xNode.AppendChild(subElement);
            }
            // Needs a live HttpContext, because MapPath resolves the path from the current
            // request.
            xDoc.Save(HttpContext.Current.Server.MapPath("/XmlConfig/Config.xml"));
        }
    }
}
