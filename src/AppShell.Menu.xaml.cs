/*
 * Builds the shell's flyout menu and keeps its selection in step with the app. SetMenuContent
 * creates a new HamburgerMenuViewModel and fills its ObservableCollection with FlyoutPageItem
 * entries, each holding a title, icon path, target page type, ID and Azurecode. It then renames or
 * hides some entries, hands the collection to the shell's MenuItems, and sets the drawer display
 * flags and commands. OnMenuItemClicked later works on that same view model, so SetMenuContent has
 * to run first. Each icon path joins Configurations.GetImagesPath() with a file name, some of them
 * under a ralterix subfolder.
 */
using Microsoft.Maui.Storage;
using BelraTro;
using BelraTro.Helpers;
using BelraTro.ViewModels;
using System.Linq;
using ApplicationAppDetails = BelraTro.Application;


namespace BelraTro
{
    public partial class AppShell : Shell
    {

        #region Old Flyout Menu Code
        /// <summary>
        /// Clears IsSelected on every entry, then sets it on the first entry whose Azurecode equals
        /// ApplicationAppDetails.AzureCode. Neither sender nor the tapped item is read, so the
        /// highlight follows the application's current AzureCode, not the tap itself.
        /// </summary>
        void OnMenuItemClicked(object sender, EventArgs e)
        {
            foreach (FlyoutPageItem _menuItem in _flyoutViewModel.MenuItems)
            {
                _menuItem.IsSelected = false;
            }

            // Matching is on Azurecode, not ID. The two End Case Doc entries share
            // EndCaseDocTypeID but have different Azurecodes (EndCaseDocACA and EndCaseDoc), so
            // only Azurecode tells them apart. If several entries shared one Azurecode, only the
            // first in list order would be selected.
            var _selectedMenuItem = _flyoutViewModel.MenuItems.Where(x => x.Azurecode == ApplicationAppDetails.AzureCode).FirstOrDefault();
            _selectedMenuItem.IsSelected = true;
        }

        /// <summary>
        /// Entries go into the collection in the order of the Add calls below. TabIndex values
        /// repeat (0, 4, 5 and 20 are each used more than once), so they give no unique order of
        /// their own. Only the Dashboard entry starts with IsSelected true.
        /// </summary>
        void SetMenuContent()
        {
            // Each call builds a new view model and collection, dropping any earlier entries,
            // selection and commands. OnMenuItemClicked then works on whatever this latest call
            // built.
            _flyoutViewModel = new HamburgerMenuViewModel
            {
                MenuItems = new System.Collections.ObjectModel.ObservableCollection<FlyoutPageItem>()
            };

            //Dashboard Single view
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Dashboard", IconSource = Configurations.GetImagesPath() + "all.png", TargetType = typeof(UserDashboardPage), ID = Application.SingleViewTypeID, TabIndex = 0, IsNew = false, Azurecode = AzureMapKeys.SingleView, IsSelected = true });

            //Imaging
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Imaging", IconSource = Configurations.GetImagesPath() + "imagings.png", TargetType = typeof(UserImagingPage), ID = Application.ImagingTypeID, TabIndex = 4, IsNew = false, Azurecode = AzureMapKeys.Imaging });

            //Equipment
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Equipment", IconSource = Configurations.GetImagesPath() + "equipments.png", TargetType = typeof(UserEquipmentPage), ID = Application.EquipmentTypeID, TabIndex = 5, IsNew = false, Azurecode = AzureMapKeys.Equipment });

            //PostOp Notes
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "PostOp Notes", IconSource = Configurations.GetImagesPath() + "undertakens.png", TargetType = typeof(UserPostOpNotesPage), ID = Application.PostOpID, TabIndex = 5, IsNew = false, Azurecode = AzureMapKeys.PostOp });

            //QA
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Quality Assurance", IconSource = Configurations.GetImagesPath() + "qas.png", TargetType = typeof(UserQAPage), ID = Application.QualityAssuranceID, TabIndex = 0, IsNew = false, Azurecode = AzureMapKeys.QA, IsSelected = false });


            #region "Coming Soon Here"
            // Every entry in this region targets ComingSoonPage but keeps its own ID and
            // Azurecode, so the Azurecode lookup in OnMenuItemClicked still tells them apart.
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "AI Operator", IconSource = Configurations.GetImagesPath() + "ai-operator.png", TargetType = typeof(ComingSoonPage), ID = Application.AIOperatorID, TabIndex = 0, IsNew = false, Azurecode = AzureMapKeys.AIOperator, IsSelected = false });


            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Home", IconSource = Configurations.GetImagesPath() + "homes.png", TargetType = typeof(ComingSoonPage), ID = Application.HomeTypeID, TabIndex = 0, IsNew = false, Azurecode = AzureMapKeys.Home, IsSelected = false });

            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Multiplan M2", IconSource = Configurations.GetImagesPath() + "multiplans.png", TargetType = typeof(ComingSoonPage), ID = Application.MultiPlanM2ID, TabIndex = 0, IsNew = false, Azurecode = AzureMapKeys.MultiplanM2, IsSelected = false });

            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Multiplan M3", IconSource = Configurations.GetImagesPath() + "multiplans.png", TargetType = typeof(ComingSoonPage), ID = Application.MultiPlanTypeID, TabIndex = 0, IsNew = false, Azurecode = AzureMapKeys.MultiplanM3, IsSelected = false });

            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "P (Coming Soon)", IconSource = Configurations.GetImagesPath() + "ps.png", TargetType = typeof(ComingSoonPage), ID = Application.PID, TabIndex = 0, IsNew = false, Azurecode = AzureMapKeys.P, IsSelected = false });

            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "R > P (Coming Soon)", IconSource = Configurations.GetImagesPath() + "ps.png", TargetType = typeof(ComingSoonPage), ID = Application.RPID, TabIndex = 0, IsNew = false, Azurecode = AzureMapKeys.RP, IsSelected = false });

            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "R Trial (Coming Soon)", IconSource = Configurations.GetImagesPath() + "trial-rs.png", TargetType = typeof(ComingSoonPage), ID = Application.RTrialTypeID, TabIndex = 0, IsNew = false, Azurecode = AzureMapKeys.RTrial, IsSelected = false });
            #endregion
            //Online Courses
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Online Courses", IconSource = Configurations.GetImagesPath() + "onlinecourses.png", TargetType = typeof(CMELoginPage), ID = Application.OnlineCoursesTypeID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.OnlineCourses });

            //Surgical Notes Sheet
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Surgical Notes Sheet", IconSource = Configurations.GetImagesPath() + "snss.png", TargetType = typeof(UserSnSPage), ID = Application.SNSID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.SNS });

            //RTab SelectorPage
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "R Tab Selector", IconSource = Configurations.GetImagesPath() + "r-tabs.png", TargetType = typeof(UserRTabSelector), ID = Application.RTabSelectorID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.RTABSelector });

            //Single View - Left Drawer ACA
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Single View (Jordan Sample)", IconSource = Configurations.GetImagesPath() + "single-view.png", TargetType = typeof(UserSingleViewPage), ID = Application.SingleViewACATypeID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.SingleViewACA });

            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "ACA Logbook", IconSource = Configurations.GetImagesPath() + "logbook.png", TargetType = typeof(UserACALogBookPage), ID = Application.ACALogBookID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.ACALogBook });

            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "End Case Doc (Jordan Sample)", IconSource = Configurations.GetImagesPath() + "ralterix/end-case-doc.png", TargetType = typeof(RALTERIXOperativeReportPage), ID = Application.EndCaseDocTypeID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.EndCaseDocACA });

            //MATHE
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "MATHE", IconSource = Configurations.GetImagesPath() + "mathe.png", TargetType = typeof(UserMATHEPage), ID = Application.MatheTypeID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.Mathe });

            //Single View - Left Drawer RALTERIX
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Single View (Casey Example)", IconSource = Configurations.GetImagesPath() + "ralterix/single-view-u.png", TargetType = typeof(SurgicalNotesSingleViewPage), ID = Application.SNSSingleViewTypeID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.SNSSingleView });

            //RALTERIX specific - context
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "SNS ABX Timing", IconSource = Configurations.GetImagesPath() + "ralterix/sns-abx-timing.png", TargetType = typeof(SNSAntibioticTimingPage), ID = Application.SNSAntibioticTimingID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.SNSAntibioticTiming });

            // The SNS entries below all live under the ralterix image folder, so their icon paths
            // depend on that subfolder existing.
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "SNS Case Tracking", IconSource = Configurations.GetImagesPath() + "ralterix/sns-case-tracking.png", TargetType = typeof(SNSCaseTrackingPage), ID = Application.SNSCaseTrackingID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.SNSCaseTracking });

            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "SNS Cancelations", IconSource = Configurations.GetImagesPath() + "ralterix/sns-cancelations.png", TargetType = typeof(SNSCancellationsPage), ID = Application.SNSCancellationsID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.SNSCancellations });

            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "SNS Day Summary", IconSource = Configurations.GetImagesPath() + "ralterix/sns-day-summary.png", TargetType = typeof(SNSDaySummaryPage), ID = Application.SNSDaySummaryID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.SNSDaySummary });

            //End Case Doc Direct Overview
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "End Case Doc", IconSource = Configurations.GetImagesPath() + "ralterix/end-case-doc.png", TargetType = typeof(RALTERIXOperativeReportPage), ID = Application.EndCaseDocTypeID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.EndCaseDoc });

            //Single View with Invoice
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "Single View (Invoice)", IconSource = Configurations.GetImagesPath() + "ralterix/single-view-i.png", TargetType = typeof(SurgicalNotesSingleView2Page), ID = Application.SNSSingleViewInvoiceTypeID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.SNSSingleViewInvoice });


            //NDEP Admin
            _flyoutViewModel.MenuItems.Add(new FlyoutPageItem()
            { IsVisible = true, Title = "NDEP Admin Review", IconSource = Configurations.GetImagesPath() + "singleview.png", TargetType = typeof(NDEPAdminReviewPage), ID = Application.NDEPAdminID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.NDEPAdmin });

            //Repeat Last Case
            var repeatLastItem = new FlyoutPageItem()
            { IsVisible = true, Title = "Repeat Last", IconSource = Configurations.GetImagesPath() + "ralterix/repeat-last-case.png", TargetType = typeof(RepeatLastCasePage), ID = Application.RepeatCaseID, TabIndex = 20, IsNew = false, Azurecode = AzureMapKeys.RepeatLast };

            //Confirmation
            if (RALTERIXConstants.CheckisRALTERIX(DMClientConfig.apiurl))
                repeatLastItem.Title = "Repeat Last Case";

            // The title is settled before the add, so the list sees the final text. The default is
            // "Repeat Last"; it becomes "Repeat Last Case" only when CheckisRALTERIX accepts the
            // configured API URL.
            _flyoutViewModel.MenuItems.Add(repeatLastItem);

            // Runs after all entries are added, so the loop below can find the entry it looks for.
            if (Application.ShouldHideSNS == true)
            {

                // The entry is found by exact Title text, so changing the "Surgical Notes Sheet"
                // title above would stop it being hidden. The item stays in the list with
                // IsVisible false, so Count and the positions of other entries do not change.
                for (int i = 0; i < _flyoutViewModel.MenuItems.Count; i++)
                {
                    if (_flyoutViewModel.MenuItems[i].Title == "Surgical Notes Sheet")
                    {
                        _flyoutViewModel.MenuItems[i].IsVisible = false;
                    }
                }

            }

            // The shell's MenuItems receives the same collection instance, not a copy. Item
            // changes made later through _flyoutViewModel therefore show in both places.
            if (_flyoutViewModel.MenuItems != null && _flyoutViewModel.MenuItems.Count >= 0)
                MenuItems = _flyoutViewModel.MenuItems;


            #region new Dynamic flyout settings           
            // These are [ObservableProperty] fields, so each assignment raises PropertyChanged.
            // Setting them after the collection is handed over still reaches views that are
            // already bound.
            _flyoutViewModel.FlyOutBehavior = FlyoutBehavior.Flyout;
            _flyoutViewModel.FlyOutWidth = 60;
            _flyoutViewModel.IsVisibleUserName = true;
            // The view model holds Application.FullName as it stands now. A later change to
            // FullName is not picked up unless SetMenuContent runs again.
            _flyoutViewModel.UserName = Application.FullName;

            //Left Side Config
            _flyoutViewModel.IsVisibleDrawerMoreApp = true;
            _flyoutViewModel.ApiName = "BelraTro";
            // Both values are read from ApplicationSettings at call time and stored as strings.
            // They are not refreshed unless this method runs again.
            _flyoutViewModel.UpdateRemanningTime = ApplicationSettings.App_Remaning_Version_Update_Days;
            _flyoutViewModel.Version = ApplicationSettings.App_Version;

            //Top Hamburger Menu
            _flyoutViewModel.IsExpandButton = true;
            // Of the top-bar flags, only IsExpandButton is true. IsIcon, IsIconWithName and
            // IsCollapseButton are all false.
            _flyoutViewModel.IsIcon = false;
            _flyoutViewModel.IsIconWithName = false;
            _flyoutViewModel.IsCollapseButton = false;
            // Each RelayCommand wraps a parameterless handler on this shell. None is given a
            // canExecute delegate, so each one can always execute.
            _flyoutViewModel.HamburgerMenuCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(OnHamburgerMenuCommand);
            _flyoutViewModel.OpenCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(OnOpenCommand);
            _flyoutViewModel.OpenInSafariCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(OnOpenInSafariCommand);

            // OpenMenuCommand, OpenCommand and OpenInSafariCommand are plain auto-properties, not
            // [ObservableProperty] fields, so setting them raises no change notification. A
            // binding that read them before this point would keep the earlier null.
            // HamburgerMenuCommand, in contrast, is observable.
            _flyoutViewModel.OpenMenuCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(OnOpenMenuCommand);

            #endregion
        }

        #endregion

    }

}
