/*
 * Maps a screen layout row. A page has a human-readable name, four buttons that each pair a target
 * page GUID string with an int PushPop value, and ten tabs that each carry a GUID, a name, an
 * image string and a PushPop value. No fields are passed to AddField and no typed accessors are
 * overridden, so by-name access is left to GenericItem.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace BelraTro.Models
{
    public class AppLayout : GenericItem
    {
        /// <summary>
        /// Only table-level names and the Children list are set, so every layout string starts null
        /// and every int starts at 0.
        /// </summary>
        public AppLayout()
        {
            m_sTableName = "AppLayout";
            m_sAPITableName = "AppLayout";
            m_sHumanReadableName = "AppLayout";
            m_sHumanReadablePluralName = "AppLayouts";
            m_isCustomfieldTable = false;
            Children = new List<Type>();
        }
        public string PageHumanName { get; set; }
        /// <summary>
        /// Buttons 1 to 4 repeat the same pair: a destination page GUID and an int PushPop setting
        /// for that destination.
        /// </summary>
        public string PageToGUIDBtn1 { get; set; }
        public int PushPopBtn1 { get; set; }
        public string PageToGUIDBtn2 { get; set; }
        public int PushPopBtn2 { get; set; }
        public string PageToGUIDBtn3 { get; set; }
        public int PushPopBtn3 { get; set; }
        public string PageToGUIDBtn4 { get; set; }
        public int PushPopBtn4 { get; set; }
        /// <summary>
        /// Tabs One to Ten each repeat the same four properties. Any tab-by-tab handling has to
        /// name each property explicitly, because there is no indexed form.
        /// </summary>
        public string TabOneGUID { get; set; }
        public string TabOneName { get; set; }
        public string TabOneImage { get; set; }
        public int TabOnePushPop { get; set; }
        public string TabTwoGUID { get; set; }
        public string TabTwoName { get; set; }
        public string TabTwoImage { get; set; }
        public int TabTwoPushPop { get; set; }
        public string TabThreeGUID { get; set; }
        public string TabThreeName { get; set; }
        public string TabThreeImage { get; set; }
        public int TabThreePushPop { get; set; }
        public string TabFourGUID { get; set; }
        public string TabFourName { get; set; }
        public string TabFourImage { get; set; }
        public int TabFourPushPop { get; set; }
        public string TabFiveGUID { get; set; }
        public string TabFiveName { get; set; }
        public string TabFiveImage { get; set; }
        public int TabFivePushPop { get; set; }
        public string TabSixGUID { get; set; }
        public string TabSixName { get; set; }
        public string TabSixImage { get; set; }
        public int TabSixPushPop { get; set; }
        public string TabSevenGUID { get; set; }
        public string TabSevenName { get; set; }
        public string TabSevenImage { get; set; }
        public int TabSevenPushPop { get; set; }
        public string TabEightGUID { get; set; }
        public string TabEightName { get; set; }
        public string TabEightImage { get; set; }
        public int TabEightPushPop { get; set; }
        public string TabNineGUID { get; set; }
        public string TabNineName { get; set; }
        public string TabNineImage { get; set; }
        public int TabNinePushPop { get; set; }
        public string TabTenGUID { get; set; }
        public string TabTenName { get; set; }
        public string TabTenImage { get; set; }
        public int TabTenPushPop { get; set; }
        /// <summary>
        /// IsDeleted and SyncPending are plain stored ints here, with no accessor overrides.
        /// </summary>
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// The SQLite [Ignore] attribute keeps Children and IsPut out of the layout table.
        /// </summary>
        [Ignore]
        public List<Type> Children { get; set; }
        [Ignore]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }
    }
}
