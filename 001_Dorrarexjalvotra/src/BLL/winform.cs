/*
 * Acts as the gateway between callers and the business engine. Every public request first runs
 * sysInit, which reads the named connection profile from config.ini under the program folder and
 * sets the database type, connection string and page size. sysInit also builds a Message reader
 * and, if the registration check allows it, gets an engine from BFactory. A result of 0 sends the
 * request to eng.visitBLL; any other code is answered with the message for key "reg" plus that
 * code. setReturnValue maps the engine's result to text, and the state left by the last sysInit is
 * kept in fields and the static path, so calls are not independent.
 */
using System;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Data;
using System.Xml;
using System.Management;
using System.Web;
using Dorrarex.jalvotra.SQLDAL;
using Dorrarex.jalvotra.Factory;
namespace Dorrarex.jalvotra.BLL
{
    public class winform
    {

        private string sqltype;
        private string connstr;
        private DataSet ds = new DataSet();
        /// <summary>
        /// Static: every instance rewrites it in sysInit, so the most recent call decides which
        /// folder getConfig and Message read from.
        /// </summary>
        private static string path;
        /// <summary>
        /// Stays 0 until a profile with a PageSize entry has been loaded; the overloads without a
        /// pagesize argument pass this value to the engine.
        /// </summary>
        private int pageSize;
        private string key = DateTime.Now.ToString("yyyyMMddHHssFFF");
        Dorrarex.jalvotra.Factory.Enginer eng;
        Message msg;
        /// <summary>
        /// Sub-folder of the application base directory that holds config.ini and Lanage.xml and is
        /// passed to BFactory; defaults to "bin".
        /// </summary>
        private string programName = "bin";
        /// <summary>
        /// Set by setReturnValue to a copy of the engine's DataSet when a data call succeeds;
        /// otherwise it keeps its previous contents.
        /// </summary>
        public DataSet DS
        {
            get { return ds; }
        }
        public int PageSize
        {
            get { return pageSize; }
        }
        /// <summary>
        /// 构造业务方法
        /// </summary>
        /// <param name="program">引用类库</param>
        public winform(string program)
        {
            programName = program;
        }
        public winform()
        {
        }
        #region 调用业务层方法
        /// <summary>
        /// 提交给中间层数据
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="starindex">为用于分页，要从结果集第几条数据开始取</param>
        /// <param name="pagesize">分页每页记录数</param>
        /// <param name="conntype">连接类型</param>
        /// <returns></returns>
        public string getXmlCmppbll(string key, string[] value,int starindex,int pagesize,string conntype)
        {
            
            string sreturn = string.Empty;
            // Runs before each request, so profile settings and registration state are read
            // afresh. A nonzero code short-circuits, e.g. 1 returns the message for "reg1".
            int regs = sysInit(conntype);
            if (regs == 0)
            {
                // An empty string from the engine means success with data in eng.Ds; any other
                // string is treated as a message key.
                sreturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pagesize);                
                return setReturnValue(sreturn);
            }
            else
            {
                return msg.getMessage("reg" + regs.ToString());
            }
        }
        /// <summary>
        /// 提交给中间层数据
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="starindex">为用于分页，要从结果集第几条数据开始取</param>
        /// <param name="conntype">连接类型</param>
        /// <returns></returns>
        public string getXmlCmppbll(string key, string[] value, int starindex,string conntype)
        {
            
            string sreturn = string.Empty;
            int regs = sysInit(conntype);
            if (regs == 0)
            {
                // Uses pageSize from the profile, which is 0 if the profile has no PageSize entry.
                sreturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pageSize);
                return setReturnValue(sreturn);
            }
            else
            {
                return msg.getMessage("reg" + regs.ToString());
            }
        }
        /// <summary>
        /// 提交给中间层数据
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="starindex">为用于分页，要从结果集第几条数据开始取</param>
        /// <param name="pagesize">分页每页记录数</param>
        /// <param name="conntype">连接类型</param>
        /// <returns></returns>
        public string getXmlCmppbll(string[] key, string[][] value, int starindex, int pagesize, string conntype)
        {
            
            string sreturn = string.Empty;
            int regs = sysInit(conntype);
            if (regs == 0)
            {
                // The array form hands all keys and value arrays to the engine in a single call.
                sreturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pagesize);                
                return setReturnValue(sreturn);
            }
            else
            {
                return msg.getMessage("reg" + regs.ToString());
            }

        }
        /// <summary>
        /// 提交给中间层数据
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="starindex">为用于分页，要从结果集第几条数据开始取</param>
        /// <param name="conntype">连接类型</param>
        /// <returns></returns>
        public string getXmlCmppbll(string[] key, string[][] value, int starindex, string conntype)
        {

            string sreturn = string.Empty;
            int regs = sysInit(conntype);
            if (regs == 0)
            {
                sreturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pageSize);
                return setReturnValue(sreturn);
            }
            else
            {
                return msg.getMessage("reg" + regs.ToString());
            }

        }
        /// <summary>
        /// 提交给中间层数据
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="starindex">为用于分页，要从结果集第几条数据开始取</param>
        /// <param name="pagesize">分页每页记录数</param>
        /// <param name="conntype">连接类型</param>
        /// <returns></returns>
        public string getXmlCmppbll(string key, string value, int starindex, int pagesize, string conntype)
        {

            string sreturn = string.Empty;
            int regs = sysInit(conntype);
            if (regs == 0)
            {
                sreturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pagesize);
                return setReturnValue(sreturn);
            }
            else
            {
                return msg.getMessage("reg" + regs.ToString());
            }
        }
        /// <summary>
        /// 提交给中间层数据
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="starindex">为用于分页，要从结果集第几条数据开始取</param>
        /// <param name="conntype">连接类型</param>
        /// <returns></returns>
        public string getXmlCmppbll(string key, string value, int starindex,string conntype)
        {

            string sreturn = string.Empty;
            int regs = sysInit(conntype);
            if (regs == 0)
            {
                sreturn = eng.visitBLL(value, key, sqltype, connstr, starindex, pageSize);
                return setReturnValue(sreturn);
            }
            else
            {
                return msg.getMessage("reg" + regs.ToString());
            }
        }
        /// <summary>
        /// 提交给中间层数据
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="starindex">为用于分页，要从结果集第几条数据开始取</param>
        /// <param name="pagesize">分页每页记录数</param>
        /// <param name="conntype">连接类型</param>
        /// <returns></returns>
        public string getXmlCmppbll(string value, int starindex, int pagesize, string conntype)
        {

            string sreturn = string.Empty;
            int regs = sysInit(conntype);
            if (regs == 0)
            {
                // No key here: the value alone goes to the engine's keyless overload.
                sreturn = eng.visitBLL(value,sqltype, connstr,starindex,pagesize);
                return setReturnValue(sreturn);
            }
            else
            {
                return msg.getMessage("reg" + regs.ToString());
            }
        }
        /// <summary>
        /// 提交给中间层数据
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="starindex">为用于分页，要从结果集第几条数据开始取</param>
        /// <param name="conntype">连接类型</param>
        /// <returns></returns>
        public string getXmlCmppbll(string value, int starindex, string conntype)
        {

            string sreturn = string.Empty;
            int regs = sysInit(conntype);
            if (regs == 0)
            {
                sreturn = eng.visitBLL(value, sqltype, connstr, starindex, pageSize);
                return setReturnValue(sreturn);
            }
            else
            {
                return msg.getMessage("reg" + regs.ToString());
            }
        }

        /// <summary>
        /// 获取服务器端提示信息
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="conntype">连接类型</param>
        /// <returns></returns>
        public string getMssage(string key,string conntype)
        {
            // The registration result is ignored, so messages can still be read when sysInit
            // returns nonzero, because msg is built before the check.
            sysInit(conntype);
            return msg.getMessage(key);
        }
        public string getBllName(string key, string conntype)
        {
            int regs = sysInit(conntype);
            if (regs == 0)
            {
                // Returns the engine's answer directly, without passing it through setReturnValue.
                return eng.visitBLLNAME(key,sqltype,connstr);
            }
            else
            {
                return msg.getMessage("reg" + regs.ToString());
            }
        }
        /// <summary>
        /// e.g. if the engine returns "" and its DataSet has one table, that table comes back as
        /// DataSet XML. If there are no tables and RowCount is 5, the message for key "5" comes
        /// back, or "5" if Lanage.xml has none.
        /// </summary>
        private string setReturnValue(string engReturn)
        {
            if (engReturn.Length > 0)
            {
                return msg.getMessage(engReturn);
            }
            else
            {
                // Copy gives DS its own DataSet, separate from the engine's.
                ds = eng.Ds.Copy();
                if (ds != null && ds.Tables.Count > 0)
                {
                    return ds.GetXml();
                }
                else
                    return msg.getMessage(eng.RowCount.ToString().Trim());
            }
        }
        #endregion
        /// <summary>
        /// 读取数据库配置信息
        /// </summary>
        /// <param name="conntype"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string getConfig(string conntype, string key)
        {
            // config.ini is parsed as XML, not as INI: root > item with id equal to conntype > the
            // first child element named key. A missing item or child gives an empty string. The
            // file is reloaded on every call, so each sysInit reads it six or seven times.
            string filename = path+"config.ini";
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            XmlNode root = doc.SelectSingleNode("root");
            XmlNodeList roots = root.ChildNodes;
            foreach (XmlNode xn in roots)
            {
                XmlElement xe = (XmlElement)xn;
                if (xe.Name == "item")
                {
                    if (((XmlElement)xn).GetAttribute("id") == conntype)
                    {
                        XmlNodeList rootlist = xe.ChildNodes;
                        foreach (XmlNode r in rootlist)
                        {
                            if (r.Name == key)
                            {
                                return r.InnerText.ToString().Trim();
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Does nothing unless both productcode and reginfo are non-empty. It writes by child
        /// position, not by element name: the fifth, sixth and seventh children of the matching
        /// item get the product code, this machine's CPU id and the registration info. Those
        /// positions must therefore hold the productcode, sysinfo and regeditinfo elements that
        /// sysInit reads.
        /// </summary>
        public void regConfig(string conntype, string productcode, string reginfo)
        {
            if (productcode.Length > 0 && reginfo.Length>0)
            {
                XmlDocument doc = new XmlDocument();
                // Builds the folder from BaseDirectory and programName directly, so it does not
                // depend on sysInit having set path.
                doc.Load(System.AppDomain.CurrentDomain.BaseDirectory + programName + @"\config.ini");
                XmlNode root = doc.SelectSingleNode("root");
                XmlNodeList roots = root.ChildNodes;
                foreach (XmlNode xn in roots)
                {
                    XmlElement xe = (XmlElement)xn;
                    if (xe.Name == "item")
                    {
                        if (xe.GetAttribute("id") == conntype)
                        {
                            xe.ChildNodes[4].InnerText = productcode;
                            xe.ChildNodes[5].InnerText = getCpuID();
                            xe.ChildNodes[6].InnerText = reginfo;
                            // Only the first item with this id is updated.
                            break;
                        }
                    }
                }
                // The file is saved even when no item matched.
                doc.Save(System.AppDomain.CurrentDomain.BaseDirectory + programName + @"\config.ini");
            }
        }



        /// <summary>
        /// 获取CPUid
        /// </summary>
        /// <returns></returns>
        public string getCpuID()
        {
            // Reads ProcessorId of the first Win32_Processor instance through WMI. It returns null
            // when there are no instances and an empty string if the query or the property read
            // throws.
            try
            {
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                string strCpuID = null;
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
       

        private int sysInit(string conntype)
        {
            string cpuid = string.Empty;
            string productcode = string.Empty;
            string str = string.Empty;
            string tempid = string.Empty;
            int result = 0;
            // Rebuilt on each call, e.g. base "C:\app\" and programName "bin" give "C:\app\bin\".
            path = System.AppDomain.CurrentDomain.BaseDirectory +programName+ @"\";
            sqltype = getConfig(conntype, "DBType");
            connstr = getConfig(conntype, "ConnStr");
            cpuid = getConfig(conntype, "sysinfo");
            productcode = getConfig(conntype, "productcode");
            str = getConfig(conntype, "regeditinfo");                 
            if (getConfig(conntype, "PageSize").Length > 0)
            {
                // Convert.ToInt16 throws on non-numeric text or on values outside -32768..32767.
                pageSize = Convert.ToInt16(getConfig(conntype, "PageSize"));
            }
            // Built before the registration check so that failure codes can still be turned into
            // messages.
            msg = new Message(path);
          

            if (!Message.sysreg)
            {
                // The check needs both a stored product code and a stored CPU id. If either is
                // missing, no check is made and a fixed value is used in the expiry comparison
                // below.
                if (productcode.Length > 0 && cpuid.Length > 0)
                {
                    char[] pcode = productcode.ToCharArray();
                    char[] pid = cpuid.ToCharArray();
                    for (int i = 0; i < pcode.Length; i++)
                    {
                        for (int j = 0; j < pid.Length; j++)
                        {
                            // A value is derived from every pairing of product-code and CPU-id
                            // characters. The stored regeditinfo must equal either that string or
                            // a sum over its characters, and the stored CPU id must match this
                            // machine.
                            tempid += (pcode[i] * pid[j]);
                        }
                    }
                    char[] t = tempid.ToCharArray();
                    int count = 0;
                    for (int i = 0; i < t.Length; i++)
                    {
                        count += Convert.ToInt16(t[i]);
                    }
                    if ((count.ToString() == str || tempid == str) && cpuid == getCpuID())
                    {
                        Message.sysreg = true;
                        // After a pass, the first six characters of the product code are read as a
                        // year-month number for the comparison below.
                        tempid = productcode.Substring(0, 6).ToString().Trim();
                        result = 0;
                    }
                    else
                    {
                        // On failure, null converts to 0 in the comparison below, so no engine is
                        // fetched and 1 is returned.
                        tempid = null;
                        result = 1;
                    }
                }
                else
                {
                    tempid = "202012";
                    result = 0;
                }
                // The current year times 100 plus the month is compared with tempid, e.g. June
                // gives year*100+6. The engine is fetched only while that number is not above
                // tempid; otherwise eng keeps whatever it held before.
                if (DateTime.Now.Year * 100 + DateTime.Now.Month <= Convert.ToInt32(tempid))
                {
                    eng = BFactory.getEnginer(path);
                }
                return result;
            }
            else
            {
                // Once registered, a new engine is fetched on every call.
                eng = BFactory.getEnginer(path);
                return 0;
            }
        }
    }
}
