/*
 * Builds an Ext-style JavaScript menu from bin\menu.xml by walking the XML tree recursively. The
 * root menu element opens Docs.classData. Each element with children becomes a package whose
 * children array holds its own children. Each element without children becomes a leaf and also
 * adds an entry to Docs.icons. Attribute values go into the script text as they are, without
 * escaping.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
namespace Dorrarex.jalvotra.webUI.menu
{
    /// <summary>
    /// 生成EXT的MENU菜单
    ///Docs.classData = {"id":"Talk","iconCls":"icon-docs","text":"Talk","singleClickExpand":true,children:[{"text":"Talk","id":"Talk","iconCls":"icon-pkg","cls":"package","singleClickExpand":true,children:[{"href":"Web/Chat.aspx","text":"聊天","id":"chat","isClass":true,"iconCls":"icon-cls","cls":"cls","leaf":true}
    /// ]}]};
    ///Docs.icons = {"chat":"icon-cls"};
    /// </summary>
    public class Ext
    {

        /// <summary>
        /// Reads bin\menu.xml and builds the JavaScript for Docs.classData and Docs.icons in the
        /// format shown above.
        /// </summary>
        public string getMenu()
        {
            string menustr = string.Empty;
            string titlestr = string.Empty;
            string path = AppDomain.CurrentDomain.BaseDirectory + @"bin\menu.xml";
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlNode root = doc.SelectSingleNode("menu");
            getConfig(root,ref menustr, ref titlestr);
            // Removes the comma left after the root's closing "]}" and ends the statement. e.g. a
            // menu with one group holding one item gives Docs.classData
            // ={...children:[{...children:[{...leaf...}]}]}; followed by Docs.icons.
            menustr = menustr.Substring(0, menustr.Length - 1)+";";
            // A menu with no leaf items has no icons.
            titlestr = "Docs.icons = {" + titlestr.TrimEnd(',') + "};";

            return menustr+titlestr;
        }
        private void getConfig(XmlNode xn, ref string menustr, ref string titlestr)
        {
            XmlNodeList xnl = xn.ChildNodes;
            // Only the root element named "menu" gets the Docs.classData opener; any other node
            // reaching here has children and opens a package.
            if (xn.Name != "menu")
            {
                menustr = menustr + getItem(((XmlElement)xn).GetAttribute("href"), ((XmlElement)xn).GetAttribute("name"), ((XmlElement)xn).GetAttribute("title"),false);
            }
            else
            {
                menustr = menustr + getFristItem(((XmlElement)xn).GetAttribute("name"), ((XmlElement)xn).GetAttribute("title"));
                
            }
            foreach (XmlNode xs in xnl)
            {
                // A node counts as a leaf only when it has no child nodes of any kind; recursion
                // depth follows the XML nesting.
                if (xs.ChildNodes.Count > 0)
                {
                    getConfig(xs, ref menustr, ref titlestr);
                }
                else
                    
                {

                    menustr = menustr + getItem(((XmlElement)xs).GetAttribute("href"), ((XmlElement)xs).GetAttribute("name"), ((XmlElement)xs).GetAttribute("title"), true);
                    titlestr = titlestr + getItemTitle(((XmlElement)xs).GetAttribute("title"));
                }
            
            }
            // Drops the trailing comma of the last child, if any, and closes the package.
            menustr = menustr.TrimEnd(',') + "]},";
        }

        private string getItemTitle(string title)
        {

            // e.g. title "chat" gives "chat":"icon-cls",. getItem also uses the title as the
            // leaf's id, so each icon entry is keyed by that id.
            return "\""+title+"\":\"icon-cls\","; 
        }
        private string getItem(string href,string name,string title,bool isEndClass)
        {
            if (isEndClass)
            {
                // The href, name and title attributes become href, text and id; package items
                // below carry no href.
                return  "{\"href\":\"" + href + "\",\"text\":\"" + name + "\",\"id\":\"" + title + "\",\"isClass\":true,\"iconCls\":\"icon-cls\",\"cls\":\"cls\",\"leaf\":true},";
            }
            else
            {
                return "{\"text\":\"" + name + "\",\"id\":\"" + title + "\",\"iconCls\":\"icon-pkg\",\"cls\":\"package\",\"singleClickExpand\":true,children:[";
            }
        }
        private string getFristItem(string name, string title)
        {
            return "Docs.classData ={\"id\":\""+title+"\",\"iconCls\":\"icon-docs\",\"text\":\""+name+"\",\"singleClickExpand\":true,children:[";
        }
    }
}
