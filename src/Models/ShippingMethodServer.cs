/*
 * Plain data holder for shipping method values, with strings defaulting to empty and ints to zero;
 * unlike ShippingMethod it has an ID, keeps only the TimeModified string and offers no sync fields
 * or by-name access.
 */
using BelraTro.Helpers;

namespace BelraTro.Models
{
	public class ShippingMethodServer
	{
		public ShippingMethodServer ()
		{
			ID = "";
			Name = "";
			Identifier = "";
			Description = "";
			TimeModified = "";
			InvoicePrefix = "";
			InvoiceSerialNumber = 0;
			CreditMemoSerialNumber = 0;
			IsDeleted = 0;
			IsActive = 0;
		}

		public string ID { get; set; }

		public string Name { get; set; }

		public string Identifier { get; set; }

		public string Description { get; set; }

		public string TimeModified { get; set; }

		public string InvoicePrefix { get; set; }

		public int InvoiceSerialNumber { get; set; }

		public int CreditMemoSerialNumber { get; set; }

		public int IsDeleted { get; set; }

		public int IsActive { get; set; }
	}
}
