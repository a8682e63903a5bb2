namespace BelraTro;

/// <summary>
/// Left out of the build: the field and constructor that StopsView.StopList held, as they stood. They clash
/// with those of StopsView.xaml.cs, and DataGridPackers is found nowhere.
/// </summary>
public partial class StopsView
{
    public StopsViewModel vm;
    public StopsView()
	{
		InitializeComponent();
        // Read after InitializeComponent so a binding context set in markup is already applied; a
        // context of another type leaves vm null despite the non-null annotation.
        vm = BindingContext as StopsViewModel ?? default!;
      
            DataGridPackers.Add(this);
        SearchBar.TextChanged += SearchBar_TextChanged;
    }

}
