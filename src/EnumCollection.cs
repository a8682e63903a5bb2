namespace BelraTro
{
    /// <summary>
    /// 0/1 flags (IsFree, SyncPending, IsTaxable, IsActive).
    /// </summary>
    public enum BoolEnum
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// An order line's Taxable value (Item.IsTaxable): 1 is taxable.
    /// </summary>
    public enum Taxable
    {
        NonTaxable = 0,
        Taxable = 1
    }

    /// <summary>
    /// SalesOrder.OrdType: 1 is the normal order of OrderTypeList ("2" is the sample order).
    /// </summary>
    public enum EnumOrderType
    {
        Standard = 1
    }

    /// <summary>
    /// The NewOrderHelper.ButtonClick values: Save 1, Save &amp; Confirm 2, Save on the confirm
    /// page 3, Submit 4.
    /// </summary>
    public enum SalesOrderStage
    {
        Draft = 1,
        ToBeSubmitted = 2,
        Edit = 3,
        Submitted = 4
    }

    /// <summary>
    /// NewOrderGridProperty.RowColorStatus of a checked order line; an invalid line takes the
    /// price-alert colour (PriceListGridColor.New).
    /// </summary>
    public enum RowColorStatus
    {
        IsValidStatus = 0,
        IsNotValidStatus = 1
    }

    /// <summary>
    /// Order-line grid colours (CellPriceRowStyleSelector): the SQL gives 2 to free lines, the
    /// add-item popups mark clashes with 1 and ticked price lines with 3.
    /// </summary>
    public enum PriceListGridColor
    {
        Normal = 0,
        New = 1,
        Free = 2,
        Radio = 3
    }

    /// <summary>
    /// Order guide rows: RowColorStatus is IsHaveItemSite's result (1 when the item has no site).
    /// </summary>
    public enum ItemGridColor
    {
        Normal = 0,
        Red = 1
    }

    /// <summary>
    /// Stop and truck-loading order rows. The numbers are those of OrderColor that
    /// TruckLoadingViewModel.SetOrderRowColor and the stops SQL write (-1, 6, 7, 8, 10, 11) and
    /// that DeliveryGridProperty uses for a mismatch (4); the others are free numbers.
    /// </summary>
    public enum StopsGridColor
    {
        Normal = -1,
        Scan = 1,
        ASAP = 2,
        StopTakenbyOthers = 3,
        Error = 4,
        ShortShipped = 5,
        Incomplete = 6,
        Arrived = 7,
        Complete = 8,
        Departed = 10,
        SampleOrder = 11
    }

    /// <summary>
    /// TruckLoadingGridProperty rows use the same numbers as the stop rows.
    /// </summary>
    public enum TruckLoadingStopsGridColor
    {
        Normal = (int)StopsGridColor.Normal,
        Scan = (int)StopsGridColor.Scan,
        ASAP = (int)StopsGridColor.ASAP,
        StopTakenbyOthers = (int)StopsGridColor.StopTakenbyOthers,
        Error = (int)StopsGridColor.Error,
        ShortShipped = (int)StopsGridColor.ShortShipped,
        Incomplete = (int)StopsGridColor.Incomplete,
        Arrived = (int)StopsGridColor.Arrived,
        Complete = (int)StopsGridColor.Complete,
        Departed = (int)StopsGridColor.Departed,
        SampleOrder = (int)StopsGridColor.SampleOrder
    }

    /// <summary>
    /// Delivery line rows (DeliveryGridProperty: 0 normal, 4 mismatch, 6 note, 8 free) and
    /// submitted order rows (SubOrderGridProperty: 0 normal, 4 sample order, 5 back order).
    /// The two selectors read disjoint members, so Error and SampleOrder may share 4.
    /// </summary>
    public enum DeliveryGridColor
    {
        Normal = 0,
        NewOrder = 1,
        PendingStatus = 2,
        AnyPickedQty = 3,
        Error = 4,
        SampleOrder = 4,
        BackOrderQty = 5,
        Incomplete = 6,
        Arrived = (int)StopsGridColor.Arrived,
        Complete = 8,
        ShortPickedQty = 9,
        Departed = (int)StopsGridColor.Departed,
        Scan = 12,
        ASAP = 13,
        StopTakenbyOthers = 14,
        ShortShipped = 15
    }

    /// <summary>
    /// DeliveryGridProperty.RowColorStatus as DeliveryListViewModel sets it; the same numbers as
    /// DeliveryGridProperty's own checks.
    /// </summary>
    public enum OrderLoadingStatus
    {
        Normal = 0,
        Error = 4,
        Note = 6,
        FreeGoods = 8
    }

    /// <summary>
    /// TruckLoadingDetailsGridProperty.RowColorStatus: the delivery numbers again (no change,
    /// quantity mismatch, request note, free line).
    /// </summary>
    public enum LoadingEditOperationTypeEnum
    {
        NoChange = 0,
        DataChange = 4,
        NoteChange = 6,
        FreeItem = 8
    }

    /// <summary>
    /// Truck loading detail colours, one per LoadingEditOperationTypeEnum value.
    /// </summary>
    public enum TruckLoadingGridColor
    {
        Normal = (int)LoadingEditOperationTypeEnum.NoChange,
        NotMatch = (int)LoadingEditOperationTypeEnum.DataChange,
        Red = (int)LoadingEditOperationTypeEnum.NoteChange,
        Green = (int)LoadingEditOperationTypeEnum.FreeItem
    }

    /// <summary>
    /// Delivered stop rows (StopsGridProperty) in GetDeliveredStops.
    /// </summary>
    public enum RowColorStatusEnum
    {
        Normal = (int)StopsGridColor.Normal,
        BillOnly = (int)StopsGridColor.SampleOrder,
        DeliveredRow = (int)StopsGridColor.Complete
    }

    /// <summary>
    /// SalesOrderSupTbl/SalesOrder Status values named by PrinetroQuery.
    /// </summary>
    public enum OrderStatusEnum
    {
        Invoiced = 4,
        OrderTransfered = (int)SalesOrderBase.OrderStatus.Transfer,
        OrderDelivered = (int)SalesOrderBase.OrderStatus.Delivery
    }

    /// <summary>
    /// The SalesOrder.Status a delivered order keeps when it is closed without invoicing.
    /// </summary>
    public enum SyncStatusEnum
    {
        SalesOrderSynced = (int)SalesOrderBase.OrderStatus.Delivery
    }

    /// <summary>
    /// SalesOrder.OrdType of an order that is only billed (the sample order type, 2).
    /// </summary>
    public enum SalesOrderTypeEnum
    {
        BillOnly = 2
    }

    /// <summary>
    /// Invoice.IsPaid.
    /// </summary>
    public enum PaidEnum
    {
        InvoiceOpen = 0,
        InvoiceClose = 1
    }

    /// <summary>
    /// SyncPending value of a row waiting to be sent.
    /// </summary>
    public enum SyncStatus
    {
        Pending = 1
    }

    /// <summary>
    /// UserProgram.iscurrentuser.
    /// </summary>
    public enum OptionState
    {
        yes = 1
    }

    /// <summary>
    /// DisplayAlertPopup results: accept 1, cancel 0, close 2; Custom (3) means no question was
    /// asked.
    /// </summary>
    public enum EnumPopUp
    {
        No = 0,
        Yes = 1,
        None = 2,
        Custom = 3
    }

    /// <summary>
    /// Close results of the email and catalog popups (they close with these names as text).
    /// </summary>
    public enum EnumPopUpOnlyResult
    {
        OnlyClose,
        CloseOnResize,
        Send
    }

    /// <summary>
    /// SelectOption values: 1 ticks every row, 2 clears every tick.
    /// </summary>
    public enum EnumSFASelectOption
    {
        None = 0,
        SelectAll = 1,
        DeselectAll = 2
    }

    /// <summary>
    /// OGViewModel.OpenView: which grid a tick belongs to (the page sets 1 for its own grid).
    /// </summary>
    public enum EnumSFAGridTableName
    {
        OrderGuide = 1,
        AddItem = 2
    }

    /// <summary>
    /// Sub-module names used as grid-settings keys.
    /// </summary>
    public enum EnumSFASubModuleName
    {
        OrderGuide
    }

    /// <summary>
    /// SOIDocument.DocumentType (0 is a new, untyped row).
    /// </summary>
    public enum SOIDocumentType
    {
        SIGNATURE = 1
    }

    /// <summary>
    /// SalesOrderSupTbl.Status values of the truck-loading and stops lists, in the numbering of
    /// SalesOrderBase.OrderStatus: picked orders wait in TruckLoading (12) and loaded ones are
    /// CreatedStop (13). The other three are never written by this code.
    /// </summary>
    public enum TruckLoadOrderStatus
    {
        Picked = (int)SalesOrderBase.OrderStatus.TruckLoading,
        Loaded = (int)SalesOrderBase.OrderStatus.CreatedStop,
        PartiallyLoaded = 17,
        Over = 18,
        Returned = 19
    }

    /// <summary>
    /// The ALL_PRODUCT_PRICE client option ("1", "2" or "3"; 3 when unset).
    /// </summary>
    public enum AllProductPriceFromOption
    {
        Standard = 0,
        Lowest = 1,
        Highest = 2,
        Default = 3
    }

    /// <summary>
    /// 0/1 flags written into JSON-bound rows.
    /// </summary>
    public enum jsonBool
    {
        False = 0,
        True = 1
    }

    /// <summary>
    /// Invoice status values.
    /// </summary>
    public class InvoiceBase
    {
        public enum StatusType
        {
            PendingUpdate = 1
        }
    }

    /// <summary>
    /// UserRole.AppId values (the AppType numbers).
    /// </summary>
    public class ContactBase
    {
        public enum UserApps
        {
            Driver = (int)AppType.RM
        }
    }
}
