/*
 * Turns message keys into display text read from Lanage.xml in a given folder, and turns a DataSet
 * into a plain XML string. A key lookup first tries a weak-reference cache. On a miss it scans the
 * root's children for an element whose id attribute equals the key, caches that element's trimmed
 * text and returns it. An unknown key comes back, trimmed, as its own text. The static sysreg flag
 * lives here and is read and set by winform's registration check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security;
using System.Xml;

namespace Dorrarex.jalvotra.BLL
{
    class Message
    {
        /// <summary>
        /// Shared by every instance in the process; once winform.sysInit sets it to true, later
        /// sysInit calls skip the registration check.
        /// </summary>
        public static bool sysreg = false;
        private string path = string.Empty;
        Model.ModelCache Buffer = new Model.ModelCache();
        public Message(string filepath)
        {
            // filepath must end with a separator, because the file name is appended directly, e.g.
            // "C:\app\bin\" gives "C:\app\bin\Lanage.xml".
            path = filepath+"Lanage.xml";
        }
        /// <summary>
        /// 获取提示消息
        /// </summary>
        /// <param name="key">键</param>
        /// <returns></returns>
        public string getMessage(string key)
        {
            XmlDocument doc = new XmlDocument();
            // The file is loaded before the cache is consulted, so a missing or malformed
            // Lanage.xml throws even when the key is cached.
            doc.Load(path);
            XmlNode root = doc.SelectSingleNode("root");
            XmlNodeList roots = root.ChildNodes;
            // The cache holds values weakly, so a hit is not guaranteed: a collected entry reads
            // as null and triggers a fresh scan of the file.
            object o = Buffer[key.Trim()];
            if (o == null)
            {
                foreach (XmlNode xn in roots)
            {

                // Every child of root is cast to XmlElement, so only elements are expected under
                // root.
                XmlElement xe = (XmlElement)xn;
                if (xe.GetAttribute("id") == key)
                {
                    setMessage(key, xe.InnerText.Trim());
                    return xe.InnerText.Trim();
                }
            }
            // With no matching id, the key itself is the message, e.g. "reg1" with no entry
            // returns "reg1".
            return key.Trim();
            }
            else
            return o.ToString().Trim();
        }
        /// <summary>
        /// Stores value under key; if a live value already exists, the new one is appended after a
        /// space instead of replacing it.
        /// </summary>
        private void setMessage(string key, string value)
        {
            object o = Buffer[key];
            if (o == null)
            {
                Buffer[key] = value;
            }
            else
            {
                Buffer.Remove(key);
                Buffer[key] = o + " " + value;
            }
        }
        /// <summary>
        /// Writes each table as a title row of column names followed by one row per data row.
        /// Names and values are XML-escaped.
        /// </summary>
        public string getMessage(DataSet ds)
        {
            string sreturn = string.Empty;
            string spar = string.Empty;//x轴每一项
            // e.g. one table with columns Id and Name and one row (1, "a&b") gives
            // <root><table><row><title>Id</title><title>Name</title></row><row><cloumn>1</cloumn><cloumn>a&amp;b</cloumn></row></table></root>.
            sreturn = "<root>";
            for(int dt=0;dt<ds.Tables.Count;dt++)
            {
                spar = "<row>";
                for (int i = 0; i < ds.Tables[dt].Columns.Count; i++)
                {

                    spar = spar + @"<title>" + SecurityElement.Escape(ds.Tables[dt].Columns[i].ColumnName.Trim()) + "</title>";
                }
                spar += "</row>";
                sreturn = sreturn + "<table>" + spar;
               

                //开始循环  
                for (int o = 0; o < ds.Tables[dt].Rows.Count; o++)
                {
                    sreturn += "<row>";
                    for (int i = 0; i < ds.Tables[dt].Columns.Count; i++)
                    {

                        sreturn = sreturn + "<cloumn>" + SecurityElement.Escape(ds.Tables[dt].Rows[o][i].ToString().Trim()) + "</cloumn>";

                    }
                    sreturn += "</row>";
                }
                sreturn += "</table>";
            }
                  
            sreturn += "</root>";
            return sreturn;
        }

    }

}
