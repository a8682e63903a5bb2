/*
 * Carries the vendor fields as plain properties with no GenericItem base or name-based accessors,
 * matching Vendor by name and type except that it has a string ID and lacks Identifier and
 * ITimeModified. The constructor fills strings with empty values and numbers with 0, and nothing
 * else in the class reads or changes them.
 */
using System;

namespace BelraTro.Models
{
    public class VendorServer
    {
        /// <summary>
        /// The only key field here, held as a string and defaulted to empty.
        /// </summary>
        public String ID { get; set; }

        public String Name { get; set; }

        public String Salutation { get; set; }

        public String FirstName { get; set; }

        public String MiddleInitial { get; set; }

        public String LastName { get; set; }

        public String JobTitle { get; set; }

        public String Company { get; set; }

        public String Contact { get; set; }

        public String AccountNumber { get; set; }
        /// <summary>
        /// Flags are ints here as in Vendor, so both types carry the same values without
        /// conversion.
        /// </summary>
        public int IsTaxAgency { get; set; }

        public String TypeId { get; set; }
        public int CreditLimit { get; set; }

        public String VendorTaxIdent { get; set; }

        public String AlternateContact { get; set; }

        public String Phone { get; set; }

        public String Fax { get; set; }

        public String AlternatePhone { get; set; }

        public String Email { get; set; }

        public String Cc { get; set; }

        public String Notes { get; set; }

        public String BillingAddress { get; set; }

        public String BillingNote { get; set; }

        public String ShippingAddress { get; set; }

        public String ShippingCity { get; set; }

        public String ShippingState { get; set; }

        public String ShippingPostalCode { get; set; }

        public String ShippingCountry { get; set; }

        public String ShippingNote { get; set; }
        public int Balance { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }

        public String TimeCreated { get; set; }

        /// <summary>
        /// Not assigned in the constructor, so it stays null until set, unlike TimeCreated which
        /// starts empty.
        /// </summary>
        public String TimeModified { get; set; }
        public int SyncPending { get; set; }

        /// <summary>
        /// IsActive is not set here but as an int still starts at 0; every other property except
        /// TimeModified gets an explicit empty or zero value.
        /// </summary>
        public VendorServer()
        {
            ID = string.Empty;
            Name = string.Empty;
            Salutation = string.Empty;
            FirstName = string.Empty;
            MiddleInitial = string.Empty;
            LastName = string.Empty;
            JobTitle = string.Empty;
            Company = string.Empty;
            Contact = string.Empty;
            AccountNumber = string.Empty;
            IsTaxAgency = 0;
            TypeId = string.Empty;
            CreditLimit = 0;
            VendorTaxIdent = string.Empty;
            AlternateContact = string.Empty;
            Phone = string.Empty;
            Fax = string.Empty;
            AlternatePhone = string.Empty;
            Email = string.Empty;
            Cc = string.Empty;
            Notes = string.Empty;
            BillingAddress = string.Empty;
            BillingNote = string.Empty;
            ShippingAddress = string.Empty;
            ShippingCity = string.Empty;
            ShippingState = string.Empty;
            ShippingPostalCode = string.Empty;
            ShippingCountry = string.Empty;
            ShippingNote = string.Empty;
            Balance = 0;
            TimeCreated = string.Empty;
            SyncPending = 0;
            IsDeleted = 0;
        }
    }
}
