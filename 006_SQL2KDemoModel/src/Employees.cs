/*
 * Holds one Employees row as pass-through properties over private fields, with Keel.ORM attributes
 * tagging each property with a column name and type-name string. EmployeeID is the KeyField; the
 * rest are DataFields covering strings, two DateTime values, an Int32 ReportsTo and a Binary
 * photo. Value-type properties can never be null, so an unset value and a stored default look the
 * same.
 */
using Keel.ORM;
namespace SQL2KDemo.Model
{
    [DataTable("Employees")]
    public class Employees
    {
        #region Declaration 
        private int _EmployeeID;
        private string _LastName;
        private string _FirstName;
        private string _Title;
        private string _TitleOfCourtesy;
        /// <summary>
        /// DateTime is a value type, so until assigned BirthDate holds DateTime.MinValue rather
        /// than null; HireDate behaves the same way.
        /// </summary>
        private System.DateTime _BirthDate;
        private System.DateTime _HireDate;
        private string _Address;
        private string _City;
        private string _Region;
        private string _PostalCode;
        private string _Country;
        private string _HomePhone;
        private string _Extension;
        /// <summary>
        /// Tagged "Binary"; the getter and setter pass the array reference through without copying,
        /// so caller edits to its elements show in the entity.
        /// </summary>
        private byte[] _Photo;
        private string _Notes;
        /// <summary>
        /// ReportsTo is an int, not a nullable int, so a missing value can only show up as 0, the
        /// default when it is never set.
        /// </summary>
        private int _ReportsTo;
        /// <summary>
        /// PhotoPath is a separate string from the Photo bytes; neither setter reads or updates the
        /// other.
        /// </summary>
        private string _PhotoPath;
        #endregion
        #region Field Access Members 
        /// <summary>
        /// The only KeyField in this class; an unassigned key holds the int default of 0.
        /// </summary>
        [KeyField("EmployeeID", "Int32")]
        public int EmployeeID
        {
            get { return _EmployeeID; }
            set { _EmployeeID = value; }
        }

        [DataField("LastName", "String")]
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        [DataField("FirstName", "String")]
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        [DataField("Title", "String")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [DataField("TitleOfCourtesy", "String")]
        public string TitleOfCourtesy
        {
            get { return _TitleOfCourtesy; }
            set { _TitleOfCourtesy = value; }
        }

        [DataField("BirthDate", "DateTime")]
        public System.DateTime BirthDate
        {
            get { return _BirthDate; }
            set { _BirthDate = value; }
        }

        [DataField("HireDate", "DateTime")]
        public System.DateTime HireDate
        {
            get { return _HireDate; }
            set { _HireDate = value; }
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

        [DataField("HomePhone", "String")]
        public string HomePhone
        {
            get { return _HomePhone; }
            set { _HomePhone = value; }
        }

        [DataField("Extension", "String")]
        public string Extension
        {
            get { return _Extension; }
            set { _Extension = value; }
        }

        [DataField("Photo", "Binary")]
        public byte[] Photo
        {
            get { return _Photo; }
            set { _Photo = value; }
        }

        [DataField("Notes", "String")]
        public string Notes
        {
            get { return _Notes; }
            set { _Notes = value; }
        }

        /// <summary>
        /// Tagged "Int32", the same type name used for the EmployeeID key.
        /// </summary>
        [DataField("ReportsTo", "Int32")]
        public int ReportsTo
        {
            get { return _ReportsTo; }
            set { _ReportsTo = value; }
        }

        [DataField("PhotoPath", "String")]
        public string PhotoPath
        {
            get { return _PhotoPath; }
            set { _PhotoPath = value; }
        }

        #endregion
    }
}
