/*
 * Checks Keel's mapping attributes on the SQL2KDemo model types, and the fixed message of
 * DataBaseNotConfigException, by reflection alone with no database.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Keel.DB;
using Keel.ORM;
using SQL2KDemo.Model;
using Xunit;

namespace Tests
{
    public class KeelTests
    {
        [Fact]
        public void DataBaseNotConfigException_HasItsFixedMessage()
        {
            Exception ex = Assert.Throws<DataBaseNotConfigException>(new Action(() => { throw new DataBaseNotConfigException(); }));
            Assert.Equal("当前程序集使用的默认数据库尚未配置!", ex.Message);
        }

        [Fact]
        public void OrderDetails_MapsToItsTableAndCompositeKey()
        {
            // The table name contains a space, and the key is made of two fields, neither of them
            // an identity, while the single key of Products is an identity.
            Assert.Equal("Order Details", typeof(Order_Details).GetCustomAttribute<DataTableAttribute>().TableName);
            var keys = typeof(Order_Details).GetProperties()
                .Select(p => p.GetCustomAttribute<KeyFieldAttribute>()).Where(k => k != null).ToList();
            Assert.Equal(new[] { "OrderID", "ProductID" }, keys.Select(k => k.FieldName).OrderBy(n => n));
            Assert.All(keys, k => Assert.False(k.IsIdentity));
            Assert.True(typeof(Products).GetProperty("ProductID").GetCustomAttribute<KeyFieldAttribute>().IsIdentity);
        }

        [Fact]
        public void EveryModelField_NamesADbType()
        {
            // Every DataFieldAttribute on every property of every type in the model assembly.
            var fields = typeof(Order_Details).Assembly.GetTypes()
                .SelectMany(t => t.GetProperties())
                .SelectMany(p => p.GetCustomAttributes<DataFieldAttribute>()).ToList();
            Assert.NotEmpty(fields);
            // Each Type must be a defined DbType value, and a failure message names the field and
            // its type.
            Assert.All(fields, f => Assert.True(Enum.IsDefined(typeof(DbType), f.Type), f.FieldName + ": " + f.Type));
        }
    }
}
