/*
 * Holds one delivery grid row's quantities, prices, identifiers and display fields, and raises
 * change notifications for a data-bound view. The properties are plain auto-properties that raise
 * nothing when set. Code that changes Image, Approval, DeliveredQty, Price or the price level must
 * therefore set the value first and then call the matching internal *Changed method. The
 * delivered-quantity, price and price-list methods also re-derive RowColorStatus, but only for a
 * row whose status is currently 4, and then announce the status change.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BelraTro.Models
{
    public class DeliveryGridProperty : INotifyPropertyChanged
    {
        public double PickingQty { get; set; }
        public double OrderQty { get; set; }
        public double LoadingQty { get; set; }
        public double DeliveredQty { get; set; }
        public double Price { get; set; }
        public double OrderRate { get; set; }
        public double DeliveredRate { get; set; }
        public double SubmittedRate { get; set; }
        public double SubmittedQty { get; set; }
        public string SalesOrderLineItemId { get; set; }
        public string InventorySite { get; set; }
        public string InventorySiteIdentifier { get; set; }
        public string InventorySiteId { get; set; }
        public string SalesOrderId { get; set; }
        public string SalesOrderSupId { get; set; }
        public string SOLineItemSupTblId { get; set; }
        public string ItemId { get; set; }
        public string PriceLevelId { get; set; }
        public string SupPriceLevelId { get; set; }

        public string UnitOfMeasureId { get; set; }
        public double UnitOfMeasureRatio { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string FullName { get; set; }
        public string DeliveryQuantityNotes { get; set; }
        public string DeliveryPriceNotes { get; set; }
        public string PriceLevelName { get; set; }
        public string PriceList { get; set; }
        public bool Approval { get; set; }
        public int RadiusLineNumber { get; set; }
        /// <summary>
        /// Integer code read by the Check methods, which act only when it is 4 and then set it to
        /// 6, 4, 8 or 0.
        /// </summary>
        public int RowColorStatus { get; set; }
        public bool IsFree { get; set; }
        public string Image { get; set; }

        public double SalesPrice { get; set; }
        public double BaseRate { get; set; }
        public string SalesTaxCode { get; set; }
        public string SalesTaxCodeId { get; set; }
        public string OverrideUOMSetId { get; set; }
        public string UOM { get; set; }
        public string UomWithLoadingQty { get; set; }
        public string PopupType { get; set; }
        public string DeliveryOverrideUOMSetId { get; set; }
        public string DeliveryUnitOfMeasureId { get; set; }

        internal void ImageChanged()
        {
            OnPropertyChanged("Image");
        }
        internal void IsEnableApprovalChanged()
        {
            OnPropertyChanged("Approval");
        }
        /// <summary>
        /// Raises DeliveredQty before re-deriving the status, so listeners see the new quantity
        /// before any RowColorStatus notification.
        /// </summary>
        internal void DeliveredQtyChanged()
        {
            OnPropertyChanged("DeliveredQty");
            CheckDeliverdQty();
        }
        /// <summary>
        /// Only a row at status 4 is re-evaluated. Non-empty quantity notes win (6), then a
        /// DeliveredQty that differs from LoadingQty keeps 4, then IsFree gives 8, and otherwise
        /// the status is 0. Example: DeliveredQty 10, LoadingQty 10, no notes and not free gives 0.
        /// Once the status has left 4, later calls change nothing.
        /// </summary>
        private void CheckDeliverdQty()
        {
            if (RowColorStatus == 4)
            {

                if(!string.IsNullOrEmpty(DeliveryQuantityNotes) || !string.IsNullOrEmpty(DeliveryQuantityNotes))
                {
                    RowColorStatus = 6;
                }
                else if (DeliveredQty != LoadingQty)
                {
                    RowColorStatus = 4;
                }
                else if (IsFree)
                {
                    RowColorStatus = 8;
                }
                else
                {
                    RowColorStatus = 0;
                }
                  
                // Raised inside the status-4 branch only, so rows at any other status get no
                // RowColorStatus event from this method.
                RowColorStatusChanged();
            }
        }

        /// <summary>
        /// Same rule ladder as the quantity check, but driven by DeliveryPriceNotes and by a Price
        /// that differs from OrderRate.
        /// </summary>
        private void CheckDeliverdPrice()
        {
            if (RowColorStatus == 4)
            {

                if (!string.IsNullOrEmpty(DeliveryPriceNotes) || !string.IsNullOrEmpty(DeliveryPriceNotes))
                {
                    RowColorStatus = 6;
                }
                else if (Price != OrderRate)
                {
                    RowColorStatus = 4;
                }
                else if (IsFree)
                {
                    RowColorStatus = 8;
                }
                else
                {
                    RowColorStatus = 0;
                }

                RowColorStatusChanged();
            }
        }
        /// <summary>
        /// Same ladder using DeliveryPriceNotes, with a mismatch when PriceLevelId and
        /// SupPriceLevelId differ by ordinal string equality. Two null ids count as equal.
        /// </summary>
        private void CheckDeliverdPriceList()
        {
            if (RowColorStatus == 4)
            {

                if (!string.IsNullOrEmpty(DeliveryPriceNotes) || !string.IsNullOrEmpty(DeliveryPriceNotes))
                {
                    RowColorStatus = 6;
                }
                else if (PriceLevelId != SupPriceLevelId)
                {
                    RowColorStatus = 4;
                }
                else if (IsFree)
                {
                    RowColorStatus = 8;
                }
                else
                {
                    RowColorStatus = 0;
                }

                RowColorStatusChanged();
            }
        }
        internal void DeliveredPriceChanged()
        {
            OnPropertyChanged("Price");
            CheckDeliverdPrice();
        }
        internal void RowColorStatusChanged()
        {
            OnPropertyChanged("RowColorStatus");
        }
        /// <summary>
        /// Announces Price, PriceLevelId and PriceList before re-deriving the status, so a bound
        /// grid refreshes all three values.
        /// </summary>
        internal void PriceListPropertyChanged()
        {
            OnPropertyChanged("Price");
            OnPropertyChanged("PriceLevelId");
            OnPropertyChanged("PriceList");
            CheckDeliverdPriceList();
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional invoke makes raising an event with no subscribers a no-op.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Assigns and notifies only when object.Equals reports a difference, so setting an equal
        /// value raises nothing. When called from a property setter, CallerMemberName supplies that
        /// property's name.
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
