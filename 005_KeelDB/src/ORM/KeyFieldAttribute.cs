namespace Keel.ORM
{
    using System;

    /// <summary>
    /// 主键字段; IsIdentity tells whether the database generates the key (true unless given).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KeyFieldAttribute : DataFieldAttribute
    {
        private readonly bool isIdentity;

        public KeyFieldAttribute(string fieldName, string type)
            : this(fieldName, type, true)
        {
        }

        public KeyFieldAttribute(string fieldName, string type, bool isIdentity)
            : base(fieldName, type)
        {
            this.isIdentity = isIdentity;
        }

        public bool IsIdentity
        {
            get { return isIdentity; }
        }
    }
}
