/*
 * Gives each client option a fixed integer key from 0 to 75 with no gaps or repeats, so a value
 * can index a 76-slot array or be stored as its number. Every value is written out, so reordering
 * lines changes nothing, but reusing a number would make two names equal. No Flags attribute is
 * set, so options are not combined bitwise.
 */
namespace BelraTro
{
    public enum ClientOptionEnum
    {
        INVENTORYQTYATERT = 0,
        TRUCKLOADINGQTYATERT = 1,
        TRUCKLOADING_QUANTITY_LIST = 2,
        TRUCKLOADINGZEROQTYATERT = 3,
        DELIVERYQTYATERT = 4,
        DELIVERYZEROQTYATERT = 5,
        DELIVERY_QUANTITY_LIST = 6,
        DELIVERY_PRICE_LIST = 7,
        DELIVERYPRICEATERT = 8,
        CUSTOMER_NAME_PRINT = 9,
        REP_NOTES = 10,
        COPY_CLIENTORDERNO_FOR_SALESORDER = 11,
        DELIVERY_PRICE_ALERT = 12,
        ORDER_GUIDE_CHECK = 13,
        CUSTOMER_ORDER_HISTORY = 14,
        PRINT_LIC = 15,
        COPY_CLIENTORDERNO_FOR_INVOICE = 16,
        TRUCK_APPROVAL_EMAIL_SMS_POPUP = 17,
        BLANK_OR_NOPHOTO = 18,
        DELIVERY_APPROVAL_EMAIL_SMS_POPUP = 19,
        RADIUS_INO_SAME_AS_RADIUS_SONO = 20,
        STEP_QTY = 21,
        ALLOW_IS_ZERO_PRICE_ITEM = 22,
        PRODUCT_DISCOUNT = 23,
        TAX_DOLLER_OR_PERCENTAGE = 24,
        ROUDUP_DIGITS = 25,
        ITEM_TOTAL_ROUND_DIGIT_PACKAGE = 26,
        ITEM_TOTAL_ROUND_DIGIT = 27,
        COPY_CLIENTMEMONO_FOR_CREDITMEMO = 28,
        ALL_PRODUCT_PRICE = 29,
        SHIP_DATE_OFF_SET = 30,
        BACK_ORDER_QTY_VISIBLE = 31,
        /// <summary>
        /// Paired date keys are not ordered the same way: here TO is 32 and FROM is 33, while
        /// TODAYS_LOADING_FROM_DATE is 36 and its TO is 37, so one key of a pair cannot be found
        /// from the other by adding or subtracting 1.
        /// </summary>
        STOPS_D_TO_DATE = 32,
        STOPS_D_FROM_DATE = 33,
        TRUCK_LOADING_TO_DATE = 34,
        TRUCK_LOADING_FROM_DATE = 35, 
        TODAYS_LOADING_FROM_DATE = 36,
        TODAYS_LOADING_TO_DATE = 37,
        STOPS_L_FROM_DATE = 38,
        STOPS_L_TO_DATE = 39,
        QUARTERLY_LOADING_DATA = 40,
        ONLY_DRIVERS_OR_MAP_WITH_DRIVERS = 41,
        ALLOW_IS_ON_ACCOUNT = 42,
        ALLOW_IS_SAMPLE_ORDER_ZERO_PRICE = 43,
        ALLOW_IS_DELIVERY_ZERO_PRICE = 44,
        ALLOW_IS_TRUCKLOADING_ZERO_PRICE = 45,
        IS_PLACE_ORDER_AFTER_TIME = 46,
        IS_HIDE_CATALOG_PRICE = 47,
        ALLOW_IS_EMPTY_REF_DEFAULT = 48,
        ALLOW_IS_MULTI_WARE_HOUSE = 49,
        SO_PRICE_AMOUNT_CALCULATION=50,
        ORDERGUIDE_TO_DATE = 51,
        ORDERGUIDE_FROM_DATE = 52,
        ALLOW_IS_ADJUST_AMOUNT = 53,
        ALLOW_IS_DUPLICATE_ITEM = 54,
        ALLOW_IS_SAMPLE_ORDER = 55,
        ALLOW_IS_FREE_ITEM = 56,
        IS_ALLOW_ADD_CUSTOMER = 57,
        IS_ALLOW_ADD_ITEM = 58,
        IS_ALLOW_SALES_TAX=59,
        FREE_ITEM_ST_CALCULATION =60,
        IS_ALLOW_DRAWERMORE =61,
        IS_ALLOW_ANY_SITE =62,
        IS_DEFAULT_SELECTION_ANY_SITE=63,
        SOPDF_HEADER_TXT=64,
        IS_ALLOW_AdvanceFilter = 65,
        DISPLAY_ROUND_DIGIT = 66,
        FREE_ITEM_QTY_LIMIT = 67,
        ENABLE_FAMILY_AUTOMATION = 68,
        IS_ALLOW_PDF = 69,
        CONVERT_PRICE_RANGE_PER_CASE = 70,
        ENABLE_PRODUCT_IMAGES = 71,
        FAMILY_AUTOMATION_PRICE_MANUAL_SELECTION =72,
        IS_SALES_REP_INVENTORYSITE_MAP =73,
        SALES_ORDER_REMARK_FUNCTIONALITY =74,
        /// <summary>
        /// This is the highest value, so a new option would take 76 as the next free number.
        /// </summary>
        CHECK_INVENTORY_QTY = 75,
    }
}
