/*
 * Holds one Suppliers row as twelve pass-through properties over private fields, tagged with
 * Keel.ORM attributes that give each one a column name and type-name string. SupplierID is an
 * Int32 KeyField; the other eleven are String DataFields. The contact and address properties
 * repeat those on Customers, but the two classes share no base type, so a change to that set of
 * properties has to be made in each class separately.
 */
using Keel.ORM;
namespace SQL2KDemo.Model
{
    [DataTable("Suppliers")]
    public class Suppliers
    {
        #region Declaration 
        /// <summary>
        /// An int, so it reads 0 until assigned; the two-argument KeyField form matches the integer
        /// keys of Categories, Employees and Shippers.
        /// </summary>
        private int _SupplierID;
        private string _CompanyName;
        private string _ContactName;
        private string _ContactTitle;
        private string _Address;
        private string _City;
        private string _Region;
        private string _PostalCode;
        private string _Country;
        private string _Phone;
        private string _Fax;
        /// <summary>
        /// HomePage exists only here among these entities; like the other strings, it is stored as
        /// given and starts null.
        /// </summary>
        private string _HomePage;
        #endregion
        #region Field Access Members 
        [KeyField("SupplierID", "Int32")]
        public int SupplierID
        {
            get { return _SupplierID; }
            set { _SupplierID = value; }
        }

        [DataField("CompanyName", "String")]
        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }

        [DataField("ContactName", "String")]
        public string ContactName
        {
            get { return _ContactName; }
            set { _ContactName = value; }
        }

        [DataField("ContactTitle", "String")]
        public string ContactTitle
        {
            get { return _ContactTitle; }
            set { _ContactTitle = value; }
        }

        [DataField("Address", "String")]
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        [DataField("City", "String")]
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }

        [DataField("Region", "String")]
        public string Region
        {
            get { return _Region; }
            set { _Region = value; }
        }

        [DataField("PostalCode", "String")]
        public string PostalCode
        {
            get { return _PostalCode; }
            set { _PostalCode = value; }
        }

        [DataField("Country", "String")]
        public string Country
        {
            get { return _Country; }
            set { _Country = value; }
        }

        [DataField("Phone", "String")]
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }

        [DataField("Fax", "String")]
        public string Fax
        {
            get { return _Fax; }
            set { _Fax = value; }
        }

        [DataField("HomePage", "String")]
        public string HomePage
        {
            get { return _HomePage; }
            set { _HomePage = value; }
        }

        #endregion
    }
}
