using System.CodeDom.Compiler;
using System.Reflection;
using BelraTro;
using BelraTro.CustomControls;
using BelraTro.Models;
using BelraTroHost;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Xaml;
using Xunit;

// Every page and popup of the program builds on the host's main thread, signed in, with no exception
// thrown or swallowed into the app's error log, and holds each control its view names: the fields the
// XAML source generator makes for x:Name, or, where a code file builds the view, that file's controls.
[Collection("app")]
public class PageTests
{
    readonly AppFixture app;

    public PageTests(AppFixture app)
    {
        this.app = app;
    }

    [Fact]
    public void EveryPageAndPopupBuildsWithItsNamedControls()
    {
        app.SignIn("rep", "rep123");
        string customerId = MainDefinitions.CustomerDB.GetItems().First().ID;
        var types = typeof(App).Assembly.GetTypes().Where(t => !t.IsAbstract && (typeof(Page).IsAssignableFrom(t)
            || typeof(Popup).IsAssignableFrom(t) || t == typeof(UnsentOrderView) || t == typeof(SubmittedOrderView)));
        var failures = new List<string>();
        // Each twice, as a second visit builds a page again.
        foreach (var type in types.OrderBy(t => t.Name).SelectMany(t => new[] { t, t }))
        {
            // The parameterless constructor, else the one the callers use, with what they pass: an
            // order type of 1, a customer's id, a fresh view model or row, an optional argument's default.
            var ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length).First();
            object view;
            List<string> errors;
            try
            {
                // On the main thread in one go, so that no other queued work logs in between.
                (view, errors) = HostPlatform.Invoke(() =>
                {
                    var logged = ErrorLog();
                    object built = ctor.Invoke(ctor.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue
                        : p.ParameterType == typeof(string) ? (p.Name.Contains("customer", StringComparison.OrdinalIgnoreCase) ? customerId : p.Name)
                        : p.ParameterType == typeof(int) ? 1
                        : Activator.CreateInstance(p.ParameterType)).ToArray());
                    return (built, ErrorLog().Except(logged).ToList());
                });
            }
            catch (Exception ex)
            {
                failures.Add(type.Name + " throws " + (ex.InnerException ?? ex).Message);
                continue;
            }
            failures.AddRange(errors.Select(e => type.Name + " logs an error in " + e));
            failures.AddRange(NamedFields(type).Where(f => f.GetValue(view) == null).Select(f => type.Name + "." + f.Name + " is null"));
            // The page header's parts that the code looks up by name.
            if (view is MasterContentPage page)
            {
                var part = typeof(TemplatedPage).GetMethod("GetTemplateChild", BindingFlags.Instance | BindingFlags.NonPublic);
                failures.AddRange(HeaderParts.Where(n => part.Invoke(page, new object[] { n }) == null).Select(n => type.Name + " header has no " + n));
            }
        }
        Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures.Distinct()));
    }

    static readonly string[] HeaderParts = { "companyLogoImageViewDesktop", "companyLogoImageViewPhone", "companyLogoImageViewTablet", "BlankView", "HamburgerBtn", "BackBtn" };

    static List<string> ErrorLog() => MainDefinitions.AppErrorLogDB.GetItems().Select(e => e.ID + " " + e.ViewName + "." + e.MethodName).ToList();

    // Per class of the program in the hierarchy: the generated x:Name fields, or the controls that a
    // code-built InitializeComponent (a class with no XAML) declares.
    static IEnumerable<FieldInfo> NamedFields(Type type)
    {
        for (var t = type; t.Assembly == type.Assembly; t = t.BaseType)
        {
            var fields = t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            bool xaml = t.GetCustomAttribute<XamlFilePathAttribute>() != null;
            bool coded = !xaml && t.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null;
            foreach (var field in fields.Where(f => xaml ? f.GetCustomAttribute<GeneratedCodeAttribute>()?.Tool == "Microsoft.Maui.Controls.SourceGen"
                : coded && typeof(Element).IsAssignableFrom(f.FieldType)))
            {
                yield return field;
            }
        }
    }
}
