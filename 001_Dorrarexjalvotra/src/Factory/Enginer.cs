/*
 * Turns a request into SQL and runs it. Each visitBLL overload calls init, which builds a model
 * control from the file path and, by reflection, a DAL builder and a database helper named after
 * the database type. It then looks up the XML model for each process id, lets the DAL produce SQL
 * text and parameters, and passes them to chooseExecSqlMothed. That method picks a helper call by
 * counting semicolons and searching for "select", and leaves either a DataSet in ds or an
 * affected-row count in rowCount for the caller to read through Ds and RowCount. Failures come
 * back as strings ("error 01" or an exception message); an empty string means success.
 */
using System;
using System.Data;
using System.Xml;
using System.Reflection;
using Dorrarex.jalvotra.DAL;
using Dorrarex.jalvotra.Model;
using Dorrarex.jalvotra.SQLDAL;
using Dorrarex.jalvotra.Factory;


namespace Dorrarex.jalvotra.Factory
{
	internal class Enginer
	{
        private IDBControl DAL;
        private IModelControl Model;
        private IDBHelper SQLDAL;
        string path;

        /// <summary>
        /// Each execution overwrites only one of ds and rowCount, so the other keeps its value from
        /// an earlier call on the same instance.
        /// </summary>
        DataSet ds = new DataSet();
        int rowCount;

        public int RowCount
        {
            get { return rowCount; }
        }
        public DataSet Ds
        {
            get { return ds; }
        }

        public Enginer(string filepath)
        {
            path = filepath;
        }

        public string visitBLL(string sqlstr, string dbtype, string connStr, int StartIndex, int pageSize)
        {
            IDataParameter[] param = null;
            // init runs on every call, so each request gets newly created model, DAL and helper
            // objects.
            init(dbtype, connStr);

            try
            {
                // Raw SQL runs with "table" as the result table name and no parameters.
                chooseExecSqlMothed(sqlstr,"table",StartIndex, pageSize, null, ref param);
            }
            catch(Exception ex)
            {
                return ex.Message;
            }
            return string.Empty;
        }

        public string visitBLL(string value, string processid, string dbtype, string connStr, int StartIndex, int pageSize)
        {
            object xmlmodel = null;
            string[] modelitems = null;
            string returnvalue = string.Empty;
            string visualTableName = string.Empty;
            IDataParameter[] param = null;
            init(dbtype, connStr);

            // processid is split into the model key (all but the last character) and a one-digit
            // control type; "user3" looks up model "user" with type 3. A non-digit last character
            // throws FormatException outside the try.
            xmlmodel = Model.getCache(processid.Substring(0, processid.Length - 1));
            if (xmlmodel == null)
            {
                return "error 01";
            }
            modelitems = getModelItems(xmlmodel,  ref visualTableName);

            // visitDB stores its output on the DAL object, which is why ReturnResults and
            // ReturnParameters are read only after it returns.
            DAL.visitDB(value, visualTableName, Convert.ToInt16(processid.Substring(processid.Length - 1, 1)));
            returnvalue = DAL.ReturnResults;
            param = DAL.ReturnParameters;
            
            // Empty generated SQL is reported as "error 01", the same code used for a missing
            // model.
            if (!(returnvalue.Length > 0))
            {
                return "error 01";
            }

            try
            {
                chooseExecSqlMothed(returnvalue,visualTableName, StartIndex, pageSize, null, ref param);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return string.Empty;
        }

        public string visitBLL(string[] value, string processid, string dbtype, string connStr, int StartIndex, int pageSize)
        {
            object xmlmodel = null;
            string[] modelitems = null;
            string returnvalue = string.Empty;
            string visualTableName = string.Empty;
            IDataParameter[] param = null;
            init(dbtype, connStr);

            xmlmodel = Model.getCache(processid.Substring(0, processid.Length - 1));
            if (xmlmodel == null)
            {
                return "error 01";
            }
            modelitems = getModelItems(xmlmodel, ref visualTableName);
            // This overload also hands the DAL the model's column entries, each written as "text
            // type".
            DAL.visitDB(value, modelitems, visualTableName, Convert.ToInt16(processid.Substring(processid.Length - 1, 1)));

            returnvalue = DAL.ReturnResults;
            param = DAL.ReturnParameters;
            
            if (!(returnvalue.Length > 0))
            {
                return "error 01";
            }
            try
            {
                chooseExecSqlMothed(returnvalue, visualTableName, StartIndex, pageSize, null, ref param);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return string.Empty;
        }

        public string visitBLL(string[][] values, string[] processids, string dbtype, string connStr, int StartIndex, int pageSize)
        {
            object xmlmodel = null;
            // The arrays are sized from values but filled by looping over processids, so more ids
            // than value rows throws IndexOutOfRangeException.
            string[][] modelitems = new string[values.GetLength(0)][];
            int[] controlTypes = new int[values.GetLength(0)];
            string returnvalue = string.Empty;
            string[] tablename = new string[values.GetLength(0)];
            IDataParameter[] param = null;
            init(dbtype, connStr);

            for (int i = 0; i < processids.Length; i++)
            {
                xmlmodel = Model.getCache(processids[i].Substring(0, processids[i].Length - 1));
                if (xmlmodel == null)
                {
                    return "error 01";
                }
                modelitems[i] = getModelItems(xmlmodel,  ref tablename[i]);
                controlTypes[i] = Convert.ToInt16(processids[i].Substring(processids[i].Length - 1, 1));
            }
            
            DAL.visitDB(values, modelitems, tablename, controlTypes);
            returnvalue = DAL.ReturnResults;
            param = DAL.ReturnParameters;
            

            if (!(returnvalue.Length > 0))
            {
                return "error 01";
            }
            try
            {
                // Only the first table name labels the result, even when several models were
                // involved.
                chooseExecSqlMothed(returnvalue, tablename[0], StartIndex, pageSize, null, ref param);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return string.Empty;
        }

        public string visitBLLNAME(string key, string dbType, string connStr)
        {
            init(dbType, connStr);
            return Model.getTVname(key);
        }

        private void init(string dbType, string connStr)
        {
            Model = visitModel(path);
            DAL = visitDAL(dbType);
            SQLDAL = visitSQLDAL(dbType, connStr);
            // If no helper class exists for the given database type, the reflection call yields
            // null and the "Oledb" helper is used instead.
            if (SQLDAL == null)
            {
                SQLDAL = visitSQLDAL("Oledb", connStr);
            }
        }

        private static IDBControl visitDAL(string tname)
        {
            string path = "Dorrarex.jalvotra.DAL";
            // For dbType "Sql" this resolves "Dorrarex.jalvotra.DAL.SqlControl".
            string CacheKey = "Dorrarex.jalvotra.DAL." + tname + "Control";

            return CreateObjectNoCache<IDBControl>(path, CacheKey);
        }

        private static IModelControl visitModel(string path)
        {
            return new ModelControl(path);
        }

        private static IDBHelper visitSQLDAL(string tname, string url)
        {
            // The connection string is the helper constructor's only argument.
            object[] d = { url };

            string path = "Dorrarex.jalvotra.SQLDAL";
            string CacheKey = "Dorrarex.jalvotra.SQLDAL." + tname + "Helper";
            return CreateObjectNoCache<IDBHelper>(path, CacheKey, d);
        }

        private static T CreateObjectNoCache<T>(string path, string CacheKey, object[] URL) 
        {
            try
            {
                // Type.GetType with a name that is not assembly-qualified searches only the
                // calling assembly and mscorlib. A miss returns null, GetAssembly then throws, and
                // the catch returns default(T), which is null.
                Type objType = Type.GetType(CacheKey);
                Assembly ass = Assembly.GetAssembly(objType);
                // The type name is matched case-insensitively, and URL supplies the constructor
                // arguments.
                return (T)ass.CreateInstance(CacheKey, true,
                    BindingFlags.Default, null, URL, null, null);
            }
            catch
            {
                return default(T);
            }
        }
        private static T CreateObjectNoCache<T>(string path, string CacheKey)
        {
            try
            {
                Type objType = Type.GetType(CacheKey);
                Assembly ass = Assembly.GetAssembly(objType);
                return (T)ass.CreateInstance(CacheKey);
            }
            catch
            {
                return default(T);
            }
        }

        private void chooseExecSqlMothed(string sqlstr, string VisualTableName, int StartIndex, int Count, string procName, ref IDataParameter[] prams)
        {
            // Every call in this class passes null for procName, so only the else branch runs from
            // here.
            if (procName != null)
            {
                if (prams == null)
                {
                    rowCount = SQLDAL.ExecProc(procName);
                }
                else
                {
                    if(VisualTableName.Length > 0)
                    {
                        ds = SQLDAL.RunProc(sqlstr, VisualTableName, StartIndex, Count, ref prams);
                    }
                    else
                    {
                        rowCount = SQLDAL.ExecProc(procName, ref prams);
                    }
                }
            }
            else
            {
                // Split counts pieces: "a;b;" gives 3 pieces and runs as a transaction, "select
                // x;" gives 2, and "select x" gives 1.
                if (sqlstr.Split(';').Length > 2)
                {
                    SQLDAL.ExecuteSqlTransaction(sqlstr, ref ds, VisualTableName, StartIndex, Count, prams);
                }
                else if (sqlstr.Split(';').Length == 2)
                {
                    // Removing "select" shortens the lowered text only if it occurs somewhere, so
                    // any case-insensitive "select" substring, even inside a literal, routes to
                    // ExecuteSqlDataSet.
                    if (sqlstr.ToLower().Replace("select", "").Length < sqlstr.Length)
                    {
                        ds = SQLDAL.ExecuteSqlDataSet(sqlstr, VisualTableName, StartIndex, Count, prams);
                    }
                    else
                    {
                        rowCount = SQLDAL.ExecuteSql(sqlstr, prams); 
                    }         
                }
                else
                {
                    if (sqlstr.ToLower().Replace("select", "").Length < sqlstr.Length)
                    {
                        ds = SQLDAL.ExecuteSqlDataSet(sqlstr,VisualTableName, StartIndex, Count, prams);
                    }
                    else
                    {
                        rowCount = SQLDAL.ExecuteSql(sqlstr, prams); 
                    }
                }
            }
        }

        private string[] getModelItems(object xmlModel, ref string name)
        {
            string[] modelitem = null;
            int i = 0;
            XmlElement modEl = (XmlElement)xmlModel;
            XmlNodeList modItemList = modEl.SelectNodes("*");
            // The table name comes from the model element's name attribute.
            name = modEl.GetAttribute("name");
            modelitem = new string[modItemList.Count];
            foreach (XmlNode node in modItemList)
            {
                // Each child element becomes "text type"; an element with type="int" and text "id"
                // yields "id int".
                modelitem[i] = node.InnerText.Trim() + " " + ((XmlElement)node).GetAttribute("type");
                i++;
            }

            return modelitem;
        }
    }
}
