/*
 * Holds a client's contact, company, social, invoice and remit details as plain settable
 * properties, with no table names, field registration or name-based accessors.
 */
namespace BelraTro.Models
{
    public class ClientDetail
    {
        /// <summary>
        /// The empty constructor leaves every string property null and the ints Id, ClientID and
        /// ConfigRotationCountWeeks at 0, so readers must allow for null strings.
        /// </summary>
        public ClientDetail()
        {
        }

        /// <summary>
        /// Id and ClientID are separate ints; nothing in this class ties ClientID to a Client
        /// instance.
        /// </summary>
        public int Id { get; set; }
        public int ClientID { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string MailingAddress { get; set; }
        public string BusinessAddress { get; set; }
        public string Companywebsite { get; set; }
        public string CompanyName { get; set; }
        public string FBAddress { get; set; }
        public string TwitterAddress { get; set; }
        public string GoogleAddress { get; set; }
        public string SkypeAddress { get; set; }
        public string BusinessPhone { get; set; }
        public string MobilePhone { get; set; }
        public string IPAddress { get; set; }
        public string about { get; set; }
        public string InvoiceChecksPayableTo { get; set; }
        public string InvoiceCompanyName { get; set; }
        public string InvoiceIconName { get; set; }
        public string InvoiceIconLargeName { get; set; }
        public string InvoiceStreetAddress { get; set; }
        public string InvoiceCity { get; set; }
        public string InvoiceState { get; set; }
        public string InvoiceCountry { get; set; }
        public string InvoiceZip { get; set; }
        public string InvoicePhone { get; set; }
        public string InvoiceFax { get; set; }
        public string InvoiceWebUrl { get; set; }
        /// <summary>
        /// ConfigRotationCountWeeks is the only int here besides the two ids; all other properties
        /// are strings.
        /// </summary>
        public int ConfigRotationCountWeeks { get; set; }
        public string InvoiceRemitName { get; set; }
        public string InvoiceRemitStreetAddress { get; set; }
        public string InvoiceRemitCity { get; set; }
        public string InvoiceRemitState { get; set; }
        public string InvoiceRemitCountry { get; set; }
        public string InvoiceRemitZip { get; set; }
    }
}
