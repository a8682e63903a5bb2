/*
 * Defines a user record on GenericItem's name-driven field model. The constructor sets the local,
 * API and sync table names, gives some of the text fields empty starting values and registers
 * thirty fields with type names. The typed Set overrides assign the matching property and then
 * always pass the name on to the base. The Get overrides return on a match and defer to the base
 * otherwise. ConvertDates turns the TimeModified text into ticks for ITimeModified, and
 * UpdatedCalc formats them back.
 */
using BelraTro.Helpers;
using SQLite;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BelraTro.Models
{
    public class User : GenericItem
    {
        /// <summary>
        /// MiddleName, the phone variants, the address fields, FName and the three extra email
        /// fields get no starting value. On a new User they are null, and GetStringValue returns
        /// null for them until they are set. The fields initialized here start as empty text or 0.
        /// </summary>
        public User()
        {
            m_sTableName = "User";
            m_sAPITableName = "User";
            m_sHumanReadableName = "User";
            m_sHumanReadablePluralName = "Users";

            // The value is copied from the API table name at this point, so the two stay equal
            // unless one is reassigned later.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            ClientId = "";
            FirstName = "";
            LastName = "";
            UserName = "";
            Email = "";
            PhoneNumber = "";
            RoleName = "";
            Password = "";
            AuxPassword = "";
            Identifier = "";
            TMID = 0;
            UMClientID = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            SyncPending = 0;
            UpdateFrequency = "";
            AddField("ClientId", "string");
            AddField("FirstName", "string");
            AddField("LastName", "string");
            AddField("UserName", "string");
            AddField("Email", "string");
            AddField("PhoneNumber", "string");
            AddField("RoleName", "string");
            AddField("Password", "string");
            AddField("AuxPassword", "string");
            AddField("Identifier", "string");
            AddField("TMID", "int");
            AddField("UMClientID", "int");
            AddField("MiddleName", "string");
            AddField("MobilePhone", "string");
            AddField("LandLinePhone", "string");
            AddField("BusinessPhone", "string");
            AddField("AddressLine1", "string");
            AddField("AddressLine2", "string");
            AddField("City", "string");
            AddField("State", "string");
            AddField("Zip", "string");
            AddField("FName", "string");
            AddField("CompanyEmail", "string");
            AddField("InvoiceEmail", "string");
            AddField("OrderEmail", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            // Children starts empty, is not registered with AddField and is marked Ignore below,
            // so it exists only on the object in memory.
            Children = new List<Type>();
            AddField("UpdateFrequency", "string");

        }

        /// <summary>
        /// Handles the four int fields. TMID is an int here while DriverMap keeps a TMID as text,
        /// so moving a value between them needs a conversion.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("TMID") == 0)
                TMID = nValue;
            if (sName.CompareTo("UMClientID") == 0)
                UMClientID = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// All twenty-five text names are tested in turn without stopping at a match, and then the
        /// call goes to the base. A name with different casing, such as "city", sets no property
        /// here.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("ClientId") == 0)
                ClientId = sValue;
            if (sName.CompareTo("FirstName") == 0)
                FirstName = sValue;
            if (sName.CompareTo("LastName") == 0)
                LastName = sValue;
            if (sName.CompareTo("UserName") == 0)
                UserName = sValue;
            if (sName.CompareTo("Email") == 0)
                Email = sValue;
            if (sName.CompareTo("PhoneNumber") == 0)
                PhoneNumber = sValue;
            if (sName.CompareTo("RoleName") == 0)
                RoleName = sValue;
            if (sName.CompareTo("Password") == 0)
                Password = sValue;
            if (sName.CompareTo("AuxPassword") == 0)
                AuxPassword = sValue;
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;
            if (sName.CompareTo("MiddleName") == 0)
                MiddleName = sValue;
            if (sName.CompareTo("MobilePhone") == 0)
                MobilePhone = sValue;
            if (sName.CompareTo("LandLinePhone") == 0)
                LandLinePhone = sValue;
            if (sName.CompareTo("BusinessPhone") == 0)
                BusinessPhone = sValue;
            if (sName.CompareTo("AddressLine1") == 0)
                AddressLine1 = sValue;
            if (sName.CompareTo("AddressLine2") == 0)
                AddressLine2 = sValue;
            if (sName.CompareTo("City") == 0)
                City = sValue;
            if (sName.CompareTo("State") == 0)
                State = sValue;
            if (sName.CompareTo("Zip") == 0)
                Zip = sValue;
            if (sName.CompareTo("FName") == 0)
                FName = sValue;
            if (sName.CompareTo("CompanyEmail") == 0)
                CompanyEmail = sValue;
            if (sName.CompareTo("InvoiceEmail") == 0)
                InvoiceEmail = sValue;
            if (sName.CompareTo("OrderEmail") == 0)
                OrderEmail = sValue;
            // Setting TimeModified does not touch ITimeModified; ConvertDates has to run
            // afterwards to bring the tick value in line.
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;
            if (sName.CompareTo("UpdateFrequency") == 0)
                UpdateFrequency = sValue;
            base.SetStringValue(sName, sValue);
        }
        /// <summary>
        /// The names here mirror SetStringValue. A field added to only one of the two would be
        /// written to the property but read from the base, or the reverse.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("ClientId") == 0)
                return ClientId;
            if (sName.CompareTo("FirstName") == 0)
                return FirstName;
            if (sName.CompareTo("LastName") == 0)
                return LastName;
            if (sName.CompareTo("UserName") == 0)
                return UserName;
            if (sName.CompareTo("Email") == 0)
                return Email;
            if (sName.CompareTo("PhoneNumber") == 0)
                return PhoneNumber;
            if (sName.CompareTo("RoleName") == 0)
                return RoleName;
            if (sName.CompareTo("Password") == 0)
                return Password;
            if (sName.CompareTo("AuxPassword") == 0)
                return AuxPassword;
            if (sName.CompareTo("Identifier") == 0)
                return Identifier;
            if (sName.CompareTo("MiddleName") == 0)
                return MiddleName;
            if (sName.CompareTo("MobilePhone") == 0)
                return MobilePhone;
            if (sName.CompareTo("LandLinePhone") == 0)
                return LandLinePhone;
            if (sName.CompareTo("BusinessPhone") == 0)
                return BusinessPhone;
            if (sName.CompareTo("AddressLine1") == 0)
                return AddressLine1;
            if (sName.CompareTo("AddressLine2") == 0)
                return AddressLine2;
            if (sName.CompareTo("City") == 0)
                return City;
            if (sName.CompareTo("State") == 0)
                return State;
            if (sName.CompareTo("Zip") == 0)
                return Zip;
            if (sName.CompareTo("FName") == 0)
                return FName;
            if (sName.CompareTo("CompanyEmail") == 0)
                return CompanyEmail;
            if (sName.CompareTo("InvoiceEmail") == 0)
                return InvoiceEmail;
            if (sName.CompareTo("OrderEmail") == 0)
                return OrderEmail;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;
            if (sName.CompareTo("UpdateFrequency") == 0)
                return UpdateFrequency;
            return base.GetStringValue(sName);
        }
        /// <summary>
        /// Replaces whatever ITimeModified held, including a value set through SetInt64Value, with
        /// the ticks LQDate derives from the TimeModified text.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }
        /// <summary>
        /// User has no double fields and no SetDoubleValue override, so every double read and write
        /// goes to the base.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }
        /// <summary>
        /// ITimeModified is the only long field, and a value set here is overwritten by the next
        /// ConvertDates call.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;
            return base.GetInt64Value(sName);
        }
        /// <summary>
        /// Mirrors SetInt32Value for the same four names and returns without consulting the base on
        /// a match.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("TMID") == 0)
                return TMID;
            if (sName.CompareTo("UMClientID") == 0)
                return UMClientID;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            return base.GetInt32Value(sName);
        }
        /// <summary>
        /// Formats the stored ticks, not the TimeModified text. After
        /// SetStringValue("TimeModified", ...) without ConvertDates, it still shows the earlier
        /// time.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }
        /// <summary>
        /// Each property name is the key used by AddField and by the overrides, so renaming a
        /// property without updating those strings cuts it off from name-based access.
        /// </summary>
        public string ClientId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string RoleName { get; set; }
        public string Password { get; set; }
        public string AuxPassword { get; set; }
        public string Identifier { get; set; }
        public int TMID { get; set; }
        public int UMClientID { get; set; }
        public string MiddleName { get; set; }
        public string MobilePhone { get; set; }
        public string LandLinePhone { get; set; }
        public string BusinessPhone { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string FName { get; set; }
        public string CompanyEmail { get; set; }
        public string InvoiceEmail { get; set; }
        public string OrderEmail { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// Ignore resolves to SQLite's attribute, which keeps Children out of the User table.
        /// </summary>
        [Ignore]
        public List<Type> Children { get; set; }
        public string UpdateFrequency { get; set; }
    }
}
