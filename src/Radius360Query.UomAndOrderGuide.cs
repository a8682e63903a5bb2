/*
 * Builds SQL text for the unit-of-measure, item-type, order-guide, scheduled-call and customer
 * tables, and runs it through the table objects that MainDefinitions exposes. Each reader
 * concatenates a query and doubles any single quote in caller values, so each value stays inside
 * its quoted literal. It then maps the rows with ExecuteCommand, or reads one integer with
 * ExecuteSingleIntColumnRow. Writers use ExecuteNonQuery or SaveItem and stamp TimeModified
 * together with its tick twin from LQDate. Most methods catch exceptions, log them with
 * AppErrorLogs and return null, an empty value or nothing. The Check* methods have no try block,
 * so their exceptions reach the caller.
 */
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelraTro.Helpers;
using BelraTro.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace BelraTro
{
    /// <summary>
    /// Radius360 query works
    /// </summary>
    public partial class Radius360Query : DynamicGrid
    {
        /// <summary>
        /// Get default unit of measure by unitOfMeasureId
        /// </summary>
        /// <param name="unitOfMeasureId"></param>
        /// <returns></returns>
        public List<UomMod> GetDefaultUnitOfMeasureByItemId(string unitOfMeasureId)
        {
            // Stays null when building or running the query throws, so callers must handle a null
            // list as well as an empty one.
            List<UomMod> lstUnitMeasure = null;
            try
            {
                StringBuilder sbQuery = new StringBuilder();

                // Id and RelatedUnitId both carry the unit-of-measure ID, so a default that is the
                // base unit has the same shape as a related-unit row from the other readers.
                sbQuery.Append("SELECT ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".ID As Id, ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".ID As RelatedUnitId, ");
                // A missing related-unit match from the left join, or an empty ratio, falls back
                // to 1. For example, a default unit with no related row gives Ratio 1, while one
                // matching a related unit whose ConversionRatio is 12 gives Ratio 12.
                sbQuery.Append(" CASE WHEN ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".ConversionRatio ");
                sbQuery.Append(" IsNull Or UnitOfMeasureRelatedUnit.ConversionRatio = '' ");
                sbQuery.Append(" THEN ");
                sbQuery.Append(" 1 ");
                sbQuery.Append(" ELSE ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".ConversionRatio ");
                sbQuery.Append(" END Ratio, ");
                // Uses the same test as Ratio to pick the label: the base unit abbreviation when
                // there is no usable related-unit ratio, otherwise the related unit's
                // Abbreviation. This keeps Ratio and UnitName describing the same unit.
                sbQuery.Append(" CASE WHEN ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".ConversionRatio ");
                sbQuery.Append(" IsNull Or UnitOfMeasureRelatedUnit.ConversionRatio = '' ");
                sbQuery.Append(" THEN ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".BaseUnitAbbreviation ");
                sbQuery.Append(" ELSE ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".Abbreviation ");
                sbQuery.Append(" END UnitName ");
                sbQuery.Append(" FROM ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                // The inner join keeps only unit-of-measure rows that have a default-unit entry
                // marked for 'Sales'. A unit of measure without one returns no rows.
                sbQuery.Append(" JOIN ");
                sbQuery.Append(UnitOfMeasureDefaultUnitDB.m_sTableName);
                sbQuery.Append(" On ");
                sbQuery.Append(UnitOfMeasureDefaultUnitDB.m_sTableName);
                sbQuery.Append(".UnitOfMeasureId = ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".ID ");
                sbQuery.Append(" And ");
                sbQuery.Append(UnitOfMeasureDefaultUnitDB.m_sTableName);
                sbQuery.Append(".UnitUsedFor = 'Sales' ");
                // This condition is appended inside the JOIN ... ON clause, so it narrows the join
                // rather than a WHERE.
                sbQuery.Append(IsDeleted0Col("And", UnitOfMeasureDB.m_sTableName));
                // The related unit is matched by name: a related-unit row joins only when its Name
                // equals the default entry's Unit and it belongs to the same unit of measure.
                sbQuery.Append(" Left JOIN ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(" On ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".UnitOfMeasureId = ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".ID ");
                sbQuery.Append(" And ");
                sbQuery.Append(UnitOfMeasureDefaultUnitDB.m_sTableName);
                sbQuery.Append(".Unit = ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".Name ");
                sbQuery.Append(IsDeleted0Col("And", UnitOfMeasureRelatedUnitDB.m_sTableName));
                sbQuery.Append(" Where ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                // A null ID becomes an empty literal, so the query then matches only a row whose
                // ID is an empty string.
                sbQuery.Append($".ID = '{unitOfMeasureId?.Replace("'", "''")}' ");

                lstUnitMeasure = MainDefinitions.UnitOfMeasureDB.ExecuteCommand<UomMod>(sbQuery.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return lstUnitMeasure;
        }

        /// <summary>
        /// Gets the unit of measure by item identifier.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="orderUnitOfMeasureId">The order unit of measure identifier.</param>
        /// <returns></returns>
        public List<UomMod> GetUnitOfMeasureByItemId(string itemId, string orderUnitOfMeasureId)
        {
            // Null means the query failed and was logged; an empty list means nothing matched.
            List<UomMod> lstUnitMeasure = null;
            try
            {
                StringBuilder sbQuery = new StringBuilder();

                // Wraps a UNION ALL of two SELECTs in a subquery so the final Order By sorts the
                // combined rows. The first branch yields the item's base unit (Ratio 1,
                // IsRelatedUnit 0) and the second yields each related unit (Ratio =
                // ConversionRatio, IsRelatedUnit 1).
                sbQuery.Append("SELECT * From ( ");
                sbQuery.Append("SELECT ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".ID As Id, ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".ID As RelatedUnitId, ");
                // The base unit is the reference for every ratio, so it is fixed at 1.
                sbQuery.Append("(1) As Ratio, ");
                sbQuery.Append("(0) As IsRelatedUnit, ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(".Id As ItemId, ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".BaseUnitAbbreviation As UnitName ");
                sbQuery.Append(" FROM ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(" JOIN ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(" On ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(".UnitOfMeasureId = ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".ID ");
                // With no itemId the join has no item filter, and every item's base unit is
                // returned, one row per item.
                if (!string.IsNullOrEmpty(itemId))
                {
                    sbQuery.Append(" And ");
                    sbQuery.Append(ItemDB.m_sTableName);

                    sbQuery.Append($".ID = '{itemId.Replace("'", "''")}' ");
                }
                // This Where ends the first branch only. It picks the base unit when the order's
                // unit is the base unit of measure itself.
                if (!string.IsNullOrEmpty(orderUnitOfMeasureId))
                {
                    sbQuery.Append(" Where ");
                    sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                    sbQuery.Append($".ID  = '{orderUnitOfMeasureId.Replace("'", "''")}'");
                }
                // UNION ALL keeps duplicates, so the same unit can appear once per matching item
                // when itemId is empty.
                sbQuery.Append(" Union All ");
                sbQuery.Append(" SELECT ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".UnitOfMeasureId As Id, ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".ID As RelatedUnitId, ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".ConversionRatio As Ratio, ");
                sbQuery.Append("(1) As IsRelatedUnit, ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(".Id As ItemId, ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".Abbreviation As UnitName ");
                sbQuery.Append(" FROM ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(" JOIN ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(" On ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".UnitOfMeasureId = ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(".UnitOfMeasureId ");
                // Repeats the item filter for the related-unit branch so both halves cover the
                // same items.
                if (!string.IsNullOrEmpty(itemId))
                {
                    sbQuery.Append(" And ");
                    sbQuery.Append(ItemDB.m_sTableName);

                    sbQuery.Append($".ID = '{itemId.Replace("'", "''")}' ");
                }
                // Here the order unit ID is compared with the related unit's own ID, not its
                // UnitOfMeasureId. An order that uses a related unit therefore gets only that unit
                // from this branch, while the first branch contributes the base unit only if the
                // IDs happen to match.
                if (!string.IsNullOrEmpty(orderUnitOfMeasureId))
                {
                    sbQuery.Append(" Where ");
                    sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                    sbQuery.Append($".ID  = '{orderUnitOfMeasureId.Replace("'", "''")}'");
                }
                // Closes the subquery. Sorting by UnitName puts the base unit among the related
                // units alphabetically rather than first.
                sbQuery.Append(" ) ");
                sbQuery.Append(" Order By ");
                sbQuery.Append(" UnitName ");

                lstUnitMeasure = UnitOfMeasureDB.ExecuteCommand<UomMod>(sbQuery.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return lstUnitMeasure;
        }

        /// <summary>
        /// Gets the converted related uoms.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="relatedUnitOfMeasureId">The related unit of measure identifier.</param>
        /// <param name="currentUom">The current uom.</param>
        /// <param name="currentUomRatio">The current uom ratio.</param>
        /// <param name="salesPrice">The sales price.</param>
        /// <param name="affectedQty">The affected qty.</param>
        /// <returns></returns>
        public List<UomMod> GetConvertedRelatedUOMs(string itemId, string relatedUnitOfMeasureId, string currentUom, double currentUomRatio, decimal salesPrice, decimal affectedQty, decimal affectedPrice, bool isConvertPrice = false)
        {
            // Rows carry the display text, converted rate and converted quantity for every unit
            // the item can switch to, except the unit named by relatedUnitOfMeasureId.
            List<UomMod> lstUnitMeasure = null;
            try
            {
                StringBuilder sbQuery = new StringBuilder();
                // Same UNION ALL layout as GetUnitOfMeasureByItemId: a base-unit branch with ratio
                // 1, then one branch for each related unit. Each branch also computes text and
                // numbers, so SQLite does the conversion and formatting.
                sbQuery.Append("SELECT * From ( ");
                sbQuery.Append("SELECT ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".ID As Id, ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".ID As RelatedUnitId, ");
                // isConvertPrice keeps the quantity number in the description and changes only the
                // unit ('Change 2 X to 2 Y'). The quantity path puts the converted amount in the
                // text ('Convert 2 X to 24.00 Y'). Both paths compute the same ConvertedRate and
                // ConvertedQty and differ in ConvertedType.
                if (isConvertPrice)
                {
                    sbQuery.Append(" ( ");
                    sbQuery.Append($" 'Change {affectedQty} {currentUom?.Replace("'", "''")} to {affectedQty} ' || ");
                    sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                    sbQuery.Append(".BaseUnitAbbreviation ) ");
                    sbQuery.Append(" As UnitDescription, ");
                    // In the base branch the rate is salesPrice times 1, rounded and printed with
                    // displayRoundudDigit decimals. For example, with 2 digits a price of 1.5
                    // becomes the text '1.50'.
                    sbQuery.Append($" ( Printf('%.{Radius360XGlobal.displayRoundudDigit}f',Round( (CAST(({salesPrice} * 1) AS REAL) ");
                    sbQuery.Append($" ),{Radius360XGlobal.displayRoundudDigit}))) ");
                    sbQuery.Append(" As ConvertedRate, ");

                    // The base-unit quantity is affectedQty times the current unit's ratio,
                    // divided by 1. For example, 2 units of a ratio-12 unit give 24, printed as
                    // '24.00' with 2 digits. CAST to REAL stops SQLite from doing integer
                    // division.
                    sbQuery.Append($" ( Printf('%.{Radius360XGlobal.displayRoundudDigit}f', Round((CAST(({affectedQty} * {currentUomRatio}) As REAL)  / ");
                    sbQuery.Append($" 1 ),{Radius360XGlobal.displayRoundudDigit}))) ");
                    sbQuery.Append(" As ConvertedQty, ");
                    sbQuery.Append("'Price' As ConvertedType, ");
                }
                else
                {
                    // The converted base quantity is inlined into the description so the text
                    // matches the ConvertedQty column.
                    sbQuery.Append(" (( ");
                    sbQuery.Append($"'Convert {affectedQty} {currentUom?.Replace("'", "''")}  to ' || ");
                    sbQuery.Append($" ( Printf('%.{Radius360XGlobal.displayRoundudDigit}f', Round(( CAST(({affectedQty} * {currentUomRatio}) As REAL) / ");
                    sbQuery.Append($" 1 ),{Radius360XGlobal.displayRoundudDigit})))) ");
                    sbQuery.Append(" ||' '|| ");
                    sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                    sbQuery.Append(".BaseUnitAbbreviation ) ");
                    sbQuery.Append(" As UnitDescription, ");

                    sbQuery.Append($" ( Printf('%.{Radius360XGlobal.displayRoundudDigit}f',Round( (CAST(({salesPrice} * 1) AS REAL) ");
                    sbQuery.Append($" ),{Radius360XGlobal.displayRoundudDigit}))) ");
                    sbQuery.Append(" As ConvertedRate, ");

                    sbQuery.Append($" ( Printf('%.{Radius360XGlobal.displayRoundudDigit}f', Round((CAST(({affectedQty} * {currentUomRatio}) As REAL)  / ");
                    sbQuery.Append($" 1 ),{Radius360XGlobal.displayRoundudDigit}))) ");
                    sbQuery.Append(" As ConvertedQty, ");
                    sbQuery.Append("'Qty' As ConvertedType, ");
                }
                // Ratio and IsRelatedUnit mirror GetUnitOfMeasureByItemId so the same UomMod
                // fields are filled either way.
                sbQuery.Append("(1) As Ratio, ");
                sbQuery.Append("(0) As IsRelatedUnit, ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(".Id As ItemId, ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".BaseUnitAbbreviation As UnitName ");
                sbQuery.Append(" FROM ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(" JOIN ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(" On ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(".UnitOfMeasureId = ");
                sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                sbQuery.Append(".ID ");
                // Unlike GetUnitOfMeasureByItemId, the item filter here is always applied. A null
                // itemId turns into an empty literal and yields no rows.
                sbQuery.Append(IsDeleted0Col("And", UnitOfMeasureDB.m_sTableName));
                sbQuery.Append(" And ");
                sbQuery.Append(ItemDB.m_sTableName);

                sbQuery.Append($".ID = '{itemId?.Replace("'", "''")}' ");
                // != removes the currently chosen unit from the first branch only when it is the
                // base unit of measure. The matching test on the related branch removes it when it
                // is a related unit.
                if (!string.IsNullOrEmpty(relatedUnitOfMeasureId))
                {
                    sbQuery.Append(" Where ");
                    sbQuery.Append(UnitOfMeasureDB.m_sTableName);
                    sbQuery.Append($".ID  != '{relatedUnitOfMeasureId.Replace("'", "''")}'");
                }
                // The related-unit branch scales by each unit's ConversionRatio instead of 1.
                sbQuery.Append(" Union All ");
                sbQuery.Append(" SELECT ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".UnitOfMeasureId As Id, ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".ID As RelatedUnitId, ");
                // Same two text styles as the base branch, with the related unit's Abbreviation as
                // the target label.
                if (isConvertPrice)
                {
                    sbQuery.Append(" ( ");
                    sbQuery.Append($" 'Change {affectedQty} {currentUom?.Replace("'", "''")} to {affectedQty} ' || ");
                    sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                    sbQuery.Append(".Abbreviation ) ");
                    sbQuery.Append(" As UnitDescription, ");
                    // The price for a related unit is salesPrice times its ConversionRatio. For
                    // example, a base price of 1.5 and a ratio of 6 give '9.00' with 2 digits.
                    sbQuery.Append($" ( Printf('%.{Radius360XGlobal.displayRoundudDigit}f',Round( (CAST(({salesPrice} * UnitOfMeasureRelatedUnit.ConversionRatio) AS REAL) ");
                    sbQuery.Append($" ),{Radius360XGlobal.displayRoundudDigit}))) ");
                    sbQuery.Append(" As ConvertedRate, ");

                    // The quantity converts through the base unit. It is affectedQty times
                    // currentUomRatio, then divided by the target ratio; for example, 2 × 12 / 6 =
                    // 4, printed '4.00'. A ConversionRatio of 0 makes the division yield NULL in
                    // SQLite, so the printed values come out null or empty for that row.
                    sbQuery.Append($" ( Printf('%.{Radius360XGlobal.displayRoundudDigit}f', Round(( CAST(({affectedQty} * {currentUomRatio}) AS REAL) / ");
                    sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                    sbQuery.Append($".ConversionRatio),{Radius360XGlobal.displayRoundudDigit}))) ");
                    sbQuery.Append(" As ConvertedQty, ");
                    sbQuery.Append("'Price' As ConvertedType, ");
                }
                else
                {
                    sbQuery.Append(" (( ");
                    sbQuery.Append($"'Convert {affectedQty} {currentUom?.Replace("'", "''")} to ' || ");

                    // The same converted quantity is built into the description so the text and
                    // the ConvertedQty column agree.
                    sbQuery.Append($" ( Printf('%.{Radius360XGlobal.displayRoundudDigit}f', Round(( CAST(({affectedQty} * {currentUomRatio}) AS REAL) / ");
                    sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                    sbQuery.Append($".ConversionRatio ),{Radius360XGlobal.displayRoundudDigit})))) ");
                    sbQuery.Append(" ||' '|| ");
                    sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                    sbQuery.Append(".Abbreviation ) ");
                    sbQuery.Append(" As UnitDescription, ");

                    sbQuery.Append($" ( Printf('%.{Radius360XGlobal.displayRoundudDigit}f',Round( (CAST(({salesPrice} * UnitOfMeasureRelatedUnit.ConversionRatio) AS REAL) ");
                    sbQuery.Append($" ),{Radius360XGlobal.displayRoundudDigit}))) ");
                    sbQuery.Append(" As ConvertedRate, ");

                    sbQuery.Append($" ( Printf('%.{Radius360XGlobal.displayRoundudDigit}f', Round(( CAST(({affectedQty} * {currentUomRatio}) AS REAL) / ");
                    sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                    sbQuery.Append($".ConversionRatio),{Radius360XGlobal.displayRoundudDigit}))) ");
                    sbQuery.Append(" As ConvertedQty, ");
                    sbQuery.Append("'Qty' As ConvertedType, ");
                }
                // Ratio carries the related unit's own ConversionRatio so callers can chain a
                // further conversion from this row.
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".ConversionRatio As Ratio, ");
                sbQuery.Append("(1) As IsRelatedUnit, ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(".Id As ItemId, ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".Abbreviation As UnitName ");
                sbQuery.Append(" FROM ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(" JOIN ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(" On ");
                sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                sbQuery.Append(".UnitOfMeasureId = ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(".UnitOfMeasureId ");
                // The related units come from the item's unit of measure, so only units defined
                // for that item are offered.
                sbQuery.Append(IsDeleted0Col("And", UnitOfMeasureRelatedUnitDB.m_sTableName));
                sbQuery.Append(" And ");
                sbQuery.Append(ItemDB.m_sTableName);

                sbQuery.Append($".ID = '{itemId?.Replace("'", "''")}' ");
                if (!string.IsNullOrEmpty(relatedUnitOfMeasureId))
                {
                    sbQuery.Append(" Where ");
                    sbQuery.Append(UnitOfMeasureRelatedUnitDB.m_sTableName);
                    sbQuery.Append($".ID  != '{relatedUnitOfMeasureId.Replace("'", "''")}'");
                }
                // Closes the union. The combined list is sorted by UnitName, not by ratio.
                sbQuery.Append(" ) ");
                sbQuery.Append(" Order By ");
                sbQuery.Append(" UnitName ");

                lstUnitMeasure = UnitOfMeasureDB.ExecuteCommand<UomMod>(sbQuery.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return lstUnitMeasure;
        }

        /// <summary>
        /// Gets the type of the item by.
        /// </summary>
        /// <param name="typeId">The type identifier.</param>
        /// <returns></returns>
        internal List<MasterMod> GetItemTypeByTypeId(string typeId)
        {
            // Null is returned when the query throws, after the error is logged.
            List<MasterMod> lstMasterMod = null;
            try
            {
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Append("SELECT ");
                sbQuery.Append(ItemTypeDB.m_sTableName);
                sbQuery.Append(".ID, ");
                sbQuery.Append(ItemTypeDB.m_sTableName);
                sbQuery.Append(".Name ");
                sbQuery.Append(" FROM ");
                sbQuery.Append(ItemTypeDB.m_sTableName);
                sbQuery.Append(" Where ");
                // An empty prefix is passed so this condition directly follows Where. It lets the
                // optional typeId filter below always start with And.
                sbQuery.Append(IsDeleted0Col("", ItemTypeDB.m_sTableName));
                // An empty or null typeId skips the ID filter and returns all item types that pass
                // the condition above, sorted by Name.
                if (!string.IsNullOrEmpty(typeId))
                {
                    sbQuery.Append(" And ");
                    sbQuery.Append(ItemTypeDB.m_sTableName);
                    sbQuery.Append($".Id='{typeId.Replace("'", "''")}' ");
                }
                sbQuery.Append(" Order By ");
                sbQuery.Append(ItemTypeDB.m_sTableName);
                sbQuery.Append(".Name");

                lstMasterMod = ItemTypeDB.ExecuteCommand<MasterMod>(sbQuery.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return lstMasterMod;
        }

        /// <summary>
        /// Gets the order guide items.
        /// </summary>
        /// <param name="salesRepCustomerRelationId">The sales rep customer relation identifier.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <returns></returns>
        public List<OrderGuideItem> GetOrderGuideItems(string salesRepCustomerRelationId, string itemId)
        {
            // Starts as an empty list, so a failure before the assignment returns empty rather
            // than null.
            List<OrderGuideItem> lstOrderGuideItems = new List<OrderGuideItem>();
            try
            {
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Append("SELECT * FROM ");
                sbQuery.Append(OrderGuideItemDB.m_sTableName);
                sbQuery.Append(" Where ");
                sbQuery.Append(OrderGuideItemDB.m_sTableName);
                // No deletion or active filter is applied, so soft-deleted rows are returned too.
                // SaveCustomerOrderGuide relies on this to reuse such a row instead of adding
                // another.
                sbQuery.Append($".SalesRepCustomerRelationId='{salesRepCustomerRelationId?.Replace("'", "''")}' ");
                sbQuery.Append(" And ");
                sbQuery.Append(OrderGuideItemDB.m_sTableName);
                // itemId may hold several IDs already joined by "','". QuoteIdList escapes each
                // one and the surrounding quotes complete the In list, for example "A','B" gives
                // In('A','B').
                sbQuery.Append($".ItemId In('{QuoteIdList(itemId)}') ");
                sbQuery.Append(";");

                lstOrderGuideItems = OrderGuideItemDB.ExecuteCommand<OrderGuideItem>(sbQuery.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return lstOrderGuideItems;
        }

        /// <summary>
        /// Saves the customer order guide.
        /// </summary>
        /// <param name="salesRepCustomerRelationId">The sales rep customer relation identifier.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <returns></returns>
        public string SaveCustomerOrderGuide(string salesRepCustomerRelationId, string itemId,string unitOfMeasureId)
        {
            string sResult = string.Empty;
            try
            {
                // Looks up any existing row for this relation and item, deleted or not.
                List<OrderGuideItem> lstOrderGuideItems = GetOrderGuideItems(salesRepCustomerRelationId, itemId);
                var objOrderGuideItem = new OrderGuideItem();
                // When rows already exist, the first one is updated in place. Its stored
                // UnitOfMeasureId is kept, and the unitOfMeasureId argument is used only for a new
                // row.
                if (lstOrderGuideItems != null && lstOrderGuideItems.Count > 0)
                {
                    objOrderGuideItem = lstOrderGuideItems.FirstOrDefault();
                }
                else
                {
                    // A new row gets only the keys here; its ID is left to SaveItem.
                    objOrderGuideItem.SalesRepCustomerRelationId = salesRepCustomerRelationId;
                    objOrderGuideItem.ItemId = itemId;
                    objOrderGuideItem.UnitOfMeasureId = unitOfMeasureId;
                }
                // Whether found or new, the row is marked active and not deleted and flagged
                // SyncPending. Saving therefore also restores a previously removed item.
                objOrderGuideItem.SyncPending = 1;
                objOrderGuideItem.IsDeleted = 0;
                objOrderGuideItem.IsActive = 1;
                // The timestamp is set before ConvertDates, which is called after every date field
                // is assigned and before saving.
                objOrderGuideItem.TimeModified = Radius360XGlobal.FormulateDate();
                objOrderGuideItem.ConvertDates();
                // On an exception sResult stays empty, so callers receive an empty string on
                // failure.
                sResult = OrderGuideItemDB.SaveItem(objOrderGuideItem);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return sResult;
        }

        /// <summary>
        /// Saves the bulk customer order guide.
        /// </summary>
        /// <param name="salesRepCustomerRelationId">The sales rep customer relation identifier.</param>
        /// <param name="itemIds">The item ids.</param>
        public void SaveBulkCustomerOrderGuide(string salesRepCustomerRelationId, string itemIds)
        {
            try
            {
                // One timestamp is taken once and used for all inserted rows and for both the
                // modified and created columns, so every row from this call has equal times.
                string sModifiedTime = Radius360XGlobal.FormulateDate();
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Append("INSERT INTO ");
                sbQuery.Append(OrderGuideItemDB.m_sTableName);
                sbQuery.Append("(");
                sbQuery.Append("ID, ");
                sbQuery.Append("SalesRepCustomerRelationId, ");
                sbQuery.Append("ItemId, ");
                sbQuery.Append("UnitOfMeasureId, ");
                sbQuery.Append("SyncPending, ");
                sbQuery.Append("IsDeleted, ");
                sbQuery.Append("IsActive, ");
                sbQuery.Append("TimeModified, ");
                sbQuery.Append("ITimeModified, ");
                sbQuery.Append("TimeCreated, ");
                sbQuery.Append("ITimeCreated ");
                sbQuery.Append(")");
                // INSERT ... SELECT adds one order-guide row per matching item in a single
                // statement. Unlike SaveCustomerOrderGuide, it makes no lookup of existing rows
                // first.
                sbQuery.Append("SELECT ");
                // Appended without quotes, so the returned text is placed in the SQL as an
                // expression rather than a string literal.
                sbQuery.Append($"{Radius360XGlobal.GetSqliteGuid()}, ");
                sbQuery.Append($"'{salesRepCustomerRelationId?.Replace("'", "''")}', ");
                // ItemId and UnitOfMeasureId come from each item row itself, so every entry uses
                // the item's own unit of measure.
                sbQuery.Append("ID, ");
                sbQuery.Append("UnitOfMeasureId, ");
                sbQuery.Append("1, ");
                sbQuery.Append("0, ");
                sbQuery.Append("1, ");
                sbQuery.Append($"'{sModifiedTime}', ");
                // The I-prefixed columns hold the tick form of the same timestamp, written as a
                // quoted value.
                sbQuery.Append($"'{LQDate.GetInt64TicksFromDateTime(sModifiedTime)}',");
                sbQuery.Append($"'{sModifiedTime}', ");
                sbQuery.Append($"'{LQDate.GetInt64TicksFromDateTime(sModifiedTime)}'");
                sbQuery.Append(" FROM ");
                sbQuery.Append(ItemDB.m_sTableName);
                sbQuery.Append(" Where ");
                // Items are filtered with an empty prefix so the IsActive1Col condition can follow
                // with And.
                sbQuery.Append(IsDeleted0Col("", ItemDB.m_sTableName));
                sbQuery.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
                sbQuery.Append(" And ");
                sbQuery.Append(ItemDB.m_sTableName);
                // itemIds is a "','"-joined list; QuoteIdList escapes each ID before it goes into
                // the In list.
                sbQuery.Append($".ID In('{QuoteIdList(itemIds)}'");
                sbQuery.Append(");");

                // Errors are logged and swallowed, and nothing is returned, so callers cannot tell
                // whether any row was inserted.
                OrderGuideItemDB.ExecuteNonQuery(sbQuery.ToString());

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }

        }

        /// <summary>
        /// Deletes the customer schedule call.
        /// </summary>
        /// <param name="ID">The scheduled call identifier.</param>
        public void DeleteCustomerScheduleCall(string ID)
        {
            // The timestamp is taken outside the try, so an exception from FormulateDate is not
            // caught here.
            string sModifiedTime = Radius360XGlobal.FormulateDate();
            try
            {
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Append("UPDATE ");
                sbQuery.Append(ScheduledCallDB.m_sTableName);
                sbQuery.Append(" Set ");
                // Clears every weekday flag and sets IsDeleted = 1 in the same update, so the row
                // stays in the table but is marked deleted and has no scheduled days.
                sbQuery.Append("Mon = 0, ");
                sbQuery.Append("Tue = 0, ");
                sbQuery.Append("Wed = 0, ");
                sbQuery.Append("Thu = 0, ");
                sbQuery.Append("Fri = 0, ");
                sbQuery.Append("Sat = 0, ");
                sbQuery.Append("Sun = 0, ");
                // SyncPending = 1 with fresh modified times matches what the other writers here
                // set on changed rows.
                sbQuery.Append("SyncPending = 1, ");
                sbQuery.Append("IsDeleted = 1, ");
                sbQuery.Append($"TimeModified = '{sModifiedTime}', ");
                sbQuery.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(sModifiedTime)}' ");
                sbQuery.Append("Where ");
                sbQuery.Append(ScheduledCallDB.m_sTableName);
                sbQuery.Append($".ID='{ID?.Replace("'", "''")}' ");
                sbQuery.Append(";");

                OrderGuideItemDB.ExecuteNonQuery(sbQuery.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Deletes the customer order guide.
        /// </summary>
        /// <param name="salesRepCustomerRelationId">The sales rep customer relation identifier.</param>
        /// <param name="itemIds">The item ids.</param>
        /// <param name="isDeleted">The is deleted.</param>
        public void DeleteCustomerOrderGuide(string salesRepCustomerRelationId, string itemIds, int isDeleted)
        {
            // Taken outside the try, as in DeleteCustomerScheduleCall.
            string sModifiedTime = Radius360XGlobal.FormulateDate();
            try
            {
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Append("UPDATE ");
                sbQuery.Append(OrderGuideItemDB.m_sTableName);
                sbQuery.Append(" Set ");
                sbQuery.Append("SyncPending = 1, ");
                // isDeleted is written as given, so the same method can mark rows deleted with 1
                // or restore them with 0.
                sbQuery.Append($"IsDeleted = {isDeleted}, ");
                sbQuery.Append($"TimeModified = '{sModifiedTime}', ");
                sbQuery.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(sModifiedTime)}' ");
                sbQuery.Append("Where ");
                sbQuery.Append(OrderGuideItemDB.m_sTableName);
                sbQuery.Append($".SalesRepCustomerRelationId='{salesRepCustomerRelationId?.Replace("'", "''")}' ");
                // With no itemIds the update covers every order-guide row of the relation, not
                // just some of them.
                if (!string.IsNullOrEmpty(itemIds))
                {
                    sbQuery.Append(" And ");
                    sbQuery.Append(OrderGuideItemDB.m_sTableName);
                    sbQuery.Append($".ItemId In ('{QuoteIdList(itemIds)}') ");
                }
                sbQuery.Append(";");

                OrderGuideItemDB.ExecuteNonQuery(sbQuery.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Checks the customer order guide.
        /// </summary>
        /// <param name="salesRepCustomerRelationId">The sales rep customer relation identifier.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <returns></returns>
        public int CheckCustomerOrderGuide(string salesRepCustomerRelationId, string itemId)
        {
            // Counts only rows with IsDeleted 0 and IsActive 1 for this relation and item. A
            // soft-deleted entry gives 0 even though a row exists; this is the row
            // SaveCustomerOrderGuide would reuse.
            string sQuery = $"SELECT count(*) FROM OrderGuideItem WHERE SalesRepCustomerRelationId='{salesRepCustomerRelationId?.Replace("'", "''")}' AND ItemId ='{itemId?.Replace("'", "''")}' AND IsDeleted= 0 AND IsActive = 1 ";
            return OrderGuideItemDB.ExecuteSingleIntColumnRow(sQuery, "count(*)");
        }

        /// <summary>
        /// Gets the customer order guide count
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        public int CheckOrderGuideCount(string customerId)
        {
            // Counts order-guide entries across every relation of the customer. An entry counts
            // only when its relation, sales rep and item all pass the deleted and active
            // conditions.
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT Count(*) FROM ");
            sbQuery.Append(OrderGuideItemDB.m_sTableName);
            sbQuery.Append(" Join ");
            sbQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
            sbQuery.Append(" On ");
            sbQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
            sbQuery.Append(".ID = ");
            sbQuery.Append(OrderGuideItemDB.m_sTableName);
            sbQuery.Append(".SalesRepCustomerRelationId ");
            sbQuery.Append(" Join ");
            sbQuery.Append(SalesRepDB.m_sTableName);
            sbQuery.Append(" On ");
            sbQuery.Append(SalesRepDB.m_sTableName);
            sbQuery.Append(".ID = ");
            sbQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
            sbQuery.Append(".SalesRepId ");
            // The item's conditions sit in the ON clause of this inner join, so entries whose item
            // fails them drop out of the count.
            sbQuery.Append(" Join ");
            sbQuery.Append(ItemDB.m_sTableName);
            sbQuery.Append(" On ");
            sbQuery.Append(ItemDB.m_sTableName);
            sbQuery.Append(".ID = ");
            sbQuery.Append(OrderGuideItemDB.m_sTableName);
            sbQuery.Append(".ItemId ");
            sbQuery.Append(IsDeleted0Col(" And ", ItemDB.m_sTableName));
            sbQuery.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            // The order-guide condition uses an empty prefix because it directly follows Where;
            // each later condition brings its own And.
            sbQuery.Append(" Where ");
            sbQuery.Append(IsDeleted0Col("", OrderGuideItemDB.m_sTableName));
            sbQuery.Append(IsDeleted0Col(" And ", SalesRepCustomerRelationDB.m_sTableName));
            sbQuery.Append(IsActive1Col(" And ", SalesRepCustomerRelationDB.m_sTableName));
            sbQuery.Append(IsDeleted0Col(" And ", SalesRepDB.m_sTableName));
            sbQuery.Append(IsActive1Col(" And ", SalesRepDB.m_sTableName));
            sbQuery.Append(" And ");
            sbQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
            // A null customerId becomes an empty literal, which matches only a relation with an
            // empty CustomerId.
            sbQuery.Append($".CustomerId='{customerId?.Replace("'", "''")}'");
            sbQuery.Append(";");

            return OrderGuideItemDB.ExecuteSingleIntColumnRow(sbQuery.ToString(), "Count(*)");
        }

        /// <summary>
        /// Gets the unsent count.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <returns></returns>
        public int CheckUnsentCount(string customerId)
        {
            // Counts the customer's sales orders that have Stage '0' and IsDeleted 0.
            string sQuery = $"Select Count(*) From SalesOrder Where CustomerId='{customerId?.Replace("'", "''")}' And Stage ='0' And IsDeleted= 0;";
            return OrderGuideItemDB.ExecuteSingleIntColumnRow(sQuery, "Count(*)");
        }

        /// <summary>
        /// Escapes each identifier of a list joined by "','" for use inside an In('...') clause.
        /// </summary>
        private static string QuoteIdList(string ids)
        {
            // Splits on the "','" separator, doubles quotes inside each ID, then rejoins. For
            // example "A','O'B" becomes "A','O''B", which keeps the list separators intact. Null
            // is treated as empty, so In('') matches only an empty ID.
            return string.Join("','", (ids ?? string.Empty).Split("','").Select(id => id.Replace("'", "''")));
        }

        /// <summary>
        /// Customer Name Check
        /// </summary>
        /// <param name="customerName"></param>
        /// <param name="customerId"></param>
        /// <returns></returns>
        public int CheckCustomerName(string customerName, string customerId)
        {
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("SELECT Count(*) FROM ");
            sbQuery.Append(CustomerDB.m_sTableName);
            sbQuery.Append(" Where ");
            sbQuery.Append(CustomerDB.m_sTableName);
            // Lower-casing the input and COLLATE NOCASE both make the match ignore case, so 'ACME'
            // and 'acme' count as the same name.
            sbQuery.Append($".Name ='{customerName?.ToLower().Replace("'", "''")}' COLLATE NOCASE ");
            sbQuery.Append(" And ");
            sbQuery.Append(CustomerDB.m_sTableName);
            sbQuery.Append(".Stage = 0 ");
            // When a customer ID is given, that customer is left out of the count, so an existing
            // record is not counted as a duplicate of itself; a zero result means the name is
            // free.
            if (!string.IsNullOrEmpty(customerId))
            {
                sbQuery.Append(" And ");
                sbQuery.Append(CustomerDB.m_sTableName);
                sbQuery.Append($".Id <> '{customerId.Replace("'", "''")}' ");
            }
            sbQuery.Append(";");

            // Only customers with Stage 0 are counted, so names held by customers in other stages
            // are not reported as duplicates.
            return CustomerDB.ExecuteSingleIntColumnRow(sbQuery.ToString(), "Count(*)");
        }
    }
}
