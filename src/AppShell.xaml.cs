/*
 * Builds the app's shell: the flyout menu lists, the view model behind them, and the pages that
 * the shell can show. A ShellContentData message is handled by AddShellContent, which adds a
 * hidden page by its type name and picks the current item from App.SeletedFlyoutPage. Tapping a
 * menu row stores that page's route in App.SeletedFlyoutPage, pops the navigation stack and routes
 * to the page. The same row handler serves both lists. It is attached only while the shell is on
 * screen, and taps are ignored while Radius360XGlobal.IsLoading is set.
 */
using System.Reflection;
using BelraTro.ViewModels;
using BelraTro.Views;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Devices;
using BelraTro.PopUpPages;

namespace BelraTro
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// The binding context, created in the constructor; moreBtn_Clicked keeps the open drawer
        /// popup in it.
        /// </summary>
        HamburgerMenuViewModel vm;
        public AppShell()
        {
            InitializeComponent();
            // The menu rows: expanded (icon and title) and collapsed (icon above a small title).
            listView.ItemTemplate = new DataTemplate(new bs().LoadDataTemplate);
            listViews.ItemTemplate = LoadDataTemplate();
            //added to prevent show loader while moving previous page when app launch 
            Radius360XGlobal.IsLoading = false;
            WeakReferenceMessenger.Default.Register<string>("ClearShell", (m, e) =>
            {
                if (shell != null && shell.Items != null)
                {
                    shell.Items.Clear();
                }
            });
            WeakReferenceMessenger.Default.Register<ShellContentData>(this, (m, e) =>
            {
                AddShellContent(e);
            });

            listView.AutomationId = "ListViewItem";
            BindingContext = vm = new HamburgerMenuViewModel();
            vm.RegisterRoute();
            WeakReferenceMessenger.Default.Unregister<string>("ClearShell");
            WeakReferenceMessenger.Default.Unregister<ShellContentData>(this);

            // The drawer's "more" button is shown only when the client option allows it.
            vm.IsVisibleDrawerMoreApp = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_DRAWERMORE);

            DynamicGrid.SetRoundUpDigits();
        }

        /// <summary>
        /// The page type is wrapped in a ShellContent that is hidden from the flyout, has no title
        /// and uses the type name as its route. It becomes current when no page is remembered and
        /// the data is marked default, or when its route equals the remembered page. For example,
        /// if the remembered page is "Dashboard", only the content routed "Dashboard" is selected.
        /// </summary>
        private void AddShellContent(ShellContentData targetType)
        {
            try
            {
                var vread = targetType.TargetPage;
                var page = targetType.TargetPage.Name;
                var pagetem = new ShellContent
                {
                    Route = page.ToString(),
                    FlyoutItemIsVisible = false,
                    Title = "",
                    ContentTemplate = new DataTemplate(vread)
                };
                // The content is added before any selection, so CurrentItem is always set to an
                // item already in the shell.
                shell.Items.Add(pagetem);
                if (string.IsNullOrWhiteSpace(App.SeletedFlyoutPage))
                {
                    if (targetType.IsDefault)
                    {
                        shell.CurrentItem = pagetem;
                    }
                }
                else
                {
                    if (pagetem.Route == App.SeletedFlyoutPage)
                    {
                        shell.CurrentItem = pagetem;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with this class and method name and not rethrown, so a bad
                // page type never stops the caller.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }


        private void Current_Navigating(object sender, ShellNavigatingEventArgs e)
        {

        }
        public async void LogoutClicked(object sender, EventArgs e)
        {
            // Only a Yes answer replaces the whole main page with Login; No leaves the shell as it
            // is.
            bool answer = await Shell.Current.DisplayAlert("Alert!", "Are you sure , you want to exit?", "Yes", "No");

            if (answer)
            {
                Application.Current.MainPage = new Login();
            }
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Taps made while loading is flagged do nothing and leave the row selected.
                if (!Radius360XGlobal.IsLoading)
                {
                    var item = e.SelectedItem as FlyoutPageItem;
                    if (item != null)
                    {
                        Radius360XGlobal.IsDataSaveAlert = true;
                        // The flyout is closed only on Android and iOS; on other platforms it
                        // keeps its state.
                        if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            Shell.Current.FlyoutIsPresented = false;
                        }
                        // Remembered so that AddShellContent selects the content whose route
                        // matches this page.
                        App.SeletedFlyoutPage = item.TargetType;
                        // The count is read once before any pop. A stack of two or more is popped
                        // to its root. A stack of exactly one is already at its root and is not popped.
                        var stackCount = Shell.Current.Navigation.NavigationStack.Count();
                        if (stackCount >= 2)
                        {
                            await Shell.Current.Navigation.PopToRootAsync(false);
                        }
                        if (Shell.Current.Navigation.NavigationStack.Count() > 1)
                        {
                            await Shell.Current.Navigation.PopAsync(false);
                        }
                        // The "//" prefix makes the route absolute, so the target is found among
                        // the shell's items by its route.
                        await Shell.Current.GoToAsync("//" + item.TargetType, false);
                        // Clearing the selection lets the same row be tapped again, since
                        // ItemSelected only fires when the selection changes.
                        listView.SelectedItem = null;
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        private async void moreBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!Radius360XGlobal.IsLoading)
                {
                    var shell = Microsoft.Maui.Controls.Shell.Current;
                    vm.drawerMoreFeatures = new DrawerMoreFeatures(vm);
                    // Only the result "OnlyClose" clears the view model's reference to the popup;
                    // any other result, or none, keeps it.
                    var result = await  shell.ShowPopupAsync(vm.drawerMoreFeatures);                  

                    if (result != null && result.ToString() == "OnlyClose")
                    {
                        if (vm.drawerMoreFeatures != null)
                        {
                            vm.drawerMoreFeatures = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both lists share this handler. It is added here and removed in OnDisappearing, so
            // the shell handles row taps only while it is on screen.
            listView.ItemSelected += OnItemSelected;
            listViews.ItemSelected += OnItemSelected;
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            listView.ItemSelected -= OnItemSelected;
            listViews.ItemSelected -= OnItemSelected;
        }
    }
}
