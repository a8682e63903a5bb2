// The host's screen and keyboard, in plain text. After each command it prints what shows (the
// page, or the top popup, the shell's menu and open dialogs), numbering what can be acted on, and
// reads commands from standard input, one a line, acting through the controls' own members:
//   type <target> <text>    tap <target>    pick <target> <row number|text>    menu <text>
//   answer <text>           back            more [<target>]                    show    quit
// A target is a number shown in brackets, or a name, AutomationId, text or placeholder ("quoted"
// when it has spaces); typing "x,y x,y ..." into a drawing pad draws one stroke; "tap <grid> <row>
// <column>" taps a cell of a row without selecting the row. The commands run
// on the host's main thread; stdin is read on this one.
using System.Collections;
using System.Reflection;
using System.Text;

namespace BelraTroHost
{
    /// <summary>
    /// Keeps state that Render and Run share: each Render clears and refills targets and names, so
    /// a number or name in a command refers to the screen printed last. Both Render and Run reach
    /// that state on the host's main thread through HostPlatform.Invoke.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// How long Settle waits for the host to go idle; after that the screen is printed anyway,
        /// with a note that work is still running.
        /// </summary>
        static readonly TimeSpan patience = TimeSpan.FromSeconds(120);
        /// <summary>
        /// Looked up once; Tap calls it for each TapGestureRecognizer, passing the tapped view and
        /// null.
        /// </summary>
        static readonly MethodInfo sendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);
        /// <summary>
        /// A cache, per XAML class, of its Element-typed fields; Name fills it the first time it
        /// meets a type.
        /// </summary>
        static readonly Dictionary<Type, FieldInfo[]> namedFields = new();
        /// <summary>
        /// Maps each element to the field name it is held under. It is rebuilt on each Render, and
        /// TryAdd keeps the first name found when two fields hold the same element.
        /// </summary>
        static readonly Dictionary<Element, string> names = new();
        /// <summary>
        /// The elements that can be acted on, in printed order: the bracket number is the index
        /// plus one. Keys holds the name, AutomationId, label, text and kind, and Find matches a
        /// spec against any of them.
        /// </summary>
        static readonly List<(Element Element, string[] Keys)> targets = new();
        /// <summary>
        /// Filled on the main thread through the dispatcher, then printed once and cleared by the
        /// next Render.
        /// </summary>
        static readonly List<string> toasts = new();
        /// <summary>
        /// Held while a command runs and settles, so the watch timer never prints in the middle of
        /// a command's output.
        /// </summary>
        static readonly object output = new();
        /// <summary>
        /// What the last Render showed; the timer compares it with Shown() to notice that the
        /// screen changed on its own.
        /// </summary>
        static object shown;

        public static void Main()
        {
            // Application.Quit ends the whole process with exit code 0, even while a ReadLine is
            // still waiting.
            HostPlatform.Terminated += () =>
            {
                Console.WriteLine("(the app quit)");
                Environment.Exit(0);
            };
            Console.WriteLine("commands: type <target> <text> | tap <target> | pick <target> <row> | menu <item> | answer <text> | back | more | show | quit");
            // Start waits until the host is idle, so the first screen printed already shows the
            // window's page.
            Console.Write(Start());
            // The page may change, or a toast come, while no command runs: show it then too.
            using var watch = new Timer(_ =>
            {
                // TryEnter rather than lock: if a command holds the output, this tick is skipped,
                // since that command prints the screen itself when it settles.
                if (Monitor.TryEnter(output))
                {
                    try
                    {
                        // Both the toast count and the comparison run on the main thread, where
                        // toasts and shown are changed. The check runs only when the host is idle,
                        // so a half-built page is not printed.
                        if (HostPlatform.IsIdle && HostPlatform.Invoke(() => toasts.Count > 0 || !Equals(shown, Shown())))
                        {
                            // Render stores the new shown value, so the same screen is not printed
                            // again on the next tick.
                            Console.Write(HostPlatform.Invoke(Render));
                        }
                    }
                    finally
                    {
                        Monitor.Exit(output);
                    }
                }
            }, null, 500, 500);
            // The loop ends at the end of input (ReadLine gives null) or on "quit". The lines are
            // trimmed, so "  quit " also ends it.
            for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
            {
                // Blank lines and lines starting with '#' are skipped, so a script piped in can
                // carry its own comments.
                if (line.Length > 0 && !line.StartsWith('#'))
                {
                    lock (output)
                    {
                        // With input from a file or pipe, the command is echoed, so the transcript
                        // shows each command above its result.
                        if (Console.IsInputRedirected)
                        {
                            Console.WriteLine("> " + line);
                        }
                        Console.Write(Do(line));
                    }
                }
            }
        }

        // Starts the host and returns the first screen.
        public static string Start()
        {
            // The hooks are set only once, so a second Start does not register a second toast
            // handler; HostPlatform.Start itself returns early once running.
            if (HostPlatform.AwaitsUser == null)
            {
                // An open popup counts as waiting for the user, so IsIdle holds while an async
                // handler awaits that popup.
                HostPlatform.AwaitsUser = () => StandIns.TopPopup() != null;
                // A toast may come from any thread; dispatching adds it on the main thread, where
                // Render reads and clears the list.
                StandIns.OnToast(text => HostPlatform.Dispatcher.Dispatch(() => toasts.Add(text)));
            }
            HostPlatform.Start();
            return Settle("");
        }

        // Runs one command as the user would, waits for what it started, and returns the screen.
        public static string Do(string command)
        {
            string error;
            try
            {
                // Run does its work on the main thread. It returns a message when the command
                // could not be carried out, or null; a handler that throws lands in the catch
                // below.
                error = HostPlatform.Invoke(() => Run(command));
            }
            catch (Exception ex)
            {
                // A handler threw: on a device the app would end; here it is shown.
                ex = (ex as TargetInvocationException)?.InnerException ?? ex;
                // The full stack trace is kept, since the error stands in for a crash the user
                // would otherwise not see.
                error = ex.GetType().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
            }
            // An error is printed with a "? " prefix above the screen; with no error only the
            // screen is returned.
            return Settle(error == null ? "" : "? " + error + Environment.NewLine);
        }

        /// <summary>
        /// Waits through WaitIdle (three quiet checks in a row), then renders on the main thread
        /// even if the wait timed out.
        /// </summary>
        static string Settle(string text)
        {
            if (!HostPlatform.WaitIdle(patience))
            {
                text += "(still busy after " + patience.TotalSeconds + " s)" + Environment.NewLine;
            }
            return text + HostPlatform.Invoke(Render);
        }

        // What shows: the top popup, else the top modal page, else the shell's or the window's page.
        static object Shown()
        {
            // Cast to object so that a popup, which is not a Page, and a page can share one ??.
            return (object)StandIns.TopPopup() ?? ShownPage();
        }

        static Page ShownPage()
        {
            var root = HostPlatform.Window.Page;
            // The top modal page covers everything else; with no modal, the window's own page is
            // used.
            var page = root?.Navigation.ModalStack?.LastOrDefault() ?? root;
            // Descends through container pages until a page has nothing inside it. For example, a
            // FlyoutPage gives its Detail NavigationPage, which gives its current ContentPage,
            // where the loop stops. A null root stays null.
            for (Page inner; (inner = page switch { Shell s => s.CurrentPage, NavigationPage n => n.CurrentPage, FlyoutPage f => f.Detail, TabbedPage t => t.CurrentPage, _ => null }) != null;)
            {
                page = inner;
            }
            return page;
        }

        /// <summary>
        /// Must run on the main thread; it reads live controls and rewrites targets and names.
        /// </summary>
        static string Render()
        {
            // Cleared first, so numbering starts again at 1 and an element that is no longer shown
            // can no longer be targeted.
            targets.Clear();
            names.Clear();
            shown = Shown();
            var text = new StringBuilder();
            var page = ShownPage();
            // The page title falls back to the title of the shell's current item. The page's type
            // name always follows, in parentheses.
            string title = page == null ? "(no page)" : (page.Title ?? (HostPlatform.Window.Page as Shell)?.CurrentItem?.Title) + "  (" + page.GetType().Name + ")";
            // A popup hides everything under it: only the popup's tree is walked, so the flyout
            // and the page cannot be targeted while it is open.
            if (StandIns.TopPopup() is Element popup)
            {
                text.AppendLine("== popup " + popup.GetType().Name + " over " + title);
                Walk(popup, text);
            }
            else
            {
                text.AppendLine("== " + title);
                // The flyout is printed only when the shell allows one. Naming the shell first
                // lets the x:Names in the shell's own class label the flyout's views.
                if (HostPlatform.Window.Page is Shell { FlyoutBehavior: not FlyoutBehavior.Disabled } shell)
                {
                    Name(shell);
                    var items = MenuItems(shell).Select(e => e.Title).ToList();
                    if (items.Count > 0)
                    {
                        text.AppendLine("menu: " + string.Join(" | ", items));
                    }
                    // Only the header, content and footer that are Elements are walked; OfType
                    // drops nulls and plain data objects.
                    foreach (var view in new[] { shell.FlyoutHeader, shell.FlyoutContent, shell.FlyoutFooter }.OfType<Element>())
                    {
                        Walk(view, text);
                    }
                    // Separates the flyout part from the page below it.
                    text.AppendLine("--");
                }
                if (page != null)
                {
                    Walk(page, text);
                }
            }
            foreach (var toast in toasts)
            {
                text.AppendLine("[toast] " + toast);
            }
            toasts.Clear();
            // Each dialog's buttons are numbered from 1, the same numbers that answer accepts
            // through Choose.
            foreach (var dialog in HostPlatform.Dialogs)
            {
                text.AppendLine("[" + dialog.Kind + "] " + dialog.Title + (string.IsNullOrEmpty(dialog.Message) ? "" : ": " + dialog.Message)
                    + "  " + string.Concat(dialog.Buttons.Select((b, i) => "(" + (i + 1) + ") " + b + "  ")));
            }
            return text.ToString();
        }

        // Prints one element and, unless it shows its own rows, what it holds.
        static void Walk(Element element, StringBuilder text)
        {
            // An invisible element is skipped together with everything inside it.
            if (element is VisualElement { IsVisible: false })
            {
                return;
            }
            // Naming first means the x:Name fields of this element's class label its children
            // before they are walked.
            Name(element);
            string name = names.GetValueOrDefault(element);
            // The order matters. A tappable Label or Image comes before its plain case, the
            // specific controls come before the general tappable View, and anything else goes to
            // StandIns.Describe. A password field shows *** once it holds text, and a picker lists
            // at most 30 items.
            string line = element switch
            {
                Label l when Tappable(l) => Target(l, "tap", Clean(l.Text) ?? name ?? l.AutomationId, null),
                Label l => Clean(l.Text ?? l.FormattedText?.ToString()),
                Entry or Editor or SearchBar => Target(element, "entry", name + (string.IsNullOrEmpty(((InputView)element).Placeholder) ? "" : " \"" + ((InputView)element).Placeholder + "\""),
                    "\"" + (element is Entry { IsPassword: true } && !string.IsNullOrEmpty(((InputView)element).Text) ? "***" : ((InputView)element).Text) + "\"",
                    ((InputView)element).Placeholder),
                Button b => Target(b, "button", Clean(b.Text) ?? b.AutomationId ?? name, b.IsEnabled ? null : "(disabled)", b.Text),
                ImageButton b => Target(b, "image button", b.AutomationId ?? name ?? b.Source?.ToString(), null),
                Image i when Tappable(i) => Target(i, "tap image", i.AutomationId ?? name ?? i.Source?.ToString(), null),
                Picker p => Target(p, "picker", name ?? p.Title, (p.SelectedItem ?? "(none)") + "  items: " + string.Join(" | ", p.Items.Take(30)), p.Title),
                CheckBox c => Target(c, "checkbox", name, c.IsChecked ? "[x]" : "[ ]"),
                Switch s => Target(s, "switch", name, s.IsToggled ? "on" : "off"),
                RadioButton r => Target(r, "radio", r.Content?.ToString() ?? name, r.IsChecked ? "(o)" : "( )"),
                DatePicker d => Target(d, "date", name, d.Date?.ToString("yyyy-MM-dd")),
                ListView or ItemsView => Target(element, "list", name ?? element.AutomationId, (element as SelectableItemsView)?.SelectedItem is object o ? "selected: " + RowText(element, o) : null),
                WebView w => "web: " + (w.Source as UrlWebViewSource)?.Url,
                ActivityIndicator { IsRunning: true } => "(busy)",
                View v when Tappable(v) => Target(v, "tap", name ?? v.AutomationId ?? Texts(v).Select(Clean).FirstOrDefault(t => t != null) ?? v.GetType().Name, null),
                _ => StandIns.Describe(element, name, Target),
            };
            // An element with nothing to print adds no line, but its children are still walked
            // below.
            if (!string.IsNullOrWhiteSpace(line))
            {
                text.AppendLine(line);
            }
            // A non-null row list means the element shows its own rows. The first 50 rows are
            // printed, numbered from 1, with a count of the rest, and its child views are not
            // walked.
            var rows = Rows(element);
            if (rows != null)
            {
                foreach (var (row, i) in rows.Take(50).Select((r, i) => (r, i)))
                {
                    text.AppendLine("    " + (i + 1) + ". " + RowText(element, row));
                }
                if (rows.Count > 50)
                {
                    text.AppendLine("    ... " + (rows.Count - 50) + " more rows");
                }
                // Selected cells that StandIns reports are walked under their header, so the
                // controls inside them also become targets.
                foreach (var (header, cell) in StandIns.SelectedCells(element))
                {
                    text.AppendLine("  " + header + ":");
                    Walk(cell, text);
                }
                return;
            }
            // A picker's items are already listed in its line, so its children are not walked.
            if (element is Picker)
            {
                return;
            }
            foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            {
                Walk(child, text);
            }
        }

        /// <summary>
        /// Records the element with its keys and prints its number. For example, a Button "Save"
        /// added as the third target prints "[3] button Save".
        /// </summary>
        static string Target(Element element, string kind, string label, string value, string text = null)
        {
            // The kind is a key too, so "tap button" finds the first button shown.
            targets.Add((element, new[] { names.GetValueOrDefault(element), element.AutomationId, label, text, kind }));
            return "[" + targets.Count + "] " + kind + (string.IsNullOrEmpty(label) ? "" : " " + label) + (value == null ? "" : ": " + value);
        }

        // Text without the icon-font glyphs (private use characters), or null when nothing is left.
        static string Clean(string text)
        {
            text = text == null ? null : new string(text.Where(c => !(c >= '\uE000' && c <= '\uF8FF') && !char.IsSurrogate(c)).ToArray()).Trim();
            return string.IsNullOrEmpty(text) ? null : text;
        }

        static bool Tappable(View view)
        {
            return view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        }

        // The x:Name of elements, read off the fields of the XAML class that holds them.
        static void Name(Element element)
        {
            var type = element.GetType();
            // Types from the assembly that defines Element have no x:Name fields, so only the
            // program's own classes are read.
            if (type.Assembly == typeof(Element).Assembly)
            {
                return;
            }
            if (!namedFields.TryGetValue(type, out var fields))
            {
                // Fields whose type is an Element are kept; backing fields of auto-properties,
                // whose names hold '<', are left out.
                namedFields[type] = fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => typeof(Element).IsAssignableFrom(f.FieldType) && !f.Name.Contains('<')).ToArray();
            }
            foreach (var field in fields)
            {
                if (field.GetValue(element) is Element named)
                {
                    // TryAdd keeps the first name given to an element for this Render.
                    names.TryAdd(named, field.Name);
                }
            }
        }

        static IReadOnlyList<object> Rows(Element element)
        {
            // Lists and item views give their source's items, or an empty list when they have
            // none, so they still count as showing rows. Anything else is left to StandIns, where
            // null means the element has no rows.
            return element switch
            {
                ItemsView<Cell> l => l.ItemsSource?.Cast<object>().ToList() ?? new List<object>(),
                ItemsView c => c.ItemsSource?.Cast<object>().ToList() ?? new List<object>(),
                _ => StandIns.Rows(element),
            };
        }

        // A row as it shows: the texts of its template (the cell MAUI makes for a ListView), or the item.
        static string RowText(Element list, object item)
        {
            // Builds the row's view from the template and collects its cleaned, non-empty texts; a
            // template with Labels "Ana" and "42" gives "Ana | 42".
            var texts = RowView(list, item) is Element row ? Texts(row).Select(Clean).Where(t => t != null).ToList() : null;
            // With no texts, StandIns' text for the item is used, then the item's ToString().
            return texts?.Count > 0 ? string.Join(" | ", texts) : StandIns.RowText(list, item) ?? item?.ToString();
        }

        static Element RowView(Element list, object item)
        {
            try
            {
                // A ListView gives the cell it already made at the item's index. An item view
                // creates new content from its template, through the selector when there is one.
                // With no template the row is null, and an unknown item makes the index -1, which
                // throws.
                object row = list is ListView l ? l.TemplatedItems[l.ItemsSource.Cast<object>().ToList().IndexOf(item)]
                    : ((list as ItemsView)?.ItemTemplate ?? StandIns.ItemTemplate(list)) is DataTemplate t
                        ? (t is DataTemplateSelector s ? s.SelectTemplate(item, list) : t).CreateContent() : null;
                row = StandIns.CellView(row) ?? row;
                if (row is ViewCell cell)
                {
                    row = cell.View;
                }
                // The row is bound to the item only when it is not already bound to it. A row with
                // no parent gets the list as its parent.
                if (row is Element element && element.BindingContext != item)
                {
                    element.BindingContext = item;
                    element.Parent ??= list;
                }
                return row as Element;
            }
            catch (Exception)
            {
                // Any failure while building the row gives null, and RowText then falls back to
                // the item's own text.
                return null;
            }
        }

        static IEnumerable<string> Texts(Element element)
        {
            // An invisible element and its children add no text.
            if (element is VisualElement { IsVisible: false })
            {
                return Enumerable.Empty<string>();
            }
            // A TextCell gives its Text and Detail joined, leaving out the empty ones.
            var own = element switch { Label l => l.Text ?? l.FormattedText?.ToString(), Button b => b.Text, InputView i => i.Text, TextCell c => string.Join(" | ", new[] { c.Text, c.Detail }.Where(t => !string.IsNullOrEmpty(t))), _ => null };
            // The element's own text comes first, then its children's, depth first. Nulls are kept
            // here; the callers drop them through Clean.
            return new[] { own }.Concat(((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().SelectMany(Texts));
        }

        static IEnumerable<BaseShellItem> MenuItems(Shell shell)
        {
            // FlyoutItems holds groups; each group is enumerated and its shell items are flattened
            // in order.
            return shell.FlyoutItems.Cast<IEnumerable>().SelectMany(g => g.OfType<BaseShellItem>());
        }

        // Runs one command on the main thread; returns what went wrong, or null.
        static string Run(string line)
        {
            // The first word is the verb, and line keeps the rest.
            string verb = Word(ref line);
            switch (verb)
            {
                case "show":
                    return null;
                case "answer":
                // "back" while a dialog is open cancels the oldest dialog. This guarded case must
                // come before the plain "back" below.
                case "back" when HostPlatform.Dialogs.Count > 0:
                    return Answer(verb == "back" ? null : line);
                case "back":
                    return Back();
                case "menu":
                    return Menu(line);
            }
            if (verb is not ("type" or "tap" or "pick" or "more"))
            {
                return "unknown command " + verb + " (type, tap, pick, menu, answer, back, more, show, quit)";
            }
            // Commands that act on a target are refused while a dialog is open; answer, back, menu
            // and show were already handled above.
            if (HostPlatform.Dialogs.Count > 0)
            {
                return "a dialog is open: answer it first";
            }
            // "tap" takes the whole rest of the line as its target, so an unquoted name with
            // spaces still works. The other verbs take one word and keep the rest as their
            // argument: "type 3 hello world" types "hello world" into target 3. A bare "more"
            // looks for "grid".
            var element = Find(verb == "more" && line.Length == 0 ? "grid" : verb == "tap" ? line.Trim().Trim('"') : Word(ref line));
            // When the whole tap line names no target, it is read again as "<grid> <row>
            // <column>".
            if (element == null && verb == "tap" && GridCell(line) is Element cell)
            {
                return Tap(cell);
            }
            if (element == null)
            {
                return "no such target";
            }
            // A disabled element is refused before any action, as a real tap would have no effect.
            if (element is VisualElement { IsEnabled: false })
            {
                return "that is disabled";
            }
            return verb switch
            {
                "type" => Type(element, line),
                "tap" => Tap(element),
                "pick" => Pick(element, line),
                _ => StandIns.LoadMore(element),
            };
        }

        // "<grid> <row> <column>": a cell of a grid row, tapped where it is, without selecting the row.
        static Element GridCell(string line)
        {
            // The grid and the row are one word each; what is left is the column.
            string grid = Word(ref line), row = Word(ref line);
            var element = Find(grid);
            var rows = element == null ? null : Rows(element);
            int index = rows == null ? -1 : Choose(rows, row, r => RowText(element, r));
            // The column text loses its quotes, and StandIns finds the cell in the chosen row.
            return index < 0 ? null : StandIns.Cell(element, rows[index], line.Trim('"'));
        }

        static string Word(ref string line)
        {
            line = line.TrimStart();
            // A quoted word ends at the next quote, any other word at the first space. For `"first
            // name" Ana` the end is 11, the word is "first name" and line becomes "Ana". With no
            // end found, the whole line, stripped of quotes, is the word and line becomes empty.
            int end = line.StartsWith('"') ? line.IndexOf('"', 1) : line.IndexOf(' ');
            string word = end < 0 ? line.Trim('"') : line.Substring(line.StartsWith('"') ? 1 : 0, end - (line.StartsWith('"') ? 1 : 0));
            line = end < 0 ? "" : line.Substring(end + 1).Trim();
            return word;
        }

        static Element Find(string spec)
        {
            // A number refers to the brackets of the last Render; out of range gives null. A
            // number is never matched against names.
            if (int.TryParse(spec, out int n))
            {
                return n >= 1 && n <= targets.Count ? targets[n - 1].Element : null;
            }
            // An exact, case-insensitive match on any key wins over a partial one, even over a
            // partial match printed earlier. Within each pass, the first target in printed order
            // is taken.
            return targets.FirstOrDefault(t => t.Keys.Any(k => string.Equals(k, spec, StringComparison.OrdinalIgnoreCase))).Element
                ?? targets.FirstOrDefault(t => t.Keys.Any(k => k?.Contains(spec, StringComparison.OrdinalIgnoreCase) == true)).Element;
        }

        // As a user types into a field and leaves it: focus, the text, Enter, then the focus goes.
        static string Type(Element element, string text)
        {
            switch (element)
            {
                // Follows the order of a user typing: focus, the text, Enter (Completed, or the
                // search button), unfocus. An Editor raises Completed only after the focus has
                // left.
                case InputView input:
                    ((IView)input).IsFocused = true;
                    input.Text = text;
                    (input as Entry)?.SendCompleted();
                    (input as SearchBar as ISearchBarController)?.OnSearchButtonPressed();
                    ((IView)input).IsFocused = false;
                    (input as Editor)?.SendCompleted();
                    return null;
                case DatePicker date:
                    // Parsed with the current culture; text that is not a date throws, and Do
                    // reports it.
                    date.Date = DateTime.Parse(text);
                    return null;
                default:
                    // Any other element is left to StandIns, which draws a stroke on a drawing
                    // pad.
                    return StandIns.Draw(element, text);
            }
        }

        static string Tap(Element element)
        {
            switch (element)
            {
                // Buttons raise Clicked. A checkbox or switch flips its state, while a radio
                // button is only ever set on, as a tap on it would do.
                case Button button:
                    button.SendClicked();
                    break;
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    break;
                case CheckBox checkBox:
                    checkBox.IsChecked = !checkBox.IsChecked;
                    break;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    break;
                case RadioButton radio:
                    radio.IsChecked = true;
                    break;
                // The element itself, or the first tappable view inside it, gets every one of its
                // tap recognizers fired. The ToList copy lets a handler change the recognizers
                // without breaking the loop.
                case View view when TapTarget(view) is View tapped:
                    // The platform's tap: MAUI keeps TapGestureRecognizer.SendTapped internal.
                    foreach (var tap in tapped.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    {
                        sendTapped.Invoke(tap, new object[] { tapped, null });
                    }
                    break;
                default:
                    return "cannot tap that";
            }
            return null;
        }

        // The element itself or the first one inside it that takes taps.
        static View TapTarget(Element element)
        {
            // Searches depth first in visual order and returns the first tappable view, or null
            // when there is none.
            return element is View view && Tappable(view) ? view
                : ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Select(TapTarget).FirstOrDefault(v => v != null);
        }

        static string Pick(Element element, string choice)
        {
            // A picker item is chosen by its 1-based number or its text; when nothing matches, the
            // selection stays as it was.
            if (element is Picker picker)
            {
                int index = Choose(picker.Items.Cast<object>().ToList(), choice, o => o?.ToString());
                picker.SelectedIndex = index < 0 ? picker.SelectedIndex : index;
                return index < 0 ? "no such item" : null;
            }
            var rows = Rows(element);
            if (rows == null)
            {
                return "cannot pick from that";
            }
            int row = Choose(rows, choice, r => RowText(element, r));
            if (row < 0)
            {
                return "no such row";
            }
            switch (element)
            {
                // A ListView is told the row was tapped at that index, which raises its own item
                // events.
                case ListView list:
                    list.NotifyRowTapped(row, null);
                    return null;
                // Single selection replaces the selected item, while multiple selection toggles
                // the row in or out of SelectedItems.
                case SelectableItemsView { SelectionMode: SelectionMode.Single } items:
                    items.SelectedItem = rows[row];
                    return null;
                case SelectableItemsView { SelectionMode: SelectionMode.Multiple } items:
                    if (!items.SelectedItems.Remove(rows[row]))
                    {
                        items.SelectedItems.Add(rows[row]);
                    }
                    return null;
                // An item view with no selection mode.
                case ItemsView:
                    // No selection: the tap goes to what the row's template listens with, else to its button.
                    return RowView(element, rows[row]) is not Element view ? "the rows take no taps" : TapTarget(view) != null ? Tap(view)
                        : view.GetVisualTreeDescendants().OfType<Button>().FirstOrDefault() is Button button ? Tap(button) : "the rows take no taps";
                default:
                    // Any other element with rows is left to StandIns.
                    return StandIns.Select(element, rows[row]);
            }
        }

        /// <summary>
        /// A number is a 1-based position, with -1 when out of range. Text matches exactly first,
        /// ignoring case, then by containment. With ["Red", "Dark red"], "red" gives 0, "dar" gives
        /// 1 and "5" gives -1.
        /// </summary>
        static int Choose(IReadOnlyList<object> items, string choice, Func<object, string> text)
        {
            if (int.TryParse(choice, out int n))
            {
                return n >= 1 && n <= items.Count ? n - 1 : -1;
            }
            var texts = items.Select(text).ToList();
            int exact = texts.FindIndex(t => string.Equals(t, choice, StringComparison.OrdinalIgnoreCase));
            return exact >= 0 ? exact : texts.FindIndex(t => t?.Contains(choice, StringComparison.OrdinalIgnoreCase) == true);
        }

        static string Answer(string text)
        {
            // Dialogs are answered oldest first.
            var dialog = HostPlatform.Dialogs.FirstOrDefault();
            if (dialog == null)
            {
                return "no dialog is open";
            }
            // With buttons, the answer is matched against them and replaced by that button's exact
            // text: for "OK" and "Cancel", "answer 2" sends "Cancel". A prompt takes the text as
            // it is, and null (from back) cancels.
            if (text != null && dialog.Buttons.Count > 0)
            {
                int index = Choose(dialog.Buttons.ToList<object>(), text, o => (string)o);
                if (index < 0)
                {
                    return "answer one of: " + string.Join(", ", dialog.Buttons);
                }
                text = dialog.Buttons[index];
            }
            dialog.Answer(text);
            return null;
        }

        // The device's back button: a popup is dismissed, a modal page popped, else the page and
        // then its shell or navigation go back.
        static string Back()
        {
            // The top popup is closed first; the pages under it are left alone.
            if (StandIns.TopPopup() is Element popup)
            {
                return StandIns.Dismiss(popup);
            }
            var root = HostPlatform.Window.Page;
            // The modal page may handle the back button itself. If it does not, it is popped; that
            // task is not awaited here, and Do's Settle waits for the host to go idle.
            if (root.Navigation.ModalStack?.LastOrDefault() is Page modal)
            {
                if (!modal.SendBackButtonPressed())
                {
                    root.Navigation.PopModalAsync();
                }
                return null;
            }
            // SendBackButtonPressed returns true when the shell or page handled it; false means
            // nothing was left to go back to.
            return root.SendBackButtonPressed() ? null : "nowhere to go back to";
        }

        // A tap on a menu item: the shell's own flyout items, else a row of a list in its flyout.
        static string Menu(string text)
        {
            if (HostPlatform.Window.Page is not Shell shell)
            {
                return "no menu on this page";
            }
            var items = MenuItems(shell).ToList();
            // A flyout item is chosen by number or title.
            int index = Choose(items, text, i => ((BaseShellItem)i).Title);
            if (index >= 0)
            {
                ((IShellController)shell).OnFlyoutItemSelected(items[index]);
                return null;
            }
            // Otherwise each list printed in the flyout is tried in turn, using targets from the
            // last Render. The first list with a matching row gets the same text through Pick.
            foreach (var list in targets.Select(t => t.Element).Where(e => Rows(e) != null && IsIn(e, shell)))
            {
                if (Choose(Rows(list), text, r => RowText(list, r)) >= 0)
                {
                    return Pick(list, text);
                }
            }
            return "no such menu item";
        }

        static bool IsIn(Element element, Shell shell)
        {
            // Walks up the parents from the element, stopping at the shell itself or at the top.
            // It is in the flyout if the element or any parent on the way is the header, content
            // or footer.
            for (; element != null && element != shell; element = element.Parent)
            {
                if (element == shell.FlyoutContent as Element || element == shell.FlyoutHeader as Element || element == shell.FlyoutFooter as Element)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
