/*
 * Exposes database access as web methods. Each getXmlCmppbll overload calls sysInit to read the
 * settings for the named connection type from config.ini and to run a registration check. On
 * success it passes the request to the Enginer and turns the outcome into a message string through
 * setReturnValue. The overloads differ in the shape of key and value (single, array, jagged, or
 * raw SQL) and in whether the page size comes from the caller or from the config's PageSize node.
 * sysInit has to run first in every call, because it sets eng, msg, sqltype, connstr and the
 * static path that the rest of the class reads.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Xml;
using System.Xml.XPath;
using System.Management;
using Dorrarex.jalvotra.Factory;

namespace Dorrarex.jalvotra.BLL
{
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.None)]
	public class webform : System.Web.Services.WebService
	{
        /// <summary>
        /// Filled by sysInit from the DBType node of the chosen config item and handed to every
        /// Enginer call.
        /// </summary>
        private string sqltype;
        /// <summary>
        /// Filled by sysInit from the ConnStr node of the same config item.
        /// </summary>
        private string connstr;
        /// <summary>
        /// Static, so all instances share it; sysInit rebuilds it on every call from the
        /// application base directory plus programName and a trailing backslash.
        /// </summary>
        private static string path;
        /// <summary>
        /// Stays 0 unless the config item has a nonempty PageSize node; the overloads without a
        /// pagesize argument pass this value on.
        /// </summary>
        private int pageSize;
        /// <summary>
        /// Set from the Enginer's DataSet only when a call succeeds, and read by callers through
        /// DS.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// Assigned only inside sysInit: always when Message.sysreg is set, otherwise only when the
        /// month comparison passes.
        /// </summary>
        private Enginer eng;
        Message msg;

        public DataSet DS
        {
            get { return ds; }
        }
        public int PageSize
        {
            get
            {
                return pageSize;
            }
        }
        /// <summary>
        /// Subfolder under the application base directory that holds config.ini; sysInit also
        /// passes the resulting folder to Message and to BFactory.getEnginer.
        /// </summary>
        string programName = "bin";
        /// <summary>
        /// Lets a host read its config from a subfolder other than "bin".
        /// </summary>
        public webform(string program)
        {
            programName = program;
        }
        public webform() { }

        // 操作单个数据库表
        [WebMethod(EnableSession = true, MessageName = "webform1", Description = "操作单个数据库表")]
        public string getXmlCmppbll(string key, string[] value, int starindex, int pagesize, string conntype)
        {
            string enginerReturn = string.Empty;

            // A nonzero result is the registration outcome, and it becomes a message key such as
            // "reg1".
            int result = sysInit(conntype);
            if (result == 0)
            {
                // The engine gets the value array first and the process id second; the last
                // character of key selects the control type inside the Enginer.
                enginerReturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pagesize);

                return setReturnValue(enginerReturn);
            }
            else
            {
                return msg.getMessage("reg" + result);
            }
        }

        // 操作单个数据库表
        [WebMethod(EnableSession = true, MessageName = "webform1_2", Description = "操作单个数据库表")]
        public string getXmlCmppbll(string key, string[] value, int starindex, string conntype)
        {
            string enginerReturn = string.Empty;

            int result = sysInit(conntype);
            if (result == 0)
            {
                // pageSize here is the config value that sysInit has just read, not a caller
                // argument.
                enginerReturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pageSize);

                return setReturnValue(enginerReturn);
            }
            else
            {
                return msg.getMessage("reg" + result);
            }
        }

        // 操作多个数据库表
        [WebMethod(EnableSession = true, MessageName = "webform2", Description = "操作多个数据库表")]
        public string getXmlCmppbll(string[] key, string[][] value, int starindex, int pagesize, string conntype)
        {
            string enginerReturn = string.Empty;

            int result = sysInit(conntype);

            if (result == 0)
            {
                // The parallel arrays go to the Enginer overload that looks up one model per key
                // and builds SQL for all of them together.
                enginerReturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pagesize);

                return setReturnValue(enginerReturn);
            }
            else
            {
                return msg.getMessage("reg" + result);
            }
        }

        // 操作多个数据库表
        [WebMethod(EnableSession = true, MessageName = "webform2_2", Description = "操作多个数据库表")]
        public string getXmlCmppbll(string[] key, string[][] value, int starindex, string conntype)
        {
            string enginerReturn = string.Empty;

            int result = sysInit(conntype);

            if (result == 0)
            {
                // Same multi-table path as webform2, but paged with the configured pageSize.
                enginerReturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pageSize);

                return setReturnValue(enginerReturn);
            }
            else
            {
                return msg.getMessage("reg" + result);
            }
        }

        // 操作单个数据库表
        [WebMethod(EnableSession = true, MessageName = "webform3", Description = "操作单个数据库表")]
        public string getXmlCmppbll(string key, string value ,int starindex, int pagesize, string conntype)
        {
            string enginerReturn = string.Empty;

            int result = sysInit(conntype);

            if (result == 0)
            {
                // A single value string goes to the Enginer overload that lets the DAL build SQL
                // from one string.
                enginerReturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pagesize);

                return setReturnValue(enginerReturn);
            }
            else
            {
                return msg.getMessage("reg" + result);
            }
        }

        // 操作单个数据库表
        [WebMethod(EnableSession = true, MessageName = "webform3_2", Description = "操作单个数据库表")]
        public string getXmlCmppbll(string key, string value, int starindex, string conntype)
        {
            string enginerReturn = string.Empty;

            int result = sysInit(conntype);

            if (result == 0)
            {
                // Single-string form paged with the configured pageSize.
                enginerReturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pageSize);

                return setReturnValue(enginerReturn);
            }
            else
            {
                return msg.getMessage("reg" + result);
            }
        }

        // 通过传递SQL语句操作数据库
        [WebMethod(EnableSession = true, MessageName = "webform4", Description = "直接传递SQL语句操作数据库")]
        public string getXmlCmppbll(string value, int starindex,int pagesize, string conntype)
        {
            string enginerReturn = string.Empty;
            int result = sysInit(conntype);
            if (result == 0)
            {
                // No process id is involved, so the value is run as SQL text directly by the
                // Enginer.
                enginerReturn = eng.visitBLL(value, sqltype, connstr, starindex, pagesize);
                return setReturnValue(enginerReturn);
            }
            else
            {
                return msg.getMessage("reg" + result);
            }
        }

        // 通过传递SQL语句操作数据库
        [WebMethod(EnableSession = true, MessageName = "webform4_2", Description = "直接传递SQL语句操作数据库")]
        public string getXmlCmppbll(string value, int starindex, string conntype)
        {
            string enginerReturn = string.Empty;
            int result = sysInit(conntype);
            if (result == 0)
            {
                // Raw SQL paged with the configured pageSize.
                enginerReturn = eng.visitBLL(value, sqltype, connstr, starindex, pageSize);
                return setReturnValue(enginerReturn);
            }
            else
            {
                return msg.getMessage("reg" + result);
            }
        }

        // 获取表/视图名称
        public string getBllName(string key, string conntype)
        {
            int result = sysInit(conntype);
            if (result == 0)
            {
                // Resolves the table or view name from the model files without running any SQL.
                return eng.visitBLLNAME(key, sqltype, connstr);
            }
            else
            {
                return msg.getMessage("reg" + result);
            }
        }

        // 校验注册信息
        public string getMssage(string key, string conntype)
        {
            // The result of sysInit is ignored here; the call only makes sure msg exists before
            // getMessage.
            sysInit(conntype);

            return msg.getMessage(key);
        }
        
        // 返回数据方法
        private string setReturnValue(string engReturn)
        {
            // A nonempty engine return is an error text, such as "error 01" or an exception
            // message, and is wrapped by Message.
            if (engReturn.Length > 0)
            {
                return msg.getMessage(engReturn);
            }
            else
            {
                // On success the DataSet is copied out first, so DS reflects this call even when
                // the count branch is taken.
                ds = eng.Ds;
                if (eng.Ds != null && eng.Ds.Tables.Count > 0)
                {
                    // A DataSet with at least one table is serialized; otherwise the affected-row
                    // count from a non-query is returned as text.
                    return msg.getMessage(eng.Ds);
                }
                else return msg.getMessage(eng.RowCount.ToString().Trim());
            }
        }

        // 获取连接模式
        private string getConfig(string conntype , string key)
        {
            // config.ini is parsed fresh on every lookup, so sysInit loads it six or seven times
            // per request.
            string configPath = path + "config.ini";
            XmlDocument xd = new XmlDocument();
            xd.Load(configPath);

            XmlNode root = xd.SelectSingleNode("root");
            XmlNodeList nl = root.ChildNodes;
            
            // The first item whose id equals conntype and that has a child named key wins, and its
            // trimmed text is returned. No match gives an empty string.
            foreach (XmlNode node in nl)
            {
                XmlElement el = (XmlElement)node;
                if (el.Name == "item" && ((XmlElement)node).GetAttribute("id") == conntype)
                {
                    XmlNodeList cl = el.ChildNodes;
                    foreach (XmlNode cnode in cl)
                    {
                        if (cnode.Name == key)
                        {
                            return cnode.InnerText.ToString().Trim();
                        }
                    }
                }
            }
            return string.Empty;
        }

        public void regConfig(string conntype, string productcode, string reginfo)
        {
            // Nothing is written when either productcode or reginfo is empty.
            if (productcode.Length > 0 && reginfo.Length > 0)
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(System.AppDomain.CurrentDomain.BaseDirectory + programName  + "\\config.ini");

                XmlNode root = xd.SelectSingleNode("root");
                XmlNodeList nl = root.ChildNodes;
                foreach (XmlNode node in nl)
                {
                    XmlElement el = (XmlElement)node;
                    if (el.Name == "item" && el.GetAttribute("id") == conntype)
                    {
                        // Children are addressed by position, so the matching item's child nodes
                        // at indexes 4, 5 and 6 receive the product code, the current CPU id and
                        // the registration text.
                        el.ChildNodes[4].InnerText = productcode;
                        el.ChildNodes[5].InnerText = getCpuID();// cpu编号
                        el.ChildNodes[6].InnerText = reginfo;
                        break;
                    }
                }
                // Writes the changed document back over the same file it was loaded from.
                xd.Save(System.AppDomain.CurrentDomain.BaseDirectory + programName + "\\config.ini");
            }
        }

        public string getCpuID()
        {
            //创建ManagementClass对象，我要查询谁呢？
            //这句语句的含义是：我要查询WMI中的Win32_Processor类
            //Win32_Processor类表示计算机系统上的单个Microsoft Win32处理器设备。这个类的每个实例表示一个处理器。
            try
            {
                // Returns ProcessorId from the first Win32_Processor instance enumerated. It
                // returns null when there are no instances, and an empty string when any exception
                // occurs, including a null property value failing on ToString.
                ManagementClass mc = new ManagementClass("Win32_Processor");
                //创建管理对象器接收Instances
                ManagementObjectCollection moc = mc.GetInstances();
                //接收ID
                string strCpuID = null;
                //in 后面一般要求是一个数组 但同时也可以是实现了IEnumerable接口的一个类
                //ManagementObjectCollection 这个类就是实现了IEnumerable接口
                //所以可以放到 in 的后面
                foreach (ManagementObject mo in moc)
                {
                    strCpuID = mo.Properties["ProcessorId"].Value.ToString();
                    break;
                }
                return strCpuID;
            }
            catch
            {
                return "";
            }
        }
        
        // 系统初始化
        private int sysInit(string conntype)
        {
            string sysinfo = string.Empty;
            string productcode = string.Empty;
            string reg = string.Empty;
            string c = string.Empty;
            char[] r1 = null;
            char[] r2 = null;
            char[] ca1 = null;
            int count = 0;
            int result = 0;

            // 获取信息
            path = System.AppDomain.CurrentDomain.BaseDirectory + programName + "\\";
            sqltype = getConfig(conntype, "DBType");
            connstr = getConfig(conntype, "ConnStr");
            sysinfo = getConfig(conntype, "sysinfo");
            productcode = getConfig(conntype, "productcode");
            reg = getConfig(conntype, "regeditinfo");

            // Convert.ToInt16 throws on non-numeric text or values outside -32768..32767.
            if (getConfig(conntype, "PageSize").Length > 0)
            {
                this.pageSize = Convert.ToInt16(getConfig(conntype, "PageSize"));
            }

            // A fresh Message is built from the current path on every call.
            msg = new Message(path);

            // When the static Message.sysreg flag is set, the check below is skipped and an engine
            // is always created.
            if (!Message.sysreg)
            {
                // If productcode or sysinfo is empty, the check is bypassed with result 0 and a
                // fixed value in c.
                if (productcode.Length > 0 && sysinfo.Length > 0)
                {
                    r1 = productcode.ToCharArray();
                    r2 = sysinfo.ToCharArray();

                    // c collects, as decimal text, the product of every character-code pair. For
                    // productcode "AB" and sysinfo "C" it appends 65*67 and 66*67, giving
                    // "43554422".
                    for (int i = 0; i < r1.Length; i++)
                    {
                        for (int j = 0; j < r2.Length; j++)
                        {
                            c += r1[i] * r2[j];
                        }
                    }
                    ca1 = c.ToCharArray();
                    // count sums the character codes of c's digits, not their digit values. For
                    // "43554422" that is 52+51+53+53+52+52+50+50 = 413.
                    for (int i = 0; i < ca1.Length; i++)
                    {
                        count += Convert.ToInt16(ca1[i]);
                    }
                    // Passes when regeditinfo equals either the code sum or the full product
                    // string, and sysinfo equals this machine's CPU id.
                    if ((count.ToString() == reg || c == reg) && sysinfo == getCpuID())
                    {
                        // The first eight characters of productcode become the limit parsed below;
                        // a productcode shorter than eight characters makes Substring throw.
                        c = productcode.Substring(0, 8).ToString().Trim();
                        result = 0;
                    }
                    else
                    {
                        // Convert.ToInt32(null) returns 0, so on failure the comparison below is
                        // true and no engine is created; result 1 maps to "reg1".
                        c = null;
                        result = 1;
                    }
                }
                else 
                {
                    c = "202012";
                    result = 0;
                }

                // The current year times 100 plus the month gives a six-digit number that grows
                // each month. The engine is created only while that number does not exceed the
                // integer in c, and result is returned either way.
                if (!(DateTime.Now.Year * 100 + DateTime.Now.Month > Convert.ToInt32(c)))
                {
                    eng = BFactory.getEnginer(path);
                }
                return result;
            }
            else
            {
                eng = BFactory.getEnginer(path);
                return 0;
            }
        }        
	}
}
