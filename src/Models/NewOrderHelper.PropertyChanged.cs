/*
 * Property-change hooks for the order view model's generated properties: they round money totals,
 * mirror the step quantity into a global, and write tax, order-type and sales-rep choices back to
 * the stored sales order. A tax change also recomputes the tax total, updates the order totals,
 * reruns Calculation and checks the credit limit. Each hook runs after its property is set, so
 * assigning the same property inside a hook calls that hook again.
 */
using System.Net.Mail;
using System.Web;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls.Platform;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Telerik.Maui.Controls.Compatibility;
using BelraTro;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;
using Microsoft.Maui.ApplicationModel;
using Telerik.Maui.Controls.Compatibility.DataControls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls.Shapes;

namespace BelraTro.Models;
public partial class NewOrderHelper : BBaseViewModel, IStepper
{
 



    





  


   



  


  
    partial void OnTaxChanged(MasterMod value)
    {
        // Runs only when sales tax is enabled and the order already has an Id, so there is a
        // stored row to update.
        if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX) && SalesOrder != null && !string.IsNullOrEmpty(SalesOrder.Id))
        {
            // Reloads the order from the database by Id, and the tax fields are set on that copy.
            SalesOrder objSalesOrder = MainLib.SalesOrderDB.GetItem(SalesOrder.Id);
            if (value is not null && !string.IsNullOrEmpty(value.Id))
            {
                objSalesOrder.TaxItemId = value.Id;
                objSalesOrder.TaxItem = value.Name;
                objSalesOrder.TaxPercent = GetSalesTaxGroupRate();
            }
            else
            {
                // Clearing the tax selection blanks the tax item and sets the percent to 0 rather
                // than leaving old values.
                objSalesOrder.TaxItemId = "";
                objSalesOrder.TaxItem = "";
                objSalesOrder.TaxPercent = 0;
            }

            // Sums TaxAmount over the order's tax details. Assigning ST calls OnSTChanged, which
            // rounds it before the totals update reads it.
            ST = objRadius360XQuery.GetTaxDetailsBySalesOrderId(objSalesOrder.ID, GetSalesTaxGroupRate(),false).Sum(x => x.TaxAmount);
            objRadius360XQuery.UpdateSalesOrderTotalAmount(objSalesOrder, ST, GetSalesTaxGroupRate());
            Calculation();
            CheckCreditLimit(0);
        }
    }

    partial void OnDiscountChanged(double value)
    {
        // Re-assigning the rounded value calls this hook once more, but that pass leaves the value
        // unchanged, so it settles. For example, 10.4567 with 2 digits becomes 10.46.
        Discount = Math.Round(value, Radius360XGlobal.GetTotalRoundUpDigit());
    }
    partial void OnNetChanged(double value)
    {
        Net = Math.Round(value, Radius360XGlobal.GetTotalRoundUpDigit());
    }

    partial void OnSTChanged(double value)
    {
        ST = Math.Round(value, Radius360XGlobal.GetTotalRoundUpDigit());
    }

    partial void OnTotalChanged(double value)
    {
        Total = Math.Round(value, Radius360XGlobal.GetTotalRoundUpDigit());
    }
    partial void OnStepQtyChanged(int value)
    {
        Radius360XGlobal.StepQty = value;
    }
    partial void OnOrderTypeChanged(MasterMod value)
    {
        try
        {   
            if(this.Customer is not null)
            {
                if (value is not null)
                {
                    // An Id of "1" leaves the order uncoloured, and any other Id gets the
                    // highlight colour.
                    this.OrderColor = !string.IsNullOrEmpty(value.Id) && value.Id == "1" ? Microsoft.Maui.Graphics.Colors.Transparent : Color.FromArgb("#E1BE78");
                }
                else
                {
                    this.OrderColor = Colors.Transparent;
                }
                // Takes the first stored order for this customer whose Stage is "0".
                var ords = MainLib.SalesOrderDB.GetItemsFromIdOfTwoField(
                "CustomerId", this.Customer?.Id,
                "Stage", "0")?.FirstOrDefault();
                if (ords is not null && !string.IsNullOrEmpty(ords.ID))
                {
                    if(OrderType is not null && !string.IsNullOrEmpty(OrderType.Id))
                    {
                        // An Id that fails to parse, or parses to 0, is stored as 1. For example,
                        // "2" gives 2 and "abc" gives 1.
                        int.TryParse(OrderType.Id, out int result);
                        ords.OrdType = result == 0 ? 1 : result; // Convert to int
                    }
                    else if(ords.OrdType != 2)
                    {
                        ords.OrdType = 1;
                    }
                    MainLib.SalesOrderDB.SaveItem(ords);
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged with the method name and not rethrown, so a failed save doesn't
            // break the property change.
            this.AppErrorLogs(ex, "NewOrderViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

    partial void OnSRepChanged(SalesRep value)
    {
        if (value is not null && !string.IsNullOrEmpty(value.ID))
        {
            // The chosen rep's ID is kept in SalesRepId and written to the stored order when it
            // has an Id.
            SalesRepId = value.ID;
            if(SalesOrder != null && !string.IsNullOrEmpty(SalesOrder.Id))
            {
                // If the stored order can't be found, nothing is saved.
                SalesOrder salesOrder = MainLib.SalesOrderDB.GetItem(SalesOrder.Id);
                if(salesOrder != null)
                {
                    salesOrder.SalesRepId = SalesRepId;
                    MainLib.SalesOrderDB.SaveItem(salesOrder);
                }
            }
           
        }
        else
        {
            if (SalesOrder != null && !string.IsNullOrEmpty(SalesOrder.Id))
            {
                SalesOrder salesOrder = MainLib.SalesOrderDB.GetItem(SalesOrder.Id);
                if (salesOrder != null)
                {
                    salesOrder.SalesRepId = SalesRepId;
                    MainLib.SalesOrderDB.SaveItem(salesOrder);
                }
            }
            SalesRepId = "";

        }
    }
}
