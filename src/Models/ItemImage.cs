/*
 * ItemImage is a row model for an image attached to an item, with the image content held as a
 * Base64 string in Base64Data. Like the other models, its constructor registers typed columns, and
 * its name-keyed get/set overrides read and write those columns, deferring any name they don't
 * know to GenericItem. ConvertDates and UpdatedCalc convert between the TimeModified text and the
 * long ITimeModified. ItemImageServer carries the same image values plus an ID as plain
 * properties.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using SQLite;
using System.ComponentModel.DataAnnotations.Schema;

namespace BelraTro.Models
{
    public class ItemImage : GenericItem
    {
        /// <summary>
        /// Names the tables, sets non-null defaults and registers ten columns. Its readable names
        /// ("Item Image", "Item Images") differ from the table name, unlike Item's.
        /// </summary>
        public ItemImage ()
        {
            m_sTableName = "ItemImage";
            m_sAPITableName = "ItemImage";
            
            m_sHumanReadableName = "Item Image";
            m_sHumanReadablePluralName = "Item Images";
            // Taken from m_sTableName rather than m_sAPITableName, but both are "ItemImage", so
            // the value is the same.
            m_sRadiusSyncTableName = m_sTableName;
            m_isCustomfieldTable = false;

            //valuetype - empty string/list;
            //objecttype - null;
            //intValue - 0;
            Identifier = "";
            Description  = "";
            FileName = "";
            FolderMainId = "";
            ItemId = "";
            // The whole image is kept in this one string column; it starts empty, not null.
            Base64Data = "";
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;

            AddField("Identifier", "string");
            AddField("Description", "string");
            AddField("FileName", "string");
            AddField("FolderMainId", "string");
            AddField("ItemId", "string");
            AddField("Base64Data", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
        }

        /// <summary>
        /// No double columns, so this only forwards to the base.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {

            base.SetDoubleValue(sName, dbValue);
        }
        /// <summary>
        /// Example: SetInt32Value("IsDeleted", 1) sets IsDeleted and then forwards ("IsDeleted", 1)
        /// to the base; any other name changes nothing here.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;

            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// Each name is checked exactly and case-sensitively, and the pair is always forwarded to
        /// the base afterwards. A changed TimeModified leaves ITimeModified stale until
        /// ConvertDates runs.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;
            if (sName.CompareTo("Description") == 0)
                Description = sValue;
            if (sName.CompareTo("FileName") == 0)
                FileName = sValue;
            if (sName.CompareTo("FolderMainId") == 0)
                FolderMainId = sValue;
            if (sName.CompareTo("ItemId") == 0)
                ItemId = sValue;
            if (sName.CompareTo("Base64Data") == 0)
                Base64Data = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;

            base.SetStringValue(sName, sValue);
        }
        /// <summary>
        /// Returns on the first match; names not listed, including the int and long columns, are
        /// answered by the base.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Identifier") == 0)
                return Identifier;
            if (sName.CompareTo("Description") == 0)
                return Description;
            if (sName.CompareTo("FileName") == 0)
                return FileName;
            if (sName.CompareTo("FolderMainId") == 0)
                return FolderMainId;
            if (sName.CompareTo("ItemId") == 0)
                return ItemId;
            if (sName.CompareTo("Base64Data") == 0)
                return Base64Data;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
         
            return base.GetDoubleValue(sName);
        }
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
           
            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Refreshes ITimeModified from the TimeModified text through LQDate; run it after
        /// TimeModified changes.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);

        }

        /// <summary>
        /// Reads only ITimeModified, so the result follows the last ConvertDates or SetInt64Value,
        /// starting from 0.
        /// </summary>
        public string UpdatedCalc()
        {
            return BelraTro.Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }


        public string Identifier { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// DataAnnotations ForeignKey attribute naming ItemId, the link from the image to its item.
        /// </summary>
        [ForeignKey("ItemId")]
        public string ItemId { get; set; }
        public string FolderMainId { get; set; }
        public string Base64Data { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        /// <summary>
        /// In-memory link to the owning item, excluded from the table by [Ignore].
        /// </summary>
        [Ignore]
        public Item ParentModel { get; set; }

        [Ignore]
        public bool IsPut
        {
            get { return true; }
        }

    }

    /// <summary>
    /// Plain property bag with an ID and the image's values, but none of ItemImage's SyncPending or
    /// ITimeModified.
    /// </summary>
    public class ItemImageServer
    {
        /// <summary>
        /// Sets nothing, so every string property starts null and IsDeleted starts at 0, unlike
        /// ItemImage's empty-string defaults.
        /// </summary>
        public ItemImageServer()
        {
        }
   

        public string ID { get; set; }
        public string Identifier { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public string ItemId { get; set; }
        public string FolderMainId { get; set; }
        public string Base64Data { get; set; }
        public string TimeModified { get; set; }

        public int IsDeleted { get; set; }

    }

}
