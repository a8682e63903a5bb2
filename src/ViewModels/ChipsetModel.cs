/*
 * Bindable model whose generated CustomFields property raises change notifications, unlike Parent.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace BelraTro.ViewModels;

[INotifyPropertyChanged]
public partial class ChipsetModel
{
  [ObservableProperty]
  public CustomFields customFields;

  public string Parent { get; set; }
}
