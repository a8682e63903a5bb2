/*
 * Base record for the SQLite models, keyed by a string ID that its constructor registers as the
 * primary-key field with a "string" type tag.
 */
namespace BelraTro.Models
{
using SQLite;

public class GenericItem : GenericItemBase {

        /// <summary>
        /// sqlite-net keys the table on ID, so Insert fails on a repeated ID and Update finds the
        /// row to change by it.
        /// </summary>
        [PrimaryKey]
        public string ID { get; set; }
        public GenericItem() {
            ID = "";
            AddField("ID", "string");

            m_sPrimaryKeyFieldName = "ID";
            m_sPrimaryKeyFieldType = "string";
        }

        /// <summary>
        /// After setting ID, the call still reaches SetStringValueInh, which does nothing in the
        /// base.
        /// </summary>
        public virtual void SetStringValue ( string sName, string sValue ) 
        {
            if (sName.CompareTo("ID") == 0) {
                ID = sValue;
            }
            
            base.SetStringValueInh (sName, sValue);
        }

        public virtual string GetStringValue ( string sName ) 
        {
            if (sName.CompareTo("ID") == 0) {
                return ID;
            }

            return base.GetStringValueInh (sName);
        }

    }
}
