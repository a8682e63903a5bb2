/*
 * Holds two bindable row models for data grids: a general one and one for building new orders. In
 * both, the few properties backed by explicit fields raise PropertyChanged through the shared
 * UpdateValue helper, while the many auto-properties stay silent until a method re-announces them
 * by name. Setting DiscountPrice recomputes Amount from the current Quantity, so quantities must
 * be assigned before DiscountPrice is set or Calculation is called. In NewOrderGridProperty the
 * Amount formula also depends on CommanStatic.GetFamilyAutomation(), which is read afresh on every
 * DiscountPrice assignment.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BelraTro
{
	/// <summary>
	/// Row model whose PropertyChanged fires on its own for exactly eight properties: Column5,
	/// Column8, Column20, DiscountPrice, Amount, InventorySiteId, InventorySite and TextColor. Any
	/// other property a view binds to refreshes only when Calculation or PChanged names it.
	/// </summary>
	public class GridProperty : INotifyPropertyChanged
	{
		public string Id { get; set; }
		public string SalesOrderId { get; set; }
		public string SalesOrderLineItemId { get; set; }
		public string PriceLevelPerItemId { get; set; }
		public string SalesRepCustomerRelationId { get; set; }
		public string CustomerId { get; set; }
        public string ShipToCity { get; set; }
		public string ShipToCounty { get; set; }
		public string ProductInfo { get; set; }
		public string Warehouse { get; set; }
		public string Message { get; set; }
		public string Memo { get; set; }
		public string ShippingAddress { get; set; }
		public string BillingAddress { get; set; }
		public string Name { get; set; }
		public bool Column1IsVisible { get; set; }
		public string Column2 { get; set; }
		public bool Column2IsVisible { get; set; }
		public string Column3 { get; set; }
		public bool Column3IsVisible { get; set; }
		public string Column4 { get; set; }
		public bool Column4IsVisible { get; set; }

		/// <summary>
		/// The backing field is public. Writing column5 directly bypasses UpdateValue, so bound
		/// views are not told; assign through Column5 instead. The same holds for every public
		/// lowercase field below.
		/// </summary>
		public string column5;
		public string Column5
		{
			get { return this.column5; }
			set { this.UpdateValue(ref this.column5, value); }
		}

		public bool Column5IsVisible { get; set; }
		public string Column6 { get; set; }
		public bool Column6IsVisible { get; set; }
		public string Column7 { get; set; }
		public bool Column7IsVisible { get; set; }

		public string column8;
		public string Column8 
		{ 
			get { return this.column8; }
			set { this.UpdateValue(ref this.column8, value); }
		}

		public bool Column8IsVisible { get; set; }
		public string Column9 { get; set; }
		public bool Column9IsVisible { get; set; }
		public string Column10 { get; set; }
		public bool Column10IsVisible { get; set; }
		public double AvailableQty { get; set; }
		public string Column11 { get; set; }
		public bool Column11IsVisible { get; set; }
		public string Column12 { get; set; }
		public bool Column12IsVisible { get; set; }
		public string Column13 { get; set; }
		public bool Column13IsVisible { get; set; }
		public string Column14 { get; set; }
		public bool Column14IsVisible { get; set; }
		public string Column15 { get; set; }
		public bool Column15IsVisible { get; set; }
		public string Column16 { get; set; }
		public bool Column16IsVisible { get; set; }
		public string Column17 { get; set; }
		public bool Column17IsVisible { get; set; }
		public string Column18 { get; set; }
		public bool Column18IsVisible { get; set; }
		public string Column19 { get; set; }
		public bool Column19IsVisible { get; set; }

		public string column20;
		public string Column20
		{
			get { return this.column20; }
			set { this.UpdateValue(ref this.column20, value); }
		}

		public bool Column20IsVisible { get; set; }
		public string Column21 { get; set; }
		public bool Column21IsVisible { get; set; }
		public string PopupType { get; set; }
		/// <summary>
		/// Changing Quantity neither notifies nor updates Amount. Amount follows only when
		/// DiscountPrice is set again or Calculation runs.
		/// </summary>
		public double Quantity { get; set; }
		public double BackOrderQty { get; set; }
		public string BackQtyResposeNote { get; set; }
		public string TypeId { get; set; }
		public double Rate { get; set; }
		public double AveragePrice { get; set; }

		public double discountPrice;
		public double DiscountPrice
		{
			get { return discountPrice; }
			set
			{
                // UpdateValue raises a notification only on a real change, but the next line
                // recomputes Amount on every assignment, even when the price is unchanged.
                this.UpdateValue(ref this.discountPrice, value);
				// For example, Quantity 3 and a price of 2.5 give Amount 7.5; the Amount setter
				// raises "Amount" only if it previously held something else.
				Amount = this.Quantity * value;
			}
		}
		public double amount;
		public double Amount
		{
			get { return this.amount; }
			set { this.UpdateValue(ref this.amount, value); }
		}

		public string ItemId { get; set; }
		public string ImageId { get; set; }
		public string PriceLevelId { get; set; }
		public string PriceLevelName { get; set; }
		public string UnitOfMeasureId { get; set; }
		public string ItemSideId { get; set; }
		public string InventorySiteIdentifier { get; set; }

		public string inventorySiteId;
		public string InventorySiteId
		{
			get { return inventorySiteId; }
			set { this.UpdateValue(ref this.inventorySiteId, value); }
		}

		public string inventorySite;
		public string InventorySite
        {
			get { return inventorySite; }
			set { this.UpdateValue(ref this.inventorySite, value); }
		}

		/// <summary>
		/// Every row starts with this text colour; only assignments through TextColor notify
		/// bindings.
		/// </summary>
		public Microsoft.Maui.Graphics.Color textColor = Microsoft.Maui.Graphics.Color.FromHex("#D2E9F9");
		public Microsoft.Maui.Graphics.Color TextColor
        {
			get { return this.textColor; }
			set { this.UpdateValue(ref this.textColor, value); }
		}

		public string SalesRepId { get; set; }
		public string Synced { get; set; }
		public string ShipDate { get; set; }
        public string SubmittedShipDate { get; set; }
		public string SubmittedQty { get; set; }
		public string Date { get; set; }
        public string TimeModified { get; set; }
		public string ConfirmationDate { get; set; }
		public double Total { get; set; }
		public double PickedQuantity { get; set; }
		public string TxnDate { get; set; }
		public string ReferenceNumber { get; set; }
		public string RadiusNumber { get; set; }
		public string ShipMethods { get; set; }
		public string ShipMethodId { get; set; }
		public string RepNotes { get; set; }
		public string PONumber { get; set; }
		public string CreateDate { get; set; }
		public string AcctNumber { get; set; }
		public string FullName { get; set; }
		public string Description { get; set; }
		public string ItemType { get; set; }
		public string PrefVendor { get; set; }
		public string Note { get; set; }
		public Status Status { get; set; }
		public int RowColorStatus { get; set; }
		public int Stage { get; set; }
		public int RadiusLineNumber { get; set; }

		public double QuantityOnPurchaseOrders { get; set; }
		public double QuantityOnHand { get; set; }
		public double ReserveQty { get; set; }
		public double QuantityOnSalesOrders { get; set; }
		public double SalesPrice { get; set; }
		public int Taxable { get; set; }


		public void Calculation()
		{
			// Routing Rate through the DiscountPrice setter also sets Amount to Quantity * Rate.
			DiscountPrice = this.Rate;
			// These auto-properties have no notifying setters, so naming them here makes bindings
			// reread whatever was assigned to them directly.
			OnPropertyChanged("UnitOfMeasureId");
			OnPropertyChanged("TextColor");
			OnPropertyChanged("Quantity");
			OnPropertyChanged("BackOrderQty");
			// The product equals the one the DiscountPrice setter just stored, because
			// multiplication order does not change a double result. UpdateValue's equality check
			// therefore suppresses a second "Amount" event.
			Amount = DiscountPrice * Quantity;
		}

		/// <summary>
		/// Refreshes the same bound values as Calculation plus RowColorStatus, without touching
		/// prices or Amount.
		/// </summary>
		public void PChanged()
		{
			OnPropertyChanged("UnitOfMeasureId");
			OnPropertyChanged("TextColor");
			OnPropertyChanged("Quantity");
			OnPropertyChanged("BackOrderQty");
			OnPropertyChanged("RowColorStatus");
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Calls in this file pass explicit names; inside a setter, CallerMemberName supplies the
		/// property's own name. With no subscribers nothing happens.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// Compares with object.Equals, so strings compare by content and a double NaN equals NaN;
		/// an equal value raises no event. The name defaults to the calling setter, e.g. "Column8".
		/// </summary>
		protected void UpdateValue<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
		{
			if (!Equals(field, newValue))
			{
				field = newValue;
				OnPropertyChanged(propertyName);
			}
		}
	}
	/// <summary>
	/// New-order row model whose self-notifying properties are FreeBackgroundColor, Column8,
	/// DiscountPrice, Amount, InventorySiteId, InventorySite and TextColor. Every other property
	/// relies on Calculation, PChanged, Change, OnAmountChanged, OnTaxableText,
	/// ChangedRowColorStatus or AvailableQtyOrgChanged to reach the view.
	/// </summary>
	public class NewOrderGridProperty : INotifyPropertyChanged
	{
		public string Id { get; set; }
		public string ShippingAddressId { get; set; }
		public string SalesOrderId { get; set; }
		public string SalesOrderLineItemId { get; set; }
		public string PriceLevelPerItemId { get; set; }
		public string SalesRepCustomerRelationId { get; set; }
		public string CustomerId { get; set; }
        public string TaxItemId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
		public string Column1 { get; set; }
		public string Column3 { get; set; }
		public string Column4 { get; set; }
		public string Column5 { get; set; }
		public string Column6 { get; set; }
		public string Column13 { get; set; }
		public string Column14 { get; set; }
		public string TimeModified { get; set; }

		/// <summary>
		/// IsFree is a plain flag and does not set FreeBackgroundColor; the two are assigned
		/// separately.
		/// </summary>
		public bool IsFree { get; set; }
		/// <summary>
		/// Unlike the other backing fields this one is private, so the notifying setter is the only
		/// way to change it from outside.
		/// </summary>
		Microsoft.Maui.Graphics.Color freeBackgroundColor;

		public Microsoft.Maui.Graphics.Color FreeBackgroundColor
		{
			get { return this.freeBackgroundColor; }
			set { this.UpdateValue(ref this.freeBackgroundColor, value); }
		}
		
		public string Free { get; set; }
		public bool IsFreeVisible { get; set; }
		public int OrdType { get; set; }

        public string PrefVendor { get; set; }
		public int Taxable { get; set; }
        public string SalesTaxCode { get; set; }
        public string SalesTaxCodeId { get; set; }
        public string TaxableText { get; set; }
		public double AvailableQty { get; set; }
		public double TotalAvailableQty { get; set; }
		public double BaseAvailableQty { get; set; }
		/// <summary>
		/// Announces only BaseAvailableQty; AvailableQty and TotalAvailableQty stay unannounced.
		/// </summary>
		internal void AvailableQtyOrgChanged()
		{
			OnPropertyChanged("BaseAvailableQty");
		}

		public string column8;
		public string Column8
		{
			get { return this.column8; }
			set { this.UpdateValue(ref this.column8, value); }
		}
		public double Quantity { get; set; }

		/// <summary>
		/// SQty and SPrice enter Amount only when CommanStatic.GetFamilyAutomation() returns true.
		/// </summary>
		public double SQty { get; set; }
		public double ItemCount { get; set; }

		public double BackOrderQty { get; set; }
		public string BackQtyResposeNote { get; set; }

		public double ActualRate { get; set; }
		public string TypeId { get; set; }
        
		public double Rate { get; set; }

		public double discountPrice;
		public double DiscountPrice
		{
			get { return discountPrice; }
			set
			{
                this.UpdateValue(ref this.discountPrice, value);

                // The flag is checked at each assignment, so Amounts computed earlier keep the old
                // formula until DiscountPrice is set again. Example: Quantity 4, price 2, SQty 1,
                // SPrice 3 gives 11 with the flag and 8 without.
                if (CommanStatic.GetFamilyAutomation())
                    Amount = this.Quantity * value + this.SQty * this.SPrice;
                else
                    Amount = this.Quantity * value;
			}
		}
		public double amount;
		public double Amount
		{
			get { return this.amount; }
			set { this.UpdateValue(ref this.amount, value); }
		}

		public string ItemId { get; set; }
		public string ImageId { get; set; }
		public string PriceLevelId { get; set; }
		public string PriceLevelName { get; set; }
		public string UnitOfMeasureId { get; set; }
		public double UnitOfMeasureRatio { get; set; }
		public string RelatedUnitOfMeasureId { get; set; }
		public bool IsRelatedUnit { get; set; }
		public string ItemSideId { get; set; }
		public string InventorySiteIdentifier { get; set; }

		public string inventorySiteId;
		public string InventorySiteId
		{
			get { return inventorySiteId; }
			set { this.UpdateValue(ref this.inventorySiteId, value); }
		}

		public string inventorySite;
		public string InventorySite
		{
			get { return inventorySite; }
			set { this.UpdateValue(ref this.inventorySite, value); }
		}

		public Microsoft.Maui.Graphics.Color textColor = Microsoft.Maui.Graphics.Color.FromHex("#D2E9F9");
		public Microsoft.Maui.Graphics.Color TextColor
		{
			get { return this.textColor; }
			set { this.UpdateValue(ref this.textColor, value); }
		}

		public string SalesRepId { get; set; }
		public string SubmittedQty { get; set; }
		public double Total { get; set; }
		public string ReferenceNumber { get; set; }
		public string RadiusNumber { get; set; }
		public string ShipMethods { get; set; }
		public string ShipMethodId { get; set; }
		public string ShipDate { get; set; }
		public string RepNotes { get; set; }
		public string PONumber { get; set; }
		public string Memo { get; set; }
		public string Message { get; set; }
		public string PopupType { get; set; }
		public string CreateDate { get; set; }
		public int RowColorStatus { get; set; }
		public int Stage { get; set; }
		public int RadiusLineNumber { get; set; }


		public double SalesPrice { get; set; }
		public bool IsValidQuantity { get; set; }
		public bool IsNeedToSave { get; set; }
		public double QuantityOnPurchaseOrders { get; set; }
		public string FamilyCode { get; set; }
		public string UPC { get; set; }
		public double SPrice { get; set; }
		public bool IsSelectItem { get; set; }
		public bool IsManualPricing { get; set; }
		public string Remark { get; set; }

		/// <summary>
		/// Column6 is an auto-property, so this call is what makes a bound view reread it.
		/// </summary>
		internal void Change()
		{
            OnPropertyChanged("Column6");
        }

		public void Calculation()
		{
            // Both branches assign Rate, so DiscountPrice ends equal to Rate whatever IsFree
            // holds; Amount then follows from the DiscountPrice setter.
            if (!IsFree)
                DiscountPrice = this.Rate;
            else
                DiscountPrice = this.Rate;
            // Unlike GridProperty.Calculation, Amount is not reassigned here. "DiscountPrice" is
            // raised explicitly so listeners hear it even when the setter found the value
            // unchanged.
            OnPropertyChanged("Rate");
			OnPropertyChanged("DiscountPrice");
			OnPropertyChanged("UnitOfMeasureId");
			OnPropertyChanged("TextColor");
			OnPropertyChanged("Quantity");
			OnPropertyChanged("SQty");
            OnPropertyChanged("SPrice");
			OnPropertyChanged("BackOrderQty");
			OnPropertyChanged("IsNeedToSave");
			OnPropertyChanged("BaseAvailableQty");
		}

		/// <summary>
		/// Raises "Amount" without recomputing it; it is for cases where amount was written through
		/// the public field or its inputs changed without a DiscountPrice assignment.
		/// </summary>
		public void OnAmountChanged()
		{
			OnPropertyChanged("Amount");
		}

		/// <summary>
		/// TaxableText and RowColorStatus are auto-properties and are refreshed together here,
		/// presumably after a taxable change.
		/// </summary>
		public void OnTaxableText()
		{
			OnPropertyChanged("TaxableText");
			OnPropertyChanged("RowColorStatus");
		}

        /// <summary>
        /// Matches GridProperty.PChanged, except that SQty is announced too when the
        /// family-automation flag is on.
        /// </summary>
        public void PChanged()
		{
			OnPropertyChanged("UnitOfMeasureId");
			OnPropertyChanged("TextColor");
			OnPropertyChanged("Quantity");
			OnPropertyChanged("BackOrderQty");
            OnPropertyChanged("RowColorStatus");
            if (CommanStatic.GetFamilyAutomation())
				OnPropertyChanged("SQty");
		}

		/// <summary>
		/// Use when only the row colour state changed; it avoids the wider refresh of PChanged.
		/// </summary>
		public void ChangedRowColorStatus()
		{
			OnPropertyChanged("RowColorStatus");
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// Same change-only notification as in GridProperty: equal values are dropped, and the
		/// setter's name is reported.
		/// </summary>
		protected void UpdateValue<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
		{
			if (!Equals(field, newValue))
			{
				field = newValue;
				OnPropertyChanged(propertyName);
			}
		}
	}
}
