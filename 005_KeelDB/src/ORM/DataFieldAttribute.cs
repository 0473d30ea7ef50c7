/*
 * Marks a property with its column name and type string, both fixed at construction and read-only
 * after.
 */
namespace Keel.ORM
{
    using System;

    /// <summary>
    /// 属性对应的数据字段; Type is the name of a System.Data.DbType member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataFieldAttribute : Attribute
    {
        private readonly string fieldName;
        private readonly string type;

        /// <summary>
        /// Neither argument is checked, so null or an unknown type name is stored as given.
        /// </summary>
        public DataFieldAttribute(string fieldName, string type)
        {
            this.fieldName = fieldName;
            this.type = type;
        }

        public string FieldName
        {
            get { return fieldName; }
        }

        public string Type
        {
            get { return type; }
        }
    }
}
