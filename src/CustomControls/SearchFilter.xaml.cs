/*
 * A filter panel with six search text inputs, an animated expandable section and two optional
 * extra rows, which hands the entered text to a bound SearchCommand. The add button toggles the
 * section, and _IsExpanded tracks whether it is open. Search copies every input into the single
 * object held in sb and passes it to the command. Clear and cancel empty the inputs and the stored
 * texts, and cancel and ResetView also collapse the section.
 */
using System;
using System.Reflection;
using System.Windows.Input;
namespace BelraTro.CustomControls;

public partial class SearchFilter : ContentView
{
    /// <summary>
    /// Created without a default value, so it stays null until bound; every handler checks for null
    /// before calling the command.
    /// </summary>
    public static readonly BindableProperty CancelCommandProperty =
         BindableProperty.Create(propertyName: nameof(CancelCommand), returnType: typeof(ICommand), declaringType: typeof(SearchFilter));

    public static readonly BindableProperty SearchCommandProperty =
         BindableProperty.Create(propertyName: nameof(SearchCommand), returnType: typeof(ICommand), declaringType: typeof(SearchFilter));


    public ICommand CancelCommand
    {
        get { return (ICommand)GetValue(CancelCommandProperty); }
        set { SetValue(CancelCommandProperty, value); }
    }
    public ICommand SearchCommand
    {
        get { return (ICommand)GetValue(SearchCommandProperty); }
        set { SetValue(SearchCommandProperty, value); }
    }
    /// <summary>
    /// True while the ExpandFirstSearch grid is shown; _IsExpanding keeps a toggle from starting
    /// while another one is still running.
    /// </summary>
    bool _IsExpanded = false;
    bool _IsExpanding = false;
    /// <summary>
    /// The same instance is refilled on each search and passed to SearchCommand, so the command
    /// always receives this one object.
    /// </summary>
    SearchBar sb = new SearchBar();

    public SearchFilter()
    {
        InitializeComponent();
        sb = new SearchBar();
    }
    /// <summary>
    /// Starts the view edge-on (rotated -90 on the X axis) and transparent, then runs the fade and
    /// the rotation together; only the rotation is awaited, and both use the same length, so they
    /// finish together.
    /// </summary>
    async Task OpenAnimation(View view, uint length = 250)
    {
        try
        {
            view.RotationX = -90;
            view.IsVisible = true;
            view.Opacity = 0;
            view.FadeTo(1, length);
            await view.RotateXTo(0, length: length);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Reverses OpenAnimation; IsVisible is cleared only after the rotation completes, so the view
    /// stays on screen while it turns away.
    /// </summary>
    async Task CloseAnimation(View view, uint length = 250)
    {
        try
        {
            view.FadeTo(0, length);
            await view.RotateXTo(-90, length: length);
            view.IsVisible = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Does nothing unless the section is open; it resets the add button to the collapsed colours
    /// (white background, blue text), the same as the close branch of AddBtn_Clicked.
    /// </summary>
    void CloseSearchMore()
    {
        try
        {
            if (!_IsExpanding && _IsExpanded)
            {
                _IsExpanding = true;
                var TitleForDonation = this.FindByName<Grid>("ExpandFirstSearch");

                CloseAnimation(TitleForDonation);
                addBtn.BackgroundColor = Colors.White;
                addBtn.TextColor = Color.FromArgb("#0B73BA");

                _IsExpanded = false;
                _IsExpanding = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// On every click, whether opening or closing, the extra rows that Dismiss_Search may have
    /// hidden are made visible again.
    /// </summary>
    private void AddBtn_Clicked(object sender, EventArgs e)
    {
        try
        {
            sBar3.IsVisible = true;
            sBar4.IsVisible = true;
            sBar5.IsVisible = true;
            sBar6.IsVisible = true;

            comBox1.IsVisible = true;
            Row_1.IsVisible = true;
            comBox2.IsVisible = true;
            Row_2.IsVisible = true;
            if (!_IsExpanding)
            {
                _IsExpanding = true;
                var TitleForDonation = this.FindByName<Grid>("ExpandFirstSearch");

                // For example, a first click finds _IsExpanded false, inverts the button colours
                // and opens the grid, and the flag becomes true; the next click closes the grid
                // and restores the colours.
                if (!_IsExpanded)
                {
                    addBtn.BackgroundColor = Color.FromArgb("#0B73BA");
                    addBtn.TextColor = Colors.White;
                    OpenAnimation(TitleForDonation);
                }
                else
                {
                    CloseAnimation(TitleForDonation);
                    addBtn.BackgroundColor = Colors.White;
                    addBtn.TextColor = Color.FromArgb("#0B73BA");
                }

                _IsExpanded = !_IsExpanded;
                _IsExpanding = false;
            }


        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Copies all six inputs, including the ones in hidden rows, into sb and runs the command only
    /// if CanExecute accepts that object.
    /// </summary>
    private void Search_Clicked(object sender, EventArgs e)
    {
        try
        {
            var test = ((View)sender).BindingContext;

            sb.SearchBarText1 = sBar1.SearchText;
            sb.SearchBarText2 = sBar2.SearchText;

            sb.SearchBarText3 = sBar3.SearchText;
            sb.SearchBarText4 = sBar4.SearchText;

            sb.SearchBarText5 = sBar5.SearchText;
            sb.SearchBarText6 = sBar6.SearchText;




           
            if (SearchCommand != null && SearchCommand.CanExecute(sb))
            {
                SearchCommand.Execute(sb);
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>
    /// Any sender other than Row_1 is treated as the second row, so that group is the one hidden.
    /// </summary>
    private void Dismiss_Search(object sender, EventArgs e)
    {
        if (sender == Row_1)
        {
            sBar3.IsVisible = false;
            sBar4.IsVisible = false;

            comBox1.IsVisible = false;
            Row_1.IsVisible = false;
        }
        else
        {
            sBar5.IsVisible = false;
            sBar6.IsVisible = false;

            comBox2.IsVisible = false;
            Row_2.IsVisible = false;
        }
    }
    /// <summary>
    /// Runs SearchCommand with null rather than the sb object, after both the stored texts and the
    /// visible inputs are emptied.
    /// </summary>
    private void Clear_Click(object sender, EventArgs e)
    {
        try
        {

            ClearEntry();
            if (SearchCommand != null && SearchCommand.CanExecute(null))
            {
                SearchCommand.Execute(null);
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private void ClearEntry()
    {
        sb.SearchBarText1 = sb.SearchBarText2 = sb.SearchBarText3 = sb.SearchBarText4 = sb.SearchBarText5 = sb.SearchBarText6 = "";
        sBar1.SearchText = sBar2.SearchText = sBar3.SearchText = sBar4.SearchText = sBar5.SearchText = sBar6.SearchText = "";
    }
    /// <summary>
    /// If CancelCommand is unbound or CanExecute returns false, nothing happens: the inputs are not
    /// cleared and the section stays open.
    /// </summary>
    private void Cancel_Click(object sender, EventArgs e)
    {
        try
        {
            if (CancelCommand != null && CancelCommand.CanExecute(null))
            {
                ClearEntry();
                CancelCommand.Execute(null);

                CloseSearchMore();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>
    /// Public counterpart of a cancel: clears the same fields as ClearEntry and collapses the
    /// section, but runs no command.
    /// </summary>
    public void ResetView()
    {
        sb.SearchBarText1 = sb.SearchBarText2 = sb.SearchBarText3 = sb.SearchBarText4 = sb.SearchBarText5 = sb.SearchBarText6 = "";
        sBar1.SearchText = sBar2.SearchText = sBar3.SearchText = sBar4.SearchText = sBar5.SearchText = sBar6.SearchText = "";
        CloseSearchMore();
    }
}
