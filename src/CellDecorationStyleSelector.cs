/*
 * Grid style selectors that give each cell a border style based on the integer RowColorStatus of
 * the row the cell belongs to. Each SelectStyle call unwraps the DataGridCellInfo and casts its
 * Item to the one or two row types that selector handles. It then compares RowColorStatus against
 * an enum's integer values, checking them in order, and returns the first style property that
 * matches. A non-cell item, a row of another type or a status with no branch all fall back to
 * NormalStyle. The style properties are plain settable values, so any left unset come back as
 * null. Exceptions are logged through BaseViewModel.AppErrorLogs and also answered with
 * NormalStyle, so style selection never throws back into the grid.
 */
using System;
using System.Reflection;
using Microsoft.Maui.Controls;
using BelraTro.Models;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro
{
    /// <summary>
    /// Styles SubOrderGridProperty rows using the DeliveryGridColor values. Of that enum, only
    /// Normal, PendingStatus, ShortPickedQty, AnyPickedQty, SampleOrder, BackOrderQty and NewOrder
    /// have branches.
    /// </summary>
    public class CellDecorationStyleSelector : DataGridStyleSelector
    {
        /// <summary>
        /// Serves both as the style for the Normal status and as the fallback for every case that
        /// matches nothing.
        /// </summary>
        public DataGridBorderStyle NormalStyle { get; set; }
        /// <summary>
        /// Returned for the DeliveryGridColor.NewOrder status; no other status selects it.
        /// </summary>
        public DataGridBorderStyle LastSaleStyle { get; set; }
        public DataGridBorderStyle BackOrderQtyCellStyle { get; set; }
        public DataGridBorderStyle AnyPickedQtyCellStyle { get; set; }
        public DataGridBorderStyle SampleOrderCellStyle { get; set; }
        public DataGridBorderStyle PendingStatusCellStyle { get; set; }
        public DataGridBorderStyle ShortPickedQtyCellStyle { get; set; }

        /// <summary>
        /// Example: a SubOrderGridProperty whose RowColorStatus equals
        /// (int)DeliveryGridColor.ShortPickedQty fails the Normal and PendingStatus tests and
        /// returns ShortPickedQtyCellStyle. The first equal value wins, so if two enum members
        /// shared an integer, the earlier branch would take it.
        /// </summary>
        public override DataGridStyle SelectStyle(object item, BindableObject container)
        {
            try
            {
                // For cells, the grid passes a DataGridCellInfo that wraps the bound row object.
                // Any other item skips straight to the NormalStyle fallback.
                if (item is DataGridCellInfo)
                {
                    // The as-cast yields null for rows of any other type, which sends them to
                    // NormalStyle.
                    SubOrderGridProperty subOrderGridProperty = (item as DataGridCellInfo).Item as SubOrderGridProperty;

                    if (subOrderGridProperty != null)
                    {
                        if (subOrderGridProperty.RowColorStatus == (int)DeliveryGridColor.Normal)
                        {
                            return NormalStyle;
                        }
                        else if (subOrderGridProperty.RowColorStatus == (int)DeliveryGridColor.PendingStatus)
                        {
                            return PendingStatusCellStyle;
                        }
                        else if (subOrderGridProperty.RowColorStatus == (int)DeliveryGridColor.ShortPickedQty)
                        {
                            return ShortPickedQtyCellStyle;
                        }
                        else if (subOrderGridProperty.RowColorStatus == (int)DeliveryGridColor.AnyPickedQty)
                        {
                            return AnyPickedQtyCellStyle;
                        }
                        else if (subOrderGridProperty.RowColorStatus == (int)DeliveryGridColor.SampleOrder)
                        {
                            return SampleOrderCellStyle;
                        }
                        else if (subOrderGridProperty.RowColorStatus == (int)DeliveryGridColor.BackOrderQty)
                        {
                            return BackOrderQtyCellStyle;
                        }

                        else if (subOrderGridProperty.RowColorStatus == (int)DeliveryGridColor.NewOrder)
                        {
                            return LastSaleStyle;
                        }
                    }
                }
                // Reached for non-cell items, other row types and statuses without a branch. For
                // example, DeliveryGridColor.ASAP or Complete on a SubOrderGridProperty ends here.
                return NormalStyle;
            }
            catch (Exception ex)
            {
                // The exception is logged with this class and method name. The cell still gets a
                // style so rendering can continue.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return NormalStyle;
            }
        }

    }

    /// <summary>
    /// Handles two row types with the PriceListGridColor values. NewOrderGridProperty rows can get
    /// any of the four styles, while SubOrderPopupGridProperty rows only distinguish Normal and
    /// Free.
    /// </summary>
    public class CellPriceRowStyleSelector : DataGridStyleSelector
    {
        public DataGridBorderStyle NormalStyle { get; set; }
        public DataGridBorderStyle PriceAlertCellStyle { get; set; }
        public DataGridBorderStyle FreeCellStyle { get; set; }
        public DataGridBorderStyle RadioSelection { get; set; }

        public override DataGridStyle SelectStyle(object item, BindableObject container)
        {
            try
            {
                if (item is DataGridCellInfo)
                {
                    NewOrderGridProperty newOrderGridProperty = (item as DataGridCellInfo).Item as NewOrderGridProperty;

                    if (newOrderGridProperty != null)
                    {
                        if (newOrderGridProperty.RowColorStatus == (int)PriceListGridColor.Normal)
                        {
                            return NormalStyle;
                        }
                        else if (newOrderGridProperty.RowColorStatus == (int)PriceListGridColor.New)
                        {
                            // The New status is shown with the price-alert style.
                            return PriceAlertCellStyle;
                        }
                        else if (newOrderGridProperty.RowColorStatus == (int)PriceListGridColor.Free)
                        {
                            return FreeCellStyle;
                        }
                        else if (newOrderGridProperty.RowColorStatus == (int)PriceListGridColor.Radio)
                        {
                            return RadioSelection;
                        }
                    }

                    // Reached when the item is not a NewOrderGridProperty, or when it is one whose
                    // status matched no branch. In that second case this cast gives null, and the
                    // row falls through to NormalStyle.
                    SubOrderPopupGridProperty subOrderPopupGridProperty = (item as DataGridCellInfo).Item as SubOrderPopupGridProperty;
                    // For popup rows, the New and Radio statuses have no branch, so they get
                    // NormalStyle rather than PriceAlertCellStyle or RadioSelection.
                    if (subOrderPopupGridProperty != null)
                    {
                        if (subOrderPopupGridProperty.RowColorStatus == (int)PriceListGridColor.Normal)
                        {
                            return NormalStyle;
                        }
                        else if (subOrderPopupGridProperty.RowColorStatus == (int)PriceListGridColor.Free)
                        {
                            return FreeCellStyle;
                        }

                    }
                     
                }
                return NormalStyle;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return NormalStyle;
            }
        }

    }

    /// <summary>
    /// Styles OrderGuideGridProperty rows from the ItemGridColor values. Only Red is set apart;
    /// every other status uses NormalStyle.
    /// </summary>
    public class CellItemSiteRowStyleSelector : DataGridStyleSelector
    {
        public DataGridBorderStyle NormalStyle { get; set; }
        public DataGridBorderStyle RedStyle { get; set; }

        public override DataGridStyle SelectStyle(object item, BindableObject container)
        {
            try
            {
                if (item is DataGridCellInfo)
                {
                    OrderGuideGridProperty orderGuideGridProperty = (item as DataGridCellInfo).Item as OrderGuideGridProperty;

                    if (orderGuideGridProperty != null)
                    {
                        if (orderGuideGridProperty.RowColorStatus == (int)ItemGridColor.Normal)
                        {
                            return NormalStyle;
                        }
                        else if (orderGuideGridProperty.RowColorStatus == (int)ItemGridColor.Red)
                        {
                            return RedStyle;
                        }
                    }
                }
                return NormalStyle;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return NormalStyle;
            }
        }

    }

    /// <summary>
    /// Styles TruckLoadingDetailsGridProperty rows from the four TruckLoadingGridColor values
    /// Normal, NotMatch, Red and Green. Any other value falls back to NormalStyle.
    /// </summary>
    public class TruckLoadingDetailsRowStyleSelector : DataGridStyleSelector
    {
        public DataGridBorderStyle NormalStyle { get; set; }
        public DataGridBorderStyle NotMatchStyle { get; set; }
        public DataGridBorderStyle RedStyle { get; set; }
        public DataGridBorderStyle GreenStyle { get; set; }

        public override DataGridStyle SelectStyle(object item, BindableObject container)
        {
            try
            {
                if (item is DataGridCellInfo)
                {
                    TruckLoadingDetailsGridProperty truckLoadingDetailsGridProperty = (item as DataGridCellInfo).Item as TruckLoadingDetailsGridProperty;

                    if (truckLoadingDetailsGridProperty != null)
                    {
                        if (truckLoadingDetailsGridProperty.RowColorStatus == (int)TruckLoadingGridColor.Normal)
                        {
                            return NormalStyle;
                        }
                        else if (truckLoadingDetailsGridProperty.RowColorStatus == (int)TruckLoadingGridColor.NotMatch)
                        {
                            return NotMatchStyle;
                        }
                        else if (truckLoadingDetailsGridProperty.RowColorStatus == (int)TruckLoadingGridColor.Red)
                        {
                            return RedStyle;
                        }
                        else if (truckLoadingDetailsGridProperty.RowColorStatus == (int)TruckLoadingGridColor.Green)
                        {
                            return GreenStyle;
                        }
                    }
                }
                return NormalStyle;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return NormalStyle;
            }
        }

    }

    /// <summary>
    /// Styles two kinds of stop rows, StopsGridProperty and TruckLoadingGridProperty, each against
    /// its own enum but with the same status-to-colour mapping.
    /// </summary>
    public class RowStyleSelector : DataGridStyleSelector
    {
        public DataGridBorderStyle NormalStyle { get; set; }
        public DataGridBorderStyle Green { get; set; }
        public DataGridBorderStyle Orange { get; set; }
        public DataGridBorderStyle Red { get; set; }
        public DataGridBorderStyle Yellow { get; set; }
        public DataGridBorderStyle LightGreen { get; set; }
        public DataGridBorderStyle LightSeaGreen { get; set; }
        public DataGridBorderStyle SampleOrderCellStyle { get; set; }

        public override DataGridStyle SelectStyle(object item, BindableObject container)
        {
            try
            {
                if (item is DataGridCellInfo)
                {
                    StopsGridProperty stopsGridProperty = (item as DataGridCellInfo).Item as StopsGridProperty;

                    if (stopsGridProperty != null)
                    {
                        if (stopsGridProperty.RowColorStatus == (int)StopsGridColor.Normal)
                        {
                            return NormalStyle;
                        }
                        else if (stopsGridProperty.RowColorStatus == (int)StopsGridColor.ASAP ||
                            stopsGridProperty.RowColorStatus == (int)StopsGridColor.Scan ||
                            stopsGridProperty.RowColorStatus == (int)StopsGridColor.Arrived ||
                            stopsGridProperty.RowColorStatus == (int)StopsGridColor.StopTakenbyOthers)
                        {
                            return Orange;
                        }
                        else if (stopsGridProperty.RowColorStatus == (int)StopsGridColor.Error ||
                            stopsGridProperty.RowColorStatus == (int)StopsGridColor.ShortShipped)
                        {
                            return Red;
                        }
                        else if (stopsGridProperty.RowColorStatus == (int)StopsGridColor.Incomplete)
                        {
                            return Yellow;
                        }
                        else if (stopsGridProperty.RowColorStatus == (int)StopsGridColor.Complete)
                        {
                            return LightGreen;
                        }
                        else if (stopsGridProperty.RowColorStatus == (int)StopsGridColor.Departed)
                        {
                            return LightSeaGreen;
                        }
                        else if (stopsGridProperty.RowColorStatus == (int)StopsGridColor.SampleOrder)
                        {
                            return SampleOrderCellStyle;
                        }
                    }

                    // Tried only when the item is not a StopsGridProperty, or is one whose status
                    // matched no branch.
                    TruckLoadingGridProperty truckLoadingGridProperty = (item as DataGridCellInfo).Item as TruckLoadingGridProperty;

                    // The mapping mirrors the StopsGridProperty block but reads
                    // TruckLoadingStopsGridColor. Because the comparisons are on int, each row's
                    // status must be stored in its own enum's numbering.
                    if (truckLoadingGridProperty != null)
                    {
                        if (truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.Normal)
                        {
                            return NormalStyle;
                        }
                        else if (truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.ASAP ||
                            truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.Scan ||
                            truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.Arrived ||
                            truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.StopTakenbyOthers)
                        {
                            return Orange;
                        }
                        else if (truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.Error ||
                            truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.ShortShipped)
                        {
                            return Red;
                        }
                        else if (truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.Incomplete)
                        {
                            return Yellow;
                        }
                        else if (truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.Complete)
                        {
                            return LightGreen;
                        }
                        else if (truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.Departed)
                        {
                            return LightSeaGreen;
                        }
                        else if (truckLoadingGridProperty.RowColorStatus == (int)TruckLoadingStopsGridColor.SampleOrder)
                        {
                            return SampleOrderCellStyle;
                        }
                    }
                }

                return NormalStyle;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return NormalStyle;
            }
        }
    }

    /// <summary>
    /// Styles DeliveryGridProperty rows from DeliveryGridColor using the same groups as the stop
    /// selector, but without a SampleOrder branch. A SampleOrder status therefore gets NormalStyle
    /// here.
    /// </summary>
    public class DeliveryRowStyleSelector : DataGridStyleSelector
    {
        public DataGridBorderStyle NormalStyle { get; set; }
        public DataGridBorderStyle Green { get; set; }
        public DataGridBorderStyle Orange { get; set; }
        public DataGridBorderStyle Red { get; set; }
        public DataGridBorderStyle Yellow { get; set; }
        public DataGridBorderStyle LightGreen { get; set; }
        public DataGridBorderStyle LightSeaGreen { get; set; }
        public DataGridBorderStyle FreeItemStyle { get; set; }

        public override DataGridStyle SelectStyle(object item, BindableObject container)
        {
            try
            {
                if (item is DataGridCellInfo)
                {
                    DeliveryGridProperty deliveryGridProperty = (item as DataGridCellInfo)?.Item as DeliveryGridProperty;

                    if (deliveryGridProperty != null)
                    {
                        if (deliveryGridProperty.RowColorStatus == (int)DeliveryGridColor.Normal)
                        {
                            return NormalStyle;
                        }
                        else if (deliveryGridProperty.RowColorStatus == (int)DeliveryGridColor.ASAP ||
                    deliveryGridProperty.RowColorStatus == (int)DeliveryGridColor.Scan ||
                    deliveryGridProperty.RowColorStatus == (int)DeliveryGridColor.Arrived ||
                    deliveryGridProperty.RowColorStatus == (int)DeliveryGridColor.StopTakenbyOthers)
                        {
                            return Orange;
                        }
                        else if (deliveryGridProperty.RowColorStatus == (int)DeliveryGridColor.Error ||
                                 deliveryGridProperty.RowColorStatus == (int)DeliveryGridColor.ShortShipped)
                        {
                            return Red;
                        }
                        else if (deliveryGridProperty.RowColorStatus == (int)DeliveryGridColor.Incomplete)
                        {
                            return Yellow;
                        }
                        else if (deliveryGridProperty.RowColorStatus == (int)DeliveryGridColor.Complete)
                        {
                            return LightGreen;
                        }
                        else if (deliveryGridProperty.RowColorStatus == (int)DeliveryGridColor.Departed)
                        {
                            return LightSeaGreen;
                        }
                    }
                }
                return NormalStyle;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return NormalStyle;
            }
        }
    }

    /// <summary>
    /// Styles TransferStopGridProperty rows. Only the sample-order status is set apart, and every
    /// other status uses NormalStyle.
    /// </summary>
    public class TransferRowStyleSelector : DataGridStyleSelector
    {
        public DataGridBorderStyle NormalStyle { get; set; }
        public DataGridBorderStyle SampleOrderCellStyle { get; set; }

        public override DataGridStyle SelectStyle(object item, BindableObject container)
        {
            try
            {
                if (item is DataGridCellInfo)
                {
                    TransferStopGridProperty stopsGridProperty = (item as DataGridCellInfo).Item as TransferStopGridProperty;

                    if (stopsGridProperty != null)
                    {
                        // The transfer row's status is compared against the StopsGridColor
                        // numbering, so it must be stored in that enum's values.
                        if (stopsGridProperty.RowColorStatus == (int)StopsGridColor.SampleOrder)
                        {
                            return SampleOrderCellStyle;
                        }
                    }
                }
                return NormalStyle;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return NormalStyle;
            }
        }
    }
}
