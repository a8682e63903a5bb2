using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BelraTro
{
    /// <summary>
    /// A line of the truck loading details grid, filled by GetOrderForTruckLoadingDetails and
    /// ValidateTruckLoadingItem. Like DeliveryGridProperty, the properties are plain and the
    /// caller calls the matching *Changed method after setting them. RowColorStatus holds a
    /// LoadingEditOperationTypeEnum value.
    /// </summary>
    public class TruckLoadingDetailsGridProperty : INotifyPropertyChanged
    {
        public string Id { get; set; }
        public string SalesOrderId { get; set; }
        public string SalesOrderSupId { get; set; }
        public string SalesOrderLineItemId { get; set; }
        public string SOLineItemSupTblId { get; set; }
        public string ItemId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public string InventorySiteId { get; set; }
        public string InventorySiteIdentifier { get; set; }
        public string Warehouse { get; set; }
        public string ReqNote { get; set; }
        public string BackQtyResposeNote { get; set; }
        public string Approval { get; set; }
        public string UOM { get; set; }
        public string UnitOfMeasureId { get; set; }
        public string OverrideUOMSetId { get; set; }
        public string TruckLoadUnitOfMeasureId { get; set; }
        public string TruckLoadOverrideUOMSetId { get; set; }
        public string UomWithOrderQty { get; set; }
        public string UomWithPickingQty { get; set; }
        public double LoadingQty { get; set; }
        public double OrderQty { get; set; }
        public double OrderRate { get; set; }
        public double PickingQty { get; set; }
        public double BackOrderQty { get; set; }
        public double UnitOfMeasureRatio { get; set; }
        public int RowColorStatus { get; set; }
        public bool IsFree { get; set; }

        /// <summary>
        /// Announces the loaded quantity and, when the row is marked as a quantity mismatch,
        /// works its colour out again (the same rule as DeliveryGridProperty's delivered check).
        /// </summary>
        public void LoadingQtyChanged()
        {
            OnPropertyChanged("LoadingQty");
            if (RowColorStatus == (int)LoadingEditOperationTypeEnum.DataChange)
            {
                if (!string.IsNullOrEmpty(ReqNote))
                {
                    RowColorStatus = (int)LoadingEditOperationTypeEnum.NoteChange;
                }
                else if (LoadingQty != OrderQty)
                {
                    RowColorStatus = (int)LoadingEditOperationTypeEnum.DataChange;
                }
                else if (IsFree)
                {
                    RowColorStatus = (int)LoadingEditOperationTypeEnum.FreeItem;
                }
                else
                {
                    RowColorStatus = (int)LoadingEditOperationTypeEnum.NoChange;
                }
                RowColorStatusChanged();
            }
        }

        /// <summary>
        /// Pushes the quantities and the unit columns the row shows after a quantity or unit edit.
        /// </summary>
        public void Calculation()
        {
            OnPropertyChanged("LoadingQty");
            OnPropertyChanged("OrderQty");
            OnPropertyChanged("PickingQty");
            OnPropertyChanged("OrderRate");
            OnPropertyChanged("UomWithOrderQty");
            OnPropertyChanged("UomWithPickingQty");
        }

        public void RowColorStatusChanged()
        {
            OnPropertyChanged("RowColorStatus");
        }

        public void UOMChanged()
        {
            OnPropertyChanged("UOM");
            OnPropertyChanged("TruckLoadUnitOfMeasureId");
            OnPropertyChanged("TruckLoadOverrideUOMSetId");
            OnPropertyChanged("UnitOfMeasureRatio");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
