/*
 * Builds the query URL a route web view loads and exposes it as the bindable WebViewUrl, computing
 * it on construction and on each ReloadContent call.
 */
using System.Reflection;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BelraTro.ViewModels;

public partial class RouteViewModel : BBaseViewModel
{
  [ObservableProperty]
  string webViewUrl;

  public RouteViewModel()
	{
		ReloadContent();
	}

  public void ReloadContent()
  {
    try
    {
      string midPoints = string.Empty;
      string UserId = Radius360XGlobal.GetLoginUserGUID();
      // Without a logged-in user, a fixed GUID keeps the userid parameter present.
      if (string.IsNullOrEmpty(UserId))
        UserId = "00000000-0000-0000-0000-000000000000";


			string DORMENEXUrl = String.Concat("https://route.example/multiple_Add_Points_route.html", "?origin=", "", "&destination=", "", "&midpoints=", midPoints, "&userid=", UserId, "&mailid=sales@company.example", "&mobileno=5550100000");

			WebViewUrl = DORMENEXUrl;

		}
    catch (Exception ex)
    {
      // Failures are logged, not rethrown, so WebViewUrl keeps its previous value.
      AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
    }
  }
}
