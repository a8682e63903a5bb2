/*
 * Builds the cell templates and columns for RadDataGrid tables from a list of MasterGridCustom
 * column descriptions, and formats numbers in those cells using rounding digits kept in static
 * fields on Radius360XGlobal. SetRoundUpDigits copies the digit settings from client options into
 * those fields. GetRoudUpValue and its two lookup helpers turn a column's DefaultText into a
 * binding StringFormat, which the templates read each time they build a cell. SetGridColumn and
 * SetCalendarGridColumn call GetDataTamplate or GetCalendarDataTamplate once per column
 * description and add the templated columns to the grid. The tap, focus and text events raised
 * inside cells come back to the private handlers here, which look up a view model in the cell's
 * parent chain and forward the event to the first type that matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using CommunityToolkit.Maui.Behaviors;
using Newtonsoft.Json;
using BelraTro;
using BelraTro.Models;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro
{
    /// <summary>
    /// Has no fields of its own: all rounding state lives in static fields on Radius360XGlobal, so
    /// every instance reads and writes the same values, and changes made by SetRoundUpDigits are
    /// seen by templates built afterwards.
    /// </summary>
    public class DynamicGrid
    {
        /// <summary>
        /// Returns the shared general rounding digit, which also drives the discount and
        /// AvailableQty formats below; it reads the static field each time, so the value follows
        /// the last SetRoundUpDigits call.
        /// </summary>
        public int GetRoudUpdigits()
        {
            return Radius360XGlobal.roundUpDigit;
        }
        /// <summary>
        /// Returns the digit count used for item rates; SetRoundUpDigits sets it together with the
        /// item-total and total digits, so the three can only differ if they are assigned
        /// elsewhere.
        /// </summary>
        public int GetItemRateRoudUpdigits()
        {
            return Radius360XGlobal.itemRateRoundUpDigit;
        }
        /// <summary>
        /// Returns the item-total digit count, which GetTextTypeNumberRoundup uses for the
        /// "ItemTotal" column text.
        /// </summary>
        public int GetItemTotalRoundUpDigit()
        {
            return Radius360XGlobal.itemTotalRoundUpDigit;
        }
        /// <summary>
        /// Returns the digit count for "Total" columns; GetRoudUpValue("Total") puts it into a
        /// currency format such as "{0:C2}".
        /// </summary>
        public int GetTotalRoundUpDigit()
        {
            return Radius360XGlobal.totalRoundUpDigit;
        }
        /// <summary>
        /// Returns the sTRoundUpDigit static. SetRoundUpDigits does not assign that field.
        /// </summary>
        public int GetSTRoundUpDigit()
        {
            return Radius360XGlobal.sTRoundUpDigit;
        }
        /// <summary>
        /// Static, so it can run before any DynamicGrid exists. Call it after the client options
        /// are loaded and before building grid columns, because templates read the digit fields
        /// when each cell is created. An option that is missing or empty leaves its field at its
        /// previous value.
        /// </summary>
        public static void SetRoundUpDigits()
        {
            // Each option is fetched twice, once for the empty test and once to parse.
            if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.ROUDUP_DIGITS)))
            {
                // The result of TryParse is ignored. A non-numeric option gives 0, so "abc" sets
                // roundUpDigit to 0 rather than keeping the old value.
                int.TryParse(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.ROUDUP_DIGITS), out var numbersValue);
                Radius360XGlobal.roundUpDigit = numbersValue;
            }
            if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.ITEM_TOTAL_ROUND_DIGIT)))
            {
                // The item-total option feeds three fields at once. For example, an option value
                // of "3" makes item totals, item rates and totals all use 3 decimals.
                int.TryParse(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.ITEM_TOTAL_ROUND_DIGIT), out var itemtotalValue);
                Radius360XGlobal.itemTotalRoundUpDigit = itemtotalValue;
                Radius360XGlobal.itemRateRoundUpDigit = itemtotalValue;
                Radius360XGlobal.totalRoundUpDigit = itemtotalValue;
            }
            if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.ITEM_TOTAL_ROUND_DIGIT_PACKAGE)))
            {
                // The package variant goes to its own field, which no method in this class reads.
                int.TryParse(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.ITEM_TOTAL_ROUND_DIGIT_PACKAGE), out var itemTotalroundUpDigitWithPackageValue);
                Radius360XGlobal.itemTotalroundUpDigitWithPackage = itemTotalroundUpDigitWithPackageValue;
            }
            if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.DISPLAY_ROUND_DIGIT)))
            {
                // The display digit count is used for the long list of quantity columns in both
                // lookup helpers.
                int.TryParse(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.DISPLAY_ROUND_DIGIT), out var displayValue);
                Radius360XGlobal.displayRoundudDigit = displayValue;
            }
            // Runs last, after all the fields above are set, so the shared NUMBER_FORMAT is built
            // from the updated digits. It calls the method on Radius360XGlobal, not the instance
            // method below.
            Radius360XGlobal.NUMBER_FORMAT = Radius360XGlobal.GetRoudUpValue("Total");
        }
        /// <summary>
        /// Maps a column's DefaultText to a .NET composite format string used as a binding
        /// StringFormat. Currency-like names get "C", "AvailableQty" gets "N", and everything else
        /// gets a custom "0.00…" pattern. If anything throws, it logs and returns whatever
        /// roundUpValue held at that point.
        /// </summary>
        public string GetRoudUpValue(string textType)
        {
            var roundUpValue = "";
            try
            {
                // Only "Total" is an exact match; the rest are substring tests, so "Gross Total",
                // "Order Amount" or any text containing "$", such as "$ Discount Per Item", take
                // the currency path. A null textType fails the == test, then throws on Contains,
                // and the catch returns "".
                if (textType == "Total" || textType.Contains("CreditLimit") || textType.Contains("Amount") || textType.Contains("Gross Total") ||
                    textType.Contains("AveragePrice") || textType.Contains("$"))
                {
                    // Only names that also appear in the currency helper's switch get a configured
                    // digit count. "Gross Total" or "CreditLimit" fall to its default of 2, giving
                    // "{0:C2}".
                    var numberRoundUp = GetTextTypeCurrencyRoundup(textType);
                    // The doubled braces emit literal braces. With totalRoundUpDigit = 3, "Total"
                    // becomes "{0:C3}", which formats 12.5 as a currency value with three decimals
                    // in the current culture.
                    return roundUpValue = $"{{0:C{numberRoundUp.ToString()}}}";

                }
                else if (textType == "AvailableQty")
                {
                    // "AvailableQty" maps to roundUpDigit in the helper, so with roundUpDigit = 1
                    // the result is "{0:N1}", a grouped number with one decimal.
                    var numberRoundUp = GetTextTypeCurrencyRoundup(textType);
                    return roundUpValue = $"{{0:N{numberRoundUp.ToString()}}}";
                }
                else
                {
                    // Builds a fixed-point custom pattern by adding one '0' per digit. For
                    // example, "Price" with itemRateRoundUpDigit = 3 gives "{0:0.000}", so 4.5
                    // shows as 4.500.
                    roundUpValue = "{0:0.";
                    // Names that are not listed in the switch, such as "Discount", get the default
                    // of 2 and therefore "{0:0.00}".
                    var numberRoundUp = GetTextTypeNumberRoundup(textType);
                    // With a digit count of 0 or less the loop body does not run, and the result
                    // is "{0:0.}".
                    for (int i = 1; i <= numberRoundUp; i++)
                    {
                        roundUpValue += "0";
                    }
                    roundUpValue += "}";
                    return roundUpValue;
                }

            }
            catch (Exception e)
            {
                // The class and method names are passed so the error log can identify where the
                // failure happened.
                BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return roundUpValue;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of the column text to a digit field. Any text not listed,
        /// including null, returns 2. The mapping is the same as GetTextTypeCurrencyRoundup's; the
        /// only difference is that this one is public.
        /// </summary>
        public int GetTextTypeNumberRoundup(string textType)
        {
            // Fallback digit count for every column text not named in the switch.
            var textTypeDigit = 2;
            switch (textType)
            {
                case "Price":
                case "Price List":
                    // Both price column texts use the item-rate digits.
                    return Radius360XGlobal.itemRateRoundUpDigit;
                case "Total":
                    return Radius360XGlobal.totalRoundUpDigit;
                case "ItemTotal":
                    return Radius360XGlobal.itemTotalRoundUpDigit;
                case "% Discount Per Item":
                case "AvailableQty":
                    // "AvailableQty" shares roundUpDigit with the percent discount, and "$
                    // Discount Per Item" below reads the same field.
                    return Radius360XGlobal.roundUpDigit;
                case "$ Discount Per Item":
                    return Radius360XGlobal.roundUpDigit;
                case "PickingQty":
                case "Order Qty":
                case "BackOrderQty":
                case "Total SO Qty":
                case "Qty in Truck":
                case "Delivered Qty":
                case "BackOrder Qty":
                case "Submitted Qty":
                case "Quantity":
                case "SQty":
                case "BO Qty":
                case "Loading Qty":
                case "SO Quantity":
                case "Picked Quantity":
                case "Deliver Quantity":
                    // All of these quantity column texts use the display digit count set from the
                    // DISPLAY_ROUND_DIGIT option.
                    return Radius360XGlobal.displayRoundudDigit;
                default:
                    return textTypeDigit;

            }
        }

        /// <summary>
        /// Called only from the currency and "AvailableQty" paths of GetRoudUpValue. The table
        /// matches GetTextTypeNumberRoundup, so if a column text is added to one switch, add it to
        /// the other to keep both format styles in agreement.
        /// </summary>
        private int GetTextTypeCurrencyRoundup(string textType)
        {
            // Same default of 2 as the number helper.
            var textTypeDigit = 2;
            switch (textType)
            {
                case "Price":
                case "Price List":
                    return Radius360XGlobal.itemRateRoundUpDigit;
                case "Total":
                    return Radius360XGlobal.totalRoundUpDigit;
                case "ItemTotal":
                    return Radius360XGlobal.itemTotalRoundUpDigit;
                case "% Discount Per Item":
                case "AvailableQty":
                    return Radius360XGlobal.roundUpDigit;
                case "$ Discount Per Item":
                    return Radius360XGlobal.roundUpDigit;
                case "PickingQty":
                case "Order Qty":
                case "BackOrderQty":
                case "Total SO Qty":
                case "Qty in Truck":
                case "Delivered Qty":
                case "BackOrder Qty":
                case "Submitted Qty":
                case "Quantity":
                case "SQty":
                case "BO Qty":
                case "Loading Qty":
                case "SO Quantity":
                case "Picked Quantity":
                case "Deliver Quantity":
                    return Radius360XGlobal.displayRoundudDigit;
                default:
                    return textTypeDigit;

            }
        }
        /// <summary>
        /// Returns a DataTemplate chosen by item.ColumnType, or null when item is null, has no
        /// PropertyName, or PropertyIsVisible is not 1; SetGridColumn skips such columns. Each
        /// lambda captures item and runs later, once per cell, so exceptions thrown inside it are
        /// not caught by this method's try/catch.
        /// </summary>
        public DataTemplate GetDataTamplate(MasterGridCustom item)
        {
            DataTemplate dataTemplate = null;
            try
            {
                // The visibility flag is an int compared to 1, so any other value, including 0 or
                // 2, hides the column.
                if (item != null && !string.IsNullOrEmpty(item.PropertyName) && item.PropertyIsVisible == 1)
                {
                    // Unknown or null ColumnType values fall to the default case, which gives a
                    // plain label cell.
                    switch (item.ColumnType)
                    {
                        case "Stepper":
                            // Stepper cell: a three-column grid with the minus glyph in the left
                            // Auto column, the numeric entry in the Star column, and the plus
                            // glyph in the right Auto column.
                            dataTemplate = new DataTemplate(() =>
                            {
                                var stepperStackLayout = new Grid();
                                stepperStackLayout.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
                                stepperStackLayout.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                                stepperStackLayout.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
                                var entry = new Entry();
                                // This label is the plus control, as its AutomationId suffix and
                                // its PlusBtn_Clicked command show; it is added to column 2.
                                var label = new Label
                                {
                                    AutomationId = item.DefaultText + "PlusBtn",
                                    Text = "\U000F0415",
                                    FontSize = 28,
                                    FontAttributes = FontAttributes.Bold,
                                    FontFamily = "materialdesignicons-webfont.ttf",
                                    WidthRequest = 34,
                                    HeightRequest = 30,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.End,
                                };
                                // Looks up theme resources; a missing key gives a null colour.
                                // SetAppTheme uses Primary for the light theme and LightBgFrame
                                // for the dark theme.
                                var currColor = (Microsoft.Maui.Graphics.Color)(Application.Current.Resources.TryGetValue("Primary", out object color) ? color : null);
                                var currBg = (Microsoft.Maui.Graphics.Color)(Application.Current.Resources.TryGetValue("LightBgFrame", out object bg) ? bg : null);
                                label.SetAppTheme<Microsoft.Maui.Graphics.Color>(Label.TextColorProperty, currColor, currBg);
                                // This label is the minus control; it is added to column 0 and
                                // wired to MinusBtn_Clicked.
                                var label2 = new Label
                                {
                                    AutomationId = item.DefaultText + "MinusBtn",
                                    Text = "\U000F0374",
                                    FontSize = 28,
                                    FontAttributes = FontAttributes.Bold,
                                    FontFamily = "materialdesignicons-webfont.ttf",
                                    WidthRequest = 34,
                                    HeightRequest = 30,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.Start
                                };
                                // Same light/dark colour lookup, repeated for the minus glyph.
                                var currColorMinus = (Microsoft.Maui.Graphics.Color)(Application.Current.Resources.TryGetValue("Primary", out object colorMinus) ? colorMinus : null);
                                var currBgMinus = (Microsoft.Maui.Graphics.Color)(Application.Current.Resources.TryGetValue("LightBgFrame", out object bgMinus) ? bg : null);
                                label2.SetAppTheme<Microsoft.Maui.Graphics.Color>(Label.TextColorProperty, currColorMinus, currBgMinus);

                                stepperStackLayout.Margin = new Thickness(0);
                                stepperStackLayout.Padding = new Thickness(1);
                                var tapGestureRecognizerPlus = new TapGestureRecognizer();
                                // The command receives the label itself. PlusBtn_Clicked climbs
                                // two parents from it to find the view model.
                                tapGestureRecognizerPlus.Command = new Command<Microsoft.Maui.Controls.View>(PlusBtn_Clicked);
                                tapGestureRecognizerPlus.CommandParameter = label;
                                label.GestureRecognizers.Add(tapGestureRecognizerPlus);

                                var tapGestureRecognizerMinus = new TapGestureRecognizer();
                                // Same pattern for minus: the label is passed so the handler can
                                // reach the row through the parent chain.
                                tapGestureRecognizerMinus.Command = new Command<Microsoft.Maui.Controls.View>(MinusBtn_Clicked);
                                tapGestureRecognizerMinus.CommandParameter = label2;
                                label2.GestureRecognizers.Add(tapGestureRecognizerMinus);


                                entry.HorizontalOptions = LayoutOptions.FillAndExpand;
                                entry.HorizontalTextAlignment = (Microsoft.Maui.TextAlignment)item.TextAlignment;
                                // The StringFormat comes from the column's DefaultText. For "Order
                                // Qty" with displayRoundudDigit = 2 the entry shows "{0:0.00}", so
                                // 3 appears as 3.00.
                                entry.SetBinding(Entry.TextProperty, new Binding { Path = item.PropertyName, StringFormat = GetRoudUpValue(item.DefaultText) });
                                entry.VerticalOptions = LayoutOptions.Center;
                                entry.Margin = new Thickness(2, 0, 2, 0);
                                entry.AutomationId = item.DefaultText;
                                entry.Keyboard = Keyboard.Numeric;
                                // On desktop the entry gets a wider minimum; phone and tablet set
                                // 60 below.
                                if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
                                {
                                    entry.MinimumWidthRequest = 100;
                                }
                                // Every text change is cleaned by entry_TextChanged, which writes
                                // the result back into Text.
                                entry.Behaviors.Add(new EventToCommandBehavior
                                {
                                    EventName = "TextChanged",
                                    Command = new Command<Entry>(entry_TextChanged),
                                    CommandParameter = entry,
                                });
                                // On focus, entry_Focused clears zero values so the user can type
                                // over them.
                                entry.Behaviors.Add(new EventToCommandBehavior
                                {
                                    EventName = "Focused",
                                    Command = new Command<object>(entry_Focused),
                                    CommandParameter = entry,
                                });
                                // Column order is minus, entry, plus, so that minus sits on the
                                // left and plus on the right of the value.
                                stepperStackLayout.Add(label2, 0, 0);
                                stepperStackLayout.Add(entry, 1, 0);
                                stepperStackLayout.Add(label, 2, 0);
                                // Losing focus forwards the entry to the view model's
                                // Entry_Unfocused, which is where an edited value is handed on.
                                entry.Behaviors.Add(new EventToCommandBehavior
                                {
                                    EventName = "Unfocused",
                                    Command = new Command<Microsoft.Maui.Controls.View>(entry_Unfocused),
                                    CommandParameter = entry,
                                });
                                // Only phone and tablet get a Completed handler, which reacts to
                                // the keyboard's done or return action. The other settings repeat
                                // values already set above, except the minimum width.
                                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone || DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
                                {
                                    entry.HorizontalOptions = LayoutOptions.FillAndExpand;
                                    entry.MinimumWidthRequest = 60;
                                    entry.VerticalOptions = LayoutOptions.Center;
                                    entry.Margin = new Thickness(2, 0, 2, 0);
                                    entry.Keyboard = Keyboard.Numeric;
                                    entry.Behaviors.Add(new EventToCommandBehavior
                                    {
                                        EventName = "Completed",
                                        Command = new Command<Microsoft.Maui.Controls.View>(entry_Completed),
                                        CommandParameter = entry,
                                    });
                                }
                                // The grid is the template root, so the labels' parent is this
                                // grid and their grandparent is whatever hosts the cell.
                                return stepperStackLayout;
                            });
                            break;
                        case "Entry":
                            // Entry cell. The handlers attached depend on alignment and on which
                            // property is bound.
                            dataTemplate = new DataTemplate(() =>
                            {
                                var stackLayout = new Grid();
                                var entry = new Entry
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    HorizontalTextAlignment = (Microsoft.Maui.TextAlignment)item.TextAlignment
                                };
                                // An alignment of 2 is End in the TextAlignment enum.
                                // Right-aligned entries are treated as numeric: they are formatted
                                // with GetRoudUpValue and get the same text, focus and unfocus
                                // handlers as the stepper.
                                if (item.TextAlignment == 2)
                                {
                                    entry.HorizontalOptions = LayoutOptions.EndAndExpand;
                                    entry.SetBinding(Entry.TextProperty, new Binding { Path = item.PropertyName, StringFormat = GetRoudUpValue(item.DefaultText) });
                                    entry.Behaviors.Add(new EventToCommandBehavior
                                    {
                                        EventName = "TextChanged",
                                        Command = new Command<Entry>(entry_TextChanged),
                                        CommandParameter = entry,
                                    });
                                    entry.Behaviors.Add(new EventToCommandBehavior
                                    {
                                        EventName = "Focused",
                                        Command = new Command<object>(entry_Focused),
                                        CommandParameter = entry,
                                    });
                                    entry.Behaviors.Add(new EventToCommandBehavior
                                    {
                                        EventName = "Unfocused",
                                        Command = new Command<Microsoft.Maui.Controls.View>(entry_Unfocused),
                                        CommandParameter = entry,
                                    });
                                }
                                else if (item.PropertyName == "ReqNote" || item.PropertyName == "DeliveryQuantityNotes" || item.PropertyName == "DeliveryPriceNotes")
                                {
                                    entry.SetBinding(Entry.TextProperty, new Binding { Path = item.PropertyName });
                                    entry.Behaviors.Add(new EventToCommandBehavior
                                    {
                                        EventName = "Unfocused",
                                        Command = new Command<Microsoft.Maui.Controls.View>(entry_Unfocused),
                                        CommandParameter = entry,
                                    });
                                }
                                else
                                {
                                    // All other entries show DynamicText as the placeholder and
                                    // bind directly, with no event handlers.
                                    entry.Placeholder = item.DynamicText;
                                    entry.SetBinding(Entry.TextProperty, item.PropertyName);
                                    entry.HorizontalOptions = LayoutOptions.StartAndExpand;
                                }
                                entry.VerticalOptions = LayoutOptions.Center;
                                entry.Margin = new Thickness(2, 0, 2, 0);
                                entry.MinimumWidthRequest = 50;
                                entry.AutomationId = item.DefaultText;
                                // The numeric keyboard is set for every entry here. Only the
                                // DefaultText checks below change it, so a note property whose
                                // DefaultText lacks "Note" keeps the numeric keyboard.
                                entry.Keyboard = Keyboard.Numeric;
                                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                                stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                                stackLayout.Add(entry);
                                // These DefaultText checks run after the binding branches, so they
                                // override the keyboard and layout chosen above.
                                if (item.DefaultText == "Email Ids")
                                {
                                    entry.WidthRequest = 200;
                                    entry.Keyboard = Keyboard.Email;
                                    entry.HorizontalOptions = LayoutOptions.FillAndExpand;
                                    return stackLayout;
                                }
                                else if (item.DefaultText == "SMSNumber's")
                                {
                                    // A fixed width for the SMS column; the keyboard stays
                                    // numeric.
                                    entry.WidthRequest = 120;
                                    entry.Keyboard = Keyboard.Numeric;
                                    entry.HorizontalOptions = LayoutOptions.FillAndExpand;
                                    return stackLayout;
                                }
                                else if (!string.IsNullOrEmpty(item.DefaultText) && item.DefaultText.Contains("Note"))
                                {
                                    entry.Keyboard = Keyboard.Default;
                                    entry.HorizontalOptions = LayoutOptions.FillAndExpand;
                                }
                                return stackLayout;
                            });
                            break;
                        case "Image":
                            // Image cell: a single-cell grid, capped at 38 high, that holds one
                            // 30×30 image.
                            dataTemplate = new DataTemplate(() =>
                            {
                                var stackLayout = new Grid
                                {
                                    HorizontalOptions = LayoutOptions.Fill,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    Margin = new Thickness(0, 0, 0, 1)
                                };
                                stackLayout.SetAppTheme<Microsoft.Maui.Graphics.Color>(Grid.BackgroundColorProperty, Microsoft.Maui.Graphics.Colors.Transparent, Microsoft.Maui.Graphics.Colors.Transparent);
                                stackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                stackLayout.MaximumHeightRequest = 38;
                                stackLayout.Margin = new Thickness(0, 0, 0, 1);
                                stackLayout.Padding = new Thickness(1);
                                // "tab_bg.png" is set only as the initial Source; the OneWay
                                // binding on the next lines replaces it with the row's value once
                                // a binding context is set.
                                var image = new Image
                                {
                                    Aspect = Aspect.AspectFit,
                                    Source = "tab_bg.png",
                                    HorizontalOptions = LayoutOptions.Center,
                                    VerticalOptions = LayoutOptions.Center,
                                    BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent,
                                    Margin = new Thickness(2, 0, 2, 0),
                                    HeightRequest = 30,
                                    WidthRequest = 30
                                };
                                Grid.SetRow(image, 0);
                                Grid.SetColumn(image, 0);
                                // The bound property can hold anything that MAUI can convert to an
                                // ImageSource, such as a file name string.
                                image.SetBinding(Image.SourceProperty, new Binding(item.PropertyName, BindingMode.OneWay));
                                stackLayout.Children.Add(image);
                                // Only columns with IsAction = 1 respond to taps. The image is
                                // passed, and imageRecognizer_Tapped climbs image → grid → host to
                                // find the view model.
                                if (item.IsAction == 1)
                                {
                                    var imageRecognizer = new TapGestureRecognizer();
                                    imageRecognizer.Command = new Command<Microsoft.Maui.Controls.View>(imageRecognizer_Tapped);
                                    imageRecognizer.CommandParameter = image;
                                    image.GestureRecognizers.Add(imageRecognizer);
                                }
                                return stackLayout;
                            });
                            break;
                        case "LabelImage":
                            // LabelImage cell: an icon-font glyph chosen by GetIcon from
                            // DefaultText. The glyph is fixed text, not bound to row data.
                            dataTemplate = new DataTemplate(() =>
                            {
                                var label = new Label();
                                // Unknown DefaultText values give "", which renders as an empty
                                // label.
                                label.Text = GetIcon(item.DefaultText);
                                label.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                label.VerticalOptions = LayoutOptions.Center;
                                label.FontSize = 25;
                                var currColor = (Microsoft.Maui.Graphics.Color)(Application.Current.Resources.TryGetValue("Primary", out var col) ? col : null);
                                label.TextColor = currColor;
                                label.MaximumWidthRequest = 30;
                                label.MaximumHeightRequest = 30;
                                label.FontSize = 25;
                                label.FontFamily = "materialdesignicons-webfont.ttf";
                                label.Margin = new Thickness(2, 0, 2, 0);
                                label.AutomationId = item.DefaultText;
                                // Unlike the Image case, the label is itself the template root, so
                                // the Parent.Parent climb in imageRecognizer_Tapped starts one
                                // level higher in the tree than it does for an image.
                                if (item.IsAction == 1)
                                {
                                    var labelRecognizer = new TapGestureRecognizer();
                                    labelRecognizer.Command = new Command<Microsoft.Maui.Controls.View>(imageRecognizer_Tapped);
                                    labelRecognizer.CommandParameter = label;
                                    label.GestureRecognizers.Add(labelRecognizer);
                                }
                                return label;
                            });
                            break;
                        case "Button":
                            // Button cell. Clicks go to Button_Clicked with the button itself, and
                            // that handler reads the binding context one parent up.
                            dataTemplate = new DataTemplate(() =>
                            {
                                Button button = new Button();
                                button.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                // Every template button shares this AutomationId, so UI tests
                                // cannot tell the columns apart by it.
                                button.AutomationId = "allBtn";
                                // For the "IsFree" column the text is bound to the property named
                                // by DefaultText, not PropertyName, and the background follows the
                                // row's FreeBackgroundColor. DynamicText shows only until the
                                // binding provides a value.
                                if (item.PropertyName == "IsFree")
                                {
                                    button.Text = item.DynamicText;
                                    button.SetBinding(Button.TextProperty, item.DefaultText, mode: BindingMode.OneWay);
                                    button.SetBinding(Button.BackgroundColorProperty, "FreeBackgroundColor", mode: BindingMode.OneWay);
                                }
                                else
                                {
                                    // Other buttons bind their text to PropertyName, then assign
                                    // DynamicText directly after the binding is set.
                                    button.SetBinding(Button.TextProperty, item.PropertyName);
                                    button.Text = item.DynamicText;
                                }
                                button.VerticalOptions = LayoutOptions.Center;
                                button.HeightRequest = 30;
                                button.FontSize = 13;
                                button.CornerRadius = 15;
                                // On iOS the button gets an extra 30 right margin; on other
                                // platforms it gets 2 all round.
                                if (DeviceInfo.Platform == DevicePlatform.iOS)
                                {
                                    button.Margin = new Thickness(2, 2, 30, 2);
                                }
                                else
                                {
                                    button.Margin = new Thickness(2, 2, 2, 2);
                                }
                                button.Command = new Command<Microsoft.Maui.Controls.View>(Button_Clicked);
                                button.CommandParameter = button;
                                return button;
                            });
                            break;
                        case "CheckBox":
                            // CheckBox cell: the checkbox is disabled and input-transparent, so
                            // taps reach only the surrounding Border. The Border's recognizer
                            // toggles the value in code.
                            dataTemplate = new DataTemplate(() =>
                            {
                                var checkBox = new CheckBox();
                                checkBox.VerticalOptions = LayoutOptions.FillAndExpand;
                                // Bound to the row property. CheckBoxCheckedChangedCommand flips
                                // IsChecked through this binding before notifying the view model.
                                checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding { Path = item.PropertyName });
                                checkBox.IsEnabled = false;
                                checkBox.InputTransparent = true;
                                checkBox.Margin = new Thickness(1);
                                checkBox.WidthRequest = 40;
                                checkBox.AutomationId = item.DefaultText;

                                var border = new Border
                                {
                                    Content = checkBox,
                                    StrokeThickness = 0,
                                    Margin = new Thickness(0, 0, 0, 1),
                                    MinimumHeightRequest = 30,
                                    Padding = new Thickness(0, 1),
                                    Stroke = Microsoft.Maui.Graphics.Colors.Transparent
                                };
                                var recognizer = new TapGestureRecognizer();
                                recognizer.Command = new Command<object>(CheckBoxCheckedChangedCommand);
                                // The Border is passed as the parameter. The handler reads its
                                // Content to find the checkbox and its Parent to find the view
                                // model.
                                recognizer.CommandParameter = border;
                                border.GestureRecognizers.Add(recognizer);
                                border.SetAppTheme<Microsoft.Maui.Graphics.Color>(Border.BackgroundColorProperty, Microsoft.Maui.Graphics.Colors.Transparent, Microsoft.Maui.Graphics.Colors.Transparent);
                                return border;
                            });
                            break;
                        case "Radio":
                            // Radio cell: built like the checkbox cell, with an input-transparent
                            // RadioButton inside a tappable Border.
                            dataTemplate = new DataTemplate(() =>
                            {
                                var radioButton = new RadioButton();
                                radioButton.HorizontalOptions = LayoutOptions.StartAndExpand;
                                radioButton.SetBinding(RadioButton.IsCheckedProperty, new Binding { Path = item.PropertyName });
                                // GroupName comes from the row's Name property, so rows with equal
                                // Name values form one group and checking one clears the others.
                                radioButton.SetBinding(RadioButton.GroupNameProperty, new Binding { Path = "Name" });
                                radioButton.VerticalOptions = LayoutOptions.Center;
                                radioButton.Margin = new Thickness(2, 0, 2, 0);
                                radioButton.Padding = new Thickness(10, 0, 0, 0);
                                radioButton.AutomationId = item.DefaultText;
                                radioButton.InputTransparent = true;

                                var border = new Border
                                {
                                    Content = radioButton,
                                    WidthRequest = 80,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    StrokeThickness = 0,
                                    Margin = new Thickness(0, 0, 0, 1),
                                    MinimumHeightRequest = 35,
                                    Padding = new Thickness(0),
                                    Stroke = Microsoft.Maui.Graphics.Colors.Transparent
                                };
                                var recognizer = new TapGestureRecognizer();
                                recognizer.Command = new Command<object>(RadioBtnCheckedChangedCommand);
                                recognizer.CommandParameter = border;
                                border.GestureRecognizers.Add(recognizer);
                                border.SetAppTheme<Microsoft.Maui.Graphics.Color>(Border.BackgroundColorProperty, Microsoft.Maui.Graphics.Colors.Transparent, Microsoft.Maui.Graphics.Colors.Transparent);
                                return border;
                            });
                            break;
                        case "Combo":
                            // Combo cell: a label in a Star column, plus an optional edit glyph in
                            // an Auto column when the column is an action.
                            dataTemplate = new DataTemplate(() =>
                            {
                                var stackLayout = new Grid
                                {
                                    ColumnDefinitions =
                                        {
                                            new ColumnDefinition{Width=GridLength.Star},
                                            new ColumnDefinition{Width=GridLength.Auto}
                                        },
                                    ColumnSpacing = 1
                                };
                                var label = new Label
                                {
                                    HorizontalTextAlignment = (Microsoft.Maui.TextAlignment)item.TextAlignment
                                };
                                // Only right-aligned (2) combo labels get a number format; centre
                                // (1) and start (0) alignments show the raw bound value.
                                if (item.TextAlignment == 2)
                                {
                                    label.HorizontalOptions = LayoutOptions.EndAndExpand;
                                    label.SetBinding(Label.TextProperty, new Binding { Path = item.PropertyName, StringFormat = GetRoudUpValue(item.DefaultText) });
                                }
                                else if (item.TextAlignment == 1)
                                {
                                    label.SetBinding(Label.TextProperty, new Binding { Path = item.PropertyName });
                                    label.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                }
                                else
                                {
                                    label.SetBinding(Label.TextProperty, new Binding { Path = item.PropertyName });
                                    label.HorizontalOptions = LayoutOptions.StartAndExpand;
                                }
                                // The "Price List" column takes its text colour from the row's
                                // TextColor property, so rows can colour prices individually.
                                if (item.DefaultText == "Price List")
                                {
                                    label.SetBinding(Label.TextColorProperty, new Binding { Path = "TextColor" });
                                }
                                label.VerticalOptions = LayoutOptions.Center;
                                stackLayout.AutomationId = item.DefaultText;
                                label.Margin = new Thickness(2, 0, 2, 0);
                                stackLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
                                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                                // Action combos get two recognizers that run the same command: one
                                // on the glyph and one on the whole grid. They pass different
                                // views, so TapGestureRecognizer_Tapped starts its two-parent
                                // climb from different depths.
                                if (item.IsAction == 1)
                                {
                                    var editIcon = new Label()
                                    {
                                        AutomationId = item.DefaultText,
                                        Text = "\U000F035D",
                                        FontSize = 28,
                                        FontAttributes = FontAttributes.Bold,
                                        FontFamily = "materialdesignicons-webfont.ttf",
                                        WidthRequest = 35,
                                        HeightRequest = 30,
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.Center
                                    };
                                    var currColor = (Microsoft.Maui.Graphics.Color)(Application.Current.Resources.TryGetValue("Primary", out object color) ? color : null);
                                    var currBg = (Microsoft.Maui.Graphics.Color)(Application.Current.Resources.TryGetValue("LightBgFrame", out object bg) ? bg : null);
                                    editIcon.SetAppTheme<Microsoft.Maui.Graphics.Color>(Label.TextColorProperty, currColor, currBg);
                                    stackLayout.Margin = new Thickness(0);
                                    stackLayout.Padding = new Thickness(1);
                                    var combotapGestureRecognizer = new TapGestureRecognizer();
                                    combotapGestureRecognizer.Command = new Command<Microsoft.Maui.Controls.View>(TapGestureRecognizer_Tapped);
                                    combotapGestureRecognizer.CommandParameter = editIcon;
                                    editIcon.GestureRecognizers.Add(combotapGestureRecognizer);
                                    var combotapGestureRecognizerGrid = new TapGestureRecognizer();
                                    combotapGestureRecognizerGrid.Command = new Command<Microsoft.Maui.Controls.View>(TapGestureRecognizer_Tapped);
                                    combotapGestureRecognizerGrid.CommandParameter = stackLayout;
                                    stackLayout.GestureRecognizers.Add(combotapGestureRecognizerGrid);
                                    stackLayout.Add(label, 0, 0);
                                    stackLayout.Add(editIcon, 1, 0);
                                }
                                else
                                {
                                    // Without the edit glyph, the label goes into the first cell
                                    // and the Auto column stays empty.
                                    stackLayout.Add(label);
                                }
                                return stackLayout;
                            });
                            break;
                        case "Label":
                            // Label cell: the most common text cell. Right alignment gets number
                            // formatting, and "Save" or "Info" columns show an icon-font glyph
                            // instead.
                            dataTemplate = new DataTemplate(() =>
                            {
                                var grid = new Grid
                                {
                                    RowDefinitions =
                                    {
                                        new RowDefinition{Height = GridLength.Auto}
                                    }
                                };
                                // DefaultText is read without a null check here, so a null
                                // DefaultText throws when the cell is built, not inside
                                // GetDataTamplate.
                                if (item.DefaultText.Contains("Description"))
                                {
                                    // Description columns get a fixed 350-wide column so that long
                                    // text wraps (see WordWrap below) instead of widening the
                                    // cell.
                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 350 });
                                }
                                var label = new Label
                                {
                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                    HorizontalTextAlignment = (Microsoft.Maui.TextAlignment)item.TextAlignment
                                };
                                // Only alignment 2 applies GetRoudUpValue; for example,
                                // "ItemTotal" with itemTotalRoundUpDigit = 2 binds as "{0:0.00}".
                                if (item.TextAlignment == 2)
                                {
                                    label.HorizontalOptions = LayoutOptions.EndAndExpand;
                                    label.SetBinding(Label.TextProperty, new Binding { Path = item.PropertyName, StringFormat = GetRoudUpValue(item.DefaultText) });
                                }
                                else
                                {
                                    label.SetBinding(Label.TextProperty, new Binding { Path = item.PropertyName });
                                    label.HorizontalOptions = LayoutOptions.StartAndExpand;
                                }
                                if (item.DefaultText == "Price List")
                                {
                                    label.SetBinding(Label.TextColorProperty, new Binding { Path = "TextColor" });
                                }
                                // "Save" and "Info" give the label a fixed glyph and colour after
                                // its binding is set.
                                if (item.DefaultText == "Save")
                                {
                                    label.FontFamily = "materialdesignicons-webfont.ttf";
                                    label.Text = "\U000F0193";
                                    label.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                    var currColor = (Microsoft.Maui.Graphics.Color)(Application.Current.Resources.TryGetValue("Primary", out var col) ? col : null);
                                    label.TextColor = currColor;
                                    label.FontSize = 25;
                                }
                                if (item.DefaultText == "Info")
                                {
                                    label.FontFamily = "materialdesignicons-webfont.ttf";
                                    label.Text = "\U000F0208";
                                    label.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                    var currColor = (Microsoft.Maui.Graphics.Color)(Application.Current.Resources.TryGetValue("Primary", out var col) ? col : null);
                                    label.TextColor = currColor;
                                    label.FontSize = 25;
                                }
                                grid.AutomationId = item.DefaultText;
                                // Glyph and price-list cells get no margin; all other labels get
                                // inner padding through the label and grid margins.
                                if (item.DefaultText == "Price List" || item.DefaultText == "Save" || item.DefaultText == "Info")
                                {
                                    grid.Margin = new Thickness(0);
                                }
                                else
                                {
                                    label.Margin = new Thickness(6, 2, 2, 2);
                                    grid.Margin = new Thickness(0, 3, 2, 3);
                                }

                                label.LineBreakMode = LineBreakMode.WordWrap;
                                // The grid is passed as the tap parameter, so
                                // TapGestureRecognizer_Tapped reads the binding context two levels
                                // above this grid.
                                if (item.IsAction == 1)
                                {
                                    var labeltapGestureRecognizer = new TapGestureRecognizer();
                                    labeltapGestureRecognizer.Command = new Command<Microsoft.Maui.Controls.View>(TapGestureRecognizer_Tapped);
                                    labeltapGestureRecognizer.CommandParameter = grid;
                                    grid.GestureRecognizers.Add(labeltapGestureRecognizer);
                                }
                                grid.Padding = new Thickness(0, 0, 0, 0);
                                grid.VerticalOptions = LayoutOptions.CenterAndExpand;
                                grid.HorizontalOptions = LayoutOptions.FillAndExpand;
                                grid.BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent;
                                grid.Add(label);
                                return grid;
                            });
                            break;
                        default:
                            // Fallback for any unlisted ColumnType: the same label logic as Label,
                            // but without the glyph, description, tap and wrap handling.
                            dataTemplate = new DataTemplate(() =>
                            {
                                var customView = new Grid();
                                var label = new Label()
                                {
                                    HorizontalTextAlignment = (Microsoft.Maui.TextAlignment)item.TextAlignment,
                                };
                                if (item.TextAlignment == 2)
                                {
                                    label.HorizontalOptions = LayoutOptions.EndAndExpand;
                                    label.SetBinding(Label.TextProperty, new Binding { Path = item.PropertyName, StringFormat = GetRoudUpValue(item.DefaultText) });
                                }
                                else
                                {
                                    label.SetBinding(Label.TextProperty, new Binding { Path = item.PropertyName });
                                    label.HorizontalOptions = LayoutOptions.StartAndExpand;
                                }
                                if (item.DefaultText == "Price List")
                                {
                                    label.SetBinding(Label.TextColorProperty, new Binding { Path = "TextColor" });
                                }
                                label.VerticalOptions = LayoutOptions.Center;
                                label.Margin = new Thickness(2, 0, 2, 0);
                                customView.VerticalOptions = LayoutOptions.CenterAndExpand;
                                customView.HorizontalOptions = LayoutOptions.FillAndExpand;
                                customView.Add(label);
                                return customView;
                            });
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
            return dataTemplate;
        }

        /// <summary>
        /// Maps a few DefaultText values to icon-font glyph strings for LabelImage cells; anything
        /// else returns "".
        /// </summary>
        private string GetIcon(string defaultText)
        {
            string value;
            switch (defaultText)
            {
                case "Truck":
                    value = "\udb84\ude9b";
                    return value;
                case "Print":
                    value = "\udb81\udc2a";
                    return value;
                case "Cancel Stop":
                    value = "\udb86\uddbe";
                    return value;

                case "Synced":
                    value = "\U000F063F";
                    return value;
                case "Delete":
                    value = "\U000F01B4";
                    return value;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Forwards a template button click to the view model found one level up from the button.
        /// The if/else chain stops at the first matching type; if none matches, the click does
        /// nothing.
        /// </summary>
        private void Button_Clicked(object sender)
        {
            var bindingContext = (sender as Microsoft.Maui.Controls.View).Parent.BindingContext;
            if (bindingContext is AddItemsPopUpViewModel)
            {
                (bindingContext as AddItemsPopUpViewModel).Button_Clicked(sender);
            }
            else if (bindingContext is AddItemFromPriceListPopupViewModel)
            {
                (bindingContext as AddItemFromPriceListPopupViewModel).Button_Clicked(sender);
            }
            else if (bindingContext is TruckLoadingDetailsViewModel)
            {
                (bindingContext as TruckLoadingDetailsViewModel).Button_Clicked(sender);
            }
            else if (bindingContext is DeliveryListViewModel)
            {
                (bindingContext as DeliveryListViewModel).Button_Clicked(sender);
            }
            else if (bindingContext is PaymentReceiveViewModel)
            {
                (bindingContext as PaymentReceiveViewModel).Button_Clicked(sender);
            }
            else if (bindingContext is NewOrderViewModel)
            {
                (bindingContext as NewOrderViewModel).Button_Clicked(sender);
            }
            else if (bindingContext is NewOrderConfirmViewModel)
            {
                (bindingContext as NewOrderConfirmViewModel).Button_Clicked(sender);
            }

        }
        /// <summary>
        /// Toggles the checkbox in the tapped Border through its binding, then forwards the Border
        /// to each matching view model. These are separate ifs rather than else-ifs, so a context
        /// that matched more than one type would be notified once per match.
        /// </summary>
        private void CheckBoxCheckedChangedCommand(object sender)
        {
            var s = (sender as Border).Content as CheckBox;
            s.IsChecked = !s.IsChecked;
            // Here the view model is read from the Border's direct parent, one level up, not the
            // two levels used by the stepper and entry handlers.
            var bindingContext = (sender as Microsoft.Maui.Controls.View).Parent.BindingContext;
            if (bindingContext is NewOrderViewModel)
            {
                (bindingContext as NewOrderViewModel).CheckBox_CheckedChanged(sender);
            }
            if (bindingContext is NewOrderConfirmViewModel)
            {
                (bindingContext as NewOrderConfirmViewModel).CheckBox_CheckedChanged(sender);
            }
            if (bindingContext is AddItemsPopUpViewModel)
            {
                (bindingContext as AddItemsPopUpViewModel).CheckBox_CheckedChanged(sender);
            }
            if (bindingContext is AddItemFromPriceListPopupViewModel)
            {
                (bindingContext as AddItemFromPriceListPopupViewModel).CheckBox_CheckedChanged(sender);
            }
            if (bindingContext is OGViewModel)
            {
                (bindingContext as OGViewModel).CheckBox_CheckedChanged(sender);
            }

        }

        /// <summary>
        /// Radio taps flip IsChecked and are forwarded to the same CheckBox_CheckedChanged methods
        /// the checkbox uses. Only three view-model types receive them.
        /// </summary>
        private void RadioBtnCheckedChangedCommand(object sender)
        {
            var s = (sender as Border).Content as RadioButton;
            // Flipping an already checked radio clears it, which radio buttons do not normally
            // allow by direct tapping.
            s.IsChecked = !s.IsChecked;
            var bindingContext = (sender as Microsoft.Maui.Controls.View).Parent.BindingContext;
            if (bindingContext is AddItemsPopUpViewModel)
            {
                (bindingContext as AddItemsPopUpViewModel).CheckBox_CheckedChanged(sender);
            }
            if (bindingContext is AddItemFromPriceListPopupViewModel)
            {
                (bindingContext as AddItemFromPriceListPopupViewModel).CheckBox_CheckedChanged(sender);
            }
            if (bindingContext is OGViewModel)
            {
                (bindingContext as OGViewModel).CheckBox_CheckedChanged(sender);
            }

        }

        /// <summary>
        /// Forwards image and LabelImage taps to Image_Clicked on any matching view model, found
        /// two parents above the tapped view. Each type check is an independent if.
        /// </summary>
        private void imageRecognizer_Tapped(Microsoft.Maui.Controls.View sender)
        {
            var bindingContext = (sender as Microsoft.Maui.Controls.View).Parent.Parent.BindingContext;
            if (bindingContext is NewOrderViewModel)
            {
                (bindingContext as NewOrderViewModel).Image_Clicked(sender);
            }
            if (bindingContext is NewOrderConfirmViewModel)
            {
                (bindingContext as NewOrderConfirmViewModel).Image_Clicked(sender);
            }
            if (bindingContext is AddItemsPopUpViewModel)
            {
                (bindingContext as AddItemsPopUpViewModel).Image_Clicked(sender);
            }
            if (bindingContext is AddItemFromPriceListPopupViewModel)
            {
                (bindingContext as AddItemFromPriceListPopupViewModel).Image_Clicked(sender);
            }
            if (bindingContext is PaymentReceiveViewModel)
            {
                (bindingContext as PaymentReceiveViewModel).Image_Clicked(sender);
            }
            if (bindingContext is StopsViewModel)
            {
                (bindingContext as StopsViewModel).Image_Clicked(sender);
            }
            if (bindingContext is CustomerAccountViewModel)
            {
                (bindingContext as CustomerAccountViewModel).Image_Clicked(sender);
            }
            if (bindingContext is UnsetOrderViewModel)
            {
                (bindingContext as UnsetOrderViewModel).Image_Clicked(sender);
            }
            if (bindingContext is DeliveryListViewModel)
            {
                (bindingContext as DeliveryListViewModel).Image_Clicked(sender);
            }


        }

        /// <summary>
        /// Stepper minus tap: finds the view model two levels above the glyph (glyph → stepper grid
        /// → host) and hands it the glyph. The view model does the actual change, since this
        /// handler does not touch the entry's value.
        /// </summary>
        private void MinusBtn_Clicked(Microsoft.Maui.Controls.View sender)
        {
            var bindingContext = (sender as Microsoft.Maui.Controls.View).Parent.Parent.BindingContext;
            if (bindingContext is NewOrderViewModel)
            {
                (bindingContext as NewOrderViewModel).MinusBtn_Clicked(sender);
            }
            else if (bindingContext is NewOrderConfirmViewModel)
            {
                (bindingContext as NewOrderConfirmViewModel).MinusBtn_Clicked(sender);
            }
            else if (bindingContext is AddItemsPopUpViewModel)
            {
                (bindingContext as AddItemsPopUpViewModel).MinusBtn_Clicked(sender);
            }
            else if (bindingContext is AddItemFromPriceListPopupViewModel)
            {
                (bindingContext as AddItemFromPriceListPopupViewModel).MinusBtn_Clicked(sender);
            }
            else if (bindingContext is TruckLoadingDetailsViewModel)
            {
                (bindingContext as TruckLoadingDetailsViewModel).MinusBtn_Clicked(sender);
            }
            else if (bindingContext is DeliveryListViewModel)
            {
                (bindingContext as DeliveryListViewModel).MinusBtn_Clicked(sender);
            }
        }

        /// <summary>
        /// Stepper plus tap: same lookup and the same set of six view-model types as the minus
        /// handler.
        /// </summary>
        private void PlusBtn_Clicked(Microsoft.Maui.Controls.View sender)
        {
            var bindingContext = (sender as Microsoft.Maui.Controls.View).Parent.Parent.BindingContext;
            if (bindingContext is NewOrderViewModel)
            {
                (bindingContext as NewOrderViewModel).PlusBtn_Clicked(sender);
            }
            else if (bindingContext is NewOrderConfirmViewModel)
            {
                (bindingContext as NewOrderConfirmViewModel).PlusBtn_Clicked(sender);
            }
            else if (bindingContext is AddItemsPopUpViewModel)
            {
                (bindingContext as AddItemsPopUpViewModel).PlusBtn_Clicked(sender);
            }
            else if (bindingContext is AddItemFromPriceListPopupViewModel)
            {
                (bindingContext as AddItemFromPriceListPopupViewModel).PlusBtn_Clicked(sender);
            }
            else if (bindingContext is TruckLoadingDetailsViewModel)
            {
                (bindingContext as TruckLoadingDetailsViewModel).PlusBtn_Clicked(sender);
            }
            else if (bindingContext is DeliveryListViewModel)
            {
                (bindingContext as DeliveryListViewModel).PlusBtn_Clicked(sender);
            }
        }
        /// <summary>
        /// Runs on focus for formatted entries. After a 100 ms await it clears a zero value so
        /// typing replaces it, then notifies only NewOrderViewModel or NewOrderConfirmViewModel.
        /// async void: any exception is swallowed by the empty catch.
        /// </summary>
        private async void entry_Focused(object sender)
        {
            try
            {
                await System.Threading.Tasks.Task.Delay(100);
                // The view model is read after the delay, two levels above the entry.
                var bindingContext = (sender as Entry).Parent.Parent.BindingContext;
                // Nothing happens for an entry without a row context, such as one not yet bound.
                if ((sender as Entry).BindingContext != null)
                {
                    if (!string.IsNullOrEmpty((sender as Entry).Text))
                    {
                        // Any text that parses as zero in the current culture, such as "0",
                        // "0.00", or "0,00" in a comma-decimal culture, is cleared; " 0.00" with a
                        // leading space is also matched literally.
                        if ((sender as Entry).Text == " 0.00" || (decimal.TryParse((sender as Entry).Text, NumberStyles.Any, CultureInfo.CurrentCulture, out var zeroValue) && zeroValue == 0))
                        {
                            (sender as Entry).Text = string.Empty;
                        }

                    }
                    if (bindingContext is NewOrderViewModel)
                    {
                        (bindingContext as NewOrderViewModel).Entry_Focused(sender);
                    }
                    else if (bindingContext is NewOrderConfirmViewModel)
                    {
                        (bindingContext as NewOrderConfirmViewModel).Entry_Focused(sender);
                    }


                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Normalises typed text through Radius360XGlobal.ValidateNumberFromText and writes it
        /// back. Assigning Text raises TextChanged again, so this handler runs again on its own
        /// output until the value stops changing.
        /// </summary>
        private void entry_TextChanged(Entry sender)
        {
            try
            {
                var text = "";
                // Text starting with "." is replaced as a whole: ".5" becomes "0.", so the digits
                // after the point are not carried over.
                if (!string.IsNullOrEmpty(sender.Text) && sender.Text.StartsWith("."))
                {
                    text = "0.";
                }
                else
                {
                    text = sender.Text;
                }
                // An empty or null Text goes to the validator unchanged.
                sender.Text = Radius360XGlobal.ValidateNumberFromText(text);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Forwards loss of focus for stepper and entry cells to the first matching of six
        /// view-model types, found two levels above the entry.
        /// </summary>
        private void entry_Unfocused(Microsoft.Maui.Controls.View sender)
        {
            var bindingContext = (sender as Entry).Parent.Parent.BindingContext;
            if (bindingContext is NewOrderViewModel)
            {
                (bindingContext as NewOrderViewModel).Entry_Unfocused(sender);
            }
            else if (bindingContext is NewOrderConfirmViewModel)
            {
                (bindingContext as NewOrderConfirmViewModel).Entry_Unfocused(sender);
            }
            else if (bindingContext is AddItemsPopUpViewModel)
            {
                (bindingContext as AddItemsPopUpViewModel).Entry_Unfocused(sender);
            }
            else if (bindingContext is AddItemFromPriceListPopupViewModel)
            {
                (bindingContext as AddItemFromPriceListPopupViewModel).Entry_Unfocused(sender);
            }
            else if (bindingContext is TruckLoadingDetailsViewModel)
            {
                (bindingContext as TruckLoadingDetailsViewModel).Entry_Unfocused(sender);
            }
            else if (bindingContext is DeliveryListViewModel)
            {
                (bindingContext as DeliveryListViewModel).Entry_Unfocused(sender);
            }
        }
        /// <summary>
        /// Registered only on phones and tablets, and handled only by NewOrderViewModel; other view
        /// models ignore the Completed event.
        /// </summary>
        private void entry_Completed(object sender)
        {
            var bindingContext = (sender as Microsoft.Maui.Controls.View).Parent.Parent.BindingContext;
            if (bindingContext is NewOrderViewModel)
            {
                (bindingContext as NewOrderViewModel).Entry_Completed(sender);
            }
        }

        /// <summary>
        /// Forwards combo and label taps. The first two checks form an else-if pair, and the
        /// remaining checks are independent ifs, so a context is tested against every later type
        /// even after an earlier match.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender)
        {
            var bindingContext = (sender as Microsoft.Maui.Controls.View).Parent.Parent.BindingContext;

            if (bindingContext is NewOrderViewModel)
            {
                (bindingContext as NewOrderViewModel).TapGestureRecognizer_Tapped(sender);
            }
            else if (bindingContext is NewOrderConfirmViewModel)
            {
                (bindingContext as NewOrderConfirmViewModel).TapGestureRecognizer_Tapped(sender);
            }
            if (bindingContext is AddItemsPopUpViewModel)
            {
                (bindingContext as AddItemsPopUpViewModel).TapGestureRecognizer_Tapped(sender);
            }
            if (bindingContext is AddItemFromPriceListPopupViewModel)
            {
                (bindingContext as AddItemFromPriceListPopupViewModel).TapGestureRecognizer_Tapped(sender);
            }
            if (bindingContext is CustomerAccountViewModel)
            {
                (bindingContext as CustomerAccountViewModel).TapGestureRecognizer_Tapped(sender);
            }
            if (bindingContext is TruckLoadingDetailsViewModel)
            {
                (bindingContext as TruckLoadingDetailsViewModel).TapGestureRecognizer_Tapped(sender);
            }
            if (bindingContext is DeliveryListViewModel)
            {
                (bindingContext as DeliveryListViewModel).TapGestureRecognizer_Tapped(sender);
            }
        }
        /// <summary>
        /// Turns the column descriptions into RadDataGrid columns in list order and returns the
        /// same grid instance. Columns are appended without clearing existing ones, so calling it
        /// twice on one grid adds each column twice. On any exception, the columns added so far
        /// stay and the rest are skipped.
        /// </summary>
        public Telerik.Maui.Controls.Compatibility.DataGrid.RadDataGrid SetGridColumn(Telerik.Maui.Controls.Compatibility.DataGrid.RadDataGrid radDataGrid, List<Models.MasterGridCustom> gridProperties, object vm = null, DataGridStyleSelector cellCont = null)
        {
            try
            {
                // Turning off auto-generation keeps the grid from adding its own columns for every
                // property of the row type.
                radDataGrid.AutoGenerateColumns = false;
                foreach (var masterGrid in gridProperties)
                {
                    // A null template means the description was hidden or invalid, and that column
                    // is left out entirely.
                    DataTemplate dataTemplate = GetDataTamplate(masterGrid);
                    if (dataTemplate != null)
                    {
                        // DataGridTextColumn is used for every ColumnType; the custom template
                        // controls what is drawn, while PropertyName still links the column to the
                        // row property.
                        radDataGrid.Columns.Add(new DataGridTextColumn
                        {
                            PropertyName = masterGrid.PropertyName,
                            Name = masterGrid.DefaultText,
                            HeaderText = masterGrid.DynamicText,
                            CellContentTemplate = dataTemplate,
                            CellDecorationStyleSelector = cellCont,
                            HeaderStyle = (DataGridColumnHeaderStyle)Application.Current.Resources["CustomDataGridColumnHeaderStyle"],
                            CanUserSort = (((masterGrid.ColumnType == "Image" || masterGrid.DefaultText == "Save" || masterGrid.ColumnType == "Button" || masterGrid.ColumnType == "CheckBox" || masterGrid.ColumnType == "LabelImage") ? false : true)),
                        });


                    }
                }
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
            return radDataGrid;
        }

        /// <summary>
        /// Builds a single calendar-style cell: a label inside two nested rounded Borders. It
        /// returns null on the same conditions as GetDataTamplate, and ColumnType is not consulted.
        /// </summary>
        public DataTemplate GetCalendarDataTamplate(Models.MasterGridCustom item)
        {
            DataTemplate dataTemplate = null;
            try
            {
                if (item != null && !string.IsNullOrEmpty(item.PropertyName) && item.PropertyIsVisible == 1)
                {
                    dataTemplate = new DataTemplate(() =>
                    {
                        // Inner border: holds the label and sits inside layoutBorder.
                        var border = new Border();
                        var layoutBorder = new Border();
                        var customView = new Label()
                        {
                            HorizontalTextAlignment = (Microsoft.Maui.TextAlignment)item.TextAlignment,
                            VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center
                        };
                        customView.SetBinding(Label.TextProperty, new Binding { Path = item.PropertyName });
                        customView.LineBreakMode = LineBreakMode.WordWrap;
                        customView.HorizontalOptions = LayoutOptions.StartAndExpand;
                        customView.VerticalOptions = LayoutOptions.FillAndExpand;
                        customView.BackgroundColor = Microsoft.Maui.Graphics.Color.FromArgb("#D6E8F7");
                        customView.Padding = new Thickness(6, 10);
                        // The outer border's colour differs from the inner one. Because the inner
                        // border has a left margin of 3, the outer colour shows as a 3-unit strip
                        // along the left edge.
                        layoutBorder.BackgroundColor = Microsoft.Maui.Graphics.Color.FromArgb("#004180");
                        layoutBorder.Margin = new Thickness(4, 10);
                        layoutBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
                        {
                            CornerRadius = new Microsoft.Maui.CornerRadius(10)
                        };
                        layoutBorder.Padding = 0;
                        layoutBorder.Content = border;
                        // The same background is set on both the inner border and the label, so
                        // the label blends into its border.
                        border.BackgroundColor = Microsoft.Maui.Graphics.Color.FromArgb("#D6E8F7");
                        border.Padding = new Thickness(0);
                        border.Margin = new Thickness(3, 0, 0, 0);
                        border.MinimumHeightRequest = 40;
                        border.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
                        {
                            CornerRadius = new Microsoft.Maui.CornerRadius(10)
                        };
                        border.VerticalOptions = LayoutOptions.CenterAndExpand;
                        border.HorizontalOptions = LayoutOptions.FillAndExpand;
                        border.Content = customView;
                        // The outer border is the template root; the inner border and label are
                        // nested in it above.
                        return layoutBorder;
                    });
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return dataTemplate;
        }

        /// <summary>
        /// Calendar version of SetGridColumn: it uses GetCalendarDataTamplate and the calendar
        /// header style, and leaves CanUserSort at the grid's default. Columns are appended in list
        /// order, and on an exception the columns already added stay.
        /// </summary>
        public RadDataGrid SetCalendarGridColumn(RadDataGrid radDataGrid, List<Models.MasterGridCustom> gridProperties, object vm = null, DataGridStyleSelector cellCont = null)
        {
            try
            {
                radDataGrid.AutoGenerateColumns = false;
                foreach (var masterGrid in gridProperties)
                {
                    DataTemplate dataTemplate = GetCalendarDataTamplate(masterGrid);
                    if (dataTemplate != null)
                    {
                        radDataGrid.Columns.Add(new DataGridTextColumn
                        {
                            PropertyName = masterGrid.PropertyName,
                            Name = masterGrid.DefaultText,
                            HeaderText = masterGrid.DynamicText,
                            CellContentTemplate = dataTemplate,
                            CellDecorationStyleSelector = cellCont,
                            HeaderStyle = (DataGridColumnHeaderStyle)Application.Current.Resources["CalendarDataGridColumnHeaderStyle"],
                        });
                    }
                }
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return radDataGrid;
        }
    }
}
