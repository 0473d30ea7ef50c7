/*
 * Holds one Customers row: eleven string properties, each passing straight through to a private
 * field, tagged with Keel.ORM attributes giving a column name and type-name string. CustomerID is
 * the KeyField and, unlike the Int32 keys of the other entities here, is a string tagged
 * "StringFixedLength" with an extra false argument. The setters do no validation or trimming, so
 * whatever is assigned, null included, is what gets stored.
 */
using Keel.ORM;
namespace SQL2KDemo.Model
{
    [DataTable("Customers")]
    public class Customers
    {
        #region Declaration 
        /// <summary>
        /// Starts as null until set, because no constructor assigns it.
        /// </summary>
        private string _CustomerID;
        private string _CompanyName;
        private string _ContactName;
        private string _ContactTitle;
        private string _Address;
        private string _City;
        /// <summary>
        /// Like every string field here, Region stays null if it is never assigned.
        /// </summary>
        private string _Region;
        private string _PostalCode;
        private string _Country;
        private string _Phone;
        private string _Fax;
        #endregion
        #region Field Access Members 
        /// <summary>
        /// The third argument, false, appears only on this key; every other KeyField use in these
        /// entities passes just a name and a type.
        /// </summary>
        [KeyField("CustomerID", "StringFixedLength", false)]
        public string CustomerID
        {
            get { return _CustomerID; }
            set { _CustomerID = value; }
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

        #endregion
    }
}
