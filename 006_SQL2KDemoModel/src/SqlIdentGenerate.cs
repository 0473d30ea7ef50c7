/*
 * Declares one plain entity class per database table. Each class is a set of private fields
 * wrapped by get/set properties with no logic of their own. Attributes from Keel.ORM carry the
 * mapping: DataTable names the table, KeyField marks key columns and DataField marks the other
 * columns. Each of these takes a column name and a type name that matches a System.Data.DbType
 * member name. The classes share no state and call nothing, and tables whose key spans two columns
 * mark both properties with KeyField.
 */
using System;
using System.Data;

using Keel.ORM;

namespace SQL2KDemo.Model
{
	//------------------------------------------------------//
	/// <summary>
	/// Products Table Class
	/// </summary>
	[DataTable("Products")]
	public class Products
	{

		//代理主键
		private int _ProductID;
		//产品名称
		private string _ProductName;


		/// <summary>
		/// Fields without initializers start at their type's default. A new Products therefore has
		/// SupplierID and CategoryID 0, UnitPrice 0m, the counts 0 and Discontinued false, and null
		/// strings until set.
		/// </summary>
		private int _SupplierID;
		private int _CategoryID;
		private string _QuantityPerUnit;
		private decimal _UnitPrice;
		private short _UnitsInStock;
		private short _UnitsOnOrder;
		private short _ReorderLevel;
		private bool _Discontinued;

		//主键
		[KeyField("ProductID", "Int32")]
		public int ProductID
		{
			// ProductID uses the two-argument KeyField form, as does Orders.OrderID; every other
			// key property in this file passes a third argument, false.
			get{ return _ProductID; }
			set{ _ProductID = value; }
		}

		//属性
		[DataField("ProductName", "String")]
		public string ProductName
		{
			get{ return _ProductName; }
			set{ _ProductName = value; }
		}
		//属性
		[DataField("SupplierID", "Int32")]
		public int SupplierID
		{
			get{ return _SupplierID; }
			set{ _SupplierID = value; }
		}
		//属性
		[DataField("CategoryID", "Int32")]
		public int CategoryID
		{
			get{ return _CategoryID; }
			set{ _CategoryID = value; }
		}
		//属性
		[DataField("QuantityPerUnit", "String")]
		public string QuantityPerUnit
		{
			get{ return _QuantityPerUnit; }
			set{ _QuantityPerUnit = value; }
		}
		//属性
		[DataField("UnitPrice", "Currency")]
		public decimal UnitPrice
		{
			get{ return _UnitPrice; }
			set{ _UnitPrice = value; }
		}
		//属性
		[DataField("UnitsInStock", "Int16")]
		public short UnitsInStock
		{
			// The three stock counts are short, matching the "Int16" tag, so a value above 32767
			// does not fit in them.
			get{ return _UnitsInStock; }
			set{ _UnitsInStock = value; }
		}
		//属性
		[DataField("UnitsOnOrder", "Int16")]
		public short UnitsOnOrder
		{
			get{ return _UnitsOnOrder; }
			set{ _UnitsOnOrder = value; }
		}
		//属性
		[DataField("ReorderLevel", "Int16")]
		public short ReorderLevel
		{
			get{ return _ReorderLevel; }
			set{ _ReorderLevel = value; }
		}
		//属性
		[DataField("Discontinued", "Boolean")]
		public bool Discontinued
		{
			get{ return _Discontinued; }
			set{ _Discontinued = value; }
		}
	}

	/// <summary>
	/// Order_Details Table Class
	/// </summary>
	[DataTable("Order Details")]
	public class Order_Details
	{
		/// <summary>
		/// Order_Details has no single key. Both OrderID and ProductID carry KeyField, so a row is
		/// identified by the pair, for example OrderID 10248 together with ProductID 11.
		/// </summary>
		private int _OrderID;
		private int _ProductID;
		private decimal _UnitPrice;
		private short _Quantity;
		/// <summary>
		/// Discount is a float tagged "Single", unlike the decimal UnitPrice tagged "Currency".
		/// </summary>
		private float _Discount;

		//主键
		[KeyField("OrderID", "Int32", false)]
		public int OrderID
		{
			get{ return _OrderID; }
			set{ _OrderID = value; }
		}

		//属性
		[KeyField("ProductID", "Int32", false)]
		public int ProductID
		{
			get{ return _ProductID; }
			set{ _ProductID = value; }
		}

		//属性
		[DataField("UnitPrice", "Currency")]
		public decimal UnitPrice
		{
			// Order_Details declares its own UnitPrice, separate from the UnitPrice property of
			// Products.
			get{ return _UnitPrice; }
			set{ _UnitPrice = value; }
		}
		//属性
		[DataField("Quantity", "Int16")]
		public short Quantity
		{
			get{ return _Quantity; }
			set{ _Quantity = value; }
		}
		//属性
		[DataField("Discount", "Single")]
		public float Discount
		{
			get{ return _Discount; }
			set{ _Discount = value; }
		}
	}

	/// <summary>
	/// Orders Table Class
	/// </summary>
	[DataTable("Orders")]
	public class Orders
	{
		//代理主键
		private int _OrderID;
		//客户ID
		private string _CustomerID;

		/// <summary>
		/// The three DateTime fields are non-nullable, so an Orders instance whose dates were never
		/// set holds DateTime.MinValue in each of them.
		/// </summary>
		private int _EmployeeID;
		private DateTime _OrderDate;
		private DateTime _RequiredDate;
		private DateTime _ShippedDate;
		private int _ShipVia;
		private decimal _Freight;
		private string _ShipName;
		private string _ShipAddress;
		private string _ShipCity;
		private string _ShipRegion;
		private string _ShipPostalCode;
		private string _ShipCountry;

		//主键
		[KeyField("OrderID", "Int32")]
		public int OrderID
		{
			get{ return _OrderID; }
			set{ _OrderID = value; }
		}

		//属性
		[DataField("CustomerID", "StringFixedLength")]
		public string CustomerID
		{
			// CustomerID is a string tagged "StringFixedLength", the same tag that
			// CustomerCustomerDemo gives its CustomerID.
			get{ return _CustomerID; }
			set{ _CustomerID = value; }
		}

		//属性
		[DataField("EmployeeID", "Int32")]
		public int EmployeeID
		{
			get{ return _EmployeeID; }
			set{ _EmployeeID = value; }
		}
		//属性
		[DataField("OrderDate", "DateTime")]
		public DateTime OrderDate
		{
			get{ return _OrderDate; }
			set{ _OrderDate = value; }
		}
		//属性
		[DataField("RequiredDate", "DateTime")]
		public DateTime RequiredDate
		{
			get{ return _RequiredDate; }
			set{ _RequiredDate = value; }
		}
		//属性
		[DataField("ShippedDate", "DateTime")]
		public DateTime ShippedDate
		{
			get{ return _ShippedDate; }
			set{ _ShippedDate = value; }
		}
		//属性
		[DataField("ShipVia", "Int32")]
		public int ShipVia
		{
			get{ return _ShipVia; }
			set{ _ShipVia = value; }
		}
		//属性
		[DataField("Freight", "Currency")]
		public decimal Freight
		{
			get{ return _Freight; }
			set{ _Freight = value; }
		}
		//属性
		[DataField("ShipName", "String")]
		public string ShipName
		{
			get{ return _ShipName; }
			set{ _ShipName = value; }
		}
		//属性
		[DataField("ShipAddress", "String")]
		public string ShipAddress
		{
			get{ return _ShipAddress; }
			set{ _ShipAddress = value; }
		}
		//属性
		[DataField("ShipCity", "String")]
		public string ShipCity
		{
			get{ return _ShipCity; }
			set{ _ShipCity = value; }
		}
		//属性
		[DataField("ShipRegion", "String")]
		public string ShipRegion
		{
			get{ return _ShipRegion; }
			set{ _ShipRegion = value; }
		}
		//属性
		[DataField("ShipPostalCode", "String")]
		public string ShipPostalCode
		{
			get{ return _ShipPostalCode; }
			set{ _ShipPostalCode = value; }
		}
		//属性
		[DataField("ShipCountry", "String")]
		public string ShipCountry
		{
			get{ return _ShipCountry; }
			set{ _ShipCountry = value; }
		}
	}

	/// <summary>
	/// CustomerDemographics Table Class
	/// </summary>
	[DataTable("CustomerDemographics")]
	public class CustomerDemographics
	{
		/// <summary>
		/// CustomerDemographics is keyed by a string, CustomerTypeID, rather than an int, and a new
		/// instance holds null in it until set.
		/// </summary>
		private string _CustomerTypeID;
		private string _CustomerDesc;

		//主键
		[KeyField("CustomerTypeID", "StringFixedLength", false)]
		public string CustomerTypeID
		{
			get{ return _CustomerTypeID; }
			set{ _CustomerTypeID = value; }
		}
		//属性
		[DataField("CustomerDesc", "String")]
		public string CustomerDesc
		{
			get{ return _CustomerDesc; }
			set{ _CustomerDesc = value; }
		}
	}

	/// <summary>
	/// EmployeeTerritories Table Class
	/// </summary>
	[DataTable("EmployeeTerritories")]
	public class EmployeeTerritories
	{
		//主键
		int _EmployeeID;
		/// <summary>
		/// These fields have no access modifier, so by C# default they are private, like the
		/// explicitly private fields in the classes above.
		/// </summary>
		string _TerritoryID;

		/// <summary>
		/// Every column of EmployeeTerritories is part of its key: both of its properties carry
		/// KeyField and it has no DataField at all.
		/// </summary>
		[KeyField("EmployeeID", "Int32", false)]
		public int EmployeeID
		{
			get{ return _EmployeeID; }
			set{ _EmployeeID = value; }
		}
		//属性
		[KeyField("TerritoryID", "String", false)]
		public string TerritoryID
		{
			get{ return _TerritoryID; }
			set{ _TerritoryID = value; }
		}
	}

	/// <summary>
	/// Territories Table Class
	/// </summary>
	[DataTable("Territories")]
	public class Territories
	{
		string _TerritoryID;
		string _TerritoryDescription;
		//region
		int _RegionID;

		/// <summary>
		/// TerritoryID is tagged "String", as in EmployeeTerritories, while TerritoryDescription
		/// below is tagged "StringFixedLength".
		/// </summary>
		[KeyField("TerritoryID", "String", false)]
		public string TerritoryID
		{
			get{ return _TerritoryID; }
			set{ _TerritoryID = value; }
		}
		//属性
		[DataField("TerritoryDescription", "StringFixedLength")]
		public string TerritoryDescription
		{
			get{ return _TerritoryDescription; }
			set{ _TerritoryDescription = value; }
		}
		//属性
		[DataField("RegionID", "Int32")]
		public int RegionID
		{
			// RegionID has the same column name and "Int32" tag as the key of Region declared
			// further down.
			get{ return _RegionID; }
			set{ _RegionID = value; }
		}
	}

	/// <summary>
	/// CustomerCustomerDemo Table Class
	/// </summary>
	[DataTable("CustomerCustomerDemo")]
	public class CustomerCustomerDemo
	{
		/// <summary>
		/// CustomerCustomerDemo likewise holds only two key columns. It pairs a CustomerID, tagged
		/// as in Orders, with a CustomerTypeID, tagged as in CustomerDemographics.
		/// </summary>
		string _CustomerID;
		string _CustomerTypeID;

		//主键
		[KeyField("CustomerID", "StringFixedLength", false)]
		public string CustomerID
		{
			get{ return _CustomerID; }
			set{ _CustomerID = value; }
		}
		//属性
		[KeyField("CustomerTypeID", "StringFixedLength", false)]
		public string CustomerTypeID
		{
			get{ return _CustomerTypeID; }
			set{ _CustomerTypeID = value; }
		}
	}
    
	/// <summary>
	/// Region Table Class
	/// </summary>
	[DataTable("Region")]
	public class Region
	{
		int _RegionID;
		string _RegionDescription;

		//主键
		[KeyField("RegionID", "Int32", false)]
		public int RegionID
		{
			// Region.RegionID passes false as a third KeyField argument, unlike the two-argument
			// keys of Products and Orders.
			get{ return _RegionID; }
			set{ _RegionID = value; }
		}
		//属性
		[DataField("RegionDescription", "StringFixedLength")]
		public string RegionDescription
		{
			get{ return _RegionDescription; }
			set{ _RegionDescription = value; }
		}
	}
}

/// <summary>
/// EmptyModel 的摘要说明。
/// </summary>
public class EmptyModel
{
	/// <summary>
	/// EmptyModel sits outside the SQL2KDemo.Model namespace, in the global namespace. It has no
	/// DataTable attribute and no fields, and its constructor does nothing.
	/// </summary>
	public EmptyModel()
	{
	}
}
