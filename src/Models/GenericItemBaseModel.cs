/*
 * Base model for records that describe their own columns. Each object keeps a list of field names
 * with type tags, plus table names and primary-key details that subclasses fill in from their
 * constructors. The typed Get and Set methods take a field name; here setters do nothing and
 * getters return 0, "" or false, and subclasses override them to map a name to a property. With
 * GetFieldType, generic code can read or write any registered field by name once it knows its tag.
 */
using System.Collections.Generic;

#nullable enable
namespace BelraTro.Models {

public class GenericItemBase {

    public static int mg_nCloseDelay = 10;

    public string m_sAPITableName;
    public string m_sTableName;
    public bool m_isCustomfieldTable;
    public string m_sHumanReadableName;
    public string m_sHumanReadablePluralName;

    public string m_sPrimaryKeyFieldName;
    public string m_sPrimaryKeyFieldType;
    public string m_sRadiusSyncTableName;

    public List<GenericItemFields>? m_vsFields;

    public GenericItemBase () {
    }

    /// <summary>
    /// Creates the list on first use, so it stays null until a field is registered. Names are not
    /// checked, so a repeated name adds a second entry.
    /// </summary>
    public void AddField(string sFieldName, string sFieldType) {
        GenericItemFields oField = new GenericItemFields();

        if (m_vsFields == null) {
            m_vsFields = new List<GenericItemFields>();
        }

        if (m_vsFields != null) {
            oField.sFieldName = sFieldName;
            oField.sFieldType = sFieldType;

            m_vsFields.Add(oField);
            }
    }

    
         /// <summary>
         /// Scans in registration order and returns the first matching tag, so a name registered as
         /// "int" yields "int", and an unknown name yields "". A GenericItem always has a list by
         /// this point, because its constructor registers ID.
         /// </summary>
         public string GetFieldType ( string sName ) 
        {
            int nIndex = 0;

            int nItemCount = m_vsFields.Count;

            for ( nIndex = 0; nIndex < nItemCount; nIndex++ ) {
                if ( m_vsFields [nIndex].sFieldName.CompareTo ( sName ) == 0 ) {
                    return m_vsFields [nIndex].sFieldType;
                }
            }

            return "";
        }


        public virtual void SetDoubleValue ( string sName, double dbValue ) 
        {
        }

        public virtual void SetInt32Value ( string sName, int nValue ) 
        {
        }

        public virtual void SetInt64Value ( string sName, long lValue ) 
        {
        }

        public virtual void SetStringValueInh ( string sName, string sValue ) 
        {
        }

        public virtual void SetBoolValue ( string sName, bool bValue ) 
        {
        }

        public virtual long GetInt64Value ( string sName ) 
        {
            return 0;
        }

        public virtual double GetDoubleValue ( string sName ) 
        {
            return 0;
        }

        public virtual int GetInt32Value ( string sName ) 
        {
            return 0;
        }

        public virtual string GetStringValueInh ( string sName ) 
        {
            return "";
        }

        public virtual bool GetBoolValue ( string sName ) 
        {
            return false;
        }


          public virtual void ConvertDates() 
        {
        }
}

public class GenericItemFields {

    public GenericItemFields () {
    }

    

    public string? sFieldName { get; set; }
    public string? sFieldType { get; set; }

}
}
