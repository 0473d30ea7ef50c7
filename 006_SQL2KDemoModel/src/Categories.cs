/*
 * Holds one Categories row in plain get/set properties, with Keel.ORM attributes giving the table
 * name and, per property, a column name and type-name string; CategoryID alone is the KeyField.
 */
using Keel.ORM;
namespace SQL2KDemo.Model
{
    [DataTable("Categories")]
    public class Categories
    {
        #region Declaration 
        private int _CategoryID;
        private string _CategoryName;
        private string _Description;
        /// <summary>
        /// Tagged "Binary"; the getter returns this same array reference, so edits a caller makes
        /// to its elements change the entity.
        /// </summary>
        private byte[] _Picture;
        #endregion
        #region Field Access Members 
        [KeyField("CategoryID", "Int32")]
        public int CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }

        [DataField("CategoryName", "String")]
        public string CategoryName
        {
            get { return _CategoryName; }
            set { _CategoryName = value; }
        }

        [DataField("Description", "String")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [DataField("Picture", "Binary")]
        public byte[] Picture
        {
            get { return _Picture; }
            set { _Picture = value; }
        }

        #endregion
    }
}
