/*
 * Item is a row model for an item, read and written through sqlite-net. Its constructor names its
 * tables, gives every property a default and registers each column name with a type tag. The typed
 * get and set overrides then let generic code reach any column by name, and they hand any name
 * they don't recognise to GenericItem. TimeModified holds the modification time as text,
 * ConvertDates derives the long ITimeModified from it, and UpdatedCalc turns that long back into
 * text. ItemServer mirrors most of Item's values plus an ID, as plain properties with no
 * name-based access.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace BelraTro.Models
{
    public class Item : GenericItem
    {
      
        /// <summary>
        /// Sets the table names, gives every property a non-null default and registers the columns,
        /// then lists the child record types. The AddField type tags line up with the overrides
        /// below; for example, TaxRate is tagged "double" and is handled by Get/SetDoubleValue.
        /// TimeCreated is tagged "DateTime" but no override here handles it, so name-based access
        /// to it reaches only the base.
        /// </summary>
        public Item()
        {
            
            m_sTableName = "Item";
            m_sAPITableName = "Item";
            
            m_sHumanReadableName = "Item";
            m_sHumanReadablePluralName = "Items";
            // Sync table name is copied from the API table name, so all three names end up as
            // "Item".
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            //valuetype - empty string/list;
            //objecttype - null;
            //intValue - 0;
            FullName = "";
            Name  = "";
            SalesDescription = "";
            PreferredVendorId ="";
            PreferredVendor ="";
            UnitOfMeasureId ="";
            IsActive = 0;
            Identifier ="";
            SyncPending = 0;
            IsDeleted = 0;
            TimeModified ="";
            PartNumber ="";
            ITimeModified =0;
            TaxRate =0;
            DiscountRate =0;
            DiscountRatePercent =0;
            SalesTaxCode ="";
            SalesTaxCodeId ="";
            Type ="";
            Taxable =0;
            ParentId="";
            // Stamped with the current UTC time when the object is built; none of the name-based
            // setters here change it afterwards.
            TimeCreated = DateTime.UtcNow;
            SalesPrice=0;
            TypeId="";
            QuantityOnOrder=0;
            FamilyCode1="";
            FamilyCode2="";
            ItemCount=0;
            UPC="";

            AddField("FullName", "string");
            AddField("Identifier", "string");
            AddField("Name", "string");
            AddField("SalesDescription", "string");
            AddField("PreferredVendor", "string");
            AddField("PreferredVendorId", "string");
            AddField("UnitOfMeasureId", "string");
            AddField("SyncPending", "int");
            AddField("IsDeleted", "int");
            AddField("IsActive", "int");
            AddField("TimeModified", "string");
            AddField("PartNumber", "string");
            AddField("ITimeModified", "long");
            AddField("TaxRate", "double");
            AddField("DiscountRate", "double");
            AddField("DiscountRatePercent", "double");
            AddField("SalesTaxCode", "string");
            AddField("SalesTaxCodeId", "string");
            AddField("Type", "string");
            AddField("Taxable", "int");
            AddField("ParentId", "string");
            AddField("TypeId", "string");
            AddField("TimeCreated", "DateTime");
            AddField("SalesPrice", "double");
            AddField("QuantityOnOrder", "double");
            AddField("FamilyCode1", "string");
            AddField("FamilyCode2", "string");
            AddField("ItemCount", "int");
            AddField("UPC", "string");

            // Holds types, not instances: these are the record kinds treated as children of an
            // item.
            Children = new List<Type>
            {
                typeof(ItemCustomFieldsData),
                typeof(ItemImage),
                typeof(ItemType),
                typeof(ItemSite)
            };
        }

        /// <summary>
        /// Assigns dbValue to the matching double property and then always passes the same pair to
        /// the base, so a known name updates both. The checks are separate ifs, so every comparison
        /// runs. Matching is exact and case-sensitive: "taxrate" changes nothing here and goes only
        /// to the base. A null sName throws at the first CompareTo.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("TaxRate") == 0)
                TaxRate = dbValue;
            if (sName.CompareTo("DiscountRate") == 0)
                DiscountRate = dbValue;
            if (sName.CompareTo("DiscountRatePercent") == 0)
                DiscountRatePercent = dbValue;
            if (sName.CompareTo("SalesPrice") == 0)
                SalesPrice = dbValue;
            if (sName.CompareTo("QuantityOnOrder") == 0)
                QuantityOnOrder = dbValue;

            base.SetDoubleValue(sName, dbValue);
        }
        /// <summary>
        /// Example: SetInt32Value("Taxable", 1) sets Taxable to 1 and then calls
        /// base.SetInt32Value("Taxable", 1). SetInt32Value("SalesPrice", 5) matches nothing here,
        /// because SalesPrice is a double column, so only the base sees it.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsActive") == 0)
                IsActive = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("Taxable") == 0)
                Taxable = nValue;
            if (sName.CompareTo("ItemCount") == 0)
                ItemCount = nValue;

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Sets the tick value directly; it doesn't touch TimeModified, so the two can disagree
        /// until ConvertDates runs again.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// Setting "TimeModified" here changes only the text; ITimeModified keeps its old value
        /// until ConvertDates is called. A null sValue is stored as is, replacing the empty-string
        /// default.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("FullName") == 0)
                FullName = sValue;
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;
            if (sName.CompareTo("Name") == 0)
                Name = sValue;
            if (sName.CompareTo("SalesDescription") == 0)
                SalesDescription = sValue;
            if (sName.CompareTo("PreferredVendor") == 0)
                PreferredVendor = sValue;
            if (sName.CompareTo("PreferredVendorId") == 0)
                PreferredVendorId = sValue;
            if (sName.CompareTo("UnitOfMeasureId") == 0)
                UnitOfMeasureId = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;
            if (sName.CompareTo("PartNumber") == 0)
                PartNumber = sValue;
            if (sName.CompareTo("SalesTaxCode") == 0)
                SalesTaxCode = sValue;
            if (sName.CompareTo("SalesTaxCodeId") == 0)
                SalesTaxCodeId = sValue;
            if (sName.CompareTo("Type") == 0)
                Type = sValue;
            if (sName.CompareTo("ParentId") == 0)
                ParentId = sValue;
            if (sName.CompareTo("TypeId") == 0)
                TypeId = sValue;
            if (sName.CompareTo("FamilyCode1") == 0)
                FamilyCode1 = sValue;
            if (sName.CompareTo("FamilyCode2") == 0)
                FamilyCode2 = sValue;
            if (sName.CompareTo("UPC") == 0)
                UPC = sValue;

            base.SetStringValue(sName, sValue);
        }
        /// <summary>
        /// Returns on the first match, so the base is never asked about these names; any other name
        /// returns whatever the base gives. Because matching is case-sensitive, "name" falls
        /// through to the base rather than returning Name.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("FullName") == 0)
                return FullName;
            if (sName.CompareTo("Identifier") == 0)
                return Identifier;
            if (sName.CompareTo("Name") == 0)
                return Name;
            if (sName.CompareTo("SalesDescription") == 0)
                return SalesDescription;
            if (sName.CompareTo("PreferredVendor") == 0)
                return PreferredVendor;
            if (sName.CompareTo("PreferredVendorId") == 0)
                return PreferredVendorId;
            if (sName.CompareTo("UnitOfMeasureId") == 0)
                return UnitOfMeasureId;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;
            if (sName.CompareTo("PartNumber") == 0)
                return PartNumber;
            if (sName.CompareTo("SalesTaxCode") == 0)
                return SalesTaxCode;
            if (sName.CompareTo("SalesTaxCodeId") == 0)
                return SalesTaxCodeId;
            if (sName.CompareTo("Type") == 0)
                return Type;
            if (sName.CompareTo("ParentId") == 0)
                return ParentId;
            if (sName.CompareTo("TypeId") == 0)
                return TypeId;
            if (sName.CompareTo("FamilyCode1") == 0)
                return FamilyCode1;
            if (sName.CompareTo("FamilyCode2") == 0)
                return FamilyCode2;
            if (sName.CompareTo("UPC") == 0)
                return UPC;

            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Example: GetDoubleValue("SalesPrice") returns SalesPrice at once.
        /// GetDoubleValue("Taxable") falls through to the base, since Taxable is stored as an int.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("TaxRate") == 0)
                return TaxRate;
            if (sName.CompareTo("DiscountRate") == 0)
                return DiscountRate;
            if (sName.CompareTo("DiscountRatePercent") == 0)
                return DiscountRatePercent;
            if (sName.CompareTo("SalesPrice") == 0)
                return SalesPrice;
            if (sName.CompareTo("QuantityOnOrder") == 0)
                return QuantityOnOrder;

            return base.GetDoubleValue(sName);
        }
        /// <summary>
        /// IsActive, IsDeleted, Taxable and SyncPending are 0/1-style ints rather than bools; only
        /// ItemCount is a count.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("IsActive") == 0)
                return IsActive;
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            if (sName.CompareTo("Taxable") == 0)
                return Taxable;
            if (sName.CompareTo("ItemCount") == 0)
                return ItemCount;

            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// ITimeModified is the only long column, so every other name goes to the base.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Overwrites ITimeModified with the value LQDate derives from the TimeModified text. Call
        /// it after TimeModified changes so the two stay in step; what an empty TimeModified yields
        /// is up to LQDate.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);

        }

        /// <summary>
        /// Works in the reverse direction of ConvertDates and reads only ITimeModified. Before
        /// ConvertDates or SetInt64Value has run, it reflects the constructor's 0.
        /// </summary>
        public string UpdatedCalc()
        {
            return BelraTro.Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }
        /// <summary>
        /// These auto-properties are the storage that the name-based overrides read and write.
        /// </summary>
        public string FullName { get; set; }  
        public string Name { get; set; }
        public string SalesDescription { get; set; }
        public string UnitOfMeasureId { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public string TimeModified { get; set; }
        /// <summary>
        /// Long form of TimeModified, filled by ConvertDates or directly through SetInt64Value.
        /// </summary>
        public long ITimeModified { get; set; }
        public string PreferredVendor { get; set; }
        public string PreferredVendorId { get; set; }
        public string PartNumber { get; set; }
        public double TaxRate { get; set; }
        public double DiscountRate { get; set; }
        public double DiscountRatePercent { get; set; }
        public string SalesTaxCode { get; set; }
        public string SalesTaxCodeId { get; set; }
        public int Taxable { get; set; }
        public string Type { get; set; }
        public string ParentId { get; set; }
        public DateTime TimeCreated { get; set; }
        public double SalesPrice { get; set; }
        public double QuantityOnOrder { get; set; }
        public string TypeId { get; set; }
        /// <summary>
        /// [Ignore] keeps the child type list out of the sqlite-net table.
        /// </summary>
        [Ignore]
        public List<Type> Children { get; set; }

        /// <summary>
        /// Always true and not a column, because [Ignore] excludes it.
        /// </summary>
        [Ignore]
        public bool IsPut
        {
            get { return true; }
        }

        public string FamilyCode1 { get; set; }
        public string FamilyCode2 { get; set; }
        public int ItemCount { get; set; }
        public string UPC { get; set; }

    }

    /// <summary>
    /// Plain property bag: it has an ID, and it has none of Item's SyncPending, ITimeModified,
    /// SalesPrice or SalesTaxCodeId.
    /// </summary>
    public class ItemServer
    {
        /// <summary>
        /// Gives the same kinds of defaults as Item (empty strings, zeros, current UTC
        /// TimeCreated), with ID starting empty.
        /// </summary>
        public ItemServer()
        {
            ID = "";
            Name  = "";
            SalesDescription = "";
            UnitOfMeasureId ="";
            Identifier ="";
            PreferredVendor ="";
            PreferredVendorId ="";
            TimeModified ="";
            PartNumber ="";
            FullName ="";
            SalesTaxCode ="";
            IsDeleted=0;
            DiscountRate=0;
            DiscountRatePercent=0;
            TaxRate=0;
            Taxable=0;
            Type ="";
            IsActive=0;
            TimeCreated = DateTime.UtcNow;
            ParentId="";
            TypeId="";
            QuantityOnOrder=0;
            FamilyCode1="";
            FamilyCode2="";
            ItemCount=0;
            UPC="";
    }

        public string SalesDescription { get; set; }
        public double DiscountRate { get; set; }
        public double DiscountRatePercent { get; set; }
        public string ID { get; set; }
        public string Identifier { get; set; }
        public string UnitOfMeasureId { get; set; }
        public int IsDeleted { get; set; }
        public string Type { get; set; }
        public string PartNumber { get; set; }
        public string FullName { get; set; }
        public string PreferredVendor { get; set; }
        public string PreferredVendorId { get; set; }
        public string SalesTaxCode { get; set; }
        public double TaxRate { get; set; }
        public int Taxable { get; set; }
        public string TimeModified { get; set; }
        public string Name { get; set; }
        public int IsActive { get; set; }
        public DateTime TimeCreated { get; set; }
        public string ParentId { get; set; }
        public string TypeId { get; set; }
        public double QuantityOnOrder { get; set; }
        public string FamilyCode1 { get; set; }
        public string FamilyCode2 { get; set; }
        public int ItemCount { get; set; }
        public string UPC { get; set; }

    }
}
