/*
 * Builds JavaScript source that creates a client-side dTree or CheckBoxdTree menu from an XML file
 * and writes it into the page. Each method loads the file, takes the Menu document element and
 * emits a root node 0 with the given name and alt text. It then adds a node for children of each
 * Item element, linking to MainControl.aspx with the child's inner text as id. The ref overload
 * keeps only nodes whose id is in a comma-separated list and hands back, through that same
 * parameter, the names that matched. Each call rereads the file; nothing is shared between calls.
 */
using System;
using System.Xml;
namespace Dorrarex.jalvotra.webUI.menu
{
	public static class dtree
	{

		/// <summary>
		/// 得到菜单和权限
		/// </summary>
		/// <param name="xmlpath">菜单的XML路径</param>
		/// <param name="programNmae">节点的名称</param>
		/// <param name="programAlt"></param>
		/// <param name="powerstr">选出的权限</param>
		/// <returns>控件</returns>
		public static string getControlMenu(string xmlpath, string programNmae, string programAlt, ref string powerstr)
		{
			// Collects the name of each matched node followed by a comma, and replaces powerstr at
			// the end.
			string powerString = string.Empty;
			string strBOM = string.Empty;

			XmlDocument dom = new XmlDocument();
			// A null resolver means no DTD or external entity is fetched while the file loads.
			dom.XmlResolver = null;
			dom.Load(xmlpath);

			// Matches only a document element named Menu; without one, root is null and the next
			// line throws NullReferenceException.
			XmlNode root = dom.SelectSingleNode("Menu");
			XmlNodeList xirootsonList = root.ChildNodes;


			// The script names its tree variable d, so the final document.write(d) depends on
			// these names staying the same.
			strBOM += "d = new dTree('d');";
			strBOM += "d.config.target = 'forum_main';";
			strBOM += "d.config.folderLinks = false;";
			// Node 0 with parent -1 is the tree root, and it has an empty link. The name and alt
			// text are placed inside single-quoted JS strings as given.
			strBOM += "d.add(0,-1,'" + programNmae + "','','" + programAlt + "');";

			foreach (XmlNode xnoot in xirootsonList)
			{
				// Every child of Menu is cast to XmlElement, so a comment node there throws
				// InvalidCastException; non-Item elements are skipped.
				XmlElement xe = (XmlElement)xnoot;
				if (xe.Name == "Item")
				{
					XmlNodeList xilist = xe.ChildNodes;
					foreach (XmlNode xn in xilist)
					{
						// Appends the name once per matching entry, so duplicate ids repeat it:
						// powerstr "3,5,3" and node id 3 give "Name,Name,".
						for (int i = 0; i < powerstr.Split(',').Length; i++)
						{
							if (powerstr.Split(',')[i] == ((XmlElement)xn).GetAttribute("id"))
							{
								powerString += ((XmlElement)xn).GetAttribute("name") + ",";
							}

						}
						/// <summary>
						/// 加双层调用地址
						/// </summary>
						if (Array.IndexOf(powerstr.Split(','), ((XmlElement)xn).GetAttribute("id")) >= 0)
						{

							// The node is added only once, however often its id appears, and hangs
							// under the node whose id equals its fatherid attribute.
							strBOM += "d.add('" + ((XmlElement)xn).GetAttribute("id") + "','" + ((XmlElement)xn).GetAttribute("fatherid") + "','" + ((XmlElement)xn).GetAttribute("name") + "','MainControl.aspx?id=" + xn.InnerText + "','" + ((XmlElement)xn).GetAttribute("alt") + "');";
						}
					}
				}
			}

			strBOM += "document.write(d);";
			// The caller's id list is replaced by the matched names, or by an empty string if none
			// matched.
			powerstr = powerString;
			return strBOM;
		}
		/// <summary>
		/// 直接生成菜单
		/// </summary>
		/// <param name="xmlpath">XML文件路径</param>
		/// <param name="programNmae">显示名称</param>
		/// <param name="programAlt"></param>
		/// <returns>控件</returns>
		public static string getControlMenu(string xmlpath, string programNmae,string programAlt)
		{
			// Same script as the filtering overload, but every child of each Item is added without
			// checking any id list.
			string strBOM = string.Empty;

			XmlDocument dom = new XmlDocument();
			dom.XmlResolver = null;
			dom.Load(xmlpath);

			XmlNode root = dom.SelectSingleNode("Menu");
			XmlNodeList xirootsonList = root.ChildNodes;


			strBOM += "d = new dTree('d');";
			strBOM += "d.config.target = 'forum_main';";
			strBOM += "d.config.folderLinks = false;";
			strBOM += "d.add(0,-1,'" + programNmae + "','','"+programAlt+"');";

			foreach (XmlNode xnoot in xirootsonList)
			{
				XmlElement xe = (XmlElement)xnoot;
				if (xe.Name == "Item")
				{
					XmlNodeList xilist = xe.ChildNodes;
					foreach (XmlNode xn in xilist)
					{
			                         /// <summary>
						/// 加双层调用地址
						/// </summary>
						strBOM += "d.add('" + ((XmlElement)xn).GetAttribute("id") + "','" + ((XmlElement)xn).GetAttribute("fatherid") + "','" + ((XmlElement)xn).GetAttribute("name") + "','MainControl.aspx?id=" + xn.InnerText + "','"+((XmlElement)xn).GetAttribute("alt")+"');";

					}
				}
			}

			strBOM += "document.write(d);";
			return strBOM;
		}

		public static string getCheckboxControl(string xmlpath, string programNmae, string programAlt)
		{
			string strBOM = string.Empty;

			XmlDocument dom = new XmlDocument();
			dom.XmlResolver = null;
			dom.Load(xmlpath);

			XmlNode root = dom.SelectSingleNode("Menu");
			XmlNodeList xirootsonList = root.ChildNodes;


			// Only the constructor differs from the unfiltered overload; node data and links are
			// identical.
			strBOM += "d = new CheckBoxdTree('d');";
			strBOM += "d.config.target = 'forum_main';";
			strBOM += "d.config.folderLinks = false;";
			strBOM += "d.add(0,-1,'" + programNmae + "','','" + programAlt + "');";

			foreach (XmlNode xnoot in xirootsonList)
			{
				XmlElement xe = (XmlElement)xnoot;
				if (xe.Name == "Item")
				{
					XmlNodeList xilist = xe.ChildNodes;
					foreach (XmlNode xn in xilist)
					{
						/// <summary>
						/// 加双层调用地址
						/// </summary>
						strBOM += "d.add('" + ((XmlElement)xn).GetAttribute("id") + "','" + ((XmlElement)xn).GetAttribute("fatherid") + "','" + ((XmlElement)xn).GetAttribute("name") + "','MainControl.aspx?id=" + xn.InnerText + "','" + ((XmlElement)xn).GetAttribute("alt") + "');";

					}
				}
			}

			strBOM += "document.write(d);";
			return strBOM;

		}
	}
}
