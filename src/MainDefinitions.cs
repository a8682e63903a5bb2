/*
 * Keeps a process-wide set of table stores, mostly one public static field and lazy getter per
 * model type, alongside version numbers and fixed identifier strings. Each getter builds its
 * GenericDB or NonIdDB wrapper on first read and returns that same object afterwards, so all
 * callers share one store per field. InitializeMainLibDatabases walks a fixed list of getters
 * calling CreateIfNotExist. InitializeMainLibDefinitions passes each listed store a fresh model
 * through SetNames, once per process thanks to a static flag. CloseMasterDatatablesMain closes
 * only stores whose backing field is already filled, and no code here sets a field back to null.
 */
using BelraTro.Models;
using static SQLite.SQLite3;


namespace BelraTro
{
    /// <summary>
    /// All state here is static. An instance is only needed to call InitializeMainLibDefinitions,
    /// the one non-static method, and its guard flag is static too, so making more instances does
    /// not repeat the naming pass.
    /// </summary>
    public class MainDefinitions
    {
        /// <summary>
        /// Version triple for the layout database, read together as major, minor and revision: with
        /// the three values here that is 1.1.50.
        /// </summary>
        public const Int32 RADIUS360_LAYOUT_DATABASE_MAJOR_VERSION = 1;
        public const Int32 RADIUS360_LAYOUT_DATABASE_MINOR_VERSION = 1;
        public const Int32 RADIUS360_LAYOUT_DATABASE_REVISION_VERSION = 50;

        /// <summary>
        /// A second, independent version triple for the main database, 1.0.78 with these values;
        /// nothing in this class ties it to the layout triple above.
        /// </summary>
        public const Int32 RADIUS360_DATABASE_MAJOR_VERSION = 1;
        public const Int32 RADIUS360_DATABASE_MINOR_VERSION = 0;
        public const Int32 RADIUS360_DATABASE_REVISION_VERSION = 78;


        /// <summary>
        /// Fixed application identifiers in lowercase hyphenated GUID form. As const fields their
        /// values are compiled into any code that references them, so changing one needs that code
        /// rebuilt too.
        /// </summary>
        public const string RADIUS360_DSD_GUID = "743a6bd5-fa74-4f20-93d7-f204f4ea3ffa";
        public const string RADIUS360_RM_GUID = "b448e769-d197-4fdc-a803-6d590b66e20e";

        public const string RADIUS360_SFA_GUID = "487b2470-cbc2-4c5e-beb3-4fc707da6e7e";
        public const string RADIUS360_DM_GUID = "86ffb74e-f293-4487-899e-97bd4602d052";
        public const string RADIUS360_WR_GUID = "d8e52253-6d09-4c98-8235-0125f662f129";
        public const string RADIUS360_SFA_RM_GUID = "487b2470-cbc2-4c5e-beb3-4fc707da6e7e";
        public const string RADIUS360_SFA_RM_DSD_GUID = "9f961397-7b6d-4f68-b999-505388441bf5";

        /// <summary>
        /// Platform identifiers are written in upper case, unlike the application identifiers
        /// above. A default ordinal string comparison is case-sensitive, so a lowercase copy of one
        /// of these would not compare equal.
        /// </summary>
        public const string PLATFORM_UWP_GUID = "E14C04F7-315C-4A1A-9EBA-6904CE6722A5";
        public const string PLATFORM_ANDROID_GUID = "9D45A741-A429-4696-BF3B-66FB87F542AE";
        public const string PLATFORM_iOS_GUID = "97B03283-9CAC-4BF6-ADEA-57238E61D405";
        public const string PLATFORM_COMMON_GUID = "F66999BE-F94C-4DC6-B7CF-BC5734191EA4";


        /// <summary>
        /// Status tokens whose string values are identical to their constant names, so the same
        /// text appears whether the name or the value is shown.
        /// </summary>
        public const string WEBAPI_FILENAME_PROCESS_STARTED = "FILENAME_PROCESS_STARTED";
        public const string WEBAPI_FILENAME_WAS_EMPTY = "FILENAME_WAS_EMPTY";

        /// <summary>
        /// One-shot guard for InitializeMainLibDefinitions. Being static, it covers every instance
        /// of the class, and nothing in this class sets it back to false once the first call has
        /// set it.
        /// </summary>
        public static bool mg_bMainsInitOnlyOnce = false;
        /// <summary>
        /// Starts as an empty string; nothing in this class reads or assigns it, so its content is
        /// whatever other code stores there.
        /// </summary>
        public static string mg_appDefGUID = "";

        /// <summary>
        /// Does no setup of its own. Stores come from the static getters, and names are applied
        /// only when InitializeMainLibDefinitions is called on some instance.
        /// </summary>
        public MainDefinitions()
        {

        }

        /// <summary>
        /// Backing field for ItemSiteDB. It is public, so other code can read or replace it
        /// directly. CloseMasterDatatablesMain tests this field instead of the property so that
        /// shutdown never builds a store only to close it.
        /// </summary>
        public static GenericDB<Models.ItemSite> itemSiteDBR = null;
        /// <summary>
        /// Lazy getter: the first read constructs the wrapper and stores it in the field, and later
        /// reads return that same object. Every getter below repeats this null-check-then-assign
        /// shape. Since nothing here clears the field after Close, reading the property after
        /// shutdown returns the closed instance.
        /// </summary>
        public static GenericDB<Models.ItemSite> ItemSiteDB
        {
            get
            {
                // Null means not yet built. Apart from a direct write to the public field, this
                // branch is the only place an ItemSite store is created.
                if (itemSiteDBR == null)
                {
                    itemSiteDBR = new GenericDB<Models.ItemSite>();
                }
                return itemSiteDBR;
            }
        }

        /// <summary>
        /// Allocation store, read by all three routines: created in the table pass, named in the
        /// definitions pass, and closed at shutdown if it was built.
        /// </summary>
        public static GenericDB<Models.Allocation> allocationDBR = null;
        public static GenericDB<Models.Allocation> AllocationDB
        {
            get
            {
                if (allocationDBR == null)
                {
                    allocationDBR = new GenericDB<Models.Allocation>();
                }
                return allocationDBR;
            }
        }

        /// <summary>
        /// Customer price list store, read by all three routines. After either init pass runs, this
        /// field is non-null, so shutdown always closes it from then on.
        /// </summary>
        public static GenericDB<Models.CustomerPriceList> customerPriceListDBR = null;
        public static GenericDB<Models.CustomerPriceList> CustomerPriceListDB
        {
            get
            {
                if (customerPriceListDBR == null)
                {
                    customerPriceListDBR = new GenericDB<Models.CustomerPriceList>();
                }
                return customerPriceListDBR;
            }
        }
        /// <summary>
        /// CustomField store, read by all three routines. The create pass reads it before the
        /// assign-to store and the naming pass after it; each call stands alone.
        /// </summary>
        public static GenericDB<Models.CustomField> customFieldDBR = null;
        public static GenericDB<Models.CustomField> CustomFieldDB
        {
            get
            {
                if (customFieldDBR == null)
                {
                    customFieldDBR = new GenericDB<Models.CustomField>();
                }
                return customFieldDBR;
            }
        }
        /// <summary>
        /// Store for the CustomFieldsAssignTo model, read by all three routines, with the same
        /// build-on-first-read getter as ItemSiteDB.
        /// </summary>
        public static GenericDB<Models.CustomFieldsAssignTo> customFieldsAssignToDBR = null;
        public static GenericDB<Models.CustomFieldsAssignTo> CustomFieldsAssignToDB
        {
            get
            {
                if (customFieldsAssignToDBR == null)
                {
                    customFieldsAssignToDBR = new GenericDB<Models.CustomFieldsAssignTo>();
                }
                return customFieldsAssignToDBR;
            }
        }
        /// <summary>
        /// Customer custom field data store, read by all three routines; its backing field is what
        /// the shutdown pass tests before closing it.
        /// </summary>
        public static GenericDB<Models.CustomerCustomFieldsData> customerCustomFieldsDataDBR = null;
        public static GenericDB<Models.CustomerCustomFieldsData> CustomerCustomFieldsDataDB
        {
            get
            {
                if (customerCustomFieldsDataDBR == null)
                {
                    customerCustomFieldsDataDBR = new GenericDB<Models.CustomerCustomFieldsData>();
                }
                return customerCustomFieldsDataDBR;
            }
        }

        /// <summary>
        /// Client store. The create and naming passes both read its getter, so after either init
        /// pass has run this field holds a built store.
        /// </summary>
        public static GenericDB<Models.Client> clientDBR = null;
        public static GenericDB<Models.Client> ClientDB
        {
            get
            {
                if (clientDBR == null)
                {
                    clientDBR = new GenericDB<Models.Client>();
                }
                return clientDBR;
            }
        }
        /// <summary>
        /// ReceivePaymentApplyTo store, read by all three routines and built on the first of those
        /// reads or on any earlier read by other code.
        /// </summary>
        public static GenericDB<Models.ReceivePaymentApplyTo> receivePaymentApplyToDBR = null;
        public static GenericDB<Models.ReceivePaymentApplyTo> ReceivePaymentApplyToDB
        {
            get
            {
                if (receivePaymentApplyToDBR == null)
                {
                    receivePaymentApplyToDBR = new GenericDB<Models.ReceivePaymentApplyTo>();
                }
                return receivePaymentApplyToDBR;
            }
        }

        /// <summary>
        /// ReceivePayment store, read by all three routines. Replacing the public field with
        /// another object means that object is the one later closed.
        /// </summary>
        public static GenericDB<Models.ReceivePayment> receivePaymentDBR = null;
        public static GenericDB<Models.ReceivePayment> ReceivePaymentDB
        {
            get
            {
                if (receivePaymentDBR == null)
                {
                    receivePaymentDBR = new GenericDB<Models.ReceivePayment>();
                }
                return receivePaymentDBR;
            }
        }
        /// <summary>
        /// PaymentMethod store, read by all three routines; a direct read of the field before any
        /// getter call sees null.
        /// </summary>
        public static GenericDB<Models.PaymentMethod> paymentMethodDBR = null;
        public static GenericDB<Models.PaymentMethod> PaymentMethodDB
        {
            get
            {
                if (paymentMethodDBR == null)
                {
                    paymentMethodDBR = new GenericDB<Models.PaymentMethod>();
                }
                return paymentMethodDBR;
            }
        }

        /// <summary>
        /// Customer store, read by all three routines, with the same lazy getter shape as the
        /// stores above.
        /// </summary>
        public static GenericDB<Models.Customer> customerDBR = null;
        public static GenericDB<Models.Customer> CustomerDB
        {
            get
            {
                if (customerDBR == null)
                {
                    customerDBR = new GenericDB<Models.Customer>();
                }
                return customerDBR;
            }
        }

        /// <summary>
        /// Customer shipping address store. The naming pass reads its getter, so once
        /// InitializeMainLibDefinitions has run this field is non-null, and the shutdown pass tests
        /// it before closing.
        /// </summary>
        public static GenericDB<Models.CustomerShippingAddress> customerShippingAddressDBR = null;
        public static GenericDB<Models.CustomerShippingAddress> CustomerShippingAddressDB
        {
            get
            {
                if (customerShippingAddressDBR == null)
                {
                    customerShippingAddressDBR = new GenericDB<Models.CustomerShippingAddress>();
                }
                return customerShippingAddressDBR;
            }
        }


        /// <summary>
        /// Field name is plural while the property is SalesTaxCodeDB. The shutdown pass tests this
        /// field by name, so renaming it means updating that check as well. All three routines read
        /// the store.
        /// </summary>
        public static GenericDB<Models.SalesTaxCode> salesTaxCodesDBR = null;
        public static GenericDB<Models.SalesTaxCode> SalesTaxCodeDB
        {
            get
            {
                if (salesTaxCodesDBR == null)
                {
                    salesTaxCodesDBR = new GenericDB<Models.SalesTaxCode>();
                }
                return salesTaxCodesDBR;
            }
        }

        /// <summary>
        /// Term store, read by all three routines and built on first read like the others.
        /// </summary>
        public static GenericDB<Models.Term> termDBR = null;
        public static GenericDB<Models.Term> TermDB
        {
            get
            {
                if (termDBR == null)
                {
                    termDBR = new GenericDB<Models.Term>();
                }
                return termDBR;
            }
        }
        /// <summary>
        /// LoaderDriverMap store, read by all three routines; shutdown tests this field just after
        /// the scheduled-call store.
        /// </summary>
        public static GenericDB<Models.LoaderDriverMap> loaderDriverMapDBR = null;
        public static GenericDB<Models.LoaderDriverMap> LoaderDriverMapDB
        {
            get
            {
                if (loaderDriverMapDBR == null)
                {
                    loaderDriverMapDBR = new GenericDB<Models.LoaderDriverMap>();
                }
                return loaderDriverMapDBR;
            }
        }
        /// <summary>
        /// Store for SOPickingStatusMsg, read by all three routines. The create and naming passes
        /// read it after the SOPickingStatus store.
        /// </summary>
        public static GenericDB<Models.SOPickingStatusMsg> sOPickingStatusMsgDBR = null;
        public static GenericDB<Models.SOPickingStatusMsg> SOPickingStatusMsgDB
        {
            get
            {
                if (sOPickingStatusMsgDBR == null)
                {
                    sOPickingStatusMsgDBR = new GenericDB<Models.SOPickingStatusMsg>();
                }
                return sOPickingStatusMsgDBR;
            }
        }
        /// <summary>
        /// SOPickingStatus store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.SOPickingStatus> sOPickingStatusDBR = null;
        public static GenericDB<Models.SOPickingStatus> SOPickingStatusDB
        {
            get
            {
                if (sOPickingStatusDBR == null)
                {
                    sOPickingStatusDBR = new GenericDB<Models.SOPickingStatus>();
                }
                return sOPickingStatusDBR;
            }
        }
        /// <summary>
        /// Store for SOPickingOrderItemNote, read by all three routines and closed only if its
        /// field has been filled.
        /// </summary>
        public static GenericDB<Models.SOPickingOrderItemNote> sOPickingOrderItemNoteDBR = null;
        public static GenericDB<Models.SOPickingOrderItemNote> SOPickingOrderItemNoteDB
        {
            get
            {
                if (sOPickingOrderItemNoteDBR == null)
                {
                    sOPickingOrderItemNoteDBR = new GenericDB<Models.SOPickingOrderItemNote>();
                }
                return sOPickingOrderItemNoteDBR;
            }
        }
        /// <summary>
        /// DeliveryAcknowledgement store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.DeliveryAcknowledgement> deliveryAcknowledgementDBR = null;
        public static GenericDB<Models.DeliveryAcknowledgement> DeliveryAcknowledgementDB
        {
            get
            {
                if (deliveryAcknowledgementDBR == null)
                {
                    deliveryAcknowledgementDBR = new GenericDB<Models.DeliveryAcknowledgement>();
                }
                return deliveryAcknowledgementDBR;
            }
        }

        /// <summary>
        /// DeliveryAcknowledgementLink store, read by all three routines; its getter follows the
        /// same lazy pattern as DeliveryAcknowledgementDB.
        /// </summary>
        public static GenericDB<Models.DeliveryAcknowledgementLink> deliveryAcknowledgementLinkDBR = null;
        public static GenericDB<Models.DeliveryAcknowledgementLink> DeliveryAcknowledgementLinkDB
        {
            get
            {
                if (deliveryAcknowledgementLinkDBR == null)
                {
                    deliveryAcknowledgementLinkDBR = new GenericDB<Models.DeliveryAcknowledgementLink>();
                }
                return deliveryAcknowledgementLinkDBR;
            }
        }

        /// <summary>
        /// DeliveryOrder store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.DeliveryOrder> deliveryOrderDBR = null;
        public static GenericDB<Models.DeliveryOrder> DeliveryOrderDB
        {
            get
            {
                if (deliveryOrderDBR == null)
                {
                    deliveryOrderDBR = new GenericDB<Models.DeliveryOrder>();
                }
                return deliveryOrderDBR;
            }
        }


        /// <summary>
        /// DeliveryOrderItem store, read by all three routines and tested by shutdown right after
        /// the delivery order field.
        /// </summary>
        public static GenericDB<Models.DeliveryOrderItem> deliveryOrderItemDBR = null;
        public static GenericDB<Models.DeliveryOrderItem> DeliveryOrderItemDB
        {
            get
            {
                if (deliveryOrderItemDBR == null)
                {
                    deliveryOrderItemDBR = new GenericDB<Models.DeliveryOrderItem>();
                }
                return deliveryOrderItemDBR;
            }
        }

        public static GenericDB<Models.InventorySite> inventoryCodesDBR = null;
        /// <summary>
        /// Backs InvoiceLineItemDB despite the different name. The shutdown pass tests this field
        /// for invoice line items, so it and the property must stay paired. All three routines read
        /// the store.
        /// </summary>
        public static GenericDB<Models.InvoiceLineItem> oginvoiceItemsDBR = null;
        public static GenericDB<Models.InvoiceLineItem> InvoiceLineItemDB
        {
            get
            {
                if (oginvoiceItemsDBR == null)
                {
                    oginvoiceItemsDBR = new GenericDB<Models.InvoiceLineItem>();
                }
                return oginvoiceItemsDBR;
            }
        }
        /// <summary>
        /// Backs InvoiceDB; like the line item field, its name does not match its property, and
        /// shutdown tests this field to decide whether to close invoices.
        /// </summary>
        public static GenericDB<Models.Invoice> oginvoicesDBR = null;
        public static GenericDB<Models.Invoice> InvoiceDB
        {
            get
            {
                if (oginvoicesDBR == null)
                {
                    oginvoicesDBR = new GenericDB<Models.Invoice>();
                }
                return oginvoicesDBR;
            }
        }

        /// <summary>
        /// UnitOfMeasure store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.UnitOfMeasure> unitOfMeasureDBR = null;
        public static GenericDB<Models.UnitOfMeasure> UnitOfMeasureDB
        {
            get
            {
                if (unitOfMeasureDBR == null)
                {
                    unitOfMeasureDBR = new GenericDB<Models.UnitOfMeasure>();
                }
                return unitOfMeasureDBR;
            }
        }

        /// <summary>
        /// CustomerType store. The create and naming passes both read its getter, so either init
        /// pass leaves this field built.
        /// </summary>
        public static GenericDB<Models.CustomerType> customerTypeDBR = null;
        public static GenericDB<Models.CustomerType> CustomerTypeDB
        {
            get
            {
                if (customerTypeDBR == null)
                {
                    customerTypeDBR = new GenericDB<Models.CustomerType>();
                }
                return customerTypeDBR;
            }
        }

        /// <summary>
        /// Store for UnitOfMeasureRelatedUnit. The naming pass reads its getter, so after
        /// InitializeMainLibDefinitions this field holds a built store.
        /// </summary>
        public static GenericDB<Models.UnitOfMeasureRelatedUnit> unitOfMeasureRelatedUnitDBR = null;
        public static GenericDB<Models.UnitOfMeasureRelatedUnit> UnitOfMeasureRelatedUnitDB
        {
            get
            {
                if (unitOfMeasureRelatedUnitDBR == null)
                {
                    unitOfMeasureRelatedUnitDBR = new GenericDB<Models.UnitOfMeasureRelatedUnit>();
                }
                return unitOfMeasureRelatedUnitDBR;
            }
        }

        /// <summary>
        /// UnitOfMeasureDefaultUnit store. The create and naming passes both read it, so either one
        /// builds it.
        /// </summary>
        public static GenericDB<Models.UnitOfMeasureDefaultUnit> unitOfMeasureDefaultUnitDBR = null;
        public static GenericDB<Models.UnitOfMeasureDefaultUnit> UnitOfMeasureDefaultUnitDB
        {
            get
            {
                if (unitOfMeasureDefaultUnitDBR == null)
                {
                    unitOfMeasureDefaultUnitDBR = new GenericDB<Models.UnitOfMeasureDefaultUnit>();
                }
                return unitOfMeasureDefaultUnitDBR;
            }
        }
        /// <summary>
        /// PriceLevelPerItem store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.PriceLevelPerItem> priceLevelPerItemDBR = null;
        public static GenericDB<Models.PriceLevelPerItem> PriceLevelPerItemDB
        {
            get
            {
                if (priceLevelPerItemDBR == null)
                {
                    priceLevelPerItemDBR = new GenericDB<Models.PriceLevelPerItem>();
                }
                return priceLevelPerItemDBR;
            }
        }

        /// <summary>
        /// PriceLevel store, read by all three routines, with the same lazy getter as the per-item
        /// price level store.
        /// </summary>
        public static GenericDB<Models.PriceLevel> priceLevelDBR = null;
        public static GenericDB<Models.PriceLevel> PriceLevelDB
        {
            get
            {
                if (priceLevelDBR == null)
                {
                    priceLevelDBR = new GenericDB<Models.PriceLevel>();
                }
                return priceLevelDBR;
            }
        }
        /// <summary>
        /// Item store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.Item> itemDBR = null;
        public static GenericDB<Models.Item> ItemDB
        {
            get
            {
                if (itemDBR == null)
                {
                    itemDBR = new GenericDB<Models.Item>();
                }
                return itemDBR;
            }
        }
        /// <summary>
        /// ItemLineItem store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.ItemLineItem> itemLineItemDBR = null;
        public static GenericDB<Models.ItemLineItem> ItemLineItemDB
        {
            get
            {
                if (itemLineItemDBR == null)
                {
                    itemLineItemDBR = new GenericDB<Models.ItemLineItem>();
                }
                return itemLineItemDBR;
            }
        }
        /// <summary>
        /// ItemType store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.ItemType> itemTypeDBR = null;
        public static GenericDB<Models.ItemType> ItemTypeDB
        {
            get
            {
                if (itemTypeDBR == null)
                {
                    itemTypeDBR = new GenericDB<Models.ItemType>();
                }
                return itemTypeDBR;
            }
        }

        /// <summary>
        /// Field name is plural while the property is ItemImageDB. Shutdown tests this field, so
        /// the two must be renamed together. All three routines read the store.
        /// </summary>
        public static GenericDB<Models.ItemImage> itemImagesDBR = null;
        public static GenericDB<Models.ItemImage> ItemImageDB
        {
            get
            {
                if (itemImagesDBR == null)
                {
                    itemImagesDBR = new GenericDB<Models.ItemImage>();
                }
                return itemImagesDBR;
            }
        }

        /// <summary>
        /// Item custom field data store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.ItemCustomFieldsData> itemCustomFieldsDataDBR = null;
        public static GenericDB<Models.ItemCustomFieldsData> ItemCustomFieldsDataDB
        {
            get
            {
                if (itemCustomFieldsDataDBR == null)
                {
                    itemCustomFieldsDataDBR = new GenericDB<Models.ItemCustomFieldsData>();
                }
                return itemCustomFieldsDataDBR;
            }
        }

        /// <summary>
        /// Backs RouteDB and holds DeliveryRoute models. Both init passes use the property name
        /// RouteDB, while shutdown tests this field name.
        /// </summary>
        public static GenericDB<Models.DeliveryRoute> deliveryRouteDBR = null;
        public static GenericDB<Models.DeliveryRoute> RouteDB
        {
            get
            {
                if (deliveryRouteDBR == null)
                {
                    deliveryRouteDBR = new GenericDB<Models.DeliveryRoute>();
                }
                return deliveryRouteDBR;
            }
        }
        /// <summary>
        /// ClientOption store. The create and naming passes both read its getter, so either init
        /// pass builds it.
        /// </summary>
        public static GenericDB<Models.ClientOption> clientOptionDBR = null;
        public static GenericDB<Models.ClientOption> ClientOptionDB
        {
            get
            {
                if (clientOptionDBR == null)
                {
                    clientOptionDBR = new GenericDB<Models.ClientOption>();
                }
                return clientOptionDBR;
            }
        }

        /// <summary>
        /// Uses NonIdDB instead of GenericDB, with the same lazy getter shape. All three routines
        /// call CreateIfNotExist, SetNames and Close on it, so NonIdDB has to offer those three
        /// methods just as GenericDB does.
        /// </summary>
        public static NonIdDB<Models.SalesCallPriceListRestriction> salesCallPriceListRestrictionDBR = null;
        public static NonIdDB<Models.SalesCallPriceListRestriction> SalesCallPriceListRestrictionDB
        {
            get
            {
                if (salesCallPriceListRestrictionDBR == null)
                {
                    salesCallPriceListRestrictionDBR = new NonIdDB<Models.SalesCallPriceListRestriction>();
                }
                return salesCallPriceListRestrictionDBR;
            }
        }


        /// <summary>
        /// SalesRepCustomerRelation store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.SalesRepCustomerRelation> salesRepCustomerRelationDBR = null;
        public static GenericDB<Models.SalesRepCustomerRelation> SalesRepCustomerRelationDB
        {
            get
            {
                if (salesRepCustomerRelationDBR == null)
                {
                    salesRepCustomerRelationDBR = new GenericDB<Models.SalesRepCustomerRelation>();
                }
                return salesRepCustomerRelationDBR;
            }
        }
        /// <summary>
        /// CreditMemo store, read by all three routines. The create pass reaches it near the end of
        /// its list, after the master custom stores.
        /// </summary>
        public static GenericDB<Models.CreditMemo> creditMemoDBR = null;
        public static GenericDB<Models.CreditMemo> CreditMemoDB
        {
            get
            {
                if (creditMemoDBR == null)
                {
                    creditMemoDBR = new GenericDB<Models.CreditMemo>();
                }
                return creditMemoDBR;
            }
        }
        /// <summary>
        /// CreditMemoLineItem store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.CreditMemoLineItem> creditMemoLineItemDBR = null;
        public static GenericDB<Models.CreditMemoLineItem> CreditMemoLineItemDB
        {
            get
            {
                if (creditMemoLineItemDBR == null)
                {
                    creditMemoLineItemDBR = new GenericDB<Models.CreditMemoLineItem>();
                }
                return creditMemoLineItemDBR;
            }
        }
        /// <summary>
        /// SalesOrder store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.SalesOrder> salesOrderDBR = null;
        public static GenericDB<Models.SalesOrder> SalesOrderDB
        {
            get
            {
                if (salesOrderDBR == null)
                {
                    salesOrderDBR = new GenericDB<Models.SalesOrder>();
                }
                return salesOrderDBR;
            }
        }
        /// <summary>
        /// SalesOrderLineItem store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.SalesOrderLineItem> salesOrderLineItemDBR = null;
        public static GenericDB<Models.SalesOrderLineItem> SalesOrderLineItemDB
        {
            get
            {
                if (salesOrderLineItemDBR == null)
                {
                    salesOrderLineItemDBR = new GenericDB<Models.SalesOrderLineItem>();
                }
                return salesOrderLineItemDBR;
            }
        }
        /// <summary>
        /// Store for SOLineItemSupTbl, read by all three routines, with the same lazy getter shape
        /// as the sales order stores around it.
        /// </summary>
        public static GenericDB<Models.SOLineItemSupTbl> sOLineItemSupTblDBR = null;
        public static GenericDB<Models.SOLineItemSupTbl> SOLineItemSupTblDB
        {
            get
            {
                if (sOLineItemSupTblDBR == null)
                {
                    sOLineItemSupTblDBR = new GenericDB<Models.SOLineItemSupTbl>();
                }
                return sOLineItemSupTblDBR;
            }
        }
        /// <summary>
        /// Store for SalesOrderSupTbl, read by all three routines.
        /// </summary>
        public static GenericDB<Models.SalesOrderSupTbl> salesOrderSupTblDBR = null;
        public static GenericDB<Models.SalesOrderSupTbl> SalesOrderSupTblDB
        {
            get
            {
                if (salesOrderSupTblDBR == null)
                {
                    salesOrderSupTblDBR = new GenericDB<Models.SalesOrderSupTbl>();
                }
                return salesOrderSupTblDBR;
            }
        }
        /// <summary>
        /// ScheduledCall store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.ScheduledCall> scheduledCallDBR = null;
        public static GenericDB<Models.ScheduledCall> ScheduledCallDB
        {
            get
            {
                if (scheduledCallDBR == null)
                {
                    scheduledCallDBR = new GenericDB<Models.ScheduledCall>();
                }
                return scheduledCallDBR;
            }
        }

        /// <summary>
        /// CustomerShippingMethodRelation store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.CustomerShippingMethodRelation> customerShippingMethodRelationDBR = null;
        public static GenericDB<Models.CustomerShippingMethodRelation> CustomerShippingMethodRelationDB
        {
            get
            {
                if (customerShippingMethodRelationDBR == null)
                {
                    customerShippingMethodRelationDBR = new GenericDB<Models.CustomerShippingMethodRelation>();
                }
                return customerShippingMethodRelationDBR;
            }
        }
        /// <summary>
        /// ShippingMethod store, read by all three routines; shutdown tests it after the SOI
        /// document field.
        /// </summary>
        public static GenericDB<Models.ShippingMethod> shippingMethodDBR = null;
        public static GenericDB<Models.ShippingMethod> ShippingMethodDB
        {
            get
            {
                if (shippingMethodDBR == null)
                {
                    shippingMethodDBR = new GenericDB<Models.ShippingMethod>();
                }
                return shippingMethodDBR;
            }
        }
        /// <summary>
        /// SalesRep store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.SalesRep> salesRepDBR = null;
        public static GenericDB<Models.SalesRep> SalesRepDB
        {
            get
            {
                if (salesRepDBR == null)
                {
                    salesRepDBR = new GenericDB<Models.SalesRep>();
                }
                return salesRepDBR;
            }
        }
        /// <summary>
        /// First of two stores typed for Models.User. Its getter builds an object of its own,
        /// separate from the one behind UserDB. All three routines read it.
        /// </summary>
        public static GenericDB<Models.User> usersDBR = null;
        public static GenericDB<Models.User> UsersDB
        {
            get
            {
                if (usersDBR == null)
                {
                    usersDBR = new GenericDB<Models.User>();
                }
                return usersDBR;
            }
        }
        /// <summary>
        /// UserRole store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.UserRole> userRoleDBR = null;
        public static GenericDB<Models.UserRole> UserRoleDB
        {
            get
            {
                if (userRoleDBR == null)
                {
                    userRoleDBR = new GenericDB<Models.UserRole>();
                }
                return userRoleDBR;
            }
        }
        /// <summary>
        /// Backs InventorySiteDB and is the field that shutdown tests for inventory sites. All
        /// three routines read the store.
        /// </summary>
        public static GenericDB<Models.InventorySite> inventorySiteDBR = null;
        public static GenericDB<Models.InventorySite> InventorySiteDB
        {
            get
            {
                if (inventorySiteDBR == null)
                {
                    inventorySiteDBR = new GenericDB<Models.InventorySite>();
                }
                return inventorySiteDBR;
            }
        }
        /// <summary>
        /// Stop store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.Stop> stopDBR = null;

        public static GenericDB<Models.Stop> StopDB
        {
            get
            {
                if (stopDBR == null)
                {
                    stopDBR = new GenericDB<Models.Stop>();
                }
                return stopDBR;
            }
        }
        /// <summary>
        /// ProductCatalog store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.ProductCatalog> productCatalogDBR = null;
        public static GenericDB<Models.ProductCatalog> ProductCatalogDB
        {
            get
            {
                if (productCatalogDBR == null)
                {
                    productCatalogDBR = new GenericDB<Models.ProductCatalog>();
                }
                return productCatalogDBR;
            }
        }
        /// <summary>
        /// CatalogField store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.CatalogField> catalogFieldDBR = null;
        public static GenericDB<Models.CatalogField> CatalogFieldDB
        {
            get
            {
                if (catalogFieldDBR == null)
                {
                    catalogFieldDBR = new GenericDB<Models.CatalogField>();
                }
                return catalogFieldDBR;
            }
        }
        /// <summary>
        /// CatalogPackage store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.CatalogPackage> catalogPackageDBR = null;
        public static GenericDB<Models.CatalogPackage> CatalogPackageDB
        {
            get
            {
                if (catalogPackageDBR == null)
                {
                    catalogPackageDBR = new GenericDB<Models.CatalogPackage>();
                }
                return catalogPackageDBR;
            }
        }
        /// <summary>
        /// CatalogPrice store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.CatalogPrice> catalogPriceDBR = null;
        public static GenericDB<Models.CatalogPrice> CatalogPriceDB
        {
            get
            {
                if (catalogPriceDBR == null)
                {
                    catalogPriceDBR = new GenericDB<Models.CatalogPrice>();
                }
                return catalogPriceDBR;
            }
        }
        /// <summary>
        /// Catalog store, read by all three routines; the naming pass reaches it before its field,
        /// price and package stores.
        /// </summary>
        public static GenericDB<Models.Catalog> catalogDBR = null;
        public static GenericDB<Models.Catalog> CatalogDB
        {
            get
            {
                if (catalogDBR == null)
                {
                    catalogDBR = new GenericDB<Models.Catalog>();
                }
                return catalogDBR;
            }
        }

        /// <summary>
        /// PricingModule store, read by all three routines. Shutdown calls Close on this field
        /// directly rather than through the property.
        /// </summary>
        public static GenericDB<Models.PricingModule> pricingModuleDBR = null;
        public static GenericDB<Models.PricingModule> PricingModuleDB
        {
            get
            {
                if (pricingModuleDBR == null)
                {
                    pricingModuleDBR = new GenericDB<Models.PricingModule>();
                }
                return pricingModuleDBR;
            }
        }

        /// <summary>
        /// SOIDocument store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.SOIDocument> sOIDocumentDBR = null;
        public static GenericDB<Models.SOIDocument> SOIDocumentDB
        {
            get
            {
                if (sOIDocumentDBR == null)
                {
                    sOIDocumentDBR = new GenericDB<Models.SOIDocument>();
                }
                return sOIDocumentDBR;
            }
        }


        /// <summary>
        /// MasterMenuCustom store, read by all three routines; shutdown still closes it through the
        /// property.
        /// </summary>
        public static GenericDB<Models.MasterMenuCustom> masterMenuCustomDBR = null;
        public static GenericDB<Models.MasterMenuCustom> MasterMenuCustomDB
        {
            get
            {
                if (masterMenuCustomDBR == null)
                {
                    masterMenuCustomDBR = new GenericDB<Models.MasterMenuCustom>();
                }
                return masterMenuCustomDBR;
            }
        }

        /// <summary>
        /// MasterGridCustom store, read by all three routines. From this store onward shutdown
        /// calls Close on the field itself.
        /// </summary>
        public static GenericDB<Models.MasterGridCustom> masterGridCustomDBR = null;
        public static GenericDB<Models.MasterGridCustom> MasterGridCustomDB
        {
            get
            {
                if (masterGridCustomDBR == null)
                {
                    masterGridCustomDBR = new GenericDB<Models.MasterGridCustom>();
                }
                return masterGridCustomDBR;
            }
        }


        /// <summary>
        /// MasterButtonCustom store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.MasterButtonCustom> masterButtonCustomDBR = null;
        public static GenericDB<Models.MasterButtonCustom> MasterButtonCustomDB
        {
            get
            {
                if (masterButtonCustomDBR == null)
                {
                    masterButtonCustomDBR = new GenericDB<Models.MasterButtonCustom>();
                }
                return masterButtonCustomDBR;
            }
        }

        /// <summary>
        /// EmailSetup store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.EmailSetup> emailSetupDBR = null;
        public static GenericDB<Models.EmailSetup> EmailSetupDB
        {
            get
            {
                if (emailSetupDBR == null)
                {
                    emailSetupDBR = new GenericDB<Models.EmailSetup>();
                }
                return emailSetupDBR;
            }
        }
        /// <summary>
        /// AppErrorLog store. The create and naming passes both read its getter, so either init
        /// pass builds it.
        /// </summary>
        public static GenericDB<Models.AppErrorLog> appErrorLogDBR = null;
        public static GenericDB<Models.AppErrorLog> AppErrorLogDB
        {
            get
            {
                if (appErrorLogDBR == null)
                {
                    appErrorLogDBR = new GenericDB<Models.AppErrorLog>();
                }
                return appErrorLogDBR;
            }
        }
        /// <summary>
        /// AppVersion store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.AppVersion> appVersionDBR = null;
        public static GenericDB<Models.AppVersion> AppVersionDB
        {
            get
            {
                if (appVersionDBR == null)
                {
                    appVersionDBR = new GenericDB<Models.AppVersion>();
                }
                return appVersionDBR;
            }
        }
        /// <summary>
        /// OrderGuideItem store, read by all three routines.
        /// </summary>
        public static GenericDB<Models.OrderGuideItem> orderGuideItemDBR = null;
        public static GenericDB<Models.OrderGuideItem> OrderGuideItemDB
        {
            get
            {
                if (orderGuideItemDBR == null)
                {
                    orderGuideItemDBR = new GenericDB<Models.OrderGuideItem>();
                }
                return orderGuideItemDBR;
            }
        }
        /// <summary>
        /// Second store typed for Models.User. Its getter constructs its own object, so it and
        /// UsersDB are two separate wrappers over the same model type. All three routines read it.
        /// </summary>
        public static GenericDB<Models.User> userDBR = null;
        public static GenericDB<Models.User> UserDB
        {
            get
            {
                if (userDBR == null)
                {
                    userDBR = new GenericDB<Models.User>();
                }
                return userDBR;
            }
        }
        /// <summary>
        /// Version store. Neither init pass reads its getter, so the field is filled only when
        /// other code reads VersionDB, and shutdown closes it only then.
        /// </summary>
        public static GenericDB<Models.Version> versionDBR = null;
        public static GenericDB<Models.Version> VersionDB
        {
            get
            {
                if (versionDBR == null)
                {
                    versionDBR = new GenericDB<Models.Version>();
                }
                return versionDBR;
            }
        }

        /// <summary>
        /// Store for SalesRepInventorySiteMap. None of the three routines here reads it, so it is
        /// built only when other code first reads the property.
        /// </summary>
        public static GenericDB<Models.SalesRepInventorySiteMap> salesRepInventorySiteMapDBR = null;
        public static GenericDB<Models.SalesRepInventorySiteMap> SalesRepInventorySiteMapDB
        {
            get
            {
                if (salesRepInventorySiteMapDBR == null)
                {
                    salesRepInventorySiteMapDBR = new GenericDB<Models.SalesRepInventorySiteMap>();
                }
                return salesRepInventorySiteMapDBR;
            }
        }

        /// <summary>
        /// Sales order custom field data store. As with the sales rep site map, it is built only on
        /// first read by other code.
        /// </summary>
        public static GenericDB<Models.SalesOrderCustomFieldsData> salesOrderCustomFieldsDataDBR = null;
        public static GenericDB<Models.SalesOrderCustomFieldsData> SalesOrderCustomFieldsDataDB
        {
            get
            {
                if (salesOrderCustomFieldsDataDBR == null)
                {
                    salesOrderCustomFieldsDataDBR = new GenericDB<Models.SalesOrderCustomFieldsData>();
                }
                return salesOrderCustomFieldsDataDBR;
            }
        }

        /// <summary>
        /// Invoice custom field data store, also built only when other code first reads its
        /// property.
        /// </summary>
        public static GenericDB<Models.InvoiceCustomFieldsData> invoiceCustomFieldsDataDBR = null;
        public static GenericDB<Models.InvoiceCustomFieldsData> InvoiceCustomFieldsDataDB
        {
            get
            {
                if (invoiceCustomFieldsDataDBR == null)
                {
                    invoiceCustomFieldsDataDBR = new GenericDB<Models.InvoiceCustomFieldsData>();
                }
                return invoiceCustomFieldsDataDBR;
            }
        }

        /// <summary>
        /// Static and without a guard flag, so each call runs the whole list again against stores
        /// already built. Each line reads a getter, which builds the store if needed, then calls
        /// CreateIfNotExist on it. If any call throws, the later calls are skipped and the
        /// completion log line is not written.
        /// </summary>
        public static void InitializeMainLibDatabases()
        {
            // Entry log line. Paired with the completion line below, so a log with this line and
            // no completion line shows the pass stopped partway.
            Logger.LogInfo("MainDefinitions", "InitializeMainLibDatabases Welcome!");

            // On each line the getter runs before CreateIfNotExist, so this pass fills the backing
            // field of every store it lists, including ones no earlier code had read.
            ItemSiteDB.CreateIfNotExist();
            AllocationDB.CreateIfNotExist();
            CustomerPriceListDB.CreateIfNotExist();
            CustomFieldDB.CreateIfNotExist();
            CustomFieldsAssignToDB.CreateIfNotExist();
            CustomerCustomFieldsDataDB.CreateIfNotExist();
            ClientDB.CreateIfNotExist();
            ReceivePaymentApplyToDB.CreateIfNotExist();
            ReceivePaymentDB.CreateIfNotExist();
            PaymentMethodDB.CreateIfNotExist();
            CustomerDB.CreateIfNotExist();
            SalesTaxCodeDB.CreateIfNotExist();
            TermDB.CreateIfNotExist();
            LoaderDriverMapDB.CreateIfNotExist();
            SOPickingStatusDB.CreateIfNotExist();
            SOPickingStatusMsgDB.CreateIfNotExist();
            SOPickingOrderItemNoteDB.CreateIfNotExist();
            DeliveryOrderDB.CreateIfNotExist();
            DeliveryOrderItemDB.CreateIfNotExist();
            InvoiceLineItemDB.CreateIfNotExist();
            InvoiceDB.CreateIfNotExist();
            DeliveryAcknowledgementDB.CreateIfNotExist();
            DeliveryAcknowledgementLinkDB.CreateIfNotExist();
            CustomerTypeDB.CreateIfNotExist();
            UnitOfMeasureDB.CreateIfNotExist();
            UnitOfMeasureDefaultUnitDB.CreateIfNotExist();
            UnitOfMeasureDefaultUnitDB.CreateIfNotExist();
            PriceLevelPerItemDB.CreateIfNotExist();
            PriceLevelDB.CreateIfNotExist();
            ItemDB.CreateIfNotExist();
            ItemLineItemDB.CreateIfNotExist();
            ItemCustomFieldsDataDB.CreateIfNotExist();
            ItemTypeDB.CreateIfNotExist();
            ItemImageDB.CreateIfNotExist();
            RouteDB.CreateIfNotExist();
            ClientOptionDB.CreateIfNotExist();
            SalesCallPriceListRestrictionDB.CreateIfNotExist();
            SalesRepCustomerRelationDB.CreateIfNotExist();
            SalesOrderDB.CreateIfNotExist();
            SalesOrderLineItemDB.CreateIfNotExist();
            SOLineItemSupTblDB.CreateIfNotExist();
            SalesOrderSupTblDB.CreateIfNotExist();
            ScheduledCallDB.CreateIfNotExist();
            CustomerShippingMethodRelationDB.CreateIfNotExist();
            ShippingMethodDB.CreateIfNotExist();
            SalesRepDB.CreateIfNotExist();
            UsersDB.CreateIfNotExist();
            UserRoleDB.CreateIfNotExist();
            InventorySiteDB.CreateIfNotExist();
            StopDB.CreateIfNotExist();
            ProductCatalogDB.CreateIfNotExist();
            CatalogPackageDB.CreateIfNotExist();
            CatalogFieldDB.CreateIfNotExist();
            CatalogPriceDB.CreateIfNotExist();
            CatalogDB.CreateIfNotExist();
            PricingModuleDB.CreateIfNotExist();
            SOIDocumentDB.CreateIfNotExist();
            MasterMenuCustomDB.CreateIfNotExist();
            MasterGridCustomDB.CreateIfNotExist();
            MasterButtonCustomDB.CreateIfNotExist();
            CreditMemoDB.CreateIfNotExist();
            CreditMemoLineItemDB.CreateIfNotExist();
            EmailSetupDB.CreateIfNotExist();
            AppErrorLogDB.CreateIfNotExist();
            AppVersionDB.CreateIfNotExist();
            OrderGuideItemDB.CreateIfNotExist();
            UserDB.CreateIfNotExist();

            // Reached only when every CreateIfNotExist call above returned without throwing.
            Logger.LogInfo("MainDefinitions", "InitializeMainLibDatabases CreateIfNotExist completed.");
        }


        /// <summary>
        /// Instance method guarded by a static flag. The first call on any instance runs the naming
        /// pass, and later calls on any instance only write the entry log line and return.
        /// </summary>
        public void InitializeMainLibDefinitions()
        {
            Logger.LogInfo("MainLib", "InitializeMainLibDefinitions Welcome!");

            if (!mg_bMainsInitOnlyOnce)
            {
                // The flag is set before any SetNames call runs. If one of them throws, the flag
                // is already true, so a later call does not retry the stores that were not
                // reached.
                mg_bMainsInitOnlyOnce = true;
                Logger.LogInfo("MainLib", "InitializeMainLibDefinitions Setting more names.");
                // Each SetNames call gets a new default-constructed model of the store's own type;
                // this class keeps no reference to that model afterwards. Reading the getter here
                // also builds the store if it did not exist yet.
                ItemSiteDB.SetNames(new Models.ItemSite());
                AllocationDB.SetNames(new Models.Allocation());
                CustomerPriceListDB.SetNames(new Models.CustomerPriceList());
                CustomFieldsAssignToDB.SetNames(new Models.CustomFieldsAssignTo());
                CustomFieldDB.SetNames(new Models.CustomField());
                CustomerCustomFieldsDataDB.SetNames(new Models.CustomerCustomFieldsData());
                ClientDB.SetNames(new Models.Client());
                ReceivePaymentApplyToDB.SetNames(new Models.ReceivePaymentApplyTo());
                ReceivePaymentDB.SetNames(new Models.ReceivePayment());
                PaymentMethodDB.SetNames(new Models.PaymentMethod());
                CustomerDB.SetNames(new Models.Customer());
                CustomerShippingAddressDB.SetNames(new Models.CustomerShippingAddress());
                SalesTaxCodeDB.SetNames(new Models.SalesTaxCode());
                TermDB.SetNames(new Models.Term());
                LoaderDriverMapDB.SetNames(new Models.LoaderDriverMap());
                SOPickingStatusDB.SetNames(new Models.SOPickingStatus());
                SOPickingStatusMsgDB.SetNames(new Models.SOPickingStatusMsg());
                SOPickingOrderItemNoteDB.SetNames(new Models.SOPickingOrderItemNote());
                DeliveryOrderDB.SetNames(new Models.DeliveryOrder());
                DeliveryOrderItemDB.SetNames(new Models.DeliveryOrderItem());
                InvoiceLineItemDB.SetNames(new Models.InvoiceLineItem());
                InvoiceDB.SetNames(new Models.Invoice());
                DeliveryAcknowledgementDB.SetNames(new Models.DeliveryAcknowledgement());
                DeliveryAcknowledgementLinkDB.SetNames(new Models.DeliveryAcknowledgementLink());
                CustomerTypeDB.SetNames(new Models.CustomerType());
                UnitOfMeasureDB.SetNames(new Models.UnitOfMeasure());
                UnitOfMeasureDefaultUnitDB.SetNames(new Models.UnitOfMeasureDefaultUnit());
                UnitOfMeasureRelatedUnitDB.SetNames(new Models.UnitOfMeasureRelatedUnit());
                PriceLevelPerItemDB.SetNames(new Models.PriceLevelPerItem());
                PriceLevelDB.SetNames(new Models.PriceLevel());
                ItemDB.SetNames(new Models.Item());
                ItemLineItemDB.SetNames(new Models.ItemLineItem());
                ItemCustomFieldsDataDB.SetNames(new Models.ItemCustomFieldsData());
                ItemTypeDB.SetNames(new Models.ItemType());
                ItemImageDB.SetNames(new Models.ItemImage());
                RouteDB.SetNames(new Models.DeliveryRoute());
                ClientOptionDB.SetNames(new Models.ClientOption());
                SalesCallPriceListRestrictionDB.SetNames(new Models.SalesCallPriceListRestriction());
                SalesRepCustomerRelationDB.SetNames(new Models.SalesRepCustomerRelation());
                CreditMemoDB.SetNames(new Models.CreditMemo());
                CreditMemoLineItemDB.SetNames(new Models.CreditMemoLineItem());
                SalesOrderDB.SetNames(new Models.SalesOrder());
                SalesOrderLineItemDB.SetNames(new Models.SalesOrderLineItem());
                SOLineItemSupTblDB.SetNames(new Models.SOLineItemSupTbl());
                SalesOrderSupTblDB.SetNames(new Models.SalesOrderSupTbl());
                ScheduledCallDB.SetNames(new Models.ScheduledCall());
                CustomerShippingMethodRelationDB.SetNames(new Models.CustomerShippingMethodRelation());
                ShippingMethodDB.SetNames(new Models.ShippingMethod());
                SalesRepDB.SetNames(new Models.SalesRep());
                UsersDB.SetNames(new Models.User());
                UserRoleDB.SetNames(new Models.UserRole());
                InventorySiteDB.SetNames(new Models.InventorySite());
                StopDB.SetNames(new Models.Stop());
                ProductCatalogDB.SetNames(new Models.ProductCatalog());
                CatalogDB.SetNames(new Models.Catalog());
                CatalogFieldDB.SetNames(new Models.CatalogField());
                CatalogPriceDB.SetNames(new Models.CatalogPrice());
                CatalogPackageDB.SetNames(new Models.CatalogPackage());
                SOIDocumentDB.SetNames(new Models.SOIDocument());
                MasterMenuCustomDB.SetNames(new Models.MasterMenuCustom());
                MasterGridCustomDB.SetNames(new Models.MasterGridCustom());
                MasterButtonCustomDB.SetNames(new Models.MasterButtonCustom());
                EmailSetupDB.SetNames(new Models.EmailSetup());
                AppErrorLogDB.SetNames(new Models.AppErrorLog());
                PricingModuleDB.SetNames(new Models.PricingModule());
                AppVersionDB.SetNames(new Models.AppVersion());
                OrderGuideItemDB.SetNames(new Models.OrderGuideItem());
                UserDB.SetNames(new Models.User());

                // Written only during the first, guarded run, after every SetNames call above has
                // returned.
                Logger.LogInfo("MainLib", "InitializeMainLibDefinitions Names Set.");

            }
        }

        /// <summary>
        /// Static shutdown pass. Each check reads the backing field instead of the property,
        /// because the property would build a fresh store just to close it, so stores never read
        /// since startup are skipped. Fields keep their objects after Close, so calling this twice
        /// calls Close on the same objects again.
        /// </summary>
        public static void CloseMasterDatatablesMain()
        {
            if (itemSiteDBR != null)
            {
                // The field is already non-null here, so the property returns that same object and
                // constructs nothing.
                ItemSiteDB.Close();
            }
            if (allocationDBR != null)
            {
                AllocationDB.Close();
            }
            if (customerPriceListDBR != null)
            {
                CustomerPriceListDB.Close();
            }
            if (customerCustomFieldsDataDBR != null)
            {
                CustomerCustomFieldsDataDB.Close();
            }
            if (customFieldsAssignToDBR != null)
            {
                CustomFieldsAssignToDB.Close();
            }
            if (customFieldDBR != null)
            {
                CustomFieldDB.Close();
            }
            if (receivePaymentApplyToDBR != null)
            {
                ReceivePaymentApplyToDB.Close();
            }
            if (receivePaymentDBR != null)
            {
                ReceivePaymentDB.Close();
            }
            if (paymentMethodDBR != null)
            {
                PaymentMethodDB.Close();

            }
            if (customerDBR != null)
            {
                CustomerDB.Close();

            }
            if (customerShippingAddressDBR != null)
            {
                CustomerShippingAddressDB.Close();

            }
            if (salesTaxCodesDBR != null)
            {
                SalesTaxCodeDB.Close();
            }
            if (termDBR != null)
            {
                TermDB.Close();
            }
            if (deliveryOrderDBR != null)
            {
                DeliveryOrderDB.Close();
            }
            if (deliveryOrderItemDBR != null)
            {
                DeliveryOrderItemDB.Close();
            }
            // Invoice line items and invoices are tested through their og-prefixed fields, which
            // are the ones filled by the InvoiceLineItemDB and InvoiceDB getters.
            if (oginvoiceItemsDBR != null)
            {
                InvoiceLineItemDB.Close();
            }
            if (oginvoicesDBR != null)
            {
                InvoiceDB.Close();
            }
            if (deliveryAcknowledgementDBR != null)
            {
                DeliveryAcknowledgementDB.Close();
            }
            if (deliveryAcknowledgementLinkDBR != null)
            {
                DeliveryAcknowledgementLinkDB.Close();
            }
            if (unitOfMeasureDBR != null)
            {
                UnitOfMeasureDB.Close();
            }
            if (priceLevelPerItemDBR != null)
            {
                PriceLevelPerItemDB.Close();
            }
            if (priceLevelDBR != null)
            {
                PriceLevelDB.Close();
            }
            if (itemDBR != null)
            {
                ItemDB.Close();
            }
            if (itemLineItemDBR != null)
            {
                ItemLineItemDB.Close();
            }
            if (itemCustomFieldsDataDBR != null)
            {
                ItemCustomFieldsDataDB.Close();
            }
            if (itemTypeDBR != null)
            {
                ItemTypeDB.Close();
            }
            if (itemImagesDBR != null)
            {
                ItemImageDB.Close();
            }
            // RouteDB is tested through deliveryRouteDBR, the field its getter fills.
            if (deliveryRouteDBR != null)
            {
                RouteDB.Close();
            }
            // Closes the NonIdDB-backed store the same way as the GenericDB ones.
            if (salesCallPriceListRestrictionDBR != null)
            {
                SalesCallPriceListRestrictionDB.Close();
            }
            if (salesRepCustomerRelationDBR != null)
            {
                SalesRepCustomerRelationDB.Close();
            }
            if (creditMemoDBR != null)
            {
                CreditMemoDB.Close();
            }
            if (creditMemoLineItemDBR != null)
            {
                CreditMemoLineItemDB.Close();
            }
            if (salesOrderDBR != null)
            {
                SalesOrderDB.Close();
            }
            if (salesOrderLineItemDBR != null)
            {
                SalesOrderLineItemDB.Close();
            }
            if (sOLineItemSupTblDBR != null)
            {
                SOLineItemSupTblDB.Close();
            }
            if (salesOrderSupTblDBR != null)
            {
                SalesOrderSupTblDB.Close();
            }
            if (scheduledCallDBR != null)
            {
                ScheduledCallDB.Close();
            }
            if (loaderDriverMapDBR != null)
            {
                LoaderDriverMapDB.Close();
            }
            if (sOPickingStatusDBR != null)
            {
                SOPickingStatusDB.Close();
            }
            if (sOPickingStatusMsgDBR != null)
            {
                SOPickingStatusMsgDB.Close();
            }
            if (sOPickingOrderItemNoteDBR != null)
            {
                SOPickingOrderItemNoteDB.Close();
            }
            if (customerShippingMethodRelationDBR != null)
            {
                CustomerShippingMethodRelationDB.Close();
            }
            if (salesRepDBR != null)
            {
                SalesRepDB.Close();
            }
            if (stopDBR != null)
            {
                StopDB.Close();
            }
            if (productCatalogDBR != null)
            {
                ProductCatalogDB.Close();
            }
            if (catalogPackageDBR != null)
            {
                CatalogPackageDB.Close();
            }
            if (catalogFieldDBR != null)
            {
                CatalogFieldDB.Close();
            }
            if (catalogPriceDBR != null)
            {
                CatalogPriceDB.Close();
            }
            if (catalogDBR != null)
            {
                CatalogDB.Close();
            }
            if (sOIDocumentDBR != null)
            {
                SOIDocumentDB.Close();
            }
            if (shippingMethodDBR != null)
            {
                ShippingMethodDB.Close();
            }
            if (usersDBR != null)
            {
                UsersDB.Close();
            }
            if (userRoleDBR != null)
            {
                UserRoleDB.Close();
            }
            if (inventorySiteDBR != null)
            {
                InventorySiteDB.Close();
            }
            // Neither init pass reads VersionDB, so this branch runs only when other code has read
            // that property.
            if (versionDBR != null)
            {
                VersionDB.Close();
            }
            if (masterMenuCustomDBR != null)
            {
                MasterMenuCustomDB.Close();
            }
            if (masterGridCustomDBR != null)
            {
                // From here on Close is called on the field itself. With the field already known
                // to be non-null, this is the same object the property would return, so both forms
                // behave alike.
                masterGridCustomDBR.Close();
            }
            if (masterButtonCustomDBR != null)
            {
                masterButtonCustomDBR.Close();
            }
            if (emailSetupDBR != null)
            {
                emailSetupDBR.Close();
            }
            if (pricingModuleDBR != null)
            {
                pricingModuleDBR.Close();
            }
            if (appVersionDBR != null)
            {
                appVersionDBR.Close();
            }
            if (orderGuideItemDBR != null)
            {
                orderGuideItemDBR.Close();
            }
            if (userDBR != null)
            {
                userDBR.Close();
            }

        }
    }
}
