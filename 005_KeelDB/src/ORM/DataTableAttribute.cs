/*
 * Marks a class with the table name given at construction; the name is not checked, so null is
 * stored as given.
 */
namespace Keel.ORM
{
    using System;

    /// <summary>
    /// 实体类对应的数据表
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DataTableAttribute : Attribute
    {
        private readonly string tableName;

        public DataTableAttribute(string tableName)
        {
            this.tableName = tableName;
        }

        public string TableName
        {
            get { return tableName; }
        }
    }
}
