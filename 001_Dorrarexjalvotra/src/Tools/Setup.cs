/*
 * Supplies helpers for setting up a database from files beside the application. createDB returns
 * T-SQL text for a database whose data and log files sit in the data folder under the application
 * base directory. getFiles lists the .sql files in a named folder under the sql folder.
 * getFileContent reads one such file into a single string.
 */
using System;
using System.Text;
using System.IO;

namespace Dorrarex.jalvotra.Tools
{
	/// <summary>
	///这个类 的名字叫setup实际上是做一些基本信息的记录、如程序根目录、数据存放目录、创建数据库
	/// 所需T-Sql语句等供程序其它模块来调用
	/// 所有与小工具：系统安装模块有关数据
	/// </summary>
	static class setup
	{
        //创建数据库要用到的T-SQL语句。
        public static string createDB(string name)
        {
            string sqlstr = string.Empty;

            // name goes into the text as given. It is used both as the database name and in the
            // two file names.
            sqlstr = "CREATE DATABASE " + name + " ON PRIMARY ";
            sqlstr += " (NAME = MyDatabase_Data, " ;
            // For name Demo the files are data\Demo.mdf and data\Demo.ldf under the base
            // directory, with fixed logical names, sizes and growth.
            sqlstr += " FILENAME = '"+AppDomain.CurrentDomain.BaseDirectory+"data\\"+name+".mdf'," ;
            sqlstr += " SIZE = 3MB, MAXSIZE = 10MB, FILEGROWTH = 10%) " ;
            sqlstr += " LOG ON (NAME = MyDatabase_Log, " ;
            sqlstr += " FILENAME = '"+AppDomain.CurrentDomain.BaseDirectory+"data\\"+name+".ldf', " ;
            sqlstr += " SIZE = 1MB, " ;
            sqlstr += " MAXSIZE = 5MB," ;
            sqlstr += " FILEGROWTH = 10%)" ;
            return sqlstr;
        }
        /// <summary>
        /// 返回指定路径（值files 参数）下，所有sql文件名集合
        /// </summary>
        /// <param name="files">根目录下的sql文件夹的子文件夹名字</param>
        /// <returns></returns>
        public static string[] getFiles(string files)
        {
            //程序根目录
            string path = AppDomain.CurrentDomain.BaseDirectory+"sql\\"+files;
            
            //定义一个DirectoryInfo 对象
            DirectoryInfo dir = new DirectoryInfo(path);
            // 获取子目录文件名集合
            FileInfo[] filename;
            //定义类型为 字符串的数组
            string[] filenames = null;
            //通过目录dir 的方法GetFiles("*.sql")获取该目录下所有 扩张名为.sql的文件 放到对象filename 中
            filename = dir.GetFiles("*.sql");
            //将对象FileName的长度赋值给初始化后的数组
            filenames = new string[filename.Length];
            //循环遍历该对象 放到filenames中
            for (int i = 0; i < filename.Length; i++)
            {
                // An entry whose file no longer exists is left null in the returned array.
                if (filename[i].Exists)
                    filenames[i] = path + "\\" + filename[i].Name;
            }
            return filenames;
        }
        /// <summary>
        /// 返回某个文本文件（参数filename）中的内容
        /// </summary>
        /// <param name="filename">具体文件名</param>
        /// <returns></returns>
        public static string getFileContent(string filename)
        {
            string sqlcontent = string.Empty;
            string sqlstr = string.Empty;
            //打开文件流读取文件
            StreamReader sr = new StreamReader(filename, Encoding.Default);
            // Every line gets "\r\n" appended, so the result ends with a line break even if the
            // file does not.
            while ((sqlstr = sr.ReadLine()) != null)
            {
                sqlcontent += sqlstr + "\r\n";
            }
            sr.Close();
            return sqlcontent;
        }
	}
}
