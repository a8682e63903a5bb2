using Newtonsoft.Json;
using BelraTro.Helpers;
using SQLite;
using System;
using System.Collections.Generic;

namespace BelraTro.Models
{
    /// <summary>
    /// The payment method data model class
    /// </summary>
    public class PaymentMethod : GenericItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentMethod" /> class.
        /// </summary>
        public PaymentMethod()
        {
            // The local, server and sync table names are all set to "PaymentMethod".
            this.m_sTableName = "PaymentMethod";
            this.m_sAPITableName = "PaymentMethod";
            this.m_sHumanReadableName = "Payment Method";
            this.m_sHumanReadablePluralName = "Payment Methods";
            // The sync table name copies the server table name set two lines above, so it must
            // stay after that line.
            this.m_sRadiusSyncTableName = m_sAPITableName;
            this.m_isCustomfieldTable = false;
            this.Identifier = "";
            this.Name = "";
            // DisplaySequence, CertifiedFunds and NotationRequired start at 0. The last two are
            // used as 0/1 flags held in ints.
            DisplaySequence = 0;
            this.CertifiedFunds = 0;
            this.NotationRequired = 0;
            this.NotationName = "";
            this.NotationFormat = "";
            this.TimeModified = "";
            this.ITimeModified = 0;
            this.IsDeleted = 0;
            this.SyncPending = 0;
            this.IsActive = 0;

            // Every name registered here must have a matching branch in the getters and setters,
            // or it is served by the base class.
            AddField("Identifier", "string");
            AddField("Name", "string");
            AddField("DisplaySequence", "int");
            AddField("CertifiedFunds", "int");
            AddField("NotationRequired", "int");
            AddField("NotationName", "string");
            AddField("NotationFormat", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("IsActive", "int");
            AddField("SyncPending", "int");
            // The list is empty, so payment methods declare no dependent record types.
            this.Children = new List<Type>();
        }

        /// <summary>
        /// Sets the double value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="dbValue">The database value.</param>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Sets the int32 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="nValue">The n value.</param>
        public override void SetInt32Value(string sName, int nValue)
        {
            // The six int fields are all checked with no early return. The base setter still
            // receives every name.
            if (sName.CompareTo("DisplaySequence") == 0)
            {
                this.DisplaySequence = nValue;
            }
            if (sName.CompareTo("CertifiedFunds") == 0)
            {
                this.CertifiedFunds = nValue;
            }
            if (sName.CompareTo("NotationRequired") == 0)
            {
                this.NotationRequired = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                this.IsDeleted = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                this.IsActive = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                this.SyncPending = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Sets the int64 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="lValue">The l value.</param>
        public override void SetInt64Value(string sName, long lValue)
        {
            // ITimeModified is the only "long" field on this record.
            if (sName.CompareTo("ITimeModified") == 0)
            {
                this.ITimeModified = lValue;
            }
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Sets the string value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="sValue">The s value.</param>
        public override void SetStringValue(string sName, string sValue)
        {
            // Identifier, Name, NotationName, NotationFormat and TimeModified are the only string
            // fields handled here.
            if (sName.CompareTo("Identifier") == 0)
            {
                this.Identifier = sValue;
            }
            if (sName.CompareTo("Name") == 0)
            {
                this.Name = sValue;
            }
            if (sName.CompareTo("NotationName") == 0)
            {
                this.NotationName = sValue;
            }
            if (sName.CompareTo("NotationFormat") == 0)
            {
                this.NotationFormat = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                this.TimeModified = sValue;
            }

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override string GetStringValue(string sName)
        {
            // The string getter mirrors the string setter field for field.
            if (sName.CompareTo("Identifier") == 0)
            {
                return this.Identifier;
            }
            if (sName.CompareTo("Name") == 0)
            {
                return this.Name;
            }
            if (sName.CompareTo("NotationName") == 0)
            {
                return this.NotationName;
            }
            if (sName.CompareTo("NotationFormat") == 0)
            {
                return this.NotationFormat;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return this.TimeModified;
            }

            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Gets the double value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// Gets the int32 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override int GetInt32Value(string sName)
        {
            // The int getter returns the same six fields the int setter stores.
            if (sName.CompareTo("DisplaySequence") == 0)
            {
                return this.DisplaySequence;
            }
            if (sName.CompareTo("CertifiedFunds") == 0)
            {
                return this.CertifiedFunds;
            }
            if (sName.CompareTo("NotationRequired") == 0)
            {
                return this.NotationRequired;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return this.IsDeleted;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return this.SyncPending;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                return this.IsActive;
            }
            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Gets the int64 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return this.ITimeModified;
            }
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Converts the dates.
        /// </summary>
        public override void ConvertDates()
        {
            // This recomputes ITimeModified from the text TimeModified, overwriting any value set
            // through SetInt64Value.
            this.ITimeModified = LQDate.GetInt64TicksFromDateTime(this.TimeModified);
        }

        /// <summary>
        /// Updateds the calc.
        /// </summary>
        /// <returns></returns>
        public string UpdatedCalc()
        {
            // This formats from the ticks, so it is current only after ConvertDates.
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }
        /// <summary>
        /// Checks the no duplicates.
        /// </summary>
        /// <param name="typesList">The types list.</param>
        /// <param name="typesListInsert">The types list insert.</param>
        /// <returns></returns>
        public static List<PaymentMethod> CheckNoDuplicates(List<PaymentMethod> typesList, ref List<PaymentMethod> typesListInsert)
        {
            // This splits typesList in two. Items that share at least one of the compared key values
            // with any stored row are returned; all others are appended to typesListInsert.
            List<PaymentMethod> typesListNoDuplicates = new List<PaymentMethod>();
            // The stored rows come from MainDefinitions.ReceivePaymentDB. Going through object
            // forces a runtime cast, which throws InvalidCastException if GetItems does not
            // actually return a List<PaymentMethod>.
            List<PaymentMethod> dbPM = (List<PaymentMethod>)(object)MainDefinitions.ReceivePaymentDB.GetItems();
            // A null insert list returns an empty list without examining typesList, so nothing is
            // sorted into either group. The database read above has already happened by then.
            if (typesListInsert == null)
            {
                return new List<PaymentMethod>();
            }
            // A null typesList throws here. An empty typesList returns an empty list and leaves
            // typesListInsert unchanged.
            foreach (PaymentMethod pm in typesList)
            {
                // The flag is reset for each incoming item, and every stored row is scanned
                // without stopping at the first match.
                bool bSameUnique = false;
                foreach (PaymentMethod dbpm in dbPM)
                {
                    // A match on any key field (ID, Identifier or Name) sets the flag. These
                    // Equals calls throw if the incoming item's string field is null.
                    if (pm.ID.Equals(dbpm.ID)) { bSameUnique = true; }
                    if (pm.Identifier.Equals(dbpm.Identifier)) { bSameUnique = true; }
                    if (pm.Name.Equals(dbpm.Name)) { bSameUnique = true; }
                }
                // Duplicates are returned, and only non-duplicates are added to the caller's
                // insert list. The caller sees the second group through the ref parameter.
                if (bSameUnique)
                {
                    typesListNoDuplicates.Add(pm);
                    continue;
                }
                // Items are appended in input order to whatever the insert list already holds.
                // Nothing checks for repeats inside typesList itself.
                typesListInsert.Add(pm);
            }
            return typesListNoDuplicates;
        }

        #region Persistent properties
        public string Identifier { get; set; }
        public string Name { get; set; }
        public int DisplaySequence { get; set; }
        /// <summary>
        /// CertifiedFunds and NotationRequired are ints holding 0 or 1, registered as "int".
        /// </summary>
        public int CertifiedFunds { get; set; }
        public int NotationRequired { get; set; }
        public string NotationName { get; set; }
        public string NotationFormat { get; set; }
        public string TimeModified { get; set; }
        public Int64 ITimeModified { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        #endregion

        #region Others
        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        [Ignore]
        public List<Type> Children { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is put.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is put; otherwise, <c>false</c>.
        /// </value>
        [Ignore]
        public bool IsPut
        {
            // This always returns true.
            get
            {
                return true;
            }
        }
        #endregion
    }
}
