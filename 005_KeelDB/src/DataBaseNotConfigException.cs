/*
 * Exception raised when the assembly's default database has not been configured.
 */
namespace Keel.DB
{
    using System;

    /// <summary>
    /// 默认数据库未配置异常
    /// </summary>
    public class DataBaseNotConfigException : Exception
    {
        /// <summary>
        /// Overridden so that every instance reports the same fixed text.
        /// </summary>
        public override string Message
        {
            get
            {
                return "当前程序集使用的默认数据库尚未配置!";
            }
        }
    }
}
