using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace BelraTro.ViewModels
{
    /// <summary>
    /// HamburgerMenuViewModel
    /// </summary>
    public partial class HamburgerMenuViewModel : ObservableObject
    {
        /// <summary>
        /// _FlyOutBehavior
        /// </summary>
        [ObservableProperty]
        FlyoutBehavior flyOutBehavior;
        /// <summary>
        /// _FlyOutWidth
        /// </summary>
        [ObservableProperty]
        double flyOutWidth;
        /// <summary>
        /// _IsIconWithName
        /// </summary>
        [ObservableProperty]
        bool isIconWithName;

        /// <summary>
        /// _MenuItems
        /// </summary>
        [ObservableProperty]
        ObservableCollection<FlyoutPageItem> menuItems;

        /// <summary>
        /// _IsVisibleDrawerMoreApp
        /// </summary>
        [ObservableProperty]
        bool isVisibleDrawerMoreApp;
        /// <summary>
        /// _UpdateRemanningTime
        /// </summary>
        [ObservableProperty]
        string updateRemanningTime;
        /// <summary>
        /// _Version
        /// </summary>
        [ObservableProperty]
        string version;
        /// <summary>
        /// _ApiName
        /// </summary>
        [ObservableProperty]
        string apiName;
        /// <summary>
        /// Icon1
        /// </summary>
        [ObservableProperty]
        bool isIcon;



        /// <summary>
        /// _UserName
        /// </summary>
        [ObservableProperty]
        string userName;


        /// <summary>
        /// _HamburgerMenu
        /// </summary>
        [ObservableProperty]
        IRelayCommand hamburgerMenuCommand;

        /// <summary>
        /// _IsVisibleUserName
        /// </summary>
        [ObservableProperty]
        bool isVisibleUserName;
        /// <summary>
        /// _IsExpandButton
        /// </summary>
        [ObservableProperty]
        bool isExpandButton;
        /// <summary>
        /// _IsCollapseButton
        /// </summary>
        [ObservableProperty]
        bool isCollapseButton;

        /// <summary>
        /// These three commands, unlike the generated properties above, raise no PropertyChanged. A
        /// later reassignment does not reach bindings already in place.
        /// </summary>
        public IRelayCommand? OpenMenuCommand { get; internal set; }
        public IRelayCommand? OpenCommand { get; internal set; }
        /// <summary>
        /// The internal setter lets only this assembly, such as AppShell, wire these commands. They
        /// stay null until assigned.
        /// </summary>
        public IRelayCommand? OpenInSafariCommand { get; internal set; }
    }
}
