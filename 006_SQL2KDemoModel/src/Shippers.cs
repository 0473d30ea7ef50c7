/*
 * Holds one Shippers row: an Int32 ShipperID tagged as the KeyField and two string DataFields,
 * CompanyName and Phone, each stored in a private field with no checks in its setter.
 */
using Keel.ORM;
namespace SQL2KDemo.Model
{
    [DataTable("Shippers")]
    public class Shippers
    {
        #region Declaration 
        private int _ShipperID;
        private string _CompanyName;
        private string _Phone;
        #endregion
        #region Field Access Members 
        [KeyField("ShipperID", "Int32")]
        public int ShipperID
        {
            get { return _ShipperID; }
            set { _ShipperID = value; }
        }

        [DataField("CompanyName", "String")]
        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }

        [DataField("Phone", "String")]
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }

        #endregion
    }
}
