/*
 * Holds notification-setup data: a stored EmailSetup record plus two small view helpers.
 * EmailSetup registers its fields through AddField, but its overrides handle only the int and long
 * fields. Reads and writes by name for the string and bool fields therefore go straight to
 * GenericItem. As in the other models, ConvertDates fills ITimeModified from TimeModified, and
 * UpdatedCalc formats it back.
 */
using BelraTro.Helpers;
using SQLite;
using System;
using System.Collections.Generic;

namespace BelraTro.Models
{
    /// <summary>
    /// A single address entry with a flag that starts true for every new instance.
    /// </summary>
    public class EmailModel
    {
        public string EmailId { get; set; }
        public bool IsDeleteEnable { get; set; } = true;
    }

    /// <summary>
    /// Its table name and API name are both "EmailSetup"; the constructor calls the base
    /// constructor implicitly.
    /// </summary>
    public class EmailSetup : GenericItem
    {

        public EmailSetup()
        {
            m_sTableName = "EmailSetup";
            m_sAPITableName = "EmailSetup";
            m_sHumanReadableName = "EmailSetup";
            m_sHumanReadablePluralName = "EmailSetup";
            m_isCustomfieldTable = false;


            
            ViewName = string.Empty;
            IsEmail = false;
            IsSms = false;
            IsUser = false;
            IsCustomer = false;
            IsDriver = false;
            EmailIds = string.Empty;
            SmsNumbers = string.Empty;
            TimeModified = string.Empty;
            SyncPending = 0;
            ITimeModified = 0;
            IsDeleted = 0;



            UserName = string.Empty;


            // Five fields are registered with the type string "bool"; no override in this class
            // handles them.
            AddField("ViewName", "string");
            AddField("IsEmail", "bool");
            AddField("IsSms", "bool");
            AddField("IsUser", "bool");
            AddField("IsCustomer", "bool");
            AddField("IsDriver", "bool");
            AddField("EmailIds", "string");
            AddField("SmsNumbers", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("SyncPending", "int");
            AddField("IsDeleted", "int");

            AddField("UserName", "string");

            // Starts as an empty list, so no child types are declared.
            Children = new List<Type>();
        }


        // Override methods.
        public override int GetInt32Value(string sName)
        {
            // Only SyncPending and IsDeleted are answered here; all other int names go to base.
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }

            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }

           



            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }



            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// ITimeModified is the only long field, and every call also reaches base.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }


            base.SetInt64Value(sName, lValue);
        }

        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }

            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }

            

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Replaces ITimeModified with the LQDate conversion of TimeModified, so it must run after
        /// TimeModified changes.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }



        public string ViewName { get; set; }
        public bool IsEmail { get; set; }
        public bool IsSms { get; set; }
        public bool IsUser { get; set; }
        public bool IsCustomer { get; set; }
        public bool IsDriver { get; set; }
        public string EmailIds { get; set; }
        public string SmsNumbers { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }


        public string UserName { get; set; }


        [Ignore]
        public List<Type> Children { get; set; }
        [Ignore]
        public bool IsPut => true;
    }

    /// <summary>
    /// Pairs a display name with an integer value, both set once through the constructor.
    /// </summary>
    public class FrequencyModel
    {
        public string Name { get; set; }
        public int Actualvalue { get; set; }

        public FrequencyModel(string name, int val)
        {
            Name = name;
            Actualvalue = val;
        }
    }
}
